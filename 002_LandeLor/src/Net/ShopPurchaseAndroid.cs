/*
 * Posts an Android purchase, a response string and its signature, and reads back only a response
 * code. Parsing ends early on a negative code. Otherwise the unpacker goes to ExtraData before
 * Terminate.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class ShopPurchaseAndroid : CommandBase<ShopPurchaseAndroid, ShopPurchaseAndroid.Request, ShopPurchaseAndroid.Response>
	{
		public ShopPurchaseAndroid()
		{
			// Uses the same sub URL as ShopPurchaseIos; only the packed fields differ.
			SubUrl = "/quiz/shop/purchase";
		}

		public class Request : RequestBase
		{
			public string Response = string.Empty;
			public string Signature = string.Empty;
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
// this.Response names the string field declared above, not the nested Response class.
packer.Add(this.Response);
packer.Add(Signature);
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
