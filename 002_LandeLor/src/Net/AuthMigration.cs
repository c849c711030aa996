/*
 * Performs account migration at "/quiz/auth/migration" by sending Code and RedirectUri. On a
 * non-negative response code it reads two tutorial values and Invate before ExtraData.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class AuthMigration : CommandBase <AuthMigration, AuthMigration.Request, AuthMigration.Response>
	{
		public AuthMigration()
		{
			SubUrl = "/quiz/auth/migration";
		}

		public class Request : RequestBase
		{
			/// <summary>
			/// Empty-string defaults mean an unset field is still packed as a string.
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
			public string	Invate;
			public long TutorialBit;
			public long TutorialBit02;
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

				// The read order (both tutorial values, then Invate) differs from the declaration
				// order. It is the order of these calls that must match the reply.
				p.Get<long>(ref TutorialBit);
				p.Get<long>(ref TutorialBit02);
				p.Get<string>(ref Invate);


				ExtraData(p);
				p.Terminate();
			}
		}
	}
}
