// Stand-in for the Unity engine (UnityEngine.Debug): the console log, written to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(Text(message));
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + Text(message));
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + Text(message));
		}

		// As the engine prints a null message.
		private static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}
}
