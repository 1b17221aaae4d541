// Stand-in for EZGUI's PackedSprite: an atlas sprite that can play an animation and be cut off at the top.
public class PackedSprite : SpriteRoot
{
	// how much of the sprite is cut off from the top (0 to 1)
	public float truncateTop;
	// the animation playing, -1 when none
	public int playingAnim = -1;

	public void TruncateTop(float pct)
	{
		truncateTop = pct;
	}

	public void PlayAnim(int index)
	{
		playingAnim = index;
	}

	public void StopAnim()
	{
		playingAnim = -1;
	}
}
