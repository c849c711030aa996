using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace LanbeTix.Gfx
{
	/// <summary>
	/// A texture pack: the texture and its sprites by name. The UV list is UTF-8 text, a sprite a
	/// line as "name x y width height" in pixels, and a line "pack NAME" may name the pack; empty
	/// lines and lines starting with '#' are skipped.
	/// </summary>
	public class TexUVList
	{
		public string name;
		public Texture2D texture;
		private Dictionary<string, TexUVData> m_uvs = new Dictionary<string, TexUVData>();

		public int width
		{
			get { return texture.width; }
		}

		public int height
		{
			get { return texture.height; }
		}

		public TexUVList(string name, Texture2D texture)
		{
			this.name = name;
			this.texture = texture;
		}

		public TexUVList(string name, byte[] uvText, Texture2D texture) : this(name, texture)
		{
			foreach (string line in Encoding.UTF8.GetString(uvText).Split('\n'))
			{
				string[] f = line.Trim().Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
				if (f.Length == 2 && f[0] == "pack")
				{
					this.name = f[1];
				}
				if (f.Length < 5 || f[0][0] == '#')
				{
					continue;
				}
				Add(f[0], int.Parse(f[1], CultureInfo.InvariantCulture), int.Parse(f[2], CultureInfo.InvariantCulture),
					int.Parse(f[3], CultureInfo.InvariantCulture), int.Parse(f[4], CultureInfo.InvariantCulture));
			}
		}

		public void Add(string uvName, int x, int y, int w, int h)
		{
			TexUVData uv = new TexUVData();
			uv.name = uvName;
			uv.x = (float)x / texture.width;
			uv.y = (float)y / texture.height;
			uv.width = (float)w / texture.width;
			uv.height = (float)h / texture.height;
			m_uvs[uvName] = uv;
		}

		/// <summary>
		/// Null when the pack has no sprite of that name.
		/// </summary>
		public TexUVData GetUVData(string uvName)
		{
			TexUVData uv;
			m_uvs.TryGetValue(uvName, out uv);
			return uv;
		}
	}
}
