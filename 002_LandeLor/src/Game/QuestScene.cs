/*
 * Runs the quest battle scene as a Unity component that hosts the Lua script Lua/Quest/Quest.lua
 * and gives that script the GUI objects, camera, party members, enemies, effects and server
 * requests it needs. Each frame DoUpdateMain reads back-key and touch input, advances the
 * charge-magic caption timer, the SNS posting state and the load progress, then runs the Lua
 * update and finally the stack of local scenes (talks and other sub-scenes) held in m_local_scene.
 * Much of the battle state lives in Lua globals such as gStep, gPartyMembers and gEnemys, which
 * the C# side reads on demand using 1-based table indexes. GUI objects are created and loaded in
 * groups (InitializeScene, InitializeSceneResult, CreateInifiniteDungeonGUI, CreateGhostInfoGUI),
 * polled through the matching readiness methods, and deleted together in ReleaseScene. Leaving the
 * scene pops local scenes one per frame before the shared singletons are disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Reflection;
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor.Game
{
	public class QuestScene : GameSceneBase
	{
		/// <summary>
		/// Cache for Instance. It is filled on first access and cleared by Dispose, so the next
		/// access after Dispose searches the hierarchy again.
		/// </summary>
		private static QuestScene m_instance = null;

		/// <summary>
		/// The scene object is looked up by the name QuestScene only when the cache is empty or
		/// holds a destroyed component, because the UnityEngine.Object comparison treats destroyed
		/// objects as null. It returns null when no such object exists or the object has no
		/// QuestScene component.
		/// </summary>
		public static QuestScene Instance
		{
			get
			{
				if ((UnityEngine.Object)m_instance == (UnityEngine.Object)null)
				{
					GameObject gameObject = GameObject.Find("QuestScene");
					if ((bool)(UnityEngine.Object)gameObject)
					{
						m_instance = gameObject.GetComponent<QuestScene>();
					}
				}
				return m_instance;
			}
		}

		public static void Dispose()
		{
			m_instance = null;
		}

		/// <summary>
		/// Stack of local scenes, created in DoAwake. DoUpdateMain, DoOnGUI and DoUpdateLeave all
		/// act on it, and while it is non-empty the back key goes to its Current scene rather than
		/// to the quest.
		/// </summary>
		private LocalSceneList m_local_scene;

		/// <summary>
		/// The name is resolved by reflection as a type in the LandeLor.Game namespace. That type
		/// must derive from LocalSceneBase and have a public constructor taking the LocalSceneList.
		/// The new scene is pushed on top and becomes Current.
		/// </summary>
		public void CreateLocalScene(string name)
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			// The type name is matched case-sensitively because ignoreCase is false, and
			// m_local_scene is the single constructor argument.
			LocalSceneBase localSceneBase = (LocalSceneBase)assembly.CreateInstance(string.Format("LandeLor.Game.{0}", name), false, BindingFlags.CreateInstance, null, new object[] { m_local_scene }, null, null);
			m_local_scene.PushScene(localSceneBase);
		}

		public void CreateTalkSubScene(string luaname)
		{
			LocalSceneBase sc = (LocalSceneBase)new TalkSubScene(m_local_scene, luaname);
			m_local_scene.PushScene(sc);
		}

		/// <summary>
		/// Same as CreateTalkSubScene, except that TalkSubScene is built with an extra argument of
		/// false.
		/// </summary>
		public void CreateTalkSubSceneWithoutCamera(string luaname)
		{
			LocalSceneBase sc = new TalkSubScene(m_local_scene, luaname, false);
			m_local_scene.PushScene(sc);
		}

		/// <summary>Whether a talk still runs over the battle; the script waits for it to end.</summary>
		public bool IsRunTalk()
		{
			return IsRunLocalScene(m_local_scene);
		}

		/// <summary>
		/// Reads the Lua global gStep on every access, so the value always reflects the script's
		/// latest assignment. It is null while the global is unset.
		/// </summary>
		public string StepName
		{
			get
			{
				return (string)m_lua["gStep"];
			}
		}
		/// <summary>
		/// Lua numbers arrive as double, which is why Convert.ToInt32 is used. It rounds to the
		/// nearest integer, and an unset global (null) yields 0. ChainNum below works the same way.
		/// </summary>
		public int WaveIndex
		{
			get
			{
				return Convert.ToInt32(m_lua["gWaveIndex"]);
			}
		}
		public int ChainNum
		{
			get
			{
				return Convert.ToInt32(m_lua["gChainNum"]);
			}
		}
		/// <summary>
		/// The ordinal of each value indexes QuestDataManager.EnemyPositionTable in
		/// GetEnemyPositionPrefab, so this order must match that table. NONE means no slot and is
		/// never used as an index.
		/// </summary>
		private enum eEnemyPosition
		{
			S01,
			S02,
			S03,
			M01,
			M02,
			M03,
			L01,
			L02,
			L03,
			LL01,
			SML01,
			S201,
			M201,
			L201,
			S202,
			M202,
			L202,
			NONE
		}

		int m_rank;

		public int Rank
		{
			get
			{
				return m_rank;
			}
			set
			{
				m_rank = value;
			}
		}

		LuaInterface.Lua m_statusBuffLua;

		public LuaInterface.Lua StatusBuffLua
		{
			get
			{
				return m_statusBuffLua;
			}
			set
			{
				m_statusBuffLua = value;
			}
		}

		/// <summary>
		/// m_bTouched records whether a touch was present on the previous frame. m_bTouchTrigger is
		/// true only on the first frame of a touch; both are set in DoUpdateMain.
		/// </summary>
		bool m_bTouched;
		bool m_bTouchTrigger;

		/// <summary>
		/// True only on a frame where the back button edge fired while no local scene was open.
		/// </summary>
		bool m_is_back_key;

		public bool IsBackKey()
		{
			return m_is_back_key;
		}

		GameObject m_camera;

		public GameObject CameraBaseObject
		{
			get
			{
				return m_camera;
			}
		}

		/// <summary>
		/// MainCamera and TopCamera both go through m_cameraScript, so they work only after
		/// InitializeScene has found a QuestSceneCamera on the main camera object.
		/// </summary>
		public Camera MainCamera
		{
			get
			{
				return m_cameraScript.MainCamera;
			}
		}

		public Camera TopCamera
		{
			get
			{
				return m_cameraScript.TopCamera;
			}
		}


		QuestSceneCamera m_cameraScript;
		public QuestSceneCamera CameraScript
		{
			get
			{
				return m_cameraScript;
			}
		}

		bool m_bLLEnable;
		public bool LLEnable
		{ 
			get
			{
				return m_bLLEnable;
			}
			set
			{
				m_bLLEnable = value;
			}
		}

		clQGuiPartyDeck m_qgui_party_deck;
		clQGuiBtlCtgBtnMng m_qgui_ctg_btn_mng;
		clQGuiBtlQuizWind m_qgui_quiz_wind;
		clQGuiBtlQuizBtnMng m_qgui_quiz_btn_mng;
		clQGuiSel2QuizBtnMng m_qgui_quiz_2btn_mng;
		clQuizAnswerUiManager m_qgui_quiz_ui_mng;
		clQGuiBtlChain m_qgui_btl_chain;
		clQGuiBtlBg m_qgui_btl_bg;
		clQGuiBtlInfo m_qgui_btl_info;
		clQGuiBattleQuestionBase m_qgui_quiz_base;
		clQGuiBattleEnStart m_qgui_quest_start;
		clQGuiBattleEnClear m_qgui_quest_clear;
		clQGuiBattleEnNum m_qgui_quest_battle_num;
		clQGuiBattleEnRound m_qgui_quest_round_num;
		clQGuiBattleEnFinalRound m_qgui_quest_round_final;
		clQGuiBattleEnVictory m_qgui_quest_victory;
		clQGuiBattleEnGameOver m_qgui_quest_gameover;

		clQGuiPopWinContinue m_qgui_quest_continue_pop;
		clQGuiContinuePop m_qgui_quest_continue;
		clQGuiResultPop00 m_qgui_quest_result_pop00;
		clQGuiResultPop01 m_qgui_quest_result_pop01;
		clQGuiPopWinSNSBase m_qgui_quest_result_sns;
		clQGuiPopWinSNSQuizText m_qgui_quest_result_sns_text;
		clQGuiCMBelt m_qgui_cm_belt;
		clQGuiCMBeltEnemy m_qgui_cm_belt_enemy;
		clQGuiCMName m_qgui_cm_name;
		clQGuiInfiniteWaveClear m_qgui_infinite_wave_clear;
		clQGuiInfiniteCharrengeFin m_qgui_infinite_charrenge_fin;
		clQGuiInfiniteRewardResRoot m_qgui_infinite_reward;
		clQGuiInfiniteEstimateResRootGood m_qgui_infinite_good;
		clQGuiInfiniteEstimateResRootGreat m_qgui_infinite_great;
		clQGuiInfiniteEstimateResRootExcellent m_qgui_infinite_excellent;
		GhostInfoGUI m_ghostInfoGUI;
		QuestLoadPercent m_load_percent;

		TouchInfo m_touchInput;

		/// <summary>
		/// Polled until loading ends. It returns 1 once QuestDataManager is READY, -1 if it FAILED,
		/// and 0 while still loading.
		/// </summary>
		public int WaitLoading()
		{
			if (QuestDataManager.Instance.State == QuestDataManager.eState.READY)
			{
				// Brings the frame rate back down from the 300 that DoStart sets for the loading
				// phase.
				Fps = DefaultFps;
				return 1;
			}
			if (QuestDataManager.Instance.State == QuestDataManager.eState.FAILED)
			{
				return -1;
			}
			return 0;
		}

		public void InitializeScene()
		{
			// GetComponent is called on the Find result without a check, so an object named "Main
			// Camera" must exist in the scene.
			m_camera = GameObject.Find("Main Camera");
			m_cameraScript = m_camera.GetComponent<QuestSceneCamera>();
			if (m_cameraScript != null)
			{
				m_cameraScript.Switch(true, false);
			}

			InitializeCommonGui();
			// Each GUI object starts its Load here. Loading may finish later, and IsReady reports
			// when every object that is present has finished.
			m_qgui_btl_bg = new clQGuiBtlBg();
			m_qgui_btl_bg.Load();
			m_qgui_btl_info = new clQGuiBtlInfo();
			m_qgui_btl_info.Load();
			m_qgui_btl_chain = new clQGuiBtlChain();
			m_qgui_btl_chain.Load();
			m_qgui_ctg_btn_mng = new clQGuiBtlCtgBtnMng();
			m_qgui_ctg_btn_mng.Load();
			m_qgui_quiz_btn_mng = new clQGuiBtlQuizBtnMng();
			m_qgui_quiz_btn_mng.Load();
			m_qgui_quiz_2btn_mng = new clQGuiSel2QuizBtnMng();
			m_qgui_quiz_2btn_mng.Load();
			m_qgui_quiz_wind = new clQGuiBtlQuizWind();
			m_qgui_quiz_wind.Load();
			m_qgui_quiz_base = new clQGuiBattleQuestionBase();
			m_qgui_quiz_base.Load();
			m_qgui_party_deck = new clQGuiPartyDeck();
			m_qgui_party_deck.Load();
			m_qgui_quest_start = new clQGuiBattleEnStart();
			m_qgui_quest_start.Load();
			m_qgui_quest_clear = new clQGuiBattleEnClear();
			m_qgui_quest_clear.Load();
			m_qgui_quest_victory = new clQGuiBattleEnVictory();
			m_qgui_quest_victory.Load();
			m_qgui_quest_gameover = new clQGuiBattleEnGameOver();
			m_qgui_quest_gameover.Load();
			m_qgui_quest_battle_num = new clQGuiBattleEnNum();
			m_qgui_quest_battle_num.Load();
			m_qgui_quest_round_num = new clQGuiBattleEnRound();
			m_qgui_quest_round_num.Load();
			m_qgui_quest_round_final = new clQGuiBattleEnFinalRound();
			m_qgui_quest_round_final.Load();
			m_qgui_quiz_ui_mng = new clQuizAnswerUiManager();
			m_qgui_cm_belt = new clQGuiCMBelt(PostRenderManager.emGuiLayer.BACKGROUND);
			m_qgui_cm_belt.Load();
			m_qgui_cm_belt_enemy = new clQGuiCMBeltEnemy();
			m_qgui_cm_belt_enemy.Load();
			m_qgui_cm_name = new clQGuiCMName();
			m_qgui_cm_name.Load();
			m_qgui_quest_result_sns = new clQGuiPopWinSNSBase(PostRenderManager.emGuiLayer.MAIN_MENU);
			m_qgui_quest_result_sns.Load();
			m_qgui_quest_result_sns_text = new clQGuiPopWinSNSQuizText();
			m_qgui_quest_result_sns_text.Load();

			// The ghost and infinite-dungeon GUIs start out empty and are built on demand by
			// CreateGhostInfoGUI and CreateInifiniteDungeonGUI. ReleaseScene therefore checks them
			// for null before deleting.
			m_ghostInfoGUI = null;

			m_qgui_infinite_wave_clear = null;
			m_qgui_infinite_charrenge_fin = null;
			m_qgui_infinite_reward = null;

			// The Twitter client is given this scene. Both clients are polled every frame from
			// UpdateSNSState.
			m_twitter = new SNS.Twitter.clTwitterClient(this);
			m_facebook = new SNS.Facebook.clFacebookClient();
		}

		/// <summary>
		/// Result pop-ups are created separately from InitializeScene, and IsReadyResult tracks
		/// their loading. ReleaseScene deletes them without a null check, so this must have run
		/// before the scene is released.
		/// </summary>
		public void InitializeSceneResult()
		{
			m_qgui_quest_continue = new clQGuiContinuePop();
			m_qgui_quest_continue.Load();
			m_qgui_quest_continue_pop = new clQGuiPopWinContinue(PostRenderManager.emGuiLayer.POPUP1);
			m_qgui_quest_continue_pop.Load();
			m_qgui_quest_result_pop00 = new clQGuiResultPop00(PostRenderManager.emGuiLayer.POPUP1);
			m_qgui_quest_result_pop00.Load();
			m_qgui_quest_result_pop01 = new clQGuiResultPop01(PostRenderManager.emGuiLayer.POPUP1);
			m_qgui_quest_result_pop01.Load();
		}

		/// <summary>
		/// Mandatory GUI objects are deleted unconditionally, which requires both InitializeScene
		/// and InitializeSceneResult to have run first. Optional objects are null-checked, and
		/// every reference is cleared so the GC passes below can reclaim them.
		/// </summary>
		public void ReleaseScene()
		{
			m_camera = null;
			m_cameraScript = null;

			m_qgui_btl_bg.Delete();
			m_qgui_btl_bg = null;
			m_qgui_btl_info.Delete();
			m_qgui_btl_info = null;
			m_qgui_btl_chain.Delete();
			m_qgui_btl_chain = null;
			m_qgui_ctg_btn_mng.Delete();
			m_qgui_ctg_btn_mng = null;
			m_qgui_quiz_btn_mng.Delete();
			m_qgui_quiz_btn_mng = null;
			m_qgui_quiz_2btn_mng.Delete();
			m_qgui_quiz_2btn_mng = null;
			m_qgui_quiz_wind.Delete();
			m_qgui_quiz_wind = null;
			m_qgui_quiz_base.Delete();
			m_qgui_quiz_base = null;
			m_qgui_party_deck.Delete();
			m_qgui_party_deck = null;
			m_qgui_quest_start.Delete();
			m_qgui_quest_start = null;
			m_qgui_quest_clear.Delete();
			m_qgui_quest_clear = null;
			m_qgui_quest_victory.Delete();
			m_qgui_quest_victory = null;
			m_qgui_quest_gameover.Delete();
			m_qgui_quest_gameover = null;
			m_qgui_quest_battle_num.Delete();
			m_qgui_quest_battle_num = null;
			m_qgui_quest_round_num.Delete();
			m_qgui_quest_round_num = null;
			m_qgui_quest_round_final.Delete();
			m_qgui_quest_round_final = null;
			m_qgui_quiz_ui_mng.Delete();
			m_qgui_quiz_ui_mng = null;
			m_qgui_quest_continue.Delete();
			m_qgui_quest_continue = null;
			m_qgui_quest_continue_pop.Delete();
			m_qgui_quest_continue_pop = null;
			m_qgui_quest_result_pop00.Delete();
			m_qgui_quest_result_pop00 = null;
			m_qgui_quest_result_pop01.Delete();
			m_qgui_quest_result_pop01 = null;
			m_qgui_quest_result_sns.Delete();
			m_qgui_quest_result_sns = null;
			m_qgui_quest_result_sns_text.Delete();
			m_qgui_quest_result_sns_text = null;
			m_qgui_cm_belt.Delete();
			m_qgui_cm_belt = null;
			m_qgui_cm_belt_enemy.Delete();
			m_qgui_cm_belt_enemy = null;
			m_qgui_cm_name.Delete();
			m_qgui_cm_name = null;

			// These objects exist only if their Create methods were called, hence the null checks.
			if (m_ghostInfoGUI != null)
			{
				m_ghostInfoGUI.Delete();
				m_ghostInfoGUI = null;
			}
	
			if (m_qgui_infinite_wave_clear != null)
			{
				m_qgui_infinite_wave_clear.Delete();
				m_qgui_infinite_wave_clear = null;
			}

			if (m_qgui_infinite_charrenge_fin != null)
			{
				m_qgui_infinite_charrenge_fin.Delete();
				m_qgui_infinite_charrenge_fin = null;
			}

			if (m_qgui_infinite_reward != null)
			{
				m_qgui_infinite_reward.Delete();
				m_qgui_infinite_reward = null;
			}
			if (m_qgui_infinite_good != null)
			{
				m_qgui_infinite_good.Delete();
				m_qgui_infinite_good = null;
			}
			if (m_qgui_infinite_great != null)
			{
				m_qgui_infinite_great.Delete();
				m_qgui_infinite_great = null;
			}
			if (m_qgui_infinite_excellent != null)
			{
				m_qgui_infinite_excellent.Delete();
				m_qgui_infinite_excellent = null;
			}
			if (m_load_percent != null)
			{
				m_load_percent.Delete();
				m_load_percent = null;
			}

			// GC
			System.GC.Collect();
			// The first collect drops managed references to the deleted GUI so UnloadUnusedAssets
			// can find their assets unreferenced. Waiting for finalizers and collecting again
			// picks up objects finalized in between.
			Resources.UnloadUnusedAssets();
			System.GC.WaitForPendingFinalizers();
			System.GC.Collect();
		}

		/// <summary>
		/// With flag false, only a managed collection is run. With true, unused assets are also
		/// unloaded and a second collection follows the finalizers, as in ReleaseScene.
		/// </summary>
		public void GCCollect(bool flag)
		{
			System.GC.Collect();
			if (flag == true)
			{
				Resources.UnloadUnusedAssets();
				System.GC.WaitForPendingFinalizers();
				System.GC.Collect();
			}
		}

		/// <summary>
		/// permitBtnTouch is reset to true at the start of every DoUpdateMain, so any code that
		/// clears it blocks button touches only for the rest of that frame.
		/// </summary>
		public override bool PermitBtnTouch()
		{
			return permitBtnTouch;
		}

		/// <summary>
		/// The local scene list is made in Awake, so it exists before Start and before any script
		/// call to CreateLocalScene or CreateTalkSubScene.
		/// </summary>
		protected override void DoAwake()
		{
			m_local_scene = new LocalSceneList((GameSceneBase)this);
			m_local_scene.DoAwake();
		}

		protected override void DoStart()
		{
			// Cleared before base.DoStart runs, so the base start sequence sees fading as
			// disabled.
			enableFade = false;

			base.DoStart();

			// The raised frame rate lasts until WaitLoading sees READY and restores DefaultFps.
			Fps = 300;

			InitializeLua("Lua/Quest/Quest.lua");
		}

		public GameObject TargetCursorPrefab
		{
			get
			{
				return m_targetCursorPrefab;
			}
		}

		/// <summary>
		/// Assigned in the Inspector. TargetCursorPrefab exposes it read-only.
		/// </summary>
		[SerializeField]
		GameObject m_targetCursorPrefab;

		protected override void DoUpdateMain()
		{
			permitBtnTouch = true;

			// The back key goes first to the topmost local scene. Only when no local scene is open
			// does it set m_is_back_key, which IsBackKey reports for this frame and which is
			// cleared on every frame without the edge.
			if (InputManager.Instance.EdgeBackButton)
			{
				if (m_local_scene.Count > 0)
				{
					m_local_scene.Current.PushBackKey();
				}
				else
				{
					m_is_back_key = true;
				}
			}
			else
			{
				m_is_back_key = false;
			}

			// LocalScene等でタッチ情報を利用するのでここで初期化
			m_touchInput = InputManager.Instance.GetTouchInfo(0);
			if (m_touchInput != null)
			{
				// Edge detection on touch. Example: no touch, then touch, then held gives trigger
				// false, true, false, and releasing resets both flags so the next touch triggers
				// again.
				m_bTouchTrigger = (m_bTouched == false) ? true : false;
				m_bTouched = true;
			}
			else
			{
				m_bTouchTrigger = false;
				m_bTouched = false;
			}

			// Timers, SNS state and load progress are advanced before the Lua update, so the
			// script sees this frame's state; local scenes update last, after the script.
			UpdateChargeMagicText();

			UpdateSNSState();

			UpdateLoadProgress();

			UpdateLua(Time.deltaTime);

			m_local_scene.DoUpdate();
		}

		/// <summary>
		/// While local scenes remain, one is released and popped per call, and false is returned so
		/// the leave step is repeated on the next frame. Once the stack is empty, the shared
		/// singletons and this scene's cached instance are disposed, and true ends the leave.
		/// </summary>
		protected override bool DoUpdateLeave()
		{
			if (m_local_scene.Count > 0)
			{
				m_local_scene.Current.Release();
				m_local_scene.PopScene();
				return false;
			}

			BelratorGlobal.Instance.GetIconTextureManager().ReleaseStand();
			EffectManager.Dispose();
			QuestDataManager.Dispose();
			QuestSceneCamera.Dispose();
			Dispose();
			base.DoUpdateLeave();
			return true;
		}

		/// <summary>
		/// Forwards the pause state to the Lua function OnPause when the script defines it, then
		/// lets the base class handle the pause.
		/// </summary>
		void OnApplicationPause(bool pauseStatus)
		{
			if (m_lua != null)
			{
				LuaInterface.LuaFunction luaFunc = m_lua.GetFunction("OnPause");
				if (luaFunc != null)
				{
					luaFunc.Call(pauseStatus);
				}
			}
			base.OnApplicationPause(pauseStatus);
		}

		public Vector3 GetCMOffsetPos(int id)
		{
			// The -9999.9 vector is the result when the table has no entry for the id. Only id %
			// 10000 is used as the index, so 20123 and 123 read the same row.
			Vector3 ret = new Vector3(-9999.9f, -9999.9f, -9999.9f);
			int index = id % 10000;

			if (index < BelratorGlobal.Instance.MonstDispOffset.Length)
				{
					ExcelDataStructure.stMonstDispOffset cdata = BelratorGlobal.Instance.MonstDispOffset[(int)index];
					if (cdata != null)
					{
						// Table values are stored in thousandths. Example: m_cm_x of 1500 gives x
						// = 1.5.
						ret.x = (float)(cdata.m_cm_x) / 1000.0f;
						ret.y = (float)(cdata.m_cm_y) / 1000.0f;
						ret.z = (float)(cdata.m_cm_z) / 1000.0f;

					}
				}
			return ret;
		}

		public float GetCmOffsetTime(int id)
		{
			// The same lookup as GetCMOffsetPos, for the time column. Example: m_cm_time of 2500
			// gives 2.5, and an id without an entry returns -9999.9.
			float ret = -9999.9f;
			int index = id % 10000;
			if (index < BelratorGlobal.Instance.MonstDispOffset.Length)
			{
				ExcelDataStructure.stMonstDispOffset cdata = BelratorGlobal.Instance.MonstDispOffset[(int)index];
				if (cdata != null)
				{
					ret = (float)(cdata.m_cm_time) / 1000.0f;
				}
			}
			return ret;
		}

		/// <summary>
		/// Maps a rectangle given in a 1080x1920 portrait layout onto the screen, fitting the
		/// layout inside the screen and centring it. Example: a 1200x1920 screen is wider than
		/// 9:16, so frameSX = 1080, offsetX = 60 and both scales are 1, giving (x+60, y, w, h).
		/// </summary>
		public static Rect ScaledRect(float x, float y, float w, float h)
		{
			float frameSX = (float)Screen.width;
			float frameSY = (float)Screen.height;

			float offsetX = 0.0f;
			float offsetY = 0.0f;

			if ((frameSX / frameSY) >= (1080.0f / 1920.0f))
			{
				frameSX = (float)(Screen.height * 1080) / 1920.0f;
				offsetX = ((float)Screen.width - frameSX) * 0.5f;

			}
			else
			{
				// Screens narrower than 9:16 keep the full width, and the unused height is split
				// above and below the layout.
				frameSY = (float)(Screen.width * 1920) / 1080.0f;
				offsetY = ((float)Screen.height - frameSY) * 0.5f;
			}

			float scaleX = frameSX / 1080.0f;
			float scaleY = frameSY / 1920.0f;

			Rect r = new Rect((x * scaleX) + offsetX, (y * scaleY) + offsetY, w * scaleX, h * scaleY);


			return r;
		}

		/// <summary>
		/// Converts a screen position with a bottom-left origin into base-layout coordinates with a
		/// top-left origin. Any non-positive size returns Vector2.zero rather than dividing by
		/// zero.
		/// </summary>
		public static Vector2 BaseScalePos(float posX, float posY, float baseWidth, float baseHeight, float screenWidth, float screenHeight)
		{
			if (screenWidth <= 0f || screenHeight <= 0f || baseWidth <= 0f || baseHeight <= 0f)
			{
				return Vector2.zero;
			}

			Vector2 NormalizedScreenTouchedPosition = new Vector2(
				(posX / screenWidth) - 0.5f,
				(posY / screenHeight) - 0.5f
			);
			float baseRatio = baseWidth / baseHeight;
			float screenRatio = screenWidth / screenHeight;
			// On a screen wider than the base, x is stretched by screenRatio/baseRatio. Example:
			// base 1080x1920, screen 1200x1920, touch at x=1200 gives a factor of 1.111, so x =
			// 1140, which lies 60 units past the layout edge just as the side margin does.
			if (baseRatio <= screenRatio)
			{
				float estimateScreenHeight = screenRatio * baseHeight;
				float ratio = estimateScreenHeight / baseWidth;
				NormalizedScreenTouchedPosition.x *= ratio;
			}
			else
			{
				float estimateScreenWidth = baseWidth / screenRatio;
				float ratio = estimateScreenWidth / baseHeight;
				NormalizedScreenTouchedPosition.y *= ratio;
			}
			NormalizedScreenTouchedPosition.x = (NormalizedScreenTouchedPosition.x + 0.5f) * baseWidth;
			// The y axis is flipped here. A touch at screen y=0 maps to base y 1920, and one at
			// the top edge maps to 0.
			NormalizedScreenTouchedPosition.y = baseHeight - ((NormalizedScreenTouchedPosition.y + 0.5f) * baseHeight);
			return NormalizedScreenTouchedPosition;
		}

		protected override void DoOnGUI()
		{
			// Local scenes draw before the shared GUI manager.
			m_local_scene.DoOnGui();

			GameManager.Instance.QguiManager.OnGUI();
		}

		/// <summary>
		/// Notifies the Lua hook PartyMemberDead. If the script does not define it, nothing
		/// happens; the Enemy overload below does the same with EnemyDead.
		/// </summary>
		public void Dead(PartyMember partyMember)
		{
			LuaInterface.LuaFunction luaFunc = m_lua.GetFunction("PartyMemberDead");
			if (luaFunc != null)
			{
				luaFunc.Call(partyMember);
			}
		}

		public void Dead(Enemy enemy)
		{
			LuaInterface.LuaFunction luaFunc = m_lua.GetFunction("EnemyDead");
			if (luaFunc != null)
			{
				luaFunc.Call(enemy);
			}
		}

		/// <summary>
		/// Picks the spawn-position prefab from the enemy count of the wave (num), the slot within
		/// it (no) and the size. Example: num 2, no 1, size M gives M202. It returns null for zero
		/// or more than three enemies, and for LL when the wave has more than one enemy.
		/// </summary>
		private GameObject GetEnemyPositionPrefab(int num, int no, EnemyData.eEnemySize enemySize)
		{

			eEnemyPosition ePos = eEnemyPosition.NONE;

			int s_index = 0;
			// Sizes map to table columns 0 to 3. Any size not listed is treated like S.
			switch (enemySize)
			{
				case EnemyData.eEnemySize.S:
					s_index = 0;
					break;
				case EnemyData.eEnemySize.M:
					s_index = 1;
					break;
				case EnemyData.eEnemySize.L:
					s_index = 2;
					break;
				case EnemyData.eEnemySize.LL:
					s_index = 3;
					break;
				default:
					s_index = 0;
					break;
			}

			// A lone S, M or L enemy shares the SML01 position, and only a lone LL enemy gets
			// LL01.
			eEnemyPosition[] ePosTable1 = new eEnemyPosition[]
			{
				eEnemyPosition.SML01,
				eEnemyPosition.SML01,
				eEnemyPosition.SML01,
				eEnemyPosition.LL01,
			};

			eEnemyPosition[,] ePosTable2 = new eEnemyPosition[,]
			{
				{
					eEnemyPosition.S201,
					eEnemyPosition.M201,
					eEnemyPosition.L201,
					eEnemyPosition.NONE
				},
				{
					eEnemyPosition.S202,
					eEnemyPosition.M202,
					eEnemyPosition.L202,
					eEnemyPosition.NONE
				}
			};

			eEnemyPosition[,] ePosTable3 = new eEnemyPosition[,]
			{
				{
					eEnemyPosition.S01,
					eEnemyPosition.M01,
					eEnemyPosition.L01,
					eEnemyPosition.NONE
				},
				{
					eEnemyPosition.S02,
					eEnemyPosition.M02,
					eEnemyPosition.L02,
					eEnemyPosition.NONE
				},
				{
					eEnemyPosition.S03,
					eEnemyPosition.M03,
					eEnemyPosition.L03,
					eEnemyPosition.NONE
				}
			};

			switch (num)
			{
				case 0:
					ePos = eEnemyPosition.NONE;
					break;
				case 1:
					ePos = ePosTable1[s_index];
					break;
				case 2:
					// no is used directly as the row, so it must be 0 or 1 here and 0 to 2 for
					// three enemies.
					ePos = ePosTable2[no, s_index];
					break;
				case 3:
					ePos = ePosTable3[no, s_index];
					break;
				default:
					ePos = eEnemyPosition.NONE;
					break;
			}

			if (ePos != eEnemyPosition.NONE)
			{
				return QuestDataManager.Instance.EnemyPositionTable[(int)ePos];
			}
			return null;
		}

		public QuestDataManager GetQuestDataManager()
		{
			return QuestDataManager.Instance;
		}

		public EffectManager GetEffectManager()
		{
			return EffectManager.Instance;
		}

		public PartyMember CreatePartyMember(int no, CardData cardData)
		{
			PartyMember partyMember = PartyMember.Create(no, cardData);
			return partyMember;
		}

		public void DestroyPartyMember(PartyMember member)
		{
			PartyMember.DestroyFromScene(member);
		}

		public PartyMember GetPartyMember(int index)
		{
			// Lua tables are 1-based, so index 0 reads entry 1. If gPartyMembers is unset, null is
			// returned.
			object obj = m_lua["gPartyMembers"];
			if (obj != null)
			{
				LuaInterface.LuaTable list = (LuaInterface.LuaTable)obj;
				return (PartyMember)list[index + 1];
			}
			return null;
		}

		public int GetNumPartyMembers()
		{
			object obj = m_lua["gPartyMembers"];
			if (obj != null)
			{
				LuaInterface.LuaTable list = (LuaInterface.LuaTable)obj;
				// Counts every value in the Lua table. If the global is unset, the count is 0.
				return list.Values.Count;
			}
			return 0;
		}

		public Enemy CreateEnemy(int no, EnemyData data, Vector3 pos)
		{
			return Enemy.Create(no, data, pos, Quaternion.identity);
		}

		public void DestroyEnemy(Enemy enemy)
		{
			Enemy.DestroyFromScene(enemy);
		}

		public Enemy GetEnemy(int index)
		{
			// Same 1-based lookup as GetPartyMember, on the Lua global gEnemys.
			object obj = m_lua["gEnemys"];
			if (obj != null)
			{
				LuaInterface.LuaTable list = (LuaInterface.LuaTable)obj;
				return (Enemy)list[index + 1];
			}
			return null;
		}

		public int GetNumEnemys()
		{
			object obj = m_lua["gEnemys"];
			if (obj != null)
			{
				LuaInterface.LuaTable list = (LuaInterface.LuaTable)obj;
				return list.Values.Count;
			}
			return 0;
		}

		public ItemIconModel CreateItemIconModel(Vector3 pos, Quaternion rot, float scale = 1f)
		{
			ItemIconModel itemModel = ItemIconModel.Create(pos, rot, scale);
			return itemModel;
		}

		public ItemIconModel CreateItemModel(int itemType, Vector3 pos, Quaternion rot, float scale = 1f)
		{
			// Item types 1 to 3 select prefabs 0 to 2. Any other value falls back to prefab 0.
			int index = 0;
			switch (itemType)
			{
				case 1:
					index = 0;
					break;
				case 2:
					index = 1;
					break;
				case 3:
					index = 2;
					break;
			}
			GameObject itemModelPrefab = QuestDataManager.Instance.ItemModelPrefab[index];
			ItemIconModel itemModel = ItemIconModel.Create(itemModelPrefab, pos, rot, scale);
			return itemModel;
		}

		public GameObject GetEffect(string name)
		{
			GameObject effect = null;

			// Unlike CreateEffect, an unknown name returns null here instead of falling back to a
			// default effect.
			QuestDataManager.eEffectID effectId = QuestDataManager.Instance.GetEffectIdByName(name);
			if (effectId != QuestDataManager.eEffectID.UNKNOWN)
			{
				effect = QuestDataManager.Instance.EffectPrefabTable[(int)effectId];
			}
			return effect;
		}

		public EffectModel CreateEffect(string name, Vector3 pos, float scale, bool autoDestroy)
		{
			QuestDataManager.eEffectID effectId = QuestDataManager.eEffectID.APPEAR;
			effectId = QuestDataManager.Instance.GetEffectIdByName(name);
			if (effectId == QuestDataManager.eEffectID.UNKNOWN)
			{	// 指定の文字列と一致する物がなかった場合は汎用で
				effectId = QuestDataManager.eEffectID.APPEAR;
			}
			return CreateEffectByID(effectId, pos, scale, autoDestroy);
		}

		public EffectModel CreateEffectByID(QuestDataManager.eEffectID effId, Vector3 pos, float scale, bool autoDestroy)
		{
			EffectModel effectModel = EffectManager.Instance.CreateEffect(QuestDataManager.Instance.EffectPrefabTable[(int)effId], pos, Quaternion.identity, scale, autoDestroy);
			return effectModel;
		}

		/// <summary>
		/// A null effect is ignored, so callers may pass an effect that was never created.
		/// </summary>
		public void DestroyEffect(EffectModel effect)
		{
			if(effect != null)
			{
				EffectManager.Instance.DestroyEffect(effect);
			}
		}

		public clQGuiPartyDeck GetDeckUI()
		{
			return m_qgui_party_deck;
		}

		/// <summary>
		/// Replaces any ghost GUI held before. Only the latest one is deleted in ReleaseScene.
		/// </summary>
		public void CreateGhostInfoGUI(QuestData.GhostData[] ghostData)
		{
			m_ghostInfoGUI = new GhostInfoGUI(ghostData);
			m_ghostInfoGUI.Load();
		}

		public GhostInfoGUI GetGhostInfoGUI()
		{
			return m_ghostInfoGUI;
		}

		/// <summary>
		/// Builds all six infinite-dungeon GUIs at once. InfiniteDungeonIsReady and
		/// IsReadyInfiniteDungeonResult use them without null checks, so they require this call
		/// first.
		/// </summary>
		public void CreateInifiniteDungeonGUI()
		{
			m_qgui_infinite_wave_clear = new clQGuiInfiniteWaveClear();
			m_qgui_infinite_wave_clear.Load();
			m_qgui_infinite_charrenge_fin = new clQGuiInfiniteCharrengeFin();
			m_qgui_infinite_charrenge_fin.Load();
			m_qgui_infinite_reward = new clQGuiInfiniteRewardResRoot();
			m_qgui_infinite_reward.Load();
			m_qgui_infinite_good = new clQGuiInfiniteEstimateResRootGood();
			m_qgui_infinite_good.Load();
			m_qgui_infinite_great = new clQGuiInfiniteEstimateResRootGreat();
			m_qgui_infinite_great.Load();
			m_qgui_infinite_excellent = new clQGuiInfiniteEstimateResRootExcellent();
			m_qgui_infinite_excellent.Load();
		}

		public clQGuiInfiniteWaveClear GetInfiniteWaveClearGUI()
		{
			return m_qgui_infinite_wave_clear;
		}

		public clQGuiInfiniteCharrengeFin GetInfiniteCharrengeFinGUI()
		{
			return m_qgui_infinite_charrenge_fin;
		}

		public clQGuiInfiniteEstimateResRoot GetInfiniteEstimateGUI(int type)
		{
			clQGuiInfiniteEstimateResRoot ret;
			switch(type)
			{
				case 1: // great
					ret = m_qgui_infinite_great;
					break;
				case 2: // excellent
					ret = m_qgui_infinite_excellent;
					break;
				default: // good
					ret = m_qgui_infinite_good;
					break;
			}
			return ret;
		}

		public clQGuiInfiniteRewardResRoot GetInfiniteRewardGUI()
		{
			return m_qgui_infinite_reward;
		}

		public clQGuiInfiniteRewardIcon CreateInfiniteRewardIcon(int rewardId, int rewardType)
		{
			clQGuiInfiniteRewardIcon icon = new clQGuiInfiniteRewardIcon(rewardId, rewardType);
			icon.Load();
			return icon;
		}

		/// <summary>
		/// 出題ジャンルボタンUI取得
		/// </summary>
		/// <returns></returns>
		public clQGuiBtlCtgBtnMng GetGenreUI()
		{
			return m_qgui_ctg_btn_mng;
		}
		
		/// <summary>
		/// 問題文を表示するUIの取得
		/// </summary>
		/// <returns></returns>
		public clQGuiBattleQuestionBase GetQuestionBaseUI()
		{
			return m_qgui_quiz_base;
		}

		/// <summary>
		/// 問題文表示UI取得
		/// </summary>
		/// <returns></returns>
		public clQGuiBtlQuizWind GetQuestionUI()
		{
			return m_qgui_quiz_wind;
		}

		/// <summary>
		/// 回答選択ボタンUI取得
		/// </summary>
		/// <returns></returns>
		public clQGuiBtlQuizBtnMng GetAnswerUI()
		{
			return m_qgui_quiz_btn_mng;
		}

		/// <summary>
		/// 回答選択ボタン取得(２択用)
		/// </summary>
		public clQGuiSel2QuizBtnMng GetAnswer2UI()
		{
			return m_qgui_quiz_2btn_mng;
		}

		public clQGuiBtlInfo GetBtlInfoUI()
		{
			return m_qgui_btl_info;
		}

		public clQGuiBtlChain GetBtlChain()
		{
			return m_qgui_btl_chain;
		}

		public clQGuiBtlBg GetBtlBg()
		{
			return m_qgui_btl_bg;
		}

		public clQGuiBattleEnStart GetStartUI()
		{
			return m_qgui_quest_start;
		}

		public clQGuiBattleEnClear GetClearUI()
		{
			return m_qgui_quest_clear;
		}

		public clQGuiBattleEnNum GetBattleNumUI()
		{
			return m_qgui_quest_battle_num;
		}
		public clQGuiBattleEnRound GetRoundNumUI()
		{
			return m_qgui_quest_round_num;
		}

		public clQGuiBattleEnFinalRound GetFinalRoundUI()
		{
			return m_qgui_quest_round_final;
		}

		public clQGuiBattleEnVictory GetVictoryUI()
		{
			return m_qgui_quest_victory;
		}
		public clQGuiBattleEnGameOver GetGameOverUI()
		{
			return m_qgui_quest_gameover;
		}

		public clQuizAnswerUiManager GetAnswerInfoUI()
		{
			return m_qgui_quiz_ui_mng;
		}

		/// <summary>
		/// Type 0 selects the player belt, and any other value selects the enemy belt.
		/// </summary>
		public clQGuiCMBelt GetCMBeltUI(int type)
		{
			return (type == 0)? m_qgui_cm_belt : m_qgui_cm_belt_enemy;
		}

		/// <summary>
		/// Seconds left for the charge-magic caption. A value above zero means the caption is
		/// showing.
		/// </summary>
		float m_cmNameTime = 0f;

		/// <summary>
		/// ChargeMagicText表示
		/// </summary>
		public void ChargeMagicText(string text, float time)
		{
			// A non-positive time is ignored. In plays only when the caption is not already
			// showing, so a second call while it is shown just swaps the text and restarts the
			// countdown.
			if ((m_qgui_cm_name != null) && (time > 0f))
			{
				m_qgui_cm_name.SetText(text);
				if (m_cmNameTime <= 0f)
				{
					m_qgui_cm_name.In();
				}
				m_cmNameTime = time;
			}
		}

		/// <summary>
		/// ChargeMagicText表示終了
		/// </summary>
		public void ChargeMagicTextOff(float time = 0f)
		{
			// A negative time is clamped to zero, and zero hides the caption at once. A positive
			// time only replaces the countdown. Example: calling with 0.5 while 3 seconds remain
			// hides the caption 0.5 seconds later through UpdateChargeMagicText.
			if ((m_qgui_cm_name != null) && (m_cmNameTime > 0f))
			{
				if (time < 0f)
				{
					time = 0f;
				}
				if (time == 0f)
				{
					m_qgui_cm_name.Out();
				}
				m_cmNameTime = time;
			}
		}

		/// <summary>
		/// ChargeMagicText表示カウント
		/// </summary>
		private void UpdateChargeMagicText()
		{
			if ((m_qgui_cm_name != null) && (m_cmNameTime > 0f))
			{
				// Called once per frame from DoUpdateMain. Out is played on the frame the
				// countdown reaches zero, after which the timer check stops further calls.
				m_cmNameTime -= Time.deltaTime;
				if (m_cmNameTime <= 0f)
				{
					m_qgui_cm_name.Out();
				}
			}
		}

		public clQGuiPopWinContinue GetPopupWindowContinue()
		{
			return m_qgui_quest_continue_pop;
		}

		public clQGuiContinuePop GetContinueGUI()
		{
			return m_qgui_quest_continue;
		}

		public clQGuiResultPop00 GetResultPop00()
		{
			return m_qgui_quest_result_pop00;
		}

		public clQGuiResultPop01 GetResultPop01()
		{
			return m_qgui_quest_result_pop01;
		}

		public clQGuiPopWinSNSBase GetResultSnsPop()
		{
			return m_qgui_quest_result_sns;
		}
		/// <summary>
		/// Any GUI object that is null counts as ready, so objects not yet created do not block.
		/// The result pop-ups and the infinite-dungeon GUIs are checked separately.
		/// </summary>
		public override bool IsReady()
		{
			if (!base.IsReady())
			{
				return false;
			}
			if ((m_qgui_btl_bg != null) && (!m_qgui_btl_bg.IsReady()))
			{
				return false;
			}
			if ((m_qgui_btl_info != null) && (!m_qgui_btl_info.IsReady()))
			{
				return false;
			}
			if ((m_qgui_btl_chain != null) && (!m_qgui_btl_chain.IsReady()))
			{
				return false;
			}
			if ((m_qgui_ctg_btn_mng != null) && (!m_qgui_ctg_btn_mng.IsReady()))
			{
				return false;
			}
			if ((m_qgui_quiz_btn_mng != null) && (!m_qgui_quiz_btn_mng.IsReady()))
			{
				return false;
			}
			if ((m_qgui_quiz_2btn_mng != null) && (!m_qgui_quiz_2btn_mng.IsReady()))
			{
				return false;
			}
			if ((m_qgui_quiz_wind != null) && (!m_qgui_quiz_wind.IsReady()))
			{
				return false;
			}
			if ((m_qgui_quiz_base != null) && (!m_qgui_quiz_base.IsReady()))
			{
				return false;
			}
			if ((m_qgui_party_deck != null) && (!m_qgui_party_deck.IsReady()))
			{
				return false;
			}
			if ((m_qgui_quest_start != null) && (!m_qgui_quest_start.IsReady()))
			{
				return false;
			}

			if ((m_qgui_quest_clear != null) && (!m_qgui_quest_clear.IsReady()))
			{
				return false;
			}

			if ((m_qgui_quest_victory != null) && (!m_qgui_quest_victory.IsReady()))
			{
				return false;
			}

			if ((m_qgui_quest_gameover != null) && (!m_qgui_quest_gameover.IsReady()))
			{
				return false;
			}

			if ((m_qgui_quiz_ui_mng != null) && (!m_qgui_quiz_ui_mng.IsReady()))
			{
				return false;
			}

			if ((m_qgui_quest_battle_num != null) && (!m_qgui_quest_battle_num.IsReady()))
			{
				return false;
			}

			if ((m_qgui_quest_round_num != null) && (!m_qgui_quest_round_num.IsReady()))
			{
				return false;
			}

			if ((m_qgui_cm_belt != null) && (!m_qgui_cm_belt.IsReady()))
			{
				return false;
			}

			if ((m_qgui_cm_belt_enemy != null) && (!m_qgui_cm_belt_enemy.IsReady()))
			{
				return false;
			}

			if ((m_qgui_cm_name != null) && (!m_qgui_cm_name.IsReady()))
			{
				return false;
			}

			if ((m_qgui_quest_result_sns != null) && (!m_qgui_quest_result_sns.IsReady()))
			{
				return false;
			}

			if ((m_qgui_quest_result_sns_text != null) && (!m_qgui_quest_result_sns_text.IsReady()))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// The counterpart of IsReady for the pop-ups created in InitializeSceneResult.
		/// </summary>
		public bool IsReadyResult()
		{
			if ((m_qgui_quest_continue != null) && (!m_qgui_quest_continue.IsReady()))
			{
				return false;
			}

			if ((m_qgui_quest_continue_pop != null) && (!m_qgui_quest_continue_pop.IsReady()))
			{
				return false;
			}
			if ((m_qgui_quest_result_pop00 != null) && (!m_qgui_quest_result_pop00.IsReady()))
			{
				return false;
			}
			if ((m_qgui_quest_result_pop01 != null) && (!m_qgui_quest_result_pop01.IsReady()))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Checks only the wave-clear, challenge-finish and reward roots. The three estimate roots
		/// are covered by IsReadyInfiniteDungeonResult.
		/// </summary>
		public bool InfiniteDungeonIsReady()
		{
			if (!m_qgui_infinite_wave_clear.IsReady())
			{
				return false;
			}

			if (!m_qgui_infinite_charrenge_fin.IsReady())
			{
				return false;
			}

			if (!m_qgui_infinite_reward.IsReady())
			{
				return false;
			}

			return true;
		}

		public bool IsReadyInfiniteDungeonResult()
		{
			if (!m_qgui_infinite_good.IsReady())
			{
				return false;
			}

			if (!m_qgui_infinite_great.IsReady())
			{
				return false;
			}

			if (!m_qgui_infinite_excellent.IsReady())
			{
				return false;
			}
			return true;
		}

		public void InitializeSceneGui()
		{
			// Uses two objects created in InitializeScene, so it must run after that method.
			m_qgui_quest_result_sns.AddTextView(m_qgui_quest_result_sns_text);

			string subject = LanbeTix.Singleton<MessageManager>.Instance.GetMessage("T_Map_Quest", "quest_result_facebook_lbl");
			m_qgui_quest_result_sns.SetSubjectText(subject);
		}

		/// <summary>
		/// Fixed values that the script reads. The IsCorrectVisible setter discards what it is
		/// given.
		/// </summary>
		public bool IsTimeOutEnable
		{
			get
			{
				return true;
			}
		}

		public bool IsCorrectVisible
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		/// <summary>
		/// Quiz preparation, request and retrieval pass straight through to QuestDataManager.
		/// </summary>
		public int QuizReady(bool isTwoChoiseQuiz, int numQuiz)
		{
			return QuestDataManager.Instance.QuizReady(isTwoChoiseQuiz, numQuiz);
		}

		public bool QuizRequest(bool isTwoChoiseQuiz, int numQuiz)
		{
			return QuestDataManager.Instance.QuizRequest(isTwoChoiseQuiz, numQuiz);
		}

		public QuestDataManager.QuizData GetQuizData(bool isTwoChoiseQuiz)
		{
			return QuestDataManager.Instance.GetQuizData(isTwoChoiseQuiz);
		}

		public QuestDataManager.QuizData GetCurrentQuizData(int genrePanelNo)
		{
			// The Lua table gQuizData is indexed by genre panel number plus one. Unlike the party
			// and enemy getters, there is no check for an unset global.
			object obj = m_lua["gQuizData"];
			LuaInterface.LuaTable list = (LuaInterface.LuaTable)obj;
			return (QuestDataManager.QuizData)list[genrePanelNo + 1];
		}

		public int GetCurrentGenrePanelNo()
		{
			object obj = m_lua["gGenreNo"];
			// These getters read Lua globals that may hold doubles. Convert.ToInt32 rounds them,
			// and an unset global gives 0.
			int genreNo = Convert.ToInt32(obj);
			return genreNo;
		}

		public int GetCurrentQuizType()
		{
			object obj = m_lua["gQuizType"];
			int quizType = Convert.ToInt32(obj);
			return quizType;
		}

		public int GetCurrentQuizCorrectNo()
		{
			object obj = m_lua["gCorrectAnswer"];
			int correctNo = Convert.ToInt32(obj);
			return correctNo;
		}

		/// <summary>
		/// Turns a GUI position in base-screen units (top-left origin, shifted by
		/// PostRenderManager.offset) into a world point for the top-view camera, using the same
		/// fit-and-centre scaling as ScaledRect but with SystemManager.BaseScreenSize.
		/// </summary>
		Vector3 CalcChainEffectPos(float x, float y)
		{
			float screenWidth = (float)Screen.width;
			float screenHeight = (float)Screen.height;
			float baseRatio = SystemManager.BaseScreenSize.x / SystemManager.BaseScreenSize.y;
			float screenRatio = screenWidth / screenHeight;
			float cameraScale = 1.0f;
			float offsetX = 0.0f;
			float offsetY = 0.0f;
			if (screenRatio >= baseRatio)
			{
				cameraScale = screenHeight / SystemManager.BaseScreenSize.y;
				offsetX = (screenWidth - (SystemManager.BaseScreenSize.x * cameraScale)) * 0.5f;
			}
			else
			{
				cameraScale = screenWidth / SystemManager.BaseScreenSize.x;
				offsetY = (screenHeight - (SystemManager.BaseScreenSize.y * cameraScale)) * 0.5f;
			}
			// Screen y is flipped to Unity's bottom-left origin. The depth is set just past the
			// near clip plane so the effect sits in front of the top camera.
			Vector3 vec = new Vector3(((x - PostRenderManager.offset.x) * cameraScale) + offsetX, ((SystemManager.BaseScreenSize.y - (y - PostRenderManager.offset.y)) * cameraScale) + offsetY, PostRenderManager.Instance.TopViewRenderer.camera.nearClipPlane + 0.01f);
			return PostRenderManager.Instance.TopViewRenderer.camera.ScreenToWorldPoint(vec);
		}

		/// <summary>
		/// Effect ids for chains are consecutive from CHAIN_GLOW (glow, wind zone, charge), so
		/// index must stay within 0 to 2. Index 0 sits on the answer button, and higher chains
		/// sit on the chain counter.
		/// </summary>
		public EffectModel CreateChainEffect(int index)
		{
			QuestDataManager.eEffectID effectID = (QuestDataManager.eEffectID)((int)QuestDataManager.eEffectID.CHAIN_GLOW + index);
			Vector2 pos;
			if (index == 0)
			{
				pos = m_qgui_quiz_ui_mng.GetRightPos();
			}
			else
			{
				pos = m_qgui_btl_chain.GetChainEffectPos();
			}
			Vector3 v3Pos = CalcChainEffectPos(pos.x, pos.y);
			EffectModel eff_model = CreateEffectByID(effectID, v3Pos, 1, true);
			// Moves the effect onto the TouchEffect layer after creation so it renders with touch
			// effects.
			eff_model.SetLayer(LayerMask.NameToLayer("TouchEffect"));
			return eff_model;
		}

		/// <summary>
		/// Recomputes the same anchor as CreateChainEffect. Calling it each frame keeps the effect
		/// on its button or counter if that GUI moves or the screen resizes.
		/// </summary>
		public void UpdateChainEffect(EffectModel eff_model, int index)
		{
			if (eff_model == null)
			{
				return;
			}

			Vector2 pos;
			if (index == 0)
			{
				pos = m_qgui_quiz_ui_mng.GetRightPos();
			}
			else
			{
				pos = m_qgui_btl_chain.GetChainEffectPos();
			}
			Vector3 v3Pos = CalcChainEffectPos(pos.x, pos.y);
			eff_model.transform.position = v3Pos;
		}

		QuestResultRequest m_resultRequest;

		/// <summary>
		/// When isFailed is set, the shared quest result is marked failed before sending. The
		/// request is kept so ResultRequest can be polled for its outcome.
		/// </summary>
		public QuestResultRequest SendQuestResult(bool isFailed = false)
		{
			Debug.Log("===== SEND RESULT =====");
			QuestResultRequest request = new QuestResultRequest();
			if (isFailed == true)
			{
				BelratorGlobal.Instance.QuestData.Result.SetQuestStatusFailed();
			}
			request.SendQuestResult();
			m_resultRequest = request;
			return request;
		}

		public QuestResultRequest ResultRequest
		{
			get
			{
				return m_resultRequest;
			}
		}

		/// <summary>
		/// Returns null without sending anything when there is no current quest data.
		/// </summary>
		public QuestResultRequest SendArenaFail()
		{
			QuestResultRequest request = null;

			if (BelratorGlobal.Instance.QuestData != null)
			{
				Debug.Log("===== SEND ARENA RESULT (FAILED) =====");

				BelratorGlobal.Instance.QuestData.Result.SetQuestStatusFailed();
				request = new QuestResultRequest();
				request.SendArenaResult(BelratorGlobal.Instance.QuestData);
			}
			return request;
		}

		public QuestContinueRequest RequestContinue()
		{
			QuestContinueRequest request = new QuestContinueRequest();
			request.Request();
			return request;
		}

		public QuestFollowRequest RequestFollow(long userId)
		{
			QuestFollowRequest request = new QuestFollowRequest();
			request.Request(userId);
			return request;
		}

		/// <summary>
		/// Starts the quest data request and, at the same moment, saves provisional resume data
		/// with the given offsets to the profile. The returned object is the request to poll.
		/// </summary>
		public QuestData RequestQuestData(long questId, long questType, long eventType, long partyNo, long helperCharaId, long helperUserId, long helperFollowType, int battleNumOffset, int clearTurnOffset, float clearTimeOffset)
		{
			QuestData request = new QuestData();
			if (request != null)
			{
				request.Request(questId, questType, eventType, partyNo, helperCharaId, helperUserId, helperFollowType);
				QuestResumeData.SaveProvisionalDataToProfile(questId, questType, eventType, battleNumOffset, clearTurnOffset, clearTimeOffset);
			}
			return request;
		}

		public bool CheckTouchTrigger()
		{
			// True only on the first frame of a touch, as computed in DoUpdateMain.
			bool result = (m_touchInput != null && m_bTouchTrigger) ? (true) : (false);
			return result;
		}

		public Vector3 WorldPositionToScreenPosition(Vector3 worldPos)
		{
			return MainCamera.WorldToScreenPoint(worldPos);
		}

		public Ray ScreenPositionToRay(Vector3 screenPos)
		{
			return MainCamera.ScreenPointToRay(screenPos);
		}

		/// <summary>
		/// Returns the hit distance, or -1 when the enemy has no collider or the ray misses. A
		/// negative len means no distance limit.
		/// </summary>
		public float HitCheck(Enemy obj, Ray ray, float len)
		{
			float hit = -1f;
			if ((bool)obj.collider)
			{
				if (len < 0)
				{
					len = Mathf.Infinity;	
				}
				RaycastHit hitRay;
				bool ret = obj.collider.Raycast(ray, out hitRay, len);
				if (ret == true)
				{
					hit = hitRay.distance;
				}
			}
			return hit;
		}

		/// <summary>
		/// Target choice is left to the Lua function GetTargetEnemy, and its first return value is
		/// taken. The result is null when the script does not define it.
		/// </summary>
		public Enemy GetTargetEnemy(PartyMember owner)
		{
			LuaInterface.LuaFunction luaFunc = m_lua.GetFunction("GetTargetEnemy");
			if (luaFunc != null)
			{
				return (Enemy)luaFunc.Call(owner)[0];
			}
			return null;
		}

		public void UpdateAbilityAll(string arg)
		{
			LuaInterface.LuaFunction luaFunc = m_lua.GetFunction("UpdateAbilityAll");
			if (luaFunc != null)
			{
				luaFunc.Call(arg);
			}
		}

		/// <summary>
		/// Seven slots indexed 0 to 6. The setter stores the int ratio as a float.
		/// </summary>
		float[] m_panelCallTable = new float[7];

		public float GetPanelCallTable(int no)
		{
			return m_panelCallTable[no];
		}

		public void SetPanelCallTable(int no, int ratio)
		{
			m_panelCallTable[no] = ratio;
		}

		public bool IsGWC()
		{
			return BelratorGlobal.Instance.GWC == 1? true : false;
		}

		public string GetSNSPostQuizText()
		{
			string result = m_snsQuizText;
			return result;
		}

		public void SetSNSQuizText(string text)
		{
			// Nothing is set when the Code103 flag is on, when tutorial 4 is unfinished, or when
			// the built text is empty; in those cases any earlier text is kept.
			if (BelratorGlobal.Instance.Code103)
			{
				return;
			}

			if (!LanbeTix.Singleton<clSaveData>.Instance.IsEndTutorial(4))
			{
				return;
			}

			text = createSNSPostText(text);
			if (string.IsNullOrEmpty(text))
			{
				return;
			}
			m_snsQuizText = text;
			m_qgui_quest_result_sns_text.SetText(text);
		}

		/// <summary>
		/// Post limit in characters. A URL is counted as a fixed 23 characters whatever the real
		/// store URL length.
		/// </summary>
		const int SNSTEXT_POSTLENGTH_MAX = 140;
		const int SNSTEXT_URLLENGTH_MAX = 23;
		const string SNSTEXT_URLREPLACE_STR = "{%url}";
		const string SNSTEXT_QUIZREPLACE_STR = "{%quiz}";
		const string SNSTEXT_CODEREPLACE_STR = "{%code}";
		const string SNSTEXT_TEXTFOOT_STR = @"...";

		/// <summary>
		/// Fills the message template's quiz, invite-code and URL placeholders, shortening the quiz
		/// text first so the whole post fits in 140 characters.
		/// </summary>
		private string createSNSPostText(string text)
		{
			string invcode = LanbeTix.Singleton<clSaveData>.Instance.InviteCode;
			string url = LanbeTix.Singleton<MessageManager>.Instance.GetMessage("T_Map_Quest", "quest_result_facebook_storeurl_and");
			string foottxt = LanbeTix.Singleton<MessageManager>.Instance.GetMessage("T_Map_Quest", "quest_result_facebook_txt");

			// Template length minus the three placeholder markers, plus the invite code and a
			// 23-character URL, treating each marker as occurring once. Example: a 60-character
			// template and an 8-character code give 71. A quiz text of 80 makes 151, so it is cut
			// to 140 - 71 - 3 = 66 characters before the dots.
			int foottxtlen = foottxt.Length - SNSTEXT_QUIZREPLACE_STR.Length - SNSTEXT_CODEREPLACE_STR.Length - SNSTEXT_URLREPLACE_STR.Length + invcode.Length + SNSTEXT_URLLENGTH_MAX;
			if ((text.Length + foottxtlen) > SNSTEXT_POSTLENGTH_MAX)
			{
				int textmaxlen = SNSTEXT_POSTLENGTH_MAX - foottxtlen - SNSTEXT_TEXTFOOT_STR.Length;
				text = getShortQuizText(text, textmaxlen);
			}

			// The quiz text is inserted before the code and URL, so placeholder markers inside the
			// quiz text may themselves be replaced by the later steps.
			foottxt = foottxt.Replace(SNSTEXT_QUIZREPLACE_STR, text);
			foottxt = foottxt.Replace(SNSTEXT_CODEREPLACE_STR, invcode);
			foottxt = foottxt.Replace(SNSTEXT_URLREPLACE_STR, url);

			return foottxt;
		}

		/// <summary>
		/// Shortens at word boundaries and adds "...". Text that already fits is returned
		/// unchanged, without dots.
		/// </summary>
		private string getShortQuizText(string text, int maxlen)
		{
			if (text.Length <= maxlen)
			{
				return text;
			}

			string str = string.Empty;

			str = text;
			while (str.Length > maxlen)
			{
				// Drops the last space-separated word each pass. Example: "one two three" with
				// maxlen 8 becomes "one two", then "one two...".
				int ix = str.LastIndexOf(" ");
				if (ix == -1)
				{
					// When no space is left, it falls back to a hard cut of the original text at
					// maxlen.
					str = text.Remove(maxlen);
					break;
				}
				str = str.Remove(ix);
			}

			str += SNSTEXT_TEXTFOOT_STR;

			return str;
		}

		SNS.Twitter.clTwitterClient m_twitter;
		SNS.Facebook.clFacebookClient m_facebook;
		string m_snsQuizText;
		enSNSUpdatePhase m_sns_phase;

		/// <summary>
		/// If already logged in, the feed post starts at once. Otherwise login starts, and
		/// UpdateSNSState posts after it succeeds or returns to WAIT if it does not.
		/// </summary>
		public void PostFacebook()
		{
			if (m_facebook.IsLogin() == true)
			{
				startFeedFacebook();
			}
			else
			{
				m_facebook.StartLogIn();
				m_sns_phase = enSNSUpdatePhase.FB_LOGGING_IN;
			}
		}

		public void PostTwitter()
		{
			// Twitter posting uses the stored quiz text directly and does not touch m_sns_phase.
			SNS.Twitter.clTwitterClient.OpenTwitterPost(m_snsQuizText);
		}

		private void startFeedFacebook()
		{
			// A request still in progress is aborted first, so only one Facebook request runs at a
			// time.
			if (m_facebook.IsInProcess() == true)
			{
				m_facebook.Abort();
				DebugLog("Aborted");
			}

			string caption = LanbeTix.Singleton<MessageManager>.Instance.GetMessage("T_Map_Quest", "quest_result_facebook_caption");
			string url = LanbeTix.Singleton<MessageManager>.Instance.GetMessage("T_Map_Quest", "quest_result_facebook_storeurl_and");
			string linkName = LanbeTix.Singleton<MessageManager>.Instance.GetMessage("T_Map_Quest", "quest_result_facebook_linkname");
			string description = m_snsQuizText;
			string imgUrl = LanbeTix.Singleton<MessageManager>.Instance.GetMessage("T_Map_Quest", "quest_result_facebook_imgurl");

			m_facebook.StartFeed(caption, description, linkName, url, imgUrl, string.Empty, string.Empty, string.Empty);
			m_sns_phase = enSNSUpdatePhase.FB_POSTING;
		}

		/// <summary>
		/// Both clients are polled every frame before the phase is checked. A phase leaves
		/// FB_LOGGING_IN or FB_POSTING only once the Facebook client reports it is no longer in
		/// process.
		/// </summary>
		private void UpdateSNSState()
		{
			if (m_twitter != null)
			{
				m_twitter.Update();
			}

			if (m_facebook != null)
			{
				m_facebook.Update();
			}

			switch (m_sns_phase)
			{
				case enSNSUpdatePhase.WAIT:
					break;

				case enSNSUpdatePhase.FB_LOGGING_IN:
					if (m_facebook.IsInProcess() == false)
					{
						if (m_facebook.IsLogin() == true)
						{
							startFeedFacebook();
						}
						else
						{
							m_sns_phase = enSNSUpdatePhase.WAIT;
						}
					}
					break;

				case enSNSUpdatePhase.FB_POSTING:
					if (m_facebook.IsInProcess() == false)
					{
						m_sns_phase = enSNSUpdatePhase.WAIT;
					}
					break;
			}
		}

		private enum enSNSUpdatePhase
		{
			WAIT,
			FB_LOGGING_IN,
			FB_POSTING,
		}

		/// <summary>
		/// Replaces any earlier progress display. It is deleted in ReleaseScene.
		/// </summary>
		public QuestLoadPercent CreateProgress()
		{
			m_load_percent = new QuestLoadPercent();
			m_load_percent.Initialize();
			return m_load_percent;
		}

		public void UpdateLoadProgress()
		{
			if (m_load_percent != null)
			{
				// Once IsReady holds, WatchEnd is called on every later frame while the display
				// exists, followed by the regular Update.
				if (IsReady())
				{
					m_load_percent.WatchEnd();
				}
				m_load_percent.Update();
			}
		}

		/// <summary>
		/// Collects tip numbers from Tips bank labels, keeps only numbers that have both a title
		/// and a text, and returns one of them at random.
		/// </summary>
		public int GetTipsIndex()
		{
			MessageBank messageTips = GetMessageManager().GetBank("Tips");

			List<int> titles = new List<int>();
			List<int> texts = new List<int>();
			for (int i = 0; i < messageTips.count; ++i)
			{
				string label = messageTips.GetLabel(i);
				
				//TipsのIDが記載されていたら
				if (label.StartsWith("Tips_Title"))
				{
					// Removes 11 characters from title labels and 10 from text labels, one more
					// than each prefix, so a label such as Tips_Title_12 yields 12.
					titles.Add(int.Parse(label.Remove(0, 11)));
				}
				else if (label.StartsWith("Tips_Text"))
				{
					texts.Add(int.Parse(label.Remove(0, 10)));
				}
			}

			//タイトルとテキスト両方揃っているものが有効
			List<int> removeList = new List<int>();
			// Example: titles 3 and 5 with only text 3 leave title 5 unpaired, so it is removed
			// and 3 is the only candidate.
			for (int i = 0; i < titles.Count; ++i)
			{
				int title = titles[i];
				bool exist = false;
				for (int j = 0; j < texts.Count; ++j)
				{
					if (title == texts[j])
					{
						exist = true;
						break;
					}
				}
				
				//テキスト側がなかったら削除
				if (!exist)
				{
					removeList.Add(title);
				}
			}
			foreach (int removeTitle in removeList)
			{
				titles.Remove(removeTitle);
			}
			removeList.Clear();

			for (int i = 0; i < texts.Count; ++i)
			{
				int text = texts[i];
				bool exist = false;
				for (int j = 0; j < titles.Count; ++j)
				{
					if (text == titles[j])
					{
						exist = true;
						break;
					}
				}
				
				//タイトル側がなかったら削除
				if (!exist)
				{
					removeList.Add(text);
				}
			}
			foreach (int removeText in removeList)
			{
				texts.Remove(removeText);
			}

			//有効なTips番号の中からランダムに返す(タイトルとテキストで数あってるから両方どちらがきてもいい)
			int index = UnityEngine.Random.Range(0, titles.Count);
			return titles[index];
		}
	}
}
