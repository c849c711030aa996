using System;
using System.Text;
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;
using LandeLor.Net;

namespace LandeLor.Core
{
	/// <summary>
	/// The common base of the top scenes (GameSceneBase) and the local scenes (LocalSceneBase):
	/// touch permission, the shared GUI and pop-ups, texts, sounds and the tutorial talks. Input
	/// delegates hold their scene as this.
	/// </summary>
	public abstract class MainSceneBase : MonoBehaviour
	{
		/// <summary>The frame rate a scene goes back to after a phase that raised it.</summary>
		public const int DEFAULT_FPS = 30;

		/// <summary>Category under which the tutorial steps are tracked.</summary>
		private const string TUTORIAL_EVENT_CATEGORY = "tutorial";

		/// <summary>Whether the scene's buttons take touches; scenes, panels and delegates switch it.</summary>
		public bool permitBtnTouch;

		// Set by InitializeCommonGui; IsReady then waits for the shared panels.
		private bool m_use_common_gui;

		// The request that saves the tutorial progress on the server (TutorialFnish).
		private AuthTutorial m_tutorial_proto;

		public virtual bool PermitBtnTouch()
		{
			return permitBtnTouch;
		}

		/// <summary>
		/// True once what the scene loads is in; here, the shared panels when the scene asked for
		/// them with InitializeCommonGui.
		/// </summary>
		public virtual bool IsReady()
		{
			if (m_use_common_gui && !Singleton<BelratorGlobal>.Instance.IsReadyStaticLayout())
			{
				return false;
			}
			return true;
		}

		/// <summary>The frame rate the game runs at; loading phases raise it.</summary>
		public int Fps
		{
			get { return Application.targetFrameRate; }
			set { Application.targetFrameRate = value; }
		}

		public int DefaultFps
		{
			get { return DEFAULT_FPS; }
		}

		#region Shared GUI

		/// <summary>
		/// Makes the shared panels (pop-ups, caption, overlay, talk frame, background) if they are not
		/// there yet; IsReady waits for them from now on.
		/// </summary>
		public void InitializeCommonGui()
		{
			Singleton<BelratorGlobal>.Instance.CreateStaticLayout();
			m_use_common_gui = true;
		}

		/// <summary>The shared one-button pop-up; null while the shared panels are not made.</summary>
		public clQGuiPopWin01 GetPopupWindow1()
		{
			return Singleton<BelratorGlobal>.Instance.PopWin1;
		}

		/// <summary>The shared two-button pop-up; null while the shared panels are not made.</summary>
		public clQGuiPopWin02 GetPopupWindow2()
		{
			return Singleton<BelratorGlobal>.Instance.PopWin2;
		}

		/// <summary>
		/// Whether the back key may act on the scene: not while the loading display is up, nor while
		/// a shared pop-up is shown or moving (the pop-up's own buttons answer it).
		/// </summary>
		public bool BackKeyPopupProc()
		{
			if (GameManager.Instance.LoadingInfo)
			{
				return false;
			}
			clQGuiPopWin01 pop1 = GetPopupWindow1();
			if (pop1 != null && (pop1.IsOn() || pop1.IsAnim()))
			{
				return false;
			}
			clQGuiPopWin02 pop2 = GetPopupWindow2();
			if (pop2 != null && (pop2.IsOn() || pop2.IsAnim()))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Gives a layer the touch priority, by the names of the layer and the priority (e.g.
		/// "POPUP5", "EXCLUSIVE"), as scripts name them.
		/// </summary>
		public void PushTouchPriority(string layer, string priority)
		{
			PostRenderManager.emGuiLayer l = (PostRenderManager.emGuiLayer)Enum.Parse(typeof(PostRenderManager.emGuiLayer), layer);
			clQGuiManager.emGuiTouchPriority p = (clQGuiManager.emGuiTouchPriority)Enum.Parse(typeof(clQGuiManager.emGuiTouchPriority), priority);
			GameManager.Instance.QguiManager.PushTouchPriority(l, p);
		}

		public void PopTouchPriority()
		{
			GameManager.Instance.QguiManager.PopTouchPriority();
		}

		#endregion

		#region Services

		public GameManager GetGameManager()
		{
			return GameManager.Instance;
		}

		public BelratorGlobal GetGlobal()
		{
			return Singleton<BelratorGlobal>.Instance;
		}

		public clSaveData GetSaveDataInstance()
		{
			return Singleton<clSaveData>.Instance;
		}

		public MessageManager GetMessageManager()
		{
			return Singleton<MessageManager>.Instance;
		}

		public void PlayBGM(string name)
		{
			GameManager.Instance.SoundManager.PlayBGM(name);
		}

		public void StopBGM()
		{
			GameManager.Instance.SoundManager.StopBGM();
		}

		public void PlaySE(string name, bool loop)
		{
			GameManager.Instance.SoundManager.PlaySE(name, loop);
		}

		/// <summary>Reports a tutorial step (e.g. "01_agree") to the analytics service.</summary>
		public void MetapsTrackTutorialEvent(string eventName)
		{
			Metaps.Analytics.TrackEvent(TUTORIAL_EVENT_CATEGORY, eventName);
		}

		/// <summary>Logs under the scene's class name when that debug log group is on.</summary>
		public void DebugLog(string message)
		{
			LanbeTix.DebugLog.Log(GetType().Name, message);
		}

		#endregion

		#region Texts

		/// <summary>The text of that bank and key; null when either is missing.</summary>
		public string GetMessage(string bank, string key)
		{
			return Singleton<MessageManager>.Instance.GetMessage(bank, key);
		}

		/// <summary>The text with its "{%num}" places filled by the values, in order.</summary>
		public string GetMessage(string bank, string key, params object[] args)
		{
			return Singleton<TextReplace>.Instance.Num(GetMessage(bank, key), args);
		}

		public string TextReplaceNum(string text, int num)
		{
			return Singleton<TextReplace>.Instance.Num(text, num);
		}

		public string TextReplace2Nums(string text, int num1, int num2)
		{
			return Singleton<TextReplace>.Instance.Num(text, num1, num2);
		}

		public string TextReplace3Nums(string text, int num1, int num2, int num3)
		{
			return Singleton<TextReplace>.Instance.Num(text, num1, num2, num3);
		}

		public string TextReplace4Nums(string text, int num1, int num2, int num3, int num4)
		{
			return Singleton<TextReplace>.Instance.Num(text, num1, num2, num3, num4);
		}

		/// <summary>The text with its first two "{%str}" places filled, in order.</summary>
		public string TextReplace2String(string text, string str1, string str2)
		{
			TextReplace replace = Singleton<TextReplace>.Instance;
			return replace.Str(replace.Str(text, str1), str2);
		}

		/// <summary>A table's fixed-size text field: UTF-8 up to the first NUL byte.</summary>
		public string GetStringFromBytes(byte[] bytes)
		{
			if (bytes == null)
			{
				return string.Empty;
			}
			int length = Array.IndexOf(bytes, (byte)0);
			return Encoding.UTF8.GetString(bytes, 0, length < 0 ? bytes.Length : length);
		}

		#endregion

		#region Tutorial

		/// <summary>Starts the talk of a tutorial step on top of the list.</summary>
		public void CreateTalkSubScene(int id, int sub, LocalSceneList list)
		{
			list.PushScene(new TalkSubScene(list, TalkSubScene.GetTutorialTalkName(id, sub)));
		}

		/// <summary>Whether a talk still runs on top of the list.</summary>
		public bool IsRunLocalScene(LocalSceneList list)
		{
			return list != null && list.Count > 0 && list.Current is TalkSubScene;
		}

		/// <summary>
		/// Marks the tutorial done in the save data and sends the progress to the server;
		/// IsRunTutorialSaveProto is true until the server has answered.
		/// </summary>
		public void TutorialFnish(int id)
		{
			clSaveData save = Singleton<clSaveData>.Instance;
			save.SetEndTutorial(id);
			save.Export();
			m_tutorial_proto = new AuthTutorial();
			m_tutorial_proto.request_.TutorialBit = save.GetTutorial();
			m_tutorial_proto.request_.TutorialBit02 = save.GetTutorial02();
			m_tutorial_proto.Send();
		}

		public bool IsRunTutorialSaveProto()
		{
			return m_tutorial_proto != null && m_tutorial_proto.IsRun();
		}

		#endregion
	}
}
