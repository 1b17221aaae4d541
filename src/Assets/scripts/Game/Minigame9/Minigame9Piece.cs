/*
 * Holds one numbered puzzle piece, its sprite and its highlight object.
 */
using UnityEngine;

public class Minigame9Piece
{	
	public int        ID;
	public GameObject gameObject;
	public GameObject gameObjectMO;
}
