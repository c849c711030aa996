/*
 * Fetches one page of past endless dungeon ranking results. The request sends PageNo after the
 * sub-URL. The reply gives PageSum followed by a list of past results, and each result holds a
 * name, a banner ID, an end day, a rank order and a clear count.
 */
using System.Collections.Generic;
using System.Linq;

namespace LandeLor.Net
{
	public class EventEndlessDungeonRankPast : CommandBase<EventEndlessDungeonRankPast, EventEndlessDungeonRankPast.Request, EventEndlessDungeonRankPast.Response>
	{
		public EventEndlessDungeonRankPast()
		{
			SubUrl = "/quiz/event/inf_dngn_rank_past";
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		public class Request : RequestBase
		{
			public long PageNo;

			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				packer.Add(PageNo);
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
			public class RankingResult
			{
				public string Name;
				public long BannerId;
				public long EndDay;
				public long Order;
				public long ClearCount;
			}
			public long PageSum;
			public List<RankingResult> RankingResultList = new  List<RankingResult>();

			public override void SetPostMessageUnpack(System.Collections.Generic.Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				unpacker.Get<ResponseCode>(ref this.ResponseCode);
				// On failure PageSum stays zero and RankingResultList stays empty, since nothing
				// after the code is read.
				if (this.ResponseCode < 0) {
					unpacker.Terminate();
					return;
				}
				unpacker.Get<long>(ref PageSum);
				System.Collections.Generic.Dictionary<object, object> rankingResultList = null;
				if(unpacker.Get<System.Collections.Generic.Dictionary<object, object>>(ref rankingResultList)) {
					// Entries are taken by long index from 0 up to Count-1, so the list keeps the
					// server's index order; a missing index makes the lookup throw.
					for (long info1Index = 0; info1Index < rankingResultList.Count; info1Index++) {
						RankingResult getInfo1 = new RankingResult();
						ResponseBase.PostMessageUnpacker info1Unpacker = new ResponseBase.PostMessageUnpacker(rankingResultList[info1Index] as System.Collections.Generic.Dictionary<object, object>);
						info1Unpacker.Get<string>(ref getInfo1.Name );
						info1Unpacker.Get<long>(ref getInfo1.BannerId );
						info1Unpacker.Get<long>(ref getInfo1.EndDay );
						info1Unpacker.Get<long>(ref getInfo1.Order );
						info1Unpacker.Get<long>(ref getInfo1.ClearCount );
						RankingResultList.Add(getInfo1);
					}
				}
				
				this.ExtraData(unpacker);

				unpacker.Terminate();
			}
		}
	}
}
