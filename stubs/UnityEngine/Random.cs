// Stand-in for UnityEngine.Random: random integers (the maximum is exclusive, as in Unity's int Range).
// Unseeded as in Unity, unless PIRATE_RANDOM_SEED gives a seed (tests use one, so a run repeats).
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random random = System.Environment.GetEnvironmentVariable("PIRATE_RANDOM_SEED") is string seed
			? new System.Random(int.Parse(seed)) : new System.Random();

		public static int Range(int min, int max)
		{
			return max <= min ? min : random.Next(min, max);
		}
	}
}
