// Stand-in for EZGUI's UISlider: a slider holding a value from 0 to 1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public float Value { get; set; }
}
