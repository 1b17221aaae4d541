// Stand-in for EZGUI's Sprite (not UnityEngine.Sprite): a sprite with its size and its place on the texture.
using UnityEngine;

public class Sprite : SpriteRoot
{
	public float width;
	public float height;
	public Vector2 lowerLeftPixel;
}
