// Stand-in for the Unity engine (UnityEngine.Screen): the screen in pixels, fixed to the game's
// 540 x 960 canvas.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width
		{
			get { return 540; }
		}

		public static int height
		{
			get { return 960; }
		}
	}
}
