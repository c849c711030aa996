/*
 * Drives the content the world map opens over itself for a returning player behind the licence
 * check: the gift box, challenge missions, the arena season result and the GWC top with its rules,
 * ranking and cup entry. Each test queues any special server reply with AnswerNext before the flow
 * that sends the request, because OpenFromMap builds a fresh map and triggers the requests itself.
 * Replies for the same path are used in the order they were queued. Sent reads back what the
 * client put in its last request of a path. Text reads what a panel shows through its layout's ex
 * ids.
 */
using System.Collections.Generic;
using System.Linq;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;
using LandeLor.Net;
using Xunit;

namespace LandeLor.Tests
{
	/// <summary>
	/// The side content the world map opens over itself (gift box, challenge missions, the arena's
	/// season result...), from the map of a returning player behind the licence check.
	/// </summary>
	public class OverTheMapTests
	{
		/// <summary>
		/// Waits for both the title panel and the title phase FCP_TITLE_ACTIVE_WAIT before it taps
		/// start, and returns only once the map's m_map panel is on.
		/// </summary>
		private static MapScene OpenMap(GameRun run)
		{
			GameRun.SaveReturningPlayer();
			run.StartBehindTheCheck();
			TitleScene2 title = run.UntilTitle();
			GameRun.UntilOn(() => GameRun.Panel(title, "m_qgui_title"), 900);
			Assert.True(Play.Until(() => Play.Field<object>(title, "phase_").ToString() == "FCP_TITLE_ACTIVE_WAIT"));
			GameRun.TapButton(Play.Field<clQGuiButton[]>(GameRun.Panel(title, "m_qgui_title"), "m_buttons")[clQGuiTitle.BTN_START]);
			Assert.True(run.UntilScene("MapScene", 900));
			MapScene map = (MapScene)run.Scene;
			GameRun.UntilOn(() => Play.Field<clQGuiBase>(map, "m_map"));
			return map;
		}

		// The map's side button of that field tapped: the local scene it opens, once its panel is on.
		internal static T OpenFromMap<T>(GameRun run, string button, string panel) where T : LocalSceneBase
		{
			// Every call goes through OpenMap, so replies queued for the map's own requests must
			// be queued before this call.
			MapScene map = OpenMap(run);
			GameRun.TapButton(GameRun.Panel(Play.Field<clQGuiBase>(map, "m_root"), button));
			LocalSceneList scenes = Play.Field<LocalSceneList>(map, "m_local_scene");
			// Waits in two steps: first until the map's local scene list has a scene of type T on
			// top, then until that scene's named panel is on.
			Assert.True(Play.Until(() => scenes.Current is T, 300));
			T scene = (T)scenes.Current;
			GameRun.UntilOn(() => GameRun.Panel(scene, panel), 900);
			return scene;
		}

		internal static string Text(clQGuiBase panel, string exId)
		{
			return ((TextView)Play.Field<Layout>(panel, "layout").FindViewByExId(exId)).Text;
		}

		// What the last request of that path carried after its path, as the server read it.
		internal static List<object> Sent(GameRun run, string path)
		{
			// The body is a signature line up to the first newline, followed by a MessagePack
			// list. Skip(1) drops the list's first element, the path. Last throws if the path was
			// never requested.
			byte[] body = run.Server.Api.Requests.Last(r => r.Key == path).Value;
			int end = System.Array.IndexOf(body, (byte)'\n');
			return ((List<object>)new MiniMessagePack.MiniMessagePacker().Unpack(body.Skip(end + 1).ToArray())).Skip(1).ToList();
		}

		internal static byte[] Reply(params object[] values)
		{
			return GameDataTests.Reply(values);
		}

		/// <summary>
		/// Field order follows the server's gift row: id, kind, item, count, text, time limit.
		/// </summary>
		private static object[] Gift(long id, long kind, long item, long num, string text, long time)
		{
			return new object[] { id, kind, item, num, text, time };
		}

		[Fact]
		public void TheGiftBoxListsTheGiftsAndATappedOneIsTaken()
		{
			using (GameRun run = new GameRun())
			{
				GiftBoxScene gifts = OpenFromMap<GiftBoxScene>(run, "m_gift_box_btn", "m_box");
				clQGuiGiftBox box = (clQGuiGiftBox)GameRun.Panel(gifts, "m_box");
				// The default reply holds three gifts; the test waits until all three row panels
				// are on before it reads them.
				Assert.True(Play.Until(() => box.PanelNum == 3 && box.m_panels.All(p => p.IsOn())));
				Assert.Equal("Gem x5", Text(box.m_panels[0], "sw_gift_list_name"));
				Assert.Equal("Tide Nymph x1", Text(box.m_panels[2], "sw_gift_list_name"));
				Assert.Equal("1d", Text(box.m_panels[2], "sw_gift_list_limit"));
				// Both counts are padded to width three, so 3 of 3 reads "  3/  3".
				Assert.Equal("  3/  3", Text(box, "ninzu_ninzu"));

				GameRun.TapButton(box.m_panels[0]);
				Assert.Equal("You have received your gifts.", GameRun.Shows(() => gifts.GetPopupWindow1(), "root_pop01_poptxt_00"));
				// The take request carries the tapped row's id (9003), then 9001, the id of the
				// last gift listed.
				Assert.Equal(new object[] { 9003L, 9001L }, Sent(run, "/quiz/present_box/get"));
				Assert.Equal(new[] { 9002L, 9001L }, Play.Field<List<PresentInfo>>(gifts, "m_gifts").Select(g => g.PresentId));
				Assert.Equal(2, box.PanelNum);
			}
		}

		[Fact]
		public void AShortPageBringsTheNextAndAllTakesEveryGiftShownLeavingTheBoxEmpty()
		{
			using (GameRun run = new GameRun())
			{
				// Five gifts with ids 20 down to 16 and a total of 7. The second queued reply adds
				// ids 12 and 11 to make up the seven.
				object[] page1 = Enumerable.Range(0, 5).Select(i => (object)Gift(20 - i, 3, 1, 1, "Potion", 0)).ToArray();
				run.Server.Api.AnswerNext("/quiz/present_box/show", Reply(0, page1, 7));
				run.Server.Api.AnswerNext("/quiz/present_box/show", Reply(0, new object[] { Gift(12, 3, 2, 1, "Stone", 0), Gift(11, 3, 2, 1, "Stone", 0) }, 7));
				GiftBoxScene gifts = OpenFromMap<GiftBoxScene>(run, "m_gift_box_btn", "m_box");
				clQGuiGiftBox box = (clQGuiGiftBox)GameRun.Panel(gifts, "m_box");
				// Five rows do not fill the list: the gifts after the last id are asked for.
				Assert.True(Play.Until(() => box.PanelNum == 7 && Play.Field<List<PresentInfo>>(gifts, "m_gifts").Count == 7));
				// The follow-up request asks for gifts older than 16, the last id on the first
				// page.
				Assert.Equal(new object[] { GiftBoxScene.DIR_OLDER, 16L }, Sent(run, "/quiz/present_box/show"));
				Assert.True(Play.Until(() => Text(box, "ninzu_ninzu") == "  7/  7"));
				// A gift with time limit 0 shows no limit text.
				Assert.Equal("", Text(box.m_panels[0], "sw_gift_list_limit"));

				// A finger that comes down on a row and drags the list takes nothing, also where the
				// list can't move (down, at its top).
				ViewBase row = Play.Field<Layout>(box.m_panels[0], "layout").Root;
				float x = row.AbsoluteX + row.Width / 2, y = row.AbsoluteY + row.Height / 2;
				Play.Touch(UnityEngine.TouchPhase.Began, x, y);
				for (int i = 1; i <= 4; i++)
				{
					Play.Touch(UnityEngine.TouchPhase.Moved, x, y + 40 * i);
				}
				Play.Touch(UnityEngine.TouchPhase.Ended, x, y + 160);
				Play.Until(() => false, 30);
				Assert.DoesNotContain("/quiz/present_box/get", run.Commands);

				// The queued reply carries an empty gift list, which is what leaves the box empty
				// after taking all.
				run.Server.Api.AnswerNext("/quiz/present_box/get", Reply(0, new object[0], 0, 1));
				GameRun.TapButton(box.m_allButton);
				GameRun.Shows(() => gifts.GetPopupWindow1(), "root_pop01_poptxt_00");
				// Take-all carries GET_ALL and 11, the last id shown after both pages.
				Assert.Equal(new object[] { GiftBoxScene.GET_ALL, 11L }, Sent(run, "/quiz/present_box/get"));
				Assert.Equal(0, box.PanelNum);
				Assert.Equal("Your gift box is empty.", Text(box, "root_fr_pos_empty"));
				// With nothing left in the box, the all button is turned off.
				Assert.False(box.m_allButton.Enable);
			}
		}

		[Fact]
		public void AGiftRunsOutAndLeavesTheList()
		{
			using (GameRun run = new GameRun())
			{
				// The first gift has a time limit of 2 and shows "00:00". Within 120 waits it runs
				// out and leaves only gift 1 in both the panels and m_gifts.
				run.Server.Api.AnswerNext("/quiz/present_box/show", Reply(0, new object[] { Gift(2, 3, 1, 1, "Potion", 2), Gift(1, 3, 2, 1, "Stone", 0) }, 2));
				GiftBoxScene gifts = OpenFromMap<GiftBoxScene>(run, "m_gift_box_btn", "m_box");
				clQGuiGiftBox box = (clQGuiGiftBox)GameRun.Panel(gifts, "m_box");
				Assert.True(Play.Until(() => box.PanelNum == 2));
				Assert.Equal("00:00", Text(box.m_panels[0], "sw_gift_list_limit"));
				Assert.True(Play.Until(() => box.PanelNum == 1, 120));
				Assert.Equal(1L, Play.Field<List<PresentInfo>>(gifts, "m_gifts").Single().PresentId);
				Assert.Equal("  1/  1", Text(box, "ninzu_ninzu"));
			}
		}

		// The exchange button of a mission row, and the row's shown panel.
		private static clQGuiBase MissionPanel(clQGuiBase top, int row)
		{
			return GameRun.Panel(Play.Field<clQGuiBase[]>(top, "m_Panel")[row], "m_Panel");
		}

		[Fact]
		public void AMissionDoneIsExchangedAndTheNextSlidesIn()
		{
			using (GameRun run = new GameRun())
			{
				ChallengeMissionScene missions = OpenFromMap<ChallengeMissionScene>(run, "m_challenge_btn", "m_top");
				clQGuiBase top = GameRun.Panel(missions, "m_top");
				Assert.Equal("/quiz/mission/show", run.Commands.Last());
				// Row 0 is the finished mission and row 1 the unfinished one, at 12/15.
				Assert.Equal("Clear quest 105 on map 1", Text(MissionPanel(top, 0), "sw_list_txt"));
				Assert.Equal("12/15", ((TextView)Play.Field<Layout>(MissionPanel(top, 1), "layout").Root.FindViewById("num")).Text);
				// Its reward's count (1 gem) in the item digits.
				Assert.Equal(new[] { "com_ch_item_num1" }, Play.Field<clQGuiBase[]>(MissionPanel(top, 0), "m_Item").Select(i => Play.Field<ImageView>(i, "m_Num01")?.UVData?.name).Where(n => n != null));

				GameRun.TapButton(GameRun.Panel(MissionPanel(top, 0), "m_ExchangeButton"));
				Assert.Equal("Mission complete! The reward has been sent to your gift box.", GameRun.Shows(() => missions.GetPopupWindow1(), "root_pop01_poptxt_00"));
				// The exchange request carries only the mission's id, 1.
				Assert.Equal(new object[] { 1L }, Sent(run, "/quiz/mission/exchange"));
				GameRun.TapPopUpOk();
				// The next mission slides in and takes the row; the reply's is the one after it.
				Assert.True(Play.Until(() => Text(MissionPanel(top, 0), "sw_list_txt") == "Clear quest 107 on map 1", 300));
				// After the exchange, the first mission's data is the next mission (Seasoned
				// Hunter), whose own next mission is Master Hunter. With m_remain at 0 and the
				// button inactive, nothing more can be exchanged.
				Assert.Equal("Seasoned Hunter", Play.Field<ChallengeMissionData>(missions, "m_data").Missions[0].Name);
				Assert.Equal("Master Hunter", Play.Field<ChallengeMissionData>(missions, "m_data").Missions[0].NextMission.Name);
				Assert.Equal(0, Play.Field<long>(missions, "m_remain"));
				Assert.False(Play.Field<bool>(GameRun.Panel(MissionPanel(top, 0), "m_ExchangeButton"), "m_is_active"));
			}
		}

		[Fact]
		public void AMissionNotDoneTellsWhatItAsksAndLeadsToItsScreen()
		{
			using (GameRun run = new GameRun())
			{
				ChallengeMissionScene missions = OpenFromMap<ChallengeMissionScene>(run, "m_challenge_btn", "m_top");
				clQGuiBase top = GameRun.Panel(missions, "m_top");
				// Its exchange button is off; a tap on the row tells, then goes.
				Assert.False(Play.Field<bool>(GameRun.Panel(MissionPanel(top, 1), "m_ExchangeButton"), "m_is_active"));
				// The tap at (60, 440) falls on the unfinished second row; its goal of 15 is what
				// the pop-up tells.
				GameRun.Tap(60, 440);
				Assert.Equal("Own 15 different monsters to finish this mission.", GameRun.Shows(() => missions.GetPopupWindow1(), "root_pop01_poptxt_00"));
				GameRun.TapPopUpOk();
				LocalSceneList scenes = Play.Field<LocalSceneList>(run.Scene, "m_local_scene");
				Assert.True(Play.Until(() => scenes.Current is CharaBookScene, 300));
				// The chara book takes the mission scene's place instead of stacking on it, so the
				// list holds one scene, and nothing is exchanged.
				Assert.Equal(1, scenes.Count);
				Assert.DoesNotContain("/quiz/mission/exchange", run.Commands);
			}
		}

		[Fact]
		public void NoMissionsSaysSo()
		{
			using (GameRun run = new GameRun())
			{
				// The queued reply has an empty mission list; the later tap at the row's spot
				// opens no pop-up, which stays in OFF_00.
				run.Server.Api.AnswerNext("/quiz/mission/show", Reply(0, new object[0], 0));
				ChallengeMissionScene missions = OpenFromMap<ChallengeMissionScene>(run, "m_challenge_btn", "m_top");
				Assert.Equal("There are no challenge missions now.", Text(GameRun.Panel(missions, "m_top"), "root_challenge_empty"));
				GameRun.Tap(60, 440);
				Play.Until(() => false, 20);
				Assert.Equal("OFF_00", Play.Field<object>(missions.GetPopupWindow1(), "m_phase").ToString());
			}
		}

		// The home map's reply with the season result flag set.
		private static void SeasonEnded(GameRun run)
		{
			// Compared with OpenGWC's reply, the last value here is 1 (the season result flag) and
			// the tournament value is 0.
			object[] maps = { new object[] { 1, "Kingdom", 2 } };
			run.Server.Api.AnswerNext("/quiz/quest/map", Reply(0, maps, 1, GameDataTests.Areas(3, 3, 3, 3, 3, 2, 1), 0, 0, new object[0], new object[0],
				0, 0, 0, new object[0], 0, new object[0], new object[0], 0, 0, 0, 0, 0, 3, 1));
		}

		[Fact]
		public void TheSeasonResultTheMapFlagsShowsTheClassAndItsRewardsUntilOk()
		{
			using (GameRun run = new GameRun())
			{
				SeasonEnded(run);
				MapScene map = OpenMap(run);
				LocalSceneList scenes = Play.Field<LocalSceneList>(map, "m_local_scene");
				// The map opens the season result by itself on arrival, so it is already the
				// current local scene without any tap.
				ArenaSeasonResultScene season = (ArenaSeasonResultScene)scenes.Current;
				clQGuiArenaSeasonRoot pop = null;
				GameRun.UntilOn(() => pop = (clQGuiArenaSeasonRoot)GameRun.Panel(season, "m_pop"), 900);
				// For this reply's class 3, the pop-up is a clQGuiArenaSeason03.
				Assert.IsType<clQGuiArenaSeason03>(pop);
				Assert.Equal("/quiz/arena/season_result", run.Commands.Last());
				Assert.Equal("Season 3 results", Text(pop, "sw_seasonbase_heading01"));
				clQGuiBase reward = GameRun.Panel(pop, "m_reward");
				Assert.Equal("You finished the season in class 3. Your rewards are in your gift box.", Text(reward, "sw_sea_reward_rewardtxt"));
				Assert.True(pop.Overlay.IsOn());

				clQGuiBase ok = GameRun.Panel(pop, "m_ok_btn");
				// The back key is tried only once the OK button is on and the scene is updating.
				// It leaves the scene in place, so only OK closes the result.
				Assert.True(Play.Until(() => ok.IsOn() && season.SceneState == LocalSceneBase.STATE.eState_Update));
				season.PushBackKey();
				Assert.Equal(1, scenes.Count);
				GameRun.TapButton(ok);
				Assert.True(Play.Until(() => scenes.Count == 0, 300));
				Assert.True(Play.Until(() => !GameRun.Running(pop), 300));
			}
		}

		[Fact]
		public void ASeasonResultWithNoClassShowsNothing()
		{
			using (GameRun run = new GameRun())
			{
				SeasonEnded(run);
				// A result with class 0 shows nothing: the request is still sent, the local list
				// empties and no next scene is set.
				run.Server.Api.AnswerNext("/quiz/arena/season_result", Reply(0, 0, 0, new object[0]));
				MapScene map = OpenMap(run);
				LocalSceneList scenes = Play.Field<LocalSceneList>(map, "m_local_scene");
				Assert.True(Play.Until(() => scenes.Count == 0, 300));
				Assert.Contains("/quiz/arena/season_result", run.Commands);
				Assert.Null(Play.Field<string>(map, "m_next_scene"));
			}
		}

		// The GWC top over the map, as the map's tournament button opens it while the cup runs
		// (the reply's Tournament 2).
		private static GWCScene OpenGWC(GameRun run)
		{
			object[] maps = { new object[] { 1, "Kingdom", 2 } };
			// The sixth value, 2, is the running cup that the arena button opens into the GWC top;
			// the season flag at the end is 0.
			run.Server.Api.AnswerNext("/quiz/quest/map", GameDataTests.Reply(0, maps, 1, GameDataTests.Areas(3, 3, 3, 3, 3, 2, 1), 0, 2, new object[0], new object[0],
				0, 0, 0, new object[0], 0, new object[0], new object[0], 0, 0, 0, 0, 0, 3, 0));
			return OpenFromMap<GWCScene>(run, "m_arena_btn", "m_top");
		}

		[Fact]
		public void TheGWCRulesShowThePointAndRankRewardsOnTheirTabs()
		{
			using (GameRun run = new GameRun())
			{
				GWCScene gwc = OpenGWC(run);
				GameRun.TapButton(GameRun.Panel(((clQGuiGWCTop)GameRun.Panel(gwc, "m_top")).Info, "m_Rule"));
				clQGuiGWCRule rule = null;
				GameRun.UntilOn(() => rule = (clQGuiGWCRule)GameRun.Panel(gwc, "m_rule"));
				// The rule's first tab holds the five point rewards. The second tab (rank rewards)
				// stays marked nouse until the right arrow swaps the two tabs.
				List<clQGuiEventRulePartsBase> points = Play.Field<List<clQGuiEventRulePartsBase>>(rule.Panel[0], "m_parts");
				Assert.Equal(5, points.Count);
				Assert.Equal("500 points", Text(points[1], "sw_rulerewa_01_txt_00"));
				Assert.True(rule.Panel[1].nouse);

				GameRun.TapButton(GameRun.Panel(rule, "m_Right"));
				Assert.True(Play.Until(() => !rule.Panel[1].nouse && rule.Panel[0].nouse, 120));
				List<clQGuiEventRulePartsBase> ranks = Play.Field<List<clQGuiEventRulePartsBase>>(rule.Panel[1], "m_parts");
				Assert.Equal("Total rank 11 to 100", Text(ranks[3], "sw_rulerewa_01_txt_00"));

				// The back key closes only the rule and leaves the GWC top updating, so its Info
				// buttons still work.
				gwc.PushBackKey();
				Assert.Null(GameRun.Panel(gwc, "m_rule"));
				Assert.Equal(LocalSceneBase.STATE.eState_Update, gwc.SceneState);
				GameRun.TapButton(GameRun.Panel(((clQGuiGWCTop)GameRun.Panel(gwc, "m_top")).Info, "m_PastRank"));
				Assert.True(Play.Until(() => gwc.Parent.Current is PastRankingScene, 120));
			}
		}

		private static object[] Ranks(int first, int count)
		{
			// Rank r gets 3000 - r points and the name "P" + r, so rank 1 reads "P1" and "2999
			// pt".
			return Enumerable.Range(first, count).Select(r => (object)new object[] { r, 3000 - r, 10, 4000, 100 + r, "P" + r, 10, 10001 }).ToArray();
		}

		[Fact]
		public void TheGWCRankingShowsAPageOfRanksAndTurnsIt()
		{
			using (GameRun run = new GameRun())
			{
				GWCScene gwc = OpenGWC(run);
				// A total of 25 at 10 rows per page makes three pages. The two queued replies
				// answer the first two rank requests in order.
				run.Server.Api.AnswerNext("/quiz/gwc/rank", Reply(0, 25, Ranks(1, 10)));
				run.Server.Api.AnswerNext("/quiz/gwc/rank", Reply(0, 25, Ranks(11, 10)));
				GameRun.TapButton(GameRun.Panel(((clQGuiGWCTop)GameRun.Panel(gwc, "m_top")).Info, "m_DispRank"));
				clQGuiEventRank rank = null;
				GameRun.UntilOn(() => rank = (clQGuiEventRank)GameRun.Panel(gwc, "m_rank"));
				Assert.Equal(1L, Sent(run, "/quiz/gwc/rank")[1]);
				List<clQGuiEventRankListItemBase> rows = Play.Field<List<clQGuiEventRankListItemBase>>(rank.List, "m_List");
				Assert.Equal(10, rows.Count);
				Assert.Equal("P1", Text(rows[0], "sw_rank_pl2_name"));
				Assert.Equal("2999 pt", Text(rows[0], "sw_rank_pl2_pt_num"));
				Assert.Equal("1/3", Text(rank, "sw_num_txt_num_txt"));

				GameRun.TapButton(GameRun.Panel(rank, "m_NextPage"));
				// The next page starts at order 11, ten past the first page's order 1.
				Assert.True(Play.Until(() => Play.Field<long>(gwc, "m_order") == 11 && Text(rank, "sw_num_txt_num_txt") == "2/3", 300));
				Assert.Equal(11L, Sent(run, "/quiz/gwc/rank")[1]);
				Assert.Equal("P11", Text(Play.Field<List<clQGuiEventRankListItemBase>>(rank.List, "m_List")[0], "sw_rank_pl2_name"));
				// My rank (100 in the top's reply) is on page 10.
				run.Server.Api.AnswerNext("/quiz/gwc/rank", Reply(0, 25, new object[0]));
				GameRun.TapButton(GameRun.Panel(rank, "m_MyRank"));
				// The player's rank 100 falls on the page that starts at order 91 (ranks 91 to
				// 100). The empty reply still reports a total of 25, so the counter reads page 10
				// of 3.
				Assert.True(Play.Until(() => Play.Field<long>(gwc, "m_order") == 91, 300));
				// The ranking has shrunk since: the top page comes with the smaller total.
				Assert.True(Play.Until(() => Text(rank, "sw_num_txt_num_txt") == "10/3", 300));
				run.Server.Api.AnswerNext("/quiz/gwc/rank", Reply(0, 12, Ranks(1, 10)));
				GameRun.TapButton(GameRun.Panel(rank, "m_Top"));
				// The top page's reply gives a total of 12, which makes two pages, so the counter
				// drops to "1/2".
				Assert.True(Play.Until(() => Play.Field<long>(gwc, "m_order") == 1 && Text(rank, "sw_num_txt_num_txt") == "1/2", 300));
			}
		}

		[Fact]
		public void AnEmptyGWCRankingSaysNoOneIsRanked()
		{
			using (GameRun run = new GameRun())
			{
				GWCScene gwc = OpenGWC(run);
				run.Server.Api.AnswerNext("/quiz/gwc/rank", Reply(0, 0, new object[0]));
				GameRun.TapButton(GameRun.Panel(((clQGuiGWCTop)GameRun.Panel(gwc, "m_top")).Info, "m_DispRank"));
				clQGuiEventRank rank = null;
				GameRun.UntilOn(() => rank = (clQGuiEventRank)GameRun.Panel(gwc, "m_rank"));
				ViewBase announce = Play.Field<Layout>(rank.List, "layout").Root.FindViewById("ev_announce");
				Assert.True(announce.Show);
				Assert.Equal("No one is ranked yet.", ((TextView)announce).Text);
				// With a total of 0 the counter still shows one page, and the list's announce view
				// is shown.
				Assert.Equal("1/1", Text(rank, "sw_num_txt_num_txt"));
			}
		}

		[Fact]
		public void TheCupsEntryShowsTheLeagueRankAndPlaceRewardsItsRankingAndThePodiumCount()
		{
			using (GameRun run = new GameRun())
			{
				GWCScene gwc = OpenGWC(run);
				GameRun.TapButton(GameRun.Panel(((clQGuiGWCTop)GameRun.Panel(gwc, "m_top")).Info, "m_Decide"));
				clQGuiTournamentTop entry = null;
				GameRun.UntilOn(() => entry = (clQGuiTournamentTop)GameRun.Panel(gwc, "m_tour"));
				Layout layout = Play.Field<Layout>(entry, "layout");
				Assert.Equal("1240", ((TextView)layout.Root.FindViewById("makaipts_num")).Text);
				Assert.Equal("res_tour_mkiranktxt_03", ((ImageView)layout.Root.FindViewById("ranktxt")).UVData.name);
				Assert.Equal("res_tour_makairank_00", ((ImageView)layout.FindViewByExId("sw_makairank_00_rank")).UVData.name);
				clQGuiBase[] places = Play.Field<clQGuiBase[]>(entry, "m_Panel");
				Assert.Equal("Evolution Stone x1", ((TextView)Play.Field<Layout>(places[0], "layout").Root.FindViewById("coin_num")).Text);
				Assert.Equal("Gem x2", ((TextView)Play.Field<Layout>(places[2], "layout").Root.FindViewById("coin_num")).Text);
				Assert.Equal("10", Text(GameRun.Panel(entry, "m_Decide"), "sw_mp_mp_num"));

				// The second button: the cup's ranking (gwc/rank), the player's own row marked.
				Singleton<BelratorGlobal>.Instance.PlayerInfo.m_user_id = 53;
				GameRun.TapButton(GameRun.Panel(entry, "m_Change"));
				clQGuiTournamentRanking ranking = null;
				GameRun.UntilOn(() => ranking = (clQGuiTournamentRanking)GameRun.Panel(gwc, "m_tour_rank"));
				Assert.Equal(1L, Sent(run, "/quiz/gwc/rank")[1]);
				List<clQGuiTournamentRankingObjectBase> rows = Play.Field<List<clQGuiTournamentRankingObjectBase>>(ranking, "m_List");
				Assert.Equal(5, rows.Count);
				Assert.True(rows.All(row => Play.Field<Layout>(row, "layout").Root.IsVisible));
				Assert.Equal("Kai", Text(rows[2], "sw_tour_player_a_p_name"));
				Assert.Equal("5020s", Text(rows[2], "sw_tour_player_a_time_num"));
				Assert.Equal("tour_rank_base00_s", ((ImageView)Play.Field<Layout>(rows[2], "layout").Root.FindViewById("base")).UVData.name);
				Assert.Equal("tour_rank_base01_s", ((ImageView)Play.Field<Layout>(rows[0], "layout").Root.FindViewById("base")).UVData.name);
				clQGuiBase keep = Play.Field<clQGuiBase>(rows[2], "m_RankKeep");
				Assert.Equal("tour_ranking_03", ((ImageView)Play.Field<Layout>(keep, "layout").FindViewByExId("tour_sanka_rank_pic_pic")).UVData.name);

				// Its button: the podium count over it.
				GameRun.TapButton(GameRun.Panel(ranking, "m_Decide"));
				clQGuiBase win = null;
				GameRun.UntilOn(() => win = GameRun.Panel(gwc, "m_win"));
				Layout podium = Play.Field<Layout>(win, "layout");
				// Each of the podium places 1 to 3 shows its count in its own rank_0N view.
				Assert.Equal(new[] { "6", "3", "1" }, new[] { 1, 2, 3 }.Select(i => ((TextView)((AbsoluteLayout)podium.Root.FindViewById("rank_0" + i)).FindViewById("rank_num")).Text));
				GameRun.TapButton(GameRun.Panel(win, "m_Button"));
				// The podium button removes m_win and stops its panel. Two back keys then close
				// the ranking and then the entry, and no next scene is set.
				Assert.True(Play.Until(() => GameRun.Panel(gwc, "m_win") == null, 120));
				Assert.False(GameRun.Running(win));
				gwc.PushBackKey();
				Assert.Null(GameRun.Panel(gwc, "m_tour_rank"));
				Assert.False(GameRun.Running(ranking));
				gwc.PushBackKey();
				Assert.Null(GameRun.Panel(gwc, "m_tour"));
				Assert.Null(Play.Field<string>(run.Scene, "m_next_scene"));
			}
		}
	}
}
