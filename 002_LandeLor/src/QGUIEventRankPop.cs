/*
 * Implements the event ranking popup. It has an outer animated frame whose 'rankbase' anchor holds
 * a list panel. The panel owns ranking rows placed in its 'listspace' scroll view and keeps its
 * own list of them in the same order. Rows should be added and removed only through its methods so
 * both stay in step. The panel's update is held back until Initialize has run and a separately
 * loaded scrolling footer text has been placed. After that it moves from the entry animation to an
 * open state that forwards touch input, and from the exit animation to off.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.Generic;
using System.Linq;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	public class clQGuiEventRankPop : clQGuiBase
	{
		private clQGuiEventRankPopList m_List = null;
		public clQGuiEventRankPop()
			: base(PostRenderManager.emGuiLayer.DEFAULT)
		{
		}

		public clQGuiEventRankPopList List
		{
			get { return m_List; }
		}

		protected override void Awake()
		{
			AssetBundleFileInfo base_info = new AssetBundleFileInfo();
			base_info.bundle = "Layout_event";
			base_info.layout = "event_sw_evrank_anim_layout";
			base_info.anim_list.Add("event_sw_evrank_anim_anim");
			base_info.pack_list.Add("event_pack");
			AddBundleFileInfo(base_info);

			m_List = new clQGuiEventRankPopList();
			AddChild("rankbase", m_List);
		}
	}


	public class clQGuiEventRankPopList : clQGuiBase
	{
		private TextView m_Announce = null;
		private ScrollText m_scroll_text = null;
		private clQGuiEventPatsScrollText m_under_text = null;
		/// <summary>
		/// Set once the footer text has been handled; until then DoUpdate returns early every
		/// frame.
		/// </summary>
		private bool m_load_utext = false;
		/// <summary>
		/// Set by Initialize; the footer text waits for it because placing the text needs the
		/// layout.
		/// </summary>
		private bool m_is_init = false;


		private List<clQGuiEventRankListItemBase> m_List = null;
		private ScrollView m_scrollView = null;

		public clQGuiEventRankPopList()
			: base(PostRenderManager.emGuiLayer.DEFAULT)
		{
		}

		protected override void Awake()
		{

			AssetBundleFileInfo base_info = new AssetBundleFileInfo();
			base_info.bundle = "Layout_event";
			base_info.layout = "event_sw_evrank_layout";
			base_info.pack_list.Add("event_pack");
			AddBundleFileInfo(base_info);


			AssetBundleFileInfo common_info = new AssetBundleFileInfo();
			common_info.bundle = "Layout_common";
			common_info.pack_list.Add("common_00_pack");
			AddBundleFileInfo(common_info);

			// Loading starts here in Awake; the panel consumes the text only once IsReady reports
			// true.
			m_under_text = new clQGuiEventPatsScrollText();
			m_under_text.Load();

			m_List = new List<clQGuiEventRankListItemBase>();

		}

		protected override void DoUpdate()
		{
			if (false == UpdateScrollTextInit())
			{
				return;
			}

			switch (m_phase)
			{
				// When the entry animation ends, touch is enabled, the 'lo_' loop animations start
				// and the panel opens.
				case emPhase.ANIM_IN:
					if (!layout.Root.CheckAnimation())
					{
						EnableTouchCheck(true, true); // タッチを有効
						layout.Root.StartAllAnimLoop("lo_");
						m_phase = emPhase.ON_00; // OPEN
					}
					break;
				case emPhase.ON_00:
					{
						// Only touch index 0 is forwarded, and only when it is present.
						TouchInfo ti = InputManager.Instance.GetTouchInfo(0);
						if (ti != null)
						{
							layout.Root.TouchUpdate(ti);
						}
					}
					break;
				case emPhase.ANIM_EN:
					if (!layout.Root.CheckAnimation()) // Animが終わったか？
					{
						Off();
					}
					break;
			}
		}

		private bool UpdateScrollTextInit()
		{
			//流れる文字のLoadが気長なため、あとから流れる文字は入れつつ他の要素はすぐに表示
			//Loadしていない場合は何もしない
			if ((false == m_load_utext) &&
				m_under_text.IsReady() &&
				m_is_init)
			{
				//次回スキップされるまで通る
				m_under_text.SetText(MessageManager.Instance.GetMessage("UI_event", "evran_ftr_txt"));

				// Only an AutoScrollView frame receives the text; for any other view type the text
				// is not placed, yet m_load_utext still becomes true and updates proceed.
				ViewBase frameview = layout.Root.FindViewById("titletxt");
				if (frameview is AutoScrollView)
				{
					AutoScrollView frame = frameview as AutoScrollView;
					TextView textview = m_under_text.GetTextView();

					//文書の長さが画面より小さいならスクロールしない
					float txtwidth = textview.Width + textview.Diff_W;
					if (txtwidth <= frame.Width)
					{
						frame.ScrollArea = AutoScrollView.EScrollArea.content;
					}
					//文字を入れる
					frame.AddViewInContentsX(textview);
				}

				//一回通ったら終わり
				m_load_utext = true;
			}

			return m_load_utext;
		}

		/// <summary>
		/// Animations are stopped before the IsOff check, so even an already-off panel has them
		/// stopped; otherwise 'en_' plays and DoUpdate calls Off when it ends.
		/// </summary>
		public override void Out()
		{
			//先にAnimを止める
			layout.Root.StopAllAnim();

			if (IsOff())
			{
				return; // もう消えているものとする
			}

			layout.Root.StartAllAnimGoStop("en_");
			m_phase = emPhase.ANIM_EN;
		}

		protected override void Initialize()
		{
			m_Announce = layout.Root.FindViewById("ev_announce") as TextView;


			ViewBase frameview = layout.Root.FindViewById("titletxt");

			m_is_init = true;
		}
		public override void Delete()
		{
			if (m_under_text != null)
			{
				m_under_text.Delete();
				m_under_text = null;
			}
			base.Delete();
		}

		/// <summary>
		/// Looks up 'listspace' on first use and caches it; if that view is not a ScrollView, the
		/// method returns null and looks again on the next call.
		/// </summary>
		public ScrollView GetScrollView()
		{
			if (m_scrollView == null)
			{
				ViewBase obj = layout.Root.FindViewById("listspace");
				if (obj is ScrollView)
				{
					m_scrollView = (ScrollView)obj;
				}
			}
			return m_scrollView;
		}
		/// <summary>
		/// Converts a row index to pixels using the first row's height for every row: with
		/// 120-pixel rows, index 2.5 scrolls to 300. Indexes below 0 or at or past the row count
		/// are ignored.
		/// </summary>
		public void SetScrollPos(float itemIndex)
		{
			if (itemIndex < 0.0f || itemIndex >= m_List.Count)
			{
				return;
			}
			ScrollView scrollView = GetScrollView();
			if (scrollView != null)
			{
				float height = m_List[0].GetHeight();
				scrollView.ScrollPosY = height * itemIndex;
			}
		}
		/// <summary>
		/// Inverse of SetScrollPos: 300 pixels with 120-pixel rows gives 2.5, and a height that is
		/// not positive gives 0.
		/// </summary>
		public float GetScrollPos()
		{
			ScrollView scrollView = GetScrollView();
			if (scrollView != null)
			{
				float scrollpix = scrollView.ScrollPosY;
				float height = m_List[0].GetHeight();
				return (height > 0) ? (scrollpix / height) : 0.0f;
			}
			return 0.0f;
		}

		public void AddRankingObject(clQGuiEventRankListItemBase item)
		{
			m_List.Add(item);
			AddInScrollViewY("listspace", item);
		}

		public clQGuiEventRankListItemBase GetRankingObject(int index)
		{
			if (index < 0 || index >= m_List.Count)
			{
				return null;
			}
			return m_List[index];
		}

		public void RemoveRankingObject(clQGuiEventRankListItemBase item)
		{
			m_List.Remove(item);
			RemoveFromScrollView("listspace", item, true);
		}
		public void RemoveRankingObject(int index)
		{
			if (index < 0 || index >= m_List.Count)
			{
				return;
			}
			clQGuiEventRankListItemBase target = m_List[index];
			RemoveRankingObject(target);
		}

		/// <summary>
		/// Each row is removed from the scroll view inside the loop, and the list is cleared only
		/// afterwards, because changing m_List during the foreach would throw.
		/// </summary>
		public void ClearRankingObject()
		{
			foreach (clQGuiEventRankListItemBase item in m_List)
			{
				RemoveFromScrollView("listspace", item, true);
			}
			m_List.Clear();
		}
		public void SetAnnounceText(string text)
		{
			m_Announce.Text = text;
		}
		public void SetAnnounceDisp(bool is_disp)
		{
			m_Announce.Show = is_disp;
		}
	}


	/// <summary>
	/// ランキングリスト項目ベースクラス
	/// </summary>
	public abstract class clQGuiEventRankListItemBase : clQGuiBase
	{
		/// <summary>
		/// SetScrollPos and GetScrollPos use this height to convert between row indexes and pixels.
		/// </summary>
		public abstract float GetHeight();
		protected clQGuiEventRankListItemBase() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
		}
	};
}
