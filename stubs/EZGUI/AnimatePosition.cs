// Stand-in for EZGUI's AnimatePosition: moves a GameObject (its local position) over time.
using UnityEngine;

public class AnimatePosition : EZAnimation
{
	public static AnimatePosition Do(GameObject go, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimatePosition anim = new AnimatePosition();
		anim.Begin(go, begin, dest, mode, interp, duration, delay, startDel, del);
		return anim;
	}

	protected override void Apply(float f)
	{
		trans.localPosition = vStart + (vEnd - vStart) * f;
	}
}
