/*
 * Builds the tournament popup that lists three ranks, each with a rank icon and a count text,
 * above a single button. Awake registers the bundles and the button. Initialize creates the three
 * view pairs from the "rank_01" to "rank_03" panels and gives each one its default rank icon. The
 * caller fills in the counts with SetWinNum and polls IsPushButton.
 */
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	public class clQGuiTournamentWinNum : clQGuiBase
	{
		const int WINNUM_NUM		= 3;
		const int RANK_NUM			= 3;

		/// <summary>
		/// One entry of the list: the rank icon and the count text found inside one panel.
		/// </summary>
		private struct WinNumView {
			public LanbeTix.Gfx.ImageView      RankIcon;
			public LanbeTix.Gfx.TextView    	WinNum;
		}

		private clQGuiButton 					m_Button;
		private clQGuiTournamentWinNum.WinNumView[]    	m_WinNums;

		public clQGuiTournamentWinNum(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.POPUP4) : base(layer) {
		}

		override protected void Awake()
		{
			AssetBundleFileInfo info;
			
			info = new AssetBundleFileInfo();
			info.bundle = "Layout_tour";
			info.layout = "tour_root_tour_nyusho_layout";
			info.anim_list.Add("tour_root_tour_nyusho_anim");
			info.pack_list.Add(Singleton<TextReplace>.Instance.AddRegionName("tournament_pack"));
			bundle_file_info_list.Add(info);
			
			info = new AssetBundleFileInfo();
			info.bundle = "Layout_result";
			info.pack_list.Add("result_pack");
			bundle_file_info_list.Add(info);
			
			info = new AssetBundleFileInfo();
			info.bundle = "Layout_common";
			info.pack_list.Add("common_00_pack");
			bundle_file_info_list.Add(info);
			
			// The button loads its own layout and animation plus the common pack.
			m_Button 	= new clQGuiButton(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
			AssetBundleFileInfo	menuinfo = new AssetBundleFileInfo();
			menuinfo.bundle = "Layout_tour";
			menuinfo.layout = "tour_sw_btn_pop_anim_layout";
			menuinfo.anim_list.Add("tour_sw_btn_pop_anim_anim");
			menuinfo.pack_list.Add(Singleton<TextReplace>.Instance.AddRegionName("tournament_pack"));
			m_Button.AddBundleFileInfo(menuinfo);

			menuinfo = new AssetBundleFileInfo();
			menuinfo.bundle = "Layout_common";
			menuinfo.pack_list.Add("common_00_pack");
			m_Button.AddBundleFileInfo(menuinfo);
			
			m_Button.ButtonSE	= clQGuiButton.BUTTON_SE.eEnter;
			AddChild("btn", m_Button);
		}

		override protected void Initialize()
		{
			// The array is created here and not in Awake, so SetWinNum and SetRewardRank must not
			// be called before Initialize has run.
			m_WinNums = new clQGuiTournamentWinNum.WinNumView[WINNUM_NUM];
			
			for(int count = 0 ; count < WINNUM_NUM ; count++)
			{
				// count 0 finds panel "rank_01", and so on. Each panel's child views are then
				// looked up by their local ids.
				AbsoluteLayout	panel	= (AbsoluteLayout)this.layout.Root.FindViewById("rank_" + (count+1).ToString("D2"));
				m_WinNums[count].RankIcon = (ImageView)panel.FindViewById("rank");
				m_WinNums[count].WinNum = (TextView)panel.FindViewById("rank_num");
				// Each entry starts with its own position as its rank, so entry 2 shows
				// "tour_rank_02".
				SetRewardRank(count, count);
			}

			SetText("sw_tour_nyusho_jouikai", "UI_tournament", "tour_top_jouikai", true, false);
			m_Button.SetText("sw_btn_pop_btntxt", "UI_tournament", "tour_btn01", true, false);
		}
		public void SetRewardRank(int index, int rank)
		{
			// Both the entry index and the rank must be in 0 to 2. Otherwise the call does
			// nothing.
			if(index < 0 || index >= WINNUM_NUM)
				return;

			if(rank < 0 || rank >= RANK_NUM)
				return;
			
			this.m_WinNums[index].RankIcon.SetTexture(uvMan.GetTexUVList(Singleton<TextReplace>.Instance.AddRegionName("tournament_pack")), uvMan.GetUVData("tour_rank_" + rank.ToString("D2")));
		}

		public void SetWinNum(int index, string numtext)
		{
			if(index < 0 || index >= WINNUM_NUM)
				return;

			this.m_WinNums[index].WinNum.Text = numtext;
		}

		public bool IsPushButton()
		{
			return m_Button.GetOffEdge();
		}
	}
}
