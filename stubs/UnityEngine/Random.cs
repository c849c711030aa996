// Stand-in for the Unity engine (UnityEngine.Random): random numbers from a fixed seed, so a run
// draws the same numbers every time.
namespace UnityEngine
{
	public static class Random
	{
		private static readonly System.Random s_random = new System.Random(0);

		// min inclusive, max exclusive; min when the range is empty.
		public static int Range(int min, int max)
		{
			return max <= min ? min : s_random.Next(min, max);
		}

		// min and max inclusive.
		public static float Range(float min, float max)
		{
			return min + (float)s_random.NextDouble() * (max - min);
		}
	}
}
