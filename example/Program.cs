// The start: what the player does on the device, and nothing of the game's own. It loads the
// game's scripts, opens the first scene of the build (BootScene, which makes the game's services
// and goes to the title) and runs the engine's frames, 30 a second, until the game calls
// Application.Quit or the frame limit given as the argument is reached (none: until Ctrl+C). It
// writes each scene as it is loaded. Standard input is the touch screen and the keys, a line each:
// "tap X Y" touches that place of the 540x960 screen (origin at the top left), "back" presses the
// back key, "text WORDS" is what the player types on the on-screen keyboard.
// The game talks to the game server stand-in on 127.0.0.1, port LANDELOR_SERVER_PORT (8080 when
// unset); its saved data lives where the engine stand-in keeps it (see the README).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;

namespace LandeLor.Example
{
	public static class Program
	{
		/// <summary>The first scene in the build.</summary>
		private const string FIRST_SCENE = "BootScene";

		/// <summary>The assembly of the game's scripts.</summary>
		private const string SCRIPTS_ASSEMBLY = "LandeLor";

		private static readonly TimeSpan FRAME_TIME = TimeSpan.FromSeconds(Time.deltaTime);

		// Set by Ctrl+C.
		private static volatile bool s_stop;

		public static int Main(string[] args)
		{
			long frameLimit = long.MaxValue;
			if (args.Length > 1 || (args.Length == 1 && (!long.TryParse(args[0], out frameLimit) || frameLimit < 0)))
			{
				Console.Error.WriteLine("usage: Example [frame limit]");
				return 2;
			}
			Console.CancelKeyPress += (sender, e) =>
			{
				e.Cancel = true;
				s_stop = true;
			};

			Assembly.Load(SCRIPTS_ASSEMBLY);
			GameObject host = new GameObject("Host");
			UnityEngine.Object.DontDestroyOnLoad(host);
			QuitWatch quit = host.AddComponent<QuitWatch>();
			Application.LoadLevel(FIRST_SCENE);

			ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
			Thread input = new Thread(() =>
			{
				string line;
				while ((line = Console.In.ReadLine()) != null)
				{
					lines.Enqueue(line);
				}
			});
			input.IsBackground = true;
			input.Start();

			Stopwatch clock = Stopwatch.StartNew();
			long frame = 0;
			string scene = string.Empty;
			bool touching = false;
			float touchX = 0f;
			float touchY = 0f;
			while (frame < frameLimit && !quit.Quitting && !s_stop)
			{
				// A tap is a frame with the finger down and the next with it lifted.
				string line;
				if (touching)
				{
					Input.QueueTouch(TouchPhase.Ended, touchX, Screen.height - touchY);
					touching = false;
				}
				else if (lines.TryDequeue(out line))
				{
					touching = ReadInput(line, out touchX, out touchY);
				}
				Engine.Frame();
				frame++;
				if (Application.loadedLevelName != scene)
				{
					scene = Application.loadedLevelName;
					Console.WriteLine("[frame " + frame + "] scene " + scene);
				}
				TimeSpan wait = TimeSpan.FromTicks(FRAME_TIME.Ticks * frame) - clock.Elapsed;
				if (wait > TimeSpan.Zero)
				{
					Thread.Sleep(wait);
				}
			}
			Console.WriteLine("[frame " + frame + "] stopped" + (quit.Quitting ? ": the game quit" : string.Empty));
			return 0;
		}

		// Queues what the line asks for; true for a touch that goes down this frame.
		private static bool ReadInput(string line, out float x, out float y)
		{
			x = 0f;
			y = 0f;
			string[] words = line.Trim().Split(' ', 2);
			string rest = words.Length > 1 ? words[1] : string.Empty;
			switch (words[0])
			{
			case "tap":
				string[] place = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (place.Length == 2 && float.TryParse(place[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
					&& float.TryParse(place[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
				{
					Input.QueueTouch(TouchPhase.Began, x, Screen.height - y);
					return true;
				}
				break;
			case "back":
				Input.QueueKeyDown(KeyCode.Escape);
				return false;
			case "text":
				TouchScreenKeyboard.QueueText(rest);
				return false;
			case "":
				return false;
			}
			Console.Error.WriteLine("not understood: " + line + " (tap X Y, back, text WORDS)");
			return false;
		}
	}

	/// <summary>Tells the host when the game has called Application.Quit.</summary>
	public class QuitWatch : MonoBehaviour
	{
		public bool Quitting { get; private set; }

		private void OnApplicationQuit()
		{
			Quitting = true;
		}
	}
}
