using System.Collections;
using LanbeTix;
using LandeLor.Core;

namespace LandeLor.Game
{
	/// <summary>
	/// The GWC event's top, opened from the map's tournament button while the cup runs (the map
	/// reply's Tournament 2) or from a "gwc" banner: gwc/show
	/// (through GWCData) gives the time left, the player's title and points, the total rank (a
	/// dash with none yet), the magic power a battle costs and the banner. Decide opens the cup's
	/// entry (the tournament top: the player's league rank, points and points to the next rank,
	/// the magic power a battle costs and the rewards for places 1 to 3), whose Decide starts a
	/// GWC battle (quest 0 in the GWC) and whose second button shows the cup's ranking
	/// (clQGuiTournamentRanking), whose button shows how often the player has finished first,
	/// second and third (the podium count); Rules opens the rules pop-up (its tabs: the rewards for points
	/// reached and for rank bands); Ranking the ranking (gwc/rank through GWCRankingData, a page of
	/// ten: Top, My rank and the arrows move it; an empty ranking says so); Past rank the past
	/// rankings (PastRankingScene, with the cup's past results). The back key closes a
	/// pop-up, then leaves.
	/// </summary>
	public class GWCScene : LocalSceneBase
	{
		private const string BANK = "T_Help";

		private const string EVENT_BANK = "UI_event";

		/// <summary>The ranks a page of the ranking shows.</summary>
		public const int PAGE = EventRankScene.PAGE;

		/// <summary>The ranking GWCData keeps (the only one the GWC has).</summary>
		private const int RANKING_TYPE = 1;

		private clQGuiGWCTop m_top;
		private clQGuiGWCRule m_rule;
		private clQGuiEventRank m_rank;
		private clQGuiTournamentTop m_tour;
		private clQGuiTournamentWinNum m_win;
		private clQGuiTournamentRanking m_tour_rank;

		/// <summary>The tournament top's look: the cup's league rank (1: the arena's class).</summary>
		private const int MODE_CUP = 0;

		/// <summary>The league rank colour band the tournament top takes for ranks past the bands.</summary>
		private const int RANK_COLOR = 4;
		private long m_order = 1;
		private GWCData m_data;
		private IEnumerator m_async_func;

		public GWCScene(LocalSceneList parent) : base(parent)
		{
		}

		public override void DoAwake()
		{
			InitializeCommonGui();
			m_top = new clQGuiGWCTop();
			m_top.Load();
			m_data = new GWCData();
			m_data.Request();
			m_async_func = AsyncInit();
		}

		public override void DoUpdate()
		{
			if (UpdateAsync(ref m_async_func))
			{
				if (m_top.Info.IsPushRule())
				{
					m_async_func = OpenRules();
				}
				else if (m_top.Info.IsPushRanking())
				{
					m_async_func = OpenRanking();
				}
				else if (m_top.Info.IsPushDecide())
				{
					m_async_func = OpenTournament();
				}
				else if (m_top.Info.IsPushPastRank())
				{
					// The past rankings' top, which holds the cup's past results.
					CreateLocalScene("PastRankingScene");
				}
			}
		}

		/// <summary>Closes the open pop-up first; with none, leaves.</summary>
		public override void PushBackKey()
		{
			if (m_win != null)
			{
				CloseWinNum();
			}
			else if (m_tour_rank != null)
			{
				CloseTourRanking();
			}
			else if (m_rule != null || m_rank != null || m_tour != null)
			{
				ClosePopUp();
			}
			else if (m_async_func == null)
			{
				base.PushBackKey();
			}
		}

		public override void Release()
		{
			m_top.Out();
		}

		public override void DoFinalize()
		{
			m_top.Delete();
			ClosePopUp();
		}

		private void ClosePopUp()
		{
			if (m_rule != null)
			{
				m_rule.Delete();
				m_rule = null;
			}
			if (m_rank != null)
			{
				m_rank.Delete();
				m_rank = null;
			}
			CloseWinNum();
			CloseTourRanking();
			if (m_tour != null)
			{
				m_tour.Delete();
				m_tour = null;
			}
			m_async_func = null;
			// The pop-ups reach over the bottom menu, which takes no touches while one is up.
			Singleton<BelratorGlobal>.Instance.SetMainMenuEnableTouchCheck(true);
		}

		private void CloseTourRanking()
		{
			if (m_tour_rank != null)
			{
				m_tour_rank.Delete();
				m_tour_rank = null;
			}
		}

		private void CloseWinNum()
		{
			if (m_win != null)
			{
				m_win.Delete();
				m_win = null;
			}
		}

		/// <summary>
		/// The cup's entry: the league rank and points, the place rewards (a monster as its icon,
		/// else the item with its count). Decide starts the battle; the second button (btn_nyusho)
		/// opens the cup's ranking over it, whose button opens the podium count, whose button
		/// closes it.
		/// </summary>
		private IEnumerator OpenTournament()
		{
			m_tour = new clQGuiTournamentTop();
			m_tour.Load();
			Singleton<BelratorGlobal>.Instance.SetMainMenuEnableTouchCheck(false);
			while (!m_tour.IsReady())
			{
				yield return null;
			}
			m_tour.SetArenaMode(MODE_CUP);
			m_tour.SetMakaiRank(m_data.Rank, RANK_COLOR);
			m_tour.SetRankPointNum(m_data.Point.ToString());
			m_tour.SetNextRankPointNum(m_data.NeedPoint.ToString());
			m_tour.SetMagicPowerNum(m_data.Cost);
			for (int place = 0; place < 3; place++)
			{
				Net.GWCShow.Response.ItemInfo[] rewards = m_data.GetRewardInfo(place + 1);
				if (rewards == null || rewards.Length == 0)
				{
					m_tour.SetRewardType(place, -1);
					m_tour.SetCoinNum(place, string.Empty);
					continue;
				}
				Net.GWCShow.Response.ItemInfo first = rewards[0];
				if (first.ItemType == (long)ItemType.Monster)
				{
					m_tour.SetRewardType(place, 0);
					m_tour.SetCharaById(place, (int)first.ItemId);
				}
				else
				{
					m_tour.SetItemById(place, (int)first.ItemType, (int)first.ItemId);
					m_tour.SetItemNum(place, (int)first.ItemNum);
				}
				m_tour.SetCoinNum(place, Singleton<BelratorGlobal>.Instance.GetItemName((int)first.ItemType, (int)first.ItemId) + " x" + first.ItemNum);
			}
			m_tour.In();
			while (true)
			{
				if (m_tour_rank == null && m_tour.IsPushDecide())
				{
					// Quest 0 in the GWC, a tournament battle (type 3: its questions and the player's
					// ghost go as the cup's): its request sends gwc/start with the current party; the
					// battle the server set up goes to the quest scene.
					Singleton<BelratorGlobal>.Instance.GWC = 1;
					QuestData quest = new QuestData();
					quest.Request(0, 3, 0, Singleton<clSaveData>.Instance.CurrentPartyNo, -1, -1, -1);
					while (quest.Wait() == 0)
					{
						yield return null;
					}
					if (quest.Wait() == 1)
					{
						Singleton<BelratorGlobal>.Instance.QuestData = quest;
						Parent.Owner.NextScene("QuestScene");
						yield break;
					}
				}
				if (m_tour_rank == null && m_tour.IsPushChange())
				{
					IEnumerator ranking = OpenTourRanking();
					while (ranking.MoveNext())
					{
						yield return null;
					}
				}
				else if (m_tour_rank != null && m_win == null && m_tour_rank.IsPushDecide())
				{
					m_win = new clQGuiTournamentWinNum(LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP5);
					m_win.Load();
					while (!m_win.IsReady())
					{
						yield return null;
					}
					m_win.SetWinNum(0, m_data.NumWin1.ToString());
					m_win.SetWinNum(1, m_data.NumWin2.ToString());
					m_win.SetWinNum(2, m_data.NumWin3.ToString());
					m_win.In();
				}
				else if (m_win != null && m_win.IsPushButton())
				{
					CloseWinNum();
				}
				yield return null;
			}
		}

		/// <summary>
		/// The tournament ranking pop-up over the cup's entry: a row a player of the cup's ranking
		/// (gwc/rank from rank 1): rank, name, level, monster, turns and answer time, the player's
		/// own row marked and scrolled to.
		/// </summary>
		private IEnumerator OpenTourRanking()
		{
			m_tour_rank = new clQGuiTournamentRanking(LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP4);
			m_tour_rank.Load();
			GWCRankingData ranking = m_data.RequestRankingData(RANKING_TYPE, 1);
			int status;
			while ((status = ranking.Wait()) == 0 || !m_tour_rank.IsReady())
			{
				yield return null;
			}
			m_tour_rank.SetSituation(0);
			long me = Singleton<BelratorGlobal>.Instance.PlayerInfo.m_user_id;
			int mine = -1;
			System.Collections.Generic.List<clQGuiTournamentRankingObjectA> rows = new System.Collections.Generic.List<clQGuiTournamentRankingObjectA>();
			for (long rank = 1; status > 0 && rank <= PAGE && rank <= ranking.RankingDataNum; rank++)
			{
				GWCRankingData.RankingNode node = ranking.GetRankingData(rank);
				if (node == null || !node.HasData)
				{
					continue;
				}
				clQGuiTournamentRankingObjectA row = new clQGuiTournamentRankingObjectA();
				m_tour_rank.AddRankingObject(row);
				while (!row.IsReady())
				{
					yield return null;
				}
				row.SetRank((int)node.Rank);
				// The reply holds no earlier rank: each row shows its rank as kept.
				row.SetRankTransition(3);
				row.SetPlayerInfo(node.Level.ToString(), node.UserName);
				row.SetCharaTextureById((int)node.MonsterId);
				row.SetTurnNum((int)node.Turn);
				// The answer time in the cup's format, as its ranking rows show it.
				row.SetTimeNum(MessageManager.Instance.GetMessage(EVENT_BANK, "ev_gwc_ran_time_value").Replace("{%num}", node.AnswerTime.ToString()));
				row.SetBaseType(node.UserId == me ? 0 : 1);
				if (node.UserId == me)
				{
					mine = rows.Count;
				}
				rows.Add(row);
			}
			m_tour_rank.In();
			rows.ForEach(row => row.PlayRankTransition());
			m_tour_rank.SetScrollPos(mine);
		}

		/// <summary>
		/// The rules: tab 0 the rewards for the points reached, tab 1 those of the total rank
		/// bands, each under its title with a row of icons a step. The texts go in once the parts
		/// have loaded.
		/// </summary>
		private IEnumerator OpenRules()
		{
			m_rule = new clQGuiGWCRule();
			m_rule.Load();
			Singleton<BelratorGlobal>.Instance.SetMainMenuEnableTouchCheck(false);
			while (!m_rule.IsReady())
			{
				yield return null;
			}
			System.Action texts = null;
			clQGuiEventRulePanel points = m_rule.Panel[0];
			clQGuiEventRulePanel ranks = m_rule.Panel[1];
			foreach (clQGuiEventRulePanel panel in m_rule.Panel)
			{
				clQGuiEventRulePartsTitle title = new clQGuiEventRulePartsTitle();
				panel.AddParts(title);
				texts += () => title.SetText(1);
			}
			foreach (Net.GWCShow.Response.PointReward reward in m_data.PointReward)
			{
				texts += AddRewardRow(points, string.Format(MessageManager.Instance.GetMessage(EVENT_BANK, "gwc_rule_point"), reward.Point), Icons(reward.ItemList));
			}
			foreach (Net.GWCShow.Response.RankingReward reward in m_data.TotalReward)
			{
				texts += AddRewardRow(ranks, string.Format(MessageManager.Instance.GetMessage(EVENT_BANK, "evrule_all"), reward.StartOrder, reward.EndOrder), Icons(reward.ItemList));
			}
			while (!points.IsPartsReady() || !ranks.IsPartsReady())
			{
				yield return null;
			}
			texts();
			m_rule.In();
			// The tabs switch the pages; the back key closes.
			while (true)
			{
				yield return null;
			}
		}

		/// <summary>The rewards as AddRewardRow takes them: kind and id.</summary>
		private static System.Collections.Generic.List<long[]> Icons(System.Collections.Generic.List<Net.GWCShow.Response.ItemInfo> items)
		{
			return items.ConvertAll(item => new long[] { item.ItemType, item.ItemId });
		}

		/// <summary>The ranking from rank 1; its buttons move the page until the back key.</summary>
		private IEnumerator OpenRanking()
		{
			m_rank = new clQGuiEventRank();
			m_rank.Load();
			Singleton<BelratorGlobal>.Instance.SetMainMenuEnableTouchCheck(false);
			while (!m_rank.IsReady())
			{
				yield return null;
			}
			// The GWC ranks the whole cup only: no daily ranking, no reward border to jump to.
			m_rank.SetToggleAllTime(true);
			m_rank.SetToggleDaily(false);
			m_rank.SetActiveDaily(false);
			m_order = 1;
			IEnumerator page = ShowPage();
			while (page.MoveNext())
			{
				yield return null;
			}
			m_rank.In();
			while (true)
			{
				long order = NextOrder();
				if (order > 0 && order != m_order)
				{
					m_order = order;
					page = ShowPage();
					while (page.MoveNext())
					{
						yield return null;
					}
				}
				yield return null;
			}
		}

		/// <summary>The first rank of the page a pressed button asks for; 0 when none is.</summary>
		private long NextOrder()
		{
			long sum = m_data.GetRankingData(RANKING_TYPE).RankingDataNum;
			if (m_rank.IsPushTopRank())
			{
				return 1;
			}
			if (m_rank.IsPushMyRank() && m_data.TotalOrder > 0)
			{
				return PageStart(m_data.TotalOrder);
			}
			if (m_rank.IsPushPrevPage() && m_order > PAGE)
			{
				return m_order - PAGE;
			}
			if (m_rank.IsPushNextPage() && m_order + PAGE <= sum)
			{
				return m_order + PAGE;
			}
			return 0;
		}

		/// <summary>The first rank of the page that holds the rank.</summary>
		public static long PageStart(long rank)
		{
			return EventRankScene.PageStart(rank);
		}

		// The page from m_order: the ranks gwc/rank gave, or that no one is ranked.
		private IEnumerator ShowPage()
		{
			GWCRankingData ranking = m_data.RequestRankingData(RANKING_TYPE, m_order);
			int status;
			while ((status = ranking.Wait()) == 0)
			{
				yield return null;
			}
			clQGuiEventRankPopList list = m_rank.List;
			list.ClearRankingObject();
			int rows = 0;
			long me = Singleton<BelratorGlobal>.Instance.PlayerInfo.m_user_id;
			for (long rank = m_order; status > 0 && rank < m_order + PAGE && rank <= ranking.RankingDataNum; rank++)
			{
				GWCRankingData.RankingNode node = ranking.GetRankingData(rank);
				if (node == null || !node.HasData)
				{
					continue;
				}
				clQGuiGWCRankListItem item = new clQGuiGWCRankListItem();
				list.AddRankingObject(item);
				while (!item.IsReady())
				{
					yield return null;
				}
				item.SetRank((int)node.Rank);
				item.SetRankDecoration((int)node.Rank);
				item.SetPlayerName(node.UserName);
				item.SetPlayerLevel(node.Level.ToString());
				item.SetGWCPoint(node.Point.ToString());
				item.SetTurn(node.Turn.ToString());
				item.SetAnswerTime(node.AnswerTime.ToString());
				item.SetCharaById((int)node.MonsterId);
				item.SetBaseType(node.UserId == me ? 1 : 0);
				item.HasData = true;
				rows++;
			}
			ShowPageCount(m_rank, rows, m_order, ranking.RankingDataNum);
		}

		private IEnumerator AsyncInit()
		{
			SetPermitBtnTouch(false);
			int status;
			while ((status = m_data.Wait()) == 0 || !m_top.IsReady())
			{
				yield return null;
			}
			if (status < 0)
			{
				// The session has shown the error; the event is not open.
				Leave();
				yield break;
			}
			clQGuiGWCTopPopup info = m_top.Info;
			info.SetTitle(MessageManager.Instance.GetMessage(BANK, "gwc_title"));
			info.SetTimeLimit(ArenaScene.TimeLeftText(m_data.CurrentRemainTime));
			info.SetMTRank(m_data.RankName);
			info.SetMTPoint(m_data.Point.ToString());
			info.SetNowRank(m_data.TotalOrder > 0 ? m_data.TotalOrder.ToString() : "-");
			info.SetMagicPower(m_data.Cost.ToString());
			info.SetBanner((int)m_data.BunnerID);
			while (!info.IsLoadedAssetBundle())
			{
				yield return null;
			}
			m_top.In();
			SetPermitBtnTouch(true);
		}
	}
}
