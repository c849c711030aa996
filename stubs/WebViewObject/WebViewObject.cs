// Stand-in for the web-view plugin (WebViewObject, a unity-webview MonoBehaviour): there is no
// browser on this machine. LoadURL fetches the page with WWW, and a page message reaches the
// callback given to Init through CallFromJS, as the plugin's JS bridge sends it.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	private Action<string> m_callback;

	private WWW m_page;

	public void Init(Action<string> cb)
	{
		m_callback = cb;
	}

	// Starts fetching the page; a page still loading is dropped, as a browser does.
	public void LoadURL(string url)
	{
		if (m_page != null)
		{
			m_page.Dispose();
		}
		m_page = new WWW(url);
	}

	// No script engine: the page runs no script.
	public void EvaluateJS(string js)
	{
	}

	// No screen to place or show the view on.
	public void SetMargins(int left, int top, int right, int bottom)
	{
	}

	public void SetVisibility(bool v)
	{
	}

	public void SetCenterPositionWithScale(Vector2 center, Vector2 scale)
	{
	}

	// A message from the page (Unity.call(msg) in its script), as the native side sends it.
	public void CallFromJS(string message)
	{
		if (m_callback != null)
		{
			m_callback(message);
		}
	}
}
