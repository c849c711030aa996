using System.Collections.Generic;
using System.Linq;
using Android;
using LanbeTix.Gfx;
using LanbeTix;
using LandeLor.Game;
using LandeLor.Net;
using UnityEngine;
using Xunit;
using static LandeLor.clQGuiBase;

namespace LandeLor.Tests
{
	/// <summary>My Menu behind the licence check: the board, the profile and the options.</summary>
	public class MyMenuTests
	{
		// A returning player logged in behind the check presses My Menu on the main menu.
		internal static MyMenuScene OpenMyMenu(GameRun run)
		{
			GameRun.SaveReturningPlayer();
			run.StartBehindTheCheck();
			TitleScene2 title = run.UntilTitle();
			Assert.True(Play.Until(() => Play.Field<object>(title, "phase_").ToString() == "FCP_TITLE_ACTIVE_WAIT", 900));
			// The data the title loads once the player starts (once a run): tables, downloaded banks, Lua scripts.
			Singleton<BelratorGlobal>.Instance.LoadDataAfterLogin();
			Singleton<DlMessageManager>.Instance.LoadMessageData();
			Assert.True(Play.Until(() => Singleton<BelratorGlobal>.Instance.IsReadyLuaScript() & !Singleton<DlMessageManager>.Instance.IsLoadingAssetBundleData(), 30000));
			title.GetCommonFunction("MenuButtonCallback").Call(4);
			Assert.True(run.UntilScene("MyMenuScene", 600));
			MyMenuScene menu = (MyMenuScene)run.Scene;
			GameRun.UntilOn(() => GameRun.Panel(menu, "m_gui"));
			return menu;
		}

		// The board's buttons: 0 profile, 1 friends, 2 messages, 3 trophies, 4 information, 5 serial
		// code, 6 options, 7 support, 8 forum.
		internal static void Press(MyMenuScene menu, int button)
		{
			GameRun.TapButton(Play.Field<System.Collections.Generic.List<clQGuiButton>>(GameRun.Panel(menu, "m_gui"), "m_buttons")[button]);
		}

		internal static T Local<T>(MyMenuScene menu) where T : LocalSceneBase
		{
			T scene = null;
			Assert.True(Play.Until(() => (scene = menu.GetLocalSceneList().Current as T) != null, 600));
			return scene;
		}

		private static WebViewObject WebView()
		{
			return Play.Field<WebViewObject>(GameManager.Instance, "m_webView");
		}

		[Fact]
		public void MyMenuOpensWithTheMessageCountAndItsButtonsReachTheirScreens()
		{
			using (GameRun run = new GameRun())
			{
				MyMenuScene menu = OpenMyMenu(run);
				QuestMap map = Play.Field<QuestMap>(menu, "m_proto");
				Assert.Equal("/quiz/quest/map", run.Commands.Last());
				Assert.True(map.response_.MessageNum > 0);
				Assert.Equal(map.response_.MessageNum, Singleton<BelratorGlobal>.Instance.m_new_official_mes_num);
				Assert.Equal(map.response_.InformationPageNumber, Singleton<BelratorGlobal>.Instance.m_login_info_page_no);
				// The count shows on the bottom menu's My Menu button.
				clQGuiBase badge = Play.Field<clQGuiBase>(Play.Field<List<clQGuiMenuButton>>(Singleton<BelratorGlobal>.Instance.MainMenu, "m_menu_button_list")[4], "of_num");
				ImageView digit = (ImageView)Play.Field<Layout>(badge, "layout").FindViewByExId("sw_num_num_1");
				Assert.True(digit.enabled);
				Assert.Equal("main_num_" + map.response_.MessageNum.ToString("D2"), digit.UVData.name);

				// Support is a local scene over the board, which goes out.
				Press(menu, 7);
				Local<SupportScene>(menu);
				Assert.True(Play.Until(() => GameRun.Panel(menu, "m_gui").IsOff()));
				menu.ReleaseLocalScene();
				GameRun.UntilOn(() => GameRun.Panel(menu, "m_gui"));

				// The forum button: the player's own forum page in the web view, under the caption.
				Press(menu, 8);
				Local<UserForumScene>(menu);
				Assert.EndsWith("'s forum", GameRun.Shows(() => Singleton<BelratorGlobal>.Instance.Caption, "sw_midasi_midasil"));
				Assert.Equal(AppEnvAlt.ForumBaseUrl + Singleton<BelratorGlobal>.Instance.PlayerInfo.m_user_id + ".html", Play.Field<WWW>(WebView(), "m_page").url);
				menu.ReleaseLocalScene();
				GameRun.UntilOn(() => GameRun.Panel(menu, "m_gui"));

				// The information page opens in the web view.
				Assert.False(GameManager.Instance.IsVisiblityWebView());
				Press(menu, 4);
				Assert.True(Play.Until(() => GameManager.Instance.IsVisiblityWebView()));
				Assert.Equal(0, menu.GetLocalSceneCnt());
			}
		}

		[Theory]
		[InlineData("EXIT", null, 0, 0)]
		[InlineData("SHOP,0", "ShopScene", 0, 0)]
		[InlineData("SERIAL,0", "MyMenuScene", 1, 0)]
		[InlineData("EVENT,12", "MapScene", 3, 12)]
		[InlineData("GACHA,7", "SummonScene", 2, 7)]
		[InlineData("NEWS,3", null, 0, 0)]
		[InlineData("FORUM,http://127.0.0.1/forum", null, 0, 0)]
		public void TheInformationPagesMessagesGoWhereTheyName(string message, string next, int type, long id)
		{
			using (GameRun run = new GameRun())
			{
				MyMenuScene menu = OpenMyMenu(run);
				Press(menu, 4);
				Assert.True(Play.Until(() => GameManager.Instance.IsVisiblityWebView()));
				WebViewObject page = WebView();
				string said = TitleMenuTests.Output(() => page.CallFromJS(message));
				Assert.Equal(next, Play.Field<string>(menu, "m_next_scene"));
				// A forum link opens its URL (OpenAteamForum).
				Assert.Equal(message.StartsWith("FORUM"), said.Contains("OpenURL http://127.0.0.1/forum"));
				Assert.Equal(type, Singleton<BelratorGlobal>.Instance.BunnerData._type);
				Assert.Equal(id, Singleton<BelratorGlobal>.Instance.BunnerData._id);
				// The page is closed: a fresh hidden view waits for the next one.
				Assert.False(GameManager.Instance.IsVisiblityWebView());
				Assert.NotSame(page, WebView());
				// Gone to another scene, My Menu's board and caption have gone with it.
				if (next != null && next != "MyMenuScene")
				{
					Assert.True(run.UntilScene(next, 600));
					Assert.False(GameRun.Running(GameRun.Panel(menu, "m_gui")));
					Assert.False(Play.Field<Layout>(Singleton<BelratorGlobal>.Instance.Caption, "layout").Root.IsVisible);
				}
				// An event's map opens the top of that event quest (the running event, 1: subjugation).
				if (next == "MapScene")
				{
					LocalSceneList list = Play.Field<LocalSceneList>(run.Scene, "m_local_scene");
					Assert.True(Play.Until(() => list.Current is EventTopScene, 900));
					GameRun.UntilOn(() => GameRun.Panel(list.Current, "m_top"), 900);
					Assert.Equal(id, OverTheMapTests.Sent(run, "/quiz/event/subjugation_show")[0]);
				}
			}
		}

		[Fact]
		public void TheOwnProfileShowsThePlayerAndRenamesEditsAndCopiesTheInviteCode()
		{
			using (GameRun run = new GameRun())
			{
				MyMenuScene menu = OpenMyMenu(run);
				Press(menu, 0);
				StatusScene status = Local<StatusScene>(menu);
				Assert.Equal("Mia", GameRun.Shows(() => GameRun.Panel(status, "m_gui"), "root_status_pl_name", 900));
				clQGuiBase gui = GameRun.Panel(status, "m_gui");
				Assert.Equal("/quiz/status/show", run.Commands.Last());
				Assert.Equal(42L, Singleton<BelratorGlobal>.Instance.InStatusSceneInfo.UserId);
				Assert.Equal("Lv 12", Text(gui, "root_status_pl_lv"));
				Assert.Equal("Science and sports are my best genres!", Text(gui, "root_status_pl_msg"));
				Assert.Equal("Lv 5", Text(gui, "root_status_ch_lv"));
				// Under the caption, whose back button leaves it.
				Assert.Equal("Profile", GameRun.Shows(() => Singleton<BelratorGlobal>.Instance.Caption, "sw_midasi_midasil2"));
				Assert.Equal(new[] { "72%", "65%", "58%", "81%", "49%", "63%" }, Play.Field<List<clQGuiPerformancePanel>>(status, "m_panels").Select(p => Text(p, "sw_list_percent_txt")));

				// Rename: an empty name is refused, then the new one is sent and shown.
				GameRun.TapButton(GameRun.Panel(gui, "m_renameButton"));
				clQGuiBase register = null;
				GameRun.UntilOn(() => register = GameRun.Panel(status, "m_namePop"));
				EnterName(register, "");
				Assert.Equal("No name has been entered yet.", GameRun.Shows(() => Singleton<BelratorGlobal>.Instance.PopWin1, "root_pop01_poptxt_00"));
				GameRun.TapPopUpOk();
				Play.Until(() => false, 20);
				EnterName(register, "Rin");
				Assert.True(Play.Until(() => Text(gui, "root_status_pl_name") == "Rin", 600));
				Assert.Equal("/quiz/status/rename", run.Commands.Last());
				Assert.True(Play.Until(() => register.IsOff(), 600));

				// The invite code is copied once the pop-up is answered yes.
				GameRun.TapButton(GameRun.Panel(gui, "m_invCodeButton"));
				Assert.Equal("Your invite code is LDL4242.\nCopy it?", GameRun.Shows(() => Singleton<BelratorGlobal>.Instance.PopWin2, "root_pop02_poptxt_00"));
				GameRun.Tap(390, 580);
				Assert.True(Play.Until(() => Play.StaticField<string>(typeof(PlayerActivity), "s_clipboard") == "LDL4242"));

				// The comment typed is cut to 30 characters and sent.
				Play.Until(() => false, 20);
				GameRun.TapButton(GameRun.Panel(gui, "m_comButton"));
				clQGuiBase comment = null;
				GameRun.UntilOn(() => comment = GameRun.Panel(GameRun.Panel(status, "m_comPop"), "m_comView"));
				TouchScreenKeyboard.QueueText("Quiz every day, all genres, morning to night!");
				Play.Until(() => false, 5);
				GameRun.TapButton(GameRun.Panel(comment, "m_btn"));
				Assert.True(Play.Until(() => Text(gui, "root_status_pl_msg") == "Quiz every day, all genres, mo", 600));
				Assert.Equal("/quiz/status/edit", run.Commands.Last());
			}
		}

		// Presses a button of the profile and answers the pop-up that tells what was done.
		private static string Toggle(GameRun run, clQGuiBase button)
		{
			// Held while the button lights up, as a finger is.
			ViewBase root = Play.Field<Layout>(button, "layout").Root;
			float x = root.AbsoluteX + root.Width / 2, y = root.AbsoluteY + root.Height / 2;
			Play.Touch(TouchPhase.Began, x, y);
			for (int i = 0; i < 8; i++)
			{
				Play.Touch(TouchPhase.Stationary, x, y);
			}
			Play.Touch(TouchPhase.Ended, x, y);
			string said = GameRun.Shows(() => Singleton<BelratorGlobal>.Instance.PopWin1, "root_pop01_poptxt_00");
			GameRun.TapPopUpOk();
			Assert.True(Play.Until(() => !Singleton<BelratorGlobal>.Instance.PopWin1.IsOn() && !Singleton<BelratorGlobal>.Instance.PopWin1.IsAnim()));
			Play.Until(() => false, 20);
			return said + " " + run.Commands.Last();
		}

		// My Menu's friends: the count followed and the players followed, from their replies.
		private static List<clQGuiFriendListPanel> Friends(MyMenuScene menu)
		{
			List<clQGuiFriendListPanel> rows = Play.Field<List<clQGuiFriendListPanel>>(Local<FriendScene>(menu), "m_panels");
			GameRun.UntilOn(() => rows.Count > 1 ? rows[1] : null);
			return rows;
		}

		// Another player's profile, opened from the friend list by tapping their row.
		private static StatusScene OtherProfile(MyMenuScene menu, clQGuiFriendListPanel row)
		{
			GameRun.UntilOn(() => row);
			GameRun.TapButton(row);
			StatusScene status = Local<StatusScene>(menu);
			Assert.Equal("Mia", GameRun.Shows(() => GameRun.Panel(status, "m_gui"), "root_status_pl_name", 900));
			return status;
		}

		// A status/show reply of a player whom the player follows and blocks, led by monster 10003.
		private static byte[] FollowedAndBlocked()
		{
			object[] values = { 0L, "Mia", 12L, "Hi", "LDL5151", 1L, 1L, 10003L, 5L, 420L, 135L };
			Dictionary<object, object> reply = new Dictionary<object, object>();
			for (int i = 0; i < values.Length; i++)
			{
				reply[(long)i] = values[i];
			}
			reply[11L] = new Dictionary<object, object> { { 0L, new Dictionary<object, object> { { 0L, 72L } } } };
			return new MiniMessagePack.MiniMessagePacker().Pack(reply);
		}

		[Fact]
		public void AFollowedPlayersProfileFollowsUnfollowsBlocksAndUnblocks()
		{
			using (GameRun run = new GameRun())
			{
				MyMenuScene menu = OpenMyMenu(run);
				Press(menu, 1);
				List<clQGuiFriendListPanel> rows = Friends(menu);
				Assert.Equal("Following 2/50", Text(GameRun.Panel(Local<FriendScene>(menu), "m_gui"), "ninzu_ninzu"));
				Assert.Equal(new[] { "Ren Lv 15  Quiz fan. Let's team up!", "Oto Lv 9  New here, still learning." }, rows.Select(r => Text(r, "sw_fr_list_name") + " " + Text(r, "sw_fr_list_txt")));
				Assert.Equal(new[] { "/quiz/friend/follow_list", "/quiz/friend/menu" }, run.Commands.Skip(run.Commands.Count - 2).OrderBy(c => c));

				clQGuiBase gui = GameRun.Panel(OtherProfile(menu, rows[1]), "m_gui");
				Assert.Equal(52L, Singleton<BelratorGlobal>.Instance.InStatusSceneInfo.UserId);
				Assert.Equal("You now follow Mia. /quiz/friend/follow", Toggle(run, GameRun.Panel(gui, "m_followButton")));
				Assert.Equal("You blocked Mia. /quiz/user_forum/block", Toggle(run, GameRun.Panel(gui, "m_blockButton")));
				// Back to the list, and the profile again, now followed and blocked.
				Input.QueueKeyDown(KeyCode.Escape);
				Local<FriendScene>(menu);
				run.Server.Api.AnswerNext("/quiz/status/show", FollowedAndBlocked());
				gui = GameRun.Panel(OtherProfile(menu, rows[0]), "m_gui");
				Assert.Equal("You no longer follow Mia. /quiz/friend/unfollow", Toggle(run, GameRun.Panel(gui, "m_followButton")));
				Assert.Equal("You unblocked Mia. /quiz/user_forum/unblock", Toggle(run, GameRun.Panel(gui, "m_blockButton")));
				Assert.Equal(51L, Singleton<BelratorGlobal>.Instance.InStatusSceneInfo.UserId);

				// Back to the list, whose button switches to the followers, shown from the top though
				// the list was scrolled.
				Input.QueueKeyDown(KeyCode.Escape);
				FriendScene friends = Local<FriendScene>(menu);
				clQGuiBase switcher = GameRun.Panel(GameRun.Panel(friends, "m_gui"), "<Switch>k__BackingField");
				GameRun.UntilOn(() => switcher);
				ScrollView list = (ScrollView)Play.Field<Layout>(GameRun.Panel(friends, "m_gui"), "layout").Root.FindViewById("list");
				list.ScrollPosY = 120f;
				GameRun.TapButton(switcher);
				Assert.True(Play.Until(() => Text(GameRun.Panel(friends, "m_gui"), "ninzu_ninzu") == "Followers 2/50", 600));
				Assert.Equal(0f, list.ScrollPosY);
				GameRun.UntilOn(() => rows.Count > 1 ? rows[1] : null);
				Assert.Equal("/quiz/friend/follower_list", run.Commands.Last());
				Assert.Equal(new[] { "Ren", "Kai" }, rows.Select(r => Text(r, "sw_fr_list_name")));
				OtherProfile(menu, rows[1]);
				Assert.Equal(53L, Singleton<BelratorGlobal>.Instance.FriendInfo.UserId);
			}
		}

		[Fact]
		public void TrophiesListEachAchievementAchievedOrItsGoal()
		{
			using (GameRun run = new GameRun())
			{
				MyMenuScene menu = OpenMyMenu(run);
				Press(menu, 3);
				TrophyScene trophies = Local<TrophyScene>(menu);
				List<clQGuiTorophyList> rows = Play.Field<List<clQGuiTorophyList>>(trophies, "m_panels");
				GameRun.UntilOn(() => rows.Count > 3 ? rows[3] : null);
				Assert.Equal("/quiz/achievement/top", run.Commands.Last());
				Assert.Equal(new[] { "Rookie Collector: Achieved!", "Monster Master: Goal: 30", "Friendly: Achieved!", "Social Star: Goal: 10" }, rows.Select(r => Text(r, "sw_list_name") + ": " + Text(r, "sw_list_txt")));
				Assert.Equal("Trophies", Text(Singleton<BelratorGlobal>.Instance.Caption, "sw_midasi_midasil2"));
			}
		}

		[Theory]
		[InlineData("", null, null)]
		[InlineData(" LDL-2026 ", "LDL-2026", "The serial code was accepted. Your reward is in the gift box.")]
		public void ASerialCodeTypedIsSentAndToldWhenTakenAndNothingTypedSendsNothing(string typed, string sent, string told)
		{
			using (GameRun run = new GameRun())
			{
				MyMenuScene menu = OpenMyMenu(run);
				int before = run.Commands.Count;
				Press(menu, 5);
				Local<SerialCodeScene>(menu);
				Assert.Equal("Serial code", GameRun.Shows(() => Singleton<BelratorGlobal>.Instance.Caption, "sw_midasi_midasil2"));
				TouchScreenKeyboard.QueueText(typed);
				if (told != null)
				{
					Assert.Equal(told, GameRun.Shows(() => Singleton<BelratorGlobal>.Instance.PopWin1, "root_pop01_poptxt_00"));
					GameRun.TapPopUpOk();
				}
				Assert.True(Play.Until(() => menu.GetLocalSceneCnt() == 0, 600));
				Assert.Equal(sent == null ? new string[0] : new[] { "/quiz/serialcode/input" }, run.Commands.Skip(before));
				Assert.True(sent == null || sent == (string)MyMenuCommandTests.LastRequest(run.Server)[0]);
			}
		}

		[Fact]
		public void TheInformationPagesSerialBannerBringsMyMenuBackOnTheSerialCode()
		{
			using (GameRun run = new GameRun())
			{
				MyMenuScene menu = OpenMyMenu(run);
				Press(menu, 4);
				Assert.True(Play.Until(() => GameManager.Instance.IsVisiblityWebView()));
				WebView().CallFromJS("SERIAL,0");
				Assert.True(Play.Until(() => run.Scene is MyMenuScene && run.Scene != menu, 900));
				Local<SerialCodeScene>((MyMenuScene)run.Scene);
				Assert.Equal(0, Singleton<BelratorGlobal>.Instance.BunnerData._type);
				// The old board went with its scene.
				Assert.False(GameRun.Running(GameRun.Panel(menu, "m_gui")));
			}
		}

		[Fact]
		public void OptionsKeepAVolumeChangedWithTheArrowsAndSendThePushOptIn()
		{
			using (GameRun run = new GameRun())
			{
				MyMenuScene menu = OpenMyMenu(run);
				Press(menu, 6);
				OptionScene options = Local<OptionScene>(menu);
				clQGuiBase bgm = null;
				Assert.Equal("1", GameRun.Shows(() => bgm = GameRun.Panel(options, "m_bgm"), "sw_list1_txt_num"));
				clSaveData save = Singleton<clSaveData>.Instance;

				GameRun.UntilOn(() => GameRun.Panel(bgm, "m_UpBtn"));
				// Up twice, then down past zero: the volume stays within 0 to 4 and is saved.
				GameRun.TapButton(GameRun.Panel(bgm, "m_UpBtn"));
				Assert.True(Play.Until(() => Text(bgm, "sw_list1_txt_num") == "2"));
				for (int i = 0; i < 4; i++)
				{
					GameRun.TapButton(GameRun.Panel(bgm, "m_DownBtn"));
					Play.Until(() => false, 20);
				}
				Assert.Equal("Off", Text(bgm, "sw_list1_txt_num"));
				Singleton<clSaveData>.Create().Import();
				Assert.Equal(0, Singleton<clSaveData>.Instance.BgmVolume);
				Assert.Equal(1, Singleton<clSaveData>.Instance.SeVolume);

				// Push notifications, on by default, are switched off once the server takes it.
				Assert.True(Singleton<clSaveData>.Instance.IsPushNotification());
				GameRun.TapButton(GameRun.Panel(GameRun.Panel(options, "m_push"), "m_Button"));
				Assert.True(Play.Until(() => !Singleton<clSaveData>.Instance.IsPushNotification()));
				Assert.Equal("/quiz/auth/push_opt", run.Commands.Last());
			}
		}

		private static string Text(clQGuiBase panel, string exId)
		{
			return ((TextView)Play.Field<Layout>(panel, "layout").FindViewByExId(exId)).Text;
		}

		// Types the name into the keyboard the name plate opens, then presses decide.
		private static void EnterName(clQGuiBase register, string name)
		{
			GameRun.TapButton(GameRun.Panel(register, "m_name_plate"));
			TouchScreenKeyboard.QueueText(name);
			Play.Until(() => false, 3);
			GameRun.TapButton(GameRun.Panel(register, "m_decide"));
		}
	}
}
