using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// Message pop-up with one OK button, shared through BelratorGlobal.PopWin1. While it is up it
	/// holds the exclusive touch priority of its layer and the back key. GetTouchButton gives -1
	/// until the button is pressed, then 0 until the next In, also after Out.
	/// </summary>
	public class clQGuiPopWin01 : clQGuiBase
	{
		/// <summary>The buttons, by the index GetTouchButton gives for them.</summary>
		protected clQGuiButton[] m_buttons;

		/// <summary>Extended id of the message text view.</summary>
		protected string m_text_id = "root_pop01_poptxt_00";

		private string m_text = string.Empty;
		private int m_touch_button = -1;
		private bool m_priority_pushed;

		public clQGuiPopWin01(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.POPUP5) : base(layer)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_pop_w";
			info.layout = "pop_w_root_pop01_layout";
			info.anim_list.Add("pop_w_root_pop01_anim");
			info.pack_list.Add("pop_w_pack");
			AddBundleFileInfo(info);

			clQGuiButton ok = new clQGuiButton(PostRenderManager.emGuiLayer.DEFAULT);
			AssetBundleFileInfo btn = new AssetBundleFileInfo();
			btn.bundle = "Layout_pop_w";
			btn.layout = "pop_w_sw_btn_pop_c1_anim_layout";
			btn.anim_list.Add("pop_w_sw_btn_pop_c1_anim_anim");
			btn.pack_list.Add("pop_w_pack");
			ok.AddBundleFileInfo(btn);

			m_buttons = new clQGuiButton[] { ok };
			AddChild("btn_00", ok);
		}

		protected override void Initialize()
		{
			ApplyText();
		}

		/** テキスト設定 */
		public void SetText(string text)
		{
			m_text = text ?? string.Empty;
			ApplyText();
		}

		/// <summary>The text of that key in that message bank.</summary>
		public new virtual void SetText(string bank, string key)
		{
			string text = MessageManager.Instance.GetMessage(bank, key);
			if (text == null)
			{
				UnityEngine.Debug.LogError("No Message Text !  [bank]:" + bank + "  [label]:" + key);
				text = string.Empty;
			}
			SetText(text);
		}

		/// <summary>-1 until a button is pressed, then that button's index until the next In.</summary>
		public int GetTouchButton()
		{
			return m_touch_button;
		}

		public void ClearTouchButton()
		{
			m_touch_button = -1;
		}

		/// <summary>
		/// Opens the pop-up; one that is still closing is opened again at once.
		/// </summary>
		public override void In()
		{
			if (m_phase == emPhase.ANIM_EN)
			{
				Off();
			}
			if (m_phase != emPhase.OFF_00 || nouse)
			{
				return;
			}
			m_touch_button = -1;
			ApplyText();
			// 上に被せる為のタッチ優先値
			GameManager.Instance.QguiManager.PushTouchPriority(m_layer, clQGuiManager.emGuiTouchPriority.EXCLUSIVE);
			m_priority_pushed = true;
			InputManager.Instance.BackKeyAble = false;
			GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_POPUP, false);
			base.In();
		}

		/// <summary>Closes the pop-up; the pressed button stays readable.</summary>
		public override void Out()
		{
			if (IsOff() || m_phase == emPhase.ANIM_EN)
			{
				return;
			}
			EnableTouchCheck(false, true);
			ReleasePriority();
			base.Out();
		}

		public override void Off()
		{
			ReleasePriority();
			base.Off();
		}

		public override void Delete()
		{
			ReleasePriority();
			base.Delete();
		}

		protected override void DoUpdate()
		{
			switch (m_phase)
			{
			case emPhase.ANIM_IN:
				if (!layout.Root.CheckAnimation())
				{
					layout.Root.StartAllAnimLoop(HEAD_LOOP);
					EnableTouchCheck(true, true);
					m_phase = emPhase.ON_00;
				}
				break;
			case emPhase.ON_00:
				// The first released button in index order is taken; the pop-up then waits for Out.
				for (int i = 0; i < m_buttons.Length; i++)
				{
					if (m_buttons[i].GetOffEdge())
					{
						m_touch_button = i;
						EnableTouchCheck(false, true);
						m_phase = emPhase.ON_01;
						break;
					}
				}
				break;
			case emPhase.ON_01:
				break;
			default:
				base.DoUpdate();
				break;
			}
		}

		private void ApplyText()
		{
			if (layout != null)
			{
				SetText(m_text_id, m_text, true, false);
			}
		}

		// Gives back the touch priority and the back key taken by In.
		private void ReleasePriority()
		{
			if (m_priority_pushed)
			{
				m_priority_pushed = false;
				GameManager.Instance.QguiManager.PopTouchPriority();
				InputManager.Instance.BackKeyAble = true;
			}
		}
	}
}
