// Stand-in for UnityEngine.MonoBehaviour: the base of game scripts. The runtime (Engine) sends it the engine
// messages by name; coroutines run to their first yield at once, then resume each frame; Invoke calls a
// method by name (private too) after a delay of game time.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Component
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			c.Step();
			return c;
		}

		public void Invoke(string methodName, float time)
		{
			Engine.Later(this, methodName, Time.time + time);
		}
	}
}
