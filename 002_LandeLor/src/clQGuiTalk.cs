using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// Talk frame of stories and tutorials, shared through BelratorGlobal.TalkFrame and driven by
	/// the talk scripts: a speaker's name, a line of text, a "next" mark shown while it waits for
	/// a tap, and a skip button. IsPushNext and IsPushSkip report a tap from the frame update that
	/// sees it until the next one.
	/// </summary>
	public class clQGuiTalk : clQGuiBase
	{
		private const string TOUCH_AREA_ID = "touch";

		private clQGuiTalkSkipButton m_skip;
		private TextView m_name_view;
		private TextView m_text_view;
		private ViewBase m_next_mark;

		private string m_name = string.Empty;
		private string m_text = string.Empty;
		private bool m_skip_enable = true;
		private bool m_push_next;
		private bool m_push_skip;

		public clQGuiTalk(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.POPUP5) : base(layer)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_talk";
			info.layout = "talk_root_talk_layout";
			info.anim_list.Add("talk_root_talk_anim");
			info.pack_list.Add("talk_pack");
			AddBundleFileInfo(info);

			m_skip = new clQGuiTalkSkipButton();
			AddChild("skip", m_skip);
		}

		protected override void Initialize()
		{
			m_name_view = (TextView)layout.Root.FindViewByExId("root_talk_name");
			m_text_view = (TextView)layout.Root.FindViewByExId("root_talk_txt");
			m_next_mark = layout.Root.FindViewByExId("root_talk_next");
			m_name_view.Text = m_name;
			m_text_view.Text = m_text;
			m_next_mark.Show = false;
		}

		/// <summary>The line shown; a new line waits for a new tap.</summary>
		public void SetText(string text)
		{
			m_text = text ?? string.Empty;
			m_push_next = false;
			if (m_text_view != null)
			{
				m_text_view.Text = m_text;
				m_text_view.FadeStop();
			}
		}

		/// <summary>A tap on the frame asked for the next line.</summary>
		public bool IsPushNext()
		{
			return m_push_next;
		}

		/// <summary>The skip button was pressed.</summary>
		public bool IsPushSkip()
		{
			return m_push_skip;
		}

		public override void In()
		{
			if (m_phase != emPhase.OFF_00 || nouse)
			{
				return;
			}
			m_push_next = false;
			m_push_skip = false;
			m_skip.nouse = !m_skip_enable;
			base.In();
		}

		public override void Out()
		{
			if (IsOff() || m_phase == emPhase.ANIM_EN)
			{
				return;
			}
			EnableTouchCheck(false, true);
			m_next_mark.Show = false;
			base.Out();
		}

		protected override void DoUpdate()
		{
			m_push_next = false;
			m_push_skip = false;
			switch (m_phase)
			{
			case emPhase.ANIM_IN:
				if (!layout.Root.CheckAnimation())
				{
					layout.Root.StartAllAnimLoop(HEAD_LOOP);
					EnableTouchCheck(true, true);
					m_next_mark.Show = true;
					m_phase = emPhase.ON_00;
				}
				break;
			case emPhase.ON_00:
				if (m_skip_enable && m_skip.GetOffEdge())
				{
					m_push_skip = true;
				}
				else if (IsTapped())
				{
					GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER, false);
					m_push_next = true;
				}
				break;
			default:
				base.DoUpdate();
				break;
			}
		}

		// A touch that ends on the frame's own touch area (not on the skip button).
		private bool IsTapped()
		{
			TouchInfo info = InputManager.Instance.GetTouchInfo(0);
			if (info == null || info.used || !info.IsEnded)
			{
				return false;
			}
			if (!GameManager.Instance.QguiManager.LayerTouchEnable((int)Layer))
			{
				return false;
			}
			return layout.TouchUpdate(info) == TOUCH_AREA_ID;
		}
	}
}
