// Stand-in for EZGUI's AnimateScale: scales a GameObject (its local scale) over time.
using UnityEngine;

public class AnimateScale : EZAnimation
{
	public static AnimateScale Do(GameObject go, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimateScale anim = new AnimateScale();
		anim.Begin(go, begin, dest, mode, interp, duration, delay, startDel, del);
		return anim;
	}

	protected override void Apply(float f)
	{
		trans.localScale = vStart + (vEnd - vStart) * f;
	}
}
