/*
 * Runs the start command. The request packs versions, AuthId, OS, push token and ResetMarathon.
 * The reply yields session, user, first-time flow, version and page values, plus a trailing string
 * stored in LanbeTix.Platform.BlakeSalt. Success saves the AuthId and any push token, exports save
 * data and passes the command to NetGameSession.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class AuthStart : CommandBase <AuthStart, AuthStart.Request, AuthStart.Response>
	{
		public AuthStart()
		{
			SubUrl = "/quiz/auth/start";
		}

		/// <summary>
		/// AuthId is always copied, while PushToken is copied only when non-empty so an existing
		/// saved token is kept. Export follows both assignments, so whatever it writes includes
		/// them.
		/// </summary>
		public override void Success()
		{
			LanbeTix.Singleton<LandeLor.Game.clSaveData>
			.Instance.AuthId = request_.AuthId;
			if(request_.PushToken != string.Empty)
			{
				LanbeTix.Singleton<LandeLor.Game.clSaveData>
				.Instance.PushToken = request_.PushToken;
			}

			LanbeTix.Singleton<LandeLor.Game.clSaveData>.Instance.Export();

			LanbeTix.SingletonMonoBehaviour<NetGameSession>.Instance.SetResponse( this );
		}

		public class Request : RequestBase
		{
			public string AuthId;
			public int    Os;
			public int    ResetMarathon;
			/// <summary>
			/// Both versions default to 100 unless the caller sets them.
			/// </summary>
			public long   ApplicationVersion = 100L;
			public long   DataVersion = 100L;
			public string PushToken         = string.Empty;

			public Request()
			{
			}

			public override List<object>
			GetPreMessagePack( string SubUrl )
			{
				PreMessagePacker	p = new PreMessagePacker(SubUrl);

				// ResetMarathon is declared before the versions but packed last. The wire order is
				// set by these Add calls.
				p.Add<long>(ApplicationVersion);
				p.Add<long>(DataVersion);
				p.Add<string>(AuthId);
				p.Add<int>(Os);
				p.Add<string>(PushToken);
				p.Add<int>(ResetMarathon);

				return p.Get();
			}
		};

		public class Response : ResponseBase
		{
			public          string      SessionId;
			public          long        UserId;
			public          long        FirstTimeFlowState;
			public          long        DataVersion;
			public          long        AgreementVersion;
			public          long        InformationPageNumber;
			public          long        NewAppVersion;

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

				p.Get<string>(ref SessionId);
				p.Get<long>(ref UserId);
				p.Get<long>(ref FirstTimeFlowState);
				p.Get<long>(ref DataVersion);
				p.Get<long>(ref AgreementVersion);
				p.Get<long>(ref InformationPageNumber);
				p.Get<long>(ref NewAppVersion);

				// The final string is applied to BlakeSalt only after Terminate. A negative
				// response code returns earlier and leaves BlakeSalt unchanged.
				string		buf = string.Empty;
				p.Get<string>(ref buf);

				ExtraData(p);
				p.Terminate();

				LanbeTix.Platform.BlakeSalt = buf;

			}
		}
	}
}
