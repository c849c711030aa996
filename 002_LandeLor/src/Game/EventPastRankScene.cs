using System;
using System.Collections;
using System.Collections.Generic;
using LanbeTix;
using LandeLor.Core;

namespace LandeLor.Game
{
	/// <summary>
	/// An event kind's past results, a page at a time: each event the player took part in with its
	/// banner, name, end date, the clear count (the GWC's points) and the rank reached, with its
	/// medal, or "out" when unranked. Subjugation events (subjugation_rank_past) and the endless
	/// dungeon (inf_dngn_rank_past) come in pages, turned with the arrows; the GWC's
	/// (past_rank/show) in one. A player with none is told so. The back key leaves.
	/// </summary>
	public class EventPastRankScene : LocalSceneBase
	{
		public const int SOURCE_SUBJUGATION = 0;
		public const int SOURCE_ENDLESS_DUNGEON = 1;
		public const int SOURCE_GWC = 2;

		/// <summary>The past_rank/show event kind of the GWC.</summary>
		public const long GWC_EVENT_KIND = 1;

		private int m_source;
		private clQGuiEventPastRank m_past;
		private long m_page = 1;
		private long m_pages = 1;
		private int m_rows;
		private IEnumerator m_async_func;

		public EventPastRankScene(LocalSceneList parent, int source) : base(parent)
		{
			m_source = source;
		}

		public override void DoAwake()
		{
			m_past = new clQGuiEventPastRank();
			m_past.Load();
			m_async_func = Open();
		}

		public override void DoUpdate()
		{
			if (UpdateAsync(ref m_async_func))
			{
				if (m_past.List.IsPushPrevPage() && m_page > 1)
				{
					m_page--;
					m_async_func = ShowPage();
				}
				else if (m_past.List.IsPushNextPage() && m_page < m_pages)
				{
					m_page++;
					m_async_func = ShowPage();
				}
			}
		}

		public override void Release()
		{
			m_past.Out();
		}

		public override void DoFinalize()
		{
			m_past.Delete();
		}

		private IEnumerator Open()
		{
			SetPermitBtnTouch(false);
			while (!m_past.IsReady())
			{
				yield return null;
			}
			IEnumerator page = ShowPage();
			while (page.MoveNext())
			{
				yield return null;
			}
			m_past.In();
			SetPermitBtnTouch(true);
		}

		/// <summary>One past result: event name, banner, end day (unix time), rank and count.</summary>
		private struct Result
		{
			public string Name;
			public long BannerId, EndDay, Order, Count;
		}

		/// <summary>Asks for the page and shows its results, or that there are none.</summary>
		private IEnumerator ShowPage()
		{
			List<Result> results = new List<Result>();
			long pages = 1;
			if (m_source == SOURCE_GWC)
			{
				Net.PastRankShow req = new Net.PastRankShow();
				req.request_.eventKind = GWC_EVENT_KIND;
				req.Send();
				while (req.IsRun())
				{
					yield return null;
				}
				foreach (Net.PastRankShow.Response.RankingResult r in req.response_.RankingResultList)
				{
					results.Add(new Result { Name = r.Name, BannerId = r.BannerId, EndDay = r.EndDay, Order = r.Order, Count = r.Point });
				}
			}
			else if (m_source == SOURCE_SUBJUGATION)
			{
				Net.EventSubjugationRankPast req = new Net.EventSubjugationRankPast();
				req.request_.PageNo = m_page;
				req.Send();
				while (req.IsRun())
				{
					yield return null;
				}
				pages = req.response_.PageSum;
				foreach (Net.EventSubjugationRankPast.Response.RankingResult r in req.response_.RankingResultList)
				{
					results.Add(new Result { Name = r.Name, BannerId = r.BannerId, EndDay = r.EndDay, Order = r.Order, Count = r.ClearCount });
				}
			}
			else
			{
				Net.EventEndlessDungeonRankPast req = new Net.EventEndlessDungeonRankPast();
				req.request_.PageNo = m_page;
				req.Send();
				while (req.IsRun())
				{
					yield return null;
				}
				pages = req.response_.PageSum;
				foreach (Net.EventEndlessDungeonRankPast.Response.RankingResult r in req.response_.RankingResultList)
				{
					results.Add(new Result { Name = r.Name, BannerId = r.BannerId, EndDay = r.EndDay, Order = r.Order, Count = r.ClearCount });
				}
			}
			m_pages = Math.Max(1, pages);
			clQGuiEvenuPastRankList list = m_past.List;
			list.ClearRankingObject();
			foreach (Result r in results)
			{
				clQGuiEventPastRankItem item = new clQGuiEventPastRankItem();
				list.AddRankingObject(item);
				while (!item.IsReady())
				{
					yield return null;
				}
				if (m_source == SOURCE_GWC)
				{
					item.SetClearName(MessageManager.Instance.GetMessage("T_my_menu", "ev_his_gwc_pt"));
				}
				item.SetEventName(r.Name, 3);
				item.SetDate(DateText(r.EndDay));
				item.SetClearNum(r.Count.ToString());
				item.SetRank((int)r.Order);
				item.SetRankDecoration((int)r.Order);
				item.SetBanner(r.BannerId);
			}
			while (!list.IsLoadedItemListBanner())
			{
				yield return null;
			}
			foreach (clQGuiEventPastRankItem item in ItemsOf(list, results.Count))
			{
				item.TrySetBannerTexture();
			}
			m_rows = results.Count;
			list.SetParticipantingText("UI_event", "evpast_none");
			list.IsUseNonParticipantingText(m_rows == 0);
			list.IsUsePrevBtn(m_page > 1);
			list.IsUseNextBtn(m_page < m_pages);
			list.SetPageText(m_page + "/" + m_pages);
		}

		private static IEnumerable<clQGuiEventPastRankItem> ItemsOf(clQGuiEvenuPastRankList list, int count)
		{
			for (int i = 0; i < count; i++)
			{
				yield return list.GetRankingObject(i);
			}
		}

		/// <summary>An end day (unix time, seconds) as the list shows it: year/month/day, UTC.</summary>
		public static string DateText(long unixTime)
		{
			return DateTimeOffset.FromUnixTimeSeconds(unixTime).UtcDateTime.ToString("yyyy/MM/dd");
		}
	}
}
