using System;
using System.Collections.Generic;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;
using LandeLor.Game.Common;

namespace LandeLor
{
	/// <summary>
	/// The sort pop-up: one group of buttons for the sort order (clSortMonster.SortType) and one
	/// for the filter (clRefineMonster.RefineType), one button chosen in each, and a decide button
	/// that gives the delegate AnimeEndFunc(sort, refine). Its buttons are made once the frame has
	/// loaded; IsLoadEnd tells when they are in.
	/// </summary>
	public class clQGuiSortPopWin : clQGuiBase
	{
		private clQGuiButtonArea m_sort_area;
		private clQGuiButtonArea m_refine_area;
		private List<clQGuiSortButton> m_sort_buttons = new List<clQGuiSortButton>();
		private List<clQGuiSortButton> m_refine_buttons = new List<clQGuiSortButton>();
		private List<int> m_sort_values = new List<int>();
		private List<int> m_refine_values = new List<int>();
		private int m_sort;
		private int m_refine;
		private InputDelegate m_delegate;
		private bool m_load_end;
		// Set until the buttons have been shown with the current choice after an In.
		private bool m_apply;
		private bool m_press_decide;

		public clQGuiSortPopWin(PostRenderManager.emGuiLayer layer) : base(layer)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_pop_w";
			info.layout = "pop_w_root_sort_layout";
			info.anim_list.Add("pop_w_root_sort_anim");
			info.pack_list.Add("pop_w_pack");
			AddBundleFileInfo(info);

			m_sort_area = new clQGuiButtonArea();
			AddChild("sort", m_sort_area);
			m_refine_area = new clQGuiButtonArea();
			AddChild("refine", m_refine_area);
		}

		protected override void Initialize()
		{
			m_sort_area.Initialize();
			m_refine_area.Initialize();
			foreach (object value in Enum.GetValues(typeof(clSortMonster.SortType)))
			{
				m_sort_values.Add(Convert.ToInt32(value));
				m_sort_buttons.Add(new clQGuiSortButton());
				m_sort_area.AddSortButton(m_sort_buttons[m_sort_buttons.Count - 1]);
			}
			foreach (object value in Enum.GetValues(typeof(clRefineMonster.RefineType)))
			{
				m_refine_values.Add(Convert.ToInt32(value));
				m_refine_buttons.Add(new clQGuiSortButton());
				m_refine_area.AddSortButton(m_refine_buttons[m_refine_buttons.Count - 1]);
			}
		}

		/// <summary>True once every sort and filter button has loaded.</summary>
		public bool IsLoadEnd()
		{
			return m_load_end;
		}

		/// <summary>Sets the sort order and filter shown as chosen.</summary>
		public void Initialize(int sort, int refine)
		{
			m_sort = sort;
			m_refine = refine;
			m_apply = true;
		}

		public void SetDelegate(InputDelegate input)
		{
			m_delegate = input;
		}

		public override void In()
		{
			emPhase before = m_phase;
			base.In();
			// While it is up, the pop-up alone takes touches and the back key does nothing, as with
			// the other pop-ups: its own buttons answer.
			if (m_phase != before)
			{
				GameManager.Instance.QguiManager.PushTouchPriority(Layer, clQGuiManager.emGuiTouchPriority.EXCLUSIVE);
				InputManager.Instance.BackKeyAble = false;
			}
			m_apply = true;
		}

		public override void Off()
		{
			if (m_phase != emPhase.OFF_00)
			{
				GameManager.Instance.QguiManager.PopTouchPriority();
				InputManager.Instance.BackKeyAble = true;
			}
			base.Off();
		}

		protected override void DoUpdate()
		{
			if (!m_load_end && AllReady())
			{
				for (int i = 0; i < m_sort_buttons.Count; i++)
				{
					m_sort_buttons[i].ChangeText(MessageManager.Instance.GetMessage("T_Party", "party_sort_" + m_sort_values[i]));
				}
				for (int i = 0; i < m_refine_buttons.Count; i++)
				{
					m_refine_buttons[i].ChangeText(MessageManager.Instance.GetMessage("T_Party", "party_refine_" + m_refine_values[i]));
				}
				m_load_end = true;
			}
			switch (m_phase)
			{
			case emPhase.ON_00:
				if (m_apply)
				{
					if (AllWaiting())
					{
						Apply(m_sort_buttons, m_sort_values, m_sort);
						Apply(m_refine_buttons, m_refine_values, m_refine);
						m_apply = false;
					}
					break;
				}
				m_sort = UpdateGroup(m_sort_buttons, m_sort_values, m_sort);
				m_refine = UpdateGroup(m_refine_buttons, m_refine_values, m_refine);
				if (IsDecideReleased())
				{
					EnableTouchCheck(false, true);
					layout.Root.StartAllAnimGoStop("tp_btn_decide");
					m_phase = emPhase.ANIM_TOUCH;
				}
				break;
			case emPhase.ANIM_TOUCH:
				if (!layout.Root.CheckAnimation())
				{
					EnableTouchCheck(true, true);
					m_phase = emPhase.ON_00;
					if (m_delegate != null)
					{
						m_delegate.AnimeEndFunc(m_sort, m_refine);
					}
				}
				break;
			default:
				base.DoUpdate();
				break;
			}
		}

		private bool AllReady()
		{
			if (m_sort_buttons.Count == 0)
			{
				return false;
			}
			foreach (clQGuiSortButton button in m_sort_buttons)
			{
				if (!button.IsReady())
				{
					return false;
				}
			}
			foreach (clQGuiSortButton button in m_refine_buttons)
			{
				if (!button.IsReady())
				{
					return false;
				}
			}
			return true;
		}

		private bool AllWaiting()
		{
			foreach (clQGuiSortButton button in m_sort_buttons)
			{
				if (!button.IsWaiting())
				{
					return false;
				}
			}
			foreach (clQGuiSortButton button in m_refine_buttons)
			{
				if (!button.IsWaiting())
				{
					return false;
				}
			}
			return true;
		}

		private static void Apply(List<clQGuiSortButton> buttons, List<int> values, int chosen)
		{
			for (int i = 0; i < buttons.Count; i++)
			{
				if (values[i] == chosen)
				{
					buttons[i].ForceSet();
				}
				else
				{
					buttons[i].ForceUnSet();
				}
			}
		}

		// One button of a group stays chosen: a tap on another moves the choice, a tap on the
		// chosen one puts it back. Returns the chosen value.
		private static int UpdateGroup(List<clQGuiSortButton> buttons, List<int> values, int chosen)
		{
			for (int i = 0; i < buttons.Count; i++)
			{
				bool is_chosen = (values[i] == chosen);
				if (buttons[i].IsTouch == is_chosen)
				{
					continue;
				}
				if (is_chosen)
				{
					buttons[i].Set();
				}
				else
				{
					int prev = values.IndexOf(chosen);
					if (prev >= 0)
					{
						buttons[prev].UnSet();
					}
					chosen = values[i];
				}
			}
			return chosen;
		}

		// The decide button released this frame after a touch that began on it.
		private bool IsDecideReleased()
		{
			TouchInfo info = InputManager.Instance.GetTouchInfo(0);
			if (info == null || info.used || !GameManager.Instance.QguiManager.LayerTouchEnable((int)Layer))
			{
				return false;
			}
			bool hit = (layout.TouchUpdate(info) == "btn_decide");
			if (info.state == TouchState.BEGAN)
			{
				m_press_decide = hit;
			}
			else if (info.state == TouchState.ENDED)
			{
				bool press = m_press_decide;
				m_press_decide = false;
				return hit && press;
			}
			return false;
		}
	}
}
