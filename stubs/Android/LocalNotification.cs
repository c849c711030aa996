// Stand-in for a local notification set with the Android system by the player activity.
namespace Android
{
	public sealed class LocalNotification
	{
		public readonly string status;
		public readonly string main;
		public readonly string sub;

		// Seconds from when it was set until it shows.
		public readonly int seconds;

		public LocalNotification(string status, string main, string sub, int seconds)
		{
			this.status = status;
			this.main = main;
			this.sub = sub;
			this.seconds = seconds;
		}
	}
}
