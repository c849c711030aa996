using Facebook.Unity;

namespace SNS.Facebook
{
// Facebook 共通クラス: log-in and feed posting through the Facebook SDK, whose calls here end
// before they return, so no process is left running.
public class clFacebookClient
{
	public void Update()
	{
	}

	/// <summary>
	/// ログイン開始; IsLogin tells the result.
	/// </summary>
	public bool StartLogIn()
	{
		FB.LogIn();
		return true;
	}

	/// <summary>
	/// フィード投稿; false when not logged in. toId, mediaSource and actionName are not sent.
	/// </summary>
	public bool StartFeed(string caption, string description, string linkName, string link, string picture, string toId, string mediaSource, string actionName)
	{
		if (!IsLogin())
		{
			return false;
		}
		FB.Feed(caption, description, linkName, link, picture);
		return true;
	}

	public void Abort()
	{
	}

	public bool IsInProcess()
	{
		return false;
	}

	public bool IsLogin()
	{
		return FB.IsLoggedIn;
	}
}
}
