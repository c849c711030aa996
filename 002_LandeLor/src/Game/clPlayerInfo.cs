using LanbeTix;
using LandeLor.Net;

namespace LandeLor.Game
{
	/// <summary>
	/// The logged-in player's own values. Setting a value the main menu bar shows refreshes the
	/// bar at once (BelratorGlobal.UpdateMainMenu relies on that).
	/// </summary>
	public class clPlayerInfo
	{
		public long		m_user_id;
		/// <summary>Friend points one friend summon costs.</summary>
		public int		m_friend_gacha_price;

		private int		m_level;
		private int		m_exp;
		private int		m_exp_next;
		private int		m_coin;
		private int		m_mp_now;
		private int		m_mp_max;
		private int		m_mp_recv_time;
		private int		m_jems;
		private int		m_friend_points;
		private int		m_holder_max;
		private int		m_cost_max;

		public clPlayerInfo()
		{
			m_level = 1;
			Init();
		}

		/// <summary>
		/// Clears what the login's own fields set; the title calls it once the reply is read, whose
		/// extension object has already set the other values (SetValues).
		/// </summary>
		public void Init()
		{
			m_user_id = 0;
			m_friend_gacha_price = 0;
		}

		/// <summary>
		/// Takes the values a reply's extension object holds, in this order: level, EXP, next EXP,
		/// coins, MP, MP max, MP recovery seconds, gems, friend points, box size, cost limit; then
		/// refreshes the main menu bar.
		/// </summary>
		public void SetValues(ResponseBase.PostMessageUnpacker p)
		{
			p.Get(ref m_level);
			p.Get(ref m_exp);
			p.Get(ref m_exp_next);
			p.Get(ref m_coin);
			p.Get(ref m_mp_now);
			p.Get(ref m_mp_max);
			p.Get(ref m_mp_recv_time);
			p.Get(ref m_jems);
			p.Get(ref m_friend_points);
			p.Get(ref m_holder_max);
			p.Get(ref m_cost_max);
			Singleton<BelratorGlobal>.Instance.UpdateMainMenu();
		}

		public int Level
		{
			get { return m_level; }
			set
			{
				m_level = value;
				clQGuiMainMenu menu = GetMainMenu();
				if (menu != null)
				{
					menu.ChangeLevel(m_level);
				}
			}
		}

		/// <summary>Experience gained within the current level.</summary>
		public int Exp
		{
			get { return m_exp; }
			set
			{
				m_exp = value;
				UpdateExpGauge();
			}
		}

		public int Coin
		{
			get { return m_coin; }
			set
			{
				m_coin = value;
				clQGuiMainMenu menu = GetMainMenu();
				if (menu != null)
				{
					menu.ChangeCoinNum(m_coin);
				}
			}
		}

		/// <summary>Magic points (stamina) left.</summary>
		public int MpNow
		{
			get { return m_mp_now; }
			set
			{
				m_mp_now = value;
				UpdateMagicPoint();
			}
		}

		public int MpMax
		{
			get { return m_mp_max; }
			set
			{
				m_mp_max = value;
				UpdateMagicPoint();
			}
		}

		/// <summary>Seconds until the next magic point comes back; 0 when full.</summary>
		public int MpRecvTime
		{
			get { return m_mp_recv_time; }
			set
			{
				m_mp_recv_time = value;
				clQGuiMainMenu menu = GetMainMenu();
				if (menu != null)
				{
					int time = (m_mp_recv_time > 0) ? m_mp_recv_time : 0;
					menu.ChangeRecoverTime(time / 60, time % 60);
				}
			}
		}

		/// <summary>Gems, the paid currency.</summary>
		public int Jems
		{
			get { return m_jems; }
			set
			{
				m_jems = value;
				clQGuiMainMenu menu = GetMainMenu();
				if (menu != null)
				{
					menu.ChangeGemNum(m_jems);
				}
			}
		}

		/// <summary>Friend points; the main menu bar does not show them.</summary>
		public int FriendPoints
		{
			get { return m_friend_points; }
			set { m_friend_points = value; }
		}

		/// <summary>How many monsters the player's box holds.</summary>
		public int HolderMax
		{
			get { return m_holder_max; }
			set { m_holder_max = value; }
		}

		/// <summary>The most cost a party may carry.</summary>
		public int CostMax
		{
			get { return m_cost_max; }
		}

		private void UpdateExpGauge()
		{
			clQGuiMainMenu menu = GetMainMenu();
			if (menu != null)
			{
				menu.ChangeExpGauge(m_exp, m_exp_next);
			}
		}

		private void UpdateMagicPoint()
		{
			clQGuiMainMenu menu = GetMainMenu();
			if (menu != null)
			{
				menu.ChangeMagicPoint(m_mp_now, m_mp_max);
			}
		}

		/// <summary>
		/// The main menu bar when it is up and loaded; null otherwise, and the values are shown
		/// when the bar is next refreshed.
		/// </summary>
		private static clQGuiMainMenu GetMainMenu()
		{
			clQGuiMainMenu menu = Singleton<BelratorGlobal>.Instance.MainMenu;
			if (menu == null || !menu.IsReady())
			{
				return null;
			}
			return menu;
		}
	}
}
