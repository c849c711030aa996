using System.Collections.Generic;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// My Menu board of nine buttons. A release calls the delegate's OffEdgeFunc with the
	/// button's index and blocks touch; once the button's animation is over AnimeEndFunc gets
	/// the index (the scene's script opens what it names) and touch comes back.
	/// </summary>
	public class clQGuiMyMenu : clQGuiBase
	{
		private const int BTN_NUM = 9;

		private List<clQGuiButton> m_buttons;
		private clQGuiButton m_push_button;
		private InputDelegate m_delegate;

		public clQGuiMyMenu(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.DEFAULT) : base(layer)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_mymenu";
			info.layout = "mymenu_root_mymenu_layout";
			info.anim_list.Add("mymenu_root_mymenu_anim");
			info.pack_list.Add("mymenu_pack");
			AddBundleFileInfo(info);

			m_buttons = new List<clQGuiButton>();
			for (int i = 0; i < BTN_NUM; i++)
			{
				clQGuiButton btn = new clQGuiButton(PostRenderManager.emGuiLayer.DEFAULT);
				AssetBundleFileInfo bf = new AssetBundleFileInfo();
				bf.bundle = "Layout_mymenu";
				bf.layout = "mymenu_sw_btn_anim_layout";
				bf.anim_list.Add("mymenu_sw_btn_anim_anim");
				bf.pack_list.Add("mymenu_pack");
				btn.AddBundleFileInfo(bf);
				// The scene plays the enter sound when it acts on the press.
				btn.ButtonSE = clQGuiButton.BUTTON_SE.eNone;
				m_buttons.Add(btn);
				AddChild("btn_" + i.ToString("D2"), btn);
			}
		}

		protected override void Initialize()
		{
			// Each button shows its own label: mymenu_btn_txt_00 to _08.
			for (int i = 0; i < m_buttons.Count; i++)
			{
				m_buttons[i].SetTexture("sw_btn_txt", "mymenu_pack", "mymenu_btn_txt_" + i.ToString("D2"));
			}
		}

		/** デリゲートセット処理 */
		public void SetDelegate(InputDelegate input)
		{
			m_delegate = input;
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
				for (int i = 0; i < m_buttons.Count; i++)
				{
					if (m_buttons[i].GetOffEdge())
					{
						m_push_button = m_buttons[i];
						EnableTouchCheck(false, true);
						m_phase = emPhase.ANIM_TOUCH;
						if (m_delegate != null)
						{
							m_delegate.OffEdgeFunc(i);
						}
						break;
					}
				}
				break;
			case emPhase.ANIM_TOUCH:
				if (m_push_button.IsWaiting())
				{
					int index = m_buttons.IndexOf(m_push_button);
					m_push_button = null;
					EnableTouchCheck(true, true);
					m_phase = emPhase.ON_00;
					if (m_delegate != null)
					{
						m_delegate.AnimeEndFunc(index);
					}
				}
				break;
			default:
				base.DoUpdate();
				break;
			}
		}
	}
}
