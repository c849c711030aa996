// Stand-in for the Unity engine (UnityEngine.Time): frame time, fixed at 30 frames a second.
namespace UnityEngine
{
	public static class Time
	{
		private const float FramesPerSecond = 30f;

		private static int s_frameCount;

		// Seconds a frame takes; fixed, so a run is the same every time.
		public static float deltaTime
		{
			get { return 1f / FramesPerSecond; }
		}

		// Seconds since the start: frameCount times deltaTime, kept exact for whole seconds.
		public static float time
		{
			get { return s_frameCount / FramesPerSecond; }
		}

		public static int frameCount
		{
			get { return s_frameCount; }
		}

		// Engine.Frame calls this at the start of each frame.
		internal static void NextFrame()
		{
			s_frameCount++;
		}
	}
}
