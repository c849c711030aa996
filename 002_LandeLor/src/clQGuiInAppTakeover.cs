/*
 * Shows a pop-up that offers two choices, a new game or a carry-over, built as a parent window
 * that owns one child panel with two buttons. The parent's Awake loads the root layout and the
 * language-specific texture pack, then attaches the child at the "typ_2" slot. The caller polls
 * IsPushNewGame and IsPushTakeOver; both forward to the child, which reads the button's
 * GetOffEdge, and the parent plays the enter sound when the result is true. The child feeds touch
 * input to its layout each frame and enables touch only after its opening animation ends.
 */
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/** 引き継ぎポップ親GUI */
	internal class clQGuiInAppTakeover : clQGuiBase
	{
		/// <summary>
		/// Created in Awake, so every forwarding method below needs Awake to have run first.
		/// </summary>
		private				clQGuiInAppTakeoverPop	m_pop;
		public clQGuiInAppTakeover() : base(PostRenderManager.emGuiLayer.DEFAULT) { }


		protected override void Awake()
		{
			resLayoutName = "Layout/com/pop_w2/pop_w2_root_tit_typ2_layout";
			resAnimNameList.Add("Layout/com/pop_w2/pop_w2_root_tit_typ2_anim");

			// The pack name ends with SettingLanguage as read during Awake, so a later language
			// change does not switch the pack of this instance.
			resTextureNameList.Add("Layout/com/pop_w2/pop_w2_pack_" + Singleton<BelratorGlobal>.Instance.SettingLanguage);

			m_pop = new clQGuiInAppTakeoverPop();
			AddChild("typ_2", m_pop);
		}

		public override void Out()
		{
			// This runs before the IsOff check, so even a call on a window that is already off
			// restores NORMAL priority for m_layer.
			GameManager.Instance.QguiManager.SetTouchPriority(m_layer, clQGuiManager.emGuiTouchPriority.NORMAL);

			if (IsOff())
			{
				return;
			}
			// すべてのビューアニメを同じフェーズで終了
			layout.Root.StartAllAnimGoStop("en_");
			// Only the "en_" animations and the phase change happen here; base.Out is not called.
			m_phase = emPhase.ANIM_EN;
		}

		public bool IsPushNewGame()
		{
			bool rsl = m_pop.IsPushNewGame();

			// ボタン押したならサウンドもならす
			if (rsl)
			{
				// The sound plays once for each call that returns true, so polling the same frame
				// twice could play it twice.
				GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER, false);
			}
			return rsl;
		}
		public bool IsPushTakeOver()
		{
			bool rsl = m_pop.IsPushTakeOver();

			// ボタン押したならサウンドもならす
			if (rsl)
			{
				GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER, false);
			}

			return rsl;
		}

		public void SetText(string bank, string key)
		{
			m_pop.SetText(bank, key);
		}
		/// <summary>
		/// Call this after the child's Initialize, which sets tit_btn_d_txt1 on the same button and
		/// would overwrite the swap.
		/// </summary>
		public void ChangeTextFor103()
		{
			m_pop.ChangeTextFor103();
		}

	}
	/** 子のタイトル */
	internal class clQGuiInAppTakeoverPop : clQGuiBase
	{
		private				clQGuiInAppTakeoverBtn		m_NewGame;
		private				clQGuiInAppTakeoverBtn		m_TakeOver;

		public clQGuiInAppTakeoverPop() : base(PostRenderManager.emGuiLayer.DEFAULT) { }


		protected override void Awake()
		{
			// bundle名、layout名、anim名の設定
			resLayoutName	= "Layout/com/pop_w2/pop_w2_sw_tit_typ2_hikitugi_layout";

			resTextureNameList.Add("Layout/com/pop_w2/pop_w2_pack_" + Singleton<BelratorGlobal>.Instance.SettingLanguage);

			m_NewGame = new clQGuiInAppTakeoverBtn();
			m_TakeOver = new clQGuiInAppTakeoverBtn();

			AddChild("btn_d_00", m_NewGame);
			AddChild("btn_d_01", m_TakeOver);
		}

		protected override void Initialize()
		{
			// Default images for the two buttons; ChangeTextFor103 later replaces only the
			// new-game one.
			m_NewGame.ChangeImageText("tit_btn_d_txt1");
			m_TakeOver.ChangeImageText("tit_btn_d_txt2");
		}
		/** ボタンのイメージ差し替え */
		public void ChangeTextFor103()
		{
			m_NewGame.ChangeImageText("tit_btn_d_txt3");
		}

		protected override void DoUpdate()
		{
			// Touch index 0 is read; when it is null, the layout gets no touch update that frame.
			TouchInfo info			= LanbeTix.InputManager.Instance.GetTouchInfo(0);
			if (info != null)
			{
				layout.Root.TouchUpdate(info);
			}

			switch (m_phase)
			{
				case emPhase.ANIM_IN:
					// CheckAnimation turning false marks the end of the opening animation, so
					// touch stays disabled while it plays.
					if (!layout.Root.CheckAnimation())
					{
						layout.Root.StartAllAnimLoop("lo_");
						// クリック有効
						EnableTouchCheck(true, true);
						m_phase = emPhase.ON_00;
					}
					break;
				case emPhase.ON_00:
						// Idle state; presses are picked up by the parent's polling rather than
						// here.
						break;
				case emPhase.ANIM_EN:
					if (!layout.Root.CheckAnimation())
					{
						Off();
					}
					break;
				case emPhase.OFF_00:
					// Kept disabled on every frame while off, so the root draws nothing until the
					// next In.
					layout.Root.enabled = false;
					break;
			}
		}
		/** 新規スタート の 取得 */
		public bool IsPushNewGame()
		{
			return m_NewGame.GetOffEdge();
		}
		/** 引き継ぎ の 取得 */
		public bool IsPushTakeOver()
		{
			return m_TakeOver.GetOffEdge();
		}

		/** テキストセット */
		public void SetText(string bank, string key)
		{
			// Resolves the text from bank and key into the single text view of this panel.
			SetText("sw_tit_typ2_hikitugi_txt_00", bank, key, true, false);
		}

	}
	/** ボタン */
	public class clQGuiInAppTakeoverBtn : clQGuiButton
	{
		public clQGuiInAppTakeoverBtn() : base(PostRenderManager.emGuiLayer.DEFAULT) { }
		protected override void Awake()
		{
			resLayoutName = "Layout/com/pop_w2/pop_w2_sw_tit_btn_d_anim_layout";
			resAnimNameList.Add("Layout/com/pop_w2/pop_w2_sw_tit_btn_d_anim_anim");
			resTextureNameList.Add("Layout/com/pop_w2/pop_w2_pack_" + Singleton<BelratorGlobal>.Instance.SettingLanguage);
		}
		public override void In()
		{
			// Touch is enabled before base.In, so the button can react as soon as it starts.
			EnableTouchCheck(true, true);
			base.In();
		}

		/** ボタンテキスト差し替え */
		public void ChangeImageText(string key)
		{
			// A missing view gives null, the is-check fails, and the button keeps its current
			// image.
			ImageView img = (ImageView)layout.Root.FindViewByExId("sw_tit_btn_d_txt");
			if (img is ImageView)
			{
				img.SetTexture(uvMan.GetTexUVList("pop_w2_pack"), uvMan.GetUVData(key));
			}
		}

	}
}
