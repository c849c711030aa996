using System.Collections.Generic;

namespace LandeLor.Net
{
	/// <summary>
	/// What NetGameSession and the scenes know of a server command: the values it sends, whether
	/// it is still running, and the code of its reply.
	/// </summary>
	public abstract class NetBase
	{
		/// <summary>
		/// The request's values in the order the server reads them.
		/// </summary>
		public abstract List<object> GetPreMessagePack();

		/// <summary>
		/// True from Send until NetGameSession has released the reply (accepted, or failed).
		/// </summary>
		public abstract bool IsRun();

		/// <summary>
		/// The reply's code; Ok until a reply says otherwise.
		/// </summary>
		public ResponseCode GetResponseCode()
		{
			return ReadResponseCode();
		}

		protected abstract ResponseCode ReadResponseCode();
	}
}
