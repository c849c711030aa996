using System.Collections.Generic;

namespace LandeLor.Net
{
	/// <summary>
	/// Reads the tournament (GWC) status: time left, the player's title and points, the entry
	/// cost, the rewards for one to three wins, and the point and ranking rewards.
	/// </summary>
	public class GWCShow : CommandBase<GWCShow, GWCShow.Request, GWCShow.Response>
	{
		public GWCShow()
		{
			SubUrl = "/quiz/gwc/show";
		}

		/// <summary>
		/// リクエストパラメータ: none beyond the base entry.
		/// </summary>
		public class Request : RequestBase
		{
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				return packer.Get();
			}
		}

		/// <summary>
		/// レスポンスパラメータ
		/// </summary>
		public class Response : ResponseBase
		{
			public class ItemInfo
			{
				public long ItemType;
				public long ItemId;
				public long ItemNum;

				public ItemInfo()
				{
				}
			}

			/// <summary>
			/// The rewards given on reaching Point points.
			/// </summary>
			public class PointReward
			{
				public long Point;
				public List<ItemInfo> ItemList = new List<ItemInfo>();

				public PointReward()
				{
				}
			}

			/// <summary>
			/// The rewards for the final ranks StartOrder to EndOrder.
			/// </summary>
			public class RankingReward
			{
				public long StartOrder;
				public long EndOrder;
				public List<ItemInfo> ItemList = new List<ItemInfo>();

				public RankingReward()
				{
				}
			}

			/// <summary>Seconds left in the tournament.</summary>
			public long RemainTime;
			/// <summary>The banner texture.</summary>
			public long TextureId;
			/// <summary>The player's title and its name.</summary>
			public long Rank;
			public string RankName;
			public long Point;
			/// <summary>Points still needed for the next title.</summary>
			public long NeedPoint;
			/// <summary>How often the player has reached one, two and three wins.</summary>
			public long NumWin1;
			public long NumWin2;
			public long NumWin3;
			/// <summary>Stamina a match costs.</summary>
			public long Cost;
			public List<ItemInfo> RewardList1 = new List<ItemInfo>();
			public List<ItemInfo> RewardList2 = new List<ItemInfo>();
			public List<ItemInfo> RewardList3 = new List<ItemInfo>();
			/// <summary>Number of ranks with a reward.</summary>
			public long AllOrder;
			public List<PointReward> PointRewardList = new List<PointReward>();
			public List<RankingReward> AllRewardList = new List<RankingReward>();

			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				unpacker.Get<ResponseCode>(ref this.ResponseCode);
				if (this.ResponseCode < 0)
				{
					unpacker.Terminate();
					return;
				}
				unpacker.Get<long>(ref RemainTime);
				unpacker.Get<long>(ref TextureId);
				unpacker.Get<long>(ref Rank);
				unpacker.Get<string>(ref RankName);
				unpacker.Get<long>(ref Point);
				unpacker.Get<long>(ref NeedPoint);
				unpacker.Get<long>(ref NumWin1);
				unpacker.Get<long>(ref NumWin2);
				unpacker.Get<long>(ref NumWin3);
				unpacker.Get<long>(ref Cost);
				ReadItems(unpacker, RewardList1);
				ReadItems(unpacker, RewardList2);
				ReadItems(unpacker, RewardList3);
				unpacker.Get<long>(ref AllOrder);
				Dictionary<object, object> pointRewardList = null;
				if (unpacker.Get<Dictionary<object, object>>(ref pointRewardList))
				{
					for (long i = 0; i < pointRewardList.Count; i++)
					{
						PointReward reward = new PointReward();
						ResponseBase.PostMessageUnpacker rewardUnpacker = new ResponseBase.PostMessageUnpacker(pointRewardList[i] as Dictionary<object, object>);
						rewardUnpacker.Get<long>(ref reward.Point);
						ReadItems(rewardUnpacker, reward.ItemList);
						PointRewardList.Add(reward);
					}
				}
				Dictionary<object, object> allRewardList = null;
				if (unpacker.Get<Dictionary<object, object>>(ref allRewardList))
				{
					for (long i = 0; i < allRewardList.Count; i++)
					{
						RankingReward reward = new RankingReward();
						ResponseBase.PostMessageUnpacker rewardUnpacker = new ResponseBase.PostMessageUnpacker(allRewardList[i] as Dictionary<object, object>);
						rewardUnpacker.Get<long>(ref reward.StartOrder);
						rewardUnpacker.Get<long>(ref reward.EndOrder);
						ReadItems(rewardUnpacker, reward.ItemList);
						AllRewardList.Add(reward);
					}
				}
				this.ExtraData(unpacker);

				unpacker.Terminate();
			}

			/// <summary>
			/// Reads the next value as an item list; an absent list adds nothing.
			/// </summary>
			private static void ReadItems(ResponseBase.PostMessageUnpacker unpacker, List<ItemInfo> items)
			{
				Dictionary<object, object> itemList = null;
				if (unpacker.Get<Dictionary<object, object>>(ref itemList))
				{
					for (long i = 0; i < itemList.Count; i++)
					{
						ItemInfo item = new ItemInfo();
						ResponseBase.PostMessageUnpacker itemUnpacker = new ResponseBase.PostMessageUnpacker(itemList[i] as Dictionary<object, object>);
						itemUnpacker.Get<long>(ref item.ItemType);
						itemUnpacker.Get<long>(ref item.ItemId);
						itemUnpacker.Get<long>(ref item.ItemNum);
						items.Add(item);
					}
				}
			}
		}
	}
}
