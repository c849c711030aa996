using System;
using System.Linq;
using System.Reflection;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;
using LandeLor.Net;
using UnityEngine;
using Xunit;

namespace LandeLor.Tests
{
	/// <summary>
	/// The quest battle's pause and retire, its story talks, and a quest killed mid-battle going on
	/// at its saved wave after the login says so.
	/// </summary>
	public class QuestPauseResumeTests : IDisposable
	{
		public void Dispose()
		{
			Application.LoadLevel("EmptyScene");
			Engine.Frame();
			Engine.Frame();
			// A battle that had gone back to the map asks for the map in that frame, and the last
			// scene asked for wins: the empty scene is asked for again. The map's loading display,
			// up from its Awake until its map is in, goes down with it.
			if (Application.loadedLevelName != "EmptyScene")
			{
				Application.LoadLevel("EmptyScene");
				Engine.Frame();
			}
			GameManager.Instance.LoadingInfo = false;
			Singleton<BelratorGlobal>.Instance.QuestData = null;
			Singleton<BelratorGlobal>.Instance.QuestResumeData = null;
			InputManager.Instance.BackKeyAble = true;
		}

		// Logged in through the session, data loaded, quest 101 started (as the server answers
		// it, or with the start reply given) and its scene opened as the map opens it: the first
		// question.
		private static QuestScene UntilQuestion(byte[] start = null, Action<QuestData> setUp = null)
		{
			Play.Server();
			AuthLogin login = new AuthLogin();
			login.response_.ResponseCode = ResponseCode.Ok;
			login.response_.SessionId = "sess-pause";
			Assert.True(SingletonMonoBehaviour<NetGameSession>.Instance.SetResponse(login));
			BelratorGlobal global = Singleton<BelratorGlobal>.Create();
			Assert.True(global.LoadDataAfterLogin());
			global.CreateStaticLayout();
			Singleton<DlMessageManager>.Instance.LoadMessageData();
			Assert.True(Play.Until(() => global.IsReadyLuaScript() & global.IsReadyStaticLayout() & !Singleton<DlMessageManager>.Instance.IsLoadingAssetBundleData(), 30000));
			if (start != null)
			{
				Play.Server().Api.AnswerNext("/quiz/quest/start", start);
			}
			QuestData quest = new QuestData();
			quest.Request(101, 1, 0, 1, -1, -1, -1);
			Assert.True(Play.Until(() => quest.Wait() != 0, 30000));
			setUp?.Invoke(quest);
			global.QuestData = quest;
			global.CreateMainMenu();
			Application.LoadLevel("QuestScene");
			return UntilAnswer();
		}

		private static QuestScene UntilAnswer()
		{
			Assert.True(Play.Until(() => QuestScene.Instance != null, 30000));
			QuestScene scene = QuestScene.Instance;
			Assert.True(Play.Until(() => Play.Field<LuaInterface.Lua>(scene, "m_lua") != null && scene.StepName == "answer", 30000));
			return scene;
		}

		// Right answers until the wave of that index has come.
		private static void UntilWave(QuestScene scene, int wave)
		{
			while (scene.WaveIndex < wave)
			{
				clQGuiBase answers = (scene.GetCurrentQuizType() == 1) ? (clQGuiBase)scene.GetAnswer2UI() : scene.GetAnswerUI();
				Assert.True(Play.Until(() => Play.Field<clQGuiBase.emPhase>(answers, "m_phase") == clQGuiBase.emPhase.ON_00));
				GameRun.TapButton(Play.Field<clQGuiButton[]>(answers, "m_btn")[scene.GetCurrentQuizCorrectNo() - 1]);
				Assert.True(Play.Until(() => scene.StepName == "answer" || scene.WaveIndex >= wave, 3000));
			}
		}

		// A button of the pause pop-up, once the pop-up is up.
		private static clQGuiBase Button(QuestInterrupt pause, string field)
		{
			clQGuiBase button = Play.Field<clQGuiBase>(Play.Field<clQGuiBase>(Play.Field<clQGuiInterrupt>(pause, "m_pop"), "m_anim"), field);
			GameRun.UntilOn(() => button);
			return button;
		}

		[Fact]
		public void TheRetireButtonPausesTheBattleResumeGoesOnTheBackKeyPausesAgainAndRetireEndsTheQuestFailed()
		{
			QuestScene scene = UntilQuestion();
			GameRun.UntilOn(() => scene.GetAnswerUI());
			GameRun.TapButton(Play.Field<clQGuiBase>(scene.GetBtlInfoUI(), "m_button"));
			Assert.True(Play.Until(() => scene.StepName == "pause"));
			QuestInterrupt pause = (QuestInterrupt)Play.Field<LuaInterface.Lua>(scene, "m_lua")["gPause"];
			Assert.Equal("The battle is paused. Retire from the quest? A retired quest counts as failed.",
				GameRun.Shows(() => Play.Field<clQGuiBase>(Play.Field<clQGuiInterrupt>(pause, "m_pop"), "m_anim"), "sw_interrupt_poptxt_00"));

			// The time stands still (a question's limit is 15 s), its gauge too, and the back key is held.
			ViewBase gauge = Play.Field<Layout>(scene.GetQuestionBaseUI(), "layout").FindViewById("time_gauge");
			float left = gauge.Width;
			Assert.InRange(left, 1, 499);
			Input.QueueKeyDown(KeyCode.Escape);
			Assert.False(Play.Until(() => scene.StepName != "pause", 600));
			Assert.Equal(left, gauge.Width);
			GameRun.TapButton(Button(pause, "m_btn_in"));
			Assert.True(Play.Until(() => scene.StepName == "answer"));
			Assert.True(Play.Until(() => gauge.Width < left));
			Assert.True(Play.Until(() => InputManager.Instance.BackKeyAble));
			// The question waits for its answer as before the pause.
			Assert.False(Play.Until(() => scene.StepName != "answer", 90));

			// The back key pauses again; retire sends the quest as failed.
			Input.QueueKeyDown(KeyCode.Escape);
			Assert.True(Play.Until(() => scene.StepName == "pause"));
			GameRun.TapButton(Button(pause, "m_btn_re"));
			Assert.True(Play.Until(() => scene.StepName.StartsWith("result")));
			Assert.Equal(QuestData.eQuestStatus.FAILED, QuestDataManager.Instance.QuestData.Result.Status);
			Assert.True(Play.Until(() => Play.Server().Api.Requests.Any(r => r.Key == "/quiz/quest/result")));
			// Its result comes up.
			GameRun.UntilOn(() => scene.GetResultPop00());
		}

		[Fact]
		public void AStoryWavePlaysItsTalkOverTheBattleAndTheNextWaveFollowsOnceItEnds()
		{
			object[] Foe(int id, int hp) => new object[] { id, hp, 40, 0, 0, 0, 1, 2, 0, 0, 0, 0, 0 };
			byte[] start = GameDataTests.Reply(0, 1,
				Enumerable.Range(1, 5).Select(i => (object)new object[] { 10000 + i, i, 5, 420, 135, 0, 0 }).ToArray(),
				new object[] {
					new object[] { 1, 0, 0, new object[] { Foe(10009, 100) }, new object[0] },
					new object[] { 3, 0, 1, new object[0], new object[0] },
					new object[] { 1, 1, 0, new object[] { Foe(10011, 1500) }, new object[0] },
				},
				new object[0], 102, 0);
			QuestScene scene = UntilQuestion(start);
			UntilWave(scene, 1);
			Assert.True(scene.IsRunTalk());
			clQGuiTalk talk = Singleton<BelratorGlobal>.Instance.TalkFrame;
			GameRun.UntilOn(() => talk);
			// The talk camera, a copy of its prefab with its own camera, is on.
			GameObject camera = Singleton<BelratorGlobal>.Instance.TalkCamera;
			Assert.True(camera.activeInHierarchy);
			Assert.Same(camera, camera.GetComponent<Camera>().gameObject);
			Assert.StartsWith("A cold wind blows", Play.Field<TextView>(talk, "m_text_view").Text);
			// The battle waits under the talk.
			Assert.False(Play.Until(() => scene.WaveIndex != 1, 300));
			GameRun.TapButton(talk);
			Assert.True(Play.Until(() => scene.WaveIndex == 2 && scene.StepName == "answer", 3000));
			Assert.Equal(new[] { 1500 }, Enumerable.Range(0, scene.GetNumEnemys()).Select(i => scene.GetEnemy(i).HP));
			Assert.True(QuestDataManager.Instance.QuestData.BattleDatas[1].Success);
		}

		[Fact]
		public void AQuestKilledMidBattleGoesOnAtItsSavedWaveWhenTheLoginSaysSo()
		{
			using (GameRun run = new GameRun())
			{
				// The treasure room reached with a member hurt: the quest is saved at its start.
				QuestScene scene = UntilQuestion();
				scene.GetPartyMember(2).HP = 123;
				UntilWave(scene, 1);
				Assert.True(Play.Until(() => scene.StepName == "answer"));

				// The app is killed; the next start logs in with the quest under way.
				typeof(GameRun).GetMethod("Clear", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
				GameRun.SaveReturningPlayer();
				int sent = run.Commands.Count;
				run.Server.Api.AnswerNext("/quiz/auth/login", GameDataTests.Reply(0, "sess42", 42, 100, 1, 1, 0, 200, 0, 1, 0, "ldl-blake-salt-42"));
				run.Start();
				TitleScene2 title = run.UntilTitle();
				GameRun.UntilOn(() => GameRun.Panel(title, "m_qgui_title"), 900);
				Assert.True(Play.Until(() => Play.Field<object>(title, "phase_").ToString() == "FCP_TITLE_ACTIVE_WAIT"));
				GameRun.TapButton(Play.Field<clQGuiButton[]>(GameRun.Panel(title, "m_qgui_title"), "m_buttons")[clQGuiTitle.BTN_START]);

				// The map hands the saved quest to the battle, which goes on in the treasure room.
				Assert.True(run.UntilScene("QuestScene", 900));
				scene = UntilAnswer();
				Assert.Equal(1, scene.WaveIndex);
				Assert.Equal(1, scene.GetCurrentQuizType());
				Assert.Equal(123, scene.GetPartyMember(2).HP);
				Assert.True(QuestDataManager.Instance.QuestData.BattleDatas[0].Success);
				// The turns go on from the saved wave's (two questions won the first wave).
				Assert.Equal(3, Convert.ToInt32(Play.Field<LuaInterface.Lua>(scene, "m_lua")["gTurnNum"]));
				Assert.Equal(new[] { "/quiz/auth/login", "/quiz/quest/map" }, run.Commands.Skip(sent).Where(c => !c.StartsWith("/quiz/quiz_data")));
				Assert.Equal(0, Singleton<BelratorGlobal>.Instance.ResumeFlag);
			}
		}

		private static bool On(clQGuiBase panel)
		{
			return Play.Field<clQGuiBase.emPhase>(panel, "m_phase") == clQGuiBase.emPhase.ON_00;
		}

		[Fact]
		public void AnEndlessDungeonBattleShowsItsWaveClearsThenTheFinishTheRatingAndTheRewards()
		{
			// The dungeon's eleventh battle (ten won on its earlier floors, the best so far).
			QuestScene scene = UntilQuestion(null, quest =>
			{
				quest.BattleNumOffset = 10;
				quest.EndlessDungeonInfo = new QuestData.EndlessDungeonInfoData { ClearWave = 10, ClearTurn = 30, ClearTime = 200 };
			});
			UntilWave(scene, 1);
			clQGuiInfiniteWaveClear banner = scene.GetInfiniteWaveClearGUI();
			Assert.True(GameRun.Running(banner) && Play.Field<clQGuiBase.emPhase>(banner, "m_phase") != clQGuiBase.emPhase.OFF_00);
			Layout layout = Play.Field<Layout>(banner, "layout");
			Assert.Equal(new[] { "bte_num_01", "bte_num_01" }, new[] { "swtex_wave_num_num_00", "swtex_wave_num_num_10" }.Select(id => ((ImageView)layout.FindViewByExId(id)).UVData.name));

			// Retired: the challenge is finished and the result sent; a new record is excellent.
			Play.Server().Api.AnswerNext("/quiz/quest/result", GameDataTests.Reply(0, 3, 120, new object[] { new object[] { 12, 980, 1100, 1300 } }, 0, 0, 0,
				new object[0], new object[0], new object[] { new object[] { 7, 4, 20, 1, 3600, new object[] { new object[] { 1, 3, 2 } } } }));
			Assert.True(Play.Until(() => scene.StepName == "answer"));
			Input.QueueKeyDown(KeyCode.Escape);
			Assert.True(Play.Until(() => scene.StepName == "pause"));
			GameRun.TapButton(Button((QuestInterrupt)Play.Field<LuaInterface.Lua>(scene, "m_lua")["gPause"], "m_btn_re"));
			Assert.True(Play.Until(() => scene.StepName == "inf_send"));
			Assert.True(GameRun.Running(scene.GetInfiniteCharrengeFinGUI()));
			clQGuiInfiniteEstimateResRoot rating = scene.GetInfiniteEstimateGUI(2);
			Assert.Equal("11", GameRun.Shows(() => Play.Field<clQGuiBase>(rating, "m_res"), "swtex_mugen_res_num", 3000));
			Assert.True(((ImageView)((AbsoluteLayout)Play.Field<Layout>(Play.Field<clQGuiBase>(rating, "m_res"), "layout").Root.FindViewById("res1")).FindViewByExId("swtex_mugen_res_newrec")).enabled);
			Assert.Equal(QuestData.eQuestStatus.FAILED, QuestDataManager.Instance.QuestData.Result.Status);

			// OK: the rewards the reply gives; OK again goes back to the map.
			GameRun.TapButton(Play.Field<clQGuiBase>(rating, "m_OK"));
			clQGuiInfiniteRewardResRoot reward = scene.GetInfiniteRewardGUI();
			GameRun.UntilOn(() => reward);
			Assert.Single(Play.Field<System.Collections.Generic.List<clQGuiInfiniteRewardIcon>>(Play.Field<clQGuiBase>(reward, "m_res"), "m_rewards"));
			GameRun.TapButton(Play.Field<clQGuiBase>(reward, "m_OK"));
			Assert.True(Play.Until(() => Play.Field<string>(scene, "m_next_scene") == "MapScene"));

			// The rating's rule: as many battles in fewer turns is great, fewer battles good.
			LuaInterface.LuaFunction rate = Play.Field<LuaInterface.Lua>(scene, "m_lua").GetFunction("EndlessRating");
			QuestData.EndlessDungeonInfoData best = new QuestData.EndlessDungeonInfoData { ClearWave = 10, ClearTurn = 30, ClearTime = 200 };
			Assert.Equal("1 False True False", string.Join(" ", rate.Call(best, 10, 25, 250)));
			Assert.Equal("0 False False False", string.Join(" ", rate.Call(best, 9, 5, 10)));
		}

		[Fact]
		public void ALoginFlagWithNoUsableSaveResumesNothingAndDropsTheSave()
		{
			using (GameRun run = new GameRun())
			{
				BelratorGlobal global = Singleton<BelratorGlobal>.Instance;
				// No flag: a save is left as it is.
				QuestResumeData.SaveProvisionalDataToProfile(101, 1, 0, 0, 0, 0f);
				Assert.False(QuestResume.Prepare());
				Assert.NotEqual(string.Empty, QuestResumeData.LoadFromProfile());

				// A quest asked for but never entered, or a save that cannot be read: dropped.
				foreach (string save in new[] { null, "not a save!" })
				{
					if (save != null)
					{
						NativePlugin.clKeyChain.Instance.Write(save, "/xoiena/gjy8ruy");
					}
					global.ResumeFlag = 1;
					Assert.False(QuestResume.Prepare());
					Assert.Equal(0, global.ResumeFlag);
					Assert.Equal(string.Empty, QuestResumeData.LoadFromProfile());
					Assert.Null(global.QuestResumeData);
				}
			}
		}
	}
}
