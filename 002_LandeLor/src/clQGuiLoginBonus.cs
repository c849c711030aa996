using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// Login bonus board: the lap number and the seven days of the lap. Once it is shown and
	/// today's stamp has played, a tap anywhere on it is reported by GetTouch.
	/// </summary>
	public class clQGuiLoginBonus : clQGuiBase
	{
		public const int PANEL_NUM = 7;
		private const string TOUCH_AREA_ID = "touch";

		private clQGuiLoginBonusPanel[] m_panels;
		private bool m_touch;

		public clQGuiLoginBonus(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.POPUP4) : base(layer)
		{
		}

		/// <summary>The days of the lap, from the first.</summary>
		public clQGuiLoginBonusPanel[] Panel
		{
			get { return m_panels; }
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_login";
			info.layout = "login_root_bonus_layout";
			info.anim_list.Add("login_root_bonus_anim");
			info.pack_list.Add("login_pack");
			AddBundleFileInfo(info);

			m_panels = new clQGuiLoginBonusPanel[PANEL_NUM];
			for (int i = 0; i < PANEL_NUM; i++)
			{
				m_panels[i] = new clQGuiLoginBonusPanel();
				AddChild("panel_" + i.ToString("D2"), m_panels[i]);
			}
		}

		protected override void InitializeChild()
		{
			for (int i = 0; i < PANEL_NUM; i++)
			{
				m_panels[i].SetDay(i + 1);
			}
		}

		/// <summary>The lap shown, counted from 1.</summary>
		public void SetLap(int lap)
		{
			SetText("root_bonus_lap", lap.ToString(), false, false);
		}

		/// <summary>The board was tapped.</summary>
		public bool GetTouch()
		{
			return m_touch;
		}

		public override void In()
		{
			m_touch = false;
			base.In();
		}

		public override void Out()
		{
			if (IsOff() || m_phase == emPhase.ANIM_EN)
			{
				return;
			}
			m_touch = false;
			EnableTouchCheck(false, true);
			base.Out();
		}

		protected override void DoUpdate()
		{
			switch (m_phase)
			{
			case emPhase.ON_00:
				m_touch = !IsPanelAnim() && IsTapped();
				if (m_touch)
				{
					GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER, false);
				}
				break;
			default:
				base.DoUpdate();
				break;
			}
		}

		private bool IsPanelAnim()
		{
			foreach (clQGuiLoginBonusPanel panel in m_panels)
			{
				if (panel.IsAnim())
				{
					return true;
				}
			}
			return false;
		}

		// A touch that ends on the board.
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
