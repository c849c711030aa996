using System.Collections.Generic;

namespace LanbeTix.Net
{
	/// <summary>
	/// Raw POST of a byte body. The handler it returns is filled as the request completes, when
	/// UrlRequestManager polls it (every frame, or at once through Update).
	/// </summary>
	public static class UrlRequestRaw
	{
		public static UrlRequestRawHandler Create(string url, byte[] body, Dictionary<string, string> headers)
		{
			return Create(new UrlRequestRawHandler(), url, body, headers);
		}

		/// <summary>
		/// Sends again on the given handler (a retry): it is reset and keeps its receiver.
		/// </summary>
		public static UrlRequestRawHandler Create(UrlRequestRawHandler reuse, string url, byte[] body, Dictionary<string, string> headers)
		{
			UrlRequestRawHandler handler = (reuse != null) ? reuse : new UrlRequestRawHandler();
			UrlRequestManager.Instance.Begin(handler, url, body, headers);
			return handler;
		}

		/// <summary>
		/// Completes the handler now if its request has finished.
		/// </summary>
		public static void Update(UrlRequestRawHandler handler)
		{
			UrlRequestManager.Instance.Poll(handler);
		}
	}
}
