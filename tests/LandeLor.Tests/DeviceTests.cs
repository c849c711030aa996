using System;
using System.Collections.Generic;
using System.Linq;
using Android;
using LanbeTix;
using UnityEngine;
using Xunit;

namespace LandeLor.Tests
{
	public class DeviceTests : IDisposable
	{
		private Purchase m_task;

		// What the purchase delegates see and answer.
		private readonly List<PurchaseReceipt> m_sent = new List<PurchaseReceipt>();

		/// <summary>
		/// The first delegate given to Initialize closes over this instance and reads this field at
		/// every check, so changing it mid-test changes the next answer.
		/// </summary>
		private bool m_isSendable = true;

		// Billing as the shop starts it: the task, the four delegates, then the product list asked for.
		private void StartPurchase()
		{
			m_task = Purchase.CreateTask();
			Purchase.Initialize(r => m_isSendable, r => m_sent.Add(r), () => PurchaseReceiptResult.Sending, r => r == PurchaseReceiptResult.Success);
			Assert.True(Play.Until(() => Purchase.isInitialized));
			Purchase.RequestProductInfo(new[] { "gem_001", "gem_002" });
			Assert.True(Play.Until(() => Purchase.state == PurchaseState.GotProductList));
		}

		public void Dispose()
		{
			// Tests that never call StartPurchase leave m_task null and skip the release.
			if (m_task != null)
			{
				Purchase.Release();
				m_task.Destroy();
				Engine.Frame();
			}
		}

		[Fact]
		public void PlatformReadsTheDeviceAndSetsClipboardAndNotifications()
		{
			PlayerActivity.Restart();
			Platform.Create();
			Assert.Equal(SystemConst.Language.English, Platform.GetLanguage());
			Assert.Equal(SystemConst.Country.UnitedStates, Platform.GetCountry());
			Assert.Equal("LandeLor Stand-in", Platform.GetDeviceName());
			Assert.Equal("4.4.2", Platform.GetOsVersion());
			Assert.Equal(SystemInfo.deviceUniqueIdentifier, Platform.GetDeviceUniqueId());

			Platform.SetTextToClipboard("trivia", "Q-0042");
			Assert.Equal("Q-0042", Play.StaticField<string>(typeof(PlayerActivity), "s_clipboard"));

			// A notification whose time has passed is not set.
			long now = Utility.GetCurrentUnixTime();
			Platform.LocalNotify("stamina", "Stamina is full", "Come back", 60);
			// now - 1 is already past, so only the first and third calls reach the list, in call
			// order; the relative notification keeps its 60 as seconds.
			Platform.LocalNotifyByDate("event", "Event ended", "", now - 1);
			Platform.LocalNotifyByDate("event", "Event starts", "", now + 3600);
			Assert.Equal(new[] { "Stamina is full", "Event starts" }, Play.StaticField<List<LocalNotification>>(typeof(PlayerActivity), "s_notifications").Select(n => n.main));
			Assert.Equal(60, Play.StaticField<List<LocalNotification>>(typeof(PlayerActivity), "s_notifications")[0].seconds);

			// The game leaves clearing to the activity, which clears them when the app starts again.
			Platform.ClearLocalNotification();
			Assert.Equal(2, Play.StaticField<List<LocalNotification>>(typeof(PlayerActivity), "s_notifications").Count);
			PlayerActivity.Restart();
			Platform.Create();
			Assert.Empty(Play.StaticField<List<LocalNotification>>(typeof(PlayerActivity), "s_notifications"));
		}

		[Fact]
		public void PushIdComesInTheBackgroundAndIsAskedForAgainWhenDropped()
		{
			PlayerActivity.Restart();
			Platform.Create();
			Assert.Null(Platform.GetGcmRegisterId());
			// The id only arrives after a frame, which is why the read right after Create is null.
			Engine.Frame();
			string id = Platform.GetGcmRegisterId();
			Assert.StartsWith("APA91b", id);

			// With no id and no registration running, asking for the id registers again.
			Platform.UnregisterInBackground();
			Assert.Null(Platform.GetGcmRegisterId());
			Engine.Frame();
			Assert.Equal(id, Platform.GetGcmRegisterId());
		}

		[Fact]
		public void ReceiptWaitsForTheProductListAndTheSendChecker()
		{
			StartPurchase();
			m_isSendable = false;
			BillingManager.QueuePaidReceipt("gem_001");
			// With the send checker answering false, the 10-frame wait ends with nothing sent, and
			// the receipt stays counted as unsent.
			Assert.False(Play.Until(() => m_sent.Count > 0, 10));
			Assert.Equal(1, Purchase.GetUnsentReceiptCount());

			Purchase.ReceiveProductList();
			// Having the product list is still not enough while m_isSendable is false.
			Assert.False(Play.Until(() => m_sent.Count > 0, 10));

			m_isSendable = true;
			// Once both conditions hold, the one queued receipt is sent exactly once.
			Assert.True(Play.Until(() => m_sent.Count == 1));
		}
	}
}
