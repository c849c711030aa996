using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// One day of the login bonus board: its day number and either a question mark (not yet
	/// known), a check (a day without a reward) or the reward's icon and count, with the "got"
	/// stamp of a day already received. PlayGet stamps today's reward with its animation.
	/// </summary>
	public class clQGuiLoginBonusPanel : clQGuiBase
	{
		private const int ITEM_NONE = -1;

		private clQGuiItem m_item;
		private ViewBase m_question;
		private ViewBase m_check;
		private ViewBase m_get;
		private ViewBase m_get_anim;

		// A reward whose icon texture was not loaded yet; its icon is asked for again each frame.
		private int m_wait_type = ITEM_NONE;
		private int m_wait_id;

		public clQGuiLoginBonusPanel() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_login";
			info.layout = "login_sw_panel_layout";
			info.anim_list.Add("login_sw_panel_anim");
			info.pack_list.Add("login_pack");
			AddBundleFileInfo(info);

			m_item = new clQGuiItem();
			AddChild("item", m_item);
		}

		protected override void Initialize()
		{
			m_question = layout.Root.FindViewByExId("sw_panel_question");
			m_check = layout.Root.FindViewByExId("sw_panel_check");
			m_get = layout.Root.FindViewByExId("sw_panel_get");
			m_get_anim = layout.Root.FindViewByExId("sw_panel_get_anim");
			m_question.Show = false;
			m_check.Show = false;
			m_get.Show = false;
			m_get_anim.Show = false;
			m_item.SetEnable(false);
		}

		/// <summary>The day the panel stands for, counted from 1.</summary>
		public void SetDay(int day)
		{
			SetText("sw_panel_day", day.ToString(), false, false);
		}

		/// <summary>A reward not known yet.</summary>
		public void SetQuestion()
		{
			ShowMark(true, false);
		}

		/// <summary>A day already passed that has no reward of its own.</summary>
		public void SetCheck()
		{
			ShowMark(false, true);
		}

		/// <summary>The reward of that kind (ItemType), id and count.</summary>
		public void SetItemById(int type, int id, int num)
		{
			ShowMark(false, false);
			m_item.SetEnable(true);
			m_item.SetItemNum(num);
			m_wait_type = m_item.SetItemById(type, id) ? ITEM_NONE : type;
			m_wait_id = id;
		}

		/// <summary>The "got" stamp of a reward received before today.</summary>
		public void SetDispGet(bool flag)
		{
			m_get.Show = flag;
		}

		/// <summary>The stamp that PlayGet animates.</summary>
		public void SetDispGetAnim(bool flag)
		{
			m_get_anim.Show = flag;
		}

		/// <summary>Plays the stamp of today's reward once; IsAnim holds while it plays.</summary>
		public void PlayGet()
		{
			layout.Root.StartAllAnimGoStop("get_");
			m_phase = emPhase.ANIM_01;
		}

		protected override void DoUpdate()
		{
			if (m_wait_type != ITEM_NONE && m_item.SetItemById(m_wait_type, m_wait_id))
			{
				m_wait_type = ITEM_NONE;
			}
			switch (m_phase)
			{
			case emPhase.ANIM_01:
				if (!layout.Root.CheckAnimation())
				{
					m_phase = emPhase.ON_00;
				}
				break;
			default:
				base.DoUpdate();
				break;
			}
		}

		private void ShowMark(bool question, bool check)
		{
			m_question.Show = question;
			m_check.Show = check;
			m_item.SetEnable(false);
			m_wait_type = ITEM_NONE;
		}
	}
}
