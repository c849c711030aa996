/*
 * Builds the tournament top popup. It has a decide button that shows a magic-power number, a
 * second button with its own layout, a rank emblem with point totals, and three reward panels.
 * Awake registers the bundles and creates the child buttons and panels. Initialize finds the
 * views, gives each panel its default rank icon and fills the fixed label text. Index-based
 * setters check the index and then forward to the matching clQGuiTournamentTopPanel. The caller
 * polls IsPushDecide and IsPushChange for input.
 */
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	public class clQGuiTournamentTop : clQGuiBase
	{
		/// <summary>
		/// SetMakaiRank accepts only color indices 0 to 4, before any rank-based override is
		/// applied.
		/// </summary>
		const int COLOR_MAX			= 5;
		const int REWARD_NUM		= 3;
		/// <summary>
		/// REWARD_NUM and RANK_NUM are both 3 and size the same panel array. Several setters check
		/// against the literal 3 instead.
		/// </summary>
		const int RANK_NUM			= 3;
		const int MP_DIGIT_NUM		= 6;

		private clQGuiButton 			m_Decide;
		private clQGuiButton			m_Change;
		private clQGuiTournamentTopPanel[] m_Panel;

		private ImageView m_MakaiRankTextView;
		private ImageView m_MakaiRankImageView;
		private TextView m_MakaiRankPtsView;
		private TextView m_NextRankView;

		public clQGuiTournamentTop(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.POPUP3) : base(layer) {
		}

		override protected void Awake()
		{
			AssetBundleFileInfo info;
			
			info = new AssetBundleFileInfo();
			info.bundle = "Layout_tour";
			info.layout = "tour_root_tour_top_layout";
			info.anim_list.Add("tour_root_tour_top_anim");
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

			// The decide button gets two bundle infos: the common pack and the tournament button
			// layout with its animation.
			m_Decide 	= new clQGuiButton(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
			AssetBundleFileInfo	decideinfo = new AssetBundleFileInfo();
			decideinfo.bundle			= "Layout_common";
			decideinfo.pack_list.Add("common_00_pack");
			m_Decide.AddBundleFileInfo(decideinfo);

			decideinfo = new AssetBundleFileInfo();
			decideinfo.bundle = "Layout_tour";
			decideinfo.layout = "tour_sw_btn_a_anim_layout";
			decideinfo.anim_list.Add("tour_sw_btn_a_anim_anim");
			decideinfo.pack_list.Add(Singleton<TextReplace>.Instance.AddRegionName("tournament_pack"));
			m_Decide.AddBundleFileInfo(decideinfo);

			m_Decide.ButtonSE	= clQGuiButton.BUTTON_SE.eEnter;
			AddChild("btn", m_Decide);

			m_Change 	= new clQGuiButton(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
			AssetBundleFileInfo	changeinfo = new AssetBundleFileInfo();
			changeinfo.bundle = "Layout_tour";
			changeinfo.layout = "tour_sw_btn_nyusho_anim_layout";
			changeinfo.anim_list.Add("tour_sw_btn_nyusho_anim_anim");
			changeinfo.pack_list.Add(Singleton<TextReplace>.Instance.AddRegionName("tournament_pack"));
			m_Change.AddBundleFileInfo(changeinfo);

			m_Change.ButtonSE	= clQGuiButton.BUTTON_SE.eEnter;
			AddChild("btn_nyusho", m_Change);

			m_Panel = new clQGuiTournamentTopPanel[RANK_NUM];
			// The panels attach to the slots "rank_01", "rank_02" and "rank_03".
			for(int count = 0 ; count < RANK_NUM ; count++)
			{
				m_Panel[count] = new clQGuiTournamentTopPanel();
				AddChild("rank_0"+(count+1).ToString(), m_Panel[count]);
			}
		}
		
		override protected void Initialize()
		{
			m_MakaiRankTextView		= (ImageView) this.layout.Root.FindViewById("ranktxt");
			m_MakaiRankImageView	= (ImageView) this.layout.Root.FindViewByExId("sw_makairank_00_rank");
			m_MakaiRankPtsView		= (TextView) this.layout.Root.FindViewById("makaipts_num");
			m_NextRankView			= (TextView) this.layout.Root.FindViewById("nextrank_num");

			// Each panel starts with the rank icon that matches its position: panel 0 gets
			// "tour_rank_00", and so on.
			for(int count = 0 ; count < REWARD_NUM ; count++)
			{
				SetRewardRank(count, count);
			}

			// Replaces the change button's "btntxt" image with a fixed texture from the
			// region-specific tournament pack.
			m_Change.ChengeTexture("btntxt", Singleton<TextReplace>.Instance.AddRegionName("tournament_pack"), "tour_btntxt_00");

			// Each label is filled from the "UI_tournament" text table by key.
			SetText("sw_tour_top_makaipts", "UI_tournament", "tour_top_makaipts", true, false);
			SetText("sw_tour_top_nextrank", "UI_tournament", "tour_top_next", true, false);
			SetText("sw_tour_top_houshu", "UI_tournament", "tour_top_nyusho", true, false);
		}

		/// <summary>
		/// 真魔界ランクを設定する
		/// </summary>
		public void SetMakaiRank(int rank, int rankcolor)
		{
			// 念の為ガード
			if(rankcolor < 0 || rankcolor >= COLOR_MAX)
				return;

			TexUVList texuv	= uvMan.GetTexUVList("result_pack");
			switch(rank)
			{
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
				rankcolor = 0;
				break;
			case 9:
			case 10:
			case 11:
			case 12:
				rankcolor = 1;
				break;
			case 13:
			case 14:
			case 15:
			case 16:
				rankcolor = 2;
				break;
			case 17:
			case 18:
			case 19:
			case 20:
				rankcolor = 3;
				break;
			case 21:
			case 22:
				rankcolor = 4;
				break;
			default:
				break;
			}

			m_MakaiRankTextView.SetTexture(texuv, texuv.GetUVData("res_tour_mkiranktxt_"+rank.ToString("D2")));
			m_MakaiRankImageView.SetTexture(texuv, texuv.GetUVData("res_tour_makairank_"+rankcolor.ToString("D2")));
		}

		public void SetRankPointNum(string numstr)
		{
			m_MakaiRankPtsView.Text = numstr;
		}
		public void SetNextRankPointNum(string numstr)
		{
			m_NextRankView.Text = numstr;
		}
		public void SetMagicPowerNum(int num)
		{
			// The magic-power number is written into the decide button's layout, not this popup's.
			this.m_Decide.SetText("sw_mp_mp_num", num.ToString(), true, false);
		}

		public void SetRewardRank(int index, int rank)
		{
			if(index < 0 || index >= REWARD_NUM)
				return;

			// The panel itself ignores ranks outside 0 to 2.
			m_Panel[index].SetRewardRank(rank);
		}
	
		public void SetItemNum(int index, int num)
		{
			if(index < 0 || index >= REWARD_NUM)
				return;

			m_Panel[index].SetItemNum(num);
		}
		/// <summary>
		///  パネル内のアイテムのテクスチャーを設定して下さい
		/// ※非表示の場合はパネル情報の登録の前に行って下さい。
		/// </summary>
		public void SetItemTexture(int index, TexUVList uvlist, TexUVData uvdata)
		{
			if(index < 0 || index >= REWARD_NUM)
				return;

			m_Panel[index].SetItemTexture(uvlist, uvdata);
		}
		/// <summary>
		///  アイテムを種類とIDから設定し、テクスチャーを設定する
		/// </summary>
		public void SetItemById(int index, int itemType, int itemId)
		{
			// Switches the panel to item display (type 1) before loading the texture. The texture
			// is applied only when the texture manager returns both a UV list and UV data.
			SetRewardType(index, 1);
			stTexUVInfo		reward;
			reward	= Singleton<DlTextureManager>.Instance.GetItemUVInfo((int)itemType, itemId);
			if (reward.UVList != null && reward.UVData != null)
			{
				SetItemTexture(index, reward.UVList, reward.UVData);
			}
		}

		/// <summary>
		/// 表示されているcharaをIDから設定する
		/// </summary>
		public void SetCharaById(int index, int charaId)
		{
			// Indexes the panel array directly, so an index outside 0 to 2 throws instead of being
			// ignored.
			m_Panel[index].SetCharacter(charaId);
		}

		/// <summary>
		/// 表示されているcharaの属性を設定して下さい
		/// </summary>
		public void SetCharaElement(int index, BelratorGlobal.emElement element )
		{
			if(index < 0 || index >= 3)
				return;

			m_Panel[index].SetCharaElement(element);
		}
		public void SetCharaElement(int index, int element )
		{
			// Only element values 1 to 4 are converted and forwarded.
			if(index < 0 || index >= 3)
				return;

			// 最大属性値を超えていたら何もしない
			if(element <= 0 || element >= 5 )
				return;

			BelratorGlobal.emElement elementType =(BelratorGlobal.emElement)element;
			SetCharaElement(index, elementType);
		}
		public void SetCharaTexture(int index, TexUVList uvlist,TexUVData uvdata)
		{
			if(index < 0 || index >= 3)
				return;

			m_Panel[index].SetCharaTexture(uvlist, uvdata);
		}

		public void SetCharaFrameType(int index, int type)
		{
			if(index < 0 || index >= 3)
				return;

			m_Panel[index].SetCharaFrameType(type);
		}

		public void SetRewardType(int index, int type)
		{
			if(index < 0 || index >= 3)
				return;

			m_Panel[index].SetRewardType(type);
		}

		public void SetCoinNum(int index, string numtext)
		{
			if(index < 0 || index >= 3)
				return;

			m_Panel[index].SetCoinNum(numtext);
		}

		/// <summary>
		/// Both buttons are polled. The result comes from the button's GetOffEdge.
		/// </summary>
		public bool IsPushDecide()
		{
			return m_Decide.GetOffEdge();
		}
		public bool IsPushChange()
		{
			return m_Change.GetOffEdge();
		}
		public void SetArenaMode(int mode)
		{
			// Mode 1 selects the alternate rank-name and title textures. Mode 0 and any other
			// value use the defaults.
			string stRankNAme;
			string stTitleName;
			
			switch(mode)
			{
			case 0:
				stRankNAme  = "res_tour_makairank_name";
				stTitleName	= "tour_koutxt_00";
				break;
			case 1:
				stRankNAme  = "res_tour_makairank_name2";
				stTitleName	= "tour_koutxt_02";
				break;
			default:
				stRankNAme  = "res_tour_makairank_name";
				stTitleName	= "tour_koutxt_00";
				break;
			}
			ImageView	pic0	=(ImageView)layout.Root.FindViewByExId("sw_makairank_00_name");
			pic0.SetTexture(uvMan.GetTexUVList("result_pack"), uvMan.GetUVData(stRankNAme));
			
			ImageView	pic1	=(ImageView)layout.Root.FindViewByExId("tourtop_popbase_txt_00");
			pic1.SetTexture(uvMan.GetTexUVList("tournament_pack"), uvMan.GetUVData(stTitleName));
		}
	}

	/// <summary>
	/// One reward panel. It holds a rank icon, a coin count and both a character icon and an item
	/// icon, and SetRewardType decides which of those two is enabled.
	/// </summary>
	class clQGuiTournamentTopPanel : clQGuiBase
	{
		const int RANK_NUM		= 3;

		private clQGuiCharacter			m_Chara;
		private clQGuiItem				m_Item;
		private ImageView 				m_RankIcon;
		private TextView				m_CoinNum;

		public clQGuiTournamentTopPanel() : base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT) {}

		override protected void Awake()
		{
			AssetBundleFileInfo info;

			info = new AssetBundleFileInfo();
			info.bundle = "Layout_tour";
			info.layout = "tour_sw_rankbar_a_layout";
			info.pack_list.Add(Singleton<TextReplace>.Instance.AddRegionName("tournament_pack"));
			bundle_file_info_list.Add(info);

			info = new AssetBundleFileInfo();
			info.bundle = "Layout_common";
			info.pack_list.Add("common_00_pack");
			bundle_file_info_list.Add(info);

			//アイテムを設定
			m_Item = new clQGuiItem();
			AddChild("item", m_Item);

			//キャラ登録
			m_Chara		= new clQGuiCharacter();
			AddChild("ch", m_Chara);
		}

		override protected void Initialize()
		{
			this.m_RankIcon 		= (ImageView)this.layout.Root.FindViewById("rank");
			this.m_CoinNum 			= (TextView)this.layout.Root.FindViewById("coin_num");

			m_Chara.SetDispCheckbox(false);
			m_Chara.SetDispFavorite(false);
		}

		public void SetRewardRank(int rank)
		{
			// Ranks 0 to 2 map to "tour_rank_00" to "tour_rank_02". Any other rank is ignored.
			if(rank < 0 || rank >= RANK_NUM)
				return;

			this.m_RankIcon.SetTexture(uvMan.GetTexUVList(Singleton<TextReplace>.Instance.AddRegionName("tournament_pack")), 
			                           uvMan.GetUVData("tour_rank_" + rank.ToString("D2")));
		}

		public void SetItemNum(int num)
		{
			m_Item.SetItemNum(num);
		}
		/// <summary>
		///  パネル内のアイテムのテクスチャーを設定して下さい
		/// ※非表示の場合はパネル情報の登録の前に行って下さい。
		/// </summary>
		public void SetItemTexture(TexUVList uvlist, TexUVData uvdata)
		{
			m_Item.SetItemTexture(uvlist, uvdata);
		}

		public void SetCharacter(int charaId)
		{
			m_Chara.SetCharacter(charaId);
		}
		public void SetCharaElement(BelratorGlobal.emElement element )
		{
			m_Chara.SetCharaElement(element);
		}
		public void SetCharaTexture(TexUVList uvlist,TexUVData uvdata)
		{
			m_Chara.SetCharaTexture(uvlist, uvdata);
		}
		public void SetCharaFrameType(int type)
		{
			// The frame type is passed on as the character's rarity.
			m_Chara.SetCharaRarity(type);
		}
		public void SetRewardType(int type)
		{
			// -1 hides both icons, 0 shows only the character and 1 shows only the item. The
			// character's icon data is cleared whenever it is hidden. Any other value changes
			// nothing.
			switch(type)
			{
			case -1:
				m_Chara.SetEnable(false);
				m_Chara.HideIconData();
				m_Item.SetEnable(false);
				break;
			case 0:
				m_Chara.SetEnable(true);
				m_Item.SetEnable(false);
				break;
			case 1:
				m_Chara.SetEnable(false);
				m_Chara.HideIconData();
				m_Item.SetEnable(true);
				break;
			}
		}

		public void SetCoinNum(string numtext)
		{
			m_CoinNum.Text = numtext;
		}
	}
}
