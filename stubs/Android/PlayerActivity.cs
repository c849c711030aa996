// Stand-in for the game's Android player activity (UnityPlayer.currentActivity), with the Java
// methods that PlatformAndroid calls, under their Java names; its statics are reached through
// CallStatic. The device has Play Services and a Google account; its licence answer always
// refuses: NOT_LICENSED, with no signed data.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Konscious.Security.Cryptography;
using UnityEngine;

namespace Android
{
	public sealed class PlayerActivity
	{
		// The licence server's answer as getLvlResult gives it (the LVL response codes: 0 LICENSED,
		// 1 NOT_LICENSED, 2 LICENSED_OLD_KEY, 4 and 5 server errors, 0x101 no contact).
		public const int LVL_NOT_LICENSED = 1;

		// The notifications set with the system, in order; they outlive the activity.
		private static readonly List<LocalNotification> s_notifications = new List<LocalNotification>();

		// The text on the device's clipboard.
		private static string s_clipboard;

		private bool m_isLvlReceived;

		private bool m_isLvlDebugLog;

		private bool m_isRegistering;

		private string m_registerId;

		private string m_blakeSalt = string.Empty;

		// Bytes of the hash; Blake2b's full size until set.
		private int m_blakeLength = 64;

		// As the activity does on start: the notifications it set before are cleared.
		internal PlayerActivity()
		{
			s_notifications.Clear();
		}

		// The app is closed and started again: a new activity (UnityPlayer.currentActivity).
		public static void Restart()
		{
			UnityPlayer.s_activity = new PlayerActivity();
		}

		//---------------
		// Device

		public static string GetApplicationVersion()
		{
			return "1.0.0";
		}

		public static string GetOsVersion()
		{
			return "4.4.2";
		}

		public static string GetDeviceName()
		{
			return "LandeLor Stand-in";
		}

		public static string GetLocale()
		{
			return "en_US";
		}

		// There is no screen: the dialog, the indicator and the UI thread are plain.
		public static void ShowAlertDialog(string title, string body, string ok)
		{
		}

		public void ShowIndicator()
		{
		}

		public void HideIndicator()
		{
		}

		public void runOnUiThread(AndroidJavaRunnable runnable)
		{
			runnable();
		}

		public void SetTextToClipboard(string label, string text)
		{
			s_clipboard = text;
		}

		public void LocalNotify(string status, string main, string sub, int seconds)
		{
			s_notifications.Add(new LocalNotification(status, main, sub, seconds));
		}

		public string getSignature()
		{
			// The stand-in app is not signed.
			return string.Empty;
		}

		//---------------
		// Play Services and push

		public bool CheckPlayServices()
		{
			return true;
		}

		public bool isGpdsDialogActive()
		{
			return false;
		}

		// The id comes at the next frame: made up from the sender and the device, so it is the same
		// every time.
		public void RegisterInBackground(string senderId)
		{
			m_isRegistering = true;
			Engine.Post(() =>
			{
				byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(senderId + "/" + SystemInfo.deviceUniqueIdentifier));
				m_registerId = "APA91b" + Convert.ToBase64String(hash).TrimEnd('=').Replace('+', '-').Replace('/', '_');
				m_isRegistering = false;
			});
		}

		// The registration is dropped.
		public void UnregisterInBackground()
		{
			m_registerId = null;
		}

		public bool isRegisterInBackground()
		{
			return m_isRegistering;
		}

		public string GetGcmRegisterId()
		{
			return m_registerId;
		}

		//---------------
		// Licence: the answer comes at the next frame, and is always NOT_LICENSED.

		public bool lvl()
		{
			m_isLvlReceived = false;
			Engine.Post(() => m_isLvlReceived = true);
			return true;
		}

		public bool lvl(int nonce)
		{
			return lvl();
		}

		public bool lvl(bool autoRetry)
		{
			return lvl();
		}

		public bool lvl(int nonce, bool autoRetry)
		{
			return lvl();
		}

		public void closeLvl()
		{
			m_isLvlReceived = false;
		}

		public int getLvlResult()
		{
			return LVL_NOT_LICENSED;
		}

		// No signed licence data, and so no signature (Java null).
		// No signed data: the refusal carries none, so both are empty.
		public string getLvlSignedData()
		{
			return string.Empty;
		}

		public string getLvlSignature()
		{
			return string.Empty;
		}

		public bool isLvlReceived()
		{
			return m_isLvlReceived;
		}

		public bool isLvlExcepted()
		{
			return false;
		}

		public bool isLvlNoAccounts()
		{
			return false;
		}

		public bool isLvlDebugLogEnabled()
		{
			return m_isLvlDebugLog;
		}

		public void SetLvlDebugLogEnabled(bool enabled)
		{
			m_isLvlDebugLog = enabled;
		}

		//---------------
		// Blake2b of the salt, as lowercase hex

		public void setBlakeSalt(string salt)
		{
			m_blakeSalt = salt ?? string.Empty;
		}

		public void setBlakeLength(int length)
		{
			m_blakeLength = length;
		}

		public string blake()
		{
			using (HMACBlake2B blake2b = new HMACBlake2B(m_blakeLength * 8))
			{
				byte[] hash = blake2b.ComputeHash(Encoding.UTF8.GetBytes(m_blakeSalt));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}
}
