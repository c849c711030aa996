using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace LanbeTix
{
	/// <summary>
	/// Billing on one platform: what the native side reported (state, error code, products), the
	/// queue of receipts waiting to be sent, and the delegates of the receipt loop (Purchase.Update).
	/// A receipt leaves the queue only once it has been consumed.
	/// </summary>
	public abstract class PurchaseBase
	{
		private readonly Dictionary<string, PurchaseProductInfo> m_products = new Dictionary<string, PurchaseProductInfo>();

		private readonly List<PurchaseReceipt> m_receipts = new List<PurchaseReceipt>();

		public PurchaseErrorCode errorCode { get; private set; }

		public PurchaseState state { get; private set; }

		public PurchaseReceiptResult receiptResult { get; private set; }

		public bool isInitialized { get; set; }

		public bool isExistProductList { get; set; }

		public Func<PurchaseReceipt, bool> receiptSendChecker { get; private set; }

		public Action<PurchaseReceipt> receiptSender { get; private set; }

		public Func<PurchaseReceiptResult> receiptWatcher { get; private set; }

		public Func<PurchaseReceiptResult, bool> receiptConsumeChecker { get; private set; }

		//-------------------
		//  platform
		//-------------------
		protected abstract void DoInitialize();

		protected abstract void DoPayment(string productId);

		protected abstract void DoPayment(string productId, string extraData);

		protected abstract void DoRelease();

		protected abstract void DoRequestProductInfo(string[] productIds);

		/// <summary>
		/// False when the native side does not take the consume request.
		/// </summary>
		protected abstract bool DoConsume(string productId);

		protected abstract void DoTest();

		public abstract bool IsConsuming();

		public abstract void Test1();

		public abstract void Test2();

		//-------------------
		//  common
		//-------------------
		public void Initialize()
		{
			DoInitialize();
		}

		public void Payment(string productId, string extraData)
		{
			if (extraData == null)
			{
				DoPayment(productId);
			}
			else
			{
				DoPayment(productId, extraData);
			}
		}

		public void Release()
		{
			DoRelease();
			isInitialized = false;
		}

		/// <summary>
		/// The products come back one by one through AddProduct.
		/// </summary>
		public void RequestProductInfo(string[] productIds)
		{
			m_products.Clear();
			DoRequestProductInfo(productIds);
		}

		public void AddProduct(PurchaseProductInfo product)
		{
			m_products[product.productId] = product;
		}

		/// <summary>
		/// Null for a product not received.
		/// </summary>
		public PurchaseProductInfo GetProductInfo(string productId)
		{
			PurchaseProductInfo product;
			m_products.TryGetValue(productId, out product);
			return product;
		}

		public bool Consume(string productId)
		{
			return DoConsume(productId);
		}

		/// <summary>
		/// Asks the native side to consume every queued receipt; the queue stays as it is.
		/// </summary>
		public void ConsumeAll()
		{
			foreach (PurchaseReceipt receipt in m_receipts)
			{
				Consume(receipt.productId);
			}
		}

		public void SetState(PurchaseState state_)
		{
			state = state_;
		}

		public void SetErrorCode(PurchaseErrorCode code)
		{
			errorCode = code;
		}

		/// <summary>
		/// The native side has finished the purchase; on Android the receipt is consumed later, by the
		/// receipt loop.
		/// </summary>
		public void FinishTransaction(string productId)
		{
			Debug.Log("PurchaseBase.FinishTransaction [" + productId + "]");
		}

		/// <summary>
		/// Hands the Purchase task a message as the native side sends one; data is the JSON object of
		/// the command ("state", "product" or "receipt").
		/// </summary>
		public void SendMessage(PurchaseCommand cmd, string data)
		{
			JsonData message = new JsonData();
			message["cmd"] = (int)cmd;
			message[cmd.ToString().ToLower()] = JsonMapper.ToObject(data);
			GameObject.Find("Purchase").SendMessage("Send", message.ToJson());
		}

		//-------------------
		//  receipts
		//-------------------
		public void SetReceiptSendChecker(Func<PurchaseReceipt, bool> checker)
		{
			receiptSendChecker = checker;
		}

		public void SetReceiptSender(Action<PurchaseReceipt> sender)
		{
			receiptSender = sender;
		}

		public void SetReceiptWatcher(Func<PurchaseReceiptResult> watcher)
		{
			receiptWatcher = watcher;
		}

		public void SetReceiptConsumeChecker(Func<PurchaseReceiptResult, bool> checker)
		{
			receiptConsumeChecker = checker;
		}

		public void SetReceiptResult(PurchaseReceiptResult result)
		{
			receiptResult = result;
		}

		public void ResetReceiptResult()
		{
			receiptResult = PurchaseReceiptResult.Unknown;
		}

		public void EnqueueReceipt(string receiptJson)
		{
			m_receipts.Add(new PurchaseReceipt(receiptJson));
		}

		/// <summary>
		/// The head of the queue, or null.
		/// </summary>
		public PurchaseReceipt GetReceipt()
		{
			return m_receipts.Count > 0 ? m_receipts[0] : null;
		}

		public void DequeueReceipt()
		{
			if (m_receipts.Count > 0)
			{
				m_receipts.RemoveAt(0);
			}
		}

		public int GetReceiptCount()
		{
			return m_receipts.Count;
		}

		/// <summary>
		/// A receipt stays unsent until the server has taken it and it has been consumed.
		/// </summary>
		public int GetUnsentReceiptCount()
		{
			return m_receipts.Count;
		}

		/// <summary>
		/// The receipts are kept in memory: dropping them and the last result is all there is to delete.
		/// </summary>
		public void DeletePrefs()
		{
			m_receipts.Clear();
			ResetReceiptResult();
		}

		public void LogPrefs()
		{
			foreach (PurchaseReceipt receipt in m_receipts)
			{
				Debug.Log("receipt [" + receipt.productId + "] errors " + receipt.errorCount);
			}
		}
	}
}
