// Stand-in for the Google Play games services plugin (GooglePlayGames.PlayGamesPlatform): it
// reaches no service. Activate and the sign-in are written to standard output, and the sign-in
// answers that no player is signed in.
using System;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		private static PlayGamesPlatform s_instance;

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = new PlayGamesPlatform();
				}
				return s_instance;
			}
		}

		/// <summary>Makes the plugin the social platform of the game.</summary>
		public static PlayGamesPlatform Activate()
		{
			Console.WriteLine("PlayGamesPlatform Activate");
			return Instance;
		}

		/// <summary>Signs the player in; the callback gets whether that worked.</summary>
		public void Authenticate(Action<bool> callback)
		{
			Console.WriteLine("PlayGamesPlatform Authenticate");
			if (callback != null)
			{
				callback(false);
			}
		}
	}
}
