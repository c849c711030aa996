/*
 * Runs the party menu and hosts its sub-screens (edit, train, evolve, sell, book, item) on a
 * LocalSceneList stack. DoStart loads the menu GUI, caption and background and prepares an
 * optional main-menu setup coroutine and a tutorial coroutine. DoUpdateEnter waits for readiness,
 * then either pushes a sub-scene requested through BelratorGlobal flags or shows the menu. Each
 * frame, DoUpdateMain runs the setup coroutine alone, then the tutorial, then a step machine: a
 * released button fades the menu out, pushes the chosen sub-scene, and slides the menu back in
 * once the stack is empty again. Back key input goes to the current sub-scene, or to MapScene when
 * none is open.
 */
using System;
using System.Collections;

using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Core;
using LandeLor.Game.Common;
using LandeLor.Game.Menu;
using LandeLor.Game;
using LandeLor.Net;

namespace LandeLor.Game
{
	public class PartyScene : GameSceneBase
	{
		/// <summary>
		/// Main-menu setup coroutine; while set, it is the only thing DoUpdateMain runs.
		/// </summary>
		private IEnumerator m_proc_func;
		/// <summary>
		/// Tutorial coroutine; while set, only the local scenes and this coroutine are updated.
		/// </summary>
		private IEnumerator m_tuto_func;

		private enum enSceneStep
		{
			eStep_Init = 0,
			eStep_Main,
			eStep_FadeOut,
			eStep_Leave,
			eStep_Finish,
		}

		private enSceneStep m_step;
		/// <summary>
		/// Menu content chosen in eStep_Main and used by eStep_Leave to create the sub-scene.
		/// </summary>
		private enPartyMenuContent m_next;

		//ローカルシーンリスト
		private LocalSceneList m_local_scene;

		//パーティメニューGUI
		private clQGuiPartyMenu m_PartyMenuGui;

		//キャプション
		private clQGuiMenuCaption m_caption;
		private clQGuiBackGround m_bg;



		/// <summary>
		/// Plays the enter sound effect first, then maps the content to a new sub-scene bound to
		/// m_local_scene; an unlisted value gives null.
		/// </summary>
		public LocalSceneBase CreateScene(enPartyMenuContent next)
		{
			GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER, false);

			switch (next)
			{
			case enPartyMenuContent.eContent_Edit:
				return (new PartyEditScene(m_local_scene));
			
			case enPartyMenuContent.eContent_Train:
		  		return (new PowerUpScene(m_local_scene));
		  	
		  	case enPartyMenuContent.eContent_Evolve:
		  		return (new EvolutionScene(m_local_scene));
		  	
		  	case enPartyMenuContent.eContent_Sell:
		  		return (new CharaSaleScene(m_local_scene));
		  	
		  	case enPartyMenuContent.eContent_Book:
		  		return (new CharaBookScene(m_local_scene));

		  	case enPartyMenuContent.eContent_Item:
		  		return (new ItemListScene(m_local_scene));
			default:
		  		return null;
			}
		}

		protected override void DoAwake()
		{
			InitializeLua("Lua/Party/Party.lua");

			//ローカルシーンの管理
			m_local_scene = new LocalSceneList();
			// Lets the local scene list write permitBtnTouch through SetPermitBtnTouchParam.
			m_local_scene.SetReturnPermitBtnTouch = SetPermitBtnTouchParam;
			m_local_scene.DoAwake();

		}

		public override bool PermitBtnTouch()
		{
			return permitBtnTouch;
		}

		private void SetPermitBtnTouchParam(bool flag)
		{
			permitBtnTouch = flag;
		}

		protected override void DoStart()
		{
			//初期化
			base.DoStart();

			// The setup coroutine is created only when CreateMainMenu returns true.
			if (Singleton<BelratorGlobal>.Instance.CreateMainMenu())
			{
				m_proc_func = LoadMainMenuInSubScene();
			}

			//GUI用生成
			m_PartyMenuGui = new clQGuiPartyMenu();
			m_PartyMenuGui.Load();

			//キャプション用生成
			m_caption = new clQGuiMenuCaption(PostRenderManager.emGuiLayer.POPUP4);
			m_caption.SetDelegate(new CaptionDelegate(this));
			m_caption.Load();

			m_bg = Singleton<BelratorGlobal>.Instance.BackGround;

			//チュートリアル用コルーチン初期化
			CreateTutorialParam();

			// ローディング開始
			GetGameManager().LoadingInfo = true;
		}

		/// <summary>
		/// Besides checking readiness, every poll also brings the background in.
		/// </summary>
		public override bool IsReady()
		{
			//オブジェクト生成が完了したかチェック
			bool is_ready = base.IsReady();
			is_ready &= m_PartyMenuGui.IsReady();
			is_ready &= m_caption.IsReady();
			m_bg.In();
			return is_ready;
		}

		protected override bool DoUpdateEnter()
		{
			if (IsReady())
			{
				//キャプション設定
				m_caption.ChangeText(GetMessage("T_Party", "party_org_biglbl"));

				Singleton<BelratorGlobal>.Instance.SetMainMenuEnableTouchCheck( true );

				GetGameManager().LoadingInfo = false;

				// Each jump flag is cleared once used. eStep_Finish makes the menu slide in after
				// the pushed sub-scene is popped. Map ids 2 to 4 pick BGM_MENU2 to BGM_MENU4, and
				// any other id plays BGM_MENU.
				if (BelratorGlobal.Instance.ToPowerUp)
				{
					BelratorGlobal.Instance.ToPowerUp = false;

					m_local_scene.PushScene(new PowerUpScene(m_local_scene));

					switch (Singleton<BelratorGlobal>.Instance.m_current_map_id) {
					case 2: PlayBGM("BGM_MENU2"); break;
					case 3: PlayBGM("BGM_MENU3"); break;
					case 4: PlayBGM("BGM_MENU4"); break;
					default: PlayBGM("BGM_MENU"); break;
					}
					m_step = enSceneStep.eStep_Finish;
					Singleton<BelratorGlobal>.Instance.MainMenu.In();
				}
				else if (BelratorGlobal.Instance.ToEvolution)
				{
					BelratorGlobal.Instance.ToEvolution = false;

					m_local_scene.PushScene(new EvolutionScene(m_local_scene));
					m_step = enSceneStep.eStep_Finish;
					Singleton<BelratorGlobal>.Instance.MainMenu.In();
				}
				else if (BelratorGlobal.Instance.ToSell)
				{
					BelratorGlobal.Instance.ToSell = false;

					m_local_scene.PushScene(new CharaSaleScene(m_local_scene));
					m_step = enSceneStep.eStep_Finish;
					Singleton<BelratorGlobal>.Instance.MainMenu.In();
				}
				else
				{
					//GUI Start
					m_PartyMenuGui.In();
					m_caption.In();
				}

				// Returns false until IsReady holds, so this enter step repeats every frame.
				return base.DoUpdateEnter();
			}

			return false;
		}

		protected override void DoUpdateMain()
		{

			if (m_proc_func != null)
			{
				if (!m_proc_func.MoveNext())
				{
					m_proc_func = null;
				}
				// The early return skips Lua, local scene updates and back key handling for this
				// frame.
				return;
			}


			if (m_tuto_func != null)
			{
				//チュートリアルプロセス
				m_local_scene.DoUpdate();
				
				if(!m_tuto_func.MoveNext())
				{
					m_tuto_func = null;
				}
				return;
			}

			//パーティメニュー制御
			if (m_local_scene.Count == 0)
			{
				permitBtnTouch = true;
				switch (m_step) {
				case enSceneStep.eStep_Init:
					m_step = enSceneStep.eStep_Main;
					break;

				case enSceneStep.eStep_Main: {
					//handle button input events
					for (int i = 0; i < 6; i++) {
						enPartyMenuContent key = (enPartyMenuContent)i;
						if (m_PartyMenuGui.GetButton(key).GetOffEdge()) {
							m_next = key;
							m_step = enSceneStep.eStep_FadeOut;
						}
					}
				}
					break;

				case enSceneStep.eStep_FadeOut:
					m_PartyMenuGui.Out();
					m_caption.Out();
					m_step = enSceneStep.eStep_Leave;
					break;

				case enSceneStep.eStep_Leave:
					//フェードアウト完了待ち
					if (!m_PartyMenuGui.IsAnim())
					{
						//コンテンツシーン作成
						m_local_scene.PushScene(CreateScene(m_next));
						m_step = enSceneStep.eStep_Finish;
					}
					break;

				case enSceneStep.eStep_Finish:
					//ローカルシーンからのフィードバック
					//パーティメニューインアニメ
					m_PartyMenuGui.In();
					m_caption.In();
					
					// Back to eStep_Init, which moves to eStep_Main on the next frame.
					m_step = enSceneStep.eStep_Init;
					break;
				}
			}
			if (m_local_scene.Count > 0)
			{
				// Matched by type name; only the two effect scenes hide the background, and any
				// other state shows it.
				string class_name = m_local_scene.Current.GetType().Name;
				if( class_name.Equals("PowerUpEffectScene") || class_name.Equals("EvolutionEffectScene") )
				{
					//取得 背景  背景OFF かつ モンスター3D
					m_bg.Off();

				}else{
					//背景ON かつ モンスター3D
					m_bg.In();
				}


			}else{
				//背景ON かつ モンスター3D
				m_bg.In();
			}

			UpdateLua(UnityEngine.Time.deltaTime);

			m_local_scene.DoUpdate();

			// Back Button
			if(	Singleton<InputManager>.Instance.EdgeBackButton &&
				!SingletonMonoBehaviour<NetGameSession>.Instance.IsRun	&&
				permitBtnTouch	&&
				BackKeyPopupProc() ){

				if(m_local_scene.Count > 0)
				{
					m_local_scene.Current.PushBackKey();
				}else{
					Singleton<BelratorGlobal>.Instance.SetMainMenuEnableTouchCheck( false );
					NextScene("MapScene");
				}
			}

		}

		protected override bool DoUpdateLeave()
		{
			// Asks the current sub-scene to leave and returns false, so this method runs again
			// next frame until the stack is empty; only then is the menu torn down.
			if (m_local_scene.Count > 0)
			{
				m_local_scene.Current.Leave();
				return false;
			}
			permitBtnTouch = false;

			m_bg.Off();

			//GUI用破棄
			m_PartyMenuGui.Delete();
			//キャプション用破棄
			m_caption.Delete();
			if (GetPopupWindow1() != null)
			{
				GetPopupWindow1().Out();
			}
			if (GetPopupWindow2() != null)
			{
				GetPopupWindow2().Out();
			}

			base.DoUpdateLeave();

			return true;
		}

		protected override void DoOnGUI()
		{
			//ローカルシーンリストGUI描画処理
			m_local_scene.DoOnGui();

			//qGUIトランジションOnGUI
			GameManager.Instance.QguiManager.OnGUI();
		}

		public class CaptionDelegate : InputDelegate
		{
			public CaptionDelegate(MainSceneBase parent) : base(parent) { }
			/// <summary>
			/// When the caption animation ends, main-menu touch checks are turned off and the scene
			/// moves to MapScene.
			/// </summary>
			public override bool AnimeEndFunc(params object[] param)
			{
				PartyScene parent = (PartyScene)ParentScene;
				Singleton<BelratorGlobal>.Instance.SetMainMenuEnableTouchCheck(false);
				// 次のシーン(キャンセル）へ
				parent.NextScene("MapScene");

				return false;
			}
		}

		// qMenuのset up
		private IEnumerator LoadMainMenuInSubScene()
		{
			clQGuiMainMenu main = Singleton<BelratorGlobal>.Instance.MainMenu;
			clPlayerInfo player = Singleton<BelratorGlobal>.Instance.PlayerInfo;
			
			// Waits frame by frame until the main menu has loaded before setting its gauges.
			while( !main.IsReady() )
			{
				yield return null;
			}

			int ExpPar = 50;
			// Integer percentage of MP, truncated; for example 37 of 120 gives 3700 / 120 = 30.
			int MgPar = player.MpNow*100/player.MpMax;
			main.In();
			main.SetExpGauge(ExpPar,60);
			main.SetMagicGauge(MgPar,60);
			main.ChangeLevel(player.Level);
			main.ChangeGemNum(player.Jems);
			main.ChangeCoinNum(player.Coin);
			main.ChangeRecoverTime(10,35);
			main.ChangeMagicPoint(100,400);

		}
		// パーティーメニューのチュートリアル
		private IEnumerator AsyncTutorial(int id ,int sub,bool last)
		{
			// チュートリアル終了済みの場合
			if( GetSaveDataInstance().IsEndTutorial(id) )
			{
				yield break;
			}
			// チュートリアル開始
			CreateTalkSubScene(id,sub,m_local_scene);

			while( IsRunLocalScene(m_local_scene) )
			{
				//LS終了まで待つ
				yield return null;
			}
			
			// Touch stays cut off while the completion is being saved and is turned back on
			// afterward.
			InputManager.Instance.TouchCutOff = true;
			if(last) {
				TutorialFnish(id);
				while( IsRunTutorialSaveProto() )
				{
					// チュートリアル状態通信待ち
					yield return null;
				}
			}
			InputManager.Instance.TouchCutOff = false;

			// ジエジエ自動でパーティ編集
			if(id == 9){
				m_PartyMenuGui.GetButton(enPartyMenuContent.eContent_Edit).Trigger();
			}
		}
	
		public void CreateLocalScene(string name)
		{
			// PartySceneから、LocalSceneBase派生クラスのインスタンスを生成
			System.Reflection.Assembly assembly =
			System.Reflection.Assembly.GetExecutingAssembly();
			// Type name is prefixed with "LandeLor.Game."; the constructor gets m_local_scene as its
			// only argument. A name that is not found gives a null instance.
			LocalSceneBase instance =
			(LocalSceneBase)assembly.CreateInstance(
			string.Format("LandeLor.Game." + name), false,
			System.Reflection.BindingFlags.CreateInstance,
			null, new Object[]{ m_local_scene }, null, null);
			
			m_local_scene.PushScene(instance);
		}

		/// <summary>
		/// No tutorial runs when the scene opens straight into PowerUp. If tutorial 10 is finished,
		/// tutorial 15 runs; otherwise tutorial 9 runs. Both are passed last = true.
		/// </summary>
		private void CreateTutorialParam()
		{
			if (BelratorGlobal.Instance.ToPowerUp)
			{
				return;
			}
			if(GetSaveDataInstance().IsEndTutorial(10))
			{
				//通常チュートリアル
				m_tuto_func = AsyncTutorial(15,0,true);
			}
			else
			{
				//パーティーチュートリアル
				m_tuto_func = AsyncTutorial(9,0,true);
			}
			
		}
	}
}
