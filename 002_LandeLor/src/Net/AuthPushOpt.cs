/*
 * Sends one Flag value to "/quiz/auth/push_opt". The reply reads only a response code and, if that
 * code is not negative, ExtraData.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class AuthPushOpt : CommandBase <AuthPushOpt, AuthPushOpt.Request, AuthPushOpt.Response>
	{
		public AuthPushOpt()
		{
			SubUrl = "/quiz/auth/push_opt";
		}

		public class Request : RequestBase
		{
			/// <summary>
			/// Packed as a long, and it is the only value this request adds after the SubUrl.
			/// </summary>
			public long Flag;

			public Request()
			{
			}

			public override List<object>
			GetPreMessagePack( string SubUrl )
			{
				PreMessagePacker	p = new PreMessagePacker(SubUrl);

				p.Add<long>(Flag);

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
