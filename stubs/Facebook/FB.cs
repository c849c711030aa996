// Stand-in for the Facebook SDK (Facebook.Unity.FB): there is no Facebook app or account on this
// machine. Init is done at once; a log-in is granted the permissions it asks for; a feed share
// writes "FB.FeedShare <link> <name>" to standard output. Each callback runs before the call
// returns. Calls before Init end with an error, as the SDK refuses them.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public static class FB
	{
		private static bool s_initialized;

		private static bool s_loggedIn;

		public static bool IsInitialized
		{
			get { return s_initialized; }
		}

		public static bool IsLoggedIn
		{
			get { return s_loggedIn; }
		}

		public static void Init(InitDelegate onInitComplete = null)
		{
			s_initialized = true;
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback = null)
		{
			string error = null;
			if (!s_initialized)
			{
				error = "FB.Init() has not been called";
			}
			else
			{
				s_loggedIn = true;
				Console.WriteLine("FB.LogIn " + string.Join(",", permissions));
			}
			if (callback != null)
			{
				callback(new FacebookResult(error));
			}
		}

		public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
		{
			string error = null;
			if (!s_initialized)
			{
				error = "FB.Init() has not been called";
			}
			else
			{
				Console.WriteLine("FB.FeedShare " + link + " " + linkName);
			}
			if (callback != null)
			{
				callback(new FacebookResult(error));
			}
		}
	}
}
