/*
 * Asks the shop to cancel the transaction named by TransactionId and reads back only a response
 * code. Parsing stops on a negative code. Otherwise the unpacker goes to ExtraData before
 * Terminate.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class ShopTrxcancel : CommandBase<ShopTrxcancel, ShopTrxcancel.Request, ShopTrxcancel.Response>
	{
		public ShopTrxcancel()
		{
			SubUrl = "/quiz/shop/trxcancel";
		}

		public class Request : RequestBase
		{
			/// <summary>
			/// Defaults to an empty string, so an unset id is still packed as a string, not null.
			/// </summary>
			public string TransactionId = string.Empty;
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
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
