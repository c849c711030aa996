using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;
using LandeLor.Net;
using UnityEngine;
using Xunit;
using static LandeLor.clQGuiBase;

namespace LandeLor.Tests
{
	/// <summary>The title behind the licence check: first boot, the terms, the name and the title menu.</summary>
	public class TitleTests
	{
		private static string Text(clQGuiBase panel, string exId)
		{
			return ((TextView)Play.Field<Layout>(panel, "layout").FindViewByExId(exId)).Text;
		}

		private static clQGuiBase TitleButton(TitleScene2 title, int index)
		{
			return Play.Field<clQGuiButton[]>(GameRun.Panel(title, "m_qgui_title"), "m_buttons")[index];
		}

		// The terms prompt is up; agreeing sends the agreement and brings the title menu in.
		private static void Agree(GameRun run, TitleScene2 title)
		{
			clQGuiBase agreement = null;
			GameRun.UntilOn(() => agreement = GameRun.Panel(title, "m_qgui_policy_agree"));
			GameRun.TapButton(GameRun.Panel(agreement, "m_agree"));
			GameRun.UntilOn(() => GameRun.Panel(title, "m_qgui_title"));
		}

		// Types the name into the keyboard the name plate opens, then presses decide.
		private static void EnterName(clQGuiBase register, string name)
		{
			GameRun.TapButton(GameRun.Panel(register, "m_name_plate"));
			TouchScreenKeyboard.QueueText(name);
			Play.Until(() => false, 3);
			GameRun.TapButton(GameRun.Panel(register, "m_decide"));
		}

		private static string NextScene(GameSceneBase scene)
		{
			return Play.Field<string>(scene, "m_next_scene");
		}

		[Fact]
		public void FirstBootDownloadsTheDataThenTheTermsMustBeAgreedTo()
		{
			using (GameRun run = new GameRun())
			{
				// A cache that cannot be set up says so, and OK sets it up again.
				string blocked = Path.Combine(Application.persistentDataPath, "DataCache");
				Directory.CreateDirectory(Application.persistentDataPath);
				File.WriteAllText(blocked, "");
				run.StartBehindTheCheck();
				TitleScene2 title = run.UntilTitle();
				Assert.Equal(GameRun.InApp("NET_ERR_0001"), GameRun.Shows(() => GameRun.Panel(title, "m_qgui_in_popwin01"), "root_pop01_poptxt_00"));
				File.Delete(blocked);
				GameRun.TapPopUpOk();

				// The download panel shows the share of the Lua bundles that are in, up to 100%.
				List<string> shown = new List<string>();
				clQGuiBase agreement = null;
				Assert.True(Play.Until(() =>
				{
					clQGuiBase download = GameRun.Panel(title, "m_qgui_downloading");
					if (download != null && download.IsReady())
					{
						shown.Add(Text(download, "root_dl_per"));
					}
					agreement = GameRun.Panel(title, "m_qgui_policy_agree");
					return agreement != null && agreement.IsReady() && Play.Field<clQGuiBase.emPhase>(agreement, "m_phase") == clQGuiBase.emPhase.ON_00;
				}, 600));
				List<int> percents = shown.Where(t => t.Length > 0).Select(t => int.Parse(t.TrimEnd('%'))).ToList();
				// Progress only rises (the panel may close in the frame it reaches 100).
				Assert.NotEmpty(percents);
				Assert.Equal(percents.OrderBy(p => p), percents);
				Assert.True(Singleton<BelratorGlobal>.Instance.IsLoadDataAfterLogin);
				Assert.NotNull(Singleton<BelratorGlobal>.Instance.GetLuaScript("Lua/common.lua"));
				Assert.Equal("Please enter a name.", Singleton<MessageManager>.Instance.GetMessage("T_Title", "User_Resist_02"));
				// The bundles of the data version are kept in the device's cache.
				string cache = Path.Combine(Application.persistentDataPath, "DataCache", "0100");
				Assert.Contains(Uri.EscapeDataString("Layout_title.xab"), Directory.GetFiles(cache).Select(Path.GetFileName));

				// Declining only asks again.
				GameRun.TapButton(GameRun.Panel(agreement, "m_decline"));
				Assert.True(Play.Until(() => Play.Field<clQGuiBase.emPhase>(agreement, "m_phase") != clQGuiBase.emPhase.ON_00));
				GameRun.UntilOn(() => agreement);

				// The terms can be read, and the reader goes back to the prompt.
				GameRun.TapButton(GameRun.Panel(agreement, "m_policy"));
				clQGuiBase policy = GameRun.Panel(title, "m_qgui_policy_text");
				GameRun.UntilOn(() => policy);
				Assert.Equal(Singleton<MessageManager>.Instance.GetMessage("T_Title", "Agreement_Detail"), Text(GameRun.Panel(title, "m_qgui_text_part"), "sw_textpart_txt"));
				GameRun.TapButton(GameRun.Panel(policy, "m_back"));
				GameRun.UntilOn(() => agreement);
				Assert.Equal(new[] { "/quiz/auth/start" }, run.Commands);

				// Agreeing sends the agreement and keeps the version agreed to.
				Agree(run, title);
				Assert.Equal(new[] { "/quiz/auth/start", "/quiz/auth/agreement" }, run.Commands);
				Assert.Equal(1, Singleton<clSaveData>.Instance.AgreementVersion);
				clQGuiBase menu = GameRun.Panel(title, "m_qgui_title");
				Assert.Equal("ID: ", Text(menu, "root_title_id"));
				Assert.Equal("APP VER: 1.00  DATA VER: 1.00", Text(menu, "root_title_ver"));
				// No carry-over during the review: the option download button is off on first boot.
				Assert.False(((clQGuiButton)TitleButton(title, clQGuiTitle.BTN_OPTION_DOWNLOAD)).Enable);
			}
		}

		[Fact]
		public void ANewPlayerRegistersANameThenTheGameLeavesForTheMap()
		{
			using (GameRun run = new GameRun())
			{
				run.StartBehindTheCheck();
				TitleScene2 title = run.UntilTitle();
				Agree(run, title);

				// Start, then a new game rather than a carry-over from the account app.
				GameRun.TapButton(TitleButton(title, clQGuiTitle.BTN_START));
				clQGuiBase takeover = GameRun.Panel(title, "m_qgui_takeover");
				GameRun.UntilOn(() => takeover);
				GameRun.TapButton(GameRun.Panel(takeover, "m_new_game"));
				clQGuiBase register = GameRun.Panel(title, "m_qgui_name_regist");
				GameRun.UntilOn(() => register);
				clQGuiBase plate = GameRun.Panel(register, "m_name_plate");
				string offered = Text(plate, "sw_name_plate_txt");
				Assert.Contains(offered, Enumerable.Range(1, 10).Select(i => Singleton<MessageManager>.Instance.GetMessage("Default_Name", "Default_Name_" + i)));
				Assert.Equal(Singleton<MessageManager>.Instance.GetMessage("T_Title", "User_Resist_03"), Text(register, "root_name_foot_txt"));

				// An empty name is refused with a notice, and nothing is sent.
				EnterName(register, "  ");
				clQGuiPopWin01 notice = Singleton<BelratorGlobal>.Instance.PopWin1;
				Assert.Equal(Singleton<MessageManager>.Instance.GetMessage("T_Title", "User_Resist_02"), GameRun.Shows(() => notice, "root_pop01_poptxt_00"));
				GameRun.TapPopUpOk();
				Assert.True(Play.Until(() => !notice.IsOn() && !notice.IsAnim()));
				Assert.DoesNotContain("/quiz/auth/regist", run.Commands);

				// A name the server refuses is cleared.
				run.Server.Api.AnswerNext("/quiz/auth/regist", GameRun.CodeOnly(ResponseCode.ERROR_AUTH_NGWORD));
				EnterName(register, "Badword");
				Assert.Equal(GameRun.InApp("SV_RESP_CODE_-80000"), run.SessionPopUpShows());
				GameRun.TapPopUpOk();
				Assert.True(Play.Until(() => Text(plate, "sw_name_plate_txt") == string.Empty));
				Assert.False(Singleton<clSaveData>.Instance.IsEndFirstBoot());

				// A name taken: first boot ends and the game leaves for the map.
				EnterName(register, " Mia\t");
				Assert.True(Play.Until(() => NextScene(title) != null, 600));
				Assert.Equal("MapScene", NextScene(title));
				Assert.Equal(new[] { "/quiz/auth/start", "/quiz/auth/agreement", "/quiz/auth/regist", "/quiz/auth/regist" }, run.Commands);
				byte[] regist = run.Server.Api.Requests.Last(r => r.Key == "/quiz/auth/regist").Value;
				Assert.Contains("Mia", System.Text.Encoding.UTF8.GetString(regist));
				Assert.True(Singleton<clSaveData>.Instance.IsEndFirstBoot());
				Assert.Equal("LDL4242", Singleton<clSaveData>.Instance.InviteCode);
				Assert.Equal(200, Singleton<BelratorGlobal>.Instance.PlayerInfo.m_friend_gacha_price);
			}
		}

		[Fact]
		public void AReturningPlayerLogsInIsAskedAgainForChangedTermsAndStartsForTheMap()
		{
			using (GameRun run = new GameRun())
			{
				GameRun.SaveReturningPlayer();
				Singleton<clSaveData>.Instance.AgreementVersion = 0;
				Singleton<clSaveData>.Instance.Export();
				run.StartBehindTheCheck();
				TitleScene2 title = run.UntilTitle();

				// The server's terms are version 1: the prompt comes again, without the name screens.
				Agree(run, title);
				Assert.Null(GameRun.Panel(title, "m_qgui_takeover"));
				Assert.Null(GameRun.Panel(title, "m_qgui_name_regist"));
				Assert.Equal(1, Singleton<clSaveData>.Instance.AgreementVersion);
				Assert.Equal(42L, Singleton<BelratorGlobal>.Instance.PlayerInfo.m_user_id);
				Assert.Equal("ID: LDL4242", Text(GameRun.Panel(title, "m_qgui_title"), "root_title_id"));
				Assert.True(((clQGuiButton)TitleButton(title, clQGuiTitle.BTN_OPTION_DOWNLOAD)).Enable);

				GameRun.TapButton(TitleButton(title, clQGuiTitle.BTN_START));
				Assert.True(Play.Until(() => NextScene(title) != null, 600));
				Assert.Equal("MapScene", NextScene(title));
				Assert.Equal(new[] { "/quiz/auth/login", "/quiz/auth/agreement" }, run.Commands);
			}
		}

		[Fact]
		public void TheLoginsPlayerValuesAreShownOnTheMenuBar()
		{
			using (GameRun run = new GameRun())
			{
				// The login's extension object: level, EXP, next, coins, MP, max, seconds to the next MP, gems, friend points, box, cost limit.
				run.Server.Api.AnswerNext("/quiz/auth/login", GameDataTests.Reply(0, "sess42", 42, 100, 1, 1, 0, 200, 0, 0, 0, "ldl-blake-salt-42", new object[] { 3, 20, 100, 1500, 2, 20, 300, 3, 10, 25, 18 }));
				GameRun.SaveReturningPlayer();
				run.Start();
				TitleScene2 title = run.UntilTitle();
				GameRun.UntilOn(() => GameRun.Panel(title, "m_qgui_title"), 900);
				Assert.True(Play.Until(() => Play.Field<object>(title, "phase_").ToString() == "FCP_TITLE_ACTIVE_WAIT"));
				GameRun.TapButton(TitleButton(title, clQGuiTitle.BTN_START));
				Assert.True(run.UntilScene("MapScene", 900));
				GameRun.Shows(() => Singleton<BelratorGlobal>.Instance.MainMenu, "sw_pl_pos_lv", 900);
				Assert.Equal(new[] { "3", "  3", "1,500", "  2/ 20", "05:00" }, new[] { "lv", "gem", "coin", "mp", "kaihuku_num" }.Select(id => Text(Singleton<BelratorGlobal>.Instance.MainMenu, "sw_pl_pos_" + id)));
			}
		}
	}
}

namespace LandeLor.Tests
{
	/// <summary>Carry-over from the keychain copy and from the account app, and the move to staging (code 103).</summary>
	public class CarryOverTests
	{
		private static string Text(clQGuiBase panel, string exId)
		{
			return ((TextView)Play.Field<Layout>(panel, "layout").FindViewByExId(exId)).Text;
		}

		// The carry-over pop-up of a reinstalled app: the keychain still holds a save.
		private static clQGuiBase CarryOverPopUp(GameRun run, out TitleScene2 title)
		{
			GameRun.SaveReturningPlayer();
			run.Reinstall();
			run.StartBehindTheCheck();
			title = run.UntilTitle();
			TitleScene2 t = title;
			clQGuiBase popUp = null;
			GameRun.UntilOn(() => popUp = GameRun.Panel(t, "m_qgui_in_takeover"));
			return GameRun.Panel(popUp, "m_pop");
		}

		[Fact]
		public void AReinstalledAppCarriesTheKeychainSaveOverAndLogsIn()
		{
			using (GameRun run = new GameRun())
			{
				TitleScene2 title;
				clQGuiBase choice = CarryOverPopUp(run, out title);
				Assert.Equal(string.Empty, Singleton<clSaveData>.Instance.AuthId);
				Assert.Equal(GameRun.InApp("Take_Over_00"), Text(choice, "sw_tit_typ2_hikitugi_txt_00"));
				// The saved game never logged in around code 103: no carry-over from the account app is offered.
				ImageView label = (ImageView)Play.Field<Layout>(GameRun.Panel(choice, "m_NewGame"), "layout").FindViewByExId("sw_tit_btn_d_txt");
				Assert.Equal("tit_btn_d_txt3", label.UVData.name);

				GameRun.TapButton(GameRun.Panel(choice, "m_TakeOver"));
				GameRun.UntilOn(() => GameRun.Panel(title, "m_qgui_title"), 900);
				Assert.Equal(new[] { "/quiz/auth/login" }, run.Commands);
				Assert.Equal("auth42", Singleton<clSaveData>.Instance.AuthId);
				Assert.True(Singleton<clSaveData>.Instance.IsEndFirstBoot());
				Assert.Equal("ID: LDL4242", Text(GameRun.Panel(title, "m_qgui_title"), "root_title_id"));
			}
		}

		[Fact]
		public void ANewGameInPlaceOfTheCarryOverStartsAfreshAndResetsTheEarlierUser()
		{
			using (GameRun run = new GameRun())
			{
				TitleScene2 title;
				clQGuiBase choice = CarryOverPopUp(run, out title);
				GameRun.TapButton(GameRun.Panel(choice, "m_NewGame"));
				GameRun.UntilOn(() => GameRun.Panel(title, "m_qgui_policy_agree"), 900);
				Assert.Equal(new[] { "/quiz/auth/start" }, run.Commands);
				Assert.Equal(1, Play.Field<AuthStart>(title, "AuthStart").request_.ResetMarathon);
				// A new id, kept once the server has taken it; first boot starts again.
				string id = Play.Field<AuthStart>(title, "AuthStart").request_.AuthId;
				Assert.NotEqual("auth42", id);
				Assert.NotEmpty(id);
				Assert.Equal(id, Singleton<clSaveData>.Instance.AuthId);
				Assert.False(Singleton<clSaveData>.Instance.IsEndFirstBoot());
			}
		}
	}
}

namespace LandeLor.Tests
{
	public class AccountAppTests
	{
		// As the device does when the account page sends the player back to the app's scheme.
		private static void OpenedWith(string url)
		{
			Android.UnityPlayer.UnitySendMessage("WatchZaltevikScheme", "OnOpenURL", url);
		}

		private static clQGuiBase TitleButton(TitleScene2 title, int index)
		{
			return Play.Field<clQGuiButton[]>(GameRun.Panel(title, "m_qgui_title"), "m_buttons")[index];
		}

		private static string Phase(TitleScene2 title)
		{
			return Play.Field<object>(title, "phase_").ToString();
		}

		[Fact]
		public void AFirstBootCarriesAGameOverFromTheAccountAppAndRebuildsItsProgress()
		{
			using (GameRun run = new GameRun())
			{
				run.StartBehindTheCheck();
				TitleScene2 title = run.UntilTitle();
				clQGuiBase agreement = null;
				GameRun.UntilOn(() => agreement = GameRun.Panel(title, "m_qgui_policy_agree"));
				GameRun.TapButton(GameRun.Panel(agreement, "m_agree"));
				GameRun.UntilOn(() => GameRun.Panel(title, "m_qgui_title"));
				GameRun.TapButton(TitleButton(title, clQGuiTitle.BTN_START));
				clQGuiBase takeover = GameRun.Panel(title, "m_qgui_takeover");
				GameRun.UntilOn(() => takeover);

				// The account page opens, asked for a carry-over, with the app's scheme to come back to.
				StringWriter output = new StringWriter();
				TextWriter stdout = Console.Out;
				Console.SetOut(output);
				try
				{
					GameRun.TapButton(GameRun.Panel(takeover, "m_take_over"));
					Play.Until(() => output.ToString().Contains("OpenURL"), 10);
				}
				finally
				{
					Console.SetOut(stdout);
				}
				Assert.Contains("OpenURL " + GameRun.InApp("Zaltevik_URL") + "?type=2&state=1&redirect_uri=" + Uri.EscapeDataString("landelor://zaltevik"), output.ToString());

				// Sent back without a code (the player cancelled): the choice stays.
				OpenedWith("landelor://zaltevik?type=2");
				List<string> phases = new List<string>();
				Play.Until(() => { phases.Add(Phase(title)); return false; }, 30);
				Assert.Contains("F_ZALTEVIK_TAKE_OVER_TOP", phases);
				Assert.Equal("F_ZALTEVIK_TAKE_OVER_WAIT", phases.Last());
				Assert.False(SingletonMonoBehaviour<WatchZaltevikScheme>.Instance.IsReceive());
				Assert.DoesNotContain("/quiz/auth/migration", run.Commands);

				// Sent back with a code: the server moves the game over, the app logs in with it
				// and rebuilds the progress of the maps before the title comes again.
				run.Server.Api.AnswerNextAuthAsVerified();
				OpenedWith("landelor://zaltevik?type=2&code=mig77&redirect_uri=landelor%3A%2F%2Fzaltevik");
				Assert.True(Play.Until(() => run.Commands.Contains("/quiz/auth/login"), 300));
				Assert.Equal("mig77", Play.Field<AuthMigration>(title, "m_auth_migration").request_.Code);
				Assert.True(Play.Until(() => Phase(title) == "FCP_TITLE_ACTIVE_WAIT", 900));
				Assert.Equal(new[] { "/quiz/auth/start", "/quiz/auth/agreement", "/quiz/auth/migration", "/quiz/auth/login" }, run.Commands.Take(4));
				Assert.Contains("/quiz/quest/map", run.Commands);
				clSaveData save = Singleton<clSaveData>.Instance;
				Assert.True(save.IsEndFirstBoot());
				Assert.True(save.IsZaltevikIdRegist());
				Assert.Equal(255u, save.GetTutorial());
				Assert.Equal("LDL4242", save.InviteCode);
				Assert.False(save.IsAdjustTakeOver());
				// The title takes the start again: the choice's exclusive touch has ended with it.
				GameRun.UntilOn(() => GameRun.Panel(title, "m_qgui_title"));
				GameRun.TapButton(TitleButton(title, clQGuiTitle.BTN_START));
				Assert.True(run.UntilScene("MapScene", 900));
			}
		}

		[Theory]
		[InlineData(true, "landelor://zaltevik?type=1&code=link5&redirect_uri=landelor%3A%2F%2Fzaltevik", new[] { "/quiz/auth/login", "/quiz/auth/atid_reg" })]
		// A carry-over on a first boot goes on as from the choice after the title.
		[InlineData(false, "landelor://zaltevik?type=2&code=mig77&redirect_uri=landelor%3A%2F%2Fzaltevik", new[] { "/quiz/auth/start", "/quiz/auth/agreement", "/quiz/auth/migration", "/quiz/auth/login", "/quiz/quest/map", "/quiz/quest/show" })]
		public void AnAccountAnswerThatComesBackBeforeTheTitleIsTakenIn(bool returning, string url, string[] sent)
		{
			using (GameRun run = new GameRun())
			{
				if (returning)
				{
					GameRun.SaveReturningPlayer();
				}
				run.StartBehindTheCheck();
				OpenedWith(url);
				TitleScene2 title = run.UntilTitle();
				if (!returning)
				{
					clQGuiBase agreement = null;
					GameRun.UntilOn(() => agreement = GameRun.Panel(title, "m_qgui_policy_agree"));
					run.Server.Api.AnswerNextAuthAsVerified();
					GameRun.TapButton(GameRun.Panel(agreement, "m_agree"));
				}
				GameRun.UntilOn(() => GameRun.Panel(title, "m_qgui_title"), 900);
				Assert.Equal(sent, run.Commands);
				Assert.True(Singleton<clSaveData>.Instance.IsZaltevikIdRegist());
			}
		}

		[Fact]
		public void Code103MovesTheGameToStagingAndSendsTheStartAgain()
		{
			using (GameRun run = new GameRun())
			{
				run.Server.Api.AnswerNext("/quiz/auth/start", GameRun.CodeOnly(ResponseCode.ERROR_CL_CODE_103));
				run.StartBehindTheCheck();
				TitleScene2 title = run.UntilTitle();
				Assert.Equal(GameRun.InApp("SV_RESP_CODE_-103"), run.SessionPopUpShows());
				GameRun.TapPopUpOk();

				clQGuiBase agreement = null;
				GameRun.UntilOn(() => agreement = GameRun.Panel(title, "m_qgui_policy_agree"), 900);
				Assert.Equal(new[] { "/quiz/auth/start", "/quiz/auth/start" }, run.Commands);
				Assert.True(Singleton<BelratorGlobal>.Instance.Code103);
				Assert.True(Singleton<clSaveData>.Instance.IsLoginWhen103());

				// A tester's first boot goes from the title straight to the name, with no carry-over.
				GameRun.TapButton(GameRun.Panel(agreement, "m_agree"));
				GameRun.UntilOn(() => GameRun.Panel(title, "m_qgui_title"));
				GameRun.TapButton(TitleButton(title, clQGuiTitle.BTN_START));
				GameRun.UntilOn(() => GameRun.Panel(title, "m_qgui_name_regist"));
				Assert.Equal(emPhase.OFF_00, Play.Field<emPhase>(GameRun.Panel(title, "m_qgui_takeover"), "m_phase"));
			}
		}
	}
}
