using System;
using System.Collections.Generic;
using UnityEngine;

namespace LandeLor
{
	/// <summary>
	/// One asset bundle fetched by file name from AppEnvAlt.AssetDataBaseUri; polled until done,
	/// then its callback gets it.
	/// </summary>
	public class AssetBundleRequest
	{
		public class CallBackBind<T>
		{
			public delegate void CallBack(AssetBundleRequest rq, T param);
		}

		public class RequestInfo
		{
			public string Name;
		}

		public class ResponseInfo
		{
			public AssetObjects Objects;
		}

		// Bundles loaded with the cache flag, by file name.
		private static Dictionary<string, AssetObjects> s_cache = new Dictionary<string, AssetObjects>();

		public RequestInfo Request = new RequestInfo();
		public ResponseInfo Response = new ResponseInfo();

		private WWW m_www;
		private bool m_useCache;
		private string m_error;
		private bool m_done;
		private Action<AssetBundleRequest> m_callback;

		/// <summary>
		/// A callback that passes the bound parameter along with the request.
		/// </summary>
		public static Action<AssetBundleRequest> CreateCallBack<T>(CallBackBind<T>.CallBack fn, T param)
		{
			return rq => fn(rq, param);
		}

		public AssetBundleRequest(string name, Action<AssetBundleRequest> callback, bool useCache)
		{
			Request.Name = name;
			m_callback = callback;
			m_useCache = useCache;
			if (!useCache || !s_cache.TryGetValue(name, out Response.Objects))
			{
				m_www = new WWW(AppEnvAlt.AssetDataBaseUri + name);
			}
		}

		public bool IsDone
		{
			get { return m_done; }
		}

		public bool HasError()
		{
			return m_error != null;
		}

		/// <summary>
		/// Finishes the request once its data is in; true when done.
		/// </summary>
		public bool Update()
		{
			if (m_done)
			{
				return true;
			}
			if (m_www != null)
			{
				if (!m_www.isDone)
				{
					return false;
				}
				m_error = m_www.error;
				if (m_error == null)
				{
					Response.Objects = new AssetObjects();
					AssetBundle bundle = m_www.assetBundle;
					Response.Objects.Objects.AddRange(bundle.LoadAll());
					bundle.Unload(false);
					if (m_useCache)
					{
						s_cache[Request.Name] = Response.Objects;
					}
				}
				else
				{
					Debug.LogError("AssetBundleRequest " + Request.Name + ": " + m_error);
				}
				m_www.Dispose();
				m_www = null;
			}
			m_done = true;
			if (m_callback != null)
			{
				m_callback(this);
			}
			return true;
		}
	}
}
