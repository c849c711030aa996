// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): the player's saved settings, kept in a
// text file: the path in LANDELOR_PLAYERPREFS, else ~/.landelor/playerprefs. The file is read when
// first needed (again when the setting names another file) and written by Save and when the
// application quits, as the engine writes them. A line is "<s|i> <tab> <key> <tab> <value>", key and
// value with \\, \t, \n and \r escaped. A key holds one value: a string or an int.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

		// The file s_values was read from; null until read.
		private static string s_path;

		public static void SetString(string key, string value)
		{
			Values()[key] = value ?? string.Empty;
		}

		// The default when the key holds no string.
		public static string GetString(string key, string defaultValue)
		{
			object value;
			return Values().TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values()[key] = value;
		}

		// The default when the key holds no int.
		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return Values().TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static void Save()
		{
			Dictionary<string, object> values = Values();
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in values)
			{
				text.Append(pair.Value is int ? "i" : "s").Append('\t')
					.Append(Escape(pair.Key)).Append('\t')
					.Append(Escape(Convert.ToString(pair.Value, System.Globalization.CultureInfo.InvariantCulture))).Append('\n');
			}
			string folder = Path.GetDirectoryName(s_path);
			if (!string.IsNullOrEmpty(folder))
			{
				Directory.CreateDirectory(folder);
			}
			File.WriteAllText(s_path, text.ToString());
		}

		// Engine.Frame, when the application quits: the values are written if any were read or set.
		internal static void SaveOnQuit()
		{
			if (s_path != null)
			{
				Save();
			}
		}

		private static string FilePath()
		{
			string path = Environment.GetEnvironmentVariable("LANDELOR_PLAYERPREFS");
			if (string.IsNullOrEmpty(path))
			{
				path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".landelor", "playerprefs");
			}
			return path;
		}

		// The values of the file the setting names, read when it changed; a line it cannot read is
		// skipped with a warning.
		private static Dictionary<string, object> Values()
		{
			string path = FilePath();
			if (path == s_path)
			{
				return s_values;
			}
			s_path = path;
			s_values.Clear();
			if (!File.Exists(path))
			{
				return s_values;
			}
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				int number;
				if (parts.Length == 3 && parts[0] == "s")
				{
					s_values[Unescape(parts[1])] = Unescape(parts[2]);
				}
				else if (parts.Length == 3 && parts[0] == "i" && int.TryParse(parts[2], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out number))
				{
					s_values[Unescape(parts[1])] = number;
				}
				else if (line.Length > 0)
				{
					Debug.LogWarning("PlayerPrefs " + path + ": line skipped: " + line);
				}
			}
			return s_values;
		}

		private static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string s)
		{
			StringBuilder text = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length)
				{
					text.Append(s[i]);
					continue;
				}
				char c = s[++i];
				text.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return text.ToString();
		}
	}
}
