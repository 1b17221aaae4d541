// Stand-in for UnityEngine.Time: game time in fixed frames of 1/30 s, advanced by the runtime.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1f;

		// called by the runtime at the start of every frame
		internal static void Advance()
		{
			deltaTime = (1f / 30f) * timeScale;
			time += deltaTime;
		}
	}
}
