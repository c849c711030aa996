using System.Collections.Generic;
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor.Game
{
	/// <summary>
	/// Texture packs downloaded after login (item pictures and the like): the bundles listed with
	/// AddBundleFileInfo are loaded by LoadAssetBundleData, their packs (UV list and texture of
	/// the pack's name) kept. A bundle listed without packs is only brought into the cache, for the
	/// panels that load it later.
	/// </summary>
	public class DlTextureManager : Singleton<DlTextureManager>
	{
		public class AssetBundleFileInfo
		{
			/// <summary>The bundle's name, without ".xab".</summary>
			public string bundle;

			public List<string> pack_list = new List<string>();
		}

		private List<AssetBundleFileInfo> m_infos = new List<AssetBundleFileInfo>();
		private AssetBundleRequests m_requests = new AssetBundleRequests(16);

		// The bundles asked for already.
		private HashSet<string> m_loaded = new HashSet<string>();

		// The packs in, in the order they came.
		private List<TexUVList> m_packs = new List<TexUVList>();

		public void AddBundleFileInfo(AssetBundleFileInfo info)
		{
			m_infos.Add(info);
		}

		/// <summary>
		/// Starts loading the listed bundles that were not asked for yet; the download's progress
		/// shows them.
		/// </summary>
		public void LoadAssetBundleData()
		{
			List<AssetBundleRequest> started = new List<AssetBundleRequest>();
			foreach (AssetBundleFileInfo info in m_infos)
			{
				if (!m_loaded.Add(info.bundle))
				{
					continue;
				}
				AssetBundleFileInfo bundleInfo = info;
				started.Add(m_requests.Request(info.bundle + ".xab", rq => AddPacks(rq, bundleInfo), true));
			}
			SingletonMonoBehaviour<AssetBundleProgress>.Instance.Add(started);
		}

		/// <summary>
		/// The picture of an item (the sprite "item_(type)_(id)", e.g. "item_3_12") with its pack;
		/// both null while it is not in.
		/// </summary>
		public stTexUVInfo GetItemUVInfo(int type, int id)
		{
			stTexUVInfo info = new stTexUVInfo();
			m_requests.IsTrying();
			string name = "item_" + type + "_" + id;
			foreach (TexUVList pack in m_packs)
			{
				TexUVData uv = pack.GetUVData(name);
				if (uv != null)
				{
					info.UVList = pack;
					info.UVData = uv;
					break;
				}
			}
			return info;
		}

		private void AddPacks(AssetBundleRequest rq, AssetBundleFileInfo info)
		{
			if (rq.HasError())
			{
				return;
			}
			foreach (string pack in info.pack_list)
			{
				TextAsset uv = rq.Response.Objects.Find<TextAsset>(pack);
				Texture2D texture = rq.Response.Objects.Find<Texture2D>(pack);
				if (uv == null || texture == null)
				{
					Debug.LogError(rq.Request.Name + " holds no pack " + pack);
					continue;
				}
				m_packs.Add(new TexUVList(pack, uv.bytes, texture));
			}
		}
	}
}
