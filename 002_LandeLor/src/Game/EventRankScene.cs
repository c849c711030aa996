using System.Collections;
using LanbeTix;
using LandeLor.Core;

namespace LandeLor.Game
{
	/// <summary>
	/// The current event's ranking, from the event top's Ranking button: a page of ranks
	/// (subjugation_rank or inf_dngn_rank for the event's quest) with the rank, its medal, the
	/// player's leader, name and level, and the clear count (the endless dungeon's waves with their
	/// turns and time). Total and Daily switch the ranking; Top, My rank and Border jump to the
	/// page of rank 1, of the player's rank and of the reward border, whose + and - move it to
	/// the next or previous reward band; the arrows turn the pages. An empty page says no one is
	/// ranked. The back key leaves.
	/// </summary>
	public class EventRankScene : LocalSceneBase
	{
		/// <summary>The ranking asked for (the request's RankingType).</summary>
		public const long TYPE_TOTAL = 0;
		public const long TYPE_DAILY = 1;

		/// <summary>The ranks a page shows.</summary>
		public const int PAGE = 10;

		private EventInfo m_info;
		private clQGuiEventRank m_rank;
		private Net.EventSubjugationRank m_sub_req;
		private Net.EventEndlessDungeonRank m_inf_req;
		private long m_type = TYPE_TOTAL;
		private long m_order = 1;
		private long m_sum;
		private int m_border;
		private IEnumerator m_async_func;

		public EventRankScene(LocalSceneList parent, EventInfo info) : base(parent)
		{
			m_info = info;
		}

		public override void DoAwake()
		{
			m_rank = new clQGuiEventRank();
			m_rank.Load();
			m_async_func = Open();
		}

		public override void DoUpdate()
		{
			if (UpdateAsync(ref m_async_func))
			{
				long order = NextOrder();
				if (order > 0)
				{
					m_order = order;
					m_async_func = ShowPage();
				}
			}
		}

		/// <summary>The first rank of the page a pressed button asks for; 0 when none is pressed.</summary>
		private long NextOrder()
		{
			if (m_rank.IsPushDailyRank() && m_type != TYPE_DAILY)
			{
				return SetType(TYPE_DAILY);
			}
			if (m_rank.IsPushAllTimeRank() && m_type != TYPE_TOTAL)
			{
				return SetType(TYPE_TOTAL);
			}
			if (m_rank.IsPushTopRank())
			{
				return 1;
			}
			if (m_rank.IsPushMyRank())
			{
				long mine = (m_type == TYPE_DAILY) ? m_info.DailyOrder : m_info.AllOrder;
				return (mine > 0) ? PageStart(mine) : 0;
			}
			System.Collections.Generic.List<EventInfo.Reward> bands = (m_type == TYPE_DAILY) ? m_info.DailyRewards : m_info.AllRewards;
			if (bands.Count > 0)
			{
				if (m_rank.IsPushBorderRank())
				{
					return PageStart(bands[m_border].End);
				}
				if (m_rank.IsPushAddRank() && m_border + 1 < bands.Count)
				{
					return PageStart(bands[++m_border].End);
				}
				if (m_rank.IsPushSubRank() && m_border > 0)
				{
					return PageStart(bands[--m_border].End);
				}
			}
			if (m_rank.IsPushPrevPage() && m_order > PAGE)
			{
				return m_order - PAGE;
			}
			if (m_rank.IsPushNextPage() && m_order + PAGE <= m_sum)
			{
				return m_order + PAGE;
			}
			return 0;
		}

		private long SetType(long type)
		{
			m_type = type;
			m_border = 0;
			m_rank.SetToggleDaily(type == TYPE_DAILY);
			m_rank.SetToggleAllTime(type == TYPE_TOTAL);
			return 1;
		}

		/// <summary>The first rank of the page that holds the rank.</summary>
		public static long PageStart(long rank)
		{
			return ((rank - 1) / PAGE) * PAGE + 1;
		}

		public override void Release()
		{
			m_rank.Out();
		}

		public override void DoFinalize()
		{
			m_rank.Delete();
		}

		private IEnumerator Open()
		{
			SetPermitBtnTouch(false);
			while (!m_rank.IsReady())
			{
				yield return null;
			}
			IEnumerator page = ShowPage();
			while (page.MoveNext())
			{
				yield return null;
			}
			m_rank.In();
			// The toggles take their state once their in animation has put them on.
			while (!m_rank.IsOn())
			{
				yield return null;
			}
			yield return null;
			yield return null;
			SetType(m_type);
			SetPermitBtnTouch(true);
		}

		/// <summary>Asks for the page from m_order and shows its rows, or that it is empty.</summary>
		private IEnumerator ShowPage()
		{
			bool subjugation = m_info.IsSubjugation;
			if (subjugation)
			{
				m_sub_req = new Net.EventSubjugationRank();
				m_sub_req.request_.QuestId = EventTopScene.QuestId;
				m_sub_req.request_.RankingType = m_type;
				m_sub_req.request_.Order = m_order;
				m_sub_req.Send();
			}
			else
			{
				m_inf_req = new Net.EventEndlessDungeonRank();
				m_inf_req.request_.QuestId = EventTopScene.QuestId;
				m_inf_req.request_.RankingType = m_type;
				m_inf_req.request_.Order = m_order;
				m_inf_req.Send();
			}
			while (subjugation ? m_sub_req.IsRun() : m_inf_req.IsRun())
			{
				yield return null;
			}
			clQGuiEventRankPopList list = m_rank.List;
			list.ClearRankingObject();
			if ((subjugation ? m_sub_req.GetResponseCode() : m_inf_req.GetResponseCode()) < 0)
			{
				yield break;
			}
			int rows = 0;
			if (subjugation)
			{
				m_sum = m_sub_req.response_.RankingSum;
				foreach (Net.EventSubjugationRank.Response.RankingInfo r in m_sub_req.response_.RankingInfoList)
				{
					clQGuiEventRankListItem item = new clQGuiEventRankListItem();
					list.AddRankingObject(item);
					while (!item.IsReady())
					{
						yield return null;
					}
					item.SetRank((int)r.Order);
					item.SetRankDecoration((int)r.Order);
					item.SetPlayerName(r.UserName);
					item.SetPlayerLevel(r.UserLevel.ToString());
					item.SetClearNum(r.ClearCount.ToString());
					item.SetCharaById((int)r.MonsterId);
					item.SetBaseType(r.UserId == Singleton<BelratorGlobal>.Instance.PlayerInfo.m_user_id ? 1 : 0);
					item.HasData = true;
					rows++;
				}
			}
			else
			{
				m_sum = m_inf_req.response_.RankingSum;
				foreach (Net.EventEndlessDungeonRank.Response.RankingInfo r in m_inf_req.response_.RankingInfoList)
				{
					clQGuiInfiniteRankItem item = new clQGuiInfiniteRankItem();
					list.AddRankingObject(item);
					while (!item.IsReady())
					{
						yield return null;
					}
					item.SetRank((int)r.Order);
					item.SetRankDecoration((int)r.Order);
					item.SetPlayerName(r.UserName);
					item.SetPlayerLevel(r.UserLevel.ToString());
					item.SetPointNum(r.ClearCount.ToString());
					item.SetTurn(r.ClearTurn.ToString());
					item.SetAnswerTime(r.ClearTime.ToString());
					item.SetCharaById((int)r.MonsterId);
					item.SetBaseType(r.UserId == Singleton<BelratorGlobal>.Instance.PlayerInfo.m_user_id ? 1 : 0);
					item.HasData = true;
					rows++;
				}
			}
			ShowPageCount(m_rank, rows, m_order, m_sum);
		}
	}
}
