using System;
using UnityEngine;
using LanbeTix;

namespace LandeLor.Game
{
	/// <summary>
	/// Links the player to a Zaltevik account through the browser. OpenURL opens the account page
	/// (its address is the message InApp/Zaltevik_URL) with what the page should do and where to
	/// send the player back: the app's scheme, REDIRECT_URI. When the page sends the player back,
	/// the device hands the scheme URL, with the answer in its query
	/// (type, code, redirect_uri), to OnOpenURL of this object, by its name.
	/// </summary>
	public class WatchZaltevikScheme : SingletonMonoBehaviour<WatchZaltevikScheme>
	{
		/// <summary>The app's scheme, which the account page sends the player back to.</summary>
		public const string REDIRECT_URI = "landelor://zaltevik";

		/// <summary>The code of an answer that carries none (the player cancelled).</summary>
		public const string NO_CODE = "-1";

		private bool m_receive;
		private string m_code = NO_CODE;
		private string m_redirect_uri = string.Empty;
		private int m_type;

		// The scene waiting for an answer (1: the title's carry-over), -1 for none.
		private int m_scene_no = -1;

		/// <summary>Whether an answer has come since the last ClearData.</summary>
		public bool IsReceive()
		{
			return m_receive;
		}

		/// <summary>The code the account page gave, for the server; "-1" when it gave none.</summary>
		public string Code
		{
			get { return m_code; }
		}

		/// <summary>The redirect URI that goes with the code to the server.</summary>
		public string RedirectUri
		{
			get { return m_redirect_uri; }
		}

		/// <summary>What the answer is about: 1 the account is linked, 2 a carry-over.</summary>
		public int Type
		{
			get { return m_type; }
		}

		public void ClearData()
		{
			m_receive = false;
			m_code = NO_CODE;
			m_redirect_uri = string.Empty;
			m_type = 0;
		}

		/// <summary>Tells which scene waits for an answer (-1: none); the page hands it back.</summary>
		public void SetSceneNo(int no)
		{
			m_scene_no = no;
		}

		/// <summary>Opens the account page for that kind of answer (1 link, 2 carry-over).</summary>
		public void OpenURL(int type)
		{
			string page = Singleton<MessageManager>.Instance.GetMessage("InApp", "Zaltevik_URL");
			if (string.IsNullOrEmpty(page))
			{
				Debug.LogError("WatchZaltevikScheme: no address of the account page");
				return;
			}
			Application.OpenURL(page
				+ (page.IndexOf('?') < 0 ? "?" : "&") + "type=" + type
				+ "&state=" + m_scene_no
				+ "&redirect_uri=" + Uri.EscapeDataString(REDIRECT_URI));
		}

		// The device sends the scheme URL the app was opened with, e.g.
		// "landelor://zaltevik?type=2&code=abc". A URL of another scheme is not an answer.
		private void OnOpenURL(string url)
		{
			if (url == null || !url.StartsWith(REDIRECT_URI, StringComparison.OrdinalIgnoreCase))
			{
				return;
			}
			m_code = NO_CODE;
			m_redirect_uri = REDIRECT_URI;
			m_type = 0;
			int query = url.IndexOf('?');
			if (query >= 0)
			{
				foreach (string pair in url.Substring(query + 1).Split('&'))
				{
					int eq = pair.IndexOf('=');
					string key = eq < 0 ? pair : pair.Substring(0, eq);
					string value = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
					switch (key)
					{
					case "type":
						int.TryParse(value, out m_type);
						break;
					case "code":
						m_code = value.Length > 0 ? value : NO_CODE;
						break;
					case "redirect_uri":
						m_redirect_uri = value;
						break;
					}
				}
			}
			m_receive = true;
		}
	}
}
