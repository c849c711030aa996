using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Konscious.Security.Cryptography;
using System.IO;
using LanbeTix;
using LanbeTix.Gfx;
using LanbeTix.Net;
using LandeLor.Game;
using LandeLor.Net;
using MiniMessagePack;
using UnityEngine;
using Xunit;
using static LandeLor.clQGuiBase;

namespace LandeLor.Tests
{
	public class NetworkTests
	{
		// The pop-ups show their labels: no message bank is loaded.
		public NetworkTests()
		{
			Singleton<MessageManager>.Create();
		}

		// As a login gives it: the session and user id that later signature lines carry.
		private static void LogIn(long userId, string sessionId)
		{
			AuthLogin login = new AuthLogin();
			login.response_.ResponseCode = ResponseCode.Ok;
			login.response_.UserId = userId;
			login.response_.SessionId = sessionId;
			Assert.True(SingletonMonoBehaviour<NetGameSession>.Instance.SetResponse(login));
		}

		private static string Blake16(byte[] data)
		{
			using (HMACBlake2B blake = new HMACBlake2B(128))
			{
				return Convert.ToHexString(blake.ComputeHash(data)).ToLowerInvariant();
			}
		}

		[Fact]
		public void CommandsGoOutSignedAndTheirRepliesAreRead()
		{
			global::GameServer.GameServer server = Play.Server();
			LogIn(42, "sess01");
			int before = server.Api.Requests.Count;

			ItemTop items = new ItemTop();
			items.Send();
			Assert.True(Play.Until(() => !items.IsRun()));
			StatusRename rename = new StatusRename();
			rename.request_.NewName = "Mia";
			rename.Send();
			Assert.True(Play.Until(() => !rename.IsRun()));

			Assert.Equal(0L, items.GetResponseCode());
			Assert.Equal(new[] { 12L, 4L, 30L }, items.response_.ItemInfoList.Select(i => i.ItemNum));
			Assert.Equal(new[] { 2L, 1L, 3L }, items.response_.ItemInfoList.Select(i => i.DispOrder));
			Assert.Equal(0L, rename.GetResponseCode());

			List<long> counts = new List<long>();
			foreach (KeyValuePair<string, byte[]> request in server.Api.Requests.Skip(before))
			{
				byte[] body = request.Value;
				int end = Array.IndexOf(body, (byte)'\n');
				string[] sign = Encoding.ASCII.GetString(body, 0, end - 1).Split(':');
				Assert.Equal(new[] { "//belrator", "42", "sess01" }, sign.Take(3));
				byte[] hashed = body.Skip(end + 1).Concat(Encoding.ASCII.GetBytes(sign[3])).ToArray();
				Assert.Equal(Blake16(hashed), sign[4]);
				counts.Add(long.Parse(sign[3]));
			}
			Assert.Equal(new[] { "/quiz/item/top", "/quiz/status/rename" }, server.Api.Requests.Skip(before).Select(r => r.Key));
			Assert.Equal(counts[0] + 1, counts[1]);
		}

		private static NetGameSession Session
		{
			get { return SingletonMonoBehaviour<NetGameSession>.Instance; }
		}

		// The session's error pop-up once it is up (1: OK, 2: yes/no), with its text.
		private static string PopUpShows(int kind)
		{
			clQGuiBase popup = null;
			Assert.True(Play.Until(() => (popup = Play.Field<clQGuiBase>(Session, "PopWinBtn" + kind + "_")) != null
				&& Play.Field<emPhase>(popup, "m_phase") == emPhase.ON_00));
			return ((TextView)Play.Field<Layout>(popup, "layout").FindViewByExId("root_pop0" + kind + "_poptxt_00")).Text;
		}

		// A tap on the pop-up (OK and yes at the right, no at the left), the pop-up centred at (270, 480).
		private static void Tap(float x)
		{
			Play.Touch(TouchPhase.Began, x, 600);
			Play.Touch(TouchPhase.Ended, x, 600);
		}

		private static byte[] CodeOnly(ResponseCode code)
		{
			Dictionary<object, object> reply = new Dictionary<object, object>();
			reply[0L] = (long)code;
			return new MiniMessagePacker().Pack(reply);
		}

		[Fact]
		public void NegativeCodesAreJudgedByTheirClass()
		{
			global::GameServer.GameServer server = Play.Server();
			LogIn(42, "sess02");
			BelratorGlobal global = Singleton<BelratorGlobal>.Instance;

			// Shown: an OK pop-up, then the command ends with its code.
			server.Api.AnswerNext("/quiz/status/rename", CodeOnly(ResponseCode.ERROR_AUTH_NGWORD));
			StatusRename rename = new StatusRename();
			rename.Send();
			Assert.Equal("SV_RESP_CODE_-80000", PopUpShows(1));
			Tap(270);
			Assert.True(Play.Until(() => !rename.IsRun()));
			Assert.NotSame(rename, global.LastNetErrProto);

			// Passed through: no pop-up, released as if it went well.
			server.Api.AnswerNext("/quiz/item/top", CodeOnly(ResponseCode.ERROR_NOT_FIRST_LOGIN));
			ItemTop through = new ItemTop();
			through.Send();
			Assert.True(Play.Until(() => !through.IsRun()));
			Assert.Equal((long)ResponseCode.ERROR_NOT_FIRST_LOGIN, through.GetResponseCode());
			// So is the code of a reply that keeps a code field of its own.
			server.Api.AnswerNext("/quiz/monster/enhance_top", CodeOnly(ResponseCode.ERROR_NOT_FIRST_LOGIN));
			MonsterEnhanceTop box = new MonsterEnhanceTop();
			box.Send();
			Assert.True(Play.Until(() => !box.IsRun()));
			Assert.Equal((long)ResponseCode.ERROR_NOT_FIRST_LOGIN, box.GetResponseCode());

			// Fatal: the pop-up, then the error scene.
			server.Api.AnswerNext("/quiz/item/top", CodeOnly(ResponseCode.ERROR_SESSION_TIMEOUT));
			ItemTop fatal = new ItemTop();
			fatal.Send();
			PopUpShows(1);
			Tap(270);
			Assert.True(Play.Until(() => !fatal.IsRun()));
			Assert.Same(fatal, global.LastNetErrProto);

			// Maintenance: yes or no; no leads to the error scene.
			server.Api.AnswerNext("/quiz/item/top", CodeOnly(ResponseCode.ERROR_SERVER_MAINTENANCE));
			ItemTop maintenance = new ItemTop();
			maintenance.Send();
			Assert.Equal("SV_RESP_CODE_-10010", PopUpShows(2));
			Tap(150);
			Assert.True(Play.Until(() => global.LastNetErrProto == maintenance));

			// A reply that cannot be read is fatal.
			server.Api.AnswerNext("/quiz/item/top", new byte[] { 0xc1, 0x00 });
			ItemTop unreadable = new ItemTop();
			unreadable.Send();
			Assert.Equal("NET_ERR_RESPONSE_NULL", PopUpShows(1));
			Tap(270);
			Assert.True(Play.Until(() => global.LastNetErrProto == unreadable));

			// So is a request that cannot reach the server.
			UrlRequestManager.Instance.Emulation = true;
			ItemTop offline = new ItemTop();
			offline.Send();
			Assert.Equal("NET_ERR_0001", PopUpShows(1));
			UrlRequestManager.Instance.Emulation = false;
			Tap(270);
			Assert.True(Play.Until(() => global.LastNetErrProto == offline));
		}

		[Fact]
		public void AnAppUpdateOpensTheStoreAndQuits()
		{
			global::GameServer.GameServer server = Play.Server();
			LogIn(42, "sess03");
			server.Api.AnswerNext("/quiz/item/top", CodeOnly(ResponseCode.ERROR_APP_VERSION));
			ItemTop items = new ItemTop();
			items.Send();
			Assert.Equal("SV_RESP_CODE_-10001", PopUpShows(1));
			StringWriter output = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetOut(output);
			try
			{
				Tap(270);
				Assert.True(Play.Until(() => output.ToString().Contains("OpenURL")));
			}
			finally
			{
				Console.SetOut(stdout);
				// The app would end here, and the session with it.
				UnityEngine.Object.Destroy(Session.gameObject);
				Engine.Frame();
			}
		}
	}
}
