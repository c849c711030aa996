using System;
using System.Collections.Generic;
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Core;
using LuaInterface;

namespace LandeLor.Game
{
	/// <summary>
	/// The root of a top scene: the component on the scene's root GameObject. The engine's Awake and
	/// Start run DoAwake and DoStart; then each frame the scene enters (DoUpdateEnter until it
	/// answers true), runs (DoUpdateMain) until NextScene names the next scene, and leaves
	/// (DoUpdateLeave until it answers true) before that scene is loaded. Most scenes hand their
	/// steps to a Lua script: InitializeLua loads it, UpdateLua runs its Update.
	/// </summary>
	public abstract class GameSceneBase : MainSceneBase
	{
		/// <summary>The scene that ToErrScene goes to.</summary>
		public const string ERR_SCENE_NAME = "ErrScene";

		/// <summary>The script every scene's Lua state loads first, from the Lua_common bundle.</summary>
		public const string COMMON_LUA_SCRIPT = "Lua/common.lua";

		private enum emSceneState
		{
			ENTER,
			MAIN,
			LEAVE,
			END,
		}

		/// <summary>Whether the scene fades its GUI layers in at the start and out when it leaves.</summary>
		public bool enableFade = true;

		/// <summary>The scene's Lua state; null until InitializeLua.</summary>
		protected Lua m_lua;

		private emSceneState m_state = emSceneState.ENTER;

		// The scene to load once this one has left; null while none is asked for.
		private string m_next_scene;

		// Set by ToErrScene: the scene leaves at once, without its own leave steps.
		private bool m_to_err;

		// The local scene lists made for this scene; what they popped is finalized when it ends.
		private List<LocalSceneList> m_local_scene_lists = new List<LocalSceneList>();

		#region Engine messages

		private void Awake()
		{
			Singleton<BelratorGlobal>.Instance.CurrentScene = this;
			Fps = DefaultFps;
			DoAwake();
		}

		private void Start()
		{
			DoStart();
		}

		private void Update()
		{
			if (m_next_scene != null && m_state < emSceneState.LEAVE)
			{
				m_state = emSceneState.LEAVE;
			}
			switch (m_state)
			{
			case emSceneState.ENTER:
				if (DoUpdateEnter())
				{
					m_state = emSceneState.MAIN;
				}
				break;

			case emSceneState.MAIN:
				DoUpdateMain();
				break;

			case emSceneState.LEAVE:
				if (m_to_err || DoUpdateLeave())
				{
					m_state = emSceneState.END;
					foreach (LocalSceneList list in m_local_scene_lists)
					{
						list.FinalizePopped();
					}
					ReleaseLua();
					// The scene's panels go with it; the static pieces stay (ManagerCanDestroy).
					GameManager.Instance.QguiManager.DeleteAll(false);
					if (enableFade)
					{
						SetFade(false);
					}
					Application.LoadLevel(m_next_scene);
				}
				break;
			}
		}

		private void OnGUI()
		{
			if (m_state != emSceneState.END)
			{
				DoOnGUI();
			}
		}

		/// <summary>
		/// Sent by the engine when the app goes to the background and comes back; the player's
		/// settings are written out before the system may end a paused app.
		/// </summary>
		protected void OnApplicationPause(bool pauseStatus)
		{
			if (pauseStatus)
			{
				PlayerPrefs.Save();
			}
		}

		#endregion

		#region Steps of the scene

		/// <summary>Runs on the engine's Awake, before any object's Start.</summary>
		protected virtual void DoAwake()
		{
		}

		/// <summary>Runs on the engine's Start; with enableFade the GUI layers fade in.</summary>
		protected virtual void DoStart()
		{
			if (enableFade)
			{
				SetFade(true);
			}
		}

		/// <summary>Runs each frame until it answers true; here, until the scene is ready.</summary>
		protected virtual bool DoUpdateEnter()
		{
			return IsReady();
		}

		protected virtual void DoUpdateMain()
		{
		}

		/// <summary>
		/// Runs each frame after NextScene until it answers true; here the Lua state is let go.
		/// </summary>
		protected virtual bool DoUpdateLeave()
		{
			ReleaseLua();
			return true;
		}

		protected virtual void DoOnGUI()
		{
		}

		/// <summary>
		/// Leaves for the top scene of that name (its class name) once the leave steps are done;
		/// the first name asked for stands.
		/// </summary>
		public void NextScene(string name)
		{
			if (m_next_scene != null)
			{
				return;
			}
			m_next_scene = name;
			permitBtnTouch = false;
		}

		/// <summary>
		/// Goes to the error scene on the next frame, skipping the scene's own leave steps: the
		/// global GUI has been torn down already (BelratorGlobal.ToErrScene).
		/// </summary>
		public void ToErrScene()
		{
			m_next_scene = ERR_SCENE_NAME;
			m_to_err = true;
			permitBtnTouch = false;
		}

		internal void AddLocalSceneList(LocalSceneList list)
		{
			m_local_scene_lists.Add(list);
		}

		// The fade is on every layer under the system layer, which holds the loading display and
		// the error pop-ups.
		private static void SetFade(bool fadeIn)
		{
			foreach (PostRenderManager.emGuiLayer layer in Enum.GetValues(typeof(PostRenderManager.emGuiLayer)))
			{
				if (layer >= PostRenderManager.emGuiLayer.SYSTEM)
				{
					continue;
				}
				if (fadeIn)
				{
					PostRenderManager.FadeIn(layer);
				}
				else
				{
					PostRenderManager.FadeOut(layer);
				}
			}
		}

		#endregion

		#region Pop-ups

		/// <summary>Yes (button 0) or no: the answer of the last AsyncPopup.</summary>
		protected bool m_answer;

		/// <summary>
		/// A notice in the one-button pop-up (GetPopupWindow1) or a question in the two-button one,
		/// until it has gone.
		/// </summary>
		protected System.Collections.IEnumerator AsyncPopup(clQGuiPopWin01 pop, string text)
		{
			pop.SetText(text);
			pop.In();
			while (pop.GetTouchButton() < 0)
			{
				yield return null;
			}
			m_answer = pop.GetTouchButton() == 0;
			pop.Out();
			while (pop.IsAnim())
			{
				yield return null;
			}
		}

		#endregion

		#region Lua

		/// <summary>
		/// Makes the scene's Lua state: the global "scene" is this scene, then the common script and
		/// the scene's script (by its path in the Lua bundles, e.g. "Lua/Party/Party.lua") run.
		/// </summary>
		protected void InitializeLua(string path)
		{
			ReleaseLua();
			m_lua = CreateLuaState();
			RunLuaScript(path);
		}

		/// <summary>Runs the script's Update(deltaTime), if the script has one.</summary>
		protected void UpdateLua(float deltaTime)
		{
			if (m_lua == null)
			{
				return;
			}
			LuaFunction update = m_lua.GetFunction("Update");
			if (update != null)
			{
				update.Call(deltaTime);
			}
		}

		/// <summary>
		/// A function of the common script (e.g. "MenuButtonCallback"); a scene without a script
		/// gets a state with the common script alone. Null when there is no such function.
		/// </summary>
		public LuaFunction GetCommonFunction(string name)
		{
			if (m_lua == null)
			{
				m_lua = CreateLuaState();
			}
			return m_lua.GetFunction(name);
		}

		private Lua CreateLuaState()
		{
			Lua lua = new Lua();
			lua["scene"] = this;
			RunLuaScript(lua, COMMON_LUA_SCRIPT);
			return lua;
		}

		private void RunLuaScript(string path)
		{
			RunLuaScript(m_lua, path);
		}

		private static void RunLuaScript(Lua lua, string path)
		{
			TextAsset script = Singleton<BelratorGlobal>.Instance.GetLuaScript(path);
			if (script == null)
			{
				Debug.LogError("No Lua script " + path);
				return;
			}
			lua.DoString(script.text, path);
		}

		private void ReleaseLua()
		{
			if (m_lua != null)
			{
				m_lua.Dispose();
				m_lua = null;
			}
		}

		#endregion
	}
}
