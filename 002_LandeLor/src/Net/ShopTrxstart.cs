/*
 * Starts a shop transaction for the ItemId string and reads back a TransactionId. The response
 * code comes first. On a negative code parsing stops; otherwise TransactionId is read and the
 * unpacker goes to ExtraData.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class ShopTrxstart : CommandBase<ShopTrxstart, ShopTrxstart.Request, ShopTrxstart.Response>
	{
		public ShopTrxstart()
		{
			SubUrl = "/quiz/shop/trxstart";
		}

		public class Request : RequestBase
		{
			public string ItemId = string.Empty;
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
packer.Add(ItemId);
			return packer.Get();
			}
			
		}

		
		public class Response : ResponseBase
		{
			public string TransactionId;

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
				// TransactionId has no default, so it stays null when the code is negative.
				unpacker.Get (ref this.TransactionId);
				this.ExtraData(unpacker);
				unpacker.Terminate();
			}
		}
		
	}
}
