using System;
using System.Collections.Generic;
using UnityEngine;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// One asset bundle fetched by file name from AppEnvAlt.AssetDataBaseUri; polled until done,
	/// then its callback gets it. With the cache flag the bundle is kept in memory, and in the
	/// device's data cache when it is one of the data version's bundles (DataCacheControler), so
	/// that it is not fetched again.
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

		// The bundle's data from the device's data cache, read in place of a download.
		private byte[] m_cached;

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
			// A bundle kept in memory is fetched again when the data cache lacks it, so that the
			// cache gets it.
			if (!useCache || !s_cache.TryGetValue(name, out Response.Objects) || DataCacheControler.IsMissing(name))
			{
				Response.Objects = null;
				m_cached = useCache ? DataCacheControler.ReadCache(name) : null;
				if (m_cached == null)
				{
					m_www = new WWW(AppEnvAlt.AssetDataBaseUri + name);
				}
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
			if (m_cached != null)
			{
				Load(AssetBundle.CreateFromMemoryImmediate(m_cached));
				m_cached = null;
			}
			else if (m_www != null)
			{
				if (!m_www.isDone)
				{
					return false;
				}
				m_error = m_www.error;
				if (m_error == null)
				{
					Load(m_www.assetBundle);
					if (m_error == null && m_useCache)
					{
						DataCacheControler.WriteCache(Request.Name, m_www.bytes);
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

		/// <summary>
		/// Stops the request if it is not done: it ends with an error, and its callback is not
		/// called.
		/// </summary>
		public void Cancel()
		{
			if (m_done)
			{
				return;
			}
			if (m_www != null)
			{
				m_www.Dispose();
				m_www = null;
			}
			m_cached = null;
			m_error = "cancelled";
			m_done = true;
		}

		/// <summary>
		/// Lets go of the loaded assets, from the request and from the memory cache, so that they
		/// can be unloaded; a later request loads the bundle again.
		/// </summary>
		public void Release()
		{
			AssetObjects cached;
			if (Response.Objects != null && s_cache.TryGetValue(Request.Name, out cached) && cached == Response.Objects)
			{
				s_cache.Remove(Request.Name);
			}
			Response.Objects = null;
		}

		private void Load(AssetBundle bundle)
		{
			if (bundle == null)
			{
				m_error = "no asset bundle";
				Debug.LogError("AssetBundleRequest " + Request.Name + ": " + m_error);
				return;
			}
			Response.Objects = new AssetObjects();
			Response.Objects.Objects.AddRange(bundle.LoadAll());
			bundle.Unload(false);
			if (m_useCache)
			{
				s_cache[Request.Name] = Response.Objects;
			}
		}
	}
}
