/*
 * Requests a ranking page for an endless dungeon event quest and unpacks a total count plus the
 * listed ranking rows. The request sends QuestId, RankingType and Order in that order. The
 * response reads RankingSum, then the row list, then the extra data.
 */
using System.Collections.Generic;
using System.Linq;

namespace LandeLor.Net
{
	public class EventEndlessDungeonRank : CommandBase<EventEndlessDungeonRank, EventEndlessDungeonRank.Request, EventEndlessDungeonRank.Response>
	{
		public EventEndlessDungeonRank()
		{
			SubUrl = "/quiz/event/inf_dngn_rank";
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		public class Request : RequestBase
		{
			public long QuestId;
			public long RankingType;
			public long Order;

			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				packer.Add(QuestId);
				packer.Add(RankingType);
				// Order is packed third; changing this sequence changes which value lands in each
				// slot of the positional list.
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
			/// ランキング情報
			/// </summary>
			public class RankingInfo
			{
				public long Order;
				public long ClearCount;
				public long ClearTurn;
				public long ClearTime;
				public long UserId;
				public string UserName;
				public long UserLevel;
				public long MonsterId;
			}
			public long RankingSum;
			public List<RankingInfo> RankingInfoList = new  List<RankingInfo>();

			public override void SetPostMessageUnpack(System.Collections.Generic.Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				unpacker.Get<ResponseCode>(ref this.ResponseCode);
				// On a negative code RankingSum stays zero and RankingInfoList stays empty.
				if (this.ResponseCode < 0) {
					unpacker.Terminate();
					return;
				}
				unpacker.Get<long>(ref RankingSum);
				System.Collections.Generic.Dictionary<object, object> rankingInfoList = null;
				if(unpacker.Get<System.Collections.Generic.Dictionary<object, object>>(ref rankingInfoList)) {
					for (long info1Index = 0; info1Index < rankingInfoList.Count; info1Index++) {
						RankingInfo getInfo1 = new RankingInfo();
						// Each row is read as eight values, and UserName is the only string, in
						// sixth place. Reordering the Gets would pair them with values of the
						// wrong type.
						ResponseBase.PostMessageUnpacker info1Unpacker = new ResponseBase.PostMessageUnpacker(rankingInfoList[info1Index] as System.Collections.Generic.Dictionary<object, object>);
						info1Unpacker.Get<long>(ref getInfo1.Order );
						info1Unpacker.Get<long>(ref getInfo1.ClearCount );
						info1Unpacker.Get<long>(ref getInfo1.ClearTurn );
						info1Unpacker.Get<long>(ref getInfo1.ClearTime );
						info1Unpacker.Get<long>(ref getInfo1.UserId );
						info1Unpacker.Get<string>(ref getInfo1.UserName );
						info1Unpacker.Get<long>(ref getInfo1.UserLevel );
						info1Unpacker.Get<long>(ref getInfo1.MonsterId );
						// Rows are appended in index order 0 to Count-1, which is the order in
						// which they appear in RankingInfoList.
						RankingInfoList.Add(getInfo1);
					}
				}
				
				this.ExtraData(unpacker);

				unpacker.Terminate();
			}
		}
	}
}
