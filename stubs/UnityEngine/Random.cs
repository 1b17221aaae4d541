// Stand-in for UnityEngine.Random: random integers (the maximum is exclusive, as in Unity's int Range).
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random random = new System.Random();

		public static int Range(int min, int max)
		{
			return max <= min ? min : random.Next(min, max);
		}
	}
}
