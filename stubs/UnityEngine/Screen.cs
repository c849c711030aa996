// Stand-in for the Unity engine (UnityEngine.Screen): the screen in pixels, fixed to the game's
// 540 x 960 canvas. The sleep timeout is only held, as the screen never sleeps here.
namespace UnityEngine
{
	public static class Screen
	{
		private static int s_sleepTimeout = SleepTimeout.SystemSetting;

		public static int width
		{
			get { return 540; }
		}

		public static int height
		{
			get { return 960; }
		}

		// Seconds without a touch before the screen dims, or a SleepTimeout value.
		public static int sleepTimeout
		{
			get { return s_sleepTimeout; }
			set { s_sleepTimeout = value; }
		}
	}
}
