// Stand-in for UnityEngine.WaitForSeconds: yielded by a coroutine to resume after this many seconds of game time.
namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
