using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Konscious.Security.Cryptography;
using LanbeTix;
using LandeLor.Net;
using Xunit;

namespace LandeLor.Tests
{
	public class NetworkTests
	{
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
	}
}
