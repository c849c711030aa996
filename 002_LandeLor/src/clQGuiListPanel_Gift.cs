using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// A gift of the gift box: a friend list row with the time left before the gift expires. The
	/// box counts the time down with DeltaTime and takes the row away once it has run out.
	/// </summary>
	public class clQGuiListPanel_Gift : clQGuiFriendListPanel
	{
		/// <summary>No time limit.</summary>
		public const int NO_LIMIT = -1;

		private int m_limit = NO_LIMIT;

		public clQGuiListPanel_Gift()
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_user_fri";
			info.layout = "user_fri_sw_gift_list_layout";
			info.pack_list.Add("user_fri_pack");
			AddBundleFileInfo(info);
		}

		protected override void Initialize()
		{
			ShowLimit();
		}

		/// <summary>Seconds left before the gift expires; NO_LIMIT for a gift that keeps.</summary>
		public void SetLimitTime(int seconds)
		{
			m_limit = (seconds < 0) ? NO_LIMIT : seconds;
			ShowLimit();
		}

		/// <summary>
		/// Counts that many seconds off the time left; true once the gift has expired.
		/// </summary>
		public bool DeltaTime(int seconds)
		{
			if (m_limit == NO_LIMIT)
			{
				return false;
			}
			m_limit = System.Math.Max(0, m_limit - seconds);
			ShowLimit();
			return m_limit == 0;
		}

		// The time left as days, or hours and minutes on the last day: "3d", "05:42".
		private void ShowLimit()
		{
			if (layout == null)
			{
				return;
			}
			string text = string.Empty;
			if (m_limit != NO_LIMIT)
			{
				int days = m_limit / 86400;
				text = (days > 0) ? days.ToString() + "d" : string.Format("{0:D2}:{1:D2}", m_limit / 3600, m_limit % 3600 / 60);
			}
			SetText("sw_gift_list_limit", text, false, false);
		}
	}
}
