/*
 * Extends WebViewObject so that messages from the page reach one callback supplied in Init. After
 * each URL load it injects a JavaScript bridge suited to the platform. It also keeps local closing
 * and visibility flags that callers can poll, since these are not read back from the native view.
 */
using UnityEngine;

namespace LandeLor
{
// Web view.
public class WebView : WebViewObject
{
	public delegate void CallBack(string msg);

	private bool Closing;
	private bool IsVisible;

	private CallBack CallBack_;

	/// <summary>
	/// Stores the callback before base.Init, because the base only ever receives CallBackEntry. It
	/// also zeroes all four margins.
	/// </summary>
	public void Init(CallBack cb)
	{
		// 削除中フラグをfalseにする
		Closing = false;

		// コールバックを登録
		CallBack_ = cb;

		// 親のInitを呼ぶ
		base.Init( CallBackEntry );
		SetMargins(0, 0, 0, 0);
	}

	/// <summary>
	/// Forwards each page message to the callback given to Init.
	/// </summary>
	private void CallBackEntry(string msg)
	{
		// コールバックを実行
		CallBack_(msg);
	}

	public void Close()
	{
		// Unity destroys the object only at the end of the frame. The flag lets code running in
		// the same frame see that the view is going away.
		Closing = true;
		GameObject.Destroy(this.gameObject);
	}

	public bool IsClosing()
	{
		return Closing;
	}

	public void LoadURL(string url)
	{
		base.LoadURL(url);
		
		// On macOS and iOS, Unity.call loads a temporary iframe with a 'unity:' URL and removes it
		// again, and a second script sends 'clicked' on any click. Web players route calls through
		// the parent page's unityWebView.sendMessage. Other platforms get no bridge.
		switch(Application.platform) {
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.OSXPlayer:
		case RuntimePlatform.IPhonePlayer:
			// unity接続
			EvaluateJS("window.addEventListener('load', function() {" +
				"\twindow.Unity = {" +
				"\t\tcall:function(msg) {" +
				"\t\t\tvar iframe = document.createElement('IFRAME');" +
				"\t\t\tiframe.setAttribute('src', 'unity:' + msg);" +
				"\t\t\tdocument.documentElement.appendChild(iframe);" +
				"\t\t\tiframe.parentNode.removeChild(iframe);" +
				"\t\t\tiframe = null;" +
				"\t\t}" +
				"\t}}, false);");
			EvaluateJS("window.addEventListener('load', function() {" +
				"\twindow.addEventListener('click', function() {" +
				"\t\tUnity.call('clicked');" +
				"\t}, false);}, false);");
			break;	
		case RuntimePlatform.OSXWebPlayer:
		case RuntimePlatform.WindowsWebPlayer:
			// unity接続
			EvaluateJS("parent.$(function() {" +
				"\twindow.Unity = {" +
				"\t\tcall:function(msg) {" +
				"\t\t\tparent.unityWebView.sendMessage('WebViewObject', msg)" +
				"\t\t}" +
				"\t};" +
				"\tparent.$(window).click(function() {" +
				"\t\twindow.Unity.call('clicked');" +
				"\t});});");
			break;
		}
	}

	public void Update()
	{
		// 削除中ならなにもしない
		if(Closing)return;

	}

    public void SetVisibility(bool b)
	{
		base.SetVisibility(b);

		// Mirrors the last value passed in and is false until the first call.
		IsVisible = b;
	}

	public bool IsVisibility()
	{
		return IsVisible;
	}

    /// <summary>
    /// 表示範囲設定
    /// </summary>
    /// <param name="left"></param>
    /// <param name="top"></param>
    /// <param name="right"></param>
    /// <param name="bottom"></param>
    public void SetMargins(int left, int top, int right, int bottom)
    {
        base.SetMargins(left, top, right, bottom);
    }

    /// <summary>
    /// 位置、サイズ指定（撮影カメラ用）
    /// </summary>
    /// <param name="center"></param>
    /// <param name="scale"></param>
    public void SetCenterPositionWithScale(Vector2 center, Vector2 scale)
    {
        base.SetCenterPositionWithScale(center, scale);
    }
}
}
