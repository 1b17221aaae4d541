// Stand-in for EZGUI's AnimateRotation: turns a GameObject (its local Euler angles) over time.
using UnityEngine;

public class AnimateRotation : EZAnimation
{
	public static AnimateRotation Do(GameObject go, ANIM_MODE mode, Vector3 dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimateRotation anim = new AnimateRotation();
		Vector3 start = go.transform.localEulerAngles;
		anim.Begin(go, start, mode == ANIM_MODE.By ? start + dest : dest, mode, interp, duration, delay, startDel, del);
		return anim;
	}

	protected override void Apply(float f)
	{
		trans.localEulerAngles = vStart + (vEnd - vStart) * f;
	}
}
