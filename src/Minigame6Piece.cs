using System;
using UnityEngine;

public class Minigame6Piece
{
	public const int PIECE_START = 1;
	public const int PIECE_EXIT = 2;
	public const int PIECE_SOLDIER = 3;
	public const int PIECE_PATH1 = 4;
	public const int PIECE_PATH2 = 5;
	public const int PIECE_PATH3 = 6;
	public const int PIECE_PATH4 = 7;
	public const int PIECE_PATH5 = 8;
	
	#region Variables - Persistent
	
	public float X;
	public float Y;
	public int ArrayX;
	public int ArrayY;
	public int PieceID;
	public bool PieceOn;
	public int Rotation;
	
	#endregion
	
	#region Variables - Non-Persistent
	
	public GameObject gameObject;
	public GameObject gameObjectMO;
	public GameObject gameObjectOn;
	public GameObject gameObjectOnMO;
	
	public AnimateRotation animateRotation;
	
	public const float WIDTH = 73f;
	public const float HEIGHT = 73f;
	
	#endregion
	
	public Minigame6Piece()
	{
	}
	
	public bool[] GetOpenPaths()
	{
		bool[] openPaths = new bool[4];
		
		switch (PieceID)
		{
		case 1:
			openPaths[0] = true;
			openPaths[1] = true;
			openPaths[2] = true;
			openPaths[3] = true;
			break;
		case 2:
			openPaths[0] = false;
			openPaths[1] = false;
			openPaths[2] = false;
			openPaths[3] = false;
			break;
		case 3:
			openPaths[0] = false;
			openPaths[1] = false;
			openPaths[2] = false;
			openPaths[3] = false;
			break;
		case 4:
			switch (Rotation)
			{
			case 0:
				openPaths[0] = true;
				openPaths[1] = true;
				openPaths[2] = false;
				openPaths[3] = false;
				break;
			case 90:
				openPaths[0] = false;
				openPaths[1] = true;
				openPaths[2] = true;
				openPaths[3] = false;
				break;
			case 180:
				openPaths[0] = false;
				openPaths[1] = false;
				openPaths[2] = true;
				openPaths[3] = true;
				break;
			case 270:
				openPaths[0] = true;
				openPaths[1] = false;
				openPaths[2] = false;
				openPaths[3] = true;
				break;
			}
			break;
		case 5:
			switch (Rotation)
			{
			case 0:
				openPaths[0] = true;
				openPaths[1] = false;
				openPaths[2] = true;
				openPaths[3] = false;
				break;
			case 90:
				openPaths[0] = false;
				openPaths[1] = true;
				openPaths[2] = false;
				openPaths[3] = true;
				break;
			case 180:
				openPaths[0] = true;
				openPaths[1] = false;
				openPaths[2] = true;
				openPaths[3] = false;
				break;
			case 270:
				openPaths[0] = false;
				openPaths[1] = true;
				openPaths[2] = false;
				openPaths[3] = true;
				break;
			}
			break;
		case 6:
			switch (Rotation)
			{
			case 0:
				openPaths[0] = false;
				openPaths[1] = false;
				openPaths[2] = true;
				openPaths[3] = true;
				break;
			case 90:
				openPaths[0] = true;
				openPaths[1] = false;
				openPaths[2] = false;
				openPaths[3] = true;
				break;
			case 180:
				openPaths[0] = true;
				openPaths[1] = true;
				openPaths[2] = false;
				openPaths[3] = false;
				break;
			case 270:
				openPaths[0] = false;
				openPaths[1] = true;
				openPaths[2] = true;
				openPaths[3] = false;
				break;
			}
			break;
		case 7:
			switch (Rotation)
			{
			case 0:
				openPaths[0] = true;
				openPaths[1] = true;
				openPaths[2] = true;
				openPaths[3] = true;
				break;
			case 90:
				openPaths[0] = true;
				openPaths[1] = true;
				openPaths[2] = true;
				openPaths[3] = true;
				break;
			case 180:
				openPaths[0] = true;
				openPaths[1] = true;
				openPaths[2] = true;
				openPaths[3] = true;
				break;
			case 270:
				openPaths[0] = true;
				openPaths[1] = true;
				openPaths[2] = true;
				openPaths[3] = true;
				break;
			}
			break;
		case 8:
			switch (Rotation)
			{
			case 0:
				openPaths[0] = false;
				openPaths[1] = true;
				openPaths[2] = true;
				openPaths[3] = true;
				break;
			case 90:
				openPaths[0] = true;
				openPaths[1] = false;
				openPaths[2] = true;
				openPaths[3] = true;
				break;
			case 180:
				openPaths[0] = true;
				openPaths[1] = true;
				openPaths[2] = false;
				openPaths[3] = true;
				break;
			case 270:
				openPaths[0] = true;
				openPaths[1] = true;
				openPaths[2] = true;
				openPaths[3] = false;
				break;
			}
			break;
		}
		
		return openPaths;
	}
	
	public bool CheckCanLightUp(int direction, Minigame6Piece checkPiece)
	{
		if (checkPiece == null)
			return false;
		
		bool[] openPaths = GetOpenPaths();
		bool[] checkPieceOpenPaths = checkPiece.GetOpenPaths();
		
		if (direction == 0)
		{
			if (openPaths[0] == true && checkPieceOpenPaths[2] == true)
				return true;
		}
		else if (direction == 1)
		{
			if (openPaths[1] == true && checkPieceOpenPaths[3] == true)
				return true;
		}
		else if (direction == 2)
		{
			if (openPaths[2] == true && checkPieceOpenPaths[0] == true)
				return true;
		}
		else if (direction == 3)
		{
			if (openPaths[3] == true && checkPieceOpenPaths[1] == true)
				return true;
		}
		
		return false;
	}
	
	public void SetRandomRotation()
	{
		int rndNumber = UnityEngine.Random.Range(0,3);
		switch (rndNumber)
		{
		case 0:
			Rotation = 90;
			break;
		case 1:
			Rotation = 180;
			break;
		case 2:
			Rotation = 270;
			break;
		}
	}
	
	public void NextRotation()
	{
		switch (Rotation)
		{
			case 0:
				Rotation = 90;
				break;
			case 90:
				Rotation = 180;
				break;
			case 180:
				Rotation = 270;
				break;
			case 270:
				Rotation = 0;
				break;
		}
		
		animateRotation = AnimateRotation.Do(gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0,0,-90), EZAnimation.linear, 0.25f);
		AnimateRotation.Do(gameObjectOn, EZAnimation.ANIM_MODE.To, new Vector3(0,0,-90), EZAnimation.linear, 0.25f);
	}
	
	public void SetRotationOnObjects()
	{
		Vector3 rotation = new Vector3(0, 0, -Rotation);
		
		if (gameObject != null)
			gameObject.transform.eulerAngles = rotation;
		
		if (gameObjectMO != null)
			gameObjectMO.transform.eulerAngles = rotation;
		
		if (gameObjectOn != null)
			gameObjectOn.transform.eulerAngles = rotation;
		
		if (gameObjectOnMO != null)
			gameObjectOnMO.transform.eulerAngles = rotation;
	}
	
	#region Misc
	
	public bool IsMouseOver()
	{
		Rect theRect = new Rect((X - WIDTH / 2 + Globals.GetResolutionOffset()) * Globals.SCALE_DOWN,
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
