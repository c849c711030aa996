/*
 * Runs the My Menu game scene, with part of its behaviour in the Lua script MyMenu.lua. DoAwake
 * builds a LocalSceneList for stacked sub-screens, the menu GUI and a web view, takes the caption
 * shared through BelratorGlobal, and sends a QuestMap request. DoStart loads the Lua script and
 * may start a coroutine that waits for the main menu. Each frame, Lua decides whether entering or
 * leaving goes on, while DoUpdateMain shows or hides the menu depending on whether a local scene
 * is stacked and routes the back key. Web view messages and Lua callbacks lead on to other scenes.
 */
namespace LandeLor.Game
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Reflection;
	using LuaInterface;
	using UnityEngine;
	using LandeLor.Core;
	using LandeLor.Game.Menu;
	using LanbeTix;

	/// <summary>
	/// マイメニュー.
	/// </summary>
	public class MyMenuScene : GameSceneBase
	{
		/// <summary>
		/// ローカルシーンのリストアドレス
		/// </summary>
		private LocalSceneList m_local_scene = null;

		/// <summary>
		/// 制御変数
		/// </summary>
		private IEnumerator m_func_enum = null;

		/// <summary>
		/// GUIメニュー.
		/// </summary>
		private clQGuiMyMenu m_gui = null;

        /// <summary>
        /// 背景
        /// </summary>
        private clQGuiBackGround m_bg = null;

        /// <summary>
        /// キャプションUI.
        /// </summary>
        private clQGuiMenuCaption m_qgui_caption = null;

		// お知らせ一覧リクエストプロトコルクラス.
		private LandeLor.Net.QuestMap m_proto = null;

		/// <summary>
		/// ローカル.
		/// </summary>
		public bool IsLocal { get; set; }

		/// <summary>
		/// ボタン選択が可能なシーンか.
		/// </summary>
		/// <returns></returns>
		public override bool PermitBtnTouch() {
			// The flag is set by SetPermitBtnTouchParam and set to true by DoUpdateMain whenever
			// no local scene is stacked.
			return this.permitBtnTouch;
		}

		/// <summary>
		/// Given to the local scene list, so a local scene that changes touch permission also
		/// updates the main menu's touch check.
		/// </summary>
		private void SetPermitBtnTouchParam( bool flag ) {
			this.permitBtnTouch = flag;
			LanbeTix.Singleton<BelratorGlobal>.Instance.SetMainMenuEnableTouchCheck( flag );
		}

		#region override
		/// <summary>
		/// MDNオブジェクト登録前に呼ばれる.
		/// </summary>
		protected override void DoAwake() {
			// Raised here and lowered by IsReady.
			GameManager.Instance.LoadingInfo = true;
			this.m_local_scene = new LocalSceneList();
			this.m_local_scene.SetReturnPermitBtnTouch = this.SetPermitBtnTouchParam;
			this.m_local_scene.DoAwake();

			this.IsLocal = false;

			this.m_gui = new clQGuiMyMenu();

			this.m_gui.SetDelegate( new MenuButtonDelegate( this ) );
			this.m_gui.Load();

			this.m_qgui_caption = LanbeTix.Singleton<BelratorGlobal>.Instance.Caption;
			this.m_qgui_caption.SetDelegate( new CaptionDelegate( this ) );

            // The web view reports to CallbackWebView, and it is destroyed and recreated after
            // each message that gets handled.
            GameManager.Instance.CreateWebView(CallbackWebView);

			// The Lua-facing methods IsInformationMymenuRun, GetMessageNum and
			// SetInformationPageNumber read this request's state and response.
			this.m_proto = new LandeLor.Net.QuestMap();
			this.m_proto.Send();
		}

		/// <summary>
		/// MDNオブジェクト登録後に呼ばれる.
		/// </summary>
		protected override void DoStart() {
			base.DoStart();

			this.InitializeLua( "Lua/MyMenu/MyMenu.lua" );
			// If the main menu is created here, a coroutine waits for it before showing it;
			// otherwise only its touch check is turned on.
			if( LanbeTix.Singleton<BelratorGlobal>.Instance.CreateMainMenu() ) {
				this.m_func_enum = this.LoadMainMenuInSubScene();
			}
			else {
				LanbeTix.Singleton<BelratorGlobal>.Instance.SetMainMenuEnableTouchCheck( true );
			}

            this.m_bg = LanbeTix.Singleton<BelratorGlobal>.Instance.BackGround;
		}

        public override bool IsReady()
        {
            bool ready = base.IsReady();

            // Every call lowers LoadingInfo, whatever the result.
            ready &= this.m_gui.IsReady();
			GameManager.Instance.LoadingInfo = false;
			return ready;
        }

		/// <summary>
		/// 更新前処理.
		/// </summary>
		/// <returns>更新処理を継続するかどうか.</returns>
		protected override bool DoUpdateEnter() {
			LuaFunction func = this.m_lua.GetFunction( "UpdateEnter" );
			// The Lua UpdateEnter function must return a boolean as its first value, because the
			// result is cast directly.
			bool is_end = ( bool )( ( object[] )func.Call( UnityEngine.Time.deltaTime ) )[0];
			return is_end;
		}

		/// <summary>
		/// 更新処理.
		/// </summary>
		protected override void DoUpdateMain() {
			// While the main menu coroutine runs, nothing else here runs, including local scenes
			// and the back key.
			if( this.m_func_enum != null ) {
				if( !this.m_func_enum.MoveNext() ) {
					this.m_func_enum = null;
				}
			}
			else {
				// The menu GUI, caption and Lua update run only while no local scene is stacked.
				// The caption delegate is re-set each frame because the caption object is shared
				// through BelratorGlobal.
				if( this.m_local_scene.Count == 0 ) {
                    this.permitBtnTouch = true;
					this.m_gui.In();
					this.m_qgui_caption.ChangeText( "T_my_menu" , "main_icon_name5" );
                    this.m_qgui_caption.SetDelegate(new CaptionDelegate(this));
					this.m_qgui_caption.In();
					this.UpdateLua( UnityEngine.Time.deltaTime );
				}
				else {
					// IsLocal is set by the menu button delegate, so the menu and caption are
					// hidden once after a button opens a local scene.
					if( this.IsLocal ) {
						this.m_gui.Out();
						this.m_qgui_caption.Out();
						this.IsLocal = false;
					}
				}

				this.m_local_scene.DoUpdate();
                // Scene制御メインループ.
                if (InputManager.Instance.EdgeBackButton && !SingletonMonoBehaviour<LandeLor.Net.NetGameSession>.Instance.IsRun && BackKeyPopupProc())
                {
                    // A stacked local scene takes the back key. Otherwise a visible web view is
                    // closed by recreating it, and with neither the scene goes to MapScene.
                    if (this.m_local_scene.Count > 0)
                    {
                        this.m_local_scene.Current.PushBackKey();
                    }
                    else
                    {
                        if (GameManager.Instance.IsVisiblityWebView())
                        {
                            GameManager.Instance.DestroyWebView();
                            GameManager.Instance.CreateWebView(CallbackWebView);
                        }
                        else {
                            // MapSceneに遷移させる.
                            LanbeTix.Singleton<BelratorGlobal>.Instance.SetMainMenuEnableTouchCheck( false );
                            this.NextScene("MapScene");
                        }
                    }
                }
			}
		}

		/// <summary>
		/// 終了処理.
		/// </summary>
		/// <returns>更新処理を継続するかどうか.</returns>
		protected override bool DoUpdateLeave() {
			LuaFunction func = this.m_lua.GetFunction( "UpdateLeave" );
			// The Lua UpdateLeave function must return a boolean as its first value.
			bool is_end = ( bool )( ( object[] )func.Call( UnityEngine.Time.deltaTime ) )[0];

			// The web view and both popups are taken down on every leave frame, and base leaving
			// runs only once Lua reports the end.
			GameManager.Instance.DestroyWebView();

			if( is_end ) {
				base.DoUpdateLeave();
			}

			if( GetPopupWindow1() != null )
			{
				GetPopupWindow1().Out();
			}
			if( GetPopupWindow2() != null )
			{
				GetPopupWindow2().Out();
			}
			return is_end;
		}

		protected override void DoOnGUI() {
			// OnGUI drawing goes only to the local scenes.
			this.m_local_scene.DoOnGui();
		}
		#endregion

		#region noverride
		/// <summary>
		/// ローカルシーンにLuaの関数があるかどうかで分岐する
		/// </summary>
		/// <returns>The lua function.</returns>
		/// <param name="funcname">Funcname.</param>
		public LuaFunction GetLuaFunction( string funcname ) {
			return this.m_lua.GetFunction( funcname );
		}

		public LocalSceneList GetLocalSceneList() {
			return this.m_local_scene;
		}

		/// <summary>
		/// ローカルシーンの作成
		/// </summary>
		/// <param name="name">クラス名</param>
		public void CreateLocalScene( string name ) {
			Assembly assembly = Assembly.GetExecutingAssembly();
			// The class name is prefixed with the LandeLor.Game namespace and built with a
			// LocalSceneList constructor argument. A name that is not found gives null, which is
			// still pushed.
			LocalSceneBase local_sceneinstance = (LocalSceneBase)assembly.CreateInstance( string.Format( "LandeLor.Game." + name ), false, BindingFlags.CreateInstance, null, new object[] { this.m_local_scene }, null, null );

			// Hides the menu and caption; DoUpdateMain shows them again once the local scene count
			// is back at 0.
			this.m_local_scene.PushScene( local_sceneinstance );

			this.m_gui.Out();
			this.m_qgui_caption.Out();
		}
        

        private void CallbackWebView(string msg)
        {
            Debug.Log("callback : " + msg);
            
            // Any message containing EXIT just resets the web view. A message with fewer than two
            // comma-separated parts returns without resetting it.
            if (msg.IndexOf("EXIT") >= 0) {
                Debug.Log("EXIT");
                GameManager.Instance.DestroyWebView();
                GameManager.Instance.CreateWebView(CallbackWebView);
                return;
            }

            string[] parse = msg.Split(',');
            Debug.Log("parse legnth : " + parse.Length);
            if (parse.Length < 2)
            {
                return;
            }
            if (parse[0].IndexOf("EXIT") >= 0)
            {
                Debug.Log("EXIT");
                GameManager.Instance.DestroyWebView();
                GameManager.Instance.CreateWebView(CallbackWebView);
                return;
            }


            string type = parse[0];
            // The forum check comes before the id is parsed, so the text after the first comma is
            // passed whole, commas included.
            if (type.IndexOf("FORUM") >= 0)
            {
                // 掲示板: the link after the comma goes to the Lua forum transition.
                GetLuaFunction("ForumTransition").Call(msg.Substring(msg.IndexOf(',') + 1));
                GameManager.Instance.DestroyWebView();
                GameManager.Instance.CreateWebView(CallbackWebView);
                return;
            }
            // long.Parse throws when the second part is not a whole number.
            long   id   = long.Parse(parse[1]);
                
            Debug.Log("type : " + type + " id[" + id + "]");
             
            // For "EVENT,12", BunnerData gets _type 3 and _id 12 and the scene goes to MapScene.
            // SHOP ignores the id, and an unknown type only resets the web view.
            if (type.IndexOf("SHOP") >= 0)
            {
                NextScene("ShopScene"); 
            }
            else if (type.IndexOf("SERIAL") >= 0)
            {
                BelratorGlobal.Instance.BunnerData._type = 1;
                NextScene("MyMenuScene");
            }
            else if (type.IndexOf("EVENT") >= 0)
            {
                // イベントクエスト
                BelratorGlobal.Instance.BunnerData._type = 3;
                BelratorGlobal.Instance.BunnerData._id = id ;
                NextScene("MapScene");
            }
            else if (type.IndexOf("GACHA") >= 0)
            {
                BelratorGlobal.Instance.BunnerData._type = 2;
                BelratorGlobal.Instance.BunnerData._id = id;
                NextScene("SummonScene");
            }
            GameManager.Instance.DestroyWebView();
            GameManager.Instance.CreateWebView(CallbackWebView);
        }

		/// <summary>
		/// メインメニューの読み込みを待って表示する
		/// </summary>
		private IEnumerator LoadMainMenuInSubScene() {
			// Waits for the shared main menu to be ready before filling its gauges and counters
			// from the player info.
			clQGuiMainMenu main_menu = LanbeTix.Singleton<BelratorGlobal>.Instance.MainMenu;
			while( !main_menu.IsReady() ) {
				yield return null;
			}

			// メニューを設置する.
			main_menu.In();

			clPlayerInfo player_info = LanbeTix.Singleton<BelratorGlobal>.Instance.PlayerInfo;
			int exp_par = 50;
			int magic_par = 0;
			if( player_info.MpMax > 0 ) {
				// Integer percentage: MpNow 30 with MpMax 120 gives 25. MpMax 0 leaves it at 0 and
				// avoids dividing by zero.
				magic_par = player_info.MpNow * 100 / player_info.MpMax;
			}

			main_menu.In();
			main_menu.SetExpGauge( exp_par, 60 );
			main_menu.SetMagicGauge( magic_par, 60 );
			main_menu.ChangeLevel( player_info.Level );
			main_menu.ChangeGemNum( player_info.Jems );
			main_menu.ChangeCoinNum( player_info.Coin );
			main_menu.ChangeRecoverTime( 10, 35 );
			main_menu.ChangeMagicPoint( 100, 400 );
		}

		public void SetUserForum() {
			// Fills the shared friend record from the player's own id and level.
			LandeLor.Game.clFriendInfo  friend = LanbeTix.Singleton<BelratorGlobal>.Instance.FriendInfo;
			clPlayerInfo player_info = LanbeTix.Singleton<BelratorGlobal>.Instance.PlayerInfo;

			friend.FollowId				= 0;
			friend.UserId				= player_info.m_user_id;
			friend.UserName				= "name"; // Name.
			friend.EachFollowFlag		= 0;
			friend.UserLevel			= player_info.Level;        // レベル.
			friend.LeaderMonstId		= 0;    // リーダーモンスターのテンプレートID.
			friend.SelfIntroduction		= string.Empty;        // 自己紹介文.
		}

		public void SetStatus() {
			// Copies the player's user id into the shared status-scene info.
			LanbeTix.Singleton<BelratorGlobal>.Instance.InStatusSceneInfo.UserId = LanbeTix.Singleton<BelratorGlobal>.Instance.PlayerInfo.m_user_id;
		}

        public void OpenBrowse()
        {
            GameManager.Instance.OpenWebView(GetGlobal().InformationUrl);
        }

		// Luaの掲示板遷移から呼ばれる
		public void OpenAteamForum( string url ) {
			// Unity's Application.OpenURL opens the link outside the app.
			Application.OpenURL( url );
		}
        #endregion


        #region Lua連携
		public bool IsInformationMymenuRun() {
			return this.m_proto.IsRun();
		}

		public int GetMessageNum() {
			// Caches the response's message count in the global field and returns it as an int.
			BelratorGlobal.Instance.m_new_official_mes_num = ( int )m_proto.response_.MessageNum;
			return ( int )BelratorGlobal.Instance.m_new_official_mes_num;
		}

		public void SetInformationPageNumber() {
			// Copies the response's page number into the global login info.
			BelratorGlobal.Instance.m_login_info_page_no	= m_proto.response_.InformationPageNumber;
		}

		public int GetLocalSceneCnt() {
			return this.m_local_scene.Count;
		}

		/// <summary>
		/// LocalSceneを削除する
		/// </summary>
		public void ReleaseLocalScene() {
			// Releases the current local scene before popping it; does nothing when none is
			// stacked.
			if( this.m_local_scene.Count > 0 ) {
				this.m_local_scene.Current.Release();
				this.m_local_scene.PopScene();
			}
		}

		#endregion

		#region delegate
		/// <summary>
		/// メニューボタンのデリゲート
		/// </summary>
		private class MenuButtonDelegate : InputDelegate {
			/// <summary>
			/// コンストラクタ
			/// </summary>
			public MenuButtonDelegate( MainSceneBase parent ) : base( parent ) {
			}

			/// <summary>
			/// ボタンが画面外にでたかどうか
			/// </summary>
			/// <param name="param">呼び出し元から渡されたパラメータ.(0 : Index)</param>
			/// <returns>true 他のデリゲートが外れた処理を継続する場合はtrue、そうでない場合はfalse</returns>
			public override bool OffEdgeFunc( params object[] param ) {
				// Turns off the main menu's touch check when a button leaves its edge.
				LanbeTix.Singleton<BelratorGlobal>.Instance.SetMainMenuEnableTouchCheck( false );
				return false;
			}

			/// <summary>
			/// ボタンのタッチアニメ終了
			/// </summary>
			/// <param name="param">呼び出し元から渡されたパラメータ.(0 : Index)</param>
			/// <returns>true 他のデリゲートがアニメ終了処理を継続する場合はtrue、そうでない場合はfalse</returns>
			public override bool AnimeEndFunc( params object[] param ) {
				int index = int.Parse( param[0].ToString() );
				MyMenuScene parent = ( MyMenuScene )this.ParentScene;
				LuaFunction func = parent.GetLuaFunction( "MenuButtonCallBack" );
				if( func != null ) {
                    // Lua receives the index plus one, so button 0 arrives as 1; IsLocal is set
                    // only when the callback exists.
                    func.Call(index + 1 );
					parent.IsLocal = true;
				}
				// The main menu's touch check is turned back on whether or not the Lua callback
				// was found.
				LanbeTix.Singleton<BelratorGlobal>.Instance.SetMainMenuEnableTouchCheck( true );

				return ( false );
			}
		}

		/// <summary>
		/// キャプションボタンのデリゲート
		/// </summary>
		public class CaptionDelegate : InputDelegate {
			/// <summary>
			/// コンストラクタ
			/// </summary>
			public CaptionDelegate( MainSceneBase parent ) : base( parent ) {
			}

			/// <summary>
			/// 戻るボタンのタッチアニメ終了
			/// </summary>
			/// <param name="param">呼び出し元から渡されたパラメータ.(0 : Index)</param>
			/// <returns>true 他のデリゲートがアニメ終了処理を継続する場合はtrue、そうでない場合はfalse</returns>
			public override bool AnimeEndFunc( params object[] param ) {
				MyMenuScene parent = ( MyMenuScene )this.ParentScene;
				// Disables the main menu's touch check before moving to MapScene.
				LanbeTix.Singleton<BelratorGlobal>.Instance.SetMainMenuEnableTouchCheck( false );
                parent.NextScene("MapScene");
				return ( false );
			}
		}
		#endregion

		private enum E_STEP {
			eStepInit = 0,
			eStepMain,
			eStepOut,
		}
	}
}
