using System;
using System.Collections.Generic;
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
	/// The quest battle, begun behind the licence check by giving the session a login answer: the
	/// quest started on the server stand-in, then the quest scene opened as the map opens it.
	/// </summary>
	public class QuestTests : IDisposable
	{
		public void Dispose()
		{
			Application.LoadLevel("EmptyScene");
			Engine.Frame();
			Engine.Frame();
			Singleton<BelratorGlobal>.Instance.QuestData = null;
		}

		// Logged in, tables, banks and scripts loaded, quest 101 started as the server answers it.
		private static QuestData StartQuest()
		{
			Play.Server();
			AuthLogin login = new AuthLogin();
			login.response_.ResponseCode = ResponseCode.Ok;
			login.response_.UserId = 6006;
			login.response_.SessionId = "sess-quest";
			Assert.True(SingletonMonoBehaviour<NetGameSession>.Instance.SetResponse(login));
			BelratorGlobal global = Singleton<BelratorGlobal>.Create();
			Assert.True(global.LoadDataAfterLogin());
			Singleton<DlMessageManager>.Instance.LoadMessageData();
			Assert.True(Play.Until(() => global.IsReadyLuaScript() & !Singleton<DlMessageManager>.Instance.IsLoadingAssetBundleData(), 30000));
			QuestData quest = new QuestData();
			quest.Request(101, 1, 0, 1, -1, -1, -1);
			Assert.True(Play.Until(() => quest.Wait() != 0, 30000));
			global.QuestData = quest;
			// The bottom menu the map made before the battle.
			global.CreateMainMenu();
			return quest;
		}

		// The quest scene opened and run until its first question is asked.
		private static QuestScene UntilQuestion()
		{
			StartQuest();
			Application.LoadLevel("QuestScene");
			Assert.True(Play.Until(() => QuestScene.Instance != null));
			QuestScene scene = QuestScene.Instance;
			Assert.True(Play.Until(() => Play.Field<LuaInterface.Lua>(scene, "m_lua") != null && scene.StepName == "answer", 30000));
			return scene;
		}

		// The question the window shows.
		private static string Question(QuestScene scene)
		{
			return ((TextView)Play.Field<Layout>(scene.GetQuestionUI(), "layout").FindViewByExId("sw_quiz_wind_txt")).Text;
		}

		// Taps an answer button (0 to 3, or 0 and 1 in a treasure room) once the buttons are in, then
		// runs until the next question.
		private static void Answer(QuestScene scene, int no)
		{
			clQGuiBase answers = (scene.GetCurrentQuizType() == 1) ? (clQGuiBase)scene.GetAnswer2UI() : scene.GetAnswerUI();
			clQGuiButton button = Play.Field<clQGuiButton[]>(answers, "m_btn")[no];
			Assert.True(Play.Until(() => Play.Field<clQGuiBase.emPhase>(answers, "m_phase") == clQGuiBase.emPhase.ON_00));
			GameRun.TapButton(button);
			Assert.True(Play.Until(() => scene.StepName != "answer"));
		}

		private static int[] EnemyHp(QuestScene scene)
		{
			return Enumerable.Range(0, scene.GetNumEnemys()).Select(i => scene.GetEnemy(i).HP).ToArray();
		}

		// The party panel's HP bars, in percent.
		private static float[] DeckHp(QuestScene scene)
		{
			return Play.Field<clQGuiBtlCardHpBar[]>(scene.GetDeckUI(), "m_hpBar").Select(b => Play.Field<float>(b, "m_target")).ToArray();
		}

		private static int PartyHp(QuestScene scene)
		{
			return Enumerable.Range(0, scene.GetNumPartyMembers()).Sum(i => scene.GetPartyMember(i).HP);
		}

		[Fact]
		public void ARightAnswerAttacksWithChainsAWrongOneDoesNotAndEnemiesStrikeOnTheirTurn()
		{
			// The first pack holds one question: the next come from the packs asked for after it.
			Play.Server().Api.AnswerNext("/quiz/quiz_data/quiz_pack4", GameDataTests.Reply(0, new object[] {
				new object[] { 4009, 5, "Who painted the Mona Lisa?", "Leonardo da Vinci", "Michelangelo", "Raphael", "Donatello", 1, 88, 1 } }));
			QuestScene scene = UntilQuestion();
			QuestDataManager.QuizData quiz = (QuestDataManager.QuizData)Play.Field<LuaInterface.Lua>(scene, "m_lua")["gQuizData"];
			Assert.Equal(quiz.Question, Question(scene));
			Assert.Equal(quiz.Answer, Play.Field<clQGuiButton[]>(scene.GetAnswerUI(), "m_btn").Select(b => ((TextView)Play.Field<Layout>(b, "layout").FindViewByExId("sw_quiz_btn_anim_txt")).Text));
			int partyHp = PartyHp(scene);

			// Right: the first members' blows fell the first enemy (380), the others hit the second
			// (420); each blow's damage shows over the enemy hit, whose bar shows the HP left. The
			// fallen enemy leaves as the turn ends.
			Answer(scene, scene.GetCurrentQuizCorrectNo() - 1);
			Assert.Equal(1, scene.ChainNum);
			Assert.Equal(new[] { 0, 58 }, EnemyHp(scene));
			Func<Enemy, int[]> shown = e => Play.Field<clQGuiBtlDmgNum[]>(e, "m_damageUI").Where(n => Play.Field<Layout>(n, "layout").Root.enabled).Select(n => Play.Field<int>(n, "m_value")).ToArray();
			Assert.Equal(new[] { 135, 149, 163 }, shown(scene.GetEnemy(0)));
			Assert.Equal(new[] { 185, 177 }, shown(scene.GetEnemy(1)));
			clQGuiBase info = Play.Field<clQGuiBase>(scene.GetEnemy(1), "m_infoUI");
			GameRun.UntilOn(() => info);
			Assert.Equal(100f * 58 / 420, Play.Field<float>(Play.Field<clQGuiBase>(info, "m_bar"), "m_target"), 3);
			Assert.True(Play.Until(() => scene.GetNumEnemys() == 1));

			// Wrong: no blow, the chain is broken; the enemy's turn comes and it strikes.
			Assert.True(Play.Until(() => scene.StepName == "answer"));
			int right = scene.GetCurrentQuizCorrectNo() - 1;
			Answer(scene, (right + 1) % 4);
			Assert.Equal(0, scene.ChainNum);
			Assert.Equal(new[] { 58 }, EnemyHp(scene));
			Assert.True(PartyHp(scene) < partyHp);
			// The party panel's bars follow the members' HP.
			Assert.Equal(Enumerable.Range(0, 5).Select(i => 100f * scene.GetPartyMember(i).HP / scene.GetPartyMember(i).HPMAX), DeckHp(scene));
			Assert.Contains(DeckHp(scene), p => p < 100f);

			// A time-out is a wrong answer.
			Assert.True(Play.Until(() => scene.StepName == "answer"));
			Assert.True(Play.Until(() => scene.StepName != "answer", 600));
			Assert.Equal(new[] { 58 }, EnemyHp(scene));

			// The wave falls: the next one comes in.
			Assert.True(Play.Until(() => scene.StepName == "answer"));
			Answer(scene, scene.GetCurrentQuizCorrectNo() - 1);
			Assert.True(Play.Until(() => scene.WaveIndex == 1));
			Assert.True(Play.Server().Api.Requests.Count(r => r.Key == "/quiz/quiz_data/quiz_pack4") >= 2);
		}

		[Fact]
		public void ARightAnswerInTheTreasureRoomOpensItsChests()
		{
			QuestScene scene = UntilQuestion();
			while (scene.WaveIndex == 0)
			{
				Answer(scene, scene.GetCurrentQuizCorrectNo() - 1);
				Assert.True(Play.Until(() => scene.StepName == "answer" || scene.WaveIndex != 0));
			}
			Assert.True(Play.Until(() => scene.StepName == "answer"));

			// The two-choice questions come in order; two chests stand, shut.
			Assert.Equal(1, scene.GetCurrentQuizType());
			Assert.Equal("A marathon is longer than 40 kilometres.", Question(scene));
			LuaInterface.LuaTable chests = (LuaInterface.LuaTable)Play.Field<LuaInterface.Lua>(scene, "m_lua")["gTreasures"];
			GameObject chest = (GameObject)chests[1];
			Assert.Equal(2, chests.Values.Count);
			Answer(scene, scene.GetCurrentQuizCorrectNo() - 1);
			Assert.True(chest.animation.IsPlaying("open"));
			QuestData.QuestResult result = QuestDataManager.Instance.QuestData.Result;
			Assert.Equal(new[] { "1:2x3", "2:3x1" }, Enumerable.Range(0, result.NumTreasure).Select(i => result.GetTreasure(i)).Select(t => t.Treasure + ":" + t.TreasureType + "x" + t.TreasureNum));

			// The chests go with the room; the boss wave's models load and it follows.
			Assert.True(Play.Until(() => scene.WaveIndex == 2 && scene.StepName == "answer"));
			Assert.False(chest);
			Assert.Equal(new[] { 1500 }, EnemyHp(scene));
		}

		// The party wiped by the enemies' turn after a wrong answer: the continue is offered.
		private static clQGuiBase Wipe(QuestScene scene)
		{
			for (int i = 0; i < scene.GetNumPartyMembers(); i++)
			{
				scene.GetPartyMember(i).HP = 0;
			}
			Answer(scene, scene.GetCurrentQuizCorrectNo() % 4);
			Assert.Equal("continue", scene.StepName);
			Assert.True(Enumerable.Range(0, 5).All(i => Play.Field<bool[]>(scene.GetDeckUI(), "m_dead")[i] && DeckHp(scene)[i] == 0f));
			clQGuiBase ask = scene.GetPopupWindowContinue();
			GameRun.UntilOn(() => ask);
			Assert.Equal("Your party has fallen. Continue for 5 gems?", Singleton<MessageManager>.Instance.GetMessage("T_Map_Quest", "quest_continue_txt"));
			return Play.Field<clQGuiBase>(ask, "m_popup");
		}

		[Fact]
		public void AContinueTakenBringsThePartyBackWithFullHp()
		{
			QuestScene scene = UntilQuestion();
			Singleton<BelratorGlobal>.Instance.PlayerInfo.Jems = 12;
			// The reply's player values (level, EXP, next, coins, MP, max, seconds, gems, ...) hold the gems left.
			Play.Server().Api.AnswerNext("/quiz/shop/continue", GameDataTests.Reply(0, new object[] { 12, 340, 600, 2500, 30, 30, 0, 7, 150, 50, 40 }));
			GameRun.TapButton(Play.Field<clQGuiButton>(Wipe(scene), "m_btn_01"));
			Assert.True(Play.Until(() => scene.StepName == "answer"));
			Assert.True(Enumerable.Range(0, scene.GetNumPartyMembers()).All(i => scene.GetPartyMember(i).HP == scene.GetPartyMember(i).HPMAX));
			Assert.True(Enumerable.Range(0, 5).All(i => !Play.Field<bool[]>(scene.GetDeckUI(), "m_dead")[i] && DeckHp(scene)[i] == 100f));
			Assert.Equal(7, Singleton<BelratorGlobal>.Instance.PlayerInfo.Jems);
			Assert.Contains("/quiz/shop/continue", Play.Server().Api.Requests.Select(r => r.Key));
		}

		[Fact]
		public void AContinueIsRefusedWhenTheGemsFallShortAndDeclinedItEndsTheQuest()
		{
			QuestScene scene = UntilQuestion();
			// The server's refusal: a code above 1 (1 is a continue taken), the gems fall short.
			Play.Server().Api.AnswerNext("/quiz/shop/continue", GameRun.CodeOnly((ResponseCode)2));
			GameRun.TapButton(Play.Field<clQGuiButton>(Wipe(scene), "m_btn_01"));
			Assert.True(Play.Until(() => scene.StepName == "gameover"));
			Assert.True(GameRun.Running(scene.GetGameOverUI()));
			// The question goes with the battle.
			Assert.True(Play.Until(() => !scene.GetQuestionUI().IsOn() && !scene.GetAnswerUI().IsOn()));
			Assert.Equal(0, scene.GetPartyMember(0).HP);
		}

		[Fact]
		public void AQuestWonSendsItsResult()
		{
			int sentBefore = Play.Server().Api.Requests.Count(r => r.Key == "/quiz/quest/result");
			QuestScene scene = UntilQuestion();
			float asked = Time.time;
			while (scene.StepName == "answer")
			{
				Answer(scene, scene.GetCurrentQuizCorrectNo() - 1);
				Assert.True(Play.Until(() => scene.StepName == "answer" || scene.StepName.StartsWith("result")));
			}
			Assert.True(Play.Until(() => scene.StepName == "result_send"));
			Assert.True(GameRun.Running(scene.GetVictoryUI()));
			Assert.True(Play.Until(() => Play.Server().Api.Requests.Count(r => r.Key == "/quiz/quest/result") > sentBefore));
			Assert.Equal(QuestData.eQuestStatus.SUCCESS, QuestDataManager.Instance.QuestData.Result.Status);

			// It carries each question's log (four choices, the treasure room's two; all right), the
			// best chain (the four-choice answers in a row) and each genre's right answers.
			byte[] body = Play.Server().Api.Requests.Last(r => r.Key == "/quiz/quest/result").Value;
			List<object> sent = (List<object>)new MiniMessagePack.MiniMessagePacker().Unpack(body.Skip(Array.IndexOf(body, (byte)'\n') + 1).ToArray());
			List<object> four = (List<object>)sent[7], two = (List<object>)sent[8];
			Assert.Single(two);
			Assert.All(four.Concat(two), q => Assert.Equal(1L, Convert.ToInt64(((List<object>)q)[2])));
			int answered = four.Count + two.Count;
			Assert.True(four.Count >= 3);
			Assert.Equal(four.Count, Convert.ToInt64(sent[12]));
			Assert.Equal(answered, sent.Skip(13).Take(6).Sum(Convert.ToInt64));
			// The turns (one a question) and the time (in hundredths) count from the quest's start.
			Assert.Equal(answered, Convert.ToInt64(sent[5]));
			Assert.InRange(Convert.ToInt64(sent[6]), 100, (Time.time - asked + 2) * 100);
		}

		[Fact]
		public void AQuestLoadsWithTheLoadingPopUpCountingUp()
		{
			StartQuest();
			Application.LoadLevel("QuestScene");
			Assert.True(Play.Until(() => QuestScene.Instance != null));
			QuestScene scene = QuestScene.Instance;
			List<int> shown = new List<int>();
			Assert.True(Play.Until(() =>
			{
				QuestLoadPercent bar = Play.Field<QuestLoadPercent>(scene, "m_load_percent");
				clQGuiBase popup = (bar != null) ? Play.Field<clQGuiBase>(bar, "m_qgui_data_download") : null;
				if (popup != null && popup.IsReady())
				{
					string text = ((TextView)Play.Field<Layout>(popup, "layout").FindViewByExId("root_dl_per")).Text;
					if (text.Length > 0)
					{
						shown.Add(int.Parse(text.TrimEnd('%')));
					}
				}
				return QuestDataManager.Instance.State == QuestDataManager.eState.READY;
			}, 30000));
			Assert.Equal(shown.OrderBy(p => p), shown);
			Assert.True(shown.Count > 1 && shown.First() < shown.Last());

			// Then the field: the stage, the party of the start reply, the first wave's enemies.
			Assert.True(Play.Until(() => scene.StepName == "start"));
			Assert.Equal("ST002(Clone)", ((GameObject)Play.Field<LuaInterface.Lua>(scene, "m_lua")["gStage"]).name);
			Assert.Equal(new[] { 10001, 10002, 10003, 10004, 10005 }, Enumerable.Range(0, scene.GetNumPartyMembers()).Select(i => Play.Field<CardData>(scene.GetPartyMember(i), "m_cardData").ID));
			Assert.Equal(5, Play.Field<int>(scene.GetDeckUI(), "m_memberNum"));
			Assert.Equal(new[] { 380, 420 }, Enumerable.Range(0, scene.GetNumEnemys()).Select(i => scene.GetEnemy(i).HP));
			Assert.True(GameRun.Running(scene.GetStartUI()));
		}
	}
}
