/*
 * Builds the arena reward list popup: reward entries are collected by class, created and loaded
 * off-screen, and only placed in the "arenareward" scroll view once every entry reports ready.
 * Touch 0 is forwarded to the layout each update. ClearReward removes all entries and resets the
 * scroll position.
 */
using System.Collections.Generic;
using LanbeTix;
using Gfx = LanbeTix.Gfx;

namespace LandeLor
{
	public class clQGuiArenaRewardRoot : clQGuiBase
	{
		private List<clQGuiArenaReward> m_List;

		public clQGuiArenaRewardRoot() :
			base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP3)
		{
			// ここでbaseのコンストラクタは呼ばれている
		}

		protected override void Awake()
		{
			// レイアウトデータ情報の追加
			AssetBundleFileInfo layout = new AssetBundleFileInfo();
			layout.bundle = "Layout_arena";
			layout.layout = "arena_root_arenareward_layout";
			layout.pack_list.Add("arena_pack");
			this.AddBundleFileInfo(layout);

			// レイアウトデータ情報の追加
			AssetBundleFileInfo com_00 = new AssetBundleFileInfo();
			com_00.bundle = "Layout_common";
			com_00.pack_list.Add("common_00_pack");
			this.AddBundleFileInfo(com_00);

			m_List = new List<clQGuiArenaReward>();
		}

		protected override void DoUpdate()
		{
			TouchInfo touch = InputManager.Instance.GetTouchInfo(0);
			if (touch != null)
			{   // 最後に取得した情報をGUIに伝える
				layout.Root.TouchUpdate(touch);
			}

			base.DoUpdate();
		}

		protected override void Initialize()
		{
			// Sets the names of both scroll bars' images and applies the UV tables from uvMan.
			Gfx.ScrollView scrollview = (Gfx.ScrollView)layout.Root.FindViewById("arenareward");
			scrollview.ScrollBarH.BarImageName = "scr_bar_elm_00";
			scrollview.ScrollBarV.BarImageName = "scr_bar_elm_00";
			scrollview.ScrollBarH.ImageName = "scr_bar_00";
			scrollview.ScrollBarV.ImageName = "scr_bar_00";
			// 必要なUVテーブルを設定
			scrollview.SettingTexture(uvMan);
		}

		public void AddClassReward(int classNo,int type,int id,int num,string className,string rate,InputDelegate del)
		{
			// Rows are grouped by class only when they arrive in order: classNo 0, 0, 1 creates an
			// entry, adds to m_List[0] because Count is 1, then creates a second entry because
			// Count 1 is not 2. Any other mismatch also appends a new entry.
			if (m_List.Count == classNo +1)
			{
				m_List[classNo].AddRewardItem(type, id, num);
			}
			else
			{
				clQGuiArenaReward add_item = new clQGuiArenaReward();
				add_item.Load();
				add_item.ClassName = className;
				add_item.Rate = rate;
				add_item.AddRewardItem(type, id, num);
				add_item.SetDelegate(del);
				m_List.Add(add_item);
			}
		}

		/// <summary>
		/// Returns false while any entry is still loading; once all are ready, each is added to the
		/// scroll view, its texts and icons are filled and In is called. An empty list returns
		/// true.
		/// </summary>
		public bool IsClassRewardReady()
		{
			foreach (var r in m_List)
			{
				if (r.IsReady() == false)
				{
					return false;
				}
			}

			foreach (var r in m_List)
			{
				AddInScrollViewY("arenareward",r);

				r.SetClassName();
				r.SetRateText();
				r.SetRewardIcon();
				r.In();
			}

			return true;
		}

		public clQGuiArenaReward GetReward(int index)
		{
			// Out-of-range indexes give null.
			if (index < 0 || index >= m_List.Count)
			{
				return null;
			}
			return m_List[index];
		}

		public void ClearReward()
		{
			foreach (var r in m_List)
			{
				RemoveFromScrollView("arenareward", r,true);
			}
			m_List.Clear();

			Gfx.ScrollView scrollview = ((Gfx.ScrollView)layout.Root.FindViewById("arenareward"));
			scrollview.ScrollPosY = 0;
			scrollview.StopInertia();
		}
	}
}
