// Stand-in for EZGUI's SpriteText: a line of text with colour, anchor and alignment.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	// EZGUI's order: dialog files give these as numbers
	public enum Anchor_Pos { Upper_Left, Upper_Center, Upper_Right, Middle_Left, Middle_Center, Middle_Right, Lower_Left, Lower_Center, Lower_Right }
	public enum Alignment_Type { Left, Center, Right }

	public string Text { get; set; } = string.Empty;
	public Color color = Color.white;
	public Anchor_Pos anchor = Anchor_Pos.Upper_Left;
	public Alignment_Type alignment = Alignment_Type.Left;
	// height of a line in world units (screen pixels here), as the font prefabs set it
	public float lineSpaceSize = 24f;

	/// <summary>
	/// Only stores the colour. EZGUI's SpriteText also recolours its text mesh.
	/// </summary>
	public void SetColor(Color c)
	{
		color = c;
	}

	// rebuilds the text mesh; the stand-in draws nothing
	public void CalcSize()
	{
	}
}
