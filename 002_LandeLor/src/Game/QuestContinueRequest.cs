using LandeLor.Net;

namespace LandeLor.Game
{
	/// <summary>
	/// Pays for a continue after the party is wiped (shop continue) and polls the reply. The
	/// server refuses it, with its error code, when the player's gems fall short.
	/// </summary>
	public class QuestContinueRequest
	{
		private ShopContinue m_req;

		private long m_status = -1L;

		public QuestContinueRequest()
		{
		}

		/// <summary>
		/// Each call replaces any earlier request and starts polling again from status 0.
		/// </summary>
		public void Request()
		{
			m_req = new ShopContinue();
			m_req.Send();
			m_status = 0L;
		}

		/// <summary>
		/// 0 while the request runs, 1 once the server has taken the payment, -1 if no request
		/// was made, otherwise the server's nonzero response code.
		/// </summary>
		public long Wait()
		{
			if (m_status != 0L)
			{
				return m_status;
			}
			if (!m_req.IsRun())
			{
				long code = m_req.GetResponseCode();
				m_status = (code == 0L) ? 1L : code;
				m_req = null;
			}
			return m_status;
		}
	}
}
