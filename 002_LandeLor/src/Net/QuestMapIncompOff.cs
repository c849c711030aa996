/*
 * Sends an empty request to "/quiz/quest/incompoff". The reply is read as a response code and
 * then, if that code is not negative, ExtraData.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class QuestMapIncompOff : CommandBase <QuestMapIncompOff, QuestMapIncompOff.Request, QuestMapIncompOff.Response>
	{
		public QuestMapIncompOff()
		{
			SubUrl = "/quiz/quest/incompoff";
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

				// No values are added, so the packed list holds only what PreMessagePacker builds
				// from SubUrl.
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
