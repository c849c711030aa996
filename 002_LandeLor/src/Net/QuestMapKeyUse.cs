/*
 * Sends a QuestId to "/quiz/quest/key_use" and reads back KeyRemainTime. Both the value and
 * ExtraData are read only when the response code is not negative.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class QuestMapKeyUse : CommandBase <QuestMapKeyUse, QuestMapKeyUse.Request, QuestMapKeyUse.Response>
	{
		public QuestMapKeyUse()
		{
			SubUrl = "/quiz/quest/key_use";
		}

		public class Request : RequestBase
		{
			public long QuestId;

			public Request()
			{
			}

			public override List<object>
			GetPreMessagePack( string SubUrl )
			{
				PreMessagePacker	p = new PreMessagePacker(SubUrl);
				p.Add<long>(QuestId);

				return p.Get();
			}
		};

		public class Response : ResponseBase
		{
			/// <summary>
			/// Stays at its default of 0 when the response code is negative, because the read is
			/// skipped.
			/// </summary>
			public	long		KeyRemainTime;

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

				// This is the only payload value, and it is read before ExtraData.
				p.Get<long>(ref KeyRemainTime);

				ExtraData(p);
				p.Terminate();
			}
		}
	}
}
