/*
 * Builds one row of the tournament ranking list, the "sw_tour_player_a" variant, which adds a turn
 * count, a rank icon and a rank-change badge to the shared player row. Awake registers three
 * bundles and four badge children that share the "rank_en" slot, and DoInitialize hides all four.
 * The caller then picks one badge with SetRankTransition, gives it a rank with SetRank, and starts
 * it with PlayRankTransition. In copies the owner flag that SetBaseType set onto every badge
 * before the row's own entry animation starts.
 */
using System;
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	public class clQGuiTournamentRankingObjectA : clQGuiTournamentRankingObjectBase
	{
		/// <summary>
		/// Number of rank images. SetRank accepts only ranks 0 to 14 and ignores any other value.
		/// </summary>
		const int RANK_NUM = 15;
		/// <summary>
		/// Number of badge kinds: 0 first, 1 up, 2 down, 3 keep. SetRankTransition ignores any
		/// other value.
		/// </summary>
		const int TRANSITION_NUM = 4;
		const int RANK_ENTER_DELAY = 15;

		private clQGuiTournamentRankingObjectPartsRankFirst m_RankFirst;
		private clQGuiTournamentRankingObjectPartsRankUp	m_RankUp;
		private clQGuiTournamentRankingObjectPartsRankKeep	m_RankKeep;
		private clQGuiTournamentRankingObjectPartsRankDown	m_RankDown;

		private TextView	m_ClearTimeView;

		private int			m_EnterCount = RANK_ENTER_DELAY;

		override protected void doAwake()
		{
			m_BaseLayoutName = "sw_tour_player_a";

			AssetBundleFileInfo info;

			info = new AssetBundleFileInfo();
			info.bundle = "Layout_tour";
			info.layout = "tour_sw_tour_player_a_layout";
			// The tournament pack name goes through AddRegionName, so each region loads its own
			// localized texture pack.
			info.pack_list.Add(Singleton<TextReplace>.Instance.AddRegionName("tournament_pack"));
			AddBundleFileInfo(info);
		
			info = new AssetBundleFileInfo();
			info.bundle = "Layout_result";
			info.pack_list.Add("result_pack");
			AddBundleFileInfo(info);

			info = new AssetBundleFileInfo();
			info.bundle = "Layout_common";
			info.pack_list.Add("common_00_pack");
			AddBundleFileInfo(info);

			m_RankFirst		= new clQGuiTournamentRankingObjectPartsRankFirst();
			m_RankUp		= new clQGuiTournamentRankingObjectPartsRankUp();
			m_RankKeep		= new clQGuiTournamentRankingObjectPartsRankKeep();
			m_RankDown		= new clQGuiTournamentRankingObjectPartsRankDown();

			// All four badges are attached at the same "rank_en" slot. Their nouse flags decide
			// which one is used.
			AddChild("rank_en", m_RankFirst);
			AddChild("rank_en", m_RankUp);
			AddChild("rank_en", m_RankKeep);
			AddChild("rank_en", m_RankDown);
		}

		public override void DoInitialize()
		{
			m_ClearTimeView		= (TextView)layout.Root.FindViewById("time_num");

			// Every badge starts unused, so none of them shows until SetRankTransition picks one.
			m_RankFirst.nouse	= true;
			m_RankUp.nouse		= true;
			m_RankKeep.nouse	= true;
			m_RankDown.nouse	= true;
		}

		protected override void DoUpdate()
		{
			base.DoUpdate();
		}

		public override void In()
		{
			// The owner flag has to reach the badges before they play their entry animation. They
			// read it when that animation ends to decide whether to start their "lo_" loops.
			m_RankDown	.SetOwner(m_isOwner);
			m_RankUp	.SetOwner(m_isOwner);
			m_RankKeep	.SetOwner(m_isOwner);
			m_RankFirst	.SetOwner(m_isOwner);

			base.In();
		}

		public void SetTurnNum(int value)
		{
			// Clamps the value to the two-digit range 0 to 99. For example, -3 becomes 0 and 150
			// becomes 99.
			if( value < 0 || value >= Math.Pow(10, 2) )
			{
				if(value < 0)
				{
					value = 0;
				}
				else
				{
					// 2ケタ以上の場合 2最大ケタ以内にする
					value = (int)(Math.Pow(10, 2) - 1 );
				}
			}
			
			TexUVList	UVList	= uvMan.GetTexUVList(Singleton<TextReplace>.Instance.AddRegionName("tournament_pack"));
			string		stName	= "tour_rank_turnnum_0";
			// num holds the digits with the ones digit first. pic is indexed as [digit, layout]:
			// column 1 holds the single-digit view and column 0 holds the two-digit views.
			int[]       num     = new int[2];
			ImageView[,]pic     = new ImageView[2,2];

			pic[0,0] = (ImageView)layout.FindViewById("turnnum_10");
			pic[1,0] = (ImageView)layout.FindViewById("turnnum_01");
			pic[0,1] = (ImageView)layout.FindViewById("turnnum_1");
			pic[1,1] = null;

			// 右詰になるように、上の桁から。はじまりを探す。
			int startKeta = 1;
			// startKeta ends up as one past the highest nonzero digit, and never less than 1. For
			// 42, num is {2, 4} and startKeta is 2. For 7, num is {7, 0} and startKeta is 1. For 0
			// it stays 1, so a single "0" is drawn.
			for(int keta = 0; keta < 2; keta++)
			{
				int div = (int)Math.Pow(10, keta);
				
				int tempNum = value / div % 10;
				
				if(tempNum != 0)
					startKeta = keta+1;

				num[keta] = tempNum;
			}

			int y;
			// An even digit count uses the two-view layout in column 0. An odd count uses the
			// single "turnnum_1" view in column 1.
			if(startKeta%2 == 0)
				y = 0;
			else
				y = 1;

			// Within the clamped range startKeta is 1 or 2, so x is always 0.
			int x = (2 - startKeta) / 2;

			// Hides every digit view first, so digits left over from an earlier call with more or
			// fewer digits do not stay on screen.
			for(int keta = 0; keta < 2; keta++)
			{
				if(pic[keta,0] != null)
					pic[keta,0].IsRender = false;
				
				if(pic[keta,1] != null)
					pic[keta,1].IsRender = false;
			}

			// For 42, pic[0,0] gets texture "tour_rank_turnnum_02" and pic[1,0] gets
			// "tour_rank_turnnum_04". For 7, only pic[0,1] is shown, with "tour_rank_turnnum_07".
			for(int keta = 0; keta < startKeta; keta++)
			{
				pic[keta+x,y].IsRender = true;
				pic[keta+x,y].SetTexture(UVList, uvMan.GetUVData(stName + num[keta].ToString()));
			}

		}

		/// <summary>
		/// 順位を設定する
		/// </summary>
		public void SetRank(int rank)
		{
			// 念の為ガード
			if(rank < 0 || rank >= RANK_NUM)
				return;

			// Every badge gets the rank, whether or not it is the one in use, so changing the
			// transition type later needs no new rank.
			m_RankFirst.SetRank(rank);
			m_RankUp.SetRank(rank);
			m_RankKeep.SetRank(rank);
			m_RankDown.SetRank(rank);
		}

		/// <summary>
		/// 順位変動を設定する
		/// </summary>
		public void SetRankTransition(int type)
		{
			if(type < 0 || type >= TRANSITION_NUM)
				return;

			// Exactly one badge is left in use: type 0 selects m_RankFirst, 1 m_RankUp, 2
			// m_RankDown and 3 m_RankKeep.
			m_RankFirst.nouse	= (type != 0);
			m_RankUp.nouse		= (type != 1);
			m_RankDown.nouse	= (type != 2);
			m_RankKeep.nouse	= (type != 3);
		}

		public void PlayRankTransition()
		{
			m_RankFirst	.In();
			m_RankUp	.In();
			m_RankDown	.In();
			m_RankKeep	.In();
		}

		public void SetTimeNum(string time)
		{
			// Writes through the layout text key "sw_tour_player_a_time_num". The m_ClearTimeView
			// field is not used here.
			SetText("sw_tour_player_a_time_num", time, true, false);
		}

		public void SetBaseType(int type)
		{
			// Size 1 selects the "_s" background texture for this row variant.
			SetBaseType(type, 1);
		}
	}
}
