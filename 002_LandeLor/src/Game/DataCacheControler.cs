using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using LanbeTix;

namespace LandeLor.Game
{
	/// <summary>
	/// The device's data cache: the asset bundles of the server's data version, kept in a folder
	/// of that version under Application.persistentDataPath. SetupInternal opens the version's
	/// folder, drops the folders of other versions and reads the version's list of bundles (the
	/// bundle DataList_(version).xab, whose text asset DataList holds a line
	/// "(bundle file name) (extract length in bytes)" for each bundle). From then on a bundle of
	/// the list that is asked for with the cache flag is read from the folder, or kept there once
	/// fetched; GetName tells which bundles are not there yet.
	/// </summary>
	public class DataCacheControler : SingletonMonoBehaviour<DataCacheControler>
	{
		private const string CACHE_FOLDER = "DataCache";
		private const string LIST_BUNDLE_PREFIX = "DataList_";
		private const string LIST_ASSET = "DataList";

		// The open version's folder; null until SetupInternal has read the list.
		private static string s_folder;

		// The extract length of each bundle of the version, in the list's order.
		private static Dictionary<string, uint> s_sizes = new Dictionary<string, uint>();
		private static List<string> s_names = new List<string>();

		private DataError m_error;

		/// <summary>What failed in the last setup; null when it went through.</summary>
		public DataError Error
		{
			get { return m_error; }
		}

		/// <summary>
		/// Sets the cache up for the data version (four digits, e.g. "0007"), one step a MoveNext.
		/// A failure ends it with Error set and the cache closed.
		/// </summary>
		public IEnumerator SetupInternal(string dataVer)
		{
			m_error = null;
			s_folder = null;
			s_sizes.Clear();
			s_names.Clear();

			string root = Path.Combine(Application.persistentDataPath, CACHE_FOLDER);
			string folder = Path.Combine(root, dataVer);
			try
			{
				Directory.CreateDirectory(folder);
			}
			catch (Exception e)
			{
				m_error = new DataError(folder, e.Message);
				yield break;
			}
			yield return null;

			// The folders of other versions hold bundles that are out of date.
			foreach (string old in Directory.GetDirectories(root))
			{
				if (Path.GetFileName(old) == dataVer)
				{
					continue;
				}
				try
				{
					Directory.Delete(old, true);
				}
				catch (Exception e)
				{
					Debug.LogWarning("DataCacheControler: " + old + " stays: " + e.Message);
				}
				yield return null;
			}

			string listName = LIST_BUNDLE_PREFIX + dataVer + ".xab";
			WWW www = new WWW(AppEnvAlt.AssetDataBaseUri + listName);
			while (!www.isDone)
			{
				yield return null;
			}
			string error = www.error;
			AssetBundle bundle = error == null ? www.assetBundle : null;
			TextAsset list = bundle == null ? null : bundle.Load(LIST_ASSET, typeof(TextAsset)) as TextAsset;
			if (list == null)
			{
				m_error = new DataError(listName, error ?? "no " + LIST_ASSET + " in it");
			}
			else
			{
				ReadList(list.text);
				s_folder = folder;
			}
			if (bundle != null)
			{
				bundle.Unload(false);
			}
			www.Dispose();
		}

		/// <summary>The version's bundles that are not in the cache yet, in the list's order.</summary>
		public List<string> GetName()
		{
			List<string> names = new List<string>();
			foreach (string name in s_names)
			{
				if (s_folder != null && !File.Exists(FileOf(name)))
				{
					names.Add(name);
				}
			}
			return names;
		}

		/// <summary>
		/// Deletes the bundles kept for the version (the support menu's cache clear); they are fetched
		/// again when asked for.
		/// </summary>
		public void ClearCache()
		{
			if (s_folder == null || !Directory.Exists(s_folder))
			{
				return;
			}
			foreach (string file in Directory.GetFiles(s_folder))
			{
				try
				{
					File.Delete(file);
				}
				catch (Exception e)
				{
					Debug.LogWarning("DataCacheControler: " + file + " stays: " + e.Message);
				}
			}
		}

		/// <summary>The size of a bundle once extracted, in bytes; 0 for a name not in the list.</summary>
		public uint GetExtractLength(string name)
		{
			uint size;
			s_sizes.TryGetValue(name, out size);
			return size;
		}

		/// <summary>
		/// The data of a bundle of the version from the cache; null when the cache is not set up,
		/// the bundle is not in the list or it is not there yet.
		/// </summary>
		public static byte[] ReadCache(string name)
		{
			if (s_folder == null || !s_sizes.ContainsKey(name))
			{
				return null;
			}
			string file = FileOf(name);
			return File.Exists(file) ? File.ReadAllBytes(file) : null;
		}

		/// <summary>Whether the bundle is one of the version's and not in the cache (cleared or never fetched).</summary>
		public static bool IsMissing(string name)
		{
			return s_folder != null && s_sizes.ContainsKey(name) && !File.Exists(FileOf(name));
		}

		/// <summary>Keeps a fetched bundle of the version in the cache.</summary>
		public static void WriteCache(string name, byte[] data)
		{
			if (s_folder == null || !s_sizes.ContainsKey(name) || data == null)
			{
				return;
			}
			try
			{
				File.WriteAllBytes(FileOf(name), data);
			}
			catch (Exception e)
			{
				Debug.LogWarning("DataCacheControler: " + name + " not kept: " + e.Message);
			}
		}

		private static string FileOf(string name)
		{
			return Path.Combine(s_folder, Uri.EscapeDataString(name));
		}

		// Empty lines, lines starting with '#' and lines that are not "name length" are skipped.
		private static void ReadList(string text)
		{
			foreach (string line in text.Split('\n'))
			{
				string[] f = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				uint size;
				if (f.Length != 2 || f[0][0] == '#' || !uint.TryParse(f[1], NumberStyles.None, CultureInfo.InvariantCulture, out size))
				{
					continue;
				}
				if (!s_sizes.ContainsKey(f[0]))
				{
					s_names.Add(f[0]);
				}
				s_sizes[f[0]] = size;
			}
		}
	}
}
