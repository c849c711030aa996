using UnityEngine;

namespace LanbeTix
{
	/// <summary>
	/// The sizes the GUI is laid out for: the canvas of 540 x 960 that the layouts use (pop-ups sit
	/// at its centre, 270 x 480), and the device's screen.
	/// </summary>
	public static class SystemManager
	{
		public static Vector2 BaseScreenSize
		{
			get { return new Vector2(540f, 960f); }
		}

		public static Vector2 ScreenSize
		{
			get { return new Vector2(Screen.width, Screen.height); }
		}
	}
}
