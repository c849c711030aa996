/*
 * Shows a message pop-up made of an outer window, on the POPUP1 layer by default, and an inner
 * body that holds the text. The window plays the pop-up sound on In. After its opening animation
 * ends it loops the "lo_" animations. Out starts the "en_" animations; when they end, the window
 * pops one touch priority, turns the back key on again, and then calls Off. The body only enables
 * touch and holds the text.
 */
using LanbeTix;
using LanbeTix.Gfx;

using LandeLor.Game;

namespace LandeLor
{
	/** css独自pop TUTO用 */
	public class clQGuiInAppPopWinMessage : clQGuiBase
	{
		private				clQGuiInAppPopTypeMessage	m_type_03;

		public clQGuiInAppPopWinMessage(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.POPUP1) : base(layer)
		{
			resLayoutName = "Layout/com/pop_w2/pop_w2_sw_pop_anim_layout";
			resAnimNameList.Add("Layout/com/pop_w2/pop_w2_sw_pop_anim_anim");
			resTextureNameList.Add("Layout/com/pop_w2/pop_w2_pack_" + Singleton<BelratorGlobal>.Instance.SettingLanguage);

			m_type_03 = new clQGuiInAppPopTypeMessage();
			// The body is attached at "pop_pos", and both SetText overloads forward to it.
			AddChild("pop_pos", m_type_03);
		}
		protected override void Awake()
		{
		}
		protected override void InitializeChild()
		{
			base.InitializeChild();
		}
		/** ポップテキストセット */
		public void SetText(string bank, string label)
		{
			m_type_03.SetText(bank , label);
		}
		public void SetText(string text)
		{
			m_type_03.SetText(text);
		}

		public override void In()
		{
			GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_POPUP, false);

			base.In();
		}

		public override void Out()
		{
			// A window that is already off returns here, so the touch priority is never popped
			// without an Out on an open window.
			if (IsOff())
			{
				return;
			}
			// すべてのビューアニメを同じフェーズで終了
			layout.Root.StartAllAnimGoStop("en_");
			m_phase = emPhase.ANIM_EN;
		}
		protected override void DoUpdate()
		{
			switch (m_phase)
			{
				case emPhase.ANIM_IN:
					if (!layout.Root.CheckAnimation())
					{
						layout.Root.StartAllAnimLoop("lo_");
						m_phase = emPhase.ON_00;
					}
					break;
				case emPhase.ON_00:
					break;
				case emPhase.ANIM_EN:
					if (!layout.Root.CheckAnimation())
					{
						// These run only after the closing animation, so touch and the back key
						// stay blocked until the window is fully gone.
						GameManager.Instance.QguiManager.PopTouchPriority();
						LanbeTix.InputManager.Instance.BackKeyAble = true;
						Off();
					}
					break;
			}
		}
	}
	/** css独自POP本体 */
	public class clQGuiInAppPopTypeMessage : clQGuiBase
	{
		public clQGuiInAppPopTypeMessage() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
			resLayoutName = "Layout/com/pop_w2/pop_w2_sw_poptype_00_layout";
			resAnimNameList.Add("Layout/com/pop_w2/pop_w2_sw_pop_anim_anim");
			resTextureNameList.Add("Layout/com/pop_w2/pop_w2_pack_" + Singleton<BelratorGlobal>.Instance.SettingLanguage);
		}

		public override void In()
		{
			// Any running fade on the text is stopped before the body starts.
			TextView text = (TextView)layout.Root.FindViewByExId("sw_poptype_00_poptxt_00");
			text.FadeStop();
			base.In();
		}

		protected override void Initialize()
		{
		}
		protected override void DoUpdate()
		{
			switch (m_phase)
			{
				case emPhase.ANIM_IN:
						// Touch is enabled on the root layout at once, with no wait for an
						// animation, and the body goes straight to ON_00.
						layout.Root.EnableTouchCheck(true);
						m_phase = emPhase.ON_00;
					break;
				case emPhase.ON_00:
						break;
				case emPhase.OFF_00:
					break;
			}
		}

		public void SetText(string bank, string key)
		{
			SetText("sw_poptype_00_poptxt_00", bank, key, true, false);
		}
		public void SetText(string txt)
		{
			SetText("sw_poptype_00_poptxt_00", txt, true, false);
		}
	}
}
