/*
 * Sends a NewName string to the status rename endpoint and reads back only the response code. A
 * negative code ends parsing at once. Any other code passes the unpacker to ExtraData before
 * Terminate.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class StatusRename : CommandBase<StatusRename, StatusRename.Request, StatusRename.Response>
	{
		public StatusRename()
		{
			SubUrl = "/quiz/status/rename";
		}

		public class Request : RequestBase
		{
			/// <summary>
			/// NewName is null until a caller assigns it, and it is the only value packed after the
			/// sub URL.
			/// </summary>
			public string NewName;
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
packer.Add(NewName);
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
