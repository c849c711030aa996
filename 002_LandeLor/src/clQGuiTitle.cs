using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// Title screen: the logo, the start button, the notice, support and optional download
	/// buttons, and the player id and version line. Once start is pressed the screen takes no
	/// more touches; it stays up under what follows until Out.
	/// </summary>
	public class clQGuiTitle : clQGuiBase
	{
		/// <summary>Button indices, as SetBtnEnable takes them.</summary>
		public const int BTN_INFO = 0;
		public const int BTN_SUPPORT = 1;
		public const int BTN_OPTION_DOWNLOAD = 2;
		public const int BTN_START = 3;
		private const int BTN_NUM = 4;

		private static readonly string[] s_button_names = {
			"title_sw_btn_info_anim",
			"title_sw_btn_support_anim",
			"title_sw_btn_dl_anim",
			"title_sw_btn_start_anim",
		};

		private clQGuiButton[] m_buttons;

		public clQGuiTitle(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.BACKGROUND) : base(layer)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_title";
			info.layout = "title_root_title_layout";
			info.anim_list.Add("title_root_title_anim");
			info.pack_list.Add("title_pack");
			AddBundleFileInfo(info);

			m_buttons = new clQGuiButton[BTN_NUM];
			for (int i = 0; i < BTN_NUM; i++)
			{
				m_buttons[i] = new clQGuiButton(PostRenderManager.emGuiLayer.DEFAULT);
				AssetBundleFileInfo btn = new AssetBundleFileInfo();
				btn.bundle = "Layout_title";
				btn.layout = s_button_names[i] + "_layout";
				btn.anim_list.Add(s_button_names[i] + "_anim");
				btn.pack_list.Add("title_pack");
				m_buttons[i].AddBundleFileInfo(btn);
				AddChild("btn_" + i.ToString("D2"), m_buttons[i]);
			}
			// The start sound is the scene's.
			m_buttons[BTN_START].ButtonSE = clQGuiButton.BUTTON_SE.eNone;
		}

		/// <summary>A disabled button is dimmed and reports no press.</summary>
		public void SetBtnEnable(int index, bool enable)
		{
			if (index < 0 || index >= BTN_NUM)
			{
				return;
			}
			m_buttons[index].Enable = enable;
			ViewBase view = (layout == null) ? null : layout.Root.FindViewByExId("root_title_btn_off_" + index.ToString("D2"));
			if (view != null)
			{
				view.Show = !enable;
			}
		}

		/// <summary>The two lines at the foot of the screen: the player id and the versions.</summary>
		public void SetVersionAndID(string id, string version)
		{
			SetText("root_title_id", id, false, false);
			SetText("root_title_ver", version, false, false);
		}

		public bool IsPushInfo()
		{
			return m_buttons[BTN_INFO].GetOffEdge();
		}

		public bool IsPushSupport()
		{
			return m_buttons[BTN_SUPPORT].GetOffEdge();
		}

		public bool IsPushOptionDownLoad()
		{
			return m_buttons[BTN_OPTION_DOWNLOAD].GetOffEdge();
		}

		public bool IsPushStart()
		{
			return m_buttons[BTN_START].GetOffEdge();
		}

		public override void Out()
		{
			if (IsOff() || m_phase == emPhase.ANIM_EN)
			{
				return;
			}
			EnableTouchCheck(false, true);
			base.Out();
		}

		protected override void DoUpdate()
		{
			switch (m_phase)
			{
			case emPhase.ON_00:
				if (m_buttons[BTN_START].GetOffEdge())
				{
					// Started: the screen stays as it is under the next steps.
					EnableTouchCheck(false, true);
					m_phase = emPhase.ON_01;
				}
				break;
			case emPhase.ON_01:
				break;
			default:
				base.DoUpdate();
				break;
			}
		}
	}
}
