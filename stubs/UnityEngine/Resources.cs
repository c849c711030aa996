// Stand-in for the Unity engine (UnityEngine.Resources): loads "<path>.<any extension>" from the
// repo's 002_LandeLor/Assets/Resources, by the same rule as AssetBundle (".tex" is a blank
// Texture2D, ".prefab" a GameObject outside the scene, any other file a TextAsset); a path with no
// such file gives null, as in the engine. As in the engine, loading a file again gives the same
// asset, so a change made to a loaded prefab shows in the next load.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		// The assets loaded, by file.
		private static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		// Null when no file of that path holds an asset of the type.
		public static Object Load(string path, Type type)
		{
			string root = FindRepoRoot();
			if (root == null || string.IsNullOrEmpty(path))
			{
				return null;
			}
			string full = Path.Combine(root, "002_LandeLor", "Assets", "Resources", path.Replace('/', Path.DirectorySeparatorChar));
			string folder = Path.GetDirectoryName(full);
			string name = Path.GetFileName(full);
			if (!Directory.Exists(folder))
			{
				return null;
			}
			string[] files = Directory.GetFiles(folder, name + ".*");
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
			{
				if (Path.GetFileNameWithoutExtension(file) != name)
				{
					continue;
				}
				Object asset;
				if (!s_loaded.TryGetValue(file, out asset))
				{
					asset = AssetBundle.MakeAsset(Path.GetFileName(file), File.ReadAllBytes(file));
					s_loaded[file] = asset;
				}
				if (type.IsInstanceOfType(asset))
				{
					return asset;
				}
			}
			return null;
		}

		// The loaded assets are forgotten: a later load reads the file again.
		public static void UnloadUnusedAssets()
		{
			s_loaded.Clear();
		}

		// The folder holding 002_LandeLor/Assets, walking up from the current directory, then from
		// the program's own; null when neither leads to one.
		internal static string FindRepoRoot()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				{
					if (Directory.Exists(Path.Combine(dir.FullName, "002_LandeLor", "Assets")))
					{
						return dir.FullName;
					}
				}
			}
			return null;
		}
	}
}
