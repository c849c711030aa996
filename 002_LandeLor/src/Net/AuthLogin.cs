/*
 * Runs the login command. The request packs app and data versions, AuthId, OS, push token, device
 * name and OS version. The reply yields session and account values and a trailing string that is
 * stored in LanbeTix.Platform.BlakeSalt. Success then persists the push token and save data and
 * passes the finished command to NetGameSession.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class AuthLogin : CommandBase <AuthLogin, AuthLogin.Request, AuthLogin.Response>
	{
		public AuthLogin()
		{
			SubUrl = "/quiz/auth/login";
		}

		/// <summary>
		/// The push token is copied only when non-empty, so a login without a token keeps the one
		/// already saved. Export is called either way before the session receives the command.
		/// </summary>
		public override void Success()
		{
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
			/// <summary>
			/// Both versions default to 100 unless the caller overwrites them.
			/// </summary>
			public long   AplicationVersion = 100L;
			public long   DataVersion       = 100L;
			public string PushToken         = string.Empty;
			public string DeviceName        = string.Empty;
			public string OsVersion         = string.Empty;

			public Request()
			{
			}

			public override List<object>
			GetPreMessagePack( string SubUrl )
			{
				PreMessagePacker	p = new PreMessagePacker(SubUrl);

				// The packed order comes from these calls, not from the field declarations: both
				// versions go first, then AuthId, Os and the three strings.
				p.Add<long>(AplicationVersion);
				p.Add<long>(DataVersion);
				p.Add<string>(AuthId);
				p.Add<int>(Os);
				p.Add<string>(PushToken);
				p.Add<string>(DeviceName);
				p.Add<string>(OsVersion);
				
				return p.Get();
			}
		};

		public class Response : ResponseBase
		{
			public          string      SessionId;
			public          long        UserId;
			public          long        DataVersion;
			public          long        AgreementVersion;
			public          long        InformationPageNumber;
			public          long        GachaPendingFlag;
			public          long        FriendSummonPrice;
			public          long        QuestResetFlag;
			public          long        QuestResumeFlag;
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

				// Each Get takes no key, so values are matched by the order of these calls. Adding
				// or moving one read changes which reply value every later field receives.
				p.Get<string>(ref SessionId);
				p.Get<long>(ref UserId);
				p.Get<long>(ref DataVersion);
				p.Get<long>(ref AgreementVersion);
				p.Get<long>(ref InformationPageNumber);
				p.Get<long>(ref GachaPendingFlag);
				p.Get<long>(ref FriendSummonPrice);
				p.Get<long>(ref QuestResetFlag);
				p.Get<long>(ref QuestResumeFlag);
				p.Get<long>(ref NewAppVersion);

				// The final string stays in a local until after Terminate. A negative response
				// code returns earlier, so in that case BlakeSalt is never assigned.
				string		buf = string.Empty;
				p.Get<string>(ref buf);

				ExtraData(p);
				p.Terminate();

				LanbeTix.Platform.BlakeSalt = buf;

			}
			public class LoginBonus
			{
				public long BonusId;
				public long ItemId;
				public long Count;
			}
		}
	}
}
