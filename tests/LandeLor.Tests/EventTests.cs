using System.Collections.Generic;
using System.Linq;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;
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
			return Singleton<MessageManager>.Instance.GetMessage(bank, key);
		}

		// A list or record of a reply: the values by their index.
		private static Dictionary<object, object> Map(params object[] values)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			for (int i = 0; i < values.Length; i++)
			{
				map[(long)i] = values[i];
			}
			return map;
		}

		// The event top over the title's list, once it is in.
		private static EventTopScene OpenTop(GameRun run, long kind, long questId)
		{
			EventTopScene.Kind = kind;
			EventTopScene.QuestId = questId;
			EventTopScene top = SideContentTests.Open<EventTopScene>(run);
			GameRun.UntilOn(() => GameRun.Panel(top, "m_top"), 900);
			return top;
		}

		// The scene a button of the panel below it pushed, once it runs.
		private static T Pushed<T>(LocalSceneBase below) where T : LocalSceneBase
		{
			Assert.True(Play.Until(() => below.Parent.Current is T && below.Parent.Current.SceneState == LocalSceneBase.STATE.eState_Update, 900));
			return (T)below.Parent.Current;
		}

		[Fact]
		public void TheMapsEventButtonOpensTheEndlessDungeonTopAndItsRules()
		{
			using (GameRun run = new GameRun())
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
				EventTopScene.Kind = EventTopScene.KIND_ENDLESS_DUNGEON;
				EventTopScene.QuestId = 6005;
				Play.Field<LuaInterface.Lua>(map, "m_lua").GetFunction("MapButtonCallback").Call(MapScene.BTN_EVENT);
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
				Assert.Equal(9, rows.Count);
				Assert.Equal("Wave 5", Text(rows[0], "sw_rulerewa_01_txt_00"));
				Assert.Equal("Total rank 2 to 10", Text(rows[4], "sw_rulerewa_01_txt_00"));
				// Wave 10's items and first-clear items: an item and a monster.
				Assert.Equal(2, Play.Field<int>(rows[1], "m_DispNum"));
				Assert.Equal(new[] { 1, 0 }, Play.Field<int[]>(rows[1], "m_DispType").Take(2));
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

				run.Server.Api.AnswerNext("/quiz/event/subjugation_rank_past", SideContentTests.Reply(0L, 2L, Map(Map("Slime King Subjugation", 5000L, 1764500000L, 12L, 38L))));
				GameRun.TapButton(GameRun.Panel(panel, "m_PastRankBtn"));
				EventPastRankScene past = Pushed<EventPastRankScene>(top);
				clQGuiEventPastRank shown = (clQGuiEventPastRank)GameRun.Panel(past, "m_past");
				GameRun.UntilOn(() => shown);
				Assert.Equal(1, past.Rows);
				clQGuiEventPastRankItem item = shown.List.GetRankingObject(0);
				Assert.Equal("Slime King Subjugation", Text(item, "sw_evkakorank_lo_text_01"));
				Assert.Equal("2025/11/30", Text(item, "sw_evkakorank_lo_ydm_num"));
				Assert.Equal("38", Text(item, "sw_evkakorank_lo_clear_num"));
				Assert.Equal("1/2", Text(shown.List, "sw_num_txt_num_txt"));
				Assert.False(Play.Field<Layout>(shown.List, "layout").Root.FindViewById("ev_announce").enabled);

				// The next page, empty: it says the player took part in none; no page after it.
				run.Server.Api.AnswerNext("/quiz/event/subjugation_rank_past", SideContentTests.Reply(0L, 2L, Map()));
				GameRun.TapButton(GameRun.Panel(shown.List, "m_NextPage"));
				Assert.True(Play.Until(() => past.Page == 2 && Text(shown.List, "sw_num_txt_num_txt") == "2/2", 900));
				Assert.Equal(0, past.Rows);
				Assert.True(Play.Field<Layout>(shown.List, "layout").Root.FindViewById("ev_announce").enabled);
				Assert.False(Play.Field<Layout>(shown.List, "layout").Root.FindViewById("btn_f_1").enabled);
				Assert.True(Play.Field<Layout>(shown.List, "layout").Root.FindViewById("btn_f_0").enabled);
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
				Assert.Equal("15", Text(first, "sw_rank_pl2_pt_num"));
				Assert.Equal("88", Text(first, "sw_rank_pl2_turn_num"));
				Assert.NotNull(shown.List.GetRankingObject(4));
				Assert.Equal("1/10", Text(shown, "sw_num_txt_num_txt"));

				// The next page; then the border + moves to the band of ranks 11 to 100, on page 10.
				GameRun.TapButton(GameRun.Panel(shown, "m_NextPage"));
				Assert.True(Play.Until(() => Text(shown, "sw_num_txt_num_txt") == "2/10", 900));
				Assert.Equal(11, rank.Order);
				GameRun.TapButton(GameRun.Panel(shown, "m_AddRank"));
				Assert.True(Play.Until(() => Text(shown, "sw_num_txt_num_txt") == "1/10", 900));
				GameRun.TapButton(GameRun.Panel(shown, "m_AddRank"));
				Assert.True(Play.Until(() => Text(shown, "sw_num_txt_num_txt") == "10/10", 900));

				// Daily, with no one ranked yet: the first page, empty, says so.
				run.Server.Api.AnswerNext("/quiz/event/inf_dngn_rank", SideContentTests.Reply(0L, 0L, Map()));
				GameRun.TapButton(GameRun.Panel(shown, "m_DailyRank"));
				Assert.True(Play.Until(() => rank.Type == EventRankScene.TYPE_DAILY && Text(shown, "sw_num_txt_num_txt") == "1/1", 900));
				Assert.Null(shown.List.GetRankingObject(0));
				Assert.True(Play.Field<Layout>(shown.List, "layout").Root.FindViewById("ev_announce").Show);
				Assert.Equal("No one is ranked yet.", Text(shown.List, "sw_evrank_ev_announce"));
			}
		}
	}
}
