using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;
using LandeLor.Net;
using MiniMessagePack;
using UnityEngine;
using Xunit;
using static LandeLor.clQGuiBase;

namespace LandeLor.Tests
{
	/// <summary>The title menu's own screens: notices, support, the full download and the progress rebuild.</summary>
	public class TitleMenuTests
	{
		private static string Text(clQGuiBase panel, string exId)
		{
			return ((TextView)Play.Field<Layout>(panel, "layout").FindViewByExId(exId)).Text;
		}

		private static clQGuiButton TitleButton(TitleScene2 title, int index)
		{
			return Play.Field<clQGuiButton[]>(GameRun.Panel(title, "m_qgui_title"), "m_buttons")[index];
		}

		private static LocalSceneList LocalScenes(TitleScene2 title)
		{
			return Play.Field<LocalSceneList>(title, "m_local_scene");
		}

		private static string Phase(TitleScene2 title)
		{
			return Play.Field<object>(title, "phase_").ToString();
		}

		// A returning player's title menu, up and taking touches.
		private static TitleScene2 TitleMenu(GameRun run)
		{
			TitleScene2 title = run.UntilTitle();
			GameRun.UntilOn(() => GameRun.Panel(title, "m_qgui_title"), 900);
			Assert.True(Play.Until(() => Phase(title) == "FCP_TITLE_ACTIVE_WAIT"));
			return title;
		}

		// The menu is back once the local scene has gone.
		private static void UntilBackAtTheMenu(TitleScene2 title)
		{
			Assert.True(Play.Until(() => LocalScenes(title).Count == 0 && Phase(title) == "FCP_TITLE_ACTIVE_WAIT", 600));
		}

		private static T Current<T>(TitleScene2 title) where T : LocalSceneBase
		{
			T scene = null;
			Assert.True(Play.Until(() => (scene = LocalScenes(title).Current as T) != null));
			return scene;
		}

		// Captures what the game writes to standard output (OpenURL) while the action runs.
		internal static string Output(Action action)
		{
			StringWriter output = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetOut(output);
			try
			{
				action();
			}
			finally
			{
				Console.SetOut(stdout);
			}
			return output.ToString();
		}

		// An information/list reply: notices from that id down, the newest an hour old, a day apart.
		private static byte[] Notices(long firstId, int count, bool more)
		{
			long now = Utility.GetCurrentUnixTime();
			Dictionary<object, object> list = new Dictionary<object, object>();
			for (int i = 0; i < count; i++)
			{
				Dictionary<object, object> notice = new Dictionary<object, object>();
				notice[0L] = firstId - i;
				notice[1L] = (long)(i % 3 + 1);
				notice[2L] = "Notice " + (firstId - i);
				notice[3L] = "Body of notice " + (firstId - i);
				notice[4L] = now - 3600 - i * 86400L;
				list[(long)i] = notice;
			}
			Dictionary<object, object> reply = new Dictionary<object, object>();
			reply[0L] = 0L;
			reply[1L] = list;
			reply[2L] = more ? 1L : 0L;
			return new MiniMessagePacker().Pack(reply);
		}

		// A finger dragged up the list.
		private static void DragUp()
		{
			Play.Touch(TouchPhase.Began, 270, 900);
			for (float y = 860; y > 150; y -= 60)
			{
				Play.Touch(TouchPhase.Moved, 270, y);
			}
			Play.Touch(TouchPhase.Ended, 270, 150);
		}

		// A finger dragged down the list.
		private static void DragDown()
		{
			Play.Touch(TouchPhase.Began, 270, 150);
			for (float y = 190; y < 900; y += 60)
			{
				Play.Touch(TouchPhase.Moved, 270, y);
			}
			Play.Touch(TouchPhase.Ended, 270, 900);
			Play.Until(() => false, 30);
		}

		[Fact]
		public void NoticesComeAPageAtATimeAndOneOpensInFull()
		{
			using (GameRun run = new GameRun())
			{
				GameRun.SaveReturningPlayer();
				run.Server.Api.AnswerNext("/quiz/information/list", Notices(1000, 30, true));
				run.Server.Api.AnswerNext("/quiz/information/list", Notices(970, 2, false));
				run.StartBehindTheCheck();
				TitleScene2 title = TitleMenu(run);

				GameRun.TapButton(TitleButton(title, clQGuiTitle.BTN_INFO));
				MessageBoxScene box = Current<MessageBoxScene>(title);
				clQGuiBase list = GameRun.Panel(box, "m_gui");
				List<clQGuiMessageBoxListButton> buttons = Play.Field<List<clQGuiMessageBoxListButton>>(list, "m_buttons");
				Assert.True(Play.Until(() => buttons.Count == 30 && Play.Field<emPhase>(list, "m_phase") == emPhase.ON_00, 600));
				Assert.Equal("Notices", Text(GameRun.Panel(box, "m_caption"), "root_midasi02_txt"));
				Assert.Equal("Notice 1000", Text(buttons[0], "sw_msgbox_btn_title"));
				Assert.Equal(Utility.GetDayStringFromUNIXTime(Utility.GetCurrentUnixTime() - 3600), Text(buttons[0], "sw_msgbox_btn_date"));
				Assert.Equal("mm_msgbox_category_01", ((ImageView)Play.Field<Layout>(buttons[1], "layout").FindViewByExId("sw_msgbox_btn_category")).UVData.name);
				// Newer than three days: marked new; older: not.
				Assert.True(Play.Field<Layout>(buttons[2], "layout").FindViewByExId("sw_msgbox_btn_new").Show);
				Assert.False(Play.Field<Layout>(buttons[3], "layout").FindViewByExId("sw_msgbox_btn_new").Show);
				Assert.Single(run.Commands, "/quiz/information/list");

				// Scrolled to within ten of the end: the next page, from the last id shown.
				Assert.True(Play.Until(() => { DragUp(); return run.Commands.Count(c => c == "/quiz/information/list") == 2; }, 20));
				Assert.Equal(971L, Play.Field<InfomationList>(box, "m_proto").request_.BaseId);
				Assert.True(Play.Until(() => buttons.Count == 32, 300));
				Assert.Equal("Notice 969", Text(buttons[31], "sw_msgbox_btn_title"));

				// A tap on a notice opens it in full; closing it goes back to the list.
				clQGuiMessageBoxListButton shown = buttons.First(b => { ViewBase r = Play.Field<Layout>(b, "layout").Root; return r.AbsoluteY > 150 && r.AbsoluteY < 700; });
				int index = buttons.IndexOf(shown);
				GameRun.TapButton(shown);
				Current<MessageDispScene>(title);
				clQGuiPopWin01 popUp = Singleton<BelratorGlobal>.Instance.PopWin1;
				string full = GameRun.Shows(() => popUp, "root_pop01_poptxt_00");
				Assert.StartsWith(Singleton<MessageManager>.Instance.GetMessage("T_my_menu", "mm_msgbox_category_" + (index % 3 + 1)) + "\n" + "Notice " + (1000 - index) + "\n", full);
				Assert.EndsWith("Body of notice " + (1000 - index), full);
				GameRun.TapPopUpOk();
				Assert.Same(box, Current<MessageBoxScene>(title));

				// The caption's back button closes the list (scrolled back to the top: the stand-in's
				// scroll view does not clip touches to its frame).
				Assert.True(Play.Until(() => { DragDown(); return ((ScrollView)Play.Field<Layout>(list, "layout").FindViewById("list")).ScrollPosY == 0f; }, 20));
				GameRun.UntilOn(() => GameRun.Panel(box, "m_caption"));
				GameRun.TapButton(GameRun.Panel(GameRun.Panel(box, "m_caption"), "m_back_button"));
				UntilBackAtTheMenu(title);
			}
		}

		[Fact]
		public void SupportOpensATopicsPageAndClearsTheCacheOnlyWhenConfirmed()
		{
			using (GameRun run = new GameRun())
			{
				GameRun.SaveReturningPlayer();
				run.StartBehindTheCheck();
				TitleScene2 title = TitleMenu(run);
				string cache = Path.Combine(Application.persistentDataPath, "DataCache", "0100");
				Assert.NotEmpty(Directory.GetFiles(cache));

				GameRun.TapButton(TitleButton(title, clQGuiTitle.BTN_SUPPORT));
				SupportScene support = Current<SupportScene>(title);
				clQGuiBase menu = GameRun.Panel(support, "m_gui");
				GameRun.UntilOn(() => menu, 600);
				List<clQGuiSupportButton01> buttons = Play.Field<List<clQGuiSupportButton01>>(menu, "m_btns");
				Assert.Equal("Purchases and billing", Text(buttons[0], "sw_btn_01_txt"));
				Assert.Equal(Singleton<MessageManager>.Instance.GetMessage("T_Support", "support_menu_attention"), Text(GameRun.Panel(menu, "m_text"), "sw_sup_txt_txt"));

				// A topic opens its page with the player's id.
				string opened = Output(() =>
				{
					GameRun.TapButton(buttons[1]);
					Play.Until(() => false, 20);
				});
				Assert.Contains("OpenURL http://127.0.0.1:8080/res/support/carry-over.html?id=LDL4242", opened);

				// The cache clear asks first: no keeps the cache.
				clQGuiPopWin02 confirm = Singleton<BelratorGlobal>.Instance.PopWin2;
				GameRun.TapButton(buttons[4]);
				Assert.Equal(Singleton<MessageManager>.Instance.GetMessage("T_Support", "support_cashclear_confirm"), GameRun.Shows(() => confirm, "root_pop02_poptxt_00"));
				GameRun.Tap(150, 580);
				Assert.True(Play.Until(() => !confirm.IsOn() && !confirm.IsAnim()));
				Play.Until(() => false, 10);
				Assert.NotEmpty(Directory.GetFiles(cache));

				// Yes deletes it and says so.
				GameRun.TapButton(buttons[4]);
				GameRun.Shows(() => confirm, "root_pop02_poptxt_00");
				GameRun.Tap(390, 580);
				clQGuiPopWin01 done = Singleton<BelratorGlobal>.Instance.PopWin1;
				Assert.Equal(Singleton<MessageManager>.Instance.GetMessage("T_Support", "support_cashclear_done"), GameRun.Shows(() => done, "root_pop01_poptxt_00"));
				Assert.Empty(Directory.GetFiles(cache));
				GameRun.TapPopUpOk();
				Assert.True(Play.Until(() => !done.IsOn() && !done.IsAnim()));

				// The back key goes back to the title.
				Play.Until(() => false, 5);
				Input.QueueKeyDown(KeyCode.Escape);
				UntilBackAtTheMenu(title);
			}
		}

		// A returning player at the title whose cache lost these bundles.
		private static TitleScene2 TitleWithBundlesMissing(GameRun run, string[] missing)
		{
			GameRun.SaveReturningPlayer();
			run.StartBehindTheCheck();
			TitleScene2 title = TitleMenu(run);
			string cache = Path.Combine(Application.persistentDataPath, "DataCache", "0100");
			foreach (string name in missing)
			{
				File.Delete(Path.Combine(cache, Uri.EscapeDataString(name)));
			}
			return title;
		}

		// The heroes' models, 40 MiB each: two blocks.
		private static readonly string[] s_missing = { "MdlCH10002.xab", "MdlCH10001.xab" };

		[Fact]
		public void TheFullDownloadFetchesWhatIsMissingInBlocksUnder70MiB()
		{
			using (GameRun run = new GameRun())
			{
				TitleScene2 title = TitleWithBundlesMissing(run, s_missing);
				GameRun.TapButton(TitleButton(title, clQGuiTitle.BTN_OPTION_DOWNLOAD));
				ResourceDownLoadScene download = Current<ResourceDownLoadScene>(title);
				clQGuiPopWin02 confirm = Singleton<BelratorGlobal>.Instance.PopWin2;
				Assert.Equal(Singleton<MessageManager>.Instance.GetMessage("T_Title", "Data_Loading_04"), GameRun.Shows(() => confirm, "root_pop02_poptxt_00"));
				GameRun.Tap(390, 580);

				// Blocks in the data list's order, each under 70 MiB: the second model does not fit
				// in the first block, what is pending after it does.
				List<string> counts = new List<string>();
				Assert.True(Play.Until(() =>
				{
					clQGuiBase gui = GameRun.Panel(download, "m_gui");
					if (gui.IsReady())
					{
						counts.Add(Text(gui, "root_dl_txt_00"));
					}
					return LocalScenes(title).Count == 0;
				}, 900));
				List<List<string>> blocks = Play.Field<List<List<string>>>(download, "dl_block_list");
				Assert.Contains("MdlCH10001.xab", blocks[0]);
				Assert.Equal("MdlCH10002.xab", blocks[1][0]);
				Assert.Equal(2, blocks.Count);
				DataCacheControler cache = SingletonMonoBehaviour<DataCacheControler>.Instance;
				Assert.All(blocks, b => Assert.True(b.Sum(n => (long)cache.GetExtractLength(n)) < 70L * 1024 * 1024));
				Assert.Contains("1/2", counts);
				Assert.Contains("2/2", counts);
				Assert.Empty(cache.GetName().Intersect(s_missing));
				Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
				UntilBackAtTheMenu(title);
			}
		}

		[Fact]
		public void TheFullDownloadCanBeDeclinedOrCancelled()
		{
			using (GameRun run = new GameRun())
			{
				TitleScene2 title = TitleWithBundlesMissing(run, s_missing);
				clQGuiPopWin02 confirm = Singleton<BelratorGlobal>.Instance.PopWin2;

				// Declined: nothing is fetched.
				GameRun.TapButton(TitleButton(title, clQGuiTitle.BTN_OPTION_DOWNLOAD));
				GameRun.Shows(() => confirm, "root_pop02_poptxt_00");
				GameRun.Tap(150, 580);
				UntilBackAtTheMenu(title);
				Assert.Subset(new HashSet<string>(SingletonMonoBehaviour<DataCacheControler>.Instance.GetName()), new HashSet<string>(s_missing));

				// Cancelled while downloading (from a server that does not answer, so that the
				// download is still running): the scene stops its requests and leaves, nothing is
				// kept, and the screen may sleep again.
				string bundles = AppEnvAlt.AssetDataBaseUri;
				TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
				silent.Start();
				try
				{
					AppEnvAlt.AssetDataBaseUri = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/bundles/";
					GameRun.TapButton(TitleButton(title, clQGuiTitle.BTN_OPTION_DOWNLOAD));
					ResourceDownLoadScene download = Current<ResourceDownLoadScene>(title);
					GameRun.Shows(() => confirm, "root_pop02_poptxt_00");
					GameRun.Tap(390, 580);
					clQGuiBase gui = GameRun.Panel(download, "m_gui");
					GameRun.UntilOn(() => gui);
					Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
					Assert.Equal("1/2", Text(gui, "root_dl_txt_00"));
					GameRun.TapButton(GameRun.Panel(gui, "m_cancel"));
					UntilBackAtTheMenu(title);
					Assert.Null(Play.Field<AssetBundleRequests>(download, "reqs"));
					Assert.Subset(new HashSet<string>(SingletonMonoBehaviour<DataCacheControler>.Instance.GetName()), new HashSet<string>(s_missing));
				}
				finally
				{
					AppEnvAlt.AssetDataBaseUri = bundles;
					silent.Stop();
				}
				Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
			}
		}

		[Fact]
		public void AProgressRebuildLeftInTheSaveRunsBeforeTheTitle()
		{
			using (GameRun run = new GameRun())
			{
				// A player whose progress is to be rebuilt (a carry-over or a quest reset asked for
				// it) and who has not passed the review part yet.
				clSaveData save = Singleton<clSaveData>.Instance;
				save.AuthId = "auth42";
				save.AgreementVersion = 1;
				save.SetEndFirstBoot(true);
				save.SetAdjustTakeOver(true);
				save.Export();
				run.StartBehindTheCheck();
				TitleScene2 title = TitleMenu(run);

				Assert.Equal(new[] { "/quiz/auth/login", "/quiz/quest/map", "/quiz/quest/show" }, run.Commands);
				Assert.False(Singleton<clSaveData>.Instance.IsAdjustTakeOver());
				// The rebuilt progress passed the review part: the full download is offered.
				Assert.True(Singleton<clSaveData>.Instance.IsReviewEnd());
				Assert.True(TitleButton(title, clQGuiTitle.BTN_OPTION_DOWNLOAD).Enable);
			}
		}
	}
}
