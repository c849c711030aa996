/*
 * Builds the request and parses the reply for the "/quiz/auth/agreement" command. The request
 * packs Flag followed by the string from LanbeTix.Platform.Blake(). The reply carries only a
 * response code, plus whatever ExtraData reads when that code is not negative.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class AuthAgreement : CommandBase <AuthAgreement, AuthAgreement.Request, AuthAgreement.Response>
	{
		public AuthAgreement()
		{
			SubUrl = "/quiz/auth/agreement";
		}

		public class Request : RequestBase
		{
			public long Flag;

			public Request()
			{
			}

			public override List<object>
			GetPreMessagePack( string SubUrl )
			{
				PreMessagePacker	p = new PreMessagePacker(SubUrl);

				// The packed list keeps the order of these Add calls, so swapping them changes the
				// message layout.
				p.Add<long>(Flag);
				p.Add<string>(LanbeTix.Platform.Blake());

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
