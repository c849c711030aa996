using System;
using System.Collections.Generic;
using System.Linq;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;
using LandeLor.Net;
using Xunit;
using static LandeLor.clQGuiBase;

namespace LandeLor.Tests
{
	/// <summary>The world map, opened from the title as a returning player starts.</summary>
	public class MapTests
	{
		// A returning player behind the licence check taps start: the map scene, once in.
		private static MapScene OpenMap(GameRun run, System.Action onEntering = null)
		{
			GameRun.SaveReturningPlayer();
			run.StartBehindTheCheck();
			TitleScene2 title = run.UntilTitle();
			GameRun.UntilOn(() => GameRun.Panel(title, "m_qgui_title"), 900);
			Assert.True(Play.Until(() => Play.Field<object>(title, "phase_").ToString() == "FCP_TITLE_ACTIVE_WAIT"));
			GameRun.TapButton(Play.Field<clQGuiButton[]>(GameRun.Panel(title, "m_qgui_title"), "m_buttons")[clQGuiTitle.BTN_START]);
			Assert.True(run.UntilScene("MapScene", 900));
			MapScene map = (MapScene)run.Scene;
			onEntering?.Invoke();
			GameRun.UntilOn(() => Map(map));
			return map;
		}

		private static clQGuiMapBaseEx Map(MapScene scene)
		{
			return Play.Field<clQGuiMapBaseEx>(scene, "m_map");
		}

		private static clQGuiCommonArea Area(MapScene scene, int i)
		{
			return Play.Field<List<clQGuiCommonArea>>(Map(scene), "m_btn_list")[i];
		}

		private static bool Shown(clQGuiBase panel, string id)
		{
			return Play.Field<Layout>(panel, "layout").Root.FindViewById(id).enabled;
		}

		[Fact]
		public void TheMapOpensWithItsAreasAsTheServerSaysAndALockedAreaRefusesATap()
		{
			using (GameRun run = new GameRun())
			{
				// The first reply fails: once the error's OK is pressed, the map is asked for again.
				run.Server.Api.AnswerNext("/quiz/quest/map", GameRun.CodeOnly(ResponseCode.ERROR_CL_CODE_103));
				MapScene map = OpenMap(run, () =>
				{
					Assert.Equal(GameRun.InApp("SV_RESP_CODE_-103"), run.SessionPopUpShows());
					GameRun.TapPopUpOk();
				});
				Assert.Equal(2, run.Commands.FindAll(c => c == "/quiz/quest/map").Count);
				Assert.Equal(1, Play.Field<int>(map, "m_map_id"));
				Assert.IsType<clQGuiMap01>(Map(map));

				// Areas 1-5 cleared, 6 open and new, 7 locked (the stand-in's reply).
				clQGuiBase body5 = Play.Field<clQGuiBase>(Area(map, 5), "m_area");
				Assert.True(Shown(Play.Field<clQGuiBase>(Area(map, 0), "m_area"), "clear"));
				Assert.False(Shown(body5, "clear"));
				Assert.True(Shown(body5, "new"));
				Assert.True(Area(map, 6).IsLocked);
				Assert.False(Area(map, 6).Enable);
				Assert.True(Area(map, 5).Enable);

				GameRun.TapButton(Area(map, 6));
				Play.Until(() => false, 20);
				Assert.Equal(-1, Play.Field<int>(map, "m_area"));

				GameRun.TapButton(Area(map, 5));
				Assert.True(Play.Until(() => Play.Field<int>(map, "m_area") == 5, 60));
				// Its quests' reply comes before the run ends (the server is shared: a request still on
				// its way would take the answer the next test queues).
				Assert.True(Play.Until(() => map.Quests != null, 300));
			}
		}

		[Fact]
		public void AnArrowSlidesInTheOpenMapThatWayAndAnUnlockDuePlaysOnce()
		{
			using (GameRun run = new GameRun())
			{
				// The kingdom with the island's appearance due, a failed reply, then the underground below it.
				run.Server.Api.AnswerNext("/quiz/quest/map", GameDataTests.MapReply(1, GameDataTests.Areas(3, 3, 3, 3, 3, 2, 1)));
				run.Server.Api.AnswerNext("/quiz/quest/map", GameRun.CodeOnly(ResponseCode.ERROR_CL_CODE_103));
				run.Server.Api.AnswerNext("/quiz/quest/map", GameDataTests.MapReply(2, GameDataTests.Areas(3, 2, 1, 1, 1, 1, 1)));
				Singleton<clSaveData>.Instance.SetApperIslandDrama(true);
				MapScene map = OpenMap(run);
				clQGuiBase root = Play.Field<clQGuiBase>(map, "m_root");
				Assert.True(Play.Until(() => Singleton<clSaveData>.Instance.IsMapAnimEnd(BelratorGlobal.MAP_ID_KINGDOM + 1), 60));
				Assert.Equal("ANIM_IN", Play.Field<object>(Play.Field<clQGuiBase>(Map(map), "m_island"), "m_phase").ToString());
				Assert.True(Play.Field<clQGuiBase>(root, "m_arrow_left_btn").nouse);
				Assert.Equal(BelratorGlobal.MAP_ID_FLOAT_ISLAND, map.NextMap(MapScene.BTN_UP));

				// A failed reply to an arrow: after the error's OK the kingdom stays and answers.
				GameRun.TapButton(Play.Field<clQGuiBase>(root, "m_arrow_lower_btn"));
				run.SessionPopUpShows();
				GameRun.TapPopUpOk();
				Assert.True(Play.Until(() => Play.Field<clQGuiBase>(map, "m_container").GetEnableTouchCheckState()));
				GameRun.TapButton(Area(map, 5));
				Assert.True(Play.Until(() => Play.Field<int>(map, "m_area") == 5 && map.Quests != null, 300));
				Assert.Equal(1, Play.Field<int>(map, "m_map_id"));
				map.CloseQuests();

				GameRun.TapButton(Play.Field<clQGuiBase>(root, "m_arrow_lower_btn"));
				Assert.True(Play.Until(() => Play.Field<int>(map, "m_map_id") == 2, 300));
				Assert.IsType<clQGuiMap02>(Map(map));
				clQGuiBase container = Play.Field<clQGuiBase>(map, "m_container");
				Assert.Same(Map(map), Play.Field<clQGuiBase>(container, "m_now_map"));
				Assert.Null(Play.Field<clQGuiBase>(container, "m_next_map"));
				Assert.Equal(3, run.Commands.FindAll(c => c == "/quiz/quest/map").Count);
				Assert.True(Area(map, 2).IsLocked);
				// Below the underground there is nothing; back up leads to the kingdom.
				Assert.True(Play.Field<clQGuiBase>(root, "m_arrow_lower_btn").nouse);
				Assert.Equal(BelratorGlobal.MAP_ID_KINGDOM, map.NextMap(MapScene.BTN_UP));
			}
		}

		[Fact]
		public void BannersTurnAndATapGoesWhereItsTypeSays()
		{
			using (GameRun run = new GameRun())
			{
				object[] maps = { new object[] { 1, "Kingdom", 2 } };
				// The summon banner's picture (9) is missing: it shows the white placeholder.
				object[] banners = { new object[] { 9, "summon", 2, 0, 0, 2 }, new object[] { 1, "shop", 0, 0, 0, 1 } };
				run.Server.Api.AnswerNext("/quiz/quest/map", GameDataTests.Reply(0, maps, 1, GameDataTests.Areas(3, 3, 3, 3, 3, 2, 1), 0, 0, banners, new object[0],
					0, 0, 0, new object[0], 0, new object[0], new object[0], 0, 0, 0, 0, 0, 0, 0));
				MapScene map = OpenMap(run);
				clQGuiBase board = Play.Field<clQGuiBase>(Play.Field<clQGuiBase>(map, "m_root"), "m_event_info_base");
				clQGuiMapEventInfoBtnContainer banners2 = Play.Field<clQGuiMapEventInfoBtnContainer>(board, "m_container");
				Assert.Equal(0, banners2.ListIndex);
				Assert.Equal("shop", Play.Field<List<QuestMap.Response.BannerInfo>>(banners2, "m_BunnerInfo")[0].Type);

				// The right arrow turns to the next banner; a tap on it leads to the top of its summon (2).
				GameRun.UntilOn(() => Play.Field<clQGuiBase>(board, "m_yaji_right"));
				GameRun.TapButton(Play.Field<clQGuiBase>(board, "m_yaji_right"));
				Assert.True(Play.Until(() => banners2.ListIndex == 1 && Play.Field<emPhase>(banners2, "m_phase") == emPhase.ON_00, 120));
				// A swipe over the board turns one page, however long the finger stays; two swipes, two pages.
				int turns = 0, at = banners2.ListIndex;
				Func<bool> count = () => { turns += (banners2.ListIndex != at) ? 1 : 0; at = banners2.ListIndex; return false; };
				for (int swipe = 0; swipe < 2; swipe++)
				{
					Play.Touch(UnityEngine.TouchPhase.Began, 330, 170);
					for (int i = 0; i < 40; i++)
					{
						Play.Touch(UnityEngine.TouchPhase.Moved, 250, 170);
						count();
					}
					Play.Touch(UnityEngine.TouchPhase.Ended, 250, 170);
					Play.Until(count, 60);
				}
				Assert.Equal(2, turns);
				Assert.True(Play.Until(() => Play.Field<emPhase>(banners2, "m_phase") == emPhase.ON_00, 120));
				GameRun.TapButton(Play.Field<clQGuiBase>(banners2, "m_kokuti_01"));
				Assert.True(Play.Until(() => Play.Field<string>(map, "m_next_scene") != null, 120));
				Assert.Equal("SummonScene", Play.Field<string>(map, "m_next_scene"));
				Assert.Equal(-1, Play.Field<int>(map, "m_area"));
				Assert.True(run.UntilScene("SummonScene", 900));
				GameRun.UntilOn(() => Play.Field<clQGuiBase>(run.Scene, "m_top"), 900);
				Assert.Equal(2L, OverTheMapTests.Sent(run, "/quiz/gacha/detail")[0]);
			}
		}

		[Fact]
		public void TheSideButtonsShowTheirCountsTheArenaOpensAndTheMenuLeadsToItsScenes()
		{
			using (GameRun run = new GameRun())
			{
				MapScene map = OpenMap(run);
				clQGuiBase root = Play.Field<clQGuiBase>(map, "m_root");
				// Three gifts (one digit); the event and the tournament open.
				Assert.True(Shown(Play.Field<clQGuiBase>(root, "m_gift_box_btn"), "num_1"));
				Assert.False(Shown(Play.Field<clQGuiBase>(root, "m_gift_box_btn"), "num_10"));
				clQGuiMainMenu menu = Singleton<BelratorGlobal>.Instance.MainMenu;
				Assert.True(menu.IsOn());

				// The tournament button opens the arena over the map (the Map script names its scene).
				GameRun.TapButton(Play.Field<clQGuiBase>(root, "m_arena_btn"));
				LocalSceneList scenes = Play.Field<LocalSceneList>(map, "m_local_scene");
				Assert.True(Play.Until(() => scenes.Current is ArenaScene, 120));
				ArenaScene arena = (ArenaScene)scenes.Current;
				Assert.True(Play.Until(() => arena.Show != null && Play.Field<System.Collections.IEnumerator>(arena, "m_async_func") == null, 600));
				UnityEngine.Input.QueueKeyDown(UnityEngine.KeyCode.Escape);
				Assert.True(Play.Until(() => scenes.Count == 0, 300));
				Assert.Null(Play.Field<string>(map, "m_next_scene"));
				// Its panel is let go once it has left.
				Assert.True(Play.Until(() => !Play.Field<List<clQGuiBase>>(GameManager.Instance.QguiManager, "m_panels").Contains(Play.Field<clQGuiBase>(arena, "m_top")), 300));

				// The menu's map button (the others: MenuButtonCallback in the party, summon, shop and My Menu tests),
				// once its in-animation, begun as the map came in, has ended: it takes no touch before.
				GameRun.UntilOn(() => Play.Field<List<clQGuiMenuButton>>(menu, "m_menu_button_list")[0]);
				GameRun.TapButton(Play.Field<List<clQGuiMenuButton>>(menu, "m_menu_button_list")[0]);
				Assert.True(Play.Until(() => Play.Field<string>(map, "m_next_scene") != null, 120));
				Assert.Equal("MapScene", Play.Field<string>(map, "m_next_scene"));
				// On the map it opened, the menu answers again.
				Assert.True(Play.Until(() => run.Scene != map && run.Scene is MapScene, 300));
				map = (MapScene)run.Scene;
				GameRun.UntilOn(() => Map(map));
				GameRun.UntilOn(() => Play.Field<List<clQGuiMenuButton>>(menu, "m_menu_button_list")[0]);
				GameRun.TapButton(Play.Field<List<clQGuiMenuButton>>(menu, "m_menu_button_list")[0]);
				Assert.True(Play.Until(() => Play.Field<string>(map, "m_next_scene") != null, 120));
			}
		}

		[Fact]
		public void TodaysAndTheCumulativeLoginBonusesShowOverTheMapAndAreCleared()
		{
			using (GameRun run = new GameRun())
			{
				// Day 3 of lap 1: two days taken, today's three evolution stones, tomorrow's potion.
				object[] days = new object[7];
				for (int i = 0; i < 7; i++)
				{
					days[i] = new object[] { new object[] { 3, (i == 3) ? 1 : 2, (i == 2) ? 3 : 1 } };
				}
				object[] maps = { new object[] { 1, "Kingdom", 2 } };
				run.Server.Api.AnswerNext("/quiz/quest/map", GameDataTests.Reply(0, maps, 1, GameDataTests.Areas(3, 3, 3, 3, 3, 2, 1), 0, 0, new object[0], new object[0],
					0, 2, 0, days, 10, new object[] { new object[] { 3, 2, 5 } }, new object[0], 0, 0, 0, 0, 0, 0, 0));
				MapScene map = OpenMap(run);
				LocalSceneList scenes = Play.Field<LocalSceneList>(map, "m_local_scene");
				Assert.IsType<LoginBonusScene>(scenes.Current);
				List<LoginBonusScene.LoginBonusInfo> daily = Singleton<BelratorGlobal>.Instance.m_dailyLoginBonuslist;
				Assert.Equal(new[] { 1, 1, 2, 3, 0, 0, 0 }, daily.ConvertAll(d => d.get_state));
				Assert.Equal(3, daily[2].item_num);

				// Today's panel plays its get animation; a tap on the board goes on.
				LoginBonusScene bonus = (LoginBonusScene)scenes.Current;
				Assert.True(Play.Until(() => Play.Field<int>(bonus, "ThisState") == 2, 600));
				GameRun.TapButton(Play.Field<clQGuiBase>(bonus, "m_qgui_login_bonus"));

				Assert.Equal("Login bonus, day 3: Evolution Stone x3. Tomorrow, day 4: Magic Potion x1.",
					GameRun.Shows(() => Singleton<BelratorGlobal>.Instance.PopWin1, "root_pop01_poptxt_00", 900));
				GameRun.TapPopUpOk();
				Assert.True(Play.Until(() => Play.Field<object>(Singleton<BelratorGlobal>.Instance.PopWin1, "m_phase").ToString() == "OFF_00", 300));
				Assert.Equal("You have logged in 10 days in all: a bonus is in your gift box.",
					GameRun.Shows(() => Singleton<BelratorGlobal>.Instance.PopWin1, "root_pop01_poptxt_00"));
				GameRun.TapPopUpOk();
				Assert.True(Play.Until(() => scenes.Count == 0, 300));
				Assert.Empty(daily);
				Assert.Empty(Singleton<BelratorGlobal>.Instance.m_accumLoginBonuslist);
			}
		}

		private static clQGuiMapAreaBtn QuestRow(MapScene scene, int i)
		{
			return Play.Field<List<clQGuiMapAreaBtn>>(Play.Field<clQGuiBase>(scene, "m_quest_list"), "m_btn_list")[i];
		}

		[Fact]
		public void AnAreaTappedListsItsQuestsAndAQuestTappedLeadsIntoTheQuestBattle()
		{
			using (GameRun run = new GameRun())
			{
				// A cleared quest, and one behind a key no key has opened yet (asked for twice); a
				// helper offered.
				byte[] quests = GameDataTests.Reply(0, new object[] {
					new object[] { 101, 1, 0, 1, "Castle Gate Patrol", "", 5, 3, 0, 0 },
					new object[] { 102, 1, 0, 2, "Sealed Vault", "", 8, 2, 0, 1 } },
					new object[] { new object[] { 7007, "Ren", 1, 0, 35, 10004, 550001, 30, "" } });
				run.Server.Api.AnswerNext("/quiz/quest/show", quests);
				run.Server.Api.AnswerNext("/quiz/quest/show", quests);
				MapScene map = OpenMap(run);
				GameRun.TapButton(Area(map, 5));
				GameRun.UntilOn(() => Play.Field<clQGuiBase>(map, "m_quest_list"));
				Assert.Equal("/quiz/quest/show", run.Commands.Last());
				Assert.Equal("Sealed Vault", GameRun.Shows(() => QuestRow(map, 1), "sw_area_00_arename_00"));
				Assert.Equal("Clock Tower", GameRun.Shows(() => Play.Field<clQGuiBase>(map, "m_caption"), "sw_midasi_midasil2"));

				// The caption's back arrow closes the list; the area lists its quests again.
				GameRun.TapButton(Play.Field<clQGuiBase>(Play.Field<clQGuiBase>(map, "m_caption"), "m_back_button"));
				Assert.True(Play.Until(() => Play.Field<clQGuiBase>(map, "m_quest_list") == null, 120));
				GameRun.TapButton(Area(map, 5));
				GameRun.UntilOn(() => Play.Field<clQGuiBase>(map, "m_quest_list"));

				// The locked quest takes a key first (open for the hour the reply gives), then starts.
				GameRun.TapButton(QuestRow(map, 1));
				Assert.True(Play.Until(() => run.Commands.Last() == "/quiz/quest/key_use" && Play.Field<object>(map, "m_key_use") == null, 300));
				Assert.Equal(3600, map.Quests.QuestInfoLst[1].QuestRemainTime);
				Play.Until(() => false, 20);
				GameRun.TapButton(QuestRow(map, 1));
				Assert.True(Play.Until(() => Play.Field<string>(map, "m_next_scene") != null, 300));
				Assert.Equal("QuestScene", Play.Field<string>(map, "m_next_scene"));
				Assert.Equal("/quiz/quest/start", run.Commands.Last());
				Assert.Equal(102, Singleton<BelratorGlobal>.Instance.QuestData.QuestInfo.QuestId);
				// It goes with the helper offered.
				Assert.Equal(7007, Singleton<BelratorGlobal>.Instance.QuestData.HelperUserID);
				// The battle shows no bottom menu.
				Assert.True(run.UntilScene("QuestScene", 900));
				Assert.True(Play.Until(() => Singleton<BelratorGlobal>.Instance.MainMenu.IsOff(), 900));
			}
		}

		[Fact]
		public void TheHomeMapTheServerNamesIsShownWithItsDueUnlock()
		{
			using (GameRun run = new GameRun())
			{
				// The tornado's clearing has played; area 6 cleared makes the castle's due.
				run.Server.Api.AnswerNext("/quiz/quest/map", GameDataTests.MapReply(4, GameDataTests.Areas(3, 3, 3, 3, 3, 3, 1)));
				Singleton<clSaveData>.Instance.SetMapAnimEnd(BelratorGlobal.MAP_ANIM_ID_04_00);
				MapScene map = OpenMap(run);
				Assert.IsType<clQGuiMap04>(Map(map));
				// Once the castle has come in, its unlock clip (go_00_01) plays and is marked played.
				clQGuiBase castle = Play.Field<clQGuiBase>(Map(map), "m_castle");
				Assert.True(Play.Until(() => Play.Field<emPhase>(castle, "m_phase") == emPhase.ANIM_GO, 120));
				Assert.True(Play.Field<Layout>(castle, "layout").Root.CheckAnimation());
				Assert.True(Singleton<clSaveData>.Instance.IsMapAnimEnd(BelratorGlobal.MAP_ANIM_ID_04_01));
				Assert.Equal(BelratorGlobal.MAP_ID_FLOAT_ISLAND, map.NextMap(MapScene.BTN_LEFT));
				Assert.Equal(0, map.NextMap(MapScene.BTN_RIGHT));
			}
		}

		[Fact]
		public void TheFloatingIslandWithASeventhAreaIsItsLaterFormWithItsOwnUnlock()
		{
			using (GameRun run = new GameRun())
			{
				run.Server.Api.AnswerNext("/quiz/quest/map", GameDataTests.MapReply(3, GameDataTests.Areas(3, 3, 3, 3, 3, 3, 2)));
				MapScene map = OpenMap(run);
				Assert.IsType<clQGuiMap3b>(Map(map));
				// Sub map 1's piece plays; the island's barriers (sub map 0) are not asked for.
				Assert.True(Play.Until(() => Singleton<clSaveData>.Instance.IsMapAnimEnd(BelratorGlobal.MAP_ANIM_ID_3b_00), 60));
				Assert.False(Singleton<clSaveData>.Instance.IsMapAnimEnd(BelratorGlobal.MAP_ANIM_ID_03_00));
				Assert.Equal("ANIM_IN", Play.Field<object>(Play.Field<clQGuiBase>(Map(map), "m_icon"), "m_phase").ToString());
				Assert.Equal(7, Play.Field<List<clQGuiCommonArea>>(Map(map), "m_btn_list").Count);
			}
		}

		[Fact]
		public void TheChallengeButtonMarksItsIncompleteMissionsSeen()
		{
			using (GameRun run = new GameRun())
			{
				// The stand-in's reply counts two incomplete missions.
				MapScene map = OpenMap(run);
				clQGuiBase challenge = Play.Field<clQGuiBase>(Play.Field<clQGuiBase>(map, "m_root"), "m_challenge_btn");
				Assert.True(Shown(challenge, "num_1"));
				GameRun.TapButton(challenge);
				Assert.True(Play.Until(() => !Shown(challenge, "num_1"), 300));
				Assert.Contains("/quiz/quest/incompoff", run.Commands);
				Assert.Equal(0, map.MapInfo.IncompleteMissionNum);
			}
		}
	}
}
