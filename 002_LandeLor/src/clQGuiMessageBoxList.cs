using System.Collections.Generic;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// Notice list: the notice buttons one under another in a scroll view. A tap on one calls the
	/// delegate's AnimeEndFunc with its index, in the order the buttons were added, once its press
	/// animation is over. It sits on the caption's layer so that both take touches while the list
	/// holds the exclusive touch priority.
	/// </summary>
	public class clQGuiMessageBoxList : clQGuiBase
	{
		private const string LIST_ID = "list";

		private List<clQGuiMessageBoxListButton> m_buttons = new List<clQGuiMessageBoxListButton>();
		private clQGuiMessageBoxListButton m_push_button;
		private InputDelegate m_delegate;

		public clQGuiMessageBoxList(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.POPUP4) : base(layer)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_mymenu";
			info.layout = "mymenu_root_msgbox_layout";
			info.anim_list.Add("mymenu_root_msgbox_anim");
			info.pack_list.Add("mymenu_pack");
			AddBundleFileInfo(info);

			AssetBundleFileInfo cmn = new AssetBundleFileInfo();
			cmn.bundle = "Layout_common";
			cmn.pack_list.Add("common_00_pack");
			AddBundleFileInfo(cmn);
		}

		protected override void Initialize()
		{
			ScrollView list = (ScrollView)layout.Root.FindViewById(LIST_ID);
			list.ScrollBarV.BarImageName = "scr_bar_elm_00";
			list.ScrollBarV.ImageName = "scr_bar_00";
			list.SettingTexture(uvMan);
		}

		/** デリゲートセット処理 */
		public void SetDelegate(InputDelegate input)
		{
			m_delegate = input;
		}

		/// <summary>Adds a notice button under the last one.</summary>
		public void AddBtn(clQGuiMessageBoxListButton button)
		{
			m_buttons.Add(button);
			AddInScrollViewY(LIST_ID, button);
		}

		/// <summary>
		/// How far the list is scrolled, in buttons: the index of the top one shown.
		/// </summary>
		public float GetScrollPos()
		{
			if (m_buttons.Count == 0)
			{
				return 0f;
			}
			ScrollView list = layout.Root.FindViewById(LIST_ID) as ScrollView;
			float height = m_buttons[0].GetHeight();
			if (list == null || height <= 0f)
			{
				return 0f;
			}
			return list.ScrollPosY / height;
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
			case emPhase.ANIM_IN:
				if (!layout.Root.CheckAnimation())
				{
					EnableTouchCheck(true, true);
					m_phase = emPhase.ON_00;
				}
				break;
			case emPhase.ON_00:
				for (int i = 0; i < m_buttons.Count; i++)
				{
					if (m_buttons[i].GetOffEdge())
					{
						m_push_button = m_buttons[i];
						EnableTouchCheck(false, true);
						GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER, false);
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
