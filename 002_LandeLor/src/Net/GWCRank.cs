using System.Collections.Generic;

namespace LandeLor.Net
{
	/// <summary>
	/// Reads one page of the tournament (GWC) ranking, starting at rank Order, with the number
	/// of ranked players.
	/// </summary>
	public class GWCRank : CommandBase<GWCRank, GWCRank.Request, GWCRank.Response>
	{
		public GWCRank()
		{
			SubUrl = "/quiz/gwc/rank";
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		public class Request : RequestBase
		{
			public long QuestId;
			/// <summary>The first rank of the page, one-based.</summary>
			public long Order;

			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				packer.Add(QuestId);
				packer.Add(Order);
				return packer.Get();
			}
		}

		/// <summary>
		/// レスポンスパラメータ
		/// </summary>
		public class Response : ResponseBase
		{
			/// <summary>
			/// One ranked player: rank (one-based), points, turns and answer time of the best
			/// match, and the player's name, level and leader monster.
			/// </summary>
			public class RankingInfo
			{
				public long Order;
				public long Point;
				public long Turn;
				public long AnswerTime;
				public long UserId;
				public string UserName;
				public long UserLevel;
				public long MonsterId;

				public RankingInfo()
				{
				}
			}

			public long RankingSum;
			public List<RankingInfo> RankingInfoList = new List<RankingInfo>();

			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				unpacker.Get<ResponseCode>(ref this.ResponseCode);
				if (this.ResponseCode < 0)
				{
					unpacker.Terminate();
					return;
				}
				unpacker.Get<long>(ref RankingSum);
				Dictionary<object, object> rankingList = null;
				if (unpacker.Get<Dictionary<object, object>>(ref rankingList))
				{
					for (long i = 0; i < rankingList.Count; i++)
					{
						RankingInfo info = new RankingInfo();
						ResponseBase.PostMessageUnpacker infoUnpacker = new ResponseBase.PostMessageUnpacker(rankingList[i] as Dictionary<object, object>);
						infoUnpacker.Get<long>(ref info.Order);
						infoUnpacker.Get<long>(ref info.Point);
						infoUnpacker.Get<long>(ref info.Turn);
						infoUnpacker.Get<long>(ref info.AnswerTime);
						infoUnpacker.Get<long>(ref info.UserId);
						infoUnpacker.Get<string>(ref info.UserName);
						infoUnpacker.Get<long>(ref info.UserLevel);
						infoUnpacker.Get<long>(ref info.MonsterId);
						RankingInfoList.Add(info);
					}
				}
				this.ExtraData(unpacker);

				unpacker.Terminate();
			}
		}
	}
}
