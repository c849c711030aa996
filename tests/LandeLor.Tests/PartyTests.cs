using System;
using System.Linq;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;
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
			GameRun.SaveReturningPlayer();
			if (tutorialsDone)
			{
				Singleton<clSaveData>.Instance.SetEndTutorial(9);
				Singleton<clSaveData>.Instance.Export();
			}
			run.StartBehindTheCheck();
			TitleScene2 title = run.UntilTitle();
			GameRun.UntilOn(() => GameRun.Panel(title, "m_qgui_title"));
			// The scripts, tables and models loaded after login are in, as the title's start waits for them.
			Assert.True(Play.Until(() => Singleton<BelratorGlobal>.Instance.IsReadyLuaScript(), 900));
			title.GetCommonFunction("MenuButtonCallback").Call(1);
			Assert.True(run.UntilScene("PartyScene", 600));
			return (PartyScene)run.Scene;
		}

		private static clQGuiPartyMenu Menu(PartyScene party)
		{
			clQGuiPartyMenu menu = null;
			GameRun.UntilOn(() => menu = (clQGuiPartyMenu)GameRun.Panel(party, "m_PartyMenuGui"));
			return menu;
		}

		private static string NextScene(GameSceneBase scene)
		{
			return Play.Field<string>(scene, "m_next_scene");
		}

		[Fact]
		public void TheHubsButtonsPushTheirScenesAndTheBackKeyLeavesForTheMap()
		{
			using (GameRun run = new GameRun())
			{
				PartyScene party = OpenParty(run);
				LocalSceneList scenes = Play.Field<LocalSceneList>(party, "m_local_scene");
				string[] pushed = { "PartyEditScene", "PowerUpScene", "EvolutionScene", "CharaSaleScene", "CharaBookScene", "ItemListScene" };
				for (int i = 0; i < pushed.Length; i++)
				{
					clQGuiPartyMenu menu = Menu(party);
					GameRun.TapButton(menu.GetButton((enPartyMenuContent)i));
					Assert.True(Play.Until(() => scenes.Count > 0));
					Assert.Equal(pushed[i], scenes.Current.GetType().Name);
					Play.Until(() => false, 60);
					Input.QueueKeyDown(KeyCode.Escape);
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
				GameRun.TapButton(Play.Field<clQGuiBase>(GameRun.Panel(party, "m_caption"), "m_back_button"));
				Assert.True(Play.Until(() => NextScene(party) != null));
				Assert.Equal("MapScene", NextScene(party));
			}
		}
	}
}
