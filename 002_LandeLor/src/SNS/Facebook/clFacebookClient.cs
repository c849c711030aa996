using System;
using Facebook.Unity;
using UnityEngine;

namespace SNS.Facebook
{
// Facebook 共通クラス: log-in and feed posting through the Facebook SDK
public class clFacebookClient
{
	enum enPhase
	{
		NONE,		// 処理なし
		INIT,		// waits for FB.Init, then logs in
		LOGIN,		// waits for the log-in result
		FEED,		// waits for the feed result
	}

	static readonly string[] PUBLISH_PERMISSIONS = { "publish_actions" };

	private enPhase m_phase = enPhase.NONE;

	// Counts the processes; a result for an aborted one is dropped.
	private int m_process_no;

	/// <summary>
	/// Steps the log-in: it starts once the SDK is initialized.
	/// </summary>
	public void Update()
	{
		if (m_phase == enPhase.INIT && FB.IsInitialized)
		{
			m_phase = enPhase.LOGIN;
			int no = m_process_no;
			FB.LogInWithPublishPermissions(PUBLISH_PERMISSIONS, result => OnResult(no, result));
		}
	}

	/// <summary>
	/// ログイン開始。Update logs in once the SDK is initialized; IsLogin tells the result.
	/// </summary>
	/// <returns>false while another process runs</returns>
	public bool StartLogIn()
	{
		if (IsInProcess())
		{
			return false;	// 処理中である
		}
		++m_process_no;
		m_phase = enPhase.INIT;
		if (!FB.IsInitialized)
		{
			FB.Init();
		}
		return true;
	}

	/// <summary>
	/// フィード投稿開始 (the share dialog of a link). The SDK's dialog takes no action link, so
	/// actionName is not sent.
	/// </summary>
	/// <returns>false while another process runs or when not logged in</returns>
	public bool StartFeed(string caption, string description, string linkName, string link, string picture, string toId, string mediaSource, string actionName)
	{
		if (IsInProcess() || !IsLogin())
		{
			return false;
		}
		++m_process_no;
		m_phase = enPhase.FEED;
		int no = m_process_no;
		FB.FeedShare(toId, ToUri(link), linkName, caption, description, ToUri(picture), mediaSource, result => OnResult(no, result));
		return true;
	}

	/// <summary>
	/// 中断。The result of the aborted process is dropped when it comes.
	/// </summary>
	public void Abort()
	{
		++m_process_no;
		m_phase = enPhase.NONE;
	}

	public bool IsInProcess()
	{
		return m_phase != enPhase.NONE;
	}

	public bool IsLogin()
	{
		return FB.IsInitialized && FB.IsLoggedIn;
	}

	private void OnResult(int no, IResult result)
	{
		// 中断していたら何もしない
		if (no != m_process_no)
		{
			return;
		}
		if (result.Error != null)
		{
			Debug.Log("Facebook " + m_phase + " failed: " + result.Error);
		}
		m_phase = enPhase.NONE;
	}

	// An empty or bad URL is sent as none.
	private static Uri ToUri(string url)
	{
		Uri uri;
		return Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri : null;
	}
}
}
