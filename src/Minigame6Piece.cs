/*
 * Models one rotatable tile of a path puzzle. It stores the tile kind, its quarter-turn rotation
 * and whether it is lit, and switches between plain, lit and MO GameObjects. NextRotation animates
 * a quarter turn on whichever object is showing and advances Rotation, while SetRotationOnObjects
 * snaps every object to the stored angle. GetOpenPaths works out the open sides from the kind,
 * rotation and lit state, and CheckCanLightUp compares two neighbours' open sides to decide
 * whether light passes between them.
 */
using System;
using UnityEngine;

public class Minigame6Piece
{
	/// <summary>
	/// These kind codes match the literal PieceID values tested in NextRotation and GetOpenPaths,
	/// so 2 and 3 are the exit and soldier.
	/// </summary>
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
	
	public EZAnimation animateRotation	= null;
	
	public const float WIDTH = 73f;
	public const float HEIGHT = 73f;
	
	#endregion
	
	public Minigame6Piece()
	{
	}
	
	public void SetRandomRotation()
	{
		// Random.Range with int bounds excludes the upper bound, so this yields 0, 90, 180 or 270.
		Rotation = UnityEngine.Random.Range(0, 4) * 90;

		Rotation = Globals.KeepWithin(Rotation, 0, 359);
	}

	public void NextRotation()
	{
		// The animated object is chosen in this priority: an active gameObjectMO, then an active
		// gameObjectOnMO, then gameObjectOn when lit, else gameObject.
		GameObject newRotObject = gameObject;
		Vector3 startRotation = new Vector3(0, 0, Rotation);

		animateRotation = null;

		if(PieceOn == true)
		{
			newRotObject = gameObjectOn;
		}

		if(gameObjectMO.active == true)
		{
			newRotObject = gameObjectMO;
		}
		else if(gameObjectOnMO.active == true)
		{
			newRotObject = gameObjectOnMO;
		}

		animateRotation = EZAnimator.instance.Animate(newRotObject.transform);
		animateRotation.position(newRotObject.transform.position);
		animateRotation.rotation(startRotation);
		// The tween runs from the stored angle to 90 degrees past it in 0.25 seconds, and Rotation
		// is advanced just below.
		animateRotation.rotationTo(startRotation + new Vector3(0, 0, 90), 0.25f);

		Rotation += 90;
		Rotation = Globals.KeepWithin(Rotation, 0, 359);

		// Kinds 2 and 3 stay at 0: the tween is cleared and every object is snapped back, so
		// turning them has no lasting effect.
		if(PieceID == 2 || PieceID == 3)
		{
			Rotation = 0;

			animateRotation.Clear();
			animateRotation = null;
			SetRotationOnObjects();
		}
	}
	
	public void SetRotationOnObjects()
	{
		if(gameObject != null)
		{
			gameObject.transform.rotation = Quaternion.Euler(0, 0, Rotation);
		}

		if(gameObjectMO != null)
		{
			gameObjectMO.transform.rotation = Quaternion.Euler(0, 0, Rotation);
		}

		if(gameObjectOn != null)
		{
			gameObjectOn.transform.rotation = Quaternion.Euler(0, 0, Rotation);
		}

		if(gameObjectOnMO != null)
		{
			gameObjectOnMO.transform.rotation = Quaternion.Euler(0, 0, Rotation);
		}
	}

	#region Misc
	
	public bool IsMouseOver()
	{
		// Only the plain or lit object is hit-tested, chosen by PieceOn; the MO variants are not.
		GameObject currentGameObject = gameObject;

		if(PieceOn == true)
		{
			currentGameObject = gameObjectOn;
		}

		if(Admin.IsMouseOver(currentGameObject) == true)
		{
			return true;
		}

		return false;
	}
	
	#endregion

	/// <summary>
	/// Sides are indexed 0 top, 1 right, 2 bottom, 3 left. Light passes when this tile's side in
	/// the given direction and the neighbour's facing side, (direction + 2) mod 4, are both open.
	/// For direction 3, that means this[3] and foundPiece[1]. Kind 3 never passes light, and a null
	/// neighbour or a direction outside 0-3 gives false.
	/// </summary>
	public bool CheckCanLightUp(int direction, Minigame6Piece foundPiece)
	{
		if(foundPiece != null)
		{
			if(direction == 0 && PieceID != 3)
			{
				bool[] pathIsOpen = GetOpenPaths();
				bool[] foundPieceIsOpen = foundPiece.GetOpenPaths();

				if(pathIsOpen[0] == true && foundPieceIsOpen[2] == true)
				{
					return true;
				}

			}
			else if(direction == 2 && PieceID != 3)
			{
				bool[] pathIsOpen = GetOpenPaths();
				bool[] foundPieceIsOpen = foundPiece.GetOpenPaths();

				if(pathIsOpen[2] == true && foundPieceIsOpen[0] == true)
				{
					return true;
				}
			}
			else if(direction == 3 && PieceID != 3)
			{
				bool[] pathIsOpen = GetOpenPaths();
				bool[] foundPieceIsOpen = foundPiece.GetOpenPaths();

				if(pathIsOpen[3] == true && foundPieceIsOpen[1] == true)
				{
					return true;
				}
			}
			else if(direction == 1 && PieceID != 3)
			{
				bool[] pathIsOpen = GetOpenPaths();
				bool[] foundPieceIsOpen = foundPiece.GetOpenPaths();

				if(pathIsOpen[1] == true && foundPieceIsOpen[3] == true)
				{
					return true;
				}
			}
		}

		return false;
	}

	public bool[] GetOpenPaths()
	{
		bool[] pathOpen = new bool[4];
		int rotation = Rotation;
		int pieceID = PieceID;

		if(PieceOn == true)
		{
			// A lit tile reads its sides one quarter turn back from Rotation, passed through
			// Globals.KeepWithin.
			rotation = (Rotation - 90);

			rotation = Globals.KeepWithin(rotation, 0, 359);
		}

		//		0
		//	3		1
		//		2
		if(pieceID == 1)
		{
			// The start tile opens two adjacent sides. Any angle other than 90, 180 or 270 takes
			// the default: bottom and left.
			switch(rotation)
			{	
			case 90:
				pathOpen[3] = true;
				pathOpen[0] = true;
				break;

			case 180:
				pathOpen[0] = true;
				pathOpen[1] = true;
				break;

			case 270:
				pathOpen[1] = true;
				pathOpen[2] = true;
				break;

			default:
				pathOpen[2] = true;
				pathOpen[3] = true;
				break;
			}
		}
		else if(pieceID == 2)
		{
			switch(rotation)
			{	
				case 90:
					pathOpen[3] = true;
					break;
					
				case 180:
					pathOpen[0] = true;
					break;
					
				case 270:
					pathOpen[1] = true;
					break;
					
				default:
					pathOpen[2] = true;
					break;
			}
		}
		else if(pieceID == 3)
		{
			switch(rotation)
			{	
			case 90:
				pathOpen[3] = true;
				break;
				
			case 180:
				pathOpen[0] = true;
				break;
				
			case 270:
				pathOpen[1] = true;
				break;
				
			default:
				pathOpen[2] = true;
				break;
			}
		}
		else if(pieceID == 4)
		{
			// The top is always open. At angle 0 no case matches, so only the top is open.
			pathOpen[0] = true;
			
			switch(rotation)
			{	
				case 90:
					pathOpen[3] = true;
					break;
					
				case 180:
					pathOpen[2] = true;
					break;
					
				case 270:
					pathOpen[1] = true;
					break;
			}
		}
		else if(pieceID == 5)
		{
			pathOpen[0] = true;

			switch(rotation)
			{	
				case 90:
					pathOpen[1] = true;
					break;
				
				case 180:
					pathOpen[3] = true;
					break;
				
				case 270:
					pathOpen[2] = true;
					break;
			}
		}
		else if(pieceID == 6)
		{
			// 90 and 270 open left and right, and every other angle opens top and bottom.
			switch(rotation)
			{	
				case 90:
				case 270:
					pathOpen[1] = true;
					pathOpen[3] = true;
					break;
					
				default:
					pathOpen[0] = true;
					pathOpen[2] = true;


					break;
			}
		}
		else if(pieceID == 7)
		{
			switch(rotation)
			{	
				case 90:
					pathOpen[1] = true;
					break;
					
				case 180:
					pathOpen[3] = true;
					break;
					
				case 270:
					pathOpen[2] = true;
					break;
					
				default:
					pathOpen[0] = true;
					break;
			}
		}
		else if(pieceID == 8)
		{
			// The right side is always open. At angle 0 no case matches, so only the right is
			// open.
			pathOpen[1] = true;
			
			switch(rotation)
			{	
				case 90:
					pathOpen[3] = true;
					break;
					
				case 180:
					pathOpen[2] = true;
					break;
					
				case 270:
					pathOpen[0] = true;
					break;
					
			}
		}

		return pathOpen;
	}
}
