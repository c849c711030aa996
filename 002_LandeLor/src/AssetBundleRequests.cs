using System;
using System.Collections.Generic;

namespace LandeLor
{
	/// <summary>
	/// A set of asset bundle requests, polled together.
	/// </summary>
	public class AssetBundleRequests
	{
		private List<AssetBundleRequest> m_trying;

		public AssetBundleRequests(int capacity)
		{
			m_trying = new List<AssetBundleRequest>(capacity);
		}

		public AssetBundleRequest Request(string name, Action<AssetBundleRequest> callback, bool useCache)
		{
			AssetBundleRequest rq = new AssetBundleRequest(name, callback, useCache);
			m_trying.Add(rq);
			return rq;
		}

		/// <summary>
		/// Moves the requests on; true while any is not done.
		/// </summary>
		public bool IsTrying()
		{
			m_trying.RemoveAll(rq => rq.Update());
			return m_trying.Count > 0;
		}
	}
}
