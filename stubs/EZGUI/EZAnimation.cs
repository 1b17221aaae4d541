// Stand-in for EZGUI's EZAnimation: the base of the fades and transform animations, stepped each frame by EZAnimator.
// Given a start and an end value it goes from start to end; given only an end, To goes there from the current
// value and By goes that far from it. A negative duration goes back and forth until ended.
using System;
using UnityEngine;

public abstract class EZAnimation
{
	public enum ANIM_MODE { By, To, FromTo, ToThenFrom }

	public delegate float Interpolator(float time, float start, float delta, float duration);
	public delegate void CompletionDelegate(EZAnimation anim);

	public bool running;

	internal UnityEngine.Object subject;
	internal Transform trans;
	internal Vector3 vStart, vEnd;
	internal bool started;
	ANIM_MODE mode;
	Interpolator interp;
	float duration, delay, elapsed;
	CompletionDelegate startDel, endDel;

	public static float linear(float time, float start, float delta, float duration)
	{
		return start + delta * time / duration;
	}

	public static float sinusInOut(float time, float start, float delta, float duration)
	{
		return start - delta / 2f * ((float)Math.Cos(Math.PI * time / duration) - 1f);
	}

	// sets the animated value: 0 start, 1 end
	protected abstract void Apply(float f);

	protected void Begin(UnityEngine.Object subj, ANIM_MODE m, Interpolator i, float dur, float del, CompletionDelegate startDelegate, CompletionDelegate endDelegate)
	{
		subject = subj;
		mode = m;
		interp = i;
		duration = dur;
		delay = del;
		startDel = startDelegate;
		endDel = endDelegate;
		elapsed = 0f;
		started = false;
		running = true;
		EZAnimator.instance.Add(this);
	}

	// the transform animations: the object's transform from begin to dest
	protected void Begin(GameObject go, Vector3 begin, Vector3 dest, ANIM_MODE m, Interpolator i, float dur, float del, CompletionDelegate startDelegate, CompletionDelegate endDelegate)
	{
		trans = go.transform;
		vStart = begin;
		vEnd = dest;
		Begin(go, m, i, dur, del, startDelegate, endDelegate);
	}

	internal void Step(float dt)
	{
		if (!subject)
		{
			Clear();
			return;
		}
		elapsed += dt;
		float t = elapsed - delay;
		if (t < 0f)
			return;
		if (!started)
		{
			started = true;
			EZAnimator.instance.Supersede(this);
			if (startDel != null)
				startDel(this);
		}
		float leg = Math.Abs(duration);
		bool back = duration < 0f || mode == ANIM_MODE.ToThenFrom;
		if (duration >= 0f && t >= (back ? 2f * leg : leg))
		{
			End();
			return;
		}
		if (back)
		{
			t %= 2f * leg;
			if (t > leg)
				t = 2f * leg - t;
		}
		Apply(interp(t, 0f, 1f, leg));
	}

	// jumps to the end value and calls the completion delegate
	public void End()
	{
		if (!running)
			return;
		Clear();
		Apply(mode == ANIM_MODE.ToThenFrom ? 0f : 1f);
		if (endDel != null)
			endDel(this);
	}

	// stops where it is
	public void Clear()
	{
		running = false;
		EZAnimator.instance.Remove(this);
	}

	// the chained form ScreenMinigame6's pieces use on EZAnimator.Animate(transform)
	public void position(Vector3 pos)
	{
		trans.position = pos;
	}

	public void rotation(Vector3 angles)
	{
		trans.localEulerAngles = angles;
	}

	public void rotationTo(Vector3 angles, float dur)
	{
		Begin(trans.gameObject, trans.localEulerAngles, angles, ANIM_MODE.To, linear, dur, 0f, null, null);
	}
}
