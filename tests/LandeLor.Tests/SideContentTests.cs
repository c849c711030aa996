/*
 * Side-content tests: each opens an arena, endless-dungeon or cup scene over a returning player's
 * title, drives its panels with taps and the back key, then checks the texts shown, the commands
 * sent and the scene the holder moves on to. Open waits for the title's active phase, then builds
 * the scene around the title's local scene list and pushes it. Where a test needs its own reply,
 * it queues one with AnswerNext before opening the scene; Reply packs such replies keyed by
 * position. Each test holds its GameRun in a using block, so the run is disposed even when an
 * assertion fails.
 */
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
	/// The map's side content, each opened as a local scene of a returning player's title (behind
	/// the licence check through the verified auth answer), as the map opens it on its own list.
	/// </summary>
	public class SideContentTests
	{
		/// <summary>
		/// Casts the view found by its ex-id to a text view; if no such view exists, or it is not a
		/// text view, the cast or the Text read throws and the test fails.
		/// </summary>
		internal static string Text(clQGuiBase panel, string exId)
		{
			return ((TextView)Play.Field<Layout>(panel, "layout").FindViewByExId(exId)).Text;
		}

		// A returning player's title, behind the check, with the scene pushed on its local list.
		internal static T Open<T>(GameRun run) where T : LocalSceneBase
		{
			GameRun.SaveReturningPlayer();
			run.StartBehindTheCheck();
			TitleScene2 title = run.UntilTitle();
			GameRun.UntilOn(() => GameRun.Panel(title, "m_qgui_title"), 900);
			// The scene is pushed only once the title's phase reads FCP_TITLE_ACTIVE_WAIT, after
			// its title panel has come on.
			Assert.True(Play.Until(() => Play.Field<object>(title, "phase_").ToString() == "FCP_TITLE_ACTIVE_WAIT"));
			LocalSceneList list = Play.Field<LocalSceneList>(title, "m_local_scene");
			// Activator needs T to have a public constructor taking the list; without one it
			// throws MissingMethodException.
			T scene = (T)System.Activator.CreateInstance(typeof(T), list);
			list.PushScene(scene);
			return scene;
		}

		// The back key as the scene holding the list routes it to the scene on top.
		private static void Back(LocalSceneBase scene)
		{
			// The two frames let the key take effect before the caller checks the scene.
			scene.PushBackKey();
			Engine.Frame();
			Engine.Frame();
		}

		[Fact]
		public void TheArenaShowsItsStateRulesAndClassRewards()
		{
			using (GameRun run = new GameRun())
			{
				ArenaScene arena = Open<ArenaScene>(run);
				clQGuiBase root = null;
				// The assignment inside the lambda keeps the last panel looked up, so root is
				// usable once the wait ends; it holds a second m_top with the texts.
				GameRun.UntilOn(() => root = GameRun.Panel(arena, "m_top"), 900);
				clQGuiBase top = GameRun.Panel(root, "m_top");
				Assert.Equal("1350", Text(top, "sw_arena_top_point"));
				Assert.Equal("5 days left", Text(top, "sw_arena_top_timetxt"));
				Assert.Equal("10", Text(GameRun.Panel(top, "m_btl_btn"), "sw_mp_mp_num"));
				Assert.Contains("/quiz/arena/show", run.Commands);

				GameRun.TapButton(GameRun.Panel(top, "m_rule_btn"));
				clQGuiBase rule = null;
				GameRun.UntilOn(() => rule = GameRun.Panel(arena, "m_rule"));
				List<clQGuiArenaRuleHead> heads = Play.Field<List<clQGuiArenaRuleHead>>(GameRun.Panel(rule, "m_frame"), "m_HeadList");
				Assert.Equal(3, heads.Count);
				Assert.Equal("Arena battles", Text(heads[0], "sw_heading_heading"));
				Assert.True(Play.Field<Layout>(heads[0], "layout").Root.IsVisible);
				// A tap on the screen point closes the rules pop-up, which then leaves the arena
				// and stops running.
				GameRun.Tap(270, 480);
				Assert.True(Play.Until(() => GameRun.Panel(arena, "m_rule") == null));
				Assert.False(GameRun.Running(rule));

				GameRun.TapButton(GameRun.Panel(top, "m_reward_btn"));
				clQGuiArenaRewardRoot reward = null;
				GameRun.UntilOn(() => reward = (clQGuiArenaRewardRoot)GameRun.Panel(arena, "m_reward"));
				Assert.Contains("/quiz/arena/reward", run.Commands);
				// A row a class band; the last band's two rewards in one row.
				Assert.Equal("Grand Wizard", reward.GetReward(5).ClassName);
				// Index 5 is the last row and 6 gives null, so six rows are shown.
				Assert.Equal("3%", reward.GetReward(5).Rate);
				Assert.Null(reward.GetReward(6));
				// Its monster's icon once it is in, beside the item.
				List<clQGuiArenaItemIcon> icons = Play.Field<List<clQGuiArenaItemIcon>>(Play.Field<clQGuiBase>(reward.GetReward(5), "m_item_ic"), "m_ic4");
				// The ?. gives a null name while the image has no UV data yet, so the wait below
				// keeps polling until the icon has loaded.
				System.Func<int, string> picture = i => ((ImageView)Play.Field<Layout>(icons[i], "layout").FindViewByExId("sw_item3_item_tex")).UVData?.name;
				Assert.True(Play.Until(() => picture(1) == "icon_00012"));
				Assert.Equal("item_3_3", picture(2));

				// The back key closes the pop-up, then leaves the arena.
				Back(arena);
				Assert.Null(GameRun.Panel(arena, "m_reward"));
				Assert.Equal(LocalSceneBase.STATE.eState_Update, arena.SceneState);
				Back(arena);
				Assert.True(Play.Until(() => arena.Parent.Count == 0));
			}
		}

		[Fact]
		public void AnArenaBattleNeedsTheMagicPowerItCosts()
		{
			using (GameRun run = new GameRun())
			{
				// A second short of a day left shows in hours.
				run.Server.Api.AnswerNext("/quiz/arena/show", Reply(0L, 86399L, 4L, 10L, 3L, "Adept", 1350L));
				ArenaScene arena = Open<ArenaScene>(run);
				clQGuiBase root = null;
				GameRun.UntilOn(() => root = GameRun.Panel(arena, "m_top"), 900);
				Assert.Equal("23 hours left", Text(GameRun.Panel(root, "m_top"), "sw_arena_top_timetxt"));
				// With 9 MP the battle is refused and a second try with 10 goes through, so the
				// battle costs 10 here.
				Singleton<BelratorGlobal>.Instance.PlayerInfo.MpNow = 9;
				GameRun.TapButton(GameRun.Panel(GameRun.Panel(root, "m_top"), "m_btl_btn"));
				Assert.Equal(Singleton<MessageManager>.Instance.GetMessage("T_Help", "arena_mp_short"), GameRun.Shows(() => arena.GetPopupWindow1(), "root_pop01_poptxt_00"));
				GameRun.TapPopUpOk();
				Assert.True(Play.Until(() => Play.Field<object>(arena.GetPopupWindow1(), "m_phase").ToString() == "OFF_00"));
				// The holder's next scene stays null: the refusal leaves nothing pending.
				Assert.Null(Play.Field<string>(run.Scene, "m_next_scene"));

				Singleton<BelratorGlobal>.Instance.PlayerInfo.MpNow = 10;
				// GWC is set to 1 before the arena battle and reads 0 after it, so starting an
				// arena battle clears it.
				Singleton<BelratorGlobal>.Instance.GWC = 1;
				GameRun.TapButton(GameRun.Panel(GameRun.Panel(root, "m_top"), "m_btl_btn"));
				// The scene holding the list leaves for the quest scene.
				Assert.True(Play.Until(() => Play.Field<string>(run.Scene, "m_next_scene") == "QuestScene"));
				Assert.Equal(0, Singleton<BelratorGlobal>.Instance.GWC);
			}
		}

		// A reply of those values in order (the code first).
		internal static byte[] Reply(params object[] values)
		{
			// Keys are boxed longs 0 to n-1 in argument order: Reply(0L, 86399L) packs {0: 0, 1:
			// 86399}, the code under key 0.
			Dictionary<object, object> reply = new Dictionary<object, object>();
			for (int i = 0; i < values.Length; i++)
			{
				reply[(long)i] = values[i];
			}
			return new MiniMessagePack.MiniMessagePacker().Pack(reply);
		}

		/// <summary>
		/// A fresh empty map for the reply fields that hold maps.
		/// </summary>
		internal static Dictionary<object, object> Empty()
		{
			return new Dictionary<object, object>();
		}

		[Fact]
		public void TheEndlessDungeonTopShowsTheEventAndItsChallengeStartsTheQuest()
		{
			using (GameRun run = new GameRun())
			{
				// The map's event button, while the dungeon runs (the reply's Event 2) with its banner on quest 6005.
				EventTopScene.QuestId = 0;
				object[] maps = { new object[] { 1, "Kingdom", 2 } };
				object[] banners = { new object[] { 1, "event", 6005, 0, 0, 1 } };
				run.Server.Api.AnswerNext("/quiz/quest/map", GameDataTests.Reply(0, maps, 1, GameDataTests.Areas(3, 3, 3, 3, 3, 2, 1), EventTopScene.KIND_ENDLESS_DUNGEON, 1, banners, new object[0],
					0, 0, 0, new object[0], 0, new object[0], new object[0], 0, 0, 0, 0, 0, 3, 0));
				EventTopScene dungeon = OverTheMapTests.OpenFromMap<EventTopScene>(run, "m_event_btn", "m_top");
				clQGuiInfiniteTop top = (clQGuiInfiniteTop)GameRun.Panel(dungeon, "m_top");
				// The first value sent with the show command is the quest id.
				Assert.Equal(6005L, OverTheMapTests.Sent(run, "/quiz/event/inf_dngn_show")[0]);
				Assert.Equal("The Endless Dungeon", Text(top, "sw_evtop_02_title_txt"));
				Assert.Equal("3 days left", Text(top, "sw_evtop_02_txt_02"));
				Assert.Equal("7", Text(top, "sw_evtop_02_txt_03_num"));
				Assert.Equal("17", Text(top, "sw_evtop_02_txt_04_num"));
				Assert.Equal("/quiz/event/inf_dngn_show", run.Commands.Last());
				Assert.NotNull(Play.Field<UnityEngine.Texture2D>(top, "m_Texture"));

				GameRun.TapButton(GameRun.Panel(top, "m_Challenge"));
				Assert.True(Play.Until(() => Play.Field<string>(run.Scene, "m_next_scene") == "QuestScene"));
				Assert.Equal(6005L, OverTheMapTests.Sent(run, "/quiz/quest/start")[0]);
				// The dungeon's best run goes with the quest: 7 waves in 42 turns and 615 seconds.
				QuestData.EndlessDungeonInfoData best = Singleton<BelratorGlobal>.Instance.QuestData.EndlessDungeonInfo;
				// The reply's total rank of 17 is the figure the top shows beside it.
				Assert.Equal(new long[] { 7, 42, 615, 17 }, new[] { best.ClearWave, best.ClearTurn, best.ClearTime, best.TotalRank });
				// The dungeon's name heads its rating and rewards.
				Assert.Equal("The Endless Dungeon", Singleton<BelratorGlobal>.Instance.QuestData.QuestName);
				Assert.Equal("The Endless Dungeon", Singleton<BelratorGlobal>.Instance.QuestData.AreaName);
			}
		}

		[Fact]
		public void AnEndlessDungeonPlayerWithNoRankSeesADash()
		{
			using (GameRun run = new GameRun())
			{

				// Opened without the map, so the kind and quest id the scene reads are set here by
				// hand.
				EventTopScene.Kind = EventTopScene.KIND_ENDLESS_DUNGEON;
				EventTopScene.QuestId = 6001;
				// A rank of 0 shows as a dash, and 3000 seconds over 60 shows as 50 minutes.
				run.Server.Api.AnswerNext("/quiz/event/inf_dngn_show", Reply(0L, 3000L, 0L, 0L, 0L, 6001L, 0L, 0L, Empty(), Empty(), Empty()));
				EventTopScene dungeon = Open<EventTopScene>(run);
				clQGuiBase top = null;
				GameRun.UntilOn(() => top = GameRun.Panel(dungeon, "m_top"), 900);
				Assert.Equal("-", Text(top, "sw_evtop_02_txt_04_num"));
				Assert.Equal("0", Text(top, "sw_evtop_02_txt_03_num"));
				Assert.Equal("50 minutes left", Text(top, "sw_evtop_02_txt_02"));
			}
		}

		[Fact]
		public void TheGWCTopShowsThePlayersStandingAndDecideStartsAGWCBattle()
		{
			using (GameRun run = new GameRun())
			{
				GWCScene gwc = Open<GWCScene>(run);
				clQGuiGWCTop top = null;
				GameRun.UntilOn(() => top = (clQGuiGWCTop)GameRun.Panel(gwc, "m_top"), 900);
				Assert.Equal("/quiz/gwc/show", run.Commands.Last());
				// The cup's texts sit in the top's Info panel, not the top itself.
				Assert.Equal("The Grand Wizard Cup", Text(top.Info, "sw_evtop_03_title_txt"));
				Assert.Equal("Silver Scholar", Text(top.Info, "sw_evtop_03_txt_01_num"));
				Assert.Equal("1240", Text(top.Info, "sw_evtop_03_txt_00_num"));
				Assert.Equal("100", Text(top.Info, "sw_evtop_03_txt_03_num"));
				clQGuiBase decide = GameRun.Panel(top.Info, "m_Decide");
				Assert.Equal("10", Text(decide, "sw_mp_mp_num"));

				// Decide opens the cup's entry, whose Decide starts the battle.
				GameRun.TapButton(decide);
				clQGuiTournamentTop entry = null;
				GameRun.UntilOn(() => entry = (clQGuiTournamentTop)GameRun.Panel(gwc, "m_tour"));
				// This text is found by its plain id on the layout's root, not by its ex-id.
				Assert.Equal("260", ((TextView)Play.Field<Layout>(entry, "layout").Root.FindViewById("nextrank_num")).Text);
				// Opening the entry does not leave the scene; only its own Decide does.
				Assert.Null(Play.Field<string>(run.Scene, "m_next_scene"));
				GameRun.TapButton(GameRun.Panel(entry, "m_Decide"));
				Assert.True(Play.Until(() => Play.Field<string>(run.Scene, "m_next_scene") == "QuestScene"));
				// Starting a cup battle sets GWC to 1, which the arena battle above clears.
				Assert.Equal(1, Singleton<BelratorGlobal>.Instance.GWC);
			}
		}

		[Fact]
		public void TheGWCTopIsNotOpenedWhenItsReplyIsAnError()
		{
			using (GameRun run = new GameRun())
			{
				// A code of -1 brings up the session pop-up; its OK pops the cup scene off its
				// list.
				run.Server.Api.AnswerNext("/quiz/gwc/show", GameRun.CodeOnly((ResponseCode)(-1)));
				GWCScene gwc = Open<GWCScene>(run);
				run.SessionPopUpShows();
				GameRun.TapPopUpOk();
				Assert.True(Play.Until(() => gwc.Parent.Count == 0));
				// The top panel never came on, so its phase still reads OFF_00.
				Assert.Equal("OFF_00", Play.Field<object>(GameRun.Panel(gwc, "m_top"), "m_phase").ToString());
			}
		}
	}
}
