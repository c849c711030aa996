using System.Collections.Generic;

namespace LandeLor.Game
{
	/// <summary>
	/// The running event as its show reply gives it, the same for a subjugation event and the
	/// endless dungeon: the count is the clear count or the best wave, the level the enemies' rank
	/// (the endless dungeon's comes from its quest id), the rewards for counts reached and for
	/// daily and total ranks.
	/// </summary>
	public class EventInfo
	{
		/// <summary>A reward: for a count reached (Start) or for the ranks Start to End.</summary>
		public class Reward
		{
			public long Start;
			public long End;
			public List<long[]> Items = new List<long[]>();
		}

		public long RemainTime;
		public long Count;
		/// <summary>The endless dungeon's best run: its turns and time (with Count, its waves).</summary>
		public long ClearTurn;
		public long ClearTime;
		public long Level;
		public long TextureId;
		public long DailyOrder;
		public long AllOrder;
		public bool IsSubjugation;
		public List<Reward> ClearRewards = new List<Reward>();
		public List<Reward> DailyRewards = new List<Reward>();
		public List<Reward> AllRewards = new List<Reward>();

		public EventInfo(Net.EventSubjugationShow.Response res)
		{
			IsSubjugation = true;
			Set(res.RemainTime, res.NowCount, res.EnemyRank, res.TextureId, res.DailyOrder, res.AllOrder);
			foreach (Net.EventSubjugationShow.Response.ClearReward r in res.ClearRewardList)
			{
				ClearRewards.Add(Make(r.ClearCount, r.ClearCount, r.ItemList));
			}
			foreach (Net.EventSubjugationShow.Response.RankingReward r in res.DailyRewardList)
			{
				DailyRewards.Add(Make(r.StartOrder, r.EndOrder, r.ItemList));
			}
			foreach (Net.EventSubjugationShow.Response.RankingReward r in res.AllRewardList)
			{
				AllRewards.Add(Make(r.StartOrder, r.EndOrder, r.ItemList));
			}
		}

		public EventInfo(Net.EventEndlessDungeonShow.Response res)
		{
			Set(res.RemainTime, res.ClearWave, 0, res.TextureId, res.DailyOrder, res.AllOrder);
			ClearTurn = res.ClearTurn;
			ClearTime = res.ClearTime;
			// A wave's reward: its items, then its first-clear items.
			foreach (Net.EventEndlessDungeonShow.Response.WaveReward r in res.WaveRewardList)
			{
				List<Net.EventEndlessDungeonShow.Response.ItemInfo> items = new List<Net.EventEndlessDungeonShow.Response.ItemInfo>();
				foreach (List<Net.EventEndlessDungeonShow.Response.ItemInfo> list in r.ItemListList)
				{
					items.AddRange(list);
				}
				ClearRewards.Add(Make(r.ClearWave, r.ClearWave, items));
			}
			foreach (Net.EventEndlessDungeonShow.Response.RankingReward r in res.DailyRewardList)
			{
				DailyRewards.Add(Make(r.StartOrder, r.EndOrder, r.ItemList));
			}
			foreach (Net.EventEndlessDungeonShow.Response.RankingReward r in res.AllRewardList)
			{
				AllRewards.Add(Make(r.StartOrder, r.EndOrder, r.ItemList));
			}
		}

		private void Set(long remain, long count, long level, long texture, long daily, long all)
		{
			RemainTime = remain;
			Count = count;
			Level = level;
			TextureId = texture;
			DailyOrder = daily;
			AllOrder = all;
		}

		private static Reward Make(long start, long end, List<Net.EventSubjugationShow.Response.ItemInfo> items)
		{
			Reward r = new Reward { Start = start, End = end };
			foreach (Net.EventSubjugationShow.Response.ItemInfo i in items)
			{
				r.Items.Add(new long[] { i.ItemType, i.ItemId, i.ItemNum });
			}
			return r;
		}

		private static Reward Make(long start, long end, List<Net.EventEndlessDungeonShow.Response.ItemInfo> items)
		{
			Reward r = new Reward { Start = start, End = end };
			foreach (Net.EventEndlessDungeonShow.Response.ItemInfo i in items)
			{
				r.Items.Add(new long[] { i.ItemType, i.ItemId, i.ItemNum });
			}
			return r;
		}
	}
}
