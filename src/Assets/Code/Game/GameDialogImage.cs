/*
 * One parsed dialog image: position, prefab key, created object.
 */
using UnityEngine;

public class GameDialogImage {

	public float X;
	public float Y;
	public GameObject ImageGameObject;
	public string Filename = string.Empty;
	
	public GameDialogImage()
	{
	}
}
