/*
 * Asks for past ranking results for one event kind and parses the reply into RankingResult
 * records. The request packs eventKind after the sub URL. The response reads the code and returns
 * on a negative value. Otherwise it fills RankingResultList from an index-keyed map, then hands
 * the unpacker to ExtraData.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class PastRankShow : CommandBase<PastRankShow, PastRankShow.Request, PastRankShow.Response>
	{
		public PastRankShow()
		{
			SubUrl = "/quiz/past_rank/show";
		}

		public class Request : RequestBase
		{
			public long eventKind;
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
packer.Add(eventKind);
			return packer.Get();
			}
			
		}

		
		public class Response : ResponseBase
		{
			public List<LandeLor.Net.PastRankShow.Response.RankingResult> RankingResultList = new List<LandeLor.Net.PastRankShow.Response.RankingResult>();

			public Response()
			{
			}
			
			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				LandeLor.Net.ResponseBase.PostMessageUnpacker unpacker = new LandeLor.Net.ResponseBase.PostMessageUnpacker (objs);
				unpacker.Get (ref this.ResponseCode);
				if (this.ResponseCode < 0) {
					unpacker.Terminate();
					return;
				}
				Dictionary<object, object> __RankingResultList = null;
				if (unpacker.Get(ref __RankingResultList))
				{
					// Entries are looked up by boxed long index from 0 to Count-1, so the map must
					// use those keys; an empty map leaves the list empty.
					for (long i  = 0; i < __RankingResultList.Count; i++)
					{
						LandeLor.Net.PastRankShow.Response.RankingResult element = new LandeLor.Net.PastRankShow.Response.RankingResult();
						LandeLor.Net.ResponseBase.PostMessageUnpacker	second  = new LandeLor.Net.ResponseBase.PostMessageUnpacker (__RankingResultList[i] as Dictionary<object, object>);
						// Each Get fills the next field in turn, so Name, BannerId, EndDay, Order
						// and Point must be read in this order.
						second.Get (ref element.Name);
						second.Get (ref element.BannerId);
						second.Get (ref element.EndDay);
						second.Get (ref element.Order);
						second.Get (ref element.Point);
						this.RankingResultList.Add(element);
					}
			    }
				this.ExtraData(unpacker);
				unpacker.Terminate();
			}
			
			/// <summary>
			/// One row of the ranking reply; SetPostMessageUnpack fills its fields.
			/// </summary>
			public class RankingResult
			{
				public string Name;
				public long BannerId;
				public long EndDay;
				public long Order;
				public long Point;
			}
		}
		
	}
}
