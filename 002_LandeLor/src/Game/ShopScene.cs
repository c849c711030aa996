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
	/// The gem shop, from main menu button 3: the packs on sale (ShopShow) with the store's prices.
	/// A pack pressed opens a transaction (ShopTrxstart) and the store's purchase flow; one that
	/// ends unpaid cancels the transaction (ShopTrxcancel). A paid receipt, whenever the store
	/// hands one over, goes to the server (ShopPurchaseAndroid) and is consumed once the server has
	/// taken it. The caption's back button, or the back key, goes back to the map.
	/// </summary>
	public class ShopScene : GameSceneBase
	{
		private const string BANK = "T_Shop";

		private clQGuiMenuCaption m_caption;
		private clQGuiShopGem m_shop;
		private Purchase m_purchase;
		private List<ItemData> m_items = new List<ItemData>();
		private IEnumerator m_proc;
		private int m_tapped = -1;
		private bool m_back;

		// The receipt being sent, while it is.
		private ShopPurchaseAndroid m_receipt_send;

		protected override void DoAwake()
		{
			InitializeLua("Lua/Shop/Shop.lua");
		}

		protected override void DoStart()
		{
			base.DoStart();
			InitializeCommonGui();
			m_caption = new clQGuiMenuCaption(PostRenderManager.emGuiLayer.POPUP4);
			m_caption.SetDelegate(new BackDelegate(this));
			m_caption.Load();
			m_shop = new clQGuiShopGem();
			m_shop.SetDelegate(new TapDelegate(this));
			m_shop.Load();
			// The store's task lives with the scene; it sends the receipts the store hands over.
			m_purchase = Purchase.CreateTask();
			Purchase.Initialize(null, SendReceipt, WatchReceipt, null);
			GetGameManager().LoadingInfo = true;
		}

		public override bool IsReady()
		{
			return base.IsReady() && m_caption.IsReady() && m_shop.IsReady();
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
			m_shop.Off();
			m_shop.Delete();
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

		private static IEnumerator Run<TSelf, TReq, TResp>(CommandBase<TSelf, TReq, TResp> command)
			where TSelf : CommandBase<TSelf, TReq, TResp>
			where TReq : RequestBase, new()
			where TResp : ResponseBase, new()
		{
			command.Send();
			while (command.IsRun())
			{
				yield return null;
			}
		}

		private IEnumerator AsyncMain()
		{
			ShopShow show = new ShopShow();
			IEnumerator run = Run(show);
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
			yield return null;
			GetGameManager().LoadingInfo = false;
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
					NextScene("MapScene");
					yield break;
				}
				IEnumerator buy = AsyncBuy(m_items[m_tapped]);
				while (buy.MoveNext())
				{
					yield return null;
				}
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
			IEnumerator run = Run(start);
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
				run = Run(cancel);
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
