/*
 * Posts an iOS purchase, a receipt and a transaction id, to the same purchase sub URL as the
 * Android command and reads back a response code. A negative code ends parsing. Otherwise
 * ExtraData gets the unpacker.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class ShopPurchaseIos : CommandBase<ShopPurchaseIos, ShopPurchaseIos.Request, ShopPurchaseIos.Response>
	{
		public ShopPurchaseIos()
		{
			SubUrl = "/quiz/shop/purchase";
		}

		public class Request : RequestBase
		{
			public string Receipt = string.Empty;
			public string TransactionId = string.Empty;
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
// Receipt is packed before TransactionId; both start as empty strings, not null.
packer.Add(Receipt);
packer.Add(TransactionId);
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
