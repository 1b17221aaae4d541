/*
 * Hands control to the "PanelGameMenu" panel via the UIPanelManager object's BringIn whenever
 * ButtonOK runs.
 */
using UnityEngine;

public class PanelHelpUI : MonoBehaviour 
{	
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void ButtonOK()
	{
		UIPanelManager UIPanelManager = (UIPanelManager)GameObject.Find("UIPanelManager").GetComponent("UIPanelManager");
		UIPanelManager.BringIn("PanelGameMenu");
	}
}
