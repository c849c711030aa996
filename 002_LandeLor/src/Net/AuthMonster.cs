/*
 * Sends a single Index to "/quiz/auth/monster". The reply is read as the selected monster id and a
 * list of monster ids. The list arrives as a dictionary, which is copied into MonsterIdList before
 * ExtraData.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class AuthMonster : CommandBase <AuthMonster, AuthMonster.Request, AuthMonster.Response>
	{
		public AuthMonster()
		{
			SubUrl = "/quiz/auth/monster";
		}

		public class Request : RequestBase
		{
			public long Index;

			public Request()
			{
			}

			public override List<object>
			GetPreMessagePack( string SubUrl )
			{
				PreMessagePacker	p = new PreMessagePacker(SubUrl);

				p.Add<long>(Index);

				return p.Get();
			}
		};

		public class Response : ResponseBase
		{
			public long		SelectMonsterId;
			/// <summary>
			/// Starts empty, so it stays empty when the reply has no list or the response code is
			/// negative.
			/// </summary>
			public List<long>	MonsterIdList = new List<long>();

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

				p.Get<long>(ref SelectMonsterId);
				Dictionary< object, object > monsterIdList = null;

				// The list is a dictionary keyed by position. Keys 0 to Count-1 are looked up as
				// long values and each value is cast to long. For example, three entries fill
				// MonsterIdList from keys 0, 1 and 2, in that order.
				if (p.Get<Dictionary< object, object >>(ref monsterIdList))
				{
					for (long idx = 0; idx < monsterIdList.Count; ++idx)
						MonsterIdList.Add((long)monsterIdList[idx]);
				}

				ExtraData(p);
				p.Terminate();
			}
		}
	}
}
