// Stand-in for the Java class com.unity3d.player.UnityPlayer: the player's activity, and messages
// from Java to a GameObject.
using UnityEngine;

namespace Android
{
	public sealed class UnityPlayer
	{
		// Made when the app starts (the first use), anew on PlayerActivity.Restart.
		internal static PlayerActivity s_activity;

		public static PlayerActivity currentActivity
		{
			get
			{
				if (s_activity == null)
				{
					s_activity = new PlayerActivity();
				}
				return s_activity;
			}
		}

		// As the player does: the message reaches the object's scripts on the main thread, at the
		// next frame; an object not found is logged.
		public static void UnitySendMessage(string objectName, string methodName, string message)
		{
			Engine.Post(() =>
			{
				GameObject go = GameObject.Find(objectName);
				if (go == null)
				{
					Debug.LogWarning("UnitySendMessage: object " + objectName + " not found");
					return;
				}
				go.SendMessage(methodName, message);
			});
		}
	}
}
