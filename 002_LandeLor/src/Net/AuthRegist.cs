/*
 * Registers a user at "/quiz/auth/regist" with Name, DeviceName and OsVersion. When the response
 * code is not negative, Invate and FriendSummonPrice are read, in that order, before ExtraData.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class AuthRegist : CommandBase <AuthRegist, AuthRegist.Request, AuthRegist.Response>
	{
		public AuthRegist()
		{
			SubUrl = "/quiz/auth/regist";
		}

		public class Request : RequestBase
		{
			/// <summary>
			/// The empty-string defaults mean any field left unset is packed as "".
			/// </summary>
			public string Name = string.Empty;
			public string DeviceName = string.Empty;
			public string OsVersion = string.Empty;

			public Request()
			{
			}

			public override List<object>
			GetPreMessagePack( string SubUrl )
			{
				PreMessagePacker	p = new PreMessagePacker( SubUrl );

				p.Add<string>( Name );
				p.Add<string>( DeviceName );
				p.Add<string>( OsVersion );

				return p.Get();
			}
		};

		public class Response : ResponseBase
		{
			public string		Invate;
			public long		FriendSummonPrice;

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

				// Invate must be read before FriendSummonPrice because reads are matched by call
				// order.
				p.Get<string>(ref Invate);
				p.Get<long>(ref FriendSummonPrice);

				ExtraData(p);
				p.Terminate();
			}
		}
	}
}
