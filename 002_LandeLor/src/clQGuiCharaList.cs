using System.Collections.Generic;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// A scrolling list of characters under a header with the owned count, the cost and the
	/// buttons sort (0), decide (1), previous (2) and next (3); only sort shows until a scene turns
	/// the others on. The delegate hears OffEdgeFunc(index) when a button is released and
	/// AnimeEndFunc(index) when its press animation has ended.
	/// </summary>
	public class clQGuiCharaList : clQGuiBase
	{
		public enum ListType
		{
			eParty,
			eAbility,
		}

		public const int BTN_SORT = 0;
		public const int BTN_DECIDE = 1;
		public const int BTN_PREV = 2;
		public const int BTN_NEXT = 3;

		// Touch view ids of the header buttons, in index order.
		private static readonly string[] BUTTON_IDS = { "btn_sort", "btn_decide", "btn_prev", "btn_next" };

		private ListType m_type;
		private InputDelegate m_delegate;
		private List<clQGuiBase> m_items = new List<clQGuiBase>();
		private bool[] m_button_enable = { true, false, false, false };
		private ScrollView m_scroll;
		private TextView m_list_num;
		private TextView m_cost_num;
		// The button the touch began on, and the one whose press animation runs.
		private int m_press = -1;
		private int m_touch = -1;

		public clQGuiCharaList(ListType type, PostRenderManager.emGuiLayer layer) : base(layer)
		{
			m_type = type;
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_party";
			info.layout = "party_root_chara_list_layout";
			info.anim_list.Add("party_root_chara_list_anim");
			info.pack_list.Add("party_pack");
			AddBundleFileInfo(info);
		}

		protected override void Initialize()
		{
			m_scroll = layout.Root.FindViewById("list") as ScrollView;
			m_list_num = layout.Root.FindViewByExId("sw_list_num_txt") as TextView;
			m_cost_num = layout.Root.FindViewByExId("sw_list_cost_txt") as TextView;
			// The header's icon tells what is being chosen: a party member or a support.
			layout.Root.FindViewById("ic_party").Show = (m_type == ListType.eParty);
			layout.Root.FindViewById("ic_ability").Show = (m_type == ListType.eAbility);
			for (int i = 0; i < BUTTON_IDS.Length; i++)
			{
				layout.Root.FindViewById(BUTTON_IDS[i]).Show = m_button_enable[i];
			}
		}

		protected override void DoUpdate()
		{
			switch (m_phase)
			{
			case emPhase.ON_00:
				int touch = GetTouchButton();
				if (touch >= 0)
				{
					m_touch = touch;
					EnableTouchCheck(false, false);
					layout.Root.StartAllAnimGoStop("tp_" + BUTTON_IDS[touch]);
					m_phase = emPhase.ANIM_TOUCH;
					if (m_delegate != null)
					{
						m_delegate.OffEdgeFunc(touch);
					}
				}
				break;
			case emPhase.ANIM_TOUCH:
				if (!layout.Root.CheckAnimation())
				{
					EnableTouchCheck(true, false);
					layout.Root.StartAllAnimLoop(HEAD_LOOP);
					m_phase = emPhase.ON_00;
					if (m_delegate != null)
					{
						m_delegate.AnimeEndFunc(m_touch);
					}
				}
				break;
			default:
				base.DoUpdate();
				break;
			}
		}

		// The header button released this frame after a touch that began on it; -1 when none.
		private int GetTouchButton()
		{
			TouchInfo info = InputManager.Instance.GetTouchInfo(0);
			if (info == null || info.used || GameManager.Instance.LoadingInfo || !GameManager.Instance.QguiManager.LayerTouchEnable((int)Layer))
			{
				return -1;
			}
			int hit = System.Array.IndexOf(BUTTON_IDS, layout.TouchUpdate(info));
			if (info.state == TouchState.BEGAN)
			{
				m_press = hit;
			}
			else if (info.state == TouchState.ENDED)
			{
				int press = m_press;
				m_press = -1;
				if (hit >= 0 && hit == press && m_button_enable[hit])
				{
					return hit;
				}
			}
			return -1;
		}

		public void SetDelegate(InputDelegate input)
		{
			m_delegate = input;
		}

		/// <summary>Shows or hides a header button (BTN_*).</summary>
		public void SetEnableButton(int index, bool enable)
		{
			m_button_enable[index] = enable;
			if (layout != null)
			{
				layout.Root.FindViewById(BUTTON_IDS[index]).Show = enable;
			}
		}

		/// <summary>
		/// Puts the panel under the last one. A panel loaded on its own joined the GUI manager; from
		/// here on the list runs it.
		/// </summary>
		public void AddPanel(clQGuiCharaListPanel panel)
		{
			AddItem(panel);
		}

		/// <summary>Puts an icon row (the book's entries) under the last one.</summary>
		public void AddButton(clQGuiCharaIconButton button)
		{
			AddItem(button);
		}

		private void AddItem(clQGuiBase item)
		{
			m_items.Add(item);
			AddInScrollViewY("list", item);
		}

		/// <summary>Deletes every panel and scrolls back to the top.</summary>
		public void ClearPanel()
		{
			foreach (clQGuiBase item in m_items)
			{
				RemoveFromScrollView("list", item, true);
			}
			m_items.Clear();
			if (m_scroll != null)
			{
				m_scroll.ScrollPosY = 0f;
			}
		}

		/// <summary>
		/// True when the list is scrolled to its end, or its contents fit in the frame: the time to
		/// ask for the next page.
		/// </summary>
		public bool IsScrollLimit()
		{
			if (m_scroll == null)
			{
				return false;
			}
			return m_scroll.ScrollPosY >= m_scroll.ContentHeight - m_scroll.Height;
		}

		public void SetListNum(string text)
		{
			m_list_num.Text = text;
		}

		public void SetCostNum(string text)
		{
			m_cost_num.Text = text;
		}
	}
}
