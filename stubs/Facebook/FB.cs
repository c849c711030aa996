// Stand-in for the Facebook SDK (namespace Facebook.Unity, which five panels name; FB is what
// clFacebookClient calls): there is no Facebook app or account on this machine. A log-in is
// granted at once; a feed post writes "FB.Feed <link> <link name> <caption> <picture>", then its
// text, to standard output.
using System;

namespace Facebook.Unity
{
	public static class FB
	{
		private static bool s_loggedIn;

		public static bool IsLoggedIn
		{
			get { return s_loggedIn; }
		}

		public static void LogIn()
		{
			s_loggedIn = true;
			Console.WriteLine("FB.LogIn");
		}

		public static void Feed(string caption, string description, string linkName, string link, string picture)
		{
			Console.WriteLine("FB.Feed " + link + " " + linkName + " " + caption + " " + picture);
			Console.WriteLine(description);
		}
	}
}
