// Stand-in for the Unity engine (UnityEngine.AssetBundle): a bundle as the game server stand-in
// serves it, a ZIP of the files of one folder. A ".tex" file is art, "<width> <height>", and loads
// as a blank Texture2D of that size; a ".prefab" file is a model or other prefab, the objects and
// components it names (PrefabFile), and loads as a GameObject outside the scene; any other file
// loads as a TextAsset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		private readonly List<Object> m_assets;

		private AssetBundle(List<Object> assets)
		{
			m_assets = assets;
		}

		// Null, with an error logged, when the data is no bundle.
		public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
		{
			if (binary == null || binary.Length == 0)
			{
				Debug.LogError("AssetBundle: no data");
				return null;
			}
			List<Object> assets = new List<Object>();
			try
			{
				using (ZipArchive zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
				{
					foreach (ZipArchiveEntry entry in zip.Entries)
					{
						if (entry.FullName.EndsWith("/", StringComparison.Ordinal))
						{
							continue;
						}
						using (Stream input = entry.Open())
						using (MemoryStream content = new MemoryStream())
						{
							input.CopyTo(content);
							assets.Add(MakeAsset(entry.Name, content.ToArray()));
						}
					}
				}
			}
			catch (InvalidDataException e)
			{
				Debug.LogError("AssetBundle: not a bundle: " + e.Message);
				return null;
			}
			return new AssetBundle(assets);
		}

		// By asset name (the file name without its last extension) and type; null when absent.
		public Object Load(string name, Type type)
		{
			foreach (Object asset in m_assets)
			{
				if (string.Equals(asset.name, name, StringComparison.OrdinalIgnoreCase) && type.IsInstanceOfType(asset))
				{
					return asset;
				}
			}
			return null;
		}

		public Object[] LoadAll()
		{
			return m_assets.ToArray();
		}

		// Nothing is drawn, so loaded assets stay usable either way; the bundle loads nothing after.
		public void Unload(bool unloadAllLoadedObjects)
		{
			m_assets.Clear();
		}

		// One file as an asset, by the rule above; Resources.Load uses it too.
		internal static Object MakeAsset(string fileName, byte[] content)
		{
			string name = Path.GetFileNameWithoutExtension(fileName);
			if (string.Equals(Path.GetExtension(fileName), ".prefab", StringComparison.OrdinalIgnoreCase))
			{
				return PrefabFile.ReadPrefab(name, System.Text.Encoding.UTF8.GetString(content));
			}
			if (!string.Equals(Path.GetExtension(fileName), ".tex", StringComparison.OrdinalIgnoreCase))
			{
				return new TextAsset(name, content);
			}
			string[] size = System.Text.Encoding.UTF8.GetString(content).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			int width;
			int height;
			if (size.Length != 2
				|| !int.TryParse(size[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out width)
				|| !int.TryParse(size[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out height))
			{
				Debug.LogWarning("Texture " + fileName + ": not \"<width> <height>\"; made 0 x 0");
				width = 0;
				height = 0;
			}
			Texture2D texture = new Texture2D(width, height);
			texture.name = name;
			return texture;
		}
	}
}
