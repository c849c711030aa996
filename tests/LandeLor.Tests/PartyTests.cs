/*
 * Drives the game through the party hub in xunit facts. Each fact opens a GameRun, logs a saved
 * returning player in behind the check, fires the title's party callback, then taps buttons,
 * queues keys and feeds touches to walk the scenes the hub pushes onto its local scene list. The
 * helpers poll that list until the wanted scene is on top and taking input. They read private
 * fields through Play.Field, and read a pop-up's text before dismissing it. The asserts check
 * shown texts, the server commands the run recorded in order, and player state such as coin and
 * cost. Every fact starts with OpenParty, since each helper works on the PartyScene it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;
using LandeLor.Game.Common;
using LandeLor.Game.Menu;
using UnityEngine;
using Xunit;

namespace LandeLor.Tests
{
	/// <summary>The party hub, party edit, items and the monster box, behind the licence check.</summary>
	public class PartyTests
	{
		// A returning player logged in behind the check presses the main menu's party button, whose
		// common Lua opens the party hub.
		private static PartyScene OpenParty(GameRun run, bool tutorialsDone = true)
		{
			// The returning player's save must exist before StartBehindTheCheck runs, since the
			// run logs in from it.
			GameRun.SaveReturningPlayer();
			if (tutorialsDone)
			{
				// Marking tutorial 9 ended and exporting the save skips the hub's tutorial talk;
				// the last fact passes false to get that talk.
				Singleton<clSaveData>.Instance.SetEndTutorial(9);
				Singleton<clSaveData>.Instance.Export();
			}
			run.StartBehindTheCheck();
			TitleScene2 title = run.UntilTitle();
			GameRun.UntilOn(() => GameRun.Panel(title, "m_qgui_title"));
			// What the title waits for before it leaves: the scripts, tables and character icons.
			Assert.True(Play.Until(() => Singleton<BelratorGlobal>.Instance.IsReadyLuaScript() && Singleton<BelratorGlobal>.Instance.IsReadyCharaIconData(), 900));
			// Calling the title's common Lua callback directly stands in for the tap on the party
			// button; the wait before it keeps the call from reaching scripts that are not loaded
			// yet.
			title.GetCommonFunction("MenuButtonCallback").Call(1);
			Assert.True(run.UntilScene("PartyScene", 600));
			return (PartyScene)run.Scene;
		}

		private static clQGuiPartyMenu Menu(PartyScene party)
		{
			clQGuiPartyMenu menu = null;
			// The assignment inside the lambda keeps the panel that made the wait succeed. Several
			// facts call Menu only for this wait, to know the hub is back in front.
			GameRun.UntilOn(() => menu = (clQGuiPartyMenu)GameRun.Panel(party, "m_PartyMenuGui"));
			return menu;
		}

		private static string Text(clQGuiBase panel, string exId)
		{
			// Looks the view up by its ex id in the panel's private layout and casts it, so the id
			// must name a TextView.
			return ((TextView)Play.Field<Layout>(panel, "layout").FindViewByExId(exId)).Text;
		}

		private static string NextScene(GameSceneBase scene)
		{
			// Stays null until the scene has chosen where to leave for, so callers poll it for
			// non-null first.
			return Play.Field<string>(scene, "m_next_scene");
		}

		[Fact]
		public void TheHubsButtonsPushTheirScenesAndTheBackKeyLeavesForTheMap()
		{
			using (GameRun run = new GameRun())
			{
				PartyScene party = OpenParty(run);
				LocalSceneList scenes = Play.Field<LocalSceneList>(party, "m_local_scene");
				// The cast of the loop index to enPartyMenuContent ties this array's order to that
				// enum's values 0 to 5.
				string[] pushed = { "PartyEditScene", "PowerUpScene", "EvolutionScene", "CharaSaleScene", "CharaBookScene", "ItemListScene" };
				for (int i = 0; i < pushed.Length; i++)
				{
					clQGuiPartyMenu menu = Menu(party);
					GameRun.TapButton(menu.GetButton((enPartyMenuContent)i));
					Assert.True(Play.Until(() => scenes.Count > 0));
					Assert.Equal(pushed[i], scenes.Current.GetType().Name);
					// A condition that never holds just lets 60 steps pass, so the pushed scene
					// settles before the back key reaches it.
					Play.Until(() => false, 60);
					Input.QueueKeyDown(KeyCode.Escape);
					// Waiting for an empty list makes each pass start from the bare hub.
					Assert.True(Play.Until(() => scenes.Count == 0));
				}
				Assert.Equal("Party", GameRun.Shows(() => GameRun.Panel(party, "m_caption"), "sw_midasi_midasil2"));
				Assert.Equal("Items", GameRun.Shows(() => Menu(party).GetButton(enPartyMenuContent.eContent_Item), "sw_menu_btn_txt"));

				// The back key with no scene pushed leaves for the map.
				Menu(party);
				Input.QueueKeyDown(KeyCode.Escape);
				Assert.True(Play.Until(() => NextScene(party) != null));
				Assert.Equal("MapScene", NextScene(party));
			}
		}

		[Fact]
		public void TheCaptionLeavesForTheMap()
		{
			using (GameRun run = new GameRun())
			{
				PartyScene party = OpenParty(run);
				Menu(party);
				// The caption's back button is read from a private field and tapped like any
				// button.
				GameRun.TapButton(Play.Field<clQGuiBase>(GameRun.Panel(party, "m_caption"), "m_back_button"));
				Assert.True(Play.Until(() => NextScene(party) != null));
				Assert.Equal("MapScene", NextScene(party));
			}
		}

		// The local scene on top once it is of that type and takes input.
		private static T Top<T>(PartyScene party) where T : LocalSceneBase
		{
			LocalSceneList scenes = Play.Field<LocalSceneList>(party, "m_local_scene");
			// Type alone is not enough: a scene still entering, or a load still running, would
			// swallow the taps that follow.
			Assert.True(Play.Until(() => scenes.Current is T && scenes.Current.SceneState == LocalSceneBase.STATE.eState_Update && !GameManager.Instance.LoadingInfo, 600));
			return (T)scenes.Current;
		}

		// The pop-up's text, then OK pressed and the pop-up gone.
		private static string PopUpText()
		{
			clQGuiPopWin01 pop = Singleton<BelratorGlobal>.Instance.PopWin1;
			// The text is read before OK is pressed, while the pop-up still shows it.
			string text = GameRun.Shows(() => pop, "root_pop01_poptxt_00");
			GameRun.TapPopUpOk();
			// Waiting out the closing animation keeps the next PopUpText from reading this same
			// pop-up again.
			Assert.True(Play.Until(() => !pop.IsOn() && !pop.IsAnim()));
			return text;
		}

		// Taps the panel of the choice that holds the monster of that unique id (-1: remove).
		private static void Pick(PartyEditCharaSelectScene select, int uniqueId)
		{
			// The remove choice is the entry whose ID is -1; any other choice is matched on its
			// unique id. The assert makes a missing monster fail here, not as a tap on index -1.
			int index = select.ViewChara.FindIndex(c => (uniqueId < 0) ? c._info.ID == -1 : c._info.UniqueID == uniqueId);
			Assert.True(index >= 0);
			TapPanel(select, index);
		}

		// A finger drawn up the list.
		private static void Drag(int from = 800, int to = 240)
		{
			Play.Touch(TouchPhase.Began, 270, from);
			// Steps of 40 pixels at a fixed x. With the defaults, moves go to 760, 720 and on down
			// to 240, 14 in all, before the finger lifts at 240.
			for (int y = from - 40; y >= to; y -= 40)
			{
				Play.Touch(TouchPhase.Moved, 270, y);
			}
			Play.Touch(TouchPhase.Ended, 270, to);
		}

		private static PartyEditCharaSelectScene OpenPlace(PartyScene party, int panel, bool talkFirst)
		{
			PartyEditScene edit = Top<PartyEditScene>(party);
			// Tapping a slot's icon pushes the choice scene for that slot.
			GameRun.TapButton(Play.Field<List<clQGuiCharaListPanel>>(edit, "m_panels")[panel].Icon);
			PartyEditCharaSelectScene select = Top<PartyEditCharaSelectScene>(party);
			// The choice's tutorial talk (26) comes the first time only; a tap ends it.
			if (talkFirst)
			{
				// The talk is pushed over the choice scene, so the wait is on the list's top, not
				// on the choice.
				Assert.True(Play.Until(() => Play.Field<LocalSceneList>(party, "m_local_scene").Current is TalkSubScene, 600));
				clQGuiTalk talk = Singleton<BelratorGlobal>.Instance.TalkFrame;
				GameRun.UntilOn(() => talk);
				GameRun.TapButton(talk);
			}
			// The choice's tutorial hook must be cleared before it takes taps. Top is asked again
			// so the caller gets the choice only once it is back on top after the talk.
			Assert.True(Play.Until(() => Play.Field<object>(select, "m_tuto_func") == null, 600));
			GameRun.UntilOn(() => GameRun.Panel(select, "m_gui"));
			return Top<PartyEditCharaSelectScene>(party);
		}

		[Fact]
		public void PartyEditRefusesAMemberInThePartyOrOverTheCostTakesOneWithinAndRemovesOne()
		{
			using (GameRun run = new GameRun())
			{
				PartyScene party = OpenParty(run);
				GameRun.TapButton(Menu(party).GetButton(enPartyMenuContent.eContent_Edit));
				PartyEditScene edit = Top<PartyEditScene>(party);
				clQGuiBase gui = GameRun.Panel(edit, "m_gui");
				// The select list's reply carries the cost limit after its parties.
				Assert.Equal("Cost 30/40", GameRun.Shows(() => gui, "sw_list_cost_txt"));
				Assert.Equal("Party 1/3", GameRun.Shows(() => gui, "sw_list_num_txt"));
				Assert.Equal(40, Singleton<BelratorGlobal>.Instance.PlayerInfo.CostMax);

				// Slot 0 with talkFirst set, since this is the first visit to the choice in this
				// fact.
				PartyEditCharaSelectScene select = OpenPlace(party, 0, true);
				// Everything sent from select_list on must be exactly these three, in this order.
				Assert.Equal(new[] { "/quiz/party/select_list", "/quiz/party/monster_list", "/quiz/auth/tutorial" }, run.Commands.Skip(run.Commands.IndexOf("/quiz/party/select_list")));
				// The remove entry (-1) leads the list, ahead of the held monsters.
				Assert.Equal(new[] { -1, 1002, 1003, 1004, 1005, 1006 }, select.ViewChara.Select(c => c._info.ID == -1 ? -1 : c._info.UniqueID));
				Pick(select, 1002);
				Assert.Equal("This monster is already in the party.", PopUpText());

				// Scrolled to the end, the next page comes, without the party's supports.
				Drag();
				// The first page's six choices plus the four the more request brought.
				Assert.True(Play.Until(() => select.ViewChara.Count == 10, 600));
				Assert.Equal("/quiz/party/monster_more", run.Commands.Last());
				Assert.Equal(new[] { 1009, 1010, 1011, 1012 }, select.ViewChara.Skip(6).Select(c => c._info.UniqueID));

				// 30 - 3 + 18 breaks the limit of 40; 30 - 3 + 8 does not, and the new member comes without supports (3 + 4).
				Drag();
				Pick(select, 1012);
				Assert.Equal("This monster breaks the party's cost limit.", PopUpText());
				Pick(select, 1009);
				// A taken choice closes the pick and returns to the edit scene.
				edit = Top<PartyEditScene>(party);
				Assert.Equal("Cost 28/40", GameRun.Shows(() => gui, "sw_list_cost_txt"));
				Deck deck = Play.Field<List<Deck>>(edit, "m_decks")[0];
				Assert.Equal(1009, deck.Cards[0].MainCard.Data.UniqueID);

				// Slot 3 without the talk, which was already played once above.
				select = OpenPlace(party, 3, false);
				// Sorted and filtered: the filter's last button, None, is asked for once Decide is tapped.
				ViewBase sortButton = Play.Field<Layout>(GameRun.Panel(select, "m_gui"), "layout").Root.FindViewById("btn_sort");
				// Taps the middle of the sort button from its absolute bounds.
				GameRun.Tap(sortButton.AbsoluteX + sortButton.Width / 2, sortButton.AbsoluteY + sortButton.Height / 2);
				clQGuiBase sort = select.SortPopup;
				// The pop-up counts as open only when it and all of its filter buttons are on.
				Assert.True(Play.Until(() => sort.IsOn() && Play.Field<List<clQGuiSortButton>>(sort, "m_refine_buttons").All(b => b.IsOn()), 300));
				// A drag on the pop-up's sort list scrolls that list alone (not the hidden one of the first
				// pop-up): the pick list under it stays as it was, asking for nothing.
				ScrollView list = (ScrollView)Play.Field<Layout>(GameRun.Panel(select, "m_gui"), "layout").Root.FindViewById("list");
				ScrollView sorts = (ScrollView)Play.Field<Layout>(GameRun.Panel(sort, "m_sort_area"), "layout").Root.FindViewById("sort_area");
				// Counting the commands now lets the check below prove the drag sent nothing.
				int sent = run.Commands.Count;
				Drag(440, 200);
				// Lets 30 steps pass so the drag's scroll has settled before the positions are
				// read.
				Play.Until(() => false, 30);
				Assert.True(sorts.ScrollPosY > 0);
				Assert.Equal(0f, list.ScrollPosY);
				Assert.Equal(sent, run.Commands.Count);
				List<clQGuiSortButton> refine = Play.Field<List<clQGuiSortButton>>(sort, "m_refine_buttons");
				Assert.Equal("None", ((TextView)Play.Field<Layout>(refine[4], "layout").Root.FindViewByExId("sw_sort_txt_sort_txt")).Text);
				GameRun.TapButton(refine[4]);
				// The back key does nothing while the pop-up is up: its own Decide answers.
				Input.QueueKeyDown(KeyCode.Escape);
				Play.Until(() => false, 20);
				Assert.True(sort.IsOn());
				Assert.Same(select, Top<PartyEditCharaSelectScene>(party));
				ViewBase decide = Play.Field<Layout>(sort, "layout").Root.FindViewById("btn_decide");
				GameRun.Tap(decide.AbsoluteX + decide.Width / 2, decide.AbsoluteY + decide.Height / 2);
				// All of this must hold together: a new monster_list was sent, the pop-up closed,
				// and the list was rebuilt with the remove entry first.
				Assert.True(Play.Until(() => run.Commands.Count > sent && run.Commands.Last() == "/quiz/party/monster_list" && !sort.IsOn() && select.ViewChara.Count > 1 && select.ViewChara[0]._info.ID == -1, 300));
				Assert.Equal(new object[] { new List<object> { 4L }, 0L }, OverTheMapTests.Sent(run, "/quiz/party/monster_list"));

				// Removing the second member moves the later slots up, and its support goes.
				Pick(select, -1);
				Top<PartyEditScene>(party);
				Assert.Equal(new[] { 1009, 1003, 1004, 1005 }, deck.Cards.Take(4).Select(c => c.MainCard.Data.UniqueID));
				// With the later members moved up, the fifth slot is left empty.
				Assert.Null(deck.Cards[4].MainCard);
				Assert.Equal("Cost 21/40", GameRun.Shows(() => gui, "sw_list_cost_txt"));
			}
		}

		[Fact]
		public void ItemsAreListedInDisplayOrderAndAnEmptyListSaysSoAndLeaves()
		{
			using (GameRun run = new GameRun())
			{
				PartyScene party = OpenParty(run);
				GameRun.TapButton(Menu(party).GetButton(enPartyMenuContent.eContent_Item));
				ItemListScene items = Top<ItemListScene>(party);
				Assert.Equal("/quiz/item/top", run.Commands.Last());
				List<clQGuiItemListPanel> panels = Play.Field<List<clQGuiItemListPanel>>(items, "m_panels");
				// Each row reads as name, then count, joined by a space.
				Assert.Equal(new[] { "Evolution Stone 4", "Magic Potion 12", "Quiz Medal 30" },
					Enumerable.Range(0, 3).Select(i => Text(panels[i], "sw_item_name_txt") + " " + Text(panels[i], "sw_item_num_txt")));
				Assert.Equal("Items", GameRun.Shows(() => GameRun.Panel(items, "m_caption"), "sw_midasi_midasil2"));
				// The rows come in with the list.
				GameRun.UntilOn(() => panels[2]);
				Input.QueueKeyDown(KeyCode.Escape);
				// After the back key this waits for the hub to be in front again.
				Menu(party);

				// More kinds than the panels built up front: each kind still gets its panel.
				Dictionary<object, object> many = new Dictionary<object, object> { { 0L, 0L }, { 1L, Enumerable.Range(0, 23).ToDictionary(i => (object)(long)i, i => (object)new Dictionary<object, object> { { 0L, 3L }, { 1L, 1L }, { 2L, i + 1L }, { 3L, (long)i } }) } };
				// The packed reply answers only the next item/top request; later ones fall back to
				// the usual answer.
				run.Server.Api.AnswerNext("/quiz/item/top", new MiniMessagePack.MiniMessagePacker().Pack(many));
				GameRun.TapButton(Menu(party).GetButton(enPartyMenuContent.eContent_Item));
				panels = Play.Field<List<clQGuiItemListPanel>>(Top<ItemListScene>(party), "m_panels");
				// Returns null until the list holds 23 panels, so the wait covers panels built
				// after the list opened.
				GameRun.UntilOn(() => panels.Count > 22 ? panels[22] : null);
				Assert.Equal("Magic Potion 23", Text(panels[22], "sw_item_name_txt") + " " + Text(panels[22], "sw_item_num_txt"));
				Input.QueueKeyDown(KeyCode.Escape);
				Menu(party);

				// An item map with no entries at all.
				Dictionary<object, object> empty = new Dictionary<object, object> { { 0L, 0L }, { 1L, new Dictionary<object, object>() } };
				run.Server.Api.AnswerNext("/quiz/item/top", new MiniMessagePack.MiniMessagePacker().Pack(empty));
				GameRun.TapButton(Menu(party).GetButton(enPartyMenuContent.eContent_Item));
				Assert.Equal("You have no items.", PopUpText());
				// The empty list closes on its own after its pop-up, leaving the hub with no
				// pushed scene.
				Assert.True(Play.Until(() => Play.Field<LocalSceneList>(party, "m_local_scene").Count == 0));
				Menu(party);
			}
		}

		// Taps a panel of a box scene once it shows in the list.
		private static void TapPanel(LocalSceneBase scene, int index)
		{
			List<clQGuiCharaListPanel> panels = Play.Field<List<clQGuiCharaListPanel>>(scene, "m_panels");
			ScrollView list = (ScrollView)Play.Field<Layout>(GameRun.Panel(scene, "m_gui"), "layout").Root.FindViewById("list");
			GameRun.UntilOn(() => index < panels.Count ? panels[index] : null);
			ViewBase root = Play.Field<Layout>(panels[index].Icon, "layout").Root;
			// Scrolled as a finger would, till the panel shows whole.
			Assert.True(Play.Until(() =>
			{
				// How far the panel's bottom sticks out below the list, and how far its top sticks
				// out above it. Each is positive only when that edge is cut off.
				float below = root.AbsoluteY + root.Height - (list.AbsoluteY + list.Height);
				float above = list.AbsoluteY - root.AbsoluteY;
				// For example, a list from Y 200 to 800 and a panel from Y 780 to 880 gives below
				// = 80, so ScrollPosY grows by 80. The loop relies on a larger ScrollPosY moving
				// the panels up, and ends once both overhangs are zero or less.
				list.ScrollPosY += (below > 0) ? below : (above > 0) ? -above : 0;
				return below <= 0 && above <= 0;
			}, 60));
			// Three steps let the new scroll position reach the layout before the tap.
			Play.Until(() => false, 3);
			GameRun.TapButton(panels[index].Icon);
		}

		private static string ConfirmYes()
		{
			clQGuiPopWin02 confirm = Singleton<BelratorGlobal>.Instance.PopWin2;
			string text = GameRun.Shows(() => confirm, "root_pop02_poptxt_00");
			// A fixed screen point on the confirm's yes button; the evolution fact taps 150, 580
			// for the other choice.
			GameRun.Tap(390, 580);
			Assert.True(Play.Until(() => !confirm.IsOn() && !confirm.IsAnim()));
			return text;
		}

		[Fact]
		public void PowerUpRefusesAFavouriteInThePartyAndSendsTheChosenMaterials()
		{
			using (GameRun run = new GameRun())
			{
				PartyScene party = OpenParty(run);
				GameRun.TapButton(Menu(party).GetButton(enPartyMenuContent.eContent_Train));
				PowerUpScene power = Top<PowerUpScene>(party);
				Assert.Equal("/quiz/monster/enhance_top", run.Commands.Last());
				clQGuiBase gui = GameRun.Panel(power, "m_gui");
				Assert.Equal("Choose the monster to power up.", GameRun.Shows(() => gui, "sw_list_cost_txt"));
				Assert.Equal(new[] { 1001, 1002, 1003, 1004, 1005, 1006 }, Play.Field<List<PossessionData>>(power, "m_charas").Select(c => c._info.UniqueID));

				// Panel 1 becomes the monster to power up, and the text turns to the material
				// count.
				TapPanel(power, 1);
				Assert.True(Play.Until(() => Text(gui, "sw_list_cost_txt") == "Materials 0/5"));
				// Panel 0, a party member, is refused as a material.
				TapPanel(power, 0);
				Assert.Equal("This monster is already in the party.", PopUpText());
				// Scrolled to the end, the next page comes.
				Drag();
				// The first page's six plus the next page's six.
				Assert.True(Play.Until(() => Play.Field<List<PossessionData>>(power, "m_charas").Count == 12));
				Assert.Equal("/quiz/monster/more", run.Commands.Last());
				// Panel 5 is taken as the first of at most five materials.
				TapPanel(power, 5);
				Assert.True(Play.Until(() => Text(gui, "sw_list_cost_txt") == "Materials 1/5"));

				ViewBase decide = Play.Field<Layout>(gui, "layout").Root.FindViewById("btn_decide");
				GameRun.Tap(decide.AbsoluteX + decide.Width / 2, decide.AbsoluteY + decide.Height / 2);
				Assert.Equal("Power up Puddle Sprite with 1 materials?", ConfirmYes());
				Assert.Equal("Powered up! HP +48, ATK +16. 40 coins back.", PopUpText());
				// After enhance, the box is read again with enhance_top.
				Assert.Equal(new[] { "/quiz/monster/enhance", "/quiz/monster/enhance_top" }, run.Commands.Skip(run.Commands.IndexOf("/quiz/monster/enhance")));
				Assert.Equal(2840, Singleton<BelratorGlobal>.Instance.PlayerInfo.Coin);
			}
		}

		[Fact]
		public void SaleRefusesPartyMembersAndSellsTheCheckedOnesAndTheBookCountsWhatWasFound()
		{
			using (GameRun run = new GameRun())
			{
				PartyScene party = OpenParty(run);
				GameRun.TapButton(Menu(party).GetButton(enPartyMenuContent.eContent_Sell));
				CharaSaleScene sale = Top<CharaSaleScene>(party);
				clQGuiBase gui = GameRun.Panel(sale, "m_gui");
				// Panel 0 is a party member and is refused.
				TapPanel(sale, 0);
				Assert.Equal("This monster cannot be sold.", PopUpText());
				Drag();
				Assert.True(Play.Until(() => Play.Field<List<PossessionData>>(sale, "m_charas").Count == 12));
				// Panel 7 is on the second page and gets checked for sale.
				TapPanel(sale, 7);
				Assert.True(Play.Until(() => Text(gui, "sw_list_cost_txt") == "1 selected"));
				ViewBase decide = Play.Field<Layout>(gui, "layout").Root.FindViewById("btn_decide");
				GameRun.Tap(decide.AbsoluteX + decide.Width / 2, decide.AbsoluteY + decide.Height / 2);
				Assert.Equal("Sell the 1 selected monsters?", ConfirmYes());
				Assert.Equal("Sold for 330 coins.", PopUpText());
				Assert.Contains("/quiz/monster/sell", run.Commands);
				Assert.Equal(3530, Singleton<BelratorGlobal>.Instance.PlayerInfo.Coin);
				// Back to the hub before the book is opened.
				Input.QueueKeyDown(KeyCode.Escape);
				Assert.True(Play.Until(() => Play.Field<LocalSceneList>(party, "m_local_scene").Count == 0));

				GameRun.TapButton(Menu(party).GetButton(enPartyMenuContent.eContent_Book));
				CharaBookScene book = Top<CharaBookScene>(party);
				Assert.Equal("/quiz/monster/book", run.Commands.Last());
				Assert.Equal("Found 12/12", GameRun.Shows(() => GameRun.Panel(book, "m_gui"), "sw_list_num_txt"));
				clQGuiCharaIconButton first = Play.Field<List<clQGuiCharaIconButton>>(book, "m_buttons")[0];
				Assert.Equal("Ember Pup", Text(first, "sw_chara_icon_name_txt"));
			}
		}

		[Fact]
		public void AHeldMonsterShowsItsDetailAndItsFavouriteMarkIsClearedAndSet()
		{
			using (GameRun run = new GameRun())
			{
				PartyScene party = OpenParty(run);
				GameRun.TapButton(Menu(party).GetButton(enPartyMenuContent.eContent_Train));
				PowerUpScene power = Top<PowerUpScene>(party);
				List<clQGuiCharaListPanel> panels = Play.Field<List<clQGuiCharaListPanel>>(power, "m_panels");
				// Returns null until panel 1 exists and then waits for it to be on, so the hold
				// lands on a shown panel.
				GameRun.UntilOn(() => panels.Count > 1 ? panels[1] : null);
				// Held as a finger is, the panel opens the detail of its monster.
				ViewBase root = Play.Field<Layout>(panels[1].Icon, "layout").Root;
				float x = root.AbsoluteX + root.Width / 2, y = root.AbsoluteY + root.Height / 2;
				Play.Touch(TouchPhase.Began, x, y);
				// While the finger stays down, each poll queues a stationary touch at the same
				// point, until the held panel has pushed the detail scene.
				Assert.True(Play.Until(() => !Play.Queue(TouchPhase.Stationary, x, y) && Play.Field<LocalSceneList>(party, "m_local_scene").Current is CharaDetailScene, 120));
				Play.Touch(TouchPhase.Ended, x, y);
				CharaDetailScene detail = Top<CharaDetailScene>(party);
				Assert.Equal("/quiz/monster/detail", run.Commands.Last());
				Assert.Equal("Puddle Sprite", GameRun.Shows(() => GameRun.Panel(detail, "m_gui"), "root_sum_en2_name_txt"));
				CardData card = Singleton<BelratorGlobal>.Instance.InfomationCard;
				// The card the detail reply filled in; Favorite 1 is the mark the next steps clear
				// and set.
				Assert.Equal(new[] { 1002, 5, 30, 420, 135, 1 }, new[] { card.UniqueID, card.Lv, card.MaxLv, card.HP, card.STR, card.Favorite });
				// Its type's mark (water) and the HP in the packs' sprites.
				Layout shown = Play.Field<Layout>(GameRun.Panel(detail, "m_gui"), "layout");
				Assert.Equal("common_icon_type_l_02", ((ImageView)shown.FindViewByExId("root_sum_en2_type")).UVData?.name);
				ViewBase hp = shown.FindViewByExId("root_sum_en2_hp_num");
				// The HP 420 drawn as three digit sprites, hundreds to ones: 4, 2 and 0.
				Assert.Equal(new[] { "summon_num_a_04", "summon_num_a_02", "summon_num_a_00" }, new[] { "num_a_000100", "num_a_000010", "num_a_000001" }.Select(id => ((ImageView)((AbsoluteLayout)hp).FindViewById(id)).UVData?.name));

				// The caption's detail button clears the mark the reply gave, then sets it again.
				clQGuiBase favorite = GameRun.Panel(GameRun.Panel(detail, "m_caption"), "m_detail_button");
				GameRun.UntilOn(() => favorite);
				GameRun.TapButton(favorite);
				Assert.Equal("Removed from favourites.", PopUpText());
				Assert.Equal("/quiz/monster/favorite_reset", run.Commands.Last());
				// Clearing is applied to the same card object read before the tap.
				Assert.Equal(0, card.Favorite);
				GameRun.TapButton(favorite);
				Assert.Equal("Added to favourites.", PopUpText());
				Assert.Equal("/quiz/monster/favorite_set", run.Commands.Last());
				Assert.Equal(1, card.Favorite);

				// Back leaves for the box.
				Input.QueueKeyDown(KeyCode.Escape);
				// The back key pops the detail scene and leaves the power-up scene on top.
				Top<PowerUpScene>(party);
			}
		}

		[Fact]
		public void EvolutionCountsTheStonesAsksFirstAndEvolvesTheChosenMonster()
		{
			using (GameRun run = new GameRun())
			{
				PartyScene party = OpenParty(run);
				GameRun.TapButton(Menu(party).GetButton(enPartyMenuContent.eContent_Evolve));
				EvolutionScene evolution = Top<EvolutionScene>(party);
				Assert.Equal("/quiz/monster/evolution_top", run.Commands.Last());
				Assert.Equal("Evolution stones: 4", GameRun.Shows(() => GameRun.Panel(evolution, "m_gui"), "sw_list_cost_txt"));

				// No sends nothing; yes evolves and the box is read again.
				clQGuiPopWin02 confirm = Singleton<BelratorGlobal>.Instance.PopWin2;
				TapPanel(evolution, 1);
				Assert.Equal("Evolve Puddle Sprite?", GameRun.Shows(() => confirm, "root_pop02_poptxt_00"));
				// The other button of the same confirm; the no choice closes it without a request.
				GameRun.Tap(150, 580);
				Assert.True(Play.Until(() => !confirm.IsOn() && !confirm.IsAnim()));
				Assert.DoesNotContain("/quiz/monster/evolution", run.Commands);
				TapPanel(evolution, 1);
				Assert.Equal("Evolve Puddle Sprite?", ConfirmYes());
				Assert.Equal("Puddle Sprite evolved!", PopUpText());
				Assert.Equal(new[] { "/quiz/monster/evolution", "/quiz/monster/evolution_top" }, run.Commands.Skip(run.Commands.IndexOf("/quiz/monster/evolution")));
			}
		}

		[Fact]
		public void TheFirstVisitPlaysThePartyTutorialThenOpensPartyEdit()
		{
			using (GameRun run = new GameRun())
			{
				// Passing false leaves tutorial 9 unmarked, so the hub starts with its talk.
				PartyScene party = OpenParty(run, false);
				LocalSceneList scenes = Play.Field<LocalSceneList>(party, "m_local_scene");
				Assert.True(Play.Until(() => scenes.Current is TalkSubScene));
				clQGuiTalk talk = Singleton<BelratorGlobal>.Instance.TalkFrame;
				GameRun.UntilOn(() => talk);
				Assert.StartsWith("This is the party menu.", Play.Field<TextView>(talk, "m_text_view").Text);
				// Ten idle steps show the talk stays until it is tapped.
				Play.Until(() => false, 10);
				Assert.True(scenes.Current is TalkSubScene);
				GameRun.TapButton(talk);
				Top<PartyEditScene>(party);
				// Ending the talk marks tutorial 9 ended in the save.
				Assert.True(Singleton<clSaveData>.Instance.IsEndTutorial(9));
				// Apart from the first recorded command, only these two were sent, in this order.
				Assert.Equal(new[] { "/quiz/auth/tutorial", "/quiz/party/select_list" }, run.Commands.Skip(1));
			}
		}
	}
}
