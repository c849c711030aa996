// Stand-in for the device's keychain (NativePlugin.clKeyChain): entries that outlive the app, each
// kept as a file, named after its path, in a folder of this machine: the LANDELOR_KEYCHAIN_DIR
// setting, or .landelor/keychain under the user's home.
using System;
using System.IO;
using System.Text;

namespace NativePlugin
{
	public class clKeyChain
	{
		private static clKeyChain s_instance;

		public static clKeyChain Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = new clKeyChain();
				}
				return s_instance;
			}
		}

		public void Write(string data, string path)
		{
			string file = FileOf(path);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, data, Encoding.UTF8);
		}

		// Null when there is no entry.
		public string Read(string path)
		{
			string file = FileOf(path);
			return File.Exists(file) ? File.ReadAllText(file, Encoding.UTF8) : null;
		}

		public void Delete(string path)
		{
			string file = FileOf(path);
			if (File.Exists(file))
			{
				File.Delete(file);
			}
		}

		// The folder is read each time, so a change of the setting takes effect at once.
		private static string FileOf(string path)
		{
			string folder = Environment.GetEnvironmentVariable("LANDELOR_KEYCHAIN_DIR");
			if (string.IsNullOrEmpty(folder))
			{
				folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".landelor", "keychain");
			}
			return Path.Combine(folder, Uri.EscapeDataString(path));
		}
	}
}
