/*
 * Sends an empty "/quiz/auth/atid_item" request and reads back only a response code and ExtraData.
 * Everything the request carries comes from the SubUrl given to PreMessagePacker.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class AuthAtidItem : CommandBase <AuthAtidItem, AuthAtidItem.Request, AuthAtidItem.Response>
	{
		public AuthAtidItem()
		{
			SubUrl = "/quiz/auth/atid_item";
		}

		public class Request : RequestBase
		{
			public Request()
			{
			}

			public override List<object>
			GetPreMessagePack( string SubUrl )
			{
				PreMessagePacker	p = new PreMessagePacker(SubUrl);

				return p.Get();
			}
		};

		public class Response : ResponseBase
		{
			public Response()
			{
			}

			public override void
			SetPostMessageUnpack(Dictionary< object, object > objs)
			{
				PostMessageUnpacker		p = new PostMessageUnpacker(objs);

				p.Get<ResponseCode>(ref ResponseCode);
				// A negative code skips ExtraData, but Terminate is still called on both paths.
				if(ResponseCode < 0L)
				{
					p.Terminate();
					return;
				}

				ExtraData(p);
				p.Terminate();
			}
		}
	}
}
