/*
 * Sends a Comment string to the status edit endpoint and reads back only the response code. The
 * request packs Comment after the sub URL. The response stops on a negative code and otherwise
 * passes the unpacker to ExtraData.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class StatusEdit : CommandBase<StatusEdit, StatusEdit.Request, StatusEdit.Response>
	{
		public StatusEdit()
		{
			SubUrl = "/quiz/status/edit";
		}

		public class Request : RequestBase
		{
			/// <summary>
			/// Unlike the shop request strings, Comment has no default and is null until a caller
			/// assigns it.
			/// </summary>
			public string Comment;
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string subUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(subUrl);
				packer.Add(Comment);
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
