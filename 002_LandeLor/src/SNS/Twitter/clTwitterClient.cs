using System.Collections;
using UnityEngine;

namespace SNS.Twitter
{
// Twitter 共通クラス
public class clTwitterClient
{
	private IEnumerator m_process;
	private bool	 m_is_in_process;
	private bool	 m_is_succeeded_process;
	private bool	 m_is_aborted;
	private MonoBehaviour m_monobehaviour;

	// アプリケーション毎に取得・設定
	private string m_consumer_key = ConsumerInfo.CONSUMER_KEY;
	private string m_consumer_secret = ConsumerInfo.CONSUMER_SECRET;

	// 認証毎に取得
	private string m_request_key = string.Empty;
	private string m_request_secret = string.Empty;

	// アプリ・認証毎に取得可能
	private string m_access_key = string.Empty;
	private string m_access_secret = string.Empty;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="monobehaviour">MonoBehaviour.</param>
	public clTwitterClient(MonoBehaviour monobehaviour)
	{
		m_monobehaviour	= monobehaviour;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public void Update()
	{
		if(m_process != null)
		{
			bool is_process_alive = m_process.MoveNext();
			if(!is_process_alive)
			{
				m_process = null;
			}
		}
	}

	/// <summary>
	/// ウェブビューでツイートボタンを開く
	/// </summary>
	/// <param name="text">Text.</param>
	public static void OpenTwitterPost(string text)
	{
		// EscapeURL keeps spaces, '&' and '#' in the text from breaking the query string of the
		// share page.
		string escaped_text = WWW.EscapeURL(text);
		string openUrl = "http://twitter.com/intent/tweet?text=" + escaped_text;
		Application.OpenURL(openUrl);
	}

	/// <summary>
	/// リクエストトークンの取得を開始する
	/// </summary>
	/// <returns>true パラメータの問題なし  false パラメータが不正</returns>
	public bool StartGetRequestToken()
	{
		// Only one request may run at a time. The flag is set after StartCoroutine and cleared by
		// the matching callback.
		if(IsInProcess())
		{
			return false;	// 処理中である
		}

		// 取得開始
		m_is_aborted = false;
		m_monobehaviour.StartCoroutine(API.GetRequestToken(
			m_consumer_key, 
			m_consumer_secret, 
			callbackRequestToken));
		m_is_in_process = true;

		return true;		// 処理受け付け完了
	}
	
	/// <summary>
	/// 取得したリクエストトークンでアクセスウィンドウを開く
	/// </summary>
	/// <returns><c>true</c>, パラメータの問題なし, <c>false</c> パラメータが不正</returns>
	public bool OpenUserAuthorizationPage()
	{
		if(IsInProcess())
		{
			return false;	// 処理中である
		}

		// リクエストトークンが不正か
		if(string.IsNullOrEmpty(m_request_key))
		{
			return false;	// リクエストトークンが不正
		}

		API.OpenAuthorizationPage(m_request_key);
		return true;		// 処理受け付け完了
	}

	/// <summary>
	/// 入力されたPINを元にアクセストークンを取得する
	/// </summary>
	/// <returns><c>true</c>, パラメータの問題なし, <c>false</c> パラメータが不正</returns>
	/// <param name="pin">Pin.</param>
	public bool StartGetAccessToken(string pin)
	{
		if(IsInProcess())
		{
			return false;	// 処理中である
		}

		if(string.IsNullOrEmpty(pin))
		{
			return false;	// PINが不正
		}

		// リクエストトークンが不正か
		if(string.IsNullOrEmpty(m_request_key))
		{
			return false;	// リクエストトークンが不正
		}

		m_is_aborted = false;
		m_monobehaviour.StartCoroutine(API.GetAccessToken(
			m_consumer_key, 
			m_consumer_secret, 
			m_request_key, 
			pin, 
			callbackAccessToken));

		m_is_in_process = true;
		return true;	// 処理受け付け完了
	}

	/// <summary>
	/// ツイートする
	/// </summary>
	/// <returns><c>true</c>, success <c>false</c> fail.</returns>
	public bool StartPostTweet(string post)
	{
		if(IsInProcess())
		{
			return false;	// 処理中である
		}

		// The key pair comes from callbackAccessToken or from the AccessKey/AccessSecret setters,
		// so a stored pair can post without a new PIN.
		if(string.IsNullOrEmpty(m_access_key))
		{
			return false;	// アクセスキーが不正
		}

		if(string.IsNullOrEmpty(m_access_secret))
		{
			return false;	// アクセスシークレットが不正
		}

		m_is_aborted = false;
		m_monobehaviour.StartCoroutine(API.PostTweet(
			post,
			m_consumer_key, 
			m_consumer_secret, 
			m_access_key, 
			m_access_secret,
			callbackPostTweet));
		m_is_in_process = true;

		return true;	// 処理受け付け完了
	}

	/// <summary>
	/// 強制中断
	/// </summary>
	public void ForceAbort()
	{
		m_is_aborted = true;
		// This clears the busy flag at once, so a new request can start while the old coroutine
		// still runs. The token callbacks then return early because m_is_aborted is set.
		m_is_in_process = false;
	}

	/// <summary>
	/// 処理中か
	/// </summary>
	/// <returns><c>true</c>, 処理中 <c>false</c> 終了~未処理.</returns>
	public bool IsInProcess()
	{
		return m_is_in_process;
	}
	
	/// <summary>
	/// 直近の処理が成功しているか
	/// </summary>
	/// <returns><c>true</c>, 成功 <c>false</c> 失敗.</returns>
	public bool IsSucceeded()
	{
		// This is false while a request is pending, so callers should wait for IsInProcess to turn
		// false before reading it.
		if(IsInProcess())
		{
			return false;
		}
		return ((!m_is_aborted) && m_is_succeeded_process);
	}

	/// <summary>
	/// アクセスキー  ※ 取得済みを外部から操作可能とする
	/// </summary>
	/// <value>The access key.</value>
	public string AccessKey
	{
		// The setter lets a saved token be restored, which lets StartPostTweet pass its checks
		// without going through sign-in.
		get{return m_access_key;}
		set
		{
			m_access_key = value;
		}
	}

	/// <summary>
	/// アクセスシークレット  ※ 取得済みを外部から操作可能とする
	/// </summary>
	/// <value>The access secret.</value>
	public string AccessSecret
	{
		get{return m_access_secret;}
		set
		{
			m_access_secret = value;
		}
	}

	/// <summary>
	/// コールバック リクエストトークンリクエスト完了
	/// </summary>
	/// <returns>The request token.</returns>
	/// <param name="success">Success.</param>
	/// <param name="response">Response.</param>
	private void callbackRequestToken(bool success, RequestTokenResponse response)
	{
		// 中断していたら何もしない
		if(m_is_aborted)return;

		m_is_succeeded_process = success;

		// The tokens are stored whether or not success is true.
		m_request_key	= response.Token;
		m_request_secret= response.TokenSecret;

		// 待機解除
		m_is_in_process = false;
	}

	/// <summary>
	/// コールバック アクセストークンリクエスト完了
	/// </summary>
	/// <param name="success">Success.</param>
	/// <param name="response">Response.</param>
	private void callbackAccessToken(bool success, AccessTokenResponse response)
	{
		// 中断していたら何もしない
		if(m_is_aborted)return;

		m_is_succeeded_process = success;

		m_access_key	= response.Token;
		m_access_secret	= response.TokenSecret;
		
		// 待機解除
		m_is_in_process = false;
	}

	/// <summary>
	/// コールバック ツイートリクエスト完了
	/// </summary>
	/// <param name="success">If set to <c>true</c> success.</param>
	private void callbackPostTweet(bool success)
	{
		m_is_succeeded_process = success;
		
		// 待機解除
		m_is_in_process = false;
	}
}
}
