/*
 * Each My Menu command is sent through a session set up from a hand-filled AuthLogin reply, then
 * checked against what the server answered and what it received. Answered sends a command and
 * waits until it has finished with an Ok code. LastRequest decodes the payload of the server's
 * newest request, so its field order can be checked. The final assertion ties all fifteen sends to
 * the server's request log, in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanbeTix;
using LandeLor.Net;
using MiniMessagePack;
using Xunit;

namespace LandeLor.Tests
{
	/// <summary>The commands only My Menu's scripts send, each answered through the session behind the check.</summary>
	public class MyMenuCommandTests
	{
		private static T Answered<T>(T command) where T : NetBase
		{
			// This finds the public parameterless Send on the command's runtime type. If there is
			// none, GetMethod returns null and the Invoke call throws.
			command.GetType().GetMethod("Send", Type.EmptyTypes).Invoke(command, null);
			Assert.True(Play.Until(() => !command.IsRun()));
			// The command is returned unchanged, so the caller can read its response_ after this
			// check passes.
			Assert.Equal(ResponseCode.Ok, command.GetResponseCode());
			return command;
		}

		// What the last request carried after its path, as the server read it.
		internal static List<object> LastRequest(global::GameServer.GameServer server)
		{
			// The body holds the path, a newline, then a MessagePack payload.
			byte[] body = server.Api.Requests.Last().Value;
			// If there is no newline, IndexOf gives -1. Then end + 1 is 0, and the whole body is
			// unpacked.
			int end = Array.IndexOf(body, (byte)'\n');
			// The payload's first element is dropped, so element 0 is the first request field.
			// Worked example: the follow list sent with GetDir 1 and BaseFollowId 300 yields 1,
			// 300 at the front.
			return ((List<object>)new MiniMessagePacker().Unpack(body.Skip(end + 1).ToArray())).Skip(1).ToList();
		}

		[Fact]
		public void MyMenusCommandsAreAnsweredThroughTheSession()
		{
			Singleton<MessageManager>.Create();
			global::GameServer.GameServer server = Play.Server();
			AuthLogin login = new AuthLogin();
			login.response_.ResponseCode = ResponseCode.Ok;
			login.response_.UserId = 42;
			login.response_.SessionId = "sess10";
			// SetResponse must accept this reply. The sends after it go out with user id 42 and
			// session "sess10".
			Assert.True(SingletonMonoBehaviour<NetGameSession>.Instance.SetResponse(login));

			FriendMenu menu = Answered(new FriendMenu());
			Assert.Equal(new[] { 2L, 50L, 2L, 50L }, new[] { menu.response_.FollowNum, menu.response_.FollowMax, menu.response_.FollowerNum, menu.response_.FollowerMax });
			FriendStatus status = new FriendStatus();
			status.request_.UserId = 51;
			Assert.Equal("Ren", Answered(status).response_.Name);
			Assert.Equal(51L, LastRequest(server)[0]);

			FriendFindInviteCode byCode = new FriendFindInviteCode();
			byCode.request_.InviteCode = "LDL5151";
			Assert.NotEmpty(Answered(byCode).response_.UserInfoList);
			Assert.Equal("LDL5151", LastRequest(server)[0]);
			FriendFindUserName byName = new FriendFindUserName();
			byName.request_.UserName = "Ren";
			Assert.NotEmpty(Answered(byName).response_.UserInfoList);
			Assert.NotEmpty(Answered(new FriendFindRecommend()).response_.UserInfoList);

			// The lists page from a follow id in a direction.
			FriendFollowList follows = new FriendFollowList();
			follows.request_.GetDir = 1;
			follows.request_.BaseFollowId = 300;
			Assert.Equal(new[] { 301L, 302L }, Answered(follows).response_.FollowUserInfoLst.Select(f => f.FollowId));
			// The direction comes first and the base id second. The reply pages on from 300 to 301
			// and 302.
			Assert.Equal(new object[] { 1L, 300L }, LastRequest(server).Take(2));
			FriendFollowerList followers = new FriendFollowerList();
			followers.request_.GetDir = 2;
			followers.request_.BaseFollowerId = 403;
			Assert.Equal(new[] { 401L, 402L }, Answered(followers).response_.FollowerUserInfoLst.Select(f => f.FollowerId));
			Assert.Equal(new object[] { 2L, 403L }, LastRequest(server).Take(2));

			AchievementTop achievements = Answered(new AchievementTop());
			Assert.Equal(4, achievements.response_.AchievementInfoList.Count);
			Assert.Equal(12L, achievements.response_.HaveMonstNum);
			SerialCodeInput serial = new SerialCodeInput();
			serial.request_.Code = "SERIAL01";
			Answered(serial);
			Assert.Equal("SERIAL01", LastRequest(server)[0]);
			InviteInput invite = new InviteInput();
			invite.request_.Code = "LDL5151";
			Answered(invite);
			Answered(new CampaignReview());
			AuthMonster starter = new AuthMonster();
			starter.request_.Index = 0;
			Assert.Equal(new[] { 10001L, 10002L, 10003L }, Answered(starter).response_.MonsterIdList);
			Answered(new AuthAtidItem());
			InformationMymenu info = Answered(new InformationMymenu());
			Assert.Equal(new[] { 4L, 1L }, new[] { info.response_.MessageNum, info.response_.InformationPageNumber });
			Answered(new AdmincmdCheat());

			// This test makes fifteen Answered calls. The last fifteen logged paths matching them
			// in order shows that each call sent exactly one request.
			Assert.Equal(new[] { "/quiz/friend/menu", "/quiz/friend/status", "/quiz/friend/find_invitecode", "/quiz/friend/find_username", "/quiz/friend/find_recommendation",
				"/quiz/friend/follow_list", "/quiz/friend/follower_list", "/quiz/achievement/top", "/quiz/serialcode/input", "/quiz/invite/input", "/quiz/campaign/review",
				"/quiz/auth/monster", "/quiz/auth/atid_item", "/quiz/information/my_menu", "/quiz/admincmd/cheat" }, server.Api.Requests.Skip(server.Api.Requests.Count - 15).Select(r => r.Key));
		}
	}
}
