/*
 * Sends a receipt string to the shop deficient endpoint and reads back only a response code.
 * Parsing stops after a negative code. Otherwise the unpacker goes to ExtraData before it is
 * terminated.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class ShopDeficient : CommandBase<ShopDeficient, ShopDeficient.Request, ShopDeficient.Response>
	{
		public ShopDeficient()
		{
			SubUrl = "/quiz/shop/deficient";
		}

		public class Request : RequestBase
		{
			/// <summary>
			/// Starts as an empty string rather than null, so an unset Receipt is still packed as a
			/// string.
			/// </summary>
			public string Receipt = string.Empty;
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
packer.Add(Receipt);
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
