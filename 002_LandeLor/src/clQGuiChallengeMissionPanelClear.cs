/*
 * Cleared overlay for a mission card. nouse starts true, so the overlay stays hidden until a
 * caller clears it. In plays the entry animation with a sound, while On shows the overlay directly
 * in its loop state with no sound.
 */
namespace LandeLor
{
	public class clQGuiChallengeMissionPanelClear : clQGuiBase
	{
		private bool m_isPlayedSE;

		//--------------------------------------------------------------------------------
		/// <summary>コンストラクタ</summary>
		//--------------------------------------------------------------------------------
		public clQGuiChallengeMissionPanelClear() : base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT) { }

		protected override void Awake()
		{
			AssetBundleFileInfo file_info = new AssetBundleFileInfo();
			file_info.bundle = "Layout_challenge";
			file_info.layout = "challenge_sw_clear_layout";
			file_info.anim_list.Add("challenge_sw_clear_anim");
			file_info.pack_list.Add("challenge_pack");
			AddBundleFileInfo(file_info);

			nouse = true;
		}

		protected override void DoUpdate()
		{
			base.DoUpdate();
			// The heal sound plays once per entry, when AnimCount divided by FrameSec exceeds 11.
			if (m_phase == emPhase.ANIM_IN && !m_isPlayedSE) {
				LanbeTix.Gfx.ViewFrameAnimation anim = layout.Root.FindViewByExId("sw_clear_clear").FrameAnimation;
				float AnimTime = anim.AnimCount / anim.FrameSec;
				if (AnimTime > 11) {
					LandeLor.Game.GameManager.Instance.SoundManager.PlaySE(LandeLor.Game.SoundManager.eSoundID.SE_HEAL, false);
					m_isPlayedSE = true;
				}
			}
		}

		public override void In()
		{
			// The sound flag is reset only when entering from OFF_00, so calling In again
			// mid-animation does not replay the sound.
			if (m_phase == emPhase.OFF_00) {
				m_isPlayedSE = false;
			}
			Layer = LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP4;
			base.In();
		}

		public void On(bool is_force_on = false)
		{
			// Without is_force_on, only a hidden overlay can be switched on.
			if (!is_force_on && m_phase != emPhase.OFF_00) return;

			if (nouse) return;

			Layer = LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP4;
			layout.Root.enabled = true;
			layout.Root.DoInLayout(true);
			layout.Root.DoAnimeLayout(true);
			layout.Root.StartAllAnimGoStop("lo_");
			LayoutDraw = true;

			m_phase = emPhase.ON_00;
		}
	}
}
