/*
 * Holds one [TEXT] block read by GameDialog.SetupDialog, plus the SpriteText objects
 * CreateTextObjects makes for it.
 */
using UnityEngine;
using System.Collections;

public class GameDialogText {

	public float X;
	public float Y;
	public int Font;
	public string Text = string.Empty;
	/// <summary>
	/// SetupDialog always overwrites both defaults with numbers from the file.
	/// </summary>
	public SpriteText.Anchor_Pos Anchor = SpriteText.Anchor_Pos.Middle_Center;
	public SpriteText.Alignment_Type Alignment = SpriteText.Alignment_Type.Center;
	
	// One object for each text line.
	public ArrayList TextGameObjects = new ArrayList();
	
	public GameDialogText()
	{
	}
}
