/*
 * Calls the shop recovery endpoint with no parameters and reads back the response code. On a
 * negative code the unpacker is terminated at once. Otherwise ExtraData runs first.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class ShopRecovery : CommandBase<ShopRecovery, ShopRecovery.Request, ShopRecovery.Response>
	{
		public ShopRecovery()
		{
			SubUrl = "/quiz/shop/recovery";
		}

		public class Request : RequestBase
		{
			public Request()
			{
			}
			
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
				// A negative code skips ExtraData, so anything after the code in an error reply is
				// not read.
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
