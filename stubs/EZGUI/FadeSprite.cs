// Stand-in for EZGUI's FadeSprite: changes a sprite's colour over time.
using UnityEngine;

/// <summary>
/// Each step sets the sprite's colour to a Color.Lerp blend of start and end by the base class's
/// fraction.
/// </summary>
public class FadeSprite : EZAnimation
{
	SpriteRoot sprite;
	Color start, end;

	public static FadeSprite Do(SpriteRoot sprite, ANIM_MODE mode, Color begin, Color dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeSprite anim = new FadeSprite();
		anim.sprite = sprite;
		anim.start = begin;
		anim.end = dest;
		anim.Begin(sprite, mode, interp, duration, delay, startDel, del);
		return anim;
	}

	public static FadeSprite Do(SpriteRoot sprite, ANIM_MODE mode, Color dest, Interpolator interp, float duration, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		return Do(sprite, mode, sprite.color, dest, interp, duration, delay, startDel, del);
	}

	protected override void Apply(float f)
	{
		sprite.SetColor(Color.Lerp(start, end, f));
	}
}
