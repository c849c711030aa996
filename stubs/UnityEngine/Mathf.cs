// Stand-in for the Unity engine (UnityEngine.Mathf): float helpers.
namespace UnityEngine
{
	/// <summary>
	/// Clamping and minimum helpers; Clamp01 is internal here, unlike Unity's public one.
	/// </summary>
	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;

		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : value > max ? max : value;
		}

		public static int Clamp(int value, int min, int max)
		{
			return value < min ? min : value > max ? max : value;
		}

		internal static float Clamp01(float value)
		{
			return Clamp(value, 0f, 1f);
		}

		public static float Min(float a, float b)
		{
			return a < b ? a : b;
		}
	}
}
