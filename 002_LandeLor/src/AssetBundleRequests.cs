using System;
using System.Collections.Generic;

namespace LandeLor
{
	/// <summary>
	/// A set of asset bundle requests, polled together. Each request is also handed to the
	/// download progress, which moves it on every frame and counts it (the quest's loading bar),
	/// so a set that nobody polls still loads.
	/// </summary>
	public class AssetBundleRequests
	{
		private List<AssetBundleRequest> m_trying;

		// Every request of the set, for CleanUp.
		private List<AssetBundleRequest> m_requests;

		public AssetBundleRequests(int capacity)
		{
			m_trying = new List<AssetBundleRequest>(capacity);
			m_requests = new List<AssetBundleRequest>(capacity);
		}

		public AssetBundleRequest Request(string name, Action<AssetBundleRequest> callback, bool useCache)
		{
			AssetBundleRequest rq = new AssetBundleRequest(name, callback, useCache);
			m_trying.Add(rq);
			m_requests.Add(rq);
			LanbeTix.SingletonMonoBehaviour<AssetBundleProgress>.Instance.Add(new List<AssetBundleRequest> { rq });
			return rq;
		}

		/// <summary>
		/// One request a name, each with the callback; the requests in the names' order.
		/// </summary>
		public List<AssetBundleRequest> Request(IEnumerable<string> names, Action<AssetBundleRequest> callback, bool useCache)
		{
			List<AssetBundleRequest> list = new List<AssetBundleRequest>();
			foreach (string name in names)
			{
				list.Add(Request(name, callback, useCache));
			}
			return list;
		}

		/// <summary>
		/// Moves the requests on; true while any is not done.
		/// </summary>
		public bool IsTrying()
		{
			m_trying.RemoveAll(rq => rq.Update());
			return m_trying.Count > 0;
		}

		/// <summary>
		/// Stops the requests that are not done; their callbacks are not called.
		/// </summary>
		public void TryCancel()
		{
			foreach (AssetBundleRequest rq in m_trying)
			{
				rq.Cancel();
			}
			m_trying.Clear();
		}

		/// <summary>
		/// Stops what is not done and lets go of every loaded bundle of the set, so that their
		/// assets can be unloaded.
		/// </summary>
		public void CleanUp()
		{
			TryCancel();
			foreach (AssetBundleRequest rq in m_requests)
			{
				rq.Release();
			}
			m_requests.Clear();
		}
	}
}
