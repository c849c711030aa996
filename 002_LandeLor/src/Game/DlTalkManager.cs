using System.Collections.Generic;
using UnityEngine;
using LanbeTix;

namespace LandeLor.Game
{
	/// <summary>
	/// The talks' Lua scripts, downloaded as they are needed: the talk named N is the text asset
	/// "N.lua" (the file N.lua.txt, as the Lua bundles hold their scripts) in the bundle
	/// Dl_Talk_N.xab.
	/// </summary>
	public class DlTalkManager : Singleton<DlTalkManager>
	{
		private AssetBundleRequests m_requests = new AssetBundleRequests(8);

		// The scripts in, by talk name.
		private Dictionary<string, string> m_scripts = new Dictionary<string, string>();

		// The talks whose download has started.
		private HashSet<string> m_requested = new HashSet<string>();

		/// <summary>Starts loading the talk's script, unless it was asked for already.</summary>
		public void LoadTalkData(string name)
		{
			if (!m_requested.Add(name))
			{
				return;
			}
			m_requests.Request("Dl_Talk_" + name + ".xab", rq => {
				if (rq.HasError())
				{
					return;
				}
				TextAsset script = rq.Response.Objects.Find<TextAsset>(name + ".lua");
				if (script == null)
				{
					Debug.LogError(rq.Request.Name + " holds no script " + name + ".lua");
					return;
				}
				m_scripts[name] = script.text;
			}, true);
		}

		/// <summary>Moves the downloads on; true while any is not done.</summary>
		public bool IsLoadingAssetBundleData()
		{
			return m_requests.IsTrying();
		}

		/// <summary>The talk's Lua source; null when it is not in (or could not be loaded).</summary>
		public string GetTalkScript(string name)
		{
			string script;
			m_scripts.TryGetValue(name, out script);
			return script;
		}
	}
}
