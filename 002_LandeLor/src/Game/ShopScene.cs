using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Core;
using LandeLor.Net;

namespace LandeLor.Game
{
	/// <summary>
	/// The shop, from main menu button 3: four buttons, gems, magic power recovery, box expansion
	/// and special free gems. Gems lists the packs on sale (ShopShow) with the store's prices; a
	/// pack pressed opens a transaction (ShopTrxstart) and the store's purchase flow, and one that
	/// ends unpaid cancels the transaction (ShopTrxcancel). A paid receipt, whenever the store
	/// hands one over, goes to the server (ShopPurchaseAndroid); one the server took is consumed
	/// (its reply holds the gems), one it refused is sent again, and one consumed after the store's
	/// last try is reported as deficient (ShopDeficient). Recovery (ShopRecovery) and expansion
	/// (ShopHolderUp) cost gems and are refused while the player holds fewer; special free gems
	/// (ShopSpfreeCfm, ShopSpfree) are taken while some are left. The caption's back button, or
	/// the back key, goes back from the packs to the buttons and from the buttons to the map.
	/// </summary>
	public class ShopScene : GameSceneBase
	{
		private const string BANK = "T_Shop";

		// The shop's buttons, in the order of clQGuiShopButton's icons.
		private const int BTN_GEM = 0;
		private const int BTN_RECOVERY = 1;
		private const int BTN_HOLDER_UP = 2;
		private const int BTN_SPFREE = 3;

		/// <summary>Gems a magic power recovery costs, and a box expansion.</summary>
		public const int RECOVERY_COST = 5;
		public const int HOLDER_UP_COST = 5;

		/// <summary>Places a box expansion adds.</summary>
		public const int HOLDER_UP_NUM = 5;

		private clQGuiBase m_menu;
		private List<clQGuiShopButton> m_buttons = new List<clQGuiShopButton>();

		private clQGuiMenuCaption m_caption;
		private clQGuiShopGem m_shop;
		private Purchase m_purchase;
		private List<ItemData> m_items = new List<ItemData>();
		private IEnumerator m_proc;
		private int m_tapped = -1;
		private bool m_back;

		// The receipt being sent, while it is, and its command.
		private PurchaseReceipt m_receipt;
		private ShopPurchaseAndroid m_receipt_send;

		protected override void DoAwake()
		{
			InitializeLua("Lua/Shop/Shop.lua");
		}

		protected override void DoStart()
		{
			base.DoStart();
			InitializeCommonGui();
			// The main menu's buttons call this scene, and take touches again.
			if (!Singleton<BelratorGlobal>.Instance.CreateMainMenu())
			{
				Singleton<BelratorGlobal>.Instance.SetMainMenuEnableTouchCheck(true);
			}
			m_caption = new clQGuiMenuCaption(PostRenderManager.emGuiLayer.POPUP4);
			m_caption.SetDelegate(new BackDelegate(this));
			m_caption.Load();
			m_shop = new clQGuiShopGem();
			m_shop.SetDelegate(new TapDelegate(this));
			m_shop.Load();
			m_menu = new clQGuiBase(PostRenderManager.emGuiLayer.DEFAULT);
			clQGuiBase.AssetBundleFileInfo info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_shop";
			info.layout = "shop_root_sh00_layout";
			info.anim_list.Add("shop_root_sh00_anim");
			m_menu.AddBundleFileInfo(info);
			for (int i = BTN_GEM; i <= BTN_SPFREE; i++)
			{
				clQGuiShopButton button = new clQGuiShopButton();
				m_menu.AddChild("btn_0" + i, button);
				m_buttons.Add(button);
			}
			m_menu.Load();
			// The store's task lives with the scene; it sends the receipts the store hands over.
			m_purchase = Purchase.CreateTask();
			Purchase.Initialize(null, SendReceipt, WatchReceipt, ConsumeReceipt);
			GetGameManager().LoadingInfo = true;
		}

		public override bool IsReady()
		{
			return base.IsReady() && m_caption.IsReady() && m_shop.IsReady() && m_menu.IsReady();
		}

		protected override bool DoUpdateEnter()
		{
			if (!IsReady())
			{
				return false;
			}
			m_caption.ChangeText(BANK, "shop_biglbl");
			m_caption.In();
			m_proc = AsyncMain();
			return base.DoUpdateEnter();
		}

		protected override void DoUpdateMain()
		{
			if (m_proc != null && !m_proc.MoveNext())
			{
				m_proc = null;
			}
			UpdateLua(Time.deltaTime);
			if (Singleton<InputManager>.Instance.EdgeBackButton && !SingletonMonoBehaviour<NetGameSession>.Instance.IsRun && permitBtnTouch && BackKeyPopupProc())
			{
				m_back = true;
			}
		}

		/// <summary>Not while the store's purchase flow is open.</summary>
		protected override bool DoUpdateLeave()
		{
			if (Purchase.state == PurchaseState.Purchasing)
			{
				return false;
			}
			if (!m_shop.IsOff())
			{
				m_shop.Off();
			}
			m_shop.Delete();
			m_menu.Delete();
			m_caption.Delete();
			ReleasePurchase();
			return base.DoUpdateLeave();
		}

		// The scene torn down without leaving (the error scene): the store's task goes with it.
		private void OnDestroy()
		{
			ReleasePurchase();
		}

		private void ReleasePurchase()
		{
			if (m_purchase != null)
			{
				Purchase.Release();
				m_purchase.Destroy();
				m_purchase = null;
			}
		}

		protected override void DoOnGUI()
		{
			GameManager.Instance.QguiManager.OnGUI();
		}

		private IEnumerator AsyncMain()
		{
			ShopShow show = new ShopShow();
			IEnumerator run = show.Run();
			while (run.MoveNext())
			{
				yield return null;
			}
			if (show.GetResponseCode() < 0)
			{
				GetGameManager().LoadingInfo = false;
				yield break;
			}
			m_items = show.response_.ItemDataList;
			// The store's prices of the packs; receipts go out once the store has listed them.
			while (!Purchase.isInitialized)
			{
				yield return null;
			}
			List<string> ids = new List<string>();
			foreach (ItemData item in m_items)
			{
				ids.Add(item.ID);
			}
			Purchase.RequestProductInfo(ids.ToArray());
			while (Purchase.state != PurchaseState.GotProductList)
			{
				yield return null;
			}
			Purchase.ReceiveProductList();
			List<clQGuiShopButtonGem> buttons = new List<clQGuiShopButtonGem>();
			foreach (ItemData item in m_items)
			{
				clQGuiShopButtonGem button = new clQGuiShopButtonGem();
				button.Load();
				m_shop.AddGemButton(button);
				buttons.Add(button);
			}
			for (int i = 0; i < buttons.Count; i++)
			{
				while (!buttons[i].IsReady())
				{
					yield return null;
				}
				ItemData item = m_items[i];
				m_shop.SetGemButtonText(i, GetMessage(BANK, "shop_gem_name", item.Jems), Price(item.ID), item.Kind == "SALE");
				buttons[i].SetIconTexture("shop_ic_gem_0" + Mathf.Min(i, 2));
				// A pack that may be bought a number of times only.
				buttons[i].SetOnceTimeBuy(item.Remain > 0);
				buttons[i].SetUndiscountedData(item.Kind == "SALE" && !string.IsNullOrEmpty(item.RelationID), Price(item.RelationID), string.Empty);
			}
			for (int i = BTN_GEM; i <= BTN_SPFREE; i++)
			{
				m_buttons[i].SetIconTexture(i);
				m_buttons[i].SetTextTexture(i);
				// The gems button wears the sale tag while a pack is on sale.
				m_buttons[i].SetSale(i == BTN_GEM && m_items.Exists(item => item.Kind == "SALE"));
			}
			yield return null;
			GetGameManager().LoadingInfo = false;
			m_menu.In();
			while (true)
			{
				// The shop's buttons, until one is released or back.
				permitBtnTouch = true;
				m_back = false;
				int pressed = -1;
				while (pressed < 0 && !m_back)
				{
					yield return null;
					pressed = m_buttons.FindIndex(button => button.GetOffEdge());
				}
				if (m_back)
				{
					NextScene("MapScene");
					yield break;
				}
				IEnumerator step;
				switch (pressed)
				{
				case BTN_GEM:
					step = AsyncGems();
					break;
				case BTN_RECOVERY:
					step = AsyncPayGems(RECOVERY_COST, GetMessage(BANK, "shop_recovery_confirm", RECOVERY_COST), new ShopRecovery());
					break;
				case BTN_HOLDER_UP:
					step = AsyncPayGems(HOLDER_UP_COST, GetMessage(BANK, "shop_holder_confirm", HOLDER_UP_NUM, HOLDER_UP_COST), new ShopHolderUp());
					break;
				default:
					step = AsyncSpfree();
					break;
				}
				while (step.MoveNext())
				{
					yield return null;
				}
			}
		}

		// The packs, until back.
		private IEnumerator AsyncGems()
		{
			permitBtnTouch = false;
			m_menu.Out();
			m_shop.In();
			permitBtnTouch = true;
			while (true)
			{
				m_tapped = -1;
				m_back = false;
				while (m_tapped < 0 && !m_back)
				{
					yield return null;
				}
				if (m_back)
				{
					break;
				}
				IEnumerator buy = AsyncBuy(m_items[m_tapped]);
				while (buy.MoveNext())
				{
					yield return null;
				}
			}
			m_shop.Out();
			while (!m_shop.IsOff())
			{
				yield return null;
			}
			m_menu.In();
		}

		// A purchase for gems: refused while the player holds fewer, else asked, then sent; the
		// reply's player values show what was paid and bought.
		private IEnumerator AsyncPayGems<TSelf, TReq, TResp>(int cost, string question, CommandBase<TSelf, TReq, TResp> command)
			where TSelf : CommandBase<TSelf, TReq, TResp>
			where TReq : RequestBase, new()
			where TResp : ResponseBase, new()
		{
			permitBtnTouch = false;
			clPlayerInfo player = GetGlobal().PlayerInfo;
			if (player.Jems < cost)
			{
				IEnumerator notice = AsyncPopup(GetPopupWindow1(), GetMessage(BANK, "shop_short_gem"));
				while (notice.MoveNext())
				{
					yield return null;
				}
				yield break;
			}
			IEnumerator ask = AsyncPopup(GetPopupWindow2(), question);
			while (ask.MoveNext())
			{
				yield return null;
			}
			if (!m_answer)
			{
				yield break;
			}
			IEnumerator run = command.Run();
			while (run.MoveNext())
			{
				yield return null;
			}
		}

		// Special free gems: how many and how many times are left (ShopSpfreeCfm); taken (ShopSpfree)
		// when the player says yes, while any are left.
		private IEnumerator AsyncSpfree()
		{
			permitBtnTouch = false;
			ShopSpfreeCfm cfm = new ShopSpfreeCfm();
			IEnumerator run = cfm.Run();
			while (run.MoveNext())
			{
				yield return null;
			}
			if (cfm.GetResponseCode() < 0)
			{
				yield break;
			}
			IEnumerator pop;
			if (cfm.response_.LeftGettingCount <= 0)
			{
				pop = AsyncPopup(GetPopupWindow1(), GetMessage(BANK, "shop_spfree_none"));
				while (pop.MoveNext())
				{
					yield return null;
				}
				yield break;
			}
			pop = AsyncPopup(GetPopupWindow2(), GetMessage(BANK, "shop_spfree_confirm", cfm.response_.GemsLimit, cfm.response_.LeftGettingCount));
			while (pop.MoveNext())
			{
				yield return null;
			}
			if (!m_answer)
			{
				yield break;
			}
			ShopSpfree spfree = new ShopSpfree();
			run = spfree.Run();
			while (run.MoveNext())
			{
				yield return null;
			}
		}

		private static string Price(string productId)
		{
			PurchaseProductInfo info = string.IsNullOrEmpty(productId) ? null : Purchase.GetProductInfo(productId);
			return info != null ? info.price : string.Empty;
		}

		// A transaction for the pack and the store's purchase flow; one left unpaid is cancelled.
		private IEnumerator AsyncBuy(ItemData item)
		{
			permitBtnTouch = false;
			ShopTrxstart start = new ShopTrxstart();
			start.request_.ItemId = item.ID;
			IEnumerator run = start.Run();
			while (run.MoveNext())
			{
				yield return null;
			}
			if (start.GetResponseCode() < 0)
			{
				permitBtnTouch = true;
				yield break;
			}
			string transaction = start.response_.TransactionId;
			Purchase.Payment(item.ID, transaction);
			while (Purchase.state != PurchaseState.Purchasing && Purchase.state != PurchaseState.Cancelled)
			{
				yield return null;
			}
			while (Purchase.state == PurchaseState.Purchasing)
			{
				yield return null;
			}
			if (Purchase.state == PurchaseState.Cancelled)
			{
				ShopTrxcancel cancel = new ShopTrxcancel();
				cancel.request_.TransactionId = transaction;
				run = cancel.Run();
				while (run.MoveNext())
				{
					yield return null;
				}
			}
			permitBtnTouch = true;
		}

		// Purchase's sender: the receipt, as the store gave it, to the server.
		private void SendReceipt(PurchaseReceipt receipt)
		{
			m_receipt = receipt;
			m_receipt_send = new ShopPurchaseAndroid();
			m_receipt_send.request_.Response = receipt.json;
			m_receipt_send.Send();
		}

		// Purchase's watcher: sending until the server answers; an error leaves the receipt for later.
		private PurchaseReceiptResult WatchReceipt()
		{
			if (m_receipt_send == null || m_receipt_send.IsRun())
			{
				return PurchaseReceiptResult.Sending;
			}
			return m_receipt_send.GetResponseCode() < 0 ? PurchaseReceiptResult.Error : PurchaseReceiptResult.Success;
		}

		// Purchase's consume checker: a receipt the server took is consumed (its reply holds the
		// gems); one it refused is kept to be sent again, until Purchase's last try consumes it
		// anyway, and then the server hears of it as deficient.
		private bool ConsumeReceipt(PurchaseReceiptResult result)
		{
			if (result == PurchaseReceiptResult.Success)
			{
				return true;
			}
			if (m_receipt.errorCount + 1 >= Purchase.RETRY_COUNT)
			{
				ShopDeficient deficient = new ShopDeficient();
				deficient.request_.Receipt = m_receipt.json;
				deficient.Send();
			}
			return false;
		}

		private class TapDelegate : InputDelegate
		{
			public TapDelegate(MainSceneBase parent) : base(parent)
			{
			}

			/// <summary>A pack's press is over: param[0] is its index.</summary>
			public override bool AnimeEndFunc(params object[] param)
			{
				((ShopScene)ParentScene).m_tapped = (int)param[0];
				return false;
			}
		}

		private class BackDelegate : InputDelegate
		{
			public BackDelegate(MainSceneBase parent) : base(parent)
			{
			}

			public override bool AnimeEndFunc(params object[] param)
			{
				((ShopScene)ParentScene).m_back = true;
				return false;
			}
		}
	}
}
