using System.Collections.Generic;

namespace LandeLor.Net
{
	/// <summary>
	/// Reports the outcome of a tournament (GWC) match and receives the points gained, the title
	/// reached and the rewards of the tour, the rank-up and the point tiers.
	/// </summary>
	public class GWCResult : CommandBase<GWCResult, GWCResult.Request, GWCResult.Response>
	{
		public GWCResult()
		{
			SubUrl = "/quiz/gwc/result";
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		public class Request : RequestBase
		{
			/// <summary>
			/// 正解不正解情報: correct is 1 for a right answer.
			/// </summary>
			public class QuizResult
			{
				public long ID;
				public long Category;
				public long correct;
			}

			/// <summary>
			/// The match record: the rank reached and the encoded replay.
			/// </summary>
			public class GhostData
			{
				public long rank;
				public string ghostData;
			}

			/// <summary>Bit i is set when battle i was won.</summary>
			public long ResultBit;
			public long TurnNum;
			/// <summary>In hundredths of a second.</summary>
			public long TotalTime;
			/// <summary>Four-choice quiz answers.</summary>
			public List<QuizResult> Result_4 = new List<QuizResult>();
			public List<GhostData> GhostList = new List<GhostData>();
			public long QuickMagicCnt;
			public long ChargeMagicCnt;
			public long MaxChainCnt;
			public long Genre01CorrectCnt;
			public long Genre02CorrectCnt;
			public long Genre03CorrectCnt;
			public long Genre04CorrectCnt;
			public long Genre05CorrectCnt;
			public long Genre06CorrectCnt;

			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				packer.Add(ResultBit);
				packer.Add(TurnNum);
				packer.Add(TotalTime);
				List<List<object>> quizResultList = new List<List<object>>();
				foreach (QuizResult result in Result_4)
				{
					RequestBase.PreMessagePacker resultPacker = new RequestBase.PreMessagePacker(string.Empty);
					resultPacker.Add(result.ID);
					resultPacker.Add(result.Category);
					resultPacker.Add(result.correct);
					quizResultList.Add(resultPacker.Get());
				}
				packer.Add(quizResultList);
				List<List<object>> ghostList = new List<List<object>>();
				foreach (GhostData ghost in GhostList)
				{
					RequestBase.PreMessagePacker ghostPacker = new RequestBase.PreMessagePacker(string.Empty);
					ghostPacker.Add(ghost.rank);
					ghostPacker.Add(ghost.ghostData);
					ghostList.Add(ghostPacker.Get());
				}
				packer.Add(ghostList);
				packer.Add(QuickMagicCnt);
				packer.Add(ChargeMagicCnt);
				packer.Add(MaxChainCnt);
				packer.Add(Genre01CorrectCnt);
				packer.Add(Genre02CorrectCnt);
				packer.Add(Genre03CorrectCnt);
				packer.Add(Genre04CorrectCnt);
				packer.Add(Genre05CorrectCnt);
				packer.Add(Genre06CorrectCnt);
				return packer.Get();
			}
		}

		/// <summary>
		/// レスポンスパラメータ
		/// </summary>
		public class Response : ResponseBase
		{
			/// <summary>
			/// 報酬情報
			/// </summary>
			public class RewardInfo
			{
				public long ItemID;
				public long ItemKind;
				public long ItemNum;
			}

			/// <summary>
			/// Points of one party member, in the shape of the quest's experience: level and points
			/// before, the points after, and what the next level needs.
			/// </summary>
			public class GWCPointInfo
			{
				public long BeforeLv;
				public long Before;
				public long Result;
				public long Need;
			}

			/// <summary>
			/// A point tier reached in this match and its rewards.
			/// </summary>
			public class PointRewardInfo
			{
				public long Point;
				public List<RewardInfo> RewardList = new List<RewardInfo>();
			}

			public long Point;
			public List<GWCPointInfo> PointInfoList = new List<GWCPointInfo>();
			/// <summary>The title reached.</summary>
			public long Rank;
			/// <summary>Seconds left in the tournament.</summary>
			public long Time;
			public List<RewardInfo> TourRewardList = new List<RewardInfo>();
			public List<RewardInfo> RankupRewardList = new List<RewardInfo>();
			public List<PointRewardInfo> PointRewardList = new List<PointRewardInfo>();

			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				unpacker.Get<ResponseCode>(ref this.ResponseCode);
				if (this.ResponseCode < 0)
				{
					unpacker.Terminate();
					return;
				}
				unpacker.Get<long>(ref Point);
				Dictionary<object, object> pointList = null;
				if (unpacker.Get<Dictionary<object, object>>(ref pointList))
				{
					for (long i = 0; i < pointList.Count; i++)
					{
						GWCPointInfo info = new GWCPointInfo();
						ResponseBase.PostMessageUnpacker infoUnpacker = new ResponseBase.PostMessageUnpacker(pointList[i] as Dictionary<object, object>);
						infoUnpacker.Get<long>(ref info.BeforeLv);
						infoUnpacker.Get<long>(ref info.Before);
						infoUnpacker.Get<long>(ref info.Result);
						infoUnpacker.Get<long>(ref info.Need);
						PointInfoList.Add(info);
					}
				}
				unpacker.Get<long>(ref Rank);
				unpacker.Get<long>(ref Time);
				ReadRewards(unpacker, TourRewardList);
				ReadRewards(unpacker, RankupRewardList);
				Dictionary<object, object> pointRewardList = null;
				if (unpacker.Get<Dictionary<object, object>>(ref pointRewardList))
				{
					for (long i = 0; i < pointRewardList.Count; i++)
					{
						PointRewardInfo tier = new PointRewardInfo();
						ResponseBase.PostMessageUnpacker tierUnpacker = new ResponseBase.PostMessageUnpacker(pointRewardList[i] as Dictionary<object, object>);
						tierUnpacker.Get<long>(ref tier.Point);
						ReadRewards(tierUnpacker, tier.RewardList);
						PointRewardList.Add(tier);
					}
				}
				this.ExtraData(unpacker);

				unpacker.Terminate();
			}

			/// <summary>
			/// Reads the next value as a reward list; an absent list adds nothing.
			/// </summary>
			private static void ReadRewards(ResponseBase.PostMessageUnpacker unpacker, List<RewardInfo> rewards)
			{
				Dictionary<object, object> rewardList = null;
				if (unpacker.Get<Dictionary<object, object>>(ref rewardList))
				{
					for (long i = 0; i < rewardList.Count; i++)
					{
						RewardInfo reward = new RewardInfo();
						ResponseBase.PostMessageUnpacker rewardUnpacker = new ResponseBase.PostMessageUnpacker(rewardList[i] as Dictionary<object, object>);
						rewardUnpacker.Get<long>(ref reward.ItemID);
						rewardUnpacker.Get<long>(ref reward.ItemKind);
						rewardUnpacker.Get<long>(ref reward.ItemNum);
						rewards.Add(reward);
					}
				}
			}
		}
	}
}
