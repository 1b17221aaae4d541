// Stand-in for EZGUI's SpriteRoot: the common base of Sprite, PackedSprite and UIButton, holding the sprite's colour.
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	public Color color = Color.white;

	/// <summary>
	/// Only stores the colour. EZGUI's SpriteRoot also recolours the sprite's mesh.
	/// </summary>
	public void SetColor(Color c)
	{
		color = c;
	}
}
