using System.Collections.Generic;

namespace LandeLor.Net
{
	/// <summary>
	/// Saves the player's tutorial progress on the server (the two bit sets that a migration
	/// hands back); the reply holds only the code and extra data.
	/// </summary>
	public class AuthTutorial : CommandBase <AuthTutorial, AuthTutorial.Request, AuthTutorial.Response>
	{
		public AuthTutorial()
		{
			SubUrl = "/quiz/auth/tutorial";
		}

		public class Request : RequestBase
		{
			public long TutorialBit;
			public long TutorialBit02;

			public Request()
			{
			}

			public override List<object>
			GetPreMessagePack( string SubUrl )
			{
				PreMessagePacker	p = new PreMessagePacker(SubUrl);

				p.Add<long>(TutorialBit);
				p.Add<long>(TutorialBit02);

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
