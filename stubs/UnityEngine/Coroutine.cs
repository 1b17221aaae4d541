// Stand-in for UnityEngine.Coroutine: a running iterator and what it waits for (next frame, WaitForSeconds of
// game time, a WWW until done). The runtime resumes it each frame; it stops with its object.
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		private readonly IEnumerator routine;
		private float until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Ready
		{
			get
			{
				WWW www = routine.Current as WWW;
				return www != null ? www.isDone : Time.time >= until;
			}
		}

		// runs to the next yield
		internal void Step()
		{
			bool more;
			try
			{
				more = routine.MoveNext();
			}
			catch (System.Exception e)
			{
				Engine.Report(e);
				more = false;
			}
			WaitForSeconds w = more ? routine.Current as WaitForSeconds : null;
			until = w != null ? Time.time + w.seconds : 0f;
			if (more && !Engine.coroutines.Contains(this))
				Engine.coroutines.Add(this);
			else if (!more)
				Engine.coroutines.Remove(this);
		}
	}
}
