/*
 * Sends a finished quest's outcome and reads what it earned. Request packs the quest's ids, the
 * win bits, turn count and time, the two quiz answer lists, the ghost records and the counters
 * after the sub-URL; each record becomes a nested list of its own values. Response reads, by
 * position, the code, score id, experience, per-member experience, three increments, the clear and
 * rank-up rewards, the event-quest suppression records and the extra data. ReadRewards serves both
 * the top-level reward lists and the list inside each suppression record.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	/// <summary>
	/// Reports the outcome of a quest (LandeLor.Game.QuestResultRequest sends it) and receives the
	/// rewards, the experience gained and, for an event quest, the ranking.
	/// </summary>
	public class QuestResult : CommandBase<QuestResult, QuestResult.Request, QuestResult.Response>
	{
		public QuestResult()
		{
			SubUrl = "/quiz/quest/result";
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
			/// The tournament record: the rank reached and the encoded replay.
			/// </summary>
			public class GhostData
			{
				public long rank;
				public string ghostData;
			}

			public long QuestId;
			public long QuestType;
			public long EventType;
			/// <summary>Bit i is set when battle i was won.</summary>
			public long ResultBit;
			public long TurnNum;
			/// <summary>In hundredths of a second.</summary>
			public long TotalTime;
			/// <summary>Four-choice quiz answers.</summary>
			public List<QuizResult> Result_4 = new List<QuizResult>();
			/// <summary>Two-choice quiz answers.</summary>
			public List<QuizResult> Result_2 = new List<QuizResult>();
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
				packer.Add(QuestId);
				packer.Add(QuestType);
				packer.Add(EventType);
				// For example, winning battles 0 and 2 and losing battle 1 gives ResultBit 1 + 4 =
				// 5.
				packer.Add(ResultBit);
				packer.Add(TurnNum);
				// A run of 83.5 seconds is sent as 8350.
				packer.Add(TotalTime);
				// Each answer list goes as a list of [ID, Category, correct] lists. An empty list
				// is still sent, so the positions after it do not move.
				packer.Add(PackQuizResults(Result_4));
				packer.Add(PackQuizResults(Result_2));
				List<List<object>> ghostList = new List<List<object>>();
				foreach (GhostData ghost in GhostList)
				{
					// An empty sub-URL makes this packer hold only rank and ghostData. A null
					// ghostData is still accepted as a value.
					RequestBase.PreMessagePacker ghostPacker = new RequestBase.PreMessagePacker(string.Empty);
					ghostPacker.Add(ghost.rank);
					ghostPacker.Add(ghost.ghostData);
					ghostList.Add(ghostPacker.Get());
				}
				// The ghost list goes between the answer lists and the counters. The counters
				// follow in a fixed order, with the six genre counts last.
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

			/// <summary>
			/// Turns each answer into its own three-value list in the order ID, Category, correct;
			/// the answers are told apart only by this order.
			/// </summary>
			private static List<List<object>> PackQuizResults(List<QuizResult> results)
			{
				List<List<object>> list = new List<List<object>>();
				foreach (QuizResult result in results)
				{
					RequestBase.PreMessagePacker resultPacker = new RequestBase.PreMessagePacker(string.Empty);
					resultPacker.Add(result.ID);
					resultPacker.Add(result.Category);
					resultPacker.Add(result.correct);
					list.Add(resultPacker.Get());
				}
				return list;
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
			/// Experience of one party member: level and experience before, the experience after,
			/// and what the next level needs.
			/// </summary>
			public class ExpInfo
			{
				public long BeforeLv;
				public long Before;
				public long Result;
				public long Need;

				public ExpInfo()
				{
				}
			}

			/// <summary>
			/// 討伐情報: the event quest's clear count, ranks and time left, with the rewards it
			/// brought.
			/// </summary>
			public class SuppressionInfo
			{
				public long ClearNum;
				public long DailyRank;
				public long AllRank;
				public long RankFlag;
				public long EventRemainTime;
				public List<RewardInfo> RewardList = new List<RewardInfo>();
			}

			public long ScoreId;
			public long Exp;
			public List<ExpInfo> ExpInfoList = new List<ExpInfo>();
			public long MpUp;
			public long DeckUp;
			public long FollowUp;
			public List<RewardInfo> ClearRewardList = new List<RewardInfo>();
			public List<RewardInfo> RankupRewardList = new List<RewardInfo>();
			public List<SuppressionInfo> SuppressionInfoList = new List<SuppressionInfo>();

			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				unpacker.Get<ResponseCode>(ref this.ResponseCode);
				// On a negative code nothing else is read, and every list stays empty.
				if (this.ResponseCode < 0)
				{
					unpacker.Terminate();
					return;
				}
				unpacker.Get<long>(ref ScoreId);
				unpacker.Get<long>(ref Exp);
				Dictionary<object, object> expList = null;
				// Per-member experience: each entry is a map of BeforeLv, Before, Result and Need,
				// in that order.
				if (unpacker.Get<Dictionary<object, object>>(ref expList))
				{
					for (long i = 0; i < expList.Count; i++)
					{
						ExpInfo exp = new ExpInfo();
						ResponseBase.PostMessageUnpacker expUnpacker = new ResponseBase.PostMessageUnpacker(expList[i] as Dictionary<object, object>);
						expUnpacker.Get<long>(ref exp.BeforeLv);
						expUnpacker.Get<long>(ref exp.Before);
						expUnpacker.Get<long>(ref exp.Result);
						expUnpacker.Get<long>(ref exp.Need);
						ExpInfoList.Add(exp);
					}
				}
				unpacker.Get<long>(ref MpUp);
				unpacker.Get<long>(ref DeckUp);
				unpacker.Get<long>(ref FollowUp);
				// Clear rewards come first, then rank-up rewards. Each call uses up one position
				// even when its list is absent, so the suppression list after them stays aligned.
				ReadRewards(unpacker, ClearRewardList);
				ReadRewards(unpacker, RankupRewardList);
				Dictionary<object, object> suppressionList = null;
				if (unpacker.Get<Dictionary<object, object>>(ref suppressionList))
				{
					for (long i = 0; i < suppressionList.Count; i++)
					{
						SuppressionInfo suppression = new SuppressionInfo();
						// A suppression record holds five integers and then its own reward list at
						// position 5. ReadRewards reads that list with this record's unpacker.
						ResponseBase.PostMessageUnpacker suppressionUnpacker = new ResponseBase.PostMessageUnpacker(suppressionList[i] as Dictionary<object, object>);
						suppressionUnpacker.Get<long>(ref suppression.ClearNum);
						suppressionUnpacker.Get<long>(ref suppression.DailyRank);
						suppressionUnpacker.Get<long>(ref suppression.AllRank);
						suppressionUnpacker.Get<long>(ref suppression.RankFlag);
						suppressionUnpacker.Get<long>(ref suppression.EventRemainTime);
						ReadRewards(suppressionUnpacker, suppression.RewardList);
						SuppressionInfoList.Add(suppression);
					}
				}
				// Extra data starts after the suppression list, at the next unread position.
				this.ExtraData(unpacker);

				unpacker.Terminate();
			}

			/// <summary>
			/// Reads the next value as a reward list; an absent list adds nothing.
			/// </summary>
			private static void ReadRewards(ResponseBase.PostMessageUnpacker unpacker, List<RewardInfo> rewards)
			{
				Dictionary<object, object> rewardList = null;
				// A reward list that is absent or not a map leaves rewards unchanged. Entries are
				// appended to the list passed in and do not replace what it already holds.
				if (unpacker.Get<Dictionary<object, object>>(ref rewardList))
				{
					for (long i = 0; i < rewardList.Count; i++)
					{
						RewardInfo reward = new RewardInfo();
						// Each reward is a map of ItemID, ItemKind and ItemNum. An entry that is
						// not a map still adds a reward with zeros.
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
