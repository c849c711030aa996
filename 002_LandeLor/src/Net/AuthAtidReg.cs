/*
 * Posts Code and RedirectUri, in that order, to "/quiz/auth/atid_reg". The reply is read as a
 * response code, then ExtraData if the code is not negative.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class AuthAtidReg : CommandBase <AuthAtidReg, AuthAtidReg.Request, AuthAtidReg.Response>
	{
		public AuthAtidReg()
		{
			SubUrl = "/quiz/auth/atid_reg";
		}

		public class Request : RequestBase
		{
			/// <summary>
			/// Both fields start as empty strings, so an unset field is packed as "" rather than
			/// null unless a caller assigns null.
			/// </summary>
			public string Code = string.Empty;
			public string RedirectUri = string.Empty;

			public Request()
			{
			}

			public override List<object>
			GetPreMessagePack( string SubUrl )
			{
				PreMessagePacker	p = new PreMessagePacker(SubUrl);

				p.Add<string>(Code);
				p.Add<string>(RedirectUri);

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
