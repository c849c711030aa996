using System;
using System.Collections.Generic;
using System.Linq;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;
using LandeLor.Net;
using UnityEngine;
using Xunit;
using static LandeLor.clQGuiBase;

namespace LandeLor.Tests
{
	/// <summary>The summon and shop scenes, opened from the main menu's buttons behind the licence check.</summary>
	public class SummonShopTests
	{
		// A returning player at the title menu, behind the check; the main menu's button goes to the scene.
		private static T Open<T>(GameRun run, int menuButton, System.Action atTitle = null) where T : GameSceneBase
		{
			GameRun.SaveReturningPlayer();
			run.StartBehindTheCheck();
			TitleScene2 title = run.UntilTitle();
			Assert.True(Play.Until(() => Play.Field<object>(title, "phase_").ToString() == "FCP_TITLE_ACTIVE_WAIT", 900));
			// The scripts and tables a login loads are in, as the title waits for them before it leaves.
			Assert.True(Play.Until(() => Singleton<BelratorGlobal>.Instance.IsReadyLuaScript(), 600));
			atTitle?.Invoke();
			title.GetCommonFunction("MenuButtonCallback").Call(menuButton);
			Assert.True(run.UntilScene(typeof(T).Name, 600));
			return (T)run.Scene;
		}

		private static bool On(clQGuiBase panel)
		{
			return panel != null && panel.IsReady() && Play.Field<emPhase>(panel, "m_phase") == emPhase.ON_00;
		}

		private static string PopUpText(clQGuiBase pop)
		{
			Assert.True(Play.Until(() => On(pop)));
			return ((TextView)Play.Field<Layout>(pop, "layout").FindViewByExId("root_pop01_poptxt_00")).Text;
		}

		private static string Summon(string key)
		{
			return Singleton<MessageManager>.Instance.GetMessage("T_Summon", key);
		}

		// The summon list is up; a banner opens its summon's top.
		private static clQGuiSummonMain Top(SummonScene scene, int banner)
		{
			clQGuiSummonMenu menu = null;
			Assert.True(Play.Until(() => On(menu = Play.Field<clQGuiSummonMenu>(scene, "m_menu")) && menu.GetButton(1) != null && On(menu.GetButton(1)), 900));
			GameRun.TapButton(menu.GetButton(banner));
			clQGuiSummonMain top = null;
			Assert.True(Play.Until(() => On(top = Play.Field<clQGuiSummonMain>(scene, "m_top")), 600));
			return top;
		}

		// A monster's reveal (a tap skips it) and its detail, whose skip button closes it: its name.
		private static string Revealed(SummonScene scene)
		{
			clQGuiSummonEffect effect = null;
			Assert.True(Play.Until(() => (effect = Play.Field<clQGuiSummonEffect>(scene, "m_effect")) != null && effect.IsReady(), 600));
			GameRun.Tap(270, 480);
			clQGuiSummonDetail detail = null;
			Assert.True(Play.Until(() => On(detail = Play.Field<clQGuiSummonDetail>(scene, "m_detail")), 600));
			string name = ((TextView)Play.Field<Layout>(detail, "layout").FindViewByExId("root_sum_en2_name_txt")).Text;
			GameRun.Tap(270, 840);
			Assert.True(Play.Until(() => Play.Field<clQGuiSummonDetail>(scene, "m_detail") == null));
			return name;
		}

		[Fact]
		public void TheSummonListOpensASummonWhoseDrawIsRefusedWithoutGemsAndShownWithItsMonster()
		{
			using (GameRun run = new GameRun())
			{
				SummonScene scene = Open<SummonScene>(run, 2);
				// Each banner shows the picture of its size: large, medium, small.
				clQGuiSummonMenu list = null;
				Func<int, string> picture = i => Play.Field<ImageView>(list.GetButton(i), "m_Picture").UVData?.name;
				Assert.True(Play.Until(() => (list = Play.Field<clQGuiSummonMenu>(scene, "m_menu")) != null && list.GetButton(2) != null && list.GetButton(2).IsReady() && picture(2) != null, 900));
				Assert.Equal(new[] { "sum_btn_list_pic_2000", "sum_btn_list_pic_1000", "sum_btn_list_pic_0000" }, Enumerable.Range(0, 3).Select(picture));
				clQGuiSummonMain top = Top(scene, 0);
				Assert.IsType<clQGuiSummonMain_00>(top);
				Assert.Equal(new[] { "/quiz/auth/login", "/quiz/gacha/list", "/quiz/gacha/detail" }, run.Commands);

				// The second button's 50 gems as its digits show them, left to right.
				Layout second = Play.Field<Layout>(top.Buttons[1], "layout");
				Assert.Equal("50", string.Concat(Enumerable.Range(1, 5).Select(i => (ImageView)second.Root.FindViewById("num5_" + i)).Where(v => v.Show && v.UVData != null).OrderBy(v => v.AbsoluteX).Select(v => v.UVData.name.Substring(v.UVData.name.Length - 1))));
				// The second button's 50 gems are more than the 40 of the login's player values: refused, nothing sent.
				GameRun.TapButton(top.Buttons[1]);
				Assert.Equal(Summon("summon_short_gem"), PopUpText(Singleton<BelratorGlobal>.Instance.PopWin1));
				Assert.DoesNotContain("/quiz/gacha/play", run.Commands);
				GameRun.TapPopUpOk();

				// The daily free draw goes, costs nothing, and shows its rarity 3 monster.
				Assert.True(Play.Until(() => Play.Field<bool>(scene, "permitBtnTouch")));
				GameRun.TapButton(top.Buttons[0]);
				Assert.True(Play.Until(() => Play.Field<clQGuiSummonEffect>(scene, "m_effect") != null, 600));
				Assert.Equal(3, Play.Field<clQGuiSummonEffect>(scene, "m_effect").RALITY);
				Assert.Equal("Grove Titan", Revealed(scene));
				Assert.Equal("/quiz/gacha/play", run.Commands.Last());

				// The free draw is used: the first button now costs its 5 gems; the gems left are the reply's.
				Assert.True(Play.Until(() => Play.Field<bool>(scene, "permitBtnTouch")));
				run.Server.Api.AnswerNext("/quiz/gacha/play", GameDataTests.Reply(0, 1, 40, 1, new object[] { new object[] { 1013, 10009, 1 } }, Values(35, 30)));
				GameRun.TapButton(top.Buttons[0]);
				Assert.Equal("Grove Titan", Revealed(scene));
				Assert.Equal(35, Singleton<BelratorGlobal>.Instance.PlayerInfo.Jems);

				// The caption's back leaves the top for the list.
				Assert.True(Play.Until(() => Play.Field<bool>(scene, "permitBtnTouch")));
				GameRun.Tap(70, 50);
				Assert.True(Play.Until(() => Play.Field<clQGuiSummonMain>(scene, "m_top") == null && On(Play.Field<clQGuiSummonMenu>(scene, "m_menu")), 600));
			}
		}

		[Fact]
		public void ASummonLeftPendingAtLoginIsShownAgainBeforeTheList()
		{
			using (GameRun run = new GameRun())
			{
				// As a login answered with GachaPendingFlag set.
				SummonScene scene = Open<SummonScene>(run, 2, () => Singleton<BelratorGlobal>.Instance.GachaPending = true);
				Assert.Equal("Grove Titan", Revealed(scene));
				Assert.False(Singleton<BelratorGlobal>.Instance.GachaPending);
				Top(scene, 1);
				Assert.Equal(new[] { "/quiz/gacha/redisplay", "/quiz/gacha/list", "/quiz/gacha/detail" }, run.Commands.Skip(1));
			}
		}

		[Fact]
		public void ARedrawSummonDrawsAgainOnNoAndKeepsTheMonsterOnYes()
		{
			using (GameRun run = new GameRun())
			{
				// gacha/detail: a summon of one button, 5 gems, whose result may be drawn again.
				Dictionary<object, object> reply = new Dictionary<object, object>();
				object[] values = { 0L, 3L, "Second Chance", "GEM", new Dictionary<object, object> { { 0L, 5L } }, 0L, 0L, 0L, 0L, 0L, 3L, 1L, 3L, new Dictionary<object, object> { { 0L, "RELOT" } }, "", "Draw again until you like it." };
				for (int i = 0; i < values.Length; i++)
				{
					reply[(long)i] = values[i];
				}
				run.Server.Api.AnswerNext("/quiz/gacha/detail", new MiniMessagePack.MiniMessagePacker().Pack(reply));
				SummonScene scene = Open<SummonScene>(run, 2);
				clQGuiSummonMain top = Top(scene, 0);
				Assert.IsType<clQGuiSummonMain_01>(top);
				GameRun.TapButton(top.Buttons[0]);
				Assert.Equal("Grove Titan", Revealed(scene));

				// No: drawn again (gacha/replay), without paying again; yes: kept (gacha/fix).
				clQGuiPopWin02 ask = Singleton<BelratorGlobal>.Instance.PopWin2;
				Assert.Equal(Summon("summon_relot_confirm"), GameRun.Shows(() => ask, "root_pop02_poptxt_00"));
				GameRun.Tap(150, 580);
				Assert.Equal("Thorn Knight", Revealed(scene));
				GameRun.Shows(() => ask, "root_pop02_poptxt_00");
				GameRun.Tap(390, 580);
				Assert.True(Play.Until(() => run.Commands.Last() == "/quiz/gacha/fix"));
				Assert.Equal(new[] { "/quiz/gacha/play", "/quiz/gacha/replay", "/quiz/gacha/fix" }, run.Commands.Skip(3));
				// The monster kept is the re-drawn one (unique id 1014, packed as 0xcd 03 f6).
				Assert.Contains("CD03F6", System.Convert.ToHexString(run.Server.Api.Requests.Last().Value));
			}
		}

		[Fact]
		public void ASummonsBannerTurnsEveryFiveSecondsAndWithItsArrowsAndItsSaleEndIsShown()
		{
			using (GameRun run = new GameRun())
			{
				SummonScene scene = Open<SummonScene>(run, 2);
				clQGuiSummonMain top = Top(scene, 0);
				clQGuiSummonMenuButton large = Play.Field<clQGuiSummonMenu>(scene, "m_menu").GetButton(0);
				Assert.Equal("Until 2025/12/21", ButtonText(Play.Field<clQGuiBase>(large, "m_saletime"), "sw_saletime_txtnun"));
				clQGuiSummonBannerContainer set = Play.Field<clQGuiSummonBannerContainer>(top, "m_bunner");
				Assert.Equal("Until 2025/12/21", ButtonText(Play.Field<clQGuiBase>(set, "m_saleTime"), "sw_saletime_txtnun"));

				// Banner 1's three pictures are its pages, a dot each; the first is up.
				clQGuiSummonBanner banner = Play.Field<clQGuiSummonBanner>(set, "m_bunner");
				Assert.True(Play.Until(() => banner.TextureLoadedEnd() && On(banner), 600));
				Assert.Equal(3, Play.Field<List<ImageView>>(set, "m_page_guide").Count);
				Assert.Equal(0, banner.TextureID);
				float shown = Time.time;
				Assert.True(Play.Until(() => banner.TextureID == 1, 300));
				Assert.True(Time.time - shown >= 5f);

				// The left arrow goes back a page, past the first to the last.
				List<clQGuiButton> arrows = Play.Field<List<clQGuiButton>>(set, "m_Arrow");
				for (int page = 0; page >= -1; page--)
				{
					Assert.True(Play.Until(() => banner.IsOn()));
					GameRun.TapButton(arrows[0]);
					Assert.True(Play.Until(() => banner.TextureID == (page + 3) % 3, 60));
				}
			}
		}

		[Fact]
		public void TheMapsSaleRequestStartsTheSaleWhosePopUpOpensTheShopWithTheSummonsLockedAndTheShopTagged()
		{
			using (GameRun run = new GameRun())
			{
				// The map's reply asks for the pop-up of a sale that begins; 47 h 59 min left, the
				// shop on sale but not the summons.
				object[] maps = { new object[] { 1, "Kingdom", 2 } };
				run.Server.Api.AnswerNext("/quiz/quest/map", GameDataTests.Reply(0, maps, 1, GameDataTests.Areas(3, 3, 3, 3, 3, 2, 1), 0, 0, new object[0], new object[0],
					0, 0, 0, new object[0], 0, new object[0], new object[0], 0, 0, 0, 0, SalePopupScene.SALE_START, 6, 0));
				run.Server.Api.AnswerNext("/quiz/auth/48popup_show", GameDataTests.Reply(0, 172740, 1, 0));
				Open<MapScene>(run, 0);
				clQGuiPopWinSale pop = Singleton<BelratorGlobal>.Instance.SalePopup;
				Assert.Equal("Limited-time sale! 47 hours 59 minutes left.", GameRun.Shows(() => Play.Field<clQGuiBase>(pop, "m_popup"), "sw_sale_txt_saletime", 900));
				Assert.Equal(new[] { "/quiz/quest/map", "/quiz/auth/48sale_start", "/quiz/auth/48popup_show" }, run.Commands.Skip(1));
				Assert.True(Singleton<BelratorGlobal>.Instance.Is48hSale);
				clQGuiMainMenu menu = Singleton<BelratorGlobal>.Instance.MainMenu;
				Assert.True(menu.IsShopSaleEnabled());
				Assert.False(menu.IsSummonSaleEnabled());

				// The summons' button is locked; the shop's opens the shop.
				GameRun.TapButton(Play.Field<clQGuiButton>(Play.Field<clQGuiBase>(pop, "m_popup"), "m_btn_01"));
				Assert.False(run.UntilScene("SummonScene", 30));
				GameRun.TapButton(Play.Field<clQGuiButton>(Play.Field<clQGuiBase>(pop, "m_popup"), "m_btn_00"));
				Assert.True(run.UntilScene("ShopScene", 300));
			}
		}

		[Fact]
		public void ASaleAlreadyRunningShowsItsPopUpWithoutStartingAgainAndBackClosesIt()
		{
			using (GameRun run = new GameRun())
			{
				object[] maps = { new object[] { 1, "Kingdom", 2 } };
				run.Server.Api.AnswerNext("/quiz/quest/map", GameDataTests.Reply(0, maps, 1, GameDataTests.Areas(3, 3, 3, 3, 3, 2, 1), 0, 0, new object[0], new object[0],
					0, 0, 0, new object[0], 0, new object[0], new object[0], 0, 0, 0, 0, 2, 6, 0));
				MapScene map = Open<MapScene>(run, 0);
				clQGuiBase pop = Play.Field<clQGuiBase>(Singleton<BelratorGlobal>.Instance.SalePopup, "m_popup");
				Assert.Equal("Limited-time sale! 48 hours 0 minutes left.", GameRun.Shows(() => pop, "sw_sale_txt_saletime", 900));
				Assert.Equal(new[] { "/quiz/quest/map", "/quiz/auth/48popup_show" }, run.Commands.Skip(1));
				Assert.True(Singleton<BelratorGlobal>.Instance.MainMenu.IsSummonSaleEnabled());
				GameRun.TapButton(Play.Field<clQGuiBase>(pop, "m_back"));
				Assert.True(Play.Until(() => Play.Field<LocalSceneList>(map, "m_local_scene").Count == 0, 300));
				Assert.Equal("MapScene", run.Scene.GetType().Name);
			}
		}

		private static string ButtonText(clQGuiBase button, string exId)
		{
			return ((TextView)Play.Field<Layout>(button, "layout").FindViewByExId(exId)).Text;
		}

		[Fact]
		public void AGemPackLeftUnpaidIsCancelledAndAPaidReceiptGoesToTheServerAndIsConsumed()
		{
			using (GameRun run = new GameRun())
			{
				ShopScene scene = Open<ShopScene>(run, 3);
				GameRun.TapButton(ShopButton(scene, 0));
				clQGuiShopGem shop = null;
				Assert.True(Play.Until(() => On(shop = Play.Field<clQGuiShopGem>(scene, "m_shop")) && shop.PanelNum == 4 && On(Play.Field<List<clQGuiShopButtonGem>>(shop, "m_panels")[3]), 900));
				List<clQGuiShopButtonGem> packs = Play.Field<List<clQGuiShopButtonGem>>(shop, "m_panels");
				Assert.Equal("30 Gems", ButtonText(packs[1], "sw_btn_01_itmname"));
				Assert.Equal("$0.99", ButtonText(packs[1], "sw_btn_01_price"));

				// The store's flow ends unpaid: the transaction is cancelled, nothing bought.
				GameRun.TapButton(packs[1]);
				Assert.True(Play.Until(() => run.Commands.Contains("/quiz/shop/trxcancel"), 600));
				Assert.Equal(new[] { "/quiz/shop/show", "/quiz/shop/trxstart", "/quiz/shop/trxcancel" }, run.Commands.Skip(1));
				Assert.Contains("gem_002", System.Text.Encoding.UTF8.GetString(run.Server.Api.Requests.Last(r => r.Key == "/quiz/shop/trxstart").Value));
				Assert.Contains("trx-42-1765700000-001", System.Text.Encoding.UTF8.GetString(run.Server.Api.Requests.Last().Value));

				// A purchase that went through: its receipt goes to the server, then is consumed.
				run.Server.Api.AnswerNext("/quiz/shop/purchase", GameDataTests.Reply(0, Values(70, 30)));
				Android.BillingManager.QueuePaidReceipt("gem_002");
				Assert.True(Play.Until(() => Purchase.state == PurchaseState.Purchased, 600));
				Assert.Equal("/quiz/shop/purchase", run.Commands.Last());
				Assert.Contains("GPA.0000", System.Text.Encoding.UTF8.GetString(run.Server.Api.Requests.Last().Value));
				Assert.Equal(0, Purchase.GetUnsentReceiptCount());
				// The pack's 30 gems are credited, as the reply's player values say.
				Assert.Equal(70, Singleton<BelratorGlobal>.Instance.PlayerInfo.Jems);
			}
		}

		[Fact]
		public void AReceiptTheServerRefusesIsSentAgainUntilTheLastTryConsumesItAndReportsItDeficient()
		{
			using (GameRun run = new GameRun())
			{
				for (int i = 0; i < Purchase.RETRY_COUNT; i++)
				{
					run.Server.Api.AnswerNext("/quiz/shop/purchase", GameRun.CodeOnly((ResponseCode)(-60001)));
				}
				ShopScene scene = Open<ShopScene>(run, 3);
				ShopButton(scene, 0);
				Singleton<BelratorGlobal>.Instance.PlayerInfo.Jems = 10;
				Android.BillingManager.QueuePaidReceipt("gem_002");
				for (int i = 0; i < Purchase.RETRY_COUNT; i++)
				{
					run.SessionPopUpShows();
					GameRun.TapPopUpOk();
					Assert.True(Play.Until(() => !On(Play.Field<clQGuiBase>(run.Session, "PopWinBtn1_"))));
				}
				Assert.True(Play.Until(() => Purchase.state == PurchaseState.Purchased && run.Commands.Last() == "/quiz/shop/deficient", 600));
				Assert.Equal(Enumerable.Repeat("/quiz/shop/purchase", Purchase.RETRY_COUNT).Append("/quiz/shop/deficient"), run.Commands.Skip(2));
				Assert.Contains("GPA.0000", System.Text.Encoding.UTF8.GetString(run.Server.Api.Requests.Last().Value));
				Assert.Equal(0, Purchase.GetUnsentReceiptCount());
				Assert.Equal(10, Singleton<BelratorGlobal>.Instance.PlayerInfo.Jems);
			}
		}

		// A reply's player values: level 12, EXP 340 of 600, 2500 coins, full MP of that max, these gems,
		// 150 friend points, a box of 50, cost limit 40.
		private static object[] Values(int gems, int mp)
		{
			return new object[] { 12, 340, 600, 2500, mp, mp, 0, gems, 150, 50, 40 };
		}

		// The shop's buttons are up: the one of that index (0 gems, 1 recovery, 2 box, 3 free gems).
		private static clQGuiShopButton ShopButton(ShopScene scene, int index)
		{
			List<clQGuiShopButton> buttons = Play.Field<List<clQGuiShopButton>>(scene, "m_buttons");
			Assert.True(Play.Until(() => On(Play.Field<clQGuiBase>(scene, "m_menu")) && buttons.TrueForAll(On) && Play.Field<bool>(scene, "permitBtnTouch"), 900));
			return buttons[index];
		}

		private static string Shop(string key)
		{
			return Singleton<MessageManager>.Instance.GetMessage("T_Shop", key);
		}

		[Fact]
		public void RecoveryIsRefusedWhileGemsFallShortAndPaidWithGemsElseBoxExpansionAskedAndFreeGemsTaken()
		{
			using (GameRun run = new GameRun())
			{
				ShopScene scene = Open<ShopScene>(run, 3);
				clPlayerInfo player = Singleton<BelratorGlobal>.Instance.PlayerInfo;
				player.Jems = ShopScene.RECOVERY_COST - 1;
				player.MpMax = 20;
				player.MpNow = 3;
				player.HolderMax = 50;

				// Recovery: refused while the gems fall short, nothing sent.
				GameRun.TapButton(ShopButton(scene, 1));
				Assert.Equal(Shop("shop_short_gem"), PopUpText(Singleton<BelratorGlobal>.Instance.PopWin1));
				GameRun.TapPopUpOk();
				// Then asked and paid for: the reply's magic power is full, its gems fewer.
				player.Jems = 12;
				run.Server.Api.AnswerNext("/quiz/shop/recovery", GameDataTests.Reply(0, Values(7, 20)));
				GameRun.TapButton(ShopButton(scene, 1));
				clQGuiPopWin02 ask = Singleton<BelratorGlobal>.Instance.PopWin2;
				Assert.Equal(Shop("shop_recovery_confirm").Replace("{%num}", "5"), GameRun.Shows(() => ask, "root_pop02_poptxt_00"));
				GameRun.Tap(390, 580);
				Assert.True(Play.Until(() => player.MpNow == 20, 600));
				Assert.Equal(7, player.Jems);

				// Box expansion declined: nothing sent, nothing taken.
				GameRun.TapButton(ShopButton(scene, 2));
				GameRun.Shows(() => ask, "root_pop02_poptxt_00");
				GameRun.Tap(150, 580);
				// Free gems: 5 to take, 3 times left; taken.
				run.Server.Api.AnswerNext("/quiz/shop/spfree", GameDataTests.Reply(0, Values(12, 20)));
				GameRun.TapButton(ShopButton(scene, 3));
				Assert.Equal("Receive 5 free gems? You may receive them 3 more times.", GameRun.Shows(() => ask, "root_pop02_poptxt_00"));
				GameRun.Tap(390, 580);
				Assert.True(Play.Until(() => player.Jems == 12, 600));
				Assert.Equal(new[] { "/quiz/shop/show", "/quiz/shop/recovery", "/quiz/shop/spfree_cfm", "/quiz/shop/spfree" }, run.Commands.Skip(1));
				Assert.Equal(50, player.HolderMax);
			}
		}
	}
}
