using System.Collections.Generic;
using LanbeTix;

namespace LandeLor
{
	/// <summary>
	/// The progress of a download shown to the player: requests are added as they are made, Swap
	/// makes those added since the last Swap the ones Per reports on, and each frame it moves every
	/// request it holds on, so that they load whoever else polls them.
	/// </summary>
	public class AssetBundleProgress : SingletonMonoBehaviour<AssetBundleProgress>
	{
		// Requests added since the last Swap.
		private List<AssetBundleRequest> m_adding = new List<AssetBundleRequest>();

		// The requests Per reports on.
		private List<AssetBundleRequest> m_showing = new List<AssetBundleRequest>();

		public void Add(List<AssetBundleRequest> requests)
		{
			if (requests != null)
			{
				m_adding.AddRange(requests);
			}
		}

		/// <summary>Reports from now on on the requests added since the last Swap.</summary>
		public void Swap()
		{
			m_showing = m_adding;
			m_adding = new List<AssetBundleRequest>();
		}

		/// <summary>The share of the reported requests that are done, from 0 to 100; 100 when there are none.</summary>
		public int Per
		{
			get
			{
				if (m_showing.Count == 0)
				{
					return 100;
				}
				int done = 0;
				foreach (AssetBundleRequest rq in m_showing)
				{
					if (rq.IsDone)
					{
						done++;
					}
				}
				return done * 100 / m_showing.Count;
			}
		}

		// A callback may add requests, so the lists are walked as they were.
		private void Update()
		{
			foreach (AssetBundleRequest rq in m_showing.ToArray())
			{
				rq.Update();
			}
			foreach (AssetBundleRequest rq in m_adding.ToArray())
			{
				rq.Update();
			}
		}
	}
}
