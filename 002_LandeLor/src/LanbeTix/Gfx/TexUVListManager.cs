using System.Collections.Generic;
using UnityEngine;

namespace LanbeTix.Gfx
{
	/// <summary>
	/// The texture packs of a panel or a download, by pack name.
	/// </summary>
	public class TexUVListManager
	{
		private Dictionary<string, TexUVList> m_lists = new Dictionary<string, TexUVList>();

		/// <summary>
		/// Adds a pack from its UV list text and texture; the pack takes the name the list gives
		/// (a line "pack NAME"), else the texture's, so a placeholder texture serves the same pack.
		/// </summary>
		public void Initialize(byte[] uvText, Texture2D texture)
		{
			TexUVList list = new TexUVList(texture.name, uvText, texture);
			m_lists[list.name] = list;
		}

		/// <summary>Adds a pack of one sprite, the whole texture, both named by the id.</summary>
		public void InitializeSimpleTexture(Texture2D texture, string id)
		{
			TexUVList list = new TexUVList(id, texture);
			list.Add(id, 0, 0, texture.width, texture.height);
			m_lists[id] = list;
		}

		public TexUVList GetTexUVList(string packName)
		{
			TexUVList list;
			m_lists.TryGetValue(packName, out list);
			return list;
		}

		/// <summary>
		/// The sprite of that name in any of the packs; null when none has it.
		/// </summary>
		public TexUVData GetUVData(string uvName)
		{
			foreach (TexUVList list in m_lists.Values)
			{
				TexUVData uv = list.GetUVData(uvName);
				if (uv != null)
				{
					return uv;
				}
			}
			return null;
		}

		public void Clear()
		{
			m_lists.Clear();
		}
	}
}
