/*
 * Plays the game through GameRun against a scripted server and checks the event screens by the
 * text of their views, reading private fields with Play.Field. A test either goes the full way
 * through title and map, or opens EventTopScene directly with OpenTop after setting its static
 * Kind and QuestId. Pushed then waits for the scene a button put on the same LocalSceneList.
 * run.Server.Api.AnswerNext replaces the next reply to one command, and run.Commands records the
 * commands sent, so a test can set up a reply, tap, then check which command went out.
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
	/// The map's event button: the current event's top, its rules, ranking and past results, and
	/// the result pop-ups, behind the licence check through the verified auth answer.
	/// </summary>
	public class EventTests
	{
		private static string Text(clQGuiBase panel, string exId)
		{
			return SideContentTests.Text(panel, exId);
		}

		private static string Msg(string bank, string key)
		{
			// Expected texts come from the same MessageManager the game reads, so the assertions
			// do not hard-code message wording.
			return Singleton<MessageManager>.Instance.GetMessage(bank, key);
		}

		// A list or record of a reply: the values by their index.
		private static Dictionary<object, object> Map(params object[] values)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			for (int i = 0; i < values.Length; i++)
			{
				// Keys are boxed longs, so Map("a", 5L) gives {0L: "a", 1L: 5L}. A boxed int key
				// would not equal a boxed long key, so the cast matters for lookups by long index.
				map[(long)i] = values[i];
			}
			return map;
		}

		// The event top over the title's list, once it is in.
		private static EventTopScene OpenTop(GameRun run, long kind, long questId)
		{
			// Both are static fields read when the scene starts, so they have to be set before
			// Open.
			EventTopScene.Kind = kind;
			EventTopScene.QuestId = questId;
			EventTopScene top = SideContentTests.Open<EventTopScene>(run);
			GameRun.UntilOn(() => GameRun.Panel(top, "m_top"), 900);
			return top;
		}

		// The scene a button of the panel below it pushed, once it runs.
		private static T Pushed<T>(LocalSceneBase below) where T : LocalSceneBase
		{
			// Both conditions are required: the pushed scene is on top of the list and has reached
			// its update state, so a scene still starting does not pass.
			Assert.True(Play.Until(() => below.Parent.Current is T && below.Parent.Current.SceneState == LocalSceneBase.STATE.eState_Update, 900));
			return (T)below.Parent.Current;
		}

		[Fact]
		public void TheMapsEventBannerOpensTheEndlessDungeonTopAndItsRules()
		{
			using (GameRun run = new GameRun())
			{
				GameRun.SaveReturningPlayer();
				// Set before start so that the check after the map loads shows the reply, not this
				// line, chose the kind.
				EventTopScene.Kind = EventTopScene.KIND_ENDLESS_DUNGEON;
				run.StartBehindTheCheck();
				TitleScene2 title = run.UntilTitle();
				GameRun.UntilOn(() => GameRun.Panel(title, "m_qgui_title"), 900);
				// The start button is tapped only once the title's phase_ value, compared by its
				// name, reaches FCP_TITLE_ACTIVE_WAIT.
				Assert.True(Play.Until(() => Play.Field<object>(title, "phase_").ToString() == "FCP_TITLE_ACTIVE_WAIT"));
				GameRun.TapButton(Play.Field<clQGuiButton[]>(GameRun.Panel(title, "m_qgui_title"), "m_buttons")[clQGuiTitle.BTN_START]);
				Assert.True(run.UntilScene("MapScene", 900));
				MapScene map = (MapScene)run.Scene;
				GameRun.UntilOn(() => Play.Field<clQGuiBase>(map, "m_map"));
				// The reply names the event's kind (1: subjugation); an event banner names its quest.
				Assert.Equal(EventTopScene.KIND_SUBJUGATION, EventTopScene.Kind);
				// Set back after the check, so the banner opens the endless dungeon top rather
				// than the subjugation top the reply chose.
				EventTopScene.Kind = EventTopScene.KIND_ENDLESS_DUNGEON;
				// Calls the map's Lua function BannerSelected directly with "event" and quest
				// 6005, instead of tapping a banner.
				Play.Field<LuaInterface.Lua>(map, "m_lua").GetFunction("BannerSelected").Call("event", 6005);
				LocalSceneList list = Play.Field<LocalSceneList>(map, "m_local_scene");
				EventTopScene top = (EventTopScene)list.Current;
				clQGuiInfiniteTop panel = null;
				GameRun.UntilOn(() => panel = (clQGuiInfiniteTop)GameRun.Panel(top, "m_top"), 900);
				Assert.Equal("/quiz/event/inf_dngn_show", run.Commands.Last());
				Assert.Equal("7", Text(panel, "sw_evtop_02_txt_03_num"));
				Assert.Equal("17", Text(panel, "sw_evtop_02_txt_04_num"));

				// Rules: two rule texts, then a row for each wave reward and rank band.
				GameRun.TapButton(GameRun.Panel(panel, "m_RuleBtn"));
				clQGuiEventRule rule = null;
				GameRun.UntilOn(() => rule = (clQGuiEventRule)GameRun.Panel(top, "m_rule"));
				List<clQGuiEventRulePartsBase> parts = Play.Field<List<clQGuiEventRulePartsBase>>(rule.Panel, "m_parts");
				Assert.Equal(2, parts.OfType<clQGuiEventRulePartsLongText>().Count());
				List<clQGuiEventRulePartsRewardIcon> rows = parts.OfType<clQGuiEventRulePartsRewardIcon>().ToList();
				// Nine rows: wave rewards first (row 0 is Wave 5, row 1 Wave 10), then the rank
				// bands, the first of which is row 4.
				Assert.Equal(9, rows.Count);
				Assert.Equal("Wave 5", Text(rows[0], "sw_rulerewa_01_txt_00"));
				Assert.True(Play.Field<Layout>(rows[0], "layout").Root.IsVisible);
				Assert.Equal("Total rank 2 to 10", Text(rows[4], "sw_rulerewa_01_txt_00"));
				// Wave 10's items and first-clear items: an item and a monster.
				Assert.Equal(2, Play.Field<int>(rows[1], "m_DispNum"));
				// Take(2) compares only as many types as m_DispNum counts.
				Assert.Equal(new[] { 1, 0 }, Play.Field<int[]>(rows[1], "m_DispType").Take(2));
				// A tap at the screen's centre (540 x 960 halved) closes the rules. The panel must
				// also stop running, not just leave the m_rule field.
				GameRun.Tap(270, 480);
				Assert.True(Play.Until(() => GameRun.Panel(top, "m_rule") == null));
				Assert.False(GameRun.Running(rule));
			}
		}

		[Fact]
		public void ASubjugationTopShowsClearsAndRankAndItsPastResultsInPages()
		{
			using (GameRun run = new GameRun())
			{
				EventTopScene top = OpenTop(run, EventTopScene.KIND_SUBJUGATION, 5001);
				clQGuiBase panel = GameRun.Panel(top, "m_top");
				Assert.Equal("/quiz/event/subjugation_show", run.Commands.Last());
				Assert.Equal("The Subjugation", Text(panel, "sw_evtop_02_title_txt"));
				Assert.Equal("14", Text(panel, "sw_evtop_02_txt_03_num"));
				Assert.Equal("23", Text(panel, "sw_evtop_02_txt_04_num"));

				// One record on a page out of 2: the record's first value becomes the title, and
				// its last, 38, the clear count. The pager shows this as "1/2".
				run.Server.Api.AnswerNext("/quiz/event/subjugation_rank_past", SideContentTests.Reply(0L, 2L, Map(Map("Slime King Subjugation", 5000L, 1764500000L, 12L, 38L))));
				GameRun.TapButton(GameRun.Panel(panel, "m_PastRankBtn"));
				EventPastRankScene past = Pushed<EventPastRankScene>(top);
				clQGuiEventPastRank shown = (clQGuiEventPastRank)GameRun.Panel(past, "m_past");
				GameRun.UntilOn(() => shown);
				Assert.Equal(1, Play.Field<int>(past, "m_rows"));
				clQGuiEventPastRankItem item = shown.List.GetRankingObject(0);
				Assert.Equal("Slime King Subjugation", Text(item, "sw_evkakorank_lo_text_01"));
				Assert.Equal("2025/11/30", Text(item, "sw_evkakorank_lo_ydm_num"));
				Assert.Equal("38", Text(item, "sw_evkakorank_lo_clear_num"));
				// ev_announce, which carries the none message, stays off while the page has rows.
				Assert.Equal("1/2", Text(shown.List, "sw_num_txt_num_txt"));
				Assert.False(Play.Field<Layout>(shown.List, "layout").Root.FindViewById("ev_announce").enabled);

				// The next page, empty: it says the player took part in none; no page after it.
				run.Server.Api.AnswerNext("/quiz/event/subjugation_rank_past", SideContentTests.Reply(0L, 2L, Map()));
				GameRun.TapButton(GameRun.Panel(shown.List, "m_NextPage"));
				// The page field and the pager are waited on together, so the checks after this
				// see the empty page's reply applied.
				Assert.True(Play.Until(() => Play.Field<long>(past, "m_page") == 2 && Text(shown.List, "sw_num_txt_num_txt") == "2/2", 900));
				Assert.Equal(0, Play.Field<int>(past, "m_rows"));
				Assert.True(Play.Field<Layout>(shown.List, "layout").Root.FindViewById("ev_announce").enabled);
				Assert.Equal(new[] { Msg("UI_event", "evpast_none"), Msg("UI_event", "evpast_none") }, new[] { Text(shown.List, "ev_announce"), Text(shown.List, "ev_announce_shadow") });
				Assert.False(Play.Field<Layout>(shown.List, "layout").Root.FindViewById("btn_f_1").enabled);
				Assert.True(Play.Field<Layout>(shown.List, "layout").Root.FindViewById("btn_f_0").enabled);

				// Back on the top, Challenge starts the event quest with the ranks it starts from.
				past.PushBackKey();
				Assert.True(Play.Until(() => top.Parent.Current == top && !GameRun.Running(shown)));
				GameRun.TapButton(GameRun.Panel(panel, "m_Challenge"));
				Assert.True(Play.Until(() => Play.Field<string>(run.Scene, "m_next_scene") == "QuestScene"));
				Assert.Equal("/quiz/quest/start", run.Commands.Last());
				// The event quest starts from total rank 23, the same number the top showed as
				// sw_evtop_02_txt_04_num, and daily rank 8.
				Assert.Equal(23, Singleton<BelratorGlobal>.Instance.QuestData.SubjugationInfo.TotalRank);
				Assert.Equal(8, Singleton<BelratorGlobal>.Instance.QuestData.SubjugationInfo.DailyRank);
				// One call for each page shown, so going back to the top and starting the quest
				// asked for no page again.
				Assert.Equal(2, run.Commands.Count(c => c == "/quiz/event/subjugation_rank_past"));
			}
		}
	
		[Fact]
		public void TheRankingShowsAPageTurnsItAndSwitchesToTheDailyRanking()
		{
			using (GameRun run = new GameRun())
			{
				EventTopScene top = OpenTop(run, EventTopScene.KIND_ENDLESS_DUNGEON, 6005);
				GameRun.TapButton(GameRun.Panel(GameRun.Panel(top, "m_top"), "m_RankBtn"));
				EventRankScene rank = Pushed<EventRankScene>(top);
				clQGuiEventRank shown = (clQGuiEventRank)GameRun.Panel(rank, "m_rank");
				GameRun.UntilOn(() => shown);
				Assert.Equal("/quiz/event/inf_dngn_rank", run.Commands.Last());
				clQGuiInfiniteRankItem first = (clQGuiInfiniteRankItem)shown.List.GetRankingObject(0);
				Assert.Equal("Ren", Text(first, "sw_rank_pl2_name"));
				Assert.True(Play.Field<Layout>(first, "layout").Root.IsVisible);
				Assert.Equal("15", Text(first, "sw_rank_pl2_pt_num"));
				Assert.Equal("88", Text(first, "sw_rank_pl2_turn_num"));
				// A row at index 4 means the first page holds at least five rows.
				Assert.NotNull(shown.List.GetRankingObject(4));
				Assert.Equal("1/10", Text(shown, "sw_num_txt_num_txt"));

				// The next page; then the border + moves to the band of ranks 11 to 100, on page 10.
				GameRun.TapButton(GameRun.Panel(shown, "m_NextPage"));
				Assert.True(Play.Until(() => Text(shown, "sw_num_txt_num_txt") == "2/10", 900));
				// After one next page m_order is 11, so page 2 starts at rank 11 and a page holds
				// ten ranks.
				Assert.Equal(11, Play.Field<long>(rank, "m_order"));
				GameRun.TapButton(GameRun.Panel(shown, "m_AddRank"));
				Assert.True(Play.Until(() => Text(shown, "sw_num_txt_num_txt") == "1/10", 900));
				GameRun.TapButton(GameRun.Panel(shown, "m_AddRank"));
				Assert.True(Play.Until(() => Text(shown, "sw_num_txt_num_txt") == "10/10", 900));
				// My rank: the player's total rank 17 is on page 2.
				GameRun.TapButton(GameRun.Panel(shown, "m_MyRank"));
				Assert.True(Play.Until(() => Text(shown, "sw_num_txt_num_txt") == "2/10", 900));
				GameRun.TapButton(GameRun.Panel(shown, "m_PrevPage"));
				Assert.True(Play.Until(() => Text(shown, "sw_num_txt_num_txt") == "1/10", 900));
				// The border - goes back to the band of ranks 2 to 10.
				GameRun.TapButton(GameRun.Panel(shown, "m_SubRank"));
				// Both conditions are waited on before the next reply is queued, so that reply is
				// set up only once this step has settled.
				Assert.True(Play.Until(() => Play.Field<int>(rank, "m_border") == 1 && Play.Field<object>(rank, "m_async_func") == null, 900));

				// Daily, with no one ranked yet: the first page, empty, says so.
				run.Server.Api.AnswerNext("/quiz/event/inf_dngn_rank", SideContentTests.Reply(0L, 0L, Map()));
				GameRun.TapButton(GameRun.Panel(shown, "m_DailyRank"));
				Assert.True(Play.Until(() => Play.Field<long>(rank, "m_type") == EventRankScene.TYPE_DAILY && Text(shown, "sw_num_txt_num_txt") == "1/1", 900));
				Assert.Null(shown.List.GetRankingObject(0));
				Assert.True(Play.Field<Layout>(shown.List, "layout").Root.FindViewById("ev_announce").Show);
				Assert.Equal("No one is ranked yet.", Text(shown.List, "sw_evrank_ev_announce"));
			}
		}
	
		[Fact]
		public void TheEndlessDungeonsPastRankingsTopOpensTheGWCsPastResults()
		{
			using (GameRun run = new GameRun())
			{
				EventTopScene top = OpenTop(run, EventTopScene.KIND_ENDLESS_DUNGEON, 6005);
				GameRun.TapButton(GameRun.Panel(GameRun.Panel(top, "m_top"), "m_PastRankBtn"));
				PastRankingScene past = Pushed<PastRankingScene>(top);
				clQGuiBase ranking = GameRun.Panel(GameRun.Panel(past, "m_top"), "m_rank");
				GameRun.UntilOn(() => GameRun.Panel(ranking, "m_madou"));
				Assert.Equal("The Endless Dungeon", Text(GameRun.Panel(ranking, "m_mugen"), "sw_ev_titlebase_notsc2_title_txt"));
				Assert.Equal("The Grand Wizard Cup", Text(GameRun.Panel(ranking, "m_madou"), "sw_ev_titlebase_notsc2_title_txt"));

				GameRun.TapButton(GameRun.Panel(GameRun.Panel(ranking, "m_madou"), "m_btn"));
				EventPastRankScene gwc = Pushed<EventPastRankScene>(past);
				Assert.Equal("/quiz/past_rank/show", run.Commands.Last());
				Assert.Equal(2, Play.Field<int>(gwc, "m_rows"));
				clQGuiEventPastRankItem item = ((clQGuiEventPastRank)GameRun.Panel(gwc, "m_past")).List.GetRankingObject(1);
				Assert.Equal("Autumn Quiz Cup", Text(item, "sw_evkakorank_lo_text_01"));
				Assert.Equal("Points", Text(item, "sw_evkakorank_lo_clear"));
				Assert.Equal("1960", Text(item, "sw_evkakorank_lo_clear_num"));

				// Back to the top; the endless dungeon's panel, for a player who took part in none.
				gwc.PushBackKey();
				Assert.True(Play.Until(() => past.Parent.Current == past && !GameRun.Running(GameRun.Panel(gwc, "m_past"))));
				// Queued before the tap so the endless dungeon's past ranking gets zero rows: the
				// none announce is on, and the pager stays at 1/1 even with 0 pages.
				run.Server.Api.AnswerNext("/quiz/event/inf_dngn_rank_past", SideContentTests.Reply(0L, 0L, Map()));
				GameRun.TapButton(GameRun.Panel(GameRun.Panel(ranking, "m_mugen"), "m_btn"));
				EventPastRankScene inf = Pushed<EventPastRankScene>(past);
				Assert.Equal("/quiz/event/inf_dngn_rank_past", run.Commands.Last());
				Assert.Equal(0, Play.Field<int>(inf, "m_rows"));
				clQGuiBase list = ((clQGuiEventPastRank)GameRun.Panel(inf, "m_past")).List;
				Assert.True(Play.Field<Layout>(list, "layout").Root.FindViewById("ev_announce").enabled);
				Assert.Equal("1/1", Text(list, "sw_num_txt_num_txt"));
			}
		}

		[Fact]
		public void AnEventWhoseTimeIsUpShowsItsResultAndARankOrNone()
		{
			using (GameRun run = new GameRun())
			{
				// The eighth value, 17, is the rank the result pop-up shows. In the second run the
				// same place holds 0, which is shown as "-" with the out message.
				run.Server.Api.AnswerNext("/quiz/event/inf_dngn_show", SideContentTests.Reply(0L, 0L, 7L, 42L, 615L, 6001L, 5L, 17L, Map(), Map(), Map()));
				EventTopScene top = OpenTop(run, EventTopScene.KIND_ENDLESS_DUNGEON, 6005);
				clQGuiEventResult result = null;
				GameRun.UntilOn(() => result = (clQGuiEventResult)GameRun.Panel(top, "m_result"), 900);
				Assert.Equal("17", Text(result, "root_evres_txt_00_num"));
				Assert.Equal(Msg("UI_event", "evres_ranked"), Text(result, "root_evres_annotxt"));
				GameRun.TapButton(GameRun.Panel(result, "m_Button"));
				Assert.True(Play.Until(() => GameRun.Panel(top, "m_result") == null));
				Assert.False(GameRun.Running(result));
				// After the result closes, the top itself is back in its update state.
				Assert.Equal(LocalSceneBase.STATE.eState_Update, top.SceneState);
			}
			using (GameRun run = new GameRun())
			{
				run.Server.Api.AnswerNext("/quiz/event/subjugation_show", SideContentTests.Reply(0L, -5L, 0L, 3L, 5001L, 0L, 0L, 0L, Map(), Map(), Map()));
				EventTopScene top = OpenTop(run, EventTopScene.KIND_SUBJUGATION, 5001);
				clQGuiBase result = null;
				GameRun.UntilOn(() => result = GameRun.Panel(top, "m_result"), 900);
				Assert.Equal("-", Text(result, "root_evres_txt_00_num"));
				Assert.Equal(Msg("UI_event", "evres_out"), Text(result, "root_evres_annotxt"));
			}
		}

		// Up when smaller or newly ranked, down when larger or lost, else kept.
		[Theory]
		[InlineData(30, 12, 0)]
		[InlineData(0, 40, 0)]
		[InlineData(12, 30, 1)]
		[InlineData(12, 0, 1)]
		[InlineData(12, 12, 2)]
		public void ASubjugationBattlesRankResultShowsTheRankReachedAndHowItMoved(long before, long after, int change)
		{
			using (GameRun run = new GameRun())
			{
				QuestData quest = new QuestData();
				quest.SubjugationInfo = quest.NewSubjugationInfoData();
				quest.SubjugationInfo.TotalRank = before;
				// Worked cases: (30, 12) is up because 12 is smaller. (0, 40) is up because the
				// player is newly ranked. (12, 0) is down because the rank is lost.
				quest.SubjugationInfo.Result = new QuestData.SubjugationInfoData.SubjugationResult { TotalRank = after, ClearNum = 15 };
				Singleton<BelratorGlobal>.Instance.QuestData = quest;
				// Back on the subjugation top after the battle, the rank result comes over it.
				EventTopScene top = OpenTop(run, EventTopScene.KIND_SUBJUGATION, 5001);
				EventRankResultScene scene = Pushed<EventRankResultScene>(top);
				clQGuiEventRankResult pop = null;
				GameRun.UntilOn(() => pop = (clQGuiEventRankResult)GameRun.Panel(scene, "m_pop"), 900);
				Assert.True(Play.Until(() => scene.SceneState == LocalSceneBase.STATE.eState_Update));
				clQGuiBase info = GameRun.Panel(pop, "m_info");
				Assert.Equal("15", Text(info, "sw_touev_clear_num_clear_num"));
				Assert.Equal(Msg("UI_event", "evrank_res_" + change), Text(info, "sw_toubatu_ev_anim_txt_00"));
				// The mark of that change plays; the others stay unused.
				Assert.Equal(new[] { change != 0, change != 1, change != 2 }, new[] { "m_RankUp", "m_RankDown", "m_RankKeep" }.Select(f => GameRun.Panel(pop, f).nouse));
				GameRun.TapButton(GameRun.Panel(info, "m_Button"));
				Assert.True(Play.Until(() => scene.Parent.Current == top));
				// Closing the pop-up consumes the result: Result is back to null.
				Assert.Null(quest.SubjugationInfo.Result);
			}
		}

		[Fact]
		public void AnEventTopWhoseReplyIsAnErrorIsNotOpened()
		{
			using (GameRun run = new GameRun())
			{
				// A code of -1 sends the scene down its error path: a session pop-up, then after
				// OK an empty scene list and no m_info.
				run.Server.Api.AnswerNext("/quiz/event/subjugation_show", GameRun.CodeOnly((ResponseCode)(-1)));
				EventTopScene.Kind = EventTopScene.KIND_SUBJUGATION;
				// Opened directly rather than with OpenTop, which waits for the m_top panel this
				// test expects never to appear.
				EventTopScene top = SideContentTests.Open<EventTopScene>(run);
				run.SessionPopUpShows();
				GameRun.TapPopUpOk();
				Assert.True(Play.Until(() => top.Parent.Count == 0));
				Assert.Null(Play.Field<EventInfo>(top, "m_info"));
			}
		}
	}
}
