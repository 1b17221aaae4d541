// Stand-in for EZGUI's EZAnimator: the singleton that steps every running EZAnimation by Time.deltaTime each frame.
using System.Collections.Generic;
using UnityEngine;

public class EZAnimator : MonoBehaviour
{
	static EZAnimator s_instance;
	List<EZAnimation> animations = new List<EZAnimation>();

	public static EZAnimator instance
	{
		get
		{
			if (s_instance == null)
				s_instance = Engine.Singleton<EZAnimator>();
			return s_instance;
		}
	}

	internal void Add(EZAnimation anim)
	{
		animations.Add(anim);
	}

	internal void Remove(EZAnimation anim)
	{
		animations.Remove(anim);
	}

	// an animation that starts stops the one of its kind already running on the same object
	internal void Supersede(EZAnimation anim)
	{
		foreach (EZAnimation a in animations.ToArray())
			if (a != anim && a.started && a.subject == anim.subject && a.GetType() == anim.GetType())
				a.Clear();
	}

	private void Update()
	{
		foreach (EZAnimation a in animations.ToArray())
			if (a.running)
				a.Step(Time.deltaTime);
	}

	// ends the animations of that object (a GameObject, or one of its sprites or texts)
	public void End(object obj)
	{
		foreach (EZAnimation a in animations.ToArray())
			if ((object)a.subject == obj || (a.subject is Component && (object)((Component)a.subject).gameObject == obj))
				a.End();
	}

	public void EndAll()
	{
		foreach (EZAnimation a in animations.ToArray())
			a.End();
	}

	// ScreenMinigame6's pieces: an animation of that transform, started by rotationTo
	public EZAnimation Animate(Transform t)
	{
		AnimateRotation anim = new AnimateRotation();
		anim.trans = t;
		return anim;
	}
}
