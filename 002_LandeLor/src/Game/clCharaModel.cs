using UnityEngine;

namespace LandeLor.Game
{
	/// <summary>
	/// A character's 3D model, loaded from its bundle "MdlCH&lt;id:D5&gt;.xab" (object
	/// "CH&lt;id:D5&gt;_&lt;no:D2&gt;") and placed hidden, for the scenes that show it (talk scenes).
	/// BelratorGlobal keeps the heroes 10001 and 10002 across scenes.
	/// </summary>
	public class clCharaModel
	{
		private int m_charaId;
		private int m_modelNo;
		private GameObject m_model;
		private bool m_dontDestroy;
		private bool m_loading;
		private bool m_released;

		public clCharaModel(int charaId, int modelNo)
		{
			m_charaId = charaId;
			m_modelNo = modelNo;
		}

		public string BundleName
		{
			get { return "MdlCH" + m_charaId.ToString("D5") + ".xab"; }
		}

		public string ObjectName
		{
			get { return "CH" + m_charaId.ToString("D5") + "_" + m_modelNo.ToString("D2"); }
		}

		/// <summary>
		/// Asks for the model's bundle on the caller's request set, which the caller polls.
		/// </summary>
		public void LoadModel(AssetBundleRequests requests)
		{
			if (m_loading || m_model != null)
			{
				return;
			}
			m_loading = true;
			requests.Request(BundleName, LoadModelCB, true);
		}

		private void LoadModelCB(AssetBundleRequest req)
		{
			m_loading = false;
			if (m_released)
			{
				return;
			}
			GameObject prefab = null;
			if (!req.HasError() && req.Response.Objects != null)
			{
				prefab = req.Response.Objects.Find<GameObject>(ObjectName);
			}
			if (prefab == null)
			{
				Debug.LogError("clCharaModel: no " + ObjectName + " in " + BundleName);
				return;
			}
			m_model = Object.Instantiate(prefab) as GameObject;
			m_model.SetActive(false);
			if (m_dontDestroy)
			{
				Object.DontDestroyOnLoad(m_model);
			}
		}

		public bool IsReady()
		{
			return m_model != null;
		}

		/// <summary>
		/// Keeps the model over scene changes; asked before the model is in, it applies once it is.
		/// </summary>
		public void DontDestroyOnLoad()
		{
			m_dontDestroy = true;
			if (m_model != null)
			{
				Object.DontDestroyOnLoad(m_model);
			}
		}

		public void SetActive(bool enable)
		{
			if (m_model != null)
			{
				m_model.SetActive(enable);
			}
		}

		/// <summary>
		/// Destroys the model; a load still running is dropped when it comes in.
		/// </summary>
		public void Release()
		{
			m_released = true;
			if (m_model != null)
			{
				Object.Destroy(m_model);
				m_model = null;
			}
		}
	}
}
