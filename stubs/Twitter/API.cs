// Stand-in for the Twitter sign-in plugin's API (a sign-in service, not rebuilt): the PIN flow
// hands out fresh tokens a frame later, the authorization page is opened through
// Application.OpenURL, and a tweet is written to standard output.
using System;
using System.Collections;
using UnityEngine;

namespace SNS.Twitter
{
	public static class API
	{
		public static IEnumerator GetRequestToken(string consumerKey, string consumerSecret, Action<bool, RequestTokenResponse> callback)
		{
			yield return null;
			RequestTokenResponse response = new RequestTokenResponse();
			response.Token = Guid.NewGuid().ToString("N");
			response.TokenSecret = Guid.NewGuid().ToString("N");
			callback(true, response);
		}

		// The user would sign in there and be shown the PIN for GetAccessToken.
		public static void OpenAuthorizationPage(string requestToken)
		{
			Application.OpenURL("https://api.twitter.com/oauth/authorize?oauth_token=" + requestToken);
		}

		// Any PIN is taken; an empty one is refused.
		public static IEnumerator GetAccessToken(string consumerKey, string consumerSecret, string requestToken, string pin, Action<bool, AccessTokenResponse> callback)
		{
			yield return null;
			AccessTokenResponse response = new AccessTokenResponse();
			bool success = !string.IsNullOrEmpty(pin);
			if (success)
			{
				response.Token = Guid.NewGuid().ToString("N");
				response.TokenSecret = Guid.NewGuid().ToString("N");
			}
			callback(success, response);
		}

		public static IEnumerator PostTweet(string text, string consumerKey, string consumerSecret, string accessKey, string accessSecret, Action<bool> callback)
		{
			yield return null;
			Console.WriteLine("Tweet " + text);
			callback(!string.IsNullOrEmpty(accessKey));
		}
	}
}
