/*
 * Holds one small glass: its pour volume, drawn fill, home position and used flag, plus a
 * screen-space hit test.
 */
using System;
using UnityEngine;

public class Minigame7SmallGlass
{
	#region Variables - Persistent
	
	public Vector3 OriginalPosition;
	public float X;
	public float Y;
	
	public int ID;
	public bool HasBeenUsed;
	
	// Sizing
	public float Volume;
	public float GlassPercentage; // % how full 0-1
	
	#endregion
	
	#region Variables - Non-Persistent
	
	public GameObject gameObject;
	
	public const float WIDTH = 77f;
	public const float HEIGHT = 119f;
	
	#endregion
	
	public Minigame7SmallGlass()
	{
	}
	
	#region Misc
	
	public bool IsMouseOver()
	{
		// A WIDTH by HEIGHT box centred on X, Y is scaled by Globals.SCALE_DOWN and reoriented,
		// then tested against the raw mouse position.
		Rect theRect = new Rect((X - WIDTH / 2) * Globals.SCALE_DOWN,
			(Y - HEIGHT / 2) * Globals.SCALE_DOWN,
			WIDTH * Globals.SCALE_DOWN,
			HEIGHT * Globals.SCALE_DOWN);
		
		Rect theRectOrientated = Globals.GetOrientationRect(theRect);
		
		Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y);
		
		if (theRectOrientated.Contains(mousePos))
			return true;
		else
			return false;
	}
	
	#endregion
}
