/*
 * Submits a serial code string and reads back only a response code. The request packs Code after
 * the sub URL. The response stops on a negative code and otherwise passes the unpacker to
 * ExtraData.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class SerialCodeInput : CommandBase<SerialCodeInput, SerialCodeInput.Request, SerialCodeInput.Response>
	{
		public SerialCodeInput()
		{
			SubUrl = "/quiz/serialcode/input";
		}

		public class Request : RequestBase
		{
			public string Code;
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
packer.Add(Code);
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
				// Terminate is called on both paths, so the early return still closes the
				// unpacker.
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
