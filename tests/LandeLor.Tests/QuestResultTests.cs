using System;
using System.Linq;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;
using LandeLor.Net;
using UnityEngine;
using Xunit;

namespace LandeLor.Tests
{
	/// <summary>
	/// The end of a quest battle: the result sent and shown (quest, arena, GWC), then the helper
	/// followed and the question shared. Begun behind the licence check by giving the session a
	/// login answer, the battle started on the server stand-in as the map or the arena starts it.
	/// </summary>
	public class QuestResultTests : IDisposable
	{
		public void Dispose()
		{
			Application.LoadLevel("EmptyScene");
			Engine.Frame();
			Engine.Frame();
			Singleton<BelratorGlobal>.Instance.QuestData = null;
			Singleton<BelratorGlobal>.Instance.GWC = 0;
			// The map a test left for was still loading its data.
			GameManager.Instance.LoadingInfo = false;
		}

		// Logged in with tables, banks and scripts; tutorial 4 done or not; the battle (quest 0
		// for the arena or the GWC) started and the quest scene run to its first question.
		private static QuestScene Battle(long questId, int gwc, bool tutorial4 = false, long helper = -1, long followKind = -1)
		{
			Play.Server();
			AuthLogin login = new AuthLogin();
			login.response_.ResponseCode = ResponseCode.Ok;
			login.response_.SessionId = "sess-result";
			Assert.True(SingletonMonoBehaviour<NetGameSession>.Instance.SetResponse(login));
			BelratorGlobal global = Singleton<BelratorGlobal>.Create();
			Assert.True(global.LoadDataAfterLogin());
			Singleton<DlMessageManager>.Instance.LoadMessageData();
			Assert.True(Play.Until(() => global.IsReadyLuaScript() & !Singleton<DlMessageManager>.Instance.IsLoadingAssetBundleData(), 30000));
			typeof(clSaveData).GetField("m_tutorial", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(Singleton<clSaveData>.Instance, tutorial4 ? 8u : 0u);
			Singleton<clSaveData>.Instance.InviteCode = "LDL4242";
			global.GWC = gwc;
			QuestData quest = new QuestData();
			quest.Request(questId, 1, 0, 1, 10001, helper, followKind);
			Assert.True(Play.Until(() => quest.Wait() != 0, 30000));
			global.QuestData = quest;
			global.CreateMainMenu();
			Application.LoadLevel("QuestScene");
			return UntilQuestion();
		}

		private static QuestScene UntilQuestion()
		{
			Assert.True(Play.Until(() => QuestScene.Instance != null, 30000));
			QuestScene scene = QuestScene.Instance;
			Assert.True(Play.Until(() => Play.Field<LuaInterface.Lua>(scene, "m_lua") != null && scene.StepName == "answer", 30000));
			return scene;
		}

		// Right answers (or, to lose, a wiped party and the continue declined) until the result.
		private static void Play_(QuestScene scene, bool win)
		{
			while (scene.StepName == "answer")
			{
				clQGuiBase answers = (scene.GetCurrentQuizType() == 1) ? (clQGuiBase)scene.GetAnswer2UI() : scene.GetAnswerUI();
				Assert.True(Play.Until(() => Play.Field<clQGuiBase.emPhase>(answers, "m_phase") == clQGuiBase.emPhase.ON_00));
				if (!win)
				{
					Enumerable.Range(0, scene.GetNumPartyMembers()).ToList().ForEach(i => scene.GetPartyMember(i).HP = 0);
				}
				int right = scene.GetCurrentQuizCorrectNo() - 1;
				GameRun.TapButton(Play.Field<clQGuiButton[]>(answers, "m_btn")[win ? right : (right + 1) % 4]);
				Assert.True(Play.Until(() => scene.StepName == "answer" || scene.StepName == "continue" || scene.StepName.StartsWith("result"), 6000));
				if (scene.StepName == "continue")
				{
					GameRun.UntilOn(() => scene.GetPopupWindowContinue());
					// No, on the left of the pop-up centred on the screen.
					GameRun.Tap(150, 580);
					Assert.True(Play.Until(() => scene.StepName.StartsWith("result"), 6000));
				}
			}
		}

		private static string Text(clQGuiBase panel, string exId)
		{
			return ((TextView)Play.Field<Layout>(panel, "layout").FindViewByExId(exId)).Text;
		}

		// The reward icons the rewards pop-up shows.
		private static int Rewards(clQGuiResultPop01 pop)
		{
			return Play.Field<System.Collections.Generic.List<clQGuiBase>>(pop, "child_list").OfType<clQGuiInfiniteRewardIcon>().Count();
		}

		private static bool Shown(clQGuiBase panel, string id)
		{
			return Play.Field<Layout>(panel, "layout").Root.FindViewById(id).enabled;
		}

		// The scene the quest scene left for, once it has opened.
		private static string Next()
		{
			Play.Until(() => Application.loadedLevelName != "QuestScene");
			return Application.loadedLevelName;
		}

		// The EXP pop-up once its gauge has run, then the rewards pop-up; both tapped away.
		private static clQGuiResultPop01 ExpThenRewards(QuestScene scene)
		{
			clQGuiResultPop00 exp = scene.GetResultPop00();
			Assert.True(Play.Until(() => Play.Field<clQGuiBase.emPhase>(exp, "m_phase") == clQGuiBase.emPhase.ON_01, 6000));
			// OK, below the middle of the screen where the pop-up is centred.
			GameRun.Tap(270, 720);
			clQGuiResultPop01 rewards = scene.GetResultPop01();
			GameRun.UntilOn(() => rewards);
			Assert.Equal("result_reward", scene.StepName);
			return rewards;
		}

		// What the request of that path last carried after its path, as the server read it.
		private static System.Collections.Generic.List<object> Sent(string path)
		{
			byte[] body = Play.Server().Api.Requests.Last(r => r.Key == path).Value;
			int end = Array.IndexOf(body, (byte)'\n');
			return ((System.Collections.Generic.List<object>)new MiniMessagePack.MiniMessagePacker().Unpack(body.Skip(end + 1).ToArray())).Skip(1).ToList();
		}

		// What the action and the frames after it write to standard output (the share stand-ins write there).
		private static string Output(Action action)
		{
			System.IO.TextWriter original = Console.Out;
			System.IO.StringWriter output = new System.IO.StringWriter();
			Console.SetOut(output);
			try
			{
				action();
				Play.Until(() => false, 10);
			}
			finally
			{
				Console.SetOut(original);
			}
			return output.ToString();
		}

		[Fact]
		public void AQuestWonShowsItsExpLevelUpAndRewardsAndGoesBackToTheMap()
		{
			QuestScene scene = Battle(101, 0);
			// The reply: 120 EXP taking level 12 to 13 with its gains, a clear reward and a rank-up reward.
			Play.Server().Api.AnswerNext("/quiz/quest/result", GameDataTests.Reply(0, 3, 120, new object[] { new object[] { 12, 1200, 1300, 1300 } }, 1, 2, 0,
				new object[] { new object[] { 2, 3, 1 } }, new object[] { new object[] { 1, 2, 4 } }, new object[0]));
			Play_(scene, true);
			QuestData quest = QuestDataManager.Instance.QuestData;
			Assert.True(quest.BattleDatas.All(b => b.Success));
			Assert.Equal(QuestData.eQuestStatus.SUCCESS, quest.Result.Status);

			clQGuiResultPop00 exp = scene.GetResultPop00();
			Assert.True(Play.Until(() => Play.Field<clQGuiBase.emPhase>(exp, "m_phase") == clQGuiBase.emPhase.ON_01, 6000));
			Assert.Equal("120", Text(exp, "root_res_00_exp_num"));
			Assert.Equal("13", Text(exp, "root_res_00_lv_num"));
			Assert.True(Shown(exp, "levelup") && Shown(exp, "mp_up") && Shown(exp, "deck_up") && !Shown(exp, "follow_up"));
			Assert.Equal("+2", Text(exp, "root_res_00_deck_num"));

			// The treasure room's two, the clear reward and the rank-up reward.
			clQGuiResultPop01 rewards = ExpThenRewards(scene);
			Assert.Equal(4, Rewards(rewards));
			Assert.Equal(new[] { "1:2x4" }, Enumerable.Range(0, quest.Result.NumRankupReward).Select(i => quest.Result.GetRankupReward(i)).Select(t => t.Treasure + ":" + t.TreasureType + "x" + t.TreasureNum));

			// Before tutorial 4 nothing is offered to share: back to the map.
			GameRun.TapButton(Play.Field<clQGuiButton>(rewards, "m_ok"));
			Assert.True(Play.Until(() => Next() == "MapScene"));
			Assert.False(GameRun.Running(scene.GetResultSnsPop()) && scene.GetResultSnsPop().IsOn());
		}

		[Fact]
		public void AfterTheResultTheHelperIsFollowedAndTheQuestionSharedOnTwitterAndFacebook()
		{
			QuestScene scene = Battle(101, 0, true, 7007, 0);
			Play_(scene, true);
			GameRun.TapButton(Play.Field<clQGuiButton>(ExpThenRewards(scene), "m_ok"));

			// The helper, not followed yet, is offered; yes follows it.
			Assert.Equal("Follow the helper who fought beside you?", GameRun.Shows(() => scene.GetPopupWindow2(), "root_pop02_poptxt_00"));
			GameRun.TapButton(Play.Field<clQGuiButton[]>(scene.GetPopupWindow2(), "m_buttons")[0]);
			Assert.True(Play.Until(() => scene.StepName == "result_share", 3000));
			Assert.Equal(new object[] { 7007L }, Sent("/quiz/friend/follow"));

			// The last question with the invite code and the store address, within 140 characters.
			clQGuiPopWinSNSBase share = scene.GetResultSnsPop();
			GameRun.UntilOn(() => share);
			string text = scene.GetSNSPostQuizText();
			QuestDataManager.QuizData quiz = (QuestDataManager.QuizData)Play.Field<LuaInterface.Lua>(scene, "m_lua")["gQuizData"];
			// A long question is cut at a space and ends in "...".
			int cut = text.IndexOf("...");
			Assert.True(text.StartsWith(quiz.Question) || (cut > 0 && quiz.Question.StartsWith(text.Substring(0, cut))));
			Assert.Contains("LDL4242", text);
			clQGuiBase buttons = Play.Field<clQGuiBase>(share, "m_anim");
			GameRun.UntilOn(() => Play.Field<clQGuiBase>(buttons, "m_twitter"));
			Assert.Contains("OpenURL http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(text), Output(() => GameRun.TapButton(Play.Field<clQGuiBase>(buttons, "m_twitter"))));
			Assert.Contains("FB.Feed https://play.google.com/", Output(() => GameRun.TapButton(Play.Field<clQGuiBase>(buttons, "m_facebook"))));
			// The pop-up stands on the screen (540x960).
			ViewBase back = Play.Field<Layout>(Play.Field<clQGuiBase>(buttons, "m_backBtn"), "layout").Root;
			Assert.True(back.AbsoluteX >= 0 && back.AbsoluteY >= 0 && back.AbsoluteX + back.Width <= 540 && back.AbsoluteY + back.Height <= 960);
			GameRun.TapButton(Play.Field<clQGuiBase>(buttons, "m_backBtn"));
			Assert.True(Play.Until(() => Next() == "MapScene"));
		}

		[Fact]
		public void AFollowedHelperIsNotOfferedAndATestersResultSharesNothing()
		{
			QuestScene scene = Battle(101, 0, true, 7007, 1);
			Singleton<BelratorGlobal>.Instance.Code103 = true;
			Play_(scene, true);
			GameRun.TapButton(Play.Field<clQGuiButton>(ExpThenRewards(scene), "m_ok"));
			Assert.True(Play.Until(() => Next() == "MapScene"));
			Assert.False(scene.GetPopupWindow2().IsOn());
			Assert.Null(scene.GetSNSPostQuizText());
			Singleton<BelratorGlobal>.Instance.Code103 = false;
		}

		// A returning player's title behind the check with the arena on its local list; its battle
		// button pressed with the magic power for it; the arena's state after the battle as given.
		private static QuestScene ArenaBattle(GameRun run, int classAfter)
		{
			GameRun.SaveReturningPlayer();
			run.StartBehindTheCheck();
			TitleScene2 title = run.UntilTitle();
			Assert.True(Play.Until(() => Play.Field<object>(title, "phase_").ToString() == "FCP_TITLE_ACTIVE_WAIT", 3000));
			LocalSceneList list = Play.Field<LocalSceneList>(title, "m_local_scene");
			ArenaScene arena = new ArenaScene(list);
			list.PushScene(arena);
			clQGuiBase root = null;
			GameRun.UntilOn(() => root = GameRun.Panel(arena, "m_top"), 900);
			run.Server.Api.AnswerNext("/quiz/arena/show", GameDataTests.Reply(0, 400000, 4, 10, classAfter, "Class", 1395));
			Singleton<BelratorGlobal>.Instance.PlayerInfo.MpNow = 10;
			Singleton<BelratorGlobal>.Instance.CreateMainMenu();
			GameRun.TapButton(GameRun.Panel(GameRun.Panel(root, "m_top"), "m_btl_btn"));
			Assert.True(run.UntilScene("QuestScene", 3000));
			Assert.Equal(3, ArenaScene.BattleClass);
			Assert.Contains("/quiz/arena/start", run.Commands);
			return UntilQuestion();
		}

		// The arena's result panel once its OK button is in.
		private static clQGuiArenaResultRoot ArenaResult(QuestScene scene)
		{
			Assert.True(Play.Until(() => scene.StepName == "result_arena", 6000));
			clQGuiArenaResultRoot panel = Play.Field<LuaInterface.Lua>(scene, "m_lua")["gArenaPanel"] as clQGuiArenaResultRoot;
			clQGuiBase result = Play.Field<clQGuiBase>(panel, "m_res");
			GameRun.UntilOn(() => Play.Field<clQGuiBase>(result, "m_ok_btn"));
			return panel;
		}

		[Fact]
		public void AnArenaBattleWonShowsItsPlaceThePointsAndRewardsThenTheClassUp()
		{
			using (GameRun run = new GameRun())
			{
				QuestScene scene = ArenaBattle(run, 4);
				Play_(scene, true);
				Assert.True(Play.Until(() => run.Commands.Contains("/quiz/arena/result"), 3000));
				// A tournament battle: the player's ghost goes with the result, in first place.
				Assert.True(QuestDataManager.Instance.QuestData.IsTournament);
				Assert.Equal(1L, Convert.ToInt64(((System.Collections.Generic.List<object>)Assert.Single((System.Collections.Generic.List<object>)Sent("/quiz/arena/result")[4]))[0]));

				// Ahead of every ghost: first place, 1350 to 1395 points, one reward, not retired.
				clQGuiArenaResultRoot panel = ArenaResult(scene);
				Assert.IsType<clQGuiArenaRank01Result>(panel);
				Assert.Equal(1, scene.Rank);
				clQGuiBase result = Play.Field<clQGuiBase>(panel, "m_res");
				Assert.Equal(new[] { "1350", "1395", "45" }, new[] { "beforpoint", "afterpoint", "uppoint" }.Select(id => Text(result, "sw_result_" + id)));
				Assert.False(Shown(result, "retire"));
				Assert.Equal(1, Play.Field<System.Collections.IList>(panel.ResultRewardIcon, "m_item_info").Count);

				// OK: the class rose from 3 to 4, its emblem rises.
				GameRun.TapButton(Play.Field<clQGuiBase>(result, "m_ok_btn"));
				clQGuiBase classUp = null;
				GameRun.UntilOn(() => classUp = Play.Field<LuaInterface.Lua>(scene, "m_lua")["gClassUp"] as clQGuiBase);
				Assert.IsType<clQGuiArenaClassup04Anim>(classUp);
				GameRun.Tap(270, 480);
				Assert.Equal("MapScene", Next());
			}
		}

		[Fact]
		public void AnArenaBattleLostIsReportedRetiredInLastPlaceWithoutAClassUp()
		{
			using (GameRun run = new GameRun())
			{
				QuestScene scene = ArenaBattle(run, 3);
				Play_(scene, false);
				Assert.Equal(QuestData.eQuestStatus.FAILED, QuestDataManager.Instance.QuestData.Result.Status);
				clQGuiArenaResultRoot panel = ArenaResult(scene);
				Assert.IsType<clQGuiArenaRankDefResult>(panel);
				Assert.Equal(4, scene.Rank);
				// The ghosts' panel shows the player last too.
				Assert.Equal("battle_ghost_rank_4", ((ImageView)Play.Field<Layout>(scene.GetGhostInfoGUI(), "layout").FindViewByExId("sw_ghost_info_my_rank")).UVData.name);
				Assert.True(Shown(Play.Field<clQGuiBase>(panel, "m_res"), "retire"));
				GameRun.TapButton(Play.Field<clQGuiBase>(Play.Field<clQGuiBase>(panel, "m_res"), "m_ok_btn"));
				Assert.Equal("MapScene", Next());
			}
		}

		[Fact]
		public void AGWCBattleWonShowsThePointsGainedAndTheCupsRewards()
		{
			using (GameRun run = new GameRun())
			{
				GameRun.SaveReturningPlayer();
				run.StartBehindTheCheck();
				TitleScene2 title = run.UntilTitle();
				Assert.True(Play.Until(() => Play.Field<object>(title, "phase_").ToString() == "FCP_TITLE_ACTIVE_WAIT", 3000));
				LocalSceneList list = Play.Field<LocalSceneList>(title, "m_local_scene");
				GWCScene gwc = new GWCScene(list);
				list.PushScene(gwc);
				clQGuiGWCTop top = null;
				GameRun.UntilOn(() => top = (clQGuiGWCTop)GameRun.Panel(gwc, "m_top"), 900);
				GameRun.TapButton(GameRun.Panel(top.Info, "m_Decide"));
				clQGuiTournamentTop entry = null;
				GameRun.UntilOn(() => entry = (clQGuiTournamentTop)GameRun.Panel(gwc, "m_tour"));
				Singleton<BelratorGlobal>.Instance.CreateMainMenu();
				GameRun.TapButton(GameRun.Panel(entry, "m_Decide"));
				Assert.True(run.UntilScene("QuestScene", 3000));
				QuestScene scene = UntilQuestion();
				// The rivals' ghosts race the party: their names and places.
				GameRun.UntilOn(() => scene.GetGhostInfoGUI());
				Assert.Equal(new[] { "Ren", "Oto" }, Play.Field<clQGuiBase[]>(scene.GetGhostInfoGUI(), "m_rows").Select(r => Text(r, "sw_ghost_info_row_name")));
				Assert.Equal(new[] { 1, 1 }, QuestDataManager.Instance.QuestData.GhostDatas.Select(g => g.Rank));
				Play_(scene, true);
				Assert.True(Play.Until(() => run.Commands.Contains("/quiz/gwc/result"), 3000));
				Assert.Single((System.Collections.Generic.List<object>)Sent("/quiz/gwc/result")[4]);

				// The cup's points as the EXP pop-up's gain (180, rank level 3), then its two rewards.
				clQGuiResultPop00 exp = scene.GetResultPop00();
				Assert.True(Play.Until(() => Play.Field<clQGuiBase.emPhase>(exp, "m_phase") == clQGuiBase.emPhase.ON_01, 6000));
				Assert.Equal("180", Text(exp, "root_res_00_exp_num"));
				Assert.Equal("3", Text(exp, "root_res_00_lv_num"));
				Assert.Equal(2, Rewards(ExpThenRewards(scene)));
				Assert.Equal(3, QuestDataManager.Instance.QuestData.GWCInfo.Rank);
			}
		}
	}
}
