/*
 * Shows a paged list of notices. DoAwake loads the list, caption and background UI, and DoUpdate
 * then advances one coroutine slot: first AsyncDataLoad to wait for the UI and show it, then
 * AsyncMessageButtonLoad to fetch a page of notices and turn it into list buttons. Each update
 * frame checks RequestMore, which starts the next page when the server reports more and the scroll
 * position nears the end; m_bIsWaitReq allows one fetch at a time. m_infos and m_buttons grow
 * together across pages, and a tapped index picks the notice pushed as a MessageDispScene.
 */
namespace LandeLor.Game {
    using System.Collections;
    using System.Collections.Generic;
    using LandeLor.Core;
    using LanbeTix;
    using LanbeTix.Gfx;

    /// <summary>
    /// お知らせを見る.
    /// </summary>
    public class MessageBoxScene : LocalSceneBase {
        /// <summary>
        /// 既読にする期限.
        /// </summary>
        const int m_limitDay = 3*24*60*60; // 3日間(秒)

        private clQGuiMessageBoxList m_gui;                     // 表示UI.
        private clQGuiMenuCaption2 m_caption;                   // キャプションUI.
        private clQGuiMapRootEx m_map_root = null;
        private clQGuiBackGround m_bg;

        /// <summary>
        /// Every button made by any page, in the order they were handed to m_gui; RequestMore
        /// compares the scroll position against its count.
        /// </summary>
        private List<clQGuiMessageBoxListButton> m_buttons;     // ボタン.
        /// <summary>
        /// Loaded once in DoAwake, and each page fetch waits for it to be ready before creating
        /// that page's own buttons.
        /// </summary>
        private clQGuiMessageBoxListButton m_preload;           // 先読み用ボタン.
        /// <summary>
        /// The single coroutine slot DoUpdate advances one step per frame; it holds AsyncDataLoad,
        /// AsyncMessageButtonLoad, or both chained by RunInOrder.
        /// </summary>
        private IEnumerator m_async_func;                       // 非同期処理.
        /// <summary>
        /// Replaced by each SendGetMessageBox call, so it holds the latest page's request and
        /// response, and RequestMore reads its IsNext flag.
        /// </summary>
        private LandeLor.Net.InfomationList m_proto;               // お知らせ一覧リクエスト.

        /// <summary>
        /// ボタン情報.
        /// </summary>
        struct stMessageInfo {
            public long    id;          // お知らせID.
            public long    type;        // お知らせ種別。
            public long    time;        // 日付(UnixTime時間).
            public string  date;        // 日付(時間文字列).
            public string  title;       // タイトル.
            public string  message;     // 本文.
            public bool    is_new;      // 受信したばかりのフラグ.
        }
        /// <summary>
        /// One entry per button, appended in the same order as m_buttons across all pages, so a
        /// button index can also index this list.
        /// </summary>
        private List<stMessageInfo> m_infos;

        /// <summary>
        /// Id of the last notice shown on the latest page, sent as BaseId of the next request; 0
        /// for the first page.
        /// </summary>
        private int m_lastMessageId = 0;
        private int m_messageSum = 0;
        /// <summary>
        /// True from the moment a page fetch is queued until its buttons have been added; while
        /// true, RequestMore cannot queue another fetch.
        /// </summary>
        private bool m_bIsWaitReq = false;

        /// <summary>
        /// ローカル.
        /// </summary>
        public bool IsLocal { get; set; }

        #region override.
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public MessageBoxScene( LocalSceneList parent ) :
            base ( parent ) {
            // Touch stays off until the first page of buttons has been added at the end of
            // AsyncMessageButtonLoad.
            SetPermitBtnTouch( false );
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        public void InitHome( LocalSceneList parent , clQGuiMapRootEx root_ui ) {
            Init( parent );
            // A non-null root turns on the POPUP1 fade-out and fade-in around each load, and
            // SetMapRootUiInfoNum writes to it.
            m_map_root = root_ui;
            if( m_map_root != null ) {
                // AsyncDataLoad does not show the UI until this shared static layout reports
                // ready.
                BelratorGlobal.Instance.CreateStaticLayout();
            }
        }

        /// <summary>
        /// // MDNオブジェクト登録前に呼ばれる.
        /// </summary>
        public override void DoAwake() {
            m_gui     = new clQGuiMessageBoxList();
            m_caption = new clQGuiMenuCaption2( PostRenderManager.emGuiLayer.POPUP4 );
            m_bg = new clQGuiBackGround( PostRenderManager.emGuiLayer.BACKGROUND );

            m_preload = new clQGuiMessageBoxListButton();

            m_buttons = new List<clQGuiMessageBoxListButton>();
            m_infos = new List<stMessageInfo>();

            m_gui.Load();
            m_caption.Load();
            m_bg.Load();

            m_preload.Load();

            // The caption's back button reaches Leave through CaptionButtonDelegate.
            m_caption.SetDelegate( new CaptionButtonDelegate( this ) );

            // Creating the iterator runs none of its body; DoUpdate steps it from the next
            // Awake-state frame.
            m_async_func = AsyncDataLoad();

            m_gui.SetDelegate( new MenuButtonDelegate( this ) );

            // Gives the list layer exclusive touch priority; Release pops it again, so the push
            // and the pop must stay paired.
            GameManager.Instance.QguiManager.PushTouchPriority( m_gui.Layer , clQGuiManager.emGuiTouchPriority.EXCLUSIVE );
        }

        /// <summary>
        /// 更新処理.
        /// </summary>
        public override void DoUpdate() {
            switch( SceneState ) {
                case STATE.eState_Awake:    // MDNオブジェクト登録前.
                    // The first Awake-state frame only runs DoAwake; each later frame steps
                    // AsyncDataLoad until it finishes.
                    if( m_async_func == null ) {
                        DoAwake();
                    }
                    else if( !m_async_func.MoveNext() ) {
                        SceneState = STATE.eState_Update;
                        // After the UI loads, the first page is requested with m_lastMessageId
                        // still 0. It counts as a pending fetch, so that RequestMore does not
                        // start the next page before this one's buttons exist.
                        m_async_func = AsyncMessageButtonLoad();
                        m_bIsWaitReq = true;
                    }
                    break;

                case STATE.eState_Update:   // 通常の処理.
                    // The coroutine step runs before RequestMore, so on the first update frame the
                    // page fetch has already created m_proto before RequestMore reads its
                    // response.
                    if( m_async_func != null ) {
                        if( !m_async_func.MoveNext() ) {
                            m_async_func = null;
                        }
                    }

                    if( RequestMore() ) {
                        if( !m_bIsWaitReq ) // 多重リクエスト防止.
                        {
                            // Only reached when no fetch is pending, because m_bIsWaitReq is
                            // cleared just as AsyncMessageButtonLoad finishes its work.
                            m_async_func = AsyncMessageButtonLoad();
                            m_bIsWaitReq = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 他の簡易メニューから戻っていた際に，何かの処理を挟みたい場合に使用する.
        /// </summary>
        public override void Sleep() {
            // Hands the screen back to the full main menu and hides this scene's caption, list and
            // background; Resume shows them again.
            if( LanbeTix.Singleton<BelratorGlobal>.Instance.MainMenu != null ) {
                LanbeTix.Singleton<BelratorGlobal>.Instance.MainMenu.In();
            }
            m_caption.Off();

            m_gui.Off();
            m_bg.Off();
        }

        /// <summary>
        /// 再表示.
        /// </summary>
        public override void Resume() {
            // Sleep()で止めた部分の再表示.
            if( m_bg != null ) {
                m_bg.In();
            }
            if( LanbeTix.Singleton<BelratorGlobal>.Instance.MainMenu != null ) {
                // Puts the main menu back into the button-only mode that AsyncDataLoad also sets.
                LanbeTix.Singleton<BelratorGlobal>.Instance.MainMenu.DispButtonOnly();
            } 
            m_caption.In();

            m_gui.In();

            // Resume runs AsyncDataLoad again to wait for readiness and re-show the UI. Any page
            // fetch that was in flight continues after it.
            m_async_func = ( m_async_func != null ) ? RunInOrder( AsyncDataLoad(), m_async_func ) : AsyncDataLoad();
        }

        /// <summary>
        /// 二つの非同期処理を順に実行する.
        /// </summary>
        private IEnumerator RunInOrder( IEnumerator first, IEnumerator second ) {
            // first runs to its end before second takes its first step, and every yielded value is
            // passed through unchanged.
            while( first.MoveNext() ) {
                yield return first.Current;
            }
            while( second.MoveNext() ) {
                yield return second.Current;
            }
        }

        /// <summary>
        /// 終了.
        /// </summary>
        public override void Leave() {
            // Release hides the UI and pops the touch priority before the scene list pops this
            // scene.
            Release();
            Parent.PopScene();
        }

        /// <summary>
        /// 破棄.
        /// </summary>
        public override void Release() {
            if( m_bg != null ) {
                // Moves the background back from the DEFAULT layer that AsyncDataLoad put it on
                // before hiding it.
                m_bg.Layer = PostRenderManager.emGuiLayer.BACKGROUND;
                m_bg.Off();
            }
            if( LanbeTix.Singleton<BelratorGlobal>.Instance.MainMenu != null ) {
                LanbeTix.Singleton<BelratorGlobal>.Instance.MainMenu.In();
            } 
            if( m_caption != null ) {
                m_caption.Off();
            }
            if( m_gui != null ) {
                m_gui.Off();
            }

            // Undoes the exclusive priority pushed in DoAwake.
            GameManager.Instance.QguiManager.PopTouchPriority();
        }

        /// <summary>
        /// MDNオブジェクトを削除する前に呼ばれる.
        /// Releaseメソッドで破棄できなかったオブジェクトを破棄できる.
        /// </summary>
        public override void DoFinalize() {
            // Deletes the caption and list UI objects that Release only hid.
            if( m_caption != null ) {
                m_caption.Delete();
            }
            if( m_gui != null ) {
                m_gui.Delete();
            }
        }

        /// <summary>
        /// 非同期処理された読み込み位置を読み込む.
        /// </summary>
        private IEnumerator AsyncDataLoad() {
            // LoadingInfo is raised for the wait and lowered once the UI is shown; with a map
            // root, the POPUP1 layer fades out and back in around it.
            GameManager.Instance.LoadingInfo = true;
            if( m_map_root != null ) {
                PostRenderManager.FadeOut( PostRenderManager.emGuiLayer.POPUP1 );
            }

            // Polls once per frame until list, caption, background and the shared static layout
            // are all ready.
            while( !m_gui.IsReady() || !m_caption.IsReady() || !m_bg.IsReady() || !BelratorGlobal.Instance.IsReadyStaticLayout() ) {
                yield return null;
            }

            m_caption.ChangeText( "T_my_menu" , "mm_msgbox_lbl_biglbl" );
            if( LanbeTix.Singleton<BelratorGlobal>.Instance.MainMenu != null ) {
                LanbeTix.Singleton<BelratorGlobal>.Instance.MainMenu.DispButtonOnly();
            } 
            m_gui.In();
            m_caption.In();

            // The background is drawn on DEFAULT while this scene is shown; Release moves it back
            // to BACKGROUND.
            m_bg.Layer = PostRenderManager.emGuiLayer.DEFAULT;
            m_bg.In();

            GameManager.Instance.LoadingInfo = false;
            if( m_map_root != null ) {
                PostRenderManager.FadeIn( PostRenderManager.emGuiLayer.POPUP1 );
            }
        }

        /// <summary>
        /// 非同期処理されたリストを読み込む.
        /// </summary>
        private IEnumerator AsyncMessageButtonLoad() {
            // Brackets the fetch with LoadingInfo and, with a map root, a POPUP1 fade, the same
            // way AsyncDataLoad does.
            GameManager.Instance.LoadingInfo = true;

            if (m_map_root != null) {
                PostRenderManager.FadeOut( PostRenderManager.emGuiLayer.POPUP1 );
            }

            // インフォメーションを受信する.
            SendGetMessageBox(0, m_lastMessageId );

            // Waits for the request to finish and then for the preload button before reading the
            // response.
            while( m_proto.IsRun() ) {
                yield return null;
            }

            while( !m_preload.IsReady() ) {
                yield return null;
            }

            List<clQGuiMessageBoxListButton> button_list = new List<clQGuiMessageBoxListButton>();
            List<stMessageInfo> info_list = new List<stMessageInfo>();

            // m_messageSum keeps the full response count, even when fewer entries become buttons.
            m_messageSum = m_proto.response_.InformationDataList.Count;
            int messageNum = getMessageNum();
            
            // Only the first 30 entries of a page become buttons; a response of 45 entries gives
            // 30 buttons, and entry 29 sets m_lastMessageId.
            if( messageNum > 30 ) {
                messageNum = 30;
            }

            // メッセージの情報を格納する.
            for( int i = 0; i < messageNum ; i++ ) {
                stMessageInfo info = new stMessageInfo();

                info.id       = m_proto.response_.InformationDataList[i].Id;
                info.type     = m_proto.response_.InformationDataList[i].Type;
                info.title    = m_proto.response_.InformationDataList[i].Subject;
                info.time     = m_proto.response_.InformationDataList[i].Time;
                info.date     = Utility.GetDayStringFromUNIXTime( m_proto.response_.InformationDataList[i].Time );
                info.message  = m_proto.response_.InformationDataList[i].Body;

                // Age in seconds from the notice's Unix time to now.
                long nowTime = Utility.GetCurrentUnixTime();
                long elapsedTime = nowTime - info.time;
                // m_limitDay is 3*24*60*60 = 259200 seconds, so a notice 100000 seconds old saves
                // its flag as true and one 300000 seconds old saves it as false; is_new then reads
                // that saved flag back.
                if( elapsedTime < m_limitDay ) { // 期限内は既読にする.
                    BelratorGlobal.Instance.SaveData.SaveMessageFlag( (uint)info.id , true );
                }
                else {
                    BelratorGlobal.Instance.SaveData.SaveMessageFlag((uint)info.id, false);
                }

                info.is_new = BelratorGlobal.Instance.SaveData.CheckMessageFlag( (uint)info.id );

                // The id of the last entry used becomes the next request's BaseId; a page with no
                // entries leaves the old value in place.
                if (i == messageNum - 1)
                {
                    m_lastMessageId = (int)info.id;
                }

                info_list.Add( info );
                // info_list holds this page only and is used to fill its buttons; m_infos keeps
                // every page for GotoMessageDispScene.
                m_infos.Add( info );
            }            
            
            // message_num分のボタンを用意する.
            for( int i = 0 ; i < messageNum ; i++ ) {
                // Buttons are created in the same order as info_list, so button i is filled from
                // entry i.
                clQGuiMessageBoxListButton button = new clQGuiMessageBoxListButton();
                button.Load();
                m_buttons.Add( button );
                button_list.Add( button );
            }

            bool is_ready = false;

            // 全てのボタンの生成を待つ.
            while( !is_ready ) {
                is_ready = true;
                foreach( clQGuiMessageBoxListButton button in button_list ) {
                    is_ready &= button.IsReady();
                }
                yield return null;
            }

            for( int i = 0 ; i < button_list.Count ; i++ ) {
                button_list[i].SetMessageType( 0 );
                button_list[i].SetTitleText( info_list[i].title );
                button_list[i].SetDate( info_list[i].date );
                // The category is the notice type minus one, so type 1 gives category 0.
                button_list[i].SetMessageCategory( info_list[i].type - 1 );
                button_list[i].SetDispNew( info_list[i].is_new );
                button_list[i].In();
                m_gui.AddBtn( button_list[i] );
            }

            // Clearing the flag lets RequestMore queue the next page from the next update frame.
            m_bIsWaitReq = false;

            SetPermitBtnTouch( true );
            if (m_map_root != null) {
                PostRenderManager.FadeIn( PostRenderManager.emGuiLayer.POPUP1 );
            }
            GameManager.Instance.LoadingInfo = false;
        }

        /// <summary>
        /// 情報要求
        /// </summary>
        public bool RequestMore()
        {
            bool b = false;
            // Needs IsNext == 1 and a scroll position within ten of the button count; with 30
            // buttons, scroll position 20 gives 20 >= 20, so it returns true.
            long isnext = m_proto.response_.IsNext; // 次のページがあるか.
            if ( isnext == 1 ) { // 次のページがある.
                int scroll_pos = (int)m_gui.GetScrollPos(); // スクロールの現在位置.
                if ( scroll_pos >= m_buttons.Count - 10 ) { // スクロール位置判定.
                    b = true;
                }
            }

            return b;
        }

        /// <summary>
        /// マップルートUIのお知らせ数を設定.
        /// </summary>
        public void SetMapRootUiInfoNum( int num ) {
            // m_map_root is only set through InitHome.
            m_map_root.SetInfoNum( (int)num );
        }

        /// <summary>
        /// RAIIしない!
        /// </summary>
        private void SendGetMessageBox( long dir, long id ) {
            // お知らせ一覧リクエスト送信
            m_proto = new LandeLor.Net.InfomationList();
            // This scene always sends GetDir 0, with BaseId set to the last id shown, or 0 for the
            // first page.
            m_proto.request_.GetDir = dir;
            m_proto.request_.BaseId = id;
            m_proto.Send();
        }

        /// <summary>
        /// 表示するお知らせの数.
        /// </summary>
        /// <returns></returns>
        private int getMessageNum() {
            // Returns the full count; the caller applies the cap of 30.
            int num = m_proto.response_.InformationDataList.Count;                        
            return num;
        }

        /// <summary>
        /// お知らせ表示場面へ遷移する.
        /// </summary>
        private void GotoMessageDispScene( int index ) {            
            // index must lie within m_infos, which holds one entry per button added so far.
            Parent.PushScene( new MessageDispScene( this.Parent,
                                                    m_infos[index].id,
                                                    m_infos[index].type,
                                                    m_infos[index].title,
                                                    m_infos[index].message,
                                                    m_infos[index].time ) );
        }
        #endregion override.

        #region delegate.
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
            /// ボタンのタッチアニメ終了
            /// </summary>
            /// <param name="param">呼び出し元から渡されたパラメータ.(0 : Index)</param>
            /// <returns><c>true</c> Continue touch events; otherwise, <c>false</c>.</returns>
            public override bool AnimeEndFunc( params object[] param ) {
                MessageBoxScene parent = (MessageBoxScene)this.ParentScene;
                // The first parameter is parsed as the button index. The display scene is pushed
                // before IsLocal is set.
                int index = int.Parse( param[0].ToString() );
                parent.GotoMessageDispScene( index );
                parent.IsLocal = true;
                return ( false );
            }
        }

        /// <summary>
        /// キャプションボタンのデリゲート.
        /// </summary> 
        private class CaptionButtonDelegate : InputDelegate {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public CaptionButtonDelegate( MainSceneBase parent ) : base( parent ) {
            }

            /// <summary>
            /// 戻るボタンのタッチアニメ終了.
            /// </summary>
            /// <param name="param">呼び出し元から渡されたパラメータ.</param>
            /// <returns><c>true</c> 他のデリゲートがアニメ終了処理を継続する場合はtrue、そうでない場合はfalse.</returns>
            public override bool AnimeEndFunc( params object[] param ) {
                LocalSceneBase parent = (LocalSceneBase)this.ParentScene;
                // The back button leaves through the scene's Leave override, which releases the UI
                // and pops the scene.
                parent.Leave();
                return ( false );
            }
        }


        #endregion
    }
}
