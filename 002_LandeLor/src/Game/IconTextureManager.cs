using System.Collections.Generic;
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor.Game
{
	/// <summary>
	/// The icons of the monsters, downloaded as they are asked for: the icon of monster id N (or
	/// N + 10000, as the tables number monsters) is the pack icon_(N, five digits) (UV list and texture) in the bundle Dl_Tex_Icon_(N, five
	/// digits).xab, whose sprite has the pack's name. A lookup of an icon that is not in yet
	/// starts its download, moves the downloads on and answers null; the caller asks again on a
	/// later frame.
	/// </summary>
	public class IconTextureManager : Singleton<IconTextureManager>
	{
		private AssetBundleRequests m_requests;

		// The packs in, by monster id.
		private Dictionary<int, TexUVList> m_icons = new Dictionary<int, TexUVList>();

		// The ids whose download has started.
		private HashSet<int> m_requested = new HashSet<int>();

		/// <summary>Starts the manager empty; before it, no icon is downloaded.</summary>
		public void Initialize()
		{
			if (m_requests != null)
			{
				m_requests.CleanUp();
			}
			m_requests = new AssetBundleRequests(150);
			m_icons.Clear();
			m_requested.Clear();
		}

		/// <summary>The pack of the monster's icon; null while it is not in.</summary>
		public TexUVList GetIconTexList(int id)
		{
			id %= 10000;
			if (m_requests == null)
			{
				return null;
			}
			TexUVList list;
			if (!m_icons.TryGetValue(id, out list))
			{
				RequestIcon(id);
				m_requests.IsTrying();
				m_icons.TryGetValue(id, out list);
			}
			return list;
		}

		/// <summary>The sprite of the monster's icon in its pack; null while it is not in.</summary>
		public TexUVData GetIconTexData(int id)
		{
			id %= 10000;
			TexUVList list = GetIconTexList(id);
			return list == null ? null : list.GetUVData(GetIconName(id));
		}

		/// <summary>
		/// Lets go of the icons standing by in memory (a quest brings in many); an icon asked for
		/// again is loaded again.
		/// </summary>
		public void ReleaseStand()
		{
			if (m_requests == null)
			{
				return;
			}
			m_requests.CleanUp();
			m_icons.Clear();
			m_requested.Clear();
		}

		/// <summary>The name of a monster's icon pack and sprite, e.g. "icon_00012".</summary>
		public static string GetIconName(int id)
		{
			return "icon_" + id.ToString("D5");
		}

		private void RequestIcon(int id)
		{
			if (!m_requested.Add(id))
			{
				return;
			}
			string name = GetIconName(id);
			m_requests.Request("Dl_Tex_Icon_" + id.ToString("D5") + ".xab", rq => {
				if (rq.HasError())
				{
					return;
				}
				TextAsset uv = rq.Response.Objects.Find<TextAsset>(name);
				Texture2D texture = rq.Response.Objects.Find<Texture2D>(name);
				if (uv == null || texture == null)
				{
					Debug.LogError(rq.Request.Name + " holds no icon pack " + name);
					return;
				}
				m_icons[id] = new TexUVList(name, uv.bytes, texture);
			}, true);
		}
	}
}
