using System;
using System.Collections;
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Core;

namespace LandeLor.Game
{
	/// <summary>
	/// The support menu, opened from the title: a note on contacting support and five buttons. The
	/// first four open the support page of their topic in the browser, with the player's id for
	/// the answer; the last deletes the downloaded game data (the data cache) once the player
	/// confirms. The caption's back button, or the back key, goes back to the title.
	/// </summary>
	public class SupportScene : LocalSceneBase
	{
		private const string BANK = "T_Support";

		/// <summary>The topics of the buttons 0..3, as their texts and pages are keyed.</summary>
		private static readonly string[] s_topics = { "accounting", "handingover", "etccontact", "opinionrequest" };

		/// <summary>The button that clears the data cache.</summary>
		private const int BTN_CASH_CLEAR = 4;

		private clQGuiSupport m_gui;
		private clQGuiMenuCaption2 m_caption;
		private IEnumerator m_async_func;

		public SupportScene(LocalSceneList parent) : base(parent)
		{
			IsAbleBack = true;
		}

		public override void DoAwake()
		{
			// The shared pop-ups ask before the cache is cleared.
			InitializeCommonGui();
			m_gui = new clQGuiSupport();
			m_gui.Load();
			// On the title's layer, which holds the touch while the menu is open.
			m_caption = new clQGuiMenuCaption2(PostRenderManager.emGuiLayer.DEFAULT);
			m_caption.Load();
			m_gui.SetDelegate(new MenuButtonDelegate(this));
			m_caption.SetDelegate(new CaptionButtonDelegate(this));
			m_async_func = AsyncInit();
		}

		public override bool IsReady()
		{
			return base.IsReady() && m_gui.IsReady() && m_gui.IsLoaded() && m_caption.IsReady();
		}

		public override void DoUpdate()
		{
			switch (SceneState)
			{
			case STATE.eState_Awake:
				if (m_async_func == null)
				{
					DoAwake();
				}
				else if (!m_async_func.MoveNext())
				{
					m_async_func = null;
					SceneState = STATE.eState_Update;
				}
				break;

			case STATE.eState_Update:
				if (m_async_func != null && !m_async_func.MoveNext())
				{
					m_async_func = null;
				}
				break;
			}
		}

		/// <summary>Not while the cache clear asks or answers.</summary>
		public override void PushBackKey()
		{
			if (m_async_func == null)
			{
				base.PushBackKey();
			}
		}

		public override void Release()
		{
			m_gui.Out();
			m_caption.Out();
		}

		public override void DoFinalize()
		{
			m_gui.Delete();
			m_caption.Delete();
		}

		private IEnumerator AsyncInit()
		{
			SetPermitBtnTouch(false);
			while (!IsReady())
			{
				yield return null;
			}
			m_caption.ChangeText(BANK, "support_menu_lbl_biglbl");
			// The text and the buttons go into the list, and come in with it once placed.
			m_gui.Setting();
			while (!m_gui.IsReady())
			{
				yield return null;
			}
			m_gui.In();
			m_caption.In();
			SetPermitBtnTouch(true);
		}

		// The topic's page in the browser, with the player's id.
		private void OpenSupportPage(int index)
		{
			string url = GetMessage(BANK, "support_url_" + s_topics[index]);
			if (string.IsNullOrEmpty(url))
			{
				Debug.LogError("SupportScene: no page for " + s_topics[index]);
				return;
			}
			Application.OpenURL(url + (url.IndexOf('?') < 0 ? "?" : "&") + "id=" + Uri.EscapeDataString(GetSaveDataInstance().InviteCode));
		}

		// Asks, and on yes deletes the data cache and says so.
		private IEnumerator AsyncCacheClear()
		{
			SetPermitBtnTouch(false);
			clQGuiPopWin02 confirm = GetPopupWindow2();
			confirm.SetText(BANK, "support_cashclear_confirm");
			confirm.In();
			while (confirm.GetTouchButton() < 0)
			{
				yield return null;
			}
			bool yes = confirm.GetTouchButton() == 0;
			confirm.Out();
			while (confirm.IsAnim())
			{
				yield return null;
			}
			if (yes)
			{
				SingletonMonoBehaviour<DataCacheControler>.Instance.ClearCache();
				clQGuiPopWin01 done = GetPopupWindow1();
				done.SetText(BANK, "support_cashclear_done");
				done.In();
				while (done.GetTouchButton() < 0)
				{
					yield return null;
				}
				done.Out();
				while (done.IsAnim())
				{
					yield return null;
				}
			}
			SetPermitBtnTouch(true);
		}

		private class MenuButtonDelegate : InputDelegate
		{
			public MenuButtonDelegate(MainSceneBase parent) : base(parent)
			{
			}

			/// <summary>A support button's press is over: param[0] is its index.</summary>
			public override bool AnimeEndFunc(params object[] param)
			{
				SupportScene scene = (SupportScene)ParentScene;
				int index = int.Parse(param[0].ToString());
				if (index == BTN_CASH_CLEAR)
				{
					scene.m_async_func = scene.AsyncCacheClear();
				}
				else if (index >= 0 && index < s_topics.Length)
				{
					scene.OpenSupportPage(index);
				}
				return false;
			}
		}

		private class CaptionButtonDelegate : InputDelegate
		{
			public CaptionButtonDelegate(MainSceneBase parent) : base(parent)
			{
			}

			public override bool AnimeEndFunc(params object[] param)
			{
				((LocalSceneBase)ParentScene).Leave();
				return false;
			}
		}
	}
}
