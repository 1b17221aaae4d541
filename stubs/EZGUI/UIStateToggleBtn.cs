// Stand-in for EZGUI's UIStateToggleBtn: a button showing one of its named states (the option check boxes).
using System;
using UnityEngine;

public class UIStateToggleBtn : MonoBehaviour
{
	// the states, named as the option check boxes name them
	public string[] states = { "Unchecked", "Checked" };

	public int StateNum { get; private set; }

	public void SetToggleState(string stateName)
	{
		StateNum = Array.IndexOf(states, stateName);
	}
}
