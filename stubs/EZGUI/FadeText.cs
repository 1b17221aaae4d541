// Stand-in for EZGUI's FadeText: changes a SpriteText's colour over time.
using UnityEngine;

/// <summary>
/// Each step sets the text colour between start and end.
/// </summary>
public class FadeText : EZAnimation
{
	SpriteText text;
	Color start, end;

	public static FadeText Do(SpriteText text, ANIM_MODE mode, Color begin, Color dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeText anim = new FadeText();
		anim.text = text;
		anim.start = begin;
		anim.end = dest;
		anim.Begin(text, mode, interp, duration, delay, startDel, del);
		return anim;
	}

	protected override void Apply(float f)
	{
		text.SetColor(Color.Lerp(start, end, f));
	}
}
