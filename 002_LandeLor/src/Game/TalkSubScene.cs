using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;
using LuaInterface;

namespace LandeLor.Game
{
	/// <summary>
	/// A talk (a story or tutorial conversation) over the screen: it runs the talk's Lua script,
	/// downloaded by DlTalkManager, on the shared talk frame, with the talk camera on unless asked
	/// otherwise. The script gets the globals "scene" (this), "talk" (the talk frame) and "camera"
	/// (the talk camera or nil); it may define Start() and Update(deltaTime), and calls
	/// scene:End() when the talk is over. The scene under a talk does not sleep.
	/// </summary>
	public class TalkSubScene : LocalSceneBase
	{
		private string m_talk_name;
		private bool m_with_camera;
		private Lua m_lua;
		private bool m_awoken;
		private bool m_end;
		private bool m_touch_priority;

		public TalkSubScene(LocalSceneList parent, string luaName) : this(parent, luaName, true)
		{
		}

		public TalkSubScene(LocalSceneList parent, string luaName, bool withCamera) : base(parent)
		{
			m_talk_name = luaName;
			m_with_camera = withCamera;
		}

		/// <summary>The talk of a tutorial step, e.g. step 9, part 0: "Tutorial_09_00".</summary>
		public static string GetTutorialTalkName(int id, int sub)
		{
			return "Tutorial_" + id.ToString("D2") + "_" + sub.ToString("D2");
		}

		/// <summary>Ends the talk; the scene leaves on its next update.</summary>
		public void End()
		{
			m_end = true;
		}

		public override void DoAwake()
		{
			SetPermitBtnTouch(false);
			InitializeCommonGui();
			Singleton<DlTalkManager>.Instance.LoadTalkData(m_talk_name);
		}

		public override void DoUpdate()
		{
			switch (SceneState)
			{
			case STATE.eState_Awake:
				if (!m_awoken)
				{
					m_awoken = true;
					DoAwake();
				}
				if (IsReady() && !Singleton<DlTalkManager>.Instance.IsLoadingAssetBundleData())
				{
					StartTalk();
					SceneState = STATE.eState_Update;
				}
				break;

			case STATE.eState_Update:
				if (!m_end && m_lua != null)
				{
					LuaFunction update = m_lua.GetFunction("Update");
					if (update != null)
					{
						update.Call(Time.deltaTime);
					}
				}
				if (m_end)
				{
					Leave();
				}
				break;
			}
		}

		public override void Release()
		{
			if (m_lua != null)
			{
				m_lua.Dispose();
				m_lua = null;
			}
			if (m_with_camera && Singleton<BelratorGlobal>.Instance.TalkCamera != null)
			{
				Singleton<BelratorGlobal>.Instance.TalkCamera.SetActive(false);
			}
			if (m_touch_priority)
			{
				m_touch_priority = false;
				GameManager.Instance.QguiManager.PopTouchPriority();
			}
		}

		/// <summary>The back key does not cut a talk short.</summary>
		public override void PushBackKey()
		{
		}

		// The talk takes the touches of the talk frame's layer while it runs. A talk whose script
		// is missing ends at once, so that what waits for it goes on.
		private void StartTalk()
		{
			string script = Singleton<DlTalkManager>.Instance.GetTalkScript(m_talk_name);
			if (script == null)
			{
				Debug.LogError("TalkSubScene: no script for the talk " + m_talk_name);
				m_end = true;
				return;
			}
			GameManager.Instance.QguiManager.PushTouchPriority(PostRenderManager.emGuiLayer.POPUP5, clQGuiManager.emGuiTouchPriority.EXCLUSIVE);
			m_touch_priority = true;
			GameObject camera = null;
			if (m_with_camera)
			{
				camera = Singleton<BelratorGlobal>.Instance.TalkCamera;
				if (camera != null)
				{
					camera.SetActive(true);
				}
			}
			SetPermitBtnTouch(true);
			m_lua = new Lua();
			m_lua["scene"] = this;
			m_lua["talk"] = Singleton<BelratorGlobal>.Instance.TalkFrame;
			m_lua["camera"] = camera;
			m_lua.DoString(script, m_talk_name);
			LuaFunction start = m_lua.GetFunction("Start");
			if (start != null)
			{
				start.Call();
			}
		}
	}
}
