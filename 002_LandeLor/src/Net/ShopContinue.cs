/*
 * Calls the shop continue endpoint with no parameters and records just the response code. A
 * negative code ends parsing at once. Any other code passes the unpacker to ExtraData before
 * Terminate.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class ShopContinue : CommandBase<ShopContinue, ShopContinue.Request, ShopContinue.Response>
	{
		public ShopContinue()
		{
			SubUrl = "/quiz/shop/continue";
		}

		public class Request : RequestBase
		{
			public Request()
			{
			}
			
			/// <summary>
			/// No values are added, so the request holds only what PreMessagePacker builds from
			/// SubUrl.
			/// </summary>
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
			return packer.Get();
			}
			
		}

		
		public class Response : ResponseBase
		{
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
				this.ExtraData(unpacker);
				unpacker.Terminate();
			}
		}
		
	}
}
