using System;
using System.Collections;
using UnityEngine;

public class Minigame9Point
{
	public const float WIDTH   = 64.0f;
	public const float HEIGHT  = 64.0f;
	
	public int       ID;
	public int       CorrectID;
	public float     X;
	public float     Y;
	/// <summary>
	/// 0 means no piece sits on this point.
	/// </summary>
	public int       CurrentPieceID;
	/// <summary>
	/// Neighbor point IDs kept as strings; each must parse as an int.
	/// </summary>
	public ArrayList NeighborPoints = new ArrayList();
	
	public bool IsMouseOver()
	{		
		// get mouse position to world
		Rect r = new Rect(X - (WIDTH / 2), Y - (HEIGHT / 2), WIDTH, HEIGHT);
		
		// get mouse position
		Vector3 m = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
		
		// is mouse inside square?
		if(r.Contains(m)) {
			// yeh
			return true;
		}
		
		// no
		return false;
	}
}
