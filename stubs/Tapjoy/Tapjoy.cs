// Stand-in for the Tapjoy SDK (TapjoyUnity.Tapjoy): it connects to nothing. Connect records the
// SDK key (written to standard output) and succeeds for any non-empty key.
using System;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		private static bool s_connected;

		public static event Action OnConnectSuccess;

		public static event Action OnConnectFailure;

		public static bool IsConnected
		{
			get { return s_connected; }
		}

		public static void Connect(string sdkKey)
		{
			Console.WriteLine("Tapjoy Connect " + sdkKey);
			s_connected = !string.IsNullOrEmpty(sdkKey);
			Action handler = s_connected ? OnConnectSuccess : OnConnectFailure;
			if (handler != null)
			{
				handler();
			}
		}

		public static void SetUserID(string userId)
		{
			Console.WriteLine("Tapjoy SetUserID " + userId);
		}
	}
}
