using System;
using UnityEngine;
using LanbeTix;
using GooglePlayGames;

namespace LandeLor.Game
{
	/// <summary>
	/// The game's services, alive across scenes: each frame it reads the input, shows or hides the
	/// loading display and runs the GUI panels. It holds the sound, the web view, the screen's sleep
	/// and the game-services sign-in.
	/// </summary>
	public class GameManager : SingletonMonoBehaviour<GameManager>
	{
		/// <summary>A device with less memory than this (in MB) counts as cheap: it takes the light effects and keeps no static models or icon pools.</summary>
		private const int CHEAP_DEVICE_MEMORY_MB = 1024;

		/// <summary>Seconds until the screen sleeps while SleepTimeoutOff(false) holds.</summary>
		private const int SLEEP_TIMEOUT_LONG = 600;

		private clQGuiManager m_qguiManager = new clQGuiManager();
		private SoundManager m_soundManager = new SoundManager();

		// The loading display, made on the first frame.
		private clQGuiLoad m_qgui_load;
		private bool m_loadingInfo;

		private WebView m_webView;

		public clQGuiManager QguiManager
		{
			get { return m_qguiManager; }
		}

		public SoundManager SoundManager
		{
			get { return m_soundManager; }
		}

		/// <summary>
		/// Whether the loading display is up; while it is, panels below the system layer take no
		/// touch. It slides in or out on the next frames.
		/// </summary>
		public bool LoadingInfo
		{
			get { return m_loadingInfo; }
			set { m_loadingInfo = value; }
		}

		/// <summary>
		/// True while the loading display is still sliding to the state LoadingInfo asks for; a
		/// display that cannot load counts as still.
		/// </summary>
		public bool LoadingIsAnim()
		{
			if (m_qgui_load == null || !m_qgui_load.IsReady())
			{
				return false;
			}
			return m_qgui_load.IsAnim() || m_qgui_load.IsOn() != m_loadingInfo;
		}

		public bool IsCheapDevice()
		{
			return SystemInfo.systemMemorySize < CHEAP_DEVICE_MEMORY_MB;
		}

		private void Update()
		{
			InputManager.Instance.Update();
			UpdateLoading();
			m_qguiManager.Update();
		}

		private void UpdateLoading()
		{
			if (m_qgui_load == null)
			{
				m_qgui_load = new clQGuiLoad();
				m_qgui_load.ManagerCanDestroy = false;
				m_qgui_load.Load();
			}
			if (!m_qgui_load.IsReady() || m_qgui_load.IsAnim())
			{
				return;
			}
			if (m_loadingInfo && m_qgui_load.IsOff())
			{
				m_qgui_load.In();
			}
			else if (!m_loadingInfo && m_qgui_load.IsOn())
			{
				m_qgui_load.Out();
			}
		}

		#region Web view

		/// <summary>
		/// Makes a hidden web view in place of any other; the page's messages go to the callback.
		/// </summary>
		public void CreateWebView(Action<string> callback)
		{
			DestroyWebView();
			m_webView = new GameObject("WebViewObject").AddComponent<WebView>();
			m_webView.Init(new WebView.CallBack(callback));
			m_webView.SetVisibility(false);
		}

		/// <summary>Shows the page in the web view made by CreateWebView.</summary>
		public void OpenWebView(string url)
		{
			if (m_webView == null)
			{
				Debug.LogError("OpenWebView " + url + ": no web view");
				return;
			}
			m_webView.LoadURL(url);
			m_webView.SetVisibility(true);
		}

		/// <summary>Hides the page shown; the view stays for the next one.</summary>
		public void HideWebView()
		{
			if (m_webView != null)
			{
				m_webView.SetVisibility(false);
			}
		}

		public void DestroyWebView()
		{
			if (m_webView != null)
			{
				m_webView.Close();
				m_webView = null;
			}
		}

		public bool IsVisiblityWebView()
		{
			return m_webView != null && !m_webView.IsClosing() && m_webView.IsVisibility();
		}

		#endregion

		#region Screen sleep

		/// <summary>The screen sleeps again after the system's time.</summary>
		public void SleepTimeoutOn()
		{
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}

		/// <summary>
		/// Keeps the screen awake during a long task: with neverSleep until SleepTimeoutOn, otherwise
		/// for SLEEP_TIMEOUT_LONG seconds without a touch.
		/// </summary>
		public void SleepTimeoutOff(bool neverSleep)
		{
			Screen.sleepTimeout = neverSleep ? SleepTimeout.NeverSleep : SLEEP_TIMEOUT_LONG;
		}

		#endregion

		#region Game services

		/// <summary>Signs the player in to the game services (Google Play games).</summary>
		public void InitGameCenter()
		{
			PlayGamesPlatform.Activate();
			PlayGamesPlatform.Instance.Authenticate(OnGameCenterAuthenticate);
		}

		private void OnGameCenterAuthenticate(bool success)
		{
			Debug.Log("Game services sign-in: " + (success ? "signed in" : "not signed in"));
		}

		#endregion
	}
}
