/*
 * The exchange button on a mission card. Its active flag both swaps its texture and gates presses.
 * DoUpdate moves between press, hold and release phases using the base touch state, and IsPushed
 * reports an off edge only while the button is active.
 */
namespace LandeLor
{
	public class clQGuiChallengeMissionPanelButton : clQGuiButton
	{
		private bool m_is_active = true;

		//--------------------------------------------------------------------------------
		/// <summary>コンストラクタ</summary>
		//--------------------------------------------------------------------------------
		public clQGuiChallengeMissionPanelButton() : base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT) { }

		protected override void Awake()
		{
			AssetBundleFileInfo file_info = new AssetBundleFileInfo();
			file_info.bundle = "Layout_challenge";
			file_info.layout = "challenge_sw_btn_layout";
			file_info.anim_list.Add("challenge_sw_btn_anim");
			file_info.pack_list.Add("challenge_pack");
			AddBundleFileInfo(file_info);
		}

		protected override void DoUpdate()
		{
			LanbeTix.TouchInfo obj = LanbeTix.InputManager.Instance.GetTouchInfo(0);

			UpdateTouchStat();

			switch (m_phase)
			{
				case emPhase.ANIM_IN:
					if (layout.Root.CheckAnimation() == false)
					{
						layout.Root.StartAllAnimLoop("lo_");
						EnableTouchCheck(true, true);
						m_phase = emPhase.ON_00;
					}
					break;

				case emPhase.ON_00:
					// An inactive button ignores presses entirely. Go(1) requests the move towards
					// ON_01 through ANIM_GO.
					if (m_is_active && (GetOnEdge() || m_bTrigger))
					{
						Go(1);
					}
					break;

				case emPhase.ON_01:
					if (GetOffEdge() || m_bTrigger)
					{
						if (m_bTrigger)
						{
							m_stat = BUTTON_STAT.eOffEdge;
							m_bTrigger = false;
							LanbeTix.InputManager.Instance.TouchCutOff = false;
						}
						Go(2);
					}

					if (IsRelease())
					{
						m_phase = emPhase.ON_03;
					}

					// Disabling the button mid-hold, or losing the touch, cancels the press and
					// restarts the idle loop.
					if ((!m_is_active) || IsNone())
					{
						layout.Root.StartAllAnimLoop("lo_");
						m_phase = emPhase.ON_00;
					}
					break;

				case emPhase.ON_02:
					if (m_bTrigger)
					{
						m_bTrigger = false;
						LanbeTix.InputManager.Instance.TouchCutOff = false;
					}
					layout.Root.StartAllAnimLoop("lo_");
					m_phase = emPhase.ON_00;
					break;

				case emPhase.ON_03:
					if (IsHold())
					{
						m_phase = emPhase.ON_01;
					}

					if ((!m_is_active) || IsNone())
					{
						layout.Root.StartAllAnimLoop("lo_");
						m_phase = emPhase.ON_00;
					}
					break;

				case emPhase.ANIM_GO:
					if (layout.Root.CheckAnimation() == false)
					{
						// Loops the animation named after the target as two digits, so target 2
						// gives "lo_02". It then lands on the phase that many steps after ON_00.
						layout.Root.StartAllAnimLoop("lo_" + m_go_target.ToString("D02"));
						m_phase = emPhase.ON_00 + m_go_target;
					}
					break;

				case emPhase.ANIM_EN:
					if (layout.Root.CheckAnimation() == false)
					{
						EnableTouchCheck(false, true);
						Off();
					}
					break;

				case emPhase.OFF_00:
					// 非表示
					layout.Root.enabled = false;
					break;
			}
		}

		public void SetEnable(bool is_active)
		{
			m_is_active = is_active;
			// The view is looked up on every call, and the texture in challenge_pack is chosen by
			// the active flag.
			LanbeTix.Gfx.ImageView img = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId("btn_change_btn");
			LanbeTix.Gfx.TexUVList uv = uvMan.GetTexUVList("challenge_pack");
			LanbeTix.Gfx.TexUVData uvd = uvMan.GetUVData(is_active ? "chg_btn_change" : "chg_btn_change_off");
			img.SetTexture(uv, uvd);
		}

		public bool IsPushed()
		{
			return m_is_active && GetOffEdge();
		}
	}
}
