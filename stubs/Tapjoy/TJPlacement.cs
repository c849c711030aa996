// Stand-in for the Tapjoy SDK (TapjoyUnity.TJPlacement): a placement of offer-wall content. No ad
// network stands behind it: a request made while connected gets a blank offer wall at once, and
// showing it closes it at once, as there is no screen to show it on.
using System;

namespace TapjoyUnity
{
	public class TJPlacement
	{
		public static event Action<TJPlacement> OnRequestSuccess;

		public static event Action<TJPlacement, string> OnRequestFailure;

		public static event Action<TJPlacement> OnContentReady;

		public static event Action<TJPlacement> OnContentShow;

		public static event Action<TJPlacement> OnContentDismiss;

		private readonly string m_name;

		// The requested content is loaded and not shown yet.
		private bool m_hasContent;

		private TJPlacement(string name)
		{
			m_name = name;
		}

		public static TJPlacement CreatePlacement(string name)
		{
			return new TJPlacement(name);
		}

		public void RequestContent()
		{
			if (!Tapjoy.IsConnected)
			{
				Raise(OnRequestFailure, "not connected: placement " + m_name);
				return;
			}
			Raise(OnRequestSuccess);
			m_hasContent = true;
			Raise(OnContentReady);
		}

		public bool IsContentAvailable()
		{
			return m_hasContent;
		}

		public bool IsContentReady()
		{
			return m_hasContent;
		}

		// Content is shown once; the next show needs a new request.
		public void ShowContent()
		{
			if (!m_hasContent)
			{
				return;
			}
			m_hasContent = false;
			Raise(OnContentShow);
			Raise(OnContentDismiss);
		}

		private void Raise(Action<TJPlacement> handler)
		{
			if (handler != null)
			{
				handler(this);
			}
		}

		private void Raise(Action<TJPlacement, string> handler, string error)
		{
			if (handler != null)
			{
				handler(this, error);
			}
		}
	}
}
