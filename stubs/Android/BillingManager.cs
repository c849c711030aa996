// Stand-in for the Java class jp.co.belletra.asdk.billing.BillingManager: Google Play billing as
// PurchaseAndroid calls it. It reports to the game's "Purchase" object (Purchase.Send) through
// UnitySendMessage, in JSON. A payment always ends cancelled, unpaid; only a test's own call
// (QueuePaidReceipt) makes a purchase go through.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Android
{
	public sealed class BillingManager
	{
		// The numbers the game reads (its PurchaseCommand, PurchaseState and PurchaseErrorCode).
		private const int CMD_STATE = 1;
		private const int CMD_PRODUCT = 2;
		private const int CMD_RECEIPT = 3;
		private const int STATE_INITIALIZED = 1;
		private const int STATE_GOT_PRODUCT_LIST = 2;
		private const int STATE_PURCHASING = 3;
		private const int STATE_CANCELLED = 5;
		private const int ERROR_NONE = 0;
		private const int ERROR_USER_CANCELED = 1;

		// GetServiceState: 0 before the service is connected, 1 once it is.
		private const int SERVICE_OK = 1;

		private static BillingManager s_instance;

		// Products bought and not yet consumed; they belong to the account, not to the manager.
		private static readonly List<string> s_owned = new List<string>();

		private static int s_orderNo;

		private readonly List<string> m_productIds = new List<string>();

		private int m_serviceState;

		private bool m_isConsuming;

		public static BillingManager CreateInstance()
		{
			if (s_instance == null)
			{
				s_instance = new BillingManager();
			}
			return s_instance;
		}

		public static void DeleteInstance()
		{
			s_instance = null;
		}

		// No receipt here is signed, so the key checks nothing.
		public static void SetBillingPublicKey(string key)
		{
		}

		// For tests only: a purchase that went through, as the device never makes one. The product is
		// owned, and its receipt (Google's purchase data) goes to the game as after a real payment.
		public static void QueuePaidReceipt(string productId)
		{
			s_owned.Add(productId);
			s_orderNo++;
			Dictionary<string, object> receipt = new Dictionary<string, object>
			{
				{ "orderId", "GPA.0000-0000-0000-" + s_orderNo.ToString("D5") },
				{ "packageName", "jp.co.belletra.landelor" },
				{ "productId", productId },
				{ "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
				{ "purchaseState", 0 },
				{ "purchaseToken", "token." + productId + "." + s_orderNo },
			};
			Send(CMD_RECEIPT, "receipt", receipt, productId);
		}

		// The service connects at the next frame.
		public void Initialize()
		{
			Engine.Post(() =>
			{
				m_serviceState = SERVICE_OK;
				SendState(STATE_INITIALIZED, ERROR_NONE);
			});
		}

		public int GetServiceState()
		{
			return m_serviceState;
		}

		public void ClearProductInfo()
		{
			m_productIds.Clear();
		}

		public void AddProductInfo(string productId)
		{
			m_productIds.Add(productId);
		}

		// Each product asked for, then the end of the list.
		public void RequestProductInfo()
		{
			foreach (string id in m_productIds)
			{
				Dictionary<string, object> product = new Dictionary<string, object>
				{
					{ "id", id },
					{ "title", "Gems " + id },
					{ "desc", "A pack of gems" },
					{ "price", "$0.99" },
				};
				Send(CMD_PRODUCT, "product", product, null);
			}
			SendState(STATE_GOT_PRODUCT_LIST, ERROR_NONE);
		}

		// The purchase flow opens, and the user backs out of it at the next frame: unpaid.
		public void Payment(string productId, string extraData)
		{
			SendState(STATE_PURCHASING, ERROR_NONE);
			Engine.Post(() => SendState(STATE_CANCELLED, ERROR_USER_CANCELED));
		}

		// False for a product not owned; otherwise it is consumed by the next frame.
		public bool Consume(string productId)
		{
			if (!s_owned.Contains(productId))
			{
				return false;
			}
			m_isConsuming = true;
			Engine.Post(() =>
			{
				s_owned.Remove(productId);
				m_isConsuming = false;
			});
			return true;
		}

		public bool IsConsuming()
		{
			return m_isConsuming;
		}

		public void Test1(string arg)
		{
			Debug.Log("BillingManager.Test1 " + arg);
		}

		public void Test3(string arg, string[] args)
		{
			Debug.Log("BillingManager.Test3 " + arg + " " + string.Join(",", args));
		}

		// The state and the error code go as strings, as the game reads them.
		private static void SendState(int state, int errorCode)
		{
			Dictionary<string, object> data = new Dictionary<string, object>
			{
				{ "state", state.ToString() },
				{ "errorcode", errorCode.ToString() },
			};
			Send(CMD_STATE, "state", data, null);
		}

		private static void Send(int cmd, string name, Dictionary<string, object> data, string key)
		{
			Dictionary<string, object> message = new Dictionary<string, object>
			{
				{ "cmd", cmd },
				{ name, data },
			};
			if (key != null)
			{
				message["key"] = key;
			}
			UnityPlayer.UnitySendMessage("Purchase", "Send", JsonSerializer.Serialize(message));
		}
	}
}
