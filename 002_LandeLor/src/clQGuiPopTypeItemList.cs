/*
 * Builds a two-button pop-up with a message line and defines the button classes used by the in-app
 * pop-ups. On entering, DoUpdate enables touch and switches to ON_00 without waiting for an
 * animation. It then rewrites m_touchButton every frame: 1 when the left button is released, 0 for
 * the right, -1 for neither. GetTouchButton returns that value and plays the enter or cancel
 * sound. The left and right buttons can swap their label image; the centre button cannot.
 */
using LanbeTix;
using LanbeTix.Gfx;

using LandeLor.Game;

namespace LandeLor
{
	/** type02 css pop後継ぎ */
	public class clQGuiInAppPopType02 : clQGuiBase
	{
		private				clQGuiInAppPopBtnLeft		m_btn_l;
		private				clQGuiInAppPopBtnRight		m_btn_r;
		private				int				btn_ptn = 0;
		/// <summary>
		/// -1 means no press, 0 the right button and 1 the left; the value lasts only until the
		/// next ON_00 update overwrites it.
		/// </summary>
		private				int				m_touchButton = -1;

		public clQGuiInAppPopType02(int type = 0) : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
			resLayoutName = "Layout/com/pop_w2/pop_w2_sw_poptype_02_layout";
			resTextureNameList.Add("Layout/com/pop_w2/pop_w2_pack_" + Singleton<BelratorGlobal>.Instance.SettingLanguage);

			m_btn_l = new clQGuiInAppPopBtnLeft();
			m_btn_r = new clQGuiInAppPopBtnRight();

			// Both buttons are added in the constructor; the right one is attached at "btn_01"
			// before the left at "btn_00".
			AddChild("btn_01", m_btn_r);
			AddChild("btn_00", m_btn_l);

		}

		public void ChangeBtnPtn(int p)
		{
			// Only the right button changes: p equal to 1 picks pop2_btn_btxt_r_01, and any other
			// value, 0 included, picks pop_btn_btxt_r_00.
			switch (p)
			{
				case 1:
					m_btn_r.ChangeImageText("pop2_btn_btxt_r_01");
					break;
				default:
					m_btn_r.ChangeImageText("pop_btn_btxt_r_00");
					break;
			}
		}


		protected override void DoUpdate()
		{
			switch (m_phase)
			{
				case emPhase.ANIM_IN:
					// Touch is enabled as soon as In has set ANIM_IN, with no wait for the opening
					// animation.
					EnableTouchCheck(true, true);
					m_phase = emPhase.ON_00;
					m_touchButton = -1;
					break;
				case emPhase.ON_00:
					// ボタン押したよ
					if (m_btn_l.GetOffEdge())
					{
						// L
						m_touchButton = 1;
					}
					else
					if (m_btn_r.GetOffEdge())
					{
						// R
						m_touchButton = 0;
					}
					else
					{
						m_touchButton = -1;
					}
					break;
				case emPhase.OFF_00:
					m_touchButton = -1;
					layout.Root.enabled = false;
					break;
			}
		}

		/** テキスト設定 */
		public void SetText(string bank, string key)
		{
			string msg = MessageManager.Instance.GetMessage(bank, key);

			if (msg == null)
			{
				// If the given bank has no such key, the "InApp" bank is tried; when both return
				// null, an error is logged and the text stays unchanged.
				msg = MessageManager.Instance.GetMessage("InApp", key);
			}

			if (msg != null)
			{
				SetText("sw_poptype_02_poptxt_00", msg, true, false);
			}
			else
			{
				UnityEngine.Debug.LogError("No Message Text !  [bank]:" + bank + "  [label]:" + key);
			}
		}
		/** テキスト設定 */
		public void SetText(string txt)
		{
			SetText("sw_poptype_02_poptxt_00", txt, true, false);
		}

		/** ボタンのテキスト変更 */
		public void ChangeImgageText(string leftKey, string rightKey)
		{
			m_btn_l.ChangeImageText(leftKey);
			m_btn_r.ChangeImageText(rightKey);
		}

		/** どのボタンが押されたかの結果取得 */
		public int GetTouchButton()
		{
			// Each call that sees 0 or 1 plays a sound, so two calls within one frame play it
			// twice; -1 is silent.
			switch (m_touchButton)
			{
				// 右   はい
				case 0:
					GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER, false);
					break;
				// 左   いいえ
				case 1:
					GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_CANCEL, false);
					break;
			}

			return m_touchButton;
		}

		/** ボタン押した履歴クリア */
		public void ClearTouchButton()
		{
			// Resets the result to -1 until the next DoUpdate sets it again.
			m_touchButton = -1;
		}


	}
	/// <summary>
	/// Centre button with its own c1 layout; it has no label-swap method.
	/// </summary>
	public class clQGuiInAppPopBtnC : clQGuiButton
	{
		public clQGuiInAppPopBtnC() : base(PostRenderManager.emGuiLayer.DEFAULT) { }
		protected override void Awake()
		{
			resLayoutName = "Layout/com/pop_w2/pop_w2_sw_btn_pop_c1_anim_layout";
			resAnimNameList.Add("Layout/com/pop_w2/pop_w2_sw_btn_pop_c1_anim_anim");
			resTextureNameList.Add("Layout/com/pop_w2/pop_w2_pack_" + Singleton<BelratorGlobal>.Instance.SettingLanguage);
		}
		public override void In()
		{
			EnableTouchCheck(true, true);
			base.In();
		}
	}
	public class clQGuiInAppPopBtnLeft : clQGuiButton
	{
		public clQGuiInAppPopBtnLeft() : base(PostRenderManager.emGuiLayer.DEFAULT) { }
		protected override void Awake()
		{
			resLayoutName = "Layout/com/pop_w2/pop_w2_sw_btn_pop_lb_anim_layout";
			resAnimNameList.Add("Layout/com/pop_w2/pop_w2_sw_btn_pop_lb_anim_anim");
			resTextureNameList.Add("Layout/com/pop_w2/pop_w2_pack_" + Singleton<BelratorGlobal>.Instance.SettingLanguage);
		}
		public override void In()
		{
			EnableTouchCheck(true, true);
			base.In();
		}
		/** ボタンテキスト差し替え */
		public void ChangeImageText(string key)
		{
			// As with the carry-over button, a missing text view leaves the image unchanged.
			ImageView img = (ImageView)layout.Root.FindViewByExId("sw_btn_pop_lb_btntxt");
			if (img is ImageView)
			{
				img.SetTexture(uvMan.GetTexUVList("pop_w2_pack"), uvMan.GetUVData(key));
			}
		}
	}
	public class clQGuiInAppPopBtnRight : clQGuiButton
	{
		public clQGuiInAppPopBtnRight() : base(PostRenderManager.emGuiLayer.DEFAULT) { }
		protected override void Awake()
		{
			resLayoutName = "Layout/com/pop_w2/pop_w2_sw_btn_pop_rb_anim_layout";
			resAnimNameList.Add("Layout/com/pop_w2/pop_w2_sw_btn_pop_rb_anim_anim");
			resTextureNameList.Add("Layout/com/pop_w2/pop_w2_pack_" + Singleton<BelratorGlobal>.Instance.SettingLanguage);
		}
		public override void In()
		{
			EnableTouchCheck(true, true);
			base.In();
		}
		/** ボタンテキスト差し替え */
		public void ChangeImageText(string key)
		{
			ImageView img = (ImageView)layout.Root.FindViewByExId("sw_btn_pop_rb_btntxt");
			if (img is ImageView)
			{
				img.SetTexture(uvMan.GetTexUVList("pop_w2_pack"), uvMan.GetUVData(key));
			}
		}
	}
}
