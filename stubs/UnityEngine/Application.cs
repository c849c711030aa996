// Stand-in for the Unity engine (UnityEngine.Application): the game runs as an Android player on
// a reachable network; OpenURL writes the URL to standard output, Quit ends Engine.Run, and
// LoadLevel changes the scene at the end of the frame (Engine.Frame). The app's data folder is the
// path in LANDELOR_PERSISTENT_DATA, else ~/.landelor/data.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		WindowsPlayer,
		OSXWebPlayer,
		WindowsWebPlayer,
		WindowsEditor,
		IPhonePlayer,
		Android,
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork,
	}

	public static class Application
	{
		internal static bool s_quit;

		// The scene LoadLevel asked for, loaded at the end of the frame.
		internal static string s_levelToLoad;

		private static string s_loadedLevelName = string.Empty;

		private static int s_targetFrameRate = -1;

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		// Only held: frames run as the host calls Engine.Frame, each 1/30 s long (Time); -1 is the
		// platform's default.
		public static int targetFrameRate
		{
			get { return s_targetFrameRate; }
			set { s_targetFrameRate = value; }
		}

		// The folder the app keeps its files in, made if missing.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("LANDELOR_PERSISTENT_DATA");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".landelor", "data");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// The last scene loaded; empty before the first.
		public static string loadedLevelName
		{
			get { return s_loadedLevelName; }
			internal set { s_loadedLevelName = value; }
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
		}

		// At the end of the frame, every object not kept by DontDestroyOnLoad goes and the scene of
		// that name comes (see Engine.LoadScene); the last call in a frame wins.
		public static void LoadLevel(string name)
		{
			s_levelToLoad = name;
		}

		// The frame goes on; at its end the scripts get OnApplicationQuit, PlayerPrefs are written
		// and Engine.Run stops.
		public static void Quit()
		{
			s_quit = true;
		}
	}
}
