// Stand-in for EZGUI's PackedSprite: an atlas sprite that can play an animation and be cut off at the top.
public class PackedSprite : SpriteRoot
{
	// cuts off that part (0 to 1) of the sprite's top; the stand-in draws nothing
	public void TruncateTop(float pct)
	{
	}

	// plays or stops the sprite's frame animation; the stand-in draws nothing
	public void PlayAnim(int index)
	{
	}

	public void StopAnim()
	{
	}
}
