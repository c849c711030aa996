/*
 * Sends GetId and LastId to the present box get endpoint and parses the reply into PresentInfo
 * entries plus two counters. Parsing reads the response code first and returns early on a negative
 * value. Otherwise it fills PresentInfoList, reads PresentNum and then Result, and hands the
 * unpacker to ExtraData.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class PresentBoxGet : CommandBase<PresentBoxGet, PresentBoxGet.Request, PresentBoxGet.Response>
	{
		public PresentBoxGet()
		{
			SubUrl = "/quiz/present_box/get";
		}

		public class Request : RequestBase
		{
			public long GetId;
			public long LastId;
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
// Add is called in sequence without keys, so GetId goes before LastId in the packed request.
packer.Add(GetId);
packer.Add(LastId);
			return packer.Get();
			}
			
		}

		
		public class Response : ResponseBase
		{
			public List<LandeLor.Net.PresentInfo> PresentInfoList = new List<LandeLor.Net.PresentInfo>();
			public long PresentNum;
			public long Result;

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
				Dictionary<object, object> __PresentInfoList = null;
				if (unpacker.Get(ref __PresentInfoList))
				{
					for (long i  = 0; i < __PresentInfoList.Count; i++)
					{
						LandeLor.Net.PresentInfo element = new LandeLor.Net.PresentInfo();
						LandeLor.Net.ResponseBase.PostMessageUnpacker	second  = new LandeLor.Net.ResponseBase.PostMessageUnpacker (__PresentInfoList[i] as Dictionary<object, object>);
						second.Get (ref element.PresentId);
						second.Get (ref element.PresentKind);
						second.Get (ref element.ItemId);
						second.Get (ref element.ItemNum);
						second.Get (ref element.Text);
						second.Get (ref element.RemainingTime);
						this.PresentInfoList.Add(element);
					}
			    }
				// PresentNum and Result come after the whole list, so they are read only once
				// every entry is done; on a negative code both stay 0.
				unpacker.Get (ref this.PresentNum);
				unpacker.Get (ref this.Result);
				this.ExtraData(unpacker);
				unpacker.Terminate();
			}
		}
		
	}
}
