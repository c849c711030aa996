/*
 * Runs the title sequence as a phase machine: each update, DoUpdateMain handles the step named by
 * phase_ and sets the next one. The sequence runs the Lvl check, then an account start or login
 * request, an optional app update prompt, cache setup and data download, then the agreement,
 * Zaltevik scheme and title menu steps. It ends with name registration and loading "MapScene".
 * Only one request is in flight at a time; it is held in req_, and wait phases poll it with IsRun.
 * GUI objects are loaded first and then polled with IsReady and IsAnim before In or Out.
 * UpdateLvlWaitMessage runs a second small step machine at the top of every update, and sub-scenes
 * pushed by CreateLocalScene are updated after the phase switch.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;
using LandeLor.Game.Menu;

using LandeLor.Core;
using LandeLor.Game;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Net;


namespace LandeLor.Game
{
	/// <summary>
	/// Title scene whose DoUpdateMain steps through emPhase until NextScene("MapScene") is called.
	/// </summary>
	public class TitleScene2 : GameSceneBase
	{
		/// <summary>
		/// Steps of the title sequence, numbered from LOGO = 0 in declaration order; DoUpdateMain's
		/// switch acts on the values it has a case for.
		/// </summary>
		enum emPhase
		{
			LOGO = 0,
			MOVE_PLAY,
			SELECT,
			C_STATE_CHECK_LVL,
			C_STATE_CHECK_LVL_GPDS,
			C_STATE_CHECK_LVL_GPDS_PUSH_TOKEN,
			C_STATE_CHECK_LVL_NO_GPDS,
			C_STATE_CHECK_LVL_NO_ACC,
			C_STATE_CHECK_LVL_NO_ACC_WAIT,
			C_STATE_CHECK_LVL_NETWORK_ERROR,
			C_STATE_CHECK_LVL_APP_ERROR,
			C_STATE_CHECK,
			F_CELLULAR_TAKE_OVER_TOP,
			F_CELLULAR_TAKE_OVER_LOAD,
			F_CELLULAR_TAKE_OVER_WAIT,
			F_CELLULAR_TAKE_OVER_WAIT_2,
			C_CHECK_FIRST_BOOT_END,
			F_START_COM_SEND,
			F_START_COM_WAIT,
			S_LOGIN_COM_SEND,
			S_LOGIN_COM_WAIT,
			C_CONFIRM_APP_VERUP_TOP,
			C_CONFIRM_APP_VERUP_LOAD,
			C_CONFIRM_APP_VERUP_LOAD_2,
			C_CONFIRM_APP_VERUP_WAIT,
			C_CONFIRM_APP_VERUP_OUT,
			FCP_CACHE_SETUP_TOP,
			FCP_CACHE_SETUP_WAIT,
			FCP_CACHE_SETUP_ERROR,
			FCP_CACHE_SETUP_ERROR_WAIT,
			FCP_DATA_DOWN_LOAD_START,
			FCP_DATA_DOWN_LOAD_WAIT,
			FCP_DATA_DOWN_LOAD_WAIT_2,
			FCP_DATA_DOWN_LOAD_WAIT_3,
			FCP_DATA_DOWN_LOAD_WAIT_4,
			FC_KIYAKU_TOP,
			FC_KIYAKU_WAIT,
			FC_KIYAKU_DETAIL_TOP,
			FC_KIYAKU_DETAIL_WAIT,
			FC_AGREEMENT_COM_SEND,
			FC_AGREEMENT_COM_WAIT,
			ZALTEVIK_SCHEME_CHECK,
			ZALTEVIK_ENTRY_WAIT,
			FCP_TITLE_ACTIVE_TOP,
			FCP_TITLE_ACTIVE_WAIT,
			FCP_TITLE_ACTIVE_OUT,
			FCP_TITLE_SUPPORT,
			FCP_TITLE_MESSAGE,
			FCP_TITLE_OPTION_DOWN_LOAD,
			F_ZALTEVIK_TAKE_OVER_TOP,
			F_ZALTEVIK_TAKE_OVER_WAIT,
			F_ZALTEVIK_SCHEME_WAIT,
			F_ZALTEVIK_SERVER_WAIT,
			F_USER_REGIST_START,
			F_USER_REGIST_NOTICE,
			F_USER_REGIST_INPUT,
			F_USER_REGIST_INPUT_WAIT,
			F_USER_REGIST_COM_SEND,
			F_USER_REGIST_COM_WAIT,
			S_REMAKE_SAVE_DATA,
			F_INIT_GAME_CENTER,
			F_INIT_TAPJOY,
			F_TO_NEXT_SCENE,
		}

		/// <summary>
		/// Stack of sub-scenes such as "MessageBoxScene" or "RemakeRecodeScene". Phases that push
		/// one wait until Count drops back to 0, which means the sub-scene has finished.
		/// </summary>
		LocalSceneList m_local_scene;

		/// <summary>
		/// Candidate user name: emptied in DoStart, seeded with a random default, normalized on
		/// every F_USER_REGIST_INPUT update, and cleared when the server rejects it.
		/// </summary>
		string inputtedName;

		/// <summary>
		/// The pending network request that the current wait phase polls with IsRun and
		/// GetResponseCode; the typed fields below keep the same object so its response_ can be
		/// read.
		/// </summary>
		NetBase			req_ = null;

		/// <summary>
		/// True while save data says the first boot has not ended. It is recomputed in LOGO and
		/// after a cellular takeover, and cleared after a successful Zaltevik migration. It decides
		/// whether the agreement is forced and which path follows the title screen.
		/// </summary>
		bool			first_boot_ = false;

		/// <summary>
		/// Set when the player picks a new game on the cellular takeover screen; passed to
		/// CreateAuthStart.
		/// </summary>
		bool			m_reset_marathon_user = false;

		/// <summary>
		/// Agreement version reported by the start or login response; compared with and saved into
		/// clSaveData.AgreementVersion as a short.
		/// </summary>
		int					  m_agree_ver = 0;

		/// <summary>
		/// Set after a Zaltevik migration so that the following login goes straight back to the
		/// title screen, because cache setup and the GUIs were already done in this scene.
		/// </summary>
		bool			m_zaltevik_takeover = false;
		/// <summary>
		/// Non-zero when the server reports a newer app version; shown divided by 100, so 123
		/// appears as "1.23".
		/// </summary>
		int						m_new_ver = 0;

		UnityEngine.TouchScreenKeyboard keyboard;

		/// <summary>
		/// GUI objects created on demand; each one is loaded and then polled with IsReady before In
		/// is called.
		/// </summary>
		clQGuiDataDownload             m_qgui_downloading         = null;
		clQGuiInAppTakeover            m_qgui_in_takeover         = null;
		clQGuiInAppPopWin01            m_qgui_in_popwin01         = null;
		clQGuiInAppPopWin02            m_qgui_in_popwin02         = null;
		clQGuiTakeover                 m_qgui_takeover            = null;
		clQGuiTitle                    m_qgui_title               = null;
		clQGuiUserNameRegister         m_qgui_name_regist         = null;
		clQGuiUserPolicyAgreement      m_qgui_policy_agree        = null;
		clQGuiUserPolicy               m_qgui_policy_text         = null;
		clQGuiTextPart                 m_qgui_text_part           = null;
		clQGuiBackGroundOverlay        m_qgui_overlay             = null;

		/// <summary>
		/// Cache setup coroutine, advanced one MoveNext per update in FCP_CACHE_SETUP_WAIT instead
		/// of through a coroutine runner.
		/// </summary>
		IEnumerator					   m_internal_func = null;

		emPhase phase_ = emPhase.LOGO;
		/// <summary>
		/// Phase to enter once the cellular takeover GUI has finished its out animation.
		/// </summary>
		emPhase next_phase_ = emPhase.LOGO;

		AuthStart AuthStart = null;
		AuthLogin AuthLogin = null;
		AuthAgreement Agreement = null;
		AuthRegist AuthRegist = null;
		AuthMigration m_auth_migration;

		/// <summary>
		/// Retries left for the LvlReason values that C_STATE_CHECK retries; reset to 3 in LOGO and
		/// after the network error pop-up.
		/// </summary>
		int lvlRetryCount = 3;

		/// <summary>
		/// Wait message shown while the Lvl result is slow, stepped IDLE -&gt; LOAD -&gt; IN -&gt;
		/// ON -&gt; OUT -&gt; IDLE by UpdateLvlWaitMessage.
		/// </summary>
		clQGuiInAppPopWinMessage m_qgui_in_popwinmsg = null;
		const int LVL_WAIT_MESSAGE_STEP_IDLE 	= 0;
		const int LVL_WAIT_MESSAGE_STEP_LOAD 	= 1;
		const int LVL_WAIT_MESSAGE_STEP_IN	 	= 2;
		const int LVL_WAIT_MESSAGE_STEP_ON 	 	= 3;
		const int LVL_WAIT_MESSAGE_STEP_OUT	 	= 4;
		int lvlWaitMessageStep = LVL_WAIT_MESSAGE_STEP_IDLE;

		/// <summary>
		/// Started by StartLvlWaitMessage; in IDLE, once IsElapsed(10) holds, the wait message is
		/// brought in. Setting it to null keeps the message from appearing.
		/// </summary>
		ElapsedTimer m_timer = null;
		
		/// <summary>
		/// True when a saved AuthId exists, so C_STATE_CHECK can skip the takeover and new-account
		/// paths.
		/// </summary>
		bool CheckUIID()
		{
			if( Singleton<clSaveData>.Instance.AuthId != string.Empty )
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		/// <summary>
		/// Mirrors clSaveData.IsEndFirstBoot. It gates creation and readiness checks of the
		/// takeover and name GUIs, so both places must agree.
		/// </summary>
		bool CheckFirstBootEnd()
		{
			if( Singleton<clSaveData>.Instance.IsEndFirstBoot() )
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// permitBtnTouch is set to true at the start of every DoUpdateMain.
		/// </summary>
		public override bool PermitBtnTouch()
		{
			return permitBtnTouch;
		}

		/// <summary>
		/// Clears any touch priority left on the stack by the previous scene, because this scene
		/// pushes and pops its own EXCLUSIVE entries.
		/// </summary>
		protected override void DoAwake()
		{
			GameManager.Instance.QguiManager.ClearTouchPriority();	

			m_local_scene = new LocalSceneList();
			m_local_scene.DoAwake();

			BelratorGlobal.BlakeLength = 16;				
		}
		
		/// <summary>
		/// Resets the name and starts the phase machine at LOGO with the letter box hidden.
		/// </summary>
		protected override void DoStart()
		{
			base.DoStart();
			PostRenderManager.Instance.SetLetterBoxDisplay( false );
			inputtedName = string.Empty;
			phase_ = emPhase.LOGO;
		}
		
		/// <summary>
		/// One update of the phase machine; most phases either wait on a GUI or request and return,
		/// or set phase_ and break, so each step advances by at most one phase per update.
		/// </summary>
		protected override void DoUpdateMain()
		{
			permitBtnTouch = true;

			// Runs before the switch so that C_STATE_CHECK sees the wait message's current step
			// through IsLvlWaitMessageAnim.
			UpdateLvlWaitMessage();
			switch( phase_ )
			{
				//ロゴ
				case emPhase.LOGO:
					if( LanbeTix.Singleton<clSaveData>.Instance.IsEndFirstBoot() )
					{
						first_boot_ = false;
					}
					else
					{
						first_boot_ = true;
					}
					// Gives the Lvl check its retry budget for this run of the sequence.
					lvlRetryCount = 3;
					phase_ = emPhase.C_STATE_CHECK_LVL;
					break;

				//LVL 
				case emPhase.C_STATE_CHECK_LVL:
					// A pop-up still closing from the previous attempt must finish its animation
					// before the check is run again.
					if( m_qgui_in_popwin01!=null && m_qgui_in_popwin01.IsAnim() ) break;
					
					// When CheckPlayServices fails, the scene waits while the check is still
					// active; otherwise it shows the "no service" pop-up.
					if( LanbeTix.Platform.CheckPlayServices() == false )
					{
						if( LanbeTix.Platform.IsCheckPlayServicesActive )
						{
							phase_ = emPhase.C_STATE_CHECK_LVL_GPDS;
						}
						else
						{
							InitPopWin01();
							phase_ = emPhase.C_STATE_CHECK_LVL_NO_GPDS;
						}
						break;
					}

					// Lvl() true means the check has started: the slow-result timer starts, and
					// the pop-up reference is dropped so that a later error loads a new one
					// through InitPopWin01.
					if( LanbeTix.SingletonMonoBehaviour<NetGameSession>.Instance.Lvl() == true )
					{
						StartLvlWaitMessage();

						if( m_qgui_in_popwin01 != null ) 
						{
							m_qgui_in_popwin01 = null;
						}

						phase_ = emPhase.C_STATE_CHECK;						
					}
					else
					if( LanbeTix.SingletonMonoBehaviour<NetGameSession>.Instance.IsLvlNoAccounts==true )
					{
						InitPopWin01();
						phase_ = emPhase.C_STATE_CHECK_LVL_NO_ACC;
					}
					else
					if( LanbeTix.SingletonMonoBehaviour<NetGameSession>.Instance.IsLvlExcepted==true )
					{
					}
					break;

				case emPhase.C_STATE_CHECK_LVL_GPDS:
					// Retries the whole check once the platform check is no longer active.
					if( LanbeTix.Platform.IsCheckPlayServicesActive == false )
					{
						phase_ = emPhase.C_STATE_CHECK_LVL;
					}
					break;



				case emPhase.C_STATE_CHECK_LVL_NO_GPDS:
					// Pop-up phases wait for the window to load, set the text and bring it in,
					// then share the NO_ACC_WAIT step.
					if( !m_qgui_in_popwin01.IsReady() ) break;
					m_qgui_in_popwin01.SetText("開発者サービスが無い");
					m_qgui_in_popwin01.In();
					phase_ = emPhase.C_STATE_CHECK_LVL_NO_ACC_WAIT;
					break;


				case emPhase.C_STATE_CHECK_LVL_NO_ACC:
					if( !m_qgui_in_popwin01.IsReady() ) break;
					m_qgui_in_popwin01.SetText(LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("InApp", "title_lvl_01") );
					m_qgui_in_popwin01.In();
					phase_ = emPhase.C_STATE_CHECK_LVL_NO_ACC_WAIT;
					break;

				case emPhase.C_STATE_CHECK_LVL_NO_ACC_WAIT:
					// Button 0 closes the pop-up and restarts the Lvl check from the top; every
					// Lvl error pop-up ends here.
					if( m_qgui_in_popwin01.GetTouchButton()==0 )
					{
						m_qgui_in_popwin01.Out();
						phase_ = emPhase.C_STATE_CHECK_LVL;
					}
					break;

				case emPhase.C_STATE_CHECK_LVL_NETWORK_ERROR:
					if( !m_qgui_in_popwin01.IsReady() ) break;
					m_qgui_in_popwin01.SetText(LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("InApp", "NET_ERR_0002") );
					m_qgui_in_popwin01.In();
					phase_ = emPhase.C_STATE_CHECK_LVL_NO_ACC_WAIT;
					break;

				case emPhase.C_STATE_CHECK_LVL_APP_ERROR:
					if( !m_qgui_in_popwin01.IsReady() ) break;
					string errorMessage = LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("InApp", "NET_ERR_0002");

// Appends the reason as lowercase hexadecimal of at least three digits, so a reason of 257 shows
// "(101)".
errorMessage += "(" + LanbeTix.SingletonMonoBehaviour<NetGameSession>.Instance.LvlReason.ToString("x03") +")";
					m_qgui_in_popwin01.SetText( errorMessage );
					m_qgui_in_popwin01.In();
					phase_ = emPhase.C_STATE_CHECK_LVL_NO_ACC_WAIT;
					break;


				//チェック
				case emPhase.C_STATE_CHECK:
					// Waits while the wait message is loading or animating, so EndLvlWaitMessage
					// finds it either idle or fully shown and can close it.
					if( IsLvlWaitMessageAnim ) break;
					if( LanbeTix.SingletonMonoBehaviour<NetGameSession>.Instance.IsLvlExcepted )
					{
					}
					// The result must be received and a GCM register id must be available before
					// the reason is judged.
					if( LanbeTix.SingletonMonoBehaviour<NetGameSession>.Instance.IsLvlReceived == false  ) break;
					if( LanbeTix.Platform.GetGcmRegisterId() == null ) break;


					EndLvlWaitMessage();
								

					// Reasons 257 and 4 are retried; three retries drain the count 3 -> 2 -> 1 ->
					// 0, and the fourth failure shows the network error. Reason 5 shows the error
					// at once.
					if( LanbeTix.SingletonMonoBehaviour<NetGameSession>.Instance.LvlReason == 257 ||
						LanbeTix.SingletonMonoBehaviour<NetGameSession>.Instance.LvlReason == 4   ||
						LanbeTix.SingletonMonoBehaviour<NetGameSession>.Instance.LvlReason == 5   )
					{
						if( lvlRetryCount==0 || 
							LanbeTix.SingletonMonoBehaviour<NetGameSession>.Instance.LvlReason == 5 )
						{
							InitPopWin01();
							phase_=emPhase.C_STATE_CHECK_LVL_NETWORK_ERROR;
							lvlRetryCount = 3;
						}
						else
						{
							lvlRetryCount--;
							phase_=emPhase.C_STATE_CHECK_LVL;
						}

					}else
					if( LanbeTix.SingletonMonoBehaviour<NetGameSession>.Instance.LvlReason > 2 )
					{
						InitPopWin01();
						phase_=emPhase.C_STATE_CHECK_LVL_APP_ERROR;
					}
					else
					{
						GetGameManager().LoadingInfo = true;

						// A saved AuthId leads to the first-boot check; otherwise a takeover from
						// save data is offered if CanTakeOver allows it, and failing that a new
						// start request is sent.
						if (CheckUIID() == true)
						{
							phase_ = emPhase.C_CHECK_FIRST_BOOT_END;
						}
						else
						if(  LanbeTix.Singleton<clSaveData>.Instance.CanTakeOver() )
						{
							phase_ = emPhase.F_CELLULAR_TAKE_OVER_TOP;
						}
						else
						{
							phase_ = emPhase.F_START_COM_SEND;
						}
					}
					break;			
				
				//引継ぎ画面
				case emPhase.F_CELLULAR_TAKE_OVER_TOP:
					{
						// The loading display is turned off so the takeover GUI can be seen;
						// WAIT_2 turns it back on.
						GetGameManager().LoadingInfo = false;

						m_qgui_in_takeover = new clQGuiInAppTakeover();
						m_qgui_in_takeover.Load();
						phase_ = emPhase.F_CELLULAR_TAKE_OVER_LOAD;
					}
					break;

				case emPhase.F_CELLULAR_TAKE_OVER_LOAD:
					{
						// Waits for the GUI to load and for the loading display to finish
						// animating before showing it.
						if( m_qgui_in_takeover.IsReady()==true && 
							!GetGameManager().LoadingIsAnim()    )
						{
							m_qgui_in_takeover.SetText("InApp", "Take_Over_00");

							// Ateamからの引き継ぎ可能かどうか
							if (LanbeTix.Singleton<clSaveData>.Instance.CanDispTakeOverFromZaltevikId() == false)
							{
								// When a Zaltevik takeover cannot be offered, the screen's text is
								// switched by ChangeTextFor103.
								m_qgui_in_takeover.ChangeTextFor103();
							}

							m_qgui_in_takeover.In();
							phase_ = emPhase.F_CELLULAR_TAKE_OVER_WAIT;
						}
					}
					break;

				case emPhase.F_CELLULAR_TAKE_OVER_WAIT:
					{
						if( m_qgui_in_takeover.IsPushTakeOver() == true )
						{
							// Keychain data replaces the save, so first_boot_ is recomputed from
							// the copied data before logging in.
							Singleton<clSaveData>.Instance.CopyFromKeychain();
							
							if( LanbeTix.Singleton<clSaveData>.Instance.IsEndFirstBoot() )
							{
								first_boot_ = false;
							}
							else
							{
								first_boot_ = true;
							}
							m_qgui_in_takeover.Out();
							phase_ = emPhase.F_CELLULAR_TAKE_OVER_WAIT_2;
							next_phase_ = emPhase.S_LOGIN_COM_SEND;
						}

						if( m_qgui_in_takeover.IsPushNewGame() == true )
						{
							// A new game resets the user on the server through the start request.
							m_reset_marathon_user = true;
							m_qgui_in_takeover.Out();
							phase_ = emPhase.F_CELLULAR_TAKE_OVER_WAIT_2;
							next_phase_ = emPhase.F_START_COM_SEND;
						}
					}
					break;

				case emPhase.F_CELLULAR_TAKE_OVER_WAIT_2:
					{
						//アニメ終了判定
						if( m_qgui_in_takeover.IsAnim() == false )
						{
							GetGameManager().LoadingInfo = true;
							phase_ = next_phase_;
						}
					}
					break;


				//初期起動済みチェック
				case emPhase.C_CHECK_FIRST_BOOT_END:
					{
						// An account id exists but the first boot never finished, so the start
						// request is sent again with the same id; otherwise the player logs in.
						if(  CheckFirstBootEnd() == false )
						{
							phase_ = emPhase.F_START_COM_SEND;
						}
						else
						{
							phase_ = emPhase.S_LOGIN_COM_SEND;
						}
					}
					break;


				//接続開始・UID取得
				case emPhase.F_START_COM_SEND:
					{
						string uid = Singleton<clSaveData>.Instance.AuthId;
						// Reuses the saved AuthId when there is one; otherwise a new unique id is
						// made.
						if( uid==string.Empty )
						{
							uid = NetGameSession.MakeUniqueId(string.Empty);
						}
						AuthStart 
						= LanbeTix.SingletonMonoBehaviour<NetGameSession>.Instance.CreateAuthStart
						( 
							uid, 
							LanbeTix.Singleton<BelratorGlobal>.Instance.AppVer, 
							LanbeTix.Singleton<BelratorGlobal>.Instance.DataVer,
							m_reset_marathon_user 
						);
						req_ = AuthStart;
						phase_ = emPhase.F_START_COM_WAIT;
					}
					break;

				case emPhase.F_START_COM_WAIT:
					{
						// Only a finished request is judged; Code 103 switches the session to
						// staging, sets the global Code103 flag and resends.
						if( req_.IsRun() == false )
						{

							ResponseCode code = req_.GetResponseCode();
							switch( code )
							{
								//IDは送ってるのに中身を認識できない
								case ResponseCode.ERROR_AUTH_ACCOUNT:
									break;

								//落とされたら失敗
								case ResponseCode.ERROR_CL_CODE_103:
									LanbeTix.SingletonMonoBehaviour<NetGameSession>.Instance.ChangeToStaging();
									LanbeTix.Singleton<BelratorGlobal>.Instance.Code103 = true;						
									phase_ = emPhase.F_START_COM_SEND;
									break;
								
								case ResponseCode.Ok:
									//接続成功
									AuthStart.Success();
									LanbeTix.Singleton<BelratorGlobal>.Instance.PlayerInfo.Init();
									LanbeTix.Singleton<BelratorGlobal>.Instance.PlayerInfo.m_user_id = AuthStart.response_.UserId;

									LanbeTix.Singleton<BelratorGlobal>.Instance.DataVer = (int)AuthStart.response_.DataVersion;
									LanbeTix.Singleton<clSaveData>.Instance.DataVer = LanbeTix.Singleton<BelratorGlobal>.Instance.DataVer;

									m_agree_ver = (int)AuthStart.response_.AgreementVersion;

									LanbeTix.Singleton<BelratorGlobal>.Instance.m_login_info_page_no = AuthStart.response_.InformationPageNumber;

									m_new_ver = (int)AuthStart.response_.NewAppVersion;

									req_ = null;

									//103セーブ
									if( LanbeTix.Singleton<BelratorGlobal>.Instance.Code103 )
									{
										if( LanbeTix.Singleton<clSaveData>.Instance.IsLoginWhen103() == false )
										{
											LanbeTix.Singleton<clSaveData>.Instance.SetLoginWhen103(true);
											LanbeTix.Singleton<clSaveData>.Instance.Export();
										}
									}
									else
									{
										//103出ないのに下に下に移動
										if( LanbeTix.Singleton<clSaveData>.Instance.IsLoginWhenNot103() == false )
										{
											LanbeTix.Singleton<clSaveData>.Instance.SetLoginWhenNot103(true);
											LanbeTix.Singleton<clSaveData>.Instance.Export();
										}
									}

									// A newer app version goes through the update prompt first;
									// otherwise cache setup follows.
									if( m_new_ver != 0 )
									{
										phase_ = emPhase.C_CONFIRM_APP_VERUP_TOP;
									}
									else
									{
										phase_ = emPhase.FCP_CACHE_SETUP_TOP;
									}

									break;
							}
						}
					}
					break;


				case emPhase.S_LOGIN_COM_SEND:		
					{
						// MapBlake is set before the login request is created.
						LanbeTix.Singleton<BelratorGlobal>.Instance.MapBlake = true;
						AuthLogin 
						= LanbeTix.SingletonMonoBehaviour<NetGameSession>.Instance.CreateAuthLogin();
						req_ = AuthLogin;
						phase_ = emPhase.S_LOGIN_COM_WAIT;
					}
					break;

				case emPhase.S_LOGIN_COM_WAIT:
					{
						if( req_.IsRun() == false )
						{
							ResponseCode code = req_.GetResponseCode();
							switch( code )
							{
								//落とされたら失敗
								case ResponseCode.ERROR_CL_CODE_103:
									LanbeTix.SingletonMonoBehaviour<NetGameSession>.Instance.ChangeToStaging();
									LanbeTix.Singleton<BelratorGlobal>.Instance.Code103 = true;						
									// Code 103 is handled as in the start request: switch to
									// staging and resend; the listed 100–102 and banned codes take
									// no action here.
									phase_ = emPhase.S_LOGIN_COM_SEND;
									break;

								case ResponseCode.ERROR_CL_CODE_102:
								case ResponseCode.ERROR_CL_CODE_101:
								case ResponseCode.ERROR_CL_CODE_100:
								case ResponseCode.ERROR_YOU_ARE_BANNED:
									break;
								
								case ResponseCode.Ok:
									//接続成功
									AuthLogin.Success();
									LanbeTix.Singleton<BelratorGlobal>.Instance.PlayerInfo.Init();
									LanbeTix.Singleton<BelratorGlobal>.Instance.PlayerInfo.m_user_id = AuthLogin.response_.UserId;

									m_agree_ver = (int)AuthLogin.response_.AgreementVersion;

									// A non-zero QuestResetFlag is saved as AdjustTakeOver, which
									// makes FCP_TITLE_ACTIVE_TOP run "RemakeRecodeScene".
									if( AuthLogin.response_.QuestResetFlag != 0 )
									{
										LanbeTix.Singleton<clSaveData>.Instance.SetAdjustTakeOver( true );
										LanbeTix.Singleton<clSaveData>.Instance.Export();

									}
									if( AuthLogin.response_.GachaPendingFlag != 0 )
									{
										LanbeTix.Singleton<BelratorGlobal>.Instance.GachaPending = true;
									}
									else
									{
										LanbeTix.Singleton<BelratorGlobal>.Instance.GachaPending = false;
									}

									LanbeTix.Singleton<BelratorGlobal>.Instance.DataVer = (int)AuthLogin.response_.DataVersion;

									LanbeTix.Singleton<BelratorGlobal>.Instance.m_login_info_page_no = AuthLogin.response_.InformationPageNumber;

									LanbeTix.Singleton<BelratorGlobal>.Instance.PlayerInfo.m_friend_gacha_price = (int)AuthLogin.response_.FriendSummonPrice;

									LanbeTix.Singleton<BelratorGlobal>.Instance.ResumeFlag = (int)AuthLogin.response_.QuestResumeFlag;

									m_new_ver = (int)AuthLogin.response_.NewAppVersion;

									//103セーブ
									if( LanbeTix.Singleton<BelratorGlobal>.Instance.Code103 )
									{
										if( LanbeTix.Singleton<clSaveData>.Instance.IsLoginWhen103() == false )
										{
											LanbeTix.Singleton<clSaveData>.Instance.SetLoginWhen103(true);
											LanbeTix.Singleton<clSaveData>.Instance.Export();
										}
									}
									else
									{
										//103出ないのに下に下に移動
										if( LanbeTix.Singleton<clSaveData>.Instance.IsLoginWhenNot103() == false )
										{
											LanbeTix.Singleton<clSaveData>.Instance.SetLoginWhenNot103(true);
											LanbeTix.Singleton<clSaveData>.Instance.Export();
										}
									}

									// After a Zaltevik migration the download and GUI setup have
									// already run in this scene, so the login returns straight to
									// the title screen.
									if( m_zaltevik_takeover == true )
									{
										phase_ = emPhase.FCP_TITLE_ACTIVE_TOP;
									}
									else
									if( m_new_ver != 0 )
									{
										phase_ = emPhase.C_CONFIRM_APP_VERUP_TOP;
									}
									else
									{
										phase_ = emPhase.FCP_CACHE_SETUP_TOP;
									}
									break;
							}
						}
					}
					break;


				//アップデート

				//ポップアップウィンドウを開く
				case emPhase.C_CONFIRM_APP_VERUP_TOP:
					{
						// Update prompt on the POPUP1 layer, loaded here and shown once ready.
						m_qgui_in_popwin02 = new clQGuiInAppPopWin02( PostRenderManager.emGuiLayer.POPUP1 );
						m_qgui_in_popwin02.Load();
						m_qgui_in_popwin02.SetOffsetPos(270f,480f);
						phase_ = emPhase.C_CONFIRM_APP_VERUP_LOAD;
					}
					break;

				//ポップアップウィンドウ読み込みウェイト
				case emPhase.C_CONFIRM_APP_VERUP_LOAD:
					{
						// The loading display is hidden only once the pop-up is ready; LOAD_2 then
						// waits for that animation to end.
						if( m_qgui_in_popwin02.IsReady() )
						{
							GetGameManager().LoadingInfo = false;
							phase_ = emPhase.C_CONFIRM_APP_VERUP_LOAD_2;
						}
					}
					break;

				//つなぎ画面削除
				case emPhase.C_CONFIRM_APP_VERUP_LOAD_2:
					{
						if( GetGameManager().LoadingIsAnim()==false )
						{
						//ポップアップウィンドウ IN
							float    dispVer = m_new_ver / 100f;							
							string message   = LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("InApp", "Confirm_App_Version_Up");
							message = LanbeTix.Singleton<TextReplace>.Instance.Str( message, dispVer.ToString("0.00") );
							m_qgui_in_popwin02.SetText(message);
							m_qgui_in_popwin02.In();
							phase_ = emPhase.C_CONFIRM_APP_VERUP_WAIT;
						}
					}
					break;

				//ポップアップウィンドウ応答
				case emPhase.C_CONFIRM_APP_VERUP_WAIT:
					{
						// Button 0 opens the download URL from the message table and quits the
						// app; button 1 closes the pop-up and continues with the current version.
						if( m_qgui_in_popwin02.GetTouchButton() == 0)
						{
							string URL = string.Empty;
							URL = LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("InApp", "DownLoad_URL_AND");
							UnityEngine.Application.OpenURL( URL );
							UnityEngine.Application.Quit();
						}
						if( m_qgui_in_popwin02.GetTouchButton() == 1)
						{
							m_qgui_in_popwin02.Out();
							phase_ = emPhase.C_CONFIRM_APP_VERUP_OUT;
						}
					}
					break;

				//ポップアップウィンドウ OUT
				case emPhase.C_CONFIRM_APP_VERUP_OUT:
					{
						// After the pop-up's out animation, the loading display returns and cache
						// setup starts.
						if( m_qgui_in_popwin02.IsAnim() == false )
						{
							GetGameManager().LoadingInfo = true;
							phase_ = emPhase.FCP_CACHE_SETUP_TOP;
						}
					}
					break;


				//キャッシュ配置
				case emPhase.FCP_CACHE_SETUP_TOP:
					{
						// The data version is passed as four zero-padded digits, so 37 becomes
						// "0037".
						string dataVer = LanbeTix.Singleton<BelratorGlobal>.Instance.DataVer.ToString("D04");
						m_internal_func = SingletonMonoBehaviour<DataCacheControler>.Instance.SetupInternal( dataVer );
						phase_ = emPhase.FCP_CACHE_SETUP_WAIT;
					}
					break;

				case emPhase.FCP_CACHE_SETUP_WAIT:
					{
						// MoveNext returning false ends setup, which is followed by icon texture
						// setup and the data download. The error check comes after it, so an error
						// seen in the same update overrides that phase change.
						if( m_internal_func != null )
						{
							bool ret = m_internal_func.MoveNext();
							if( ret == false )
							{
								m_internal_func = null;
								Singleton<IconTextureManager>.Instance.Initialize();
								phase_ = emPhase.FCP_DATA_DOWN_LOAD_START;
							}
							
							DataError error = SingletonMonoBehaviour<DataCacheControler>.Instance.Error;
							if( error != null )
							{
								// The cache could not be set up: the pop-up says so, and its OK
								// sets the cache up again.
								GetGameManager().LoadingInfo = false;
								// The pop-up's OK button sets the cache up again.
								InitPopWin01();
								phase_ = emPhase.FCP_CACHE_SETUP_ERROR;
							}
						}
					}
					break;

				case emPhase.FCP_CACHE_SETUP_ERROR:
					// The error pop-up waits for its load, any animation of its own and the
					// loading display before showing.
					if( !m_qgui_in_popwin01.IsReady() || m_qgui_in_popwin01.IsAnim() || GetGameManager().LoadingIsAnim() ) break;
					m_qgui_in_popwin01.SetText(LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("InApp", "NET_ERR_0001") );
					m_qgui_in_popwin01.In();
					phase_ = emPhase.FCP_CACHE_SETUP_ERROR_WAIT;
					break;

				case emPhase.FCP_CACHE_SETUP_ERROR_WAIT:
					if( m_qgui_in_popwin01.GetTouchButton()==0 )
					{
						m_qgui_in_popwin01.Out();
						// OK retries cache setup with a new coroutine and the loading display on.
						GetGameManager().LoadingInfo = true;
						phase_ = emPhase.FCP_CACHE_SETUP_TOP;
					}
					break;

				//データダウンロードスタート
				case emPhase.FCP_DATA_DOWN_LOAD_START:
					{
						// Fps is raised during the download and set back to DefaultFps in WAIT_4.
						Fps = 300;

						Singleton<DlMessageManager>.Instance.LoadMessageData();
						phase_ = emPhase.FCP_DATA_DOWN_LOAD_WAIT;
					}
					break;


				case emPhase.FCP_DATA_DOWN_LOAD_WAIT:
					{
						// Waits for the message data to finish loading before creating the
						// download GUI.
						if( !Singleton<DlMessageManager>.Instance.IsLoadingAssetBundleData() )
						{
							// Download progress GUI, created with index 0.
							m_qgui_downloading = new clQGuiDataDownload( 0, LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT );	//start 0番目~
							m_qgui_downloading.Load();
							phase_ = emPhase.FCP_DATA_DOWN_LOAD_WAIT_2;
						}
					}
					break;



				case emPhase.FCP_DATA_DOWN_LOAD_WAIT_2:
					{
						bool isReady = true;
						
						if( m_qgui_downloading.IsReady()==false )
						{
							isReady = false;
						}

						// Once the download GUI is ready, post-login data is loaded and the static
						// layout, models and panel list are created. All title-side GUIs are
						// loaded together so that WAIT_4 can wait on them as one group.
						if( isReady == true )
						{
							GetGameManager().LoadingInfo = false;

							// ダウンロード完了後の読み込み処理
							LanbeTix.Singleton<BelratorGlobal>.Instance.LoadDataAfterLogin();

							//スタティック画像をロードしておく
							LanbeTix.Singleton<BelratorGlobal>.Instance.CreateStaticLayout();
							LanbeTix.Singleton<BelratorGlobal>.Instance.CreateStaticModel();

							LanbeTix.Singleton<BelratorGlobal>.Instance.InitCharaPanelList();

							//各GUI生成
							m_qgui_title         = new clQGuiTitle( LanbeTix.Gfx.PostRenderManager.emGuiLayer.BACKGROUND );						
							m_qgui_title.Load();

							m_qgui_overlay       = new clQGuiBackGroundOverlay( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT );						
							m_qgui_overlay.Load();

							m_qgui_policy_agree  = new clQGuiUserPolicyAgreement();
							m_qgui_policy_agree.Load();
							
							m_qgui_policy_text   = new clQGuiUserPolicy();
							m_qgui_policy_text.Load();

							m_qgui_text_part     = new clQGuiTextPart();
							m_qgui_text_part.Load();							
							
							// The takeover and name GUIs are created only before the first boot
							// has ended; WAIT_4 checks them under the same condition, and the two
							// conditions must stay the same.
							if( CheckFirstBootEnd() == false )
							{
								m_qgui_takeover    = new clQGuiTakeover();
								m_qgui_takeover.Load();

								m_qgui_name_regist = new clQGuiUserNameRegister();					
								m_qgui_name_regist.Load();
							}

							SingletonMonoBehaviour<AssetBundleProgress>.Instance.Swap();
								
							phase_ = emPhase.FCP_DATA_DOWN_LOAD_WAIT_3;
						}
					}
					break;

				case emPhase.FCP_DATA_DOWN_LOAD_WAIT_3:
					{

						// The progress GUI appears only after the loading display has finished
						// animating out.
						if( GetGameManager().LoadingIsAnim()==false )
						{
							m_qgui_downloading.In();
							phase_ = emPhase.FCP_DATA_DOWN_LOAD_WAIT_4;
						}
					}
					break;

				case emPhase.FCP_DATA_DOWN_LOAD_WAIT_4:
					{
						bool isReady = true;

						// AssetBundleProgress.Per is shown both as "NN%" and on the bar on every
						// update of this phase.
						int per = SingletonMonoBehaviour<AssetBundleProgress>.Instance.Per;
						m_qgui_downloading.SetProgressText( per.ToString() + "%");
						m_qgui_downloading.SetProgressBar( per, 0 );

						// isReady is the AND of every readiness check below; a single false keeps
						// the phase waiting, with the progress still updating.
						if( !IsReady() )
						{
							isReady = false;
						}

						if( !LanbeTix.Singleton<BelratorGlobal>.Instance.IsReadyStaticLayout() )
						{
							isReady = false;
						}

						if( !m_qgui_title.IsReady() )
						{
							isReady = false;
						}
						
						if( !m_qgui_overlay.IsReady() )
						{
							isReady = false;
						}
						if( !m_qgui_policy_agree.IsReady() )
						{
							isReady = false;
						}
						if( !m_qgui_policy_text.IsReady() )
						{
							isReady = false;
						}
						if( !m_qgui_text_part.IsReady() )
						{
							isReady = false;
						}
						if( !CheckFirstBootEnd() )
						{
							if( !m_qgui_takeover.IsReady() )
							{
								isReady = false;
							}
							if( !m_qgui_name_regist.IsReady() )
							{
								isReady = false;
							}
						}
						if( GetGameManager().LoadingIsAnim() )
						{
							isReady = false;
						}
						if( isReady )
						{
							// The footer text is set only when the name GUI exists, because it is
							// created only before the first boot has ended.
							if( m_qgui_name_regist != null )
							{
								m_qgui_name_regist.SetFooterText("T_Title", "User_Resist_03");
							}

							Fps = DefaultFps;								
							
							LanbeTix.Singleton<BelratorGlobal>.Instance.PreLoad.Delete();

							m_qgui_downloading.Out();

							// Character icon loading starts here; F_TO_NEXT_SCENE waits for
							// IsReadyCharaIconData.
							LanbeTix.Singleton<BelratorGlobal>.Instance.LoadCharaIconData();					

							//利用規約チェック
							if( first_boot_ == true )
							{
								phase_ = emPhase.FC_KIYAKU_TOP;
							}
							else
							if( LanbeTix.Singleton<clSaveData>.Instance.AgreementVersion
								!= (short)m_agree_ver )
							{
								phase_ = emPhase.FC_KIYAKU_TOP;
							}
							else
							{
								phase_ = emPhase.ZALTEVIK_SCHEME_CHECK;	
							}

							
							//情報テキスト
							m_qgui_policy_text.SetPolicyText( m_qgui_text_part );							
						}
					}
					break;


				//利用規約確認
				case emPhase.FC_KIYAKU_TOP:
				{
					// Both the agreement and the detail screen must be done animating before the
					// agreement is brought in again.
					if( !m_qgui_policy_agree.IsAnim() && !m_qgui_policy_text.IsAnim() )
					{
						m_qgui_policy_agree.In();
						phase_ = emPhase.FC_KIYAKU_WAIT;
					}
				}
				break;

				case emPhase.FC_KIYAKU_WAIT:
				{
					//アクション
					if( m_qgui_policy_agree.IsPushUserPolicy() == true )
					{
						m_qgui_policy_agree.Out();
						phase_ = emPhase.FC_KIYAKU_DETAIL_TOP;
					}

					if( m_qgui_policy_agree.IsPushAgree() == true )
					{
						LanbeTix.Singleton<clSaveData>.Instance.AgreementVersion = (short)m_agree_ver;
						LanbeTix.Singleton<clSaveData>.Instance.Export();
						m_qgui_policy_agree.Out();
						phase_ = emPhase.FC_AGREEMENT_COM_SEND;
					}

					if( m_qgui_policy_agree.IsPushDecline() == true )
					{
						m_qgui_policy_agree.Out();					
						phase_ = emPhase.FC_KIYAKU_TOP;
					}
				}
				break;

				case emPhase.FC_KIYAKU_DETAIL_TOP:
				{
					// The detail text is shown once the agreement screen has finished animating
					// out; Back returns to the agreement.
					if( !m_qgui_policy_agree.IsAnim() )
					{
						m_qgui_text_part.SetText("T_Title", "Agreement_Detail");
						m_qgui_policy_text.In();
						phase_ = emPhase.FC_KIYAKU_DETAIL_WAIT;
					}
					
				}
				break;

				case emPhase.FC_KIYAKU_DETAIL_WAIT:
				{
					//アクション
					if( m_qgui_policy_text.IsPushBack() == true )
					{
						m_qgui_policy_text.Out();
						phase_ = emPhase.FC_KIYAKU_TOP;
					}

				}
				break;

				case emPhase.FC_AGREEMENT_COM_SEND:
				{
					Agreement = new AuthAgreement();
					
					Agreement.request_.Flag = 0;

					Agreement.Send();
					req_     = Agreement;
					phase_   = emPhase.FC_AGREEMENT_COM_WAIT;
				}
				break;

				case emPhase.FC_AGREEMENT_COM_WAIT:
				{
					// Waits for both the request and the agreement's out animation; only an Ok
					// response moves on.
					if( req_.IsRun()==false && !m_qgui_policy_agree.IsAnim() )
					{
						
						ResponseCode code = req_.GetResponseCode();
						switch( code )
						{
							case ResponseCode.Ok:
							{

								MetapsTrackTutorialEvent("01_agree");
								//待機ステートへ
								req_ = null;
								phase_ = emPhase.ZALTEVIK_SCHEME_CHECK;								
							}
							 break;
						}
					}
				}
				break;

				//brandAteamスキーム取得
				case emPhase.ZALTEVIK_SCHEME_CHECK:
				{
					// Handles scheme data that is already waiting. Type 1 with a code other than
					// "-1" registers the id through AuthAtidReg; Type 2 on first boot opens the
					// takeover screen; anything else is cleared and the title screen follows.
					if( LanbeTix.SingletonMonoBehaviour<WatchZaltevikScheme>.Instance.IsReceive() )
					{
						string code                        = LanbeTix.SingletonMonoBehaviour<WatchZaltevikScheme>.Instance.Code;
						string Uri                         = LanbeTix.SingletonMonoBehaviour<WatchZaltevikScheme>.Instance.RedirectUri;
						int    message_id                  = LanbeTix.SingletonMonoBehaviour<WatchZaltevikScheme>.Instance.Type;

						if( message_id == 1 && code!="-1")
						{
							//すでに引き継ぎが済んでいたならAteamIdを送信して終わり
							AuthAtidReg auth = new AuthAtidReg();
							auth.request_.Code = code;
							auth.request_.RedirectUri = Uri;
							auth.Send();
							req_     = auth;
							phase_   = emPhase.ZALTEVIK_ENTRY_WAIT;

						}
						else
						if( first_boot_==true && message_id == 2 && code != "-1")
						{							
							//引継ぎ画面						
							phase_ = emPhase.F_ZALTEVIK_TAKE_OVER_TOP;
						}
						else
						{
							LanbeTix.SingletonMonoBehaviour<WatchZaltevikScheme>.Instance.ClearData();						
							phase_ = emPhase.FCP_TITLE_ACTIVE_TOP;
						}
					}
					else
					{
						phase_ = emPhase.FCP_TITLE_ACTIVE_TOP;
					}
				}
				break;

				case emPhase.ZALTEVIK_ENTRY_WAIT:
				{
					if( req_.IsRun()==false )
					{
						// The response code is read as a long; a non-negative value saves
						// ZaltevikIdRegist. In either case the title screen follows.
						long ret = (long)req_.GetResponseCode();
						if( ret >= 0 )
						{
							LanbeTix.Singleton<clSaveData>.Instance.SetZaltevikIdRegist(true);
							LanbeTix.Singleton<clSaveData>.Instance.Export();
						}
						phase_ = emPhase.FCP_TITLE_ACTIVE_TOP;						
					}
				}
				break;

				//タイトル情報攻略
				case emPhase.FCP_TITLE_ACTIVE_TOP:
				{
					// A pending AdjustTakeOver first runs "RemakeRecodeScene"; S_REMAKE_SAVE_DATA
					// clears the flag and returns here.
					if( LanbeTix.Singleton<clSaveData>.Instance.IsAdjustTakeOver() == true )
					{
						CreateLocalScene( "RemakeRecodeScene" );
						phase_=emPhase.S_REMAKE_SAVE_DATA;
					}
					else
					{
						// Versions are shown divided by 100, so an AppVer of 210 appears as
						// "2.10".
						float appVer  = LanbeTix.Singleton<BelratorGlobal>.Instance.AppVer / 100f;
						float dataVer = LanbeTix.Singleton<BelratorGlobal>.Instance.DataVer / 100f;
						if( LanbeTix.Singleton<clSaveData>.Instance.IsReviewEnd()==false )
						{
							//審査は引継ぎ不可
							m_qgui_title.SetBtnEnable( 2, false );							
						}
						m_qgui_title.SetVersionAndID( "ID: "+LanbeTix.Singleton<clSaveData>.Instance.InviteCode, "APP VER: " + appVer.ToString("0.00") + "  DATA VER: " + dataVer.ToString("0.00") );
						m_qgui_title.In();
						PlayBGM( "BGM_TITLE" );
						phase_ = emPhase.FCP_TITLE_ACTIVE_WAIT;						
					}
				}
				break;

				case emPhase.S_REMAKE_SAVE_DATA:
				{
					// An empty stack means RemakeRecodeScene has finished, so the flag is cleared
					// and saved before the title is shown.
					if( m_local_scene.Count == 0 )
					{
						LanbeTix.Singleton<clSaveData>.Instance.SetAdjustTakeOver( false );
						LanbeTix.Singleton<clSaveData>.Instance.Export();
						phase_ = emPhase.FCP_TITLE_ACTIVE_TOP;
					}
					
				}
				break;

				case emPhase.FCP_TITLE_ACTIVE_WAIT:
				{
					// The else-if chain handles at most one button per update. Each sub-scene
					// button gives the DEFAULT layer exclusive touch priority, which the matching
					// phase pops once the scene's stack is empty.
					if( m_qgui_title.IsPushInfo()==true )
					{
						GameManager.Instance.QguiManager.PushTouchPriority( PostRenderManager.emGuiLayer.DEFAULT, clQGuiManager.emGuiTouchPriority.EXCLUSIVE );
						CreateLocalScene("MessageBoxScene");
						m_qgui_overlay.In();
						PlaySE("SE_ENTER",false);
						phase_=emPhase.FCP_TITLE_MESSAGE;
					}
					else
					if( m_qgui_title.IsPushSupport()==true )
					{
						GameManager.Instance.QguiManager.PushTouchPriority( PostRenderManager.emGuiLayer.DEFAULT, clQGuiManager.emGuiTouchPriority.EXCLUSIVE );
						CreateLocalScene("SupportScene");
						m_qgui_overlay.In();
						PlaySE("SE_ENTER",false);
						phase_=emPhase.FCP_TITLE_SUPPORT;
					}
					else if( m_qgui_title.IsPushOptionDownLoad()==true )
					{
						GameManager.Instance.QguiManager.PushTouchPriority( PostRenderManager.emGuiLayer.DEFAULT, clQGuiManager.emGuiTouchPriority.EXCLUSIVE );
						CreateLocalScene("ResourceDownLoadScene");
						m_qgui_overlay.In();
						PlaySE("SE_ENTER",false);
						phase_=emPhase.FCP_TITLE_OPTION_DOWN_LOAD;
					}
					else
					if( m_qgui_title.IsPushStart()==true )
					{
						//スタートボタンでアウト
						PlaySE("SE_QUIZ_CORRECT",false);
						phase_=emPhase.FCP_TITLE_ACTIVE_OUT;
					}
				}
				break;


				case emPhase.FCP_TITLE_ACTIVE_OUT:
				{
					if( !m_qgui_title.IsAnim() )
					{
						// Once the title has animated out, a first boot with Code103 goes straight
						// to name registration, any other first boot goes to the Zaltevik takeover
						// choice, and later boots skip both.
						if( first_boot_ == true )
						{
							if( LanbeTix.Singleton<BelratorGlobal>.Instance.Code103 )
							{
								phase_ = emPhase.F_USER_REGIST_START;
							}
							else
							{
								phase_ = emPhase.F_ZALTEVIK_TAKE_OVER_TOP;
							}
						}
						else
						{
							phase_ = emPhase.F_INIT_GAME_CENTER;							
						}
					}
				}
				break;

				case emPhase.FCP_TITLE_MESSAGE:
				{
					// The back key goes to the top sub-scene only on its press edge, only while no
					// session request is running, and only if BackKeyPopupProc agrees.
					if(LanbeTix.InputManager.Instance.EdgeBackButton && LanbeTix.SingletonMonoBehaviour<NetGameSession>.Instance.IsRun == false && BackKeyPopupProc())
					{
						if(	m_local_scene.Count > 0 )
						{
							m_local_scene.Current.PushBackKey();
						}
					}

					// When the sub-scene has finished, the overlay is removed and the touch
					// priority pushed on entry is popped.
					if( m_local_scene.Count==0 )
					{
						m_qgui_overlay.Out();
						GameManager.Instance.QguiManager.PopTouchPriority();
						phase_=emPhase.FCP_TITLE_ACTIVE_WAIT;
					}
				}
				break;


				//サポート情報
				case emPhase.FCP_TITLE_SUPPORT:
				{
					// Same back key and exit handling as FCP_TITLE_MESSAGE, for the support scene.
					if(LanbeTix.InputManager.Instance.EdgeBackButton && LanbeTix.SingletonMonoBehaviour<NetGameSession>.Instance.IsRun == false && BackKeyPopupProc())
					{
						if(	m_local_scene.Count > 0 )
						{
							m_local_scene.Current.PushBackKey();
						}
					}

					if( m_local_scene.Count==0 )
					{
						m_qgui_overlay.Out();
						GameManager.Instance.QguiManager.PopTouchPriority();
						phase_=emPhase.FCP_TITLE_ACTIVE_WAIT;

					}
				}
				break;

				case emPhase.FCP_TITLE_OPTION_DOWN_LOAD:
				{
					// Same back key and exit handling as FCP_TITLE_MESSAGE, for the resource
					// download scene.
					if(LanbeTix.InputManager.Instance.EdgeBackButton && LanbeTix.SingletonMonoBehaviour<NetGameSession>.Instance.IsRun == false && BackKeyPopupProc())
					{
						if(	m_local_scene.Count > 0 )
						{
							m_local_scene.Current.PushBackKey();
						}
					}

					if( m_local_scene.Count==0 )
					{
						m_qgui_overlay.Out();
						GameManager.Instance.QguiManager.PopTouchPriority();
						phase_=emPhase.FCP_TITLE_ACTIVE_WAIT;

					}
				}
				break;

				///////////////////////////////////////////////
				//Ateamからの引き継ぎ選択

				//GUI スタート
				case emPhase.F_ZALTEVIK_TAKE_OVER_TOP:
				{
					// Shows the takeover choice with exclusive touch priority, which is popped on
					// a new game or after a successful migration.
					if( !m_qgui_takeover.IsAnim() )
					{
						m_qgui_takeover.In();

						GameManager.Instance.QguiManager.PushTouchPriority( PostRenderManager.emGuiLayer.DEFAULT, clQGuiManager.emGuiTouchPriority.EXCLUSIVE );
						
						phase_ = emPhase.F_ZALTEVIK_TAKE_OVER_WAIT;
					}
				}
				break;

				//アクションと戻ってきた時の処理
				case emPhase.F_ZALTEVIK_TAKE_OVER_WAIT:
				{
					//いないのであれば URLscheme経由で通知する
					LanbeTix.SingletonMonoBehaviour<WatchZaltevikScheme>.Instance.SetSceneNo( 1 );

					if( m_qgui_takeover.IsPushNewGame() == true )
					{
						//新規
						LanbeTix.SingletonMonoBehaviour<WatchZaltevikScheme>.Instance.SetSceneNo( -1 );
						m_qgui_takeover.Out();						

						GameManager.Instance.QguiManager.PopTouchPriority();

						phase_= emPhase.F_USER_REGIST_START;
					}

					if( m_qgui_takeover.IsPushTakeOver() == true )
					{
						LanbeTix.SingletonMonoBehaviour<WatchZaltevikScheme>.Instance.OpenURL( 2 );
					}

					// A scheme result is read and then cleared. A type other than 2, or a code of
					// "-1", shows the choice again; otherwise the code and redirect URI are sent
					// in an AuthMigration request.
					if( LanbeTix.SingletonMonoBehaviour<WatchZaltevikScheme>.Instance.IsReceive() )
					{
						string code                        = LanbeTix.SingletonMonoBehaviour<WatchZaltevikScheme>.Instance.Code;
						string Uri                         = LanbeTix.SingletonMonoBehaviour<WatchZaltevikScheme>.Instance.RedirectUri;
						int    message_id                  = LanbeTix.SingletonMonoBehaviour<WatchZaltevikScheme>.Instance.Type;
						LanbeTix.SingletonMonoBehaviour<WatchZaltevikScheme>.Instance.ClearData();

						if( message_id != 2 )
						{
							LanbeTix.SingletonMonoBehaviour<WatchZaltevikScheme>.Instance.SetSceneNo( -1 );
							phase_ = emPhase.F_ZALTEVIK_TAKE_OVER_TOP;
						}
						else
						if( code == "-1" )
						{
							LanbeTix.SingletonMonoBehaviour<WatchZaltevikScheme>.Instance.SetSceneNo( -1 );
							phase_ = emPhase.F_ZALTEVIK_TAKE_OVER_TOP;
						}
						else
						{
							//ここに来たときには引継ぎ作業
							LanbeTix.SingletonMonoBehaviour<WatchZaltevikScheme>.Instance.SetSceneNo( -1 );
							m_auth_migration = new AuthMigration();
							m_auth_migration.request_.Code        = code;
							m_auth_migration.request_.RedirectUri = Uri;
							m_auth_migration.Send();							
							req_ = m_auth_migration;
							phase_ = emPhase.F_ZALTEVIK_SERVER_WAIT;
						}
					}

				}
				break;

				case emPhase.F_ZALTEVIK_SERVER_WAIT:
				{
					if( req_.IsRun() == false )
					{
						// A non-negative code counts as success. All migrated save fields are
						// written with one Export, and AdjustTakeOver is set so that the save is
						// remade after the login that follows.
						long ret = (long)req_.GetResponseCode();
						if( ret >= 0 )
						{
							//地々セーブする項目ではないけどあえて一括
							LanbeTix.Singleton<clSaveData>.Instance.SetEndFirstBoot(true);
							first_boot_ = false;
							LanbeTix.Singleton<clSaveData>.Instance.SetZaltevikIdRegist(true);
							LanbeTix.Singleton<clSaveData>.Instance.SetTutorial( (uint)m_auth_migration.response_.TutorialBit );
							LanbeTix.Singleton<clSaveData>.Instance.SetTutorial02( (uint)m_auth_migration.response_.TutorialBit02 );
							LanbeTix.Singleton<clSaveData>.Instance.InviteCode = m_auth_migration.response_.Invate;
							LanbeTix.Singleton<clSaveData>.Instance.SetAdjustTakeOver(true);
							
							LanbeTix.Singleton<clSaveData>.Instance.Export();

							m_qgui_takeover.Out();
							m_qgui_title.Out();
							StopBGM();
							m_zaltevik_takeover=true;
							GameManager.Instance.QguiManager.PopTouchPriority();
							phase_ = emPhase.S_LOGIN_COM_SEND;
						}
						else
						{
							//再度操作ウィンドウから

							phase_ = emPhase.F_ZALTEVIK_TAKE_OVER_TOP;
						}
						// Cleared after either result, so the next request starts with no leftover
						// reference.
						req_ = null;
					}					
				}
				break;

				//ユーザー情報作成
				case emPhase.F_USER_REGIST_START:
				{
					// Registration shows the overlay and the name GUI with exclusive touch
					// priority, which is popped after a successful registration, and starts from a
					// random default name.
					m_qgui_overlay.In();
					m_qgui_name_regist.In();

					GameManager.Instance.QguiManager.PushTouchPriority( PostRenderManager.emGuiLayer.DEFAULT, clQGuiManager.emGuiTouchPriority.EXCLUSIVE );

					inputtedName = GetDefaultUserName();
					phase_ = emPhase.F_USER_REGIST_INPUT;
				}
				break;

				case emPhase.F_USER_REGIST_INPUT:
				{
					// Normalizes to Rule.UserNameLength on every update and writes the result
					// back, so the shown text and the name sent to the server match.
					string name = Singleton<TextReplace>.Instance.NameNormalize( inputtedName, Singleton<BelratorGlobal>.Instance.Rule.UserNameLength );
					inputtedName = name;
					m_qgui_name_regist.SetNameText( name );
					if( m_qgui_name_regist.IsPushNamePlate() )
					{
						// The keyboard opens with the current name; INPUT_WAIT copies its text
						// back when it is done.
						keyboard = UnityEngine.TouchScreenKeyboard.Open( inputtedName, UnityEngine.TouchScreenKeyboardType.Default );
						phase_ = emPhase.F_USER_REGIST_INPUT_WAIT;
					}
					if( m_qgui_name_regist.IsPushDecide() )
					{
						// An empty name shows a notice instead of sending; any button then returns
						// to input.
						if( inputtedName == string.Empty )
						{
							GetPopupWindow1().SetText("T_Title", "User_Resist_02");
							GetPopupWindow1().In();
							phase_ = emPhase.F_USER_REGIST_NOTICE;
						}
						else
						{
							phase_ = emPhase.F_USER_REGIST_COM_SEND;
						}
					}
				}
				break;

				case emPhase.F_USER_REGIST_NOTICE:
				{
					// Any value other than -1 from GetTouchButton closes the notice.
					int ret = GetPopupWindow1().GetTouchButton();
					if( ret != -1 )
					{
						GetPopupWindow1().Out();
						phase_ = emPhase.F_USER_REGIST_INPUT;
					}
				}
				break;

				case emPhase.F_USER_REGIST_INPUT_WAIT:
				{
					if( keyboard.done == true )
					{
						inputtedName = keyboard.text;
						phase_ = emPhase.F_USER_REGIST_INPUT;
					}
				}
				break;

				case emPhase.F_USER_REGIST_COM_SEND:
				{
					// Registration sends the name with the device name and OS version.
					AuthRegist = new AuthRegist();
					AuthRegist.request_.Name         = inputtedName;
					AuthRegist.request_.DeviceName   = LanbeTix.Platform.GetDeviceName();
					AuthRegist.request_.OsVersion    = LanbeTix.Platform.GetOsVersion();
					
					AuthRegist.Send();
					req_     = AuthRegist;					
					phase_   = emPhase.F_USER_REGIST_COM_WAIT;
				}
				break;

				case emPhase.F_USER_REGIST_COM_WAIT:
				{
					if( req_.IsRun()==false )
					{						
						ResponseCode code = req_.GetResponseCode();
						switch( code )
						{
							//名前NG
							case ResponseCode.ERROR_AUTH_NGWORD:
							{
								inputtedName = string.Empty;
								phase_ = emPhase.F_USER_REGIST_INPUT;
							}
							break;

							case ResponseCode.Ok:								
							{
								// On success, the invite code and the friend summon price are
								// stored, the first boot is marked as ended and saved, and the
								// GUIs close before the touch priority is popped.
								LanbeTix.Singleton<clSaveData>.Instance.InviteCode = AuthRegist.response_.Invate;
								LanbeTix.Singleton<clSaveData>.Instance.Export();

								LanbeTix.Singleton<BelratorGlobal>.Instance.PlayerInfo.m_friend_gacha_price
								= (int)AuthRegist.response_.FriendSummonPrice;
								
								req_ = null;

								LanbeTix.Singleton<clSaveData>.Instance.SetEndFirstBoot(true);
								LanbeTix.Singleton<clSaveData>.Instance.Export();

								m_qgui_overlay.Off();
								m_qgui_name_regist.Out();
								
								GameManager.Instance.QguiManager.PopTouchPriority();

								MetapsTrackTutorialEvent("01_name");
								
								phase_ = emPhase.F_INIT_GAME_CENTER;
							}
							break;
						}
					}
				}
				break;

				//GameCenter初期化
				case emPhase.F_INIT_GAME_CENTER:
				{
					// The GameCenter setup runs on first boot, or later when the option is enabled
					// in save data.
					if( first_boot_ || LanbeTix.Singleton<clSaveData>.Instance.IsOptGameCenterLogin() )
					{
						GetGameManager().InitGameCenter();
					}
					phase_ = emPhase.F_INIT_TAPJOY;
				}
				break;

				//tapjoy
				case emPhase.F_INIT_TAPJOY:
				{
					// TapjoyManager is set up and connected only if its instance is not null.
					if( Singleton<TapjoyManager>.Instance != null )
					{
						Singleton<TapjoyManager>.Instance.Initialize();
						Singleton<TapjoyManager>.Instance.Connect();
					}
					phase_ = emPhase.F_TO_NEXT_SCENE;
				}
				break;

				case emPhase.F_TO_NEXT_SCENE:
				{

					// Leaves for "MapScene" only after the message data, the Lua script and the
					// character icons are all ready; CloseLvl ends the Lvl check before the
					// switch.
					if( !LanbeTix.Singleton<DlMessageManager>.Instance.IsLoadingAssetBundleData() &&
						LanbeTix.Singleton<BelratorGlobal>.Instance.IsReadyLuaScript() && 
						LanbeTix.Singleton<BelratorGlobal>.Instance.IsReadyCharaIconData() )
					{
						if( m_qgui_title != null ) m_qgui_title.Out();
						GetGameManager().LoadingInfo = true;
						LanbeTix.Platform.CloseLvl();
						NextScene( "MapScene" );
					}
					break;
				}
			}
			
			// Sub-scenes update after the switch, so one pushed during this update runs in the
			// same update.
			m_local_scene.DoUpdate();
		}
		
		/// <summary>
		/// The phase cases here take no action; only the sub-scene stack is drawn.
		/// </summary>
		protected override void DoOnGUI()
		{

			switch( phase_ )
			{
			case emPhase.SELECT:
				break;

			case emPhase.F_USER_REGIST_INPUT:
				break;
            case emPhase.FCP_TITLE_ACTIVE_WAIT:
                break;
			}

			m_local_scene.DoOnGui();
		}

		public void CreateLocalScene( string name )
		{
			System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			// The type is looked up as "LandeLor.Game." + name in this assembly and built with
			// m_local_scene as its only constructor argument, so the sub-scene class must have
			// that constructor.
			LocalSceneBase localScene = (LocalSceneBase)myAssembly.CreateInstance("LandeLor.Game." + string.Format(name), false, System.Reflection.BindingFlags.CreateInstance, null, new System.Object[] { m_local_scene }, null, null);
			m_local_scene.PushScene( localScene );
		}
		
		public string GetDefaultUserName()
		{
			// Random.Range with ints excludes the upper bound, so r is 1 to 10 and keys run
			// "Default_Name_1" to "Default_Name_10".
			int	   r       = UnityEngine.Random.Range( 1, 11 );
			string message = LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage( "Default_Name", "Default_Name_" + r.ToString() );
			return message;
		}


		/// <summary>
		/// Creates the timer on first use and restarts an existing one with Begin; the IDLE step
		/// then checks it.
		/// </summary>
		private void StartLvlWaitMessage()
		{
			if( m_timer == null )
			{
				m_timer = new ElapsedTimer();
			}
			else
			{
				m_timer.Begin();
			}
		}
		
		/// <summary>
		/// Dropping the timer keeps a message that has not yet appeared from showing. A message
		/// that is fully shown (ON) is sent out; the LOAD and IN steps are not closed here, which
		/// is why C_STATE_CHECK waits on IsLvlWaitMessageAnim first.
		/// </summary>
		private void EndLvlWaitMessage()
		{
			if( m_timer != null )
			{
				m_timer = null;
			}
			
			if( m_qgui_in_popwinmsg != null && lvlWaitMessageStep == LVL_WAIT_MESSAGE_STEP_ON )
			{
				m_qgui_in_popwinmsg.Out();
				lvlWaitMessageStep = LVL_WAIT_MESSAGE_STEP_OUT;
			}
		}

		/// <summary>
		/// Loads the message pop-up only once and moves to LOAD, where it is shown once ready.
		/// </summary>
		private void InLvlWaitMessage()
		{
			if( m_qgui_in_popwinmsg == null )
			{
				m_qgui_in_popwinmsg = new clQGuiInAppPopWinMessage( LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP1 );
				m_qgui_in_popwinmsg.Load();
				m_qgui_in_popwinmsg.SetOffsetPos(270f,480f);
			}
			
			lvlWaitMessageStep = LVL_WAIT_MESSAGE_STEP_LOAD;
		}

		/// <summary>
		/// True while the message is loading, coming in or going out; false in IDLE and ON.
		/// </summary>
		private bool IsLvlWaitMessageAnim
		{
			get 
			{
				return lvlWaitMessageStep == LVL_WAIT_MESSAGE_STEP_LOAD ||
					   lvlWaitMessageStep == LVL_WAIT_MESSAGE_STEP_IN ||
					   lvlWaitMessageStep == LVL_WAIT_MESSAGE_STEP_OUT;
			}
		}
		
		private void UpdateLvlWaitMessage()
		{
			switch( lvlWaitMessageStep ) 
			{
			case LVL_WAIT_MESSAGE_STEP_IDLE:
				// Once the timer passes 10 the message is started and the timer is dropped, so the
				// message appears once per StartLvlWaitMessage.
				if( m_timer != null && m_timer.IsElapsed( 10 ) )
				{
					InLvlWaitMessage();
					m_timer = null;
				}
				break;
				
			case LVL_WAIT_MESSAGE_STEP_LOAD:
				if( m_qgui_in_popwinmsg.IsReady() )
				{
					// Shows the "title_lvl_02" text once the pop-up is ready.
					m_qgui_in_popwinmsg.SetText(LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("InApp", "title_lvl_02"));
					m_qgui_in_popwinmsg.In();
					lvlWaitMessageStep = LVL_WAIT_MESSAGE_STEP_IN;
				}
				break;
				
			case LVL_WAIT_MESSAGE_STEP_IN:
				if( !m_qgui_in_popwinmsg.IsAnim() )
				{
					lvlWaitMessageStep = LVL_WAIT_MESSAGE_STEP_ON;
				}
				break;
				
			case LVL_WAIT_MESSAGE_STEP_ON:
				// ON holds until EndLvlWaitMessage sends the message out.
				break;
				
			case LVL_WAIT_MESSAGE_STEP_OUT:
				//ポップアップは待ってこっち先に死んでも良い
				if( !m_qgui_in_popwinmsg.IsAnim() )
				{
					m_qgui_in_popwinmsg = null;
					lvlWaitMessageStep = LVL_WAIT_MESSAGE_STEP_IDLE;
				}
				break;
			}
		}

		/// <summary>
		/// Creates the pop-up on the POPUP1 layer only when none is held; C_STATE_CHECK_LVL drops
		/// it on success, so a later error creates a new one.
		/// </summary>
		private void InitPopWin01()
		{
			if( m_qgui_in_popwin01 == null )
			{
				m_qgui_in_popwin01 = new clQGuiInAppPopWin01( PostRenderManager.emGuiLayer.POPUP1 );
				m_qgui_in_popwin01.Load();
				m_qgui_in_popwin01.SetOffsetPos(270f,480f);
			}
		}
	}
}
