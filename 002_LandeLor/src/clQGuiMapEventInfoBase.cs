/*
 * Builds the map's event-notice panel: a base layout holding a left arrow, a right arrow, a toggle
 * button and a banner container, each added as a named child in Awake. The panel keeps one
 * push/pop state. Popping pulls the panel out and enables arrow and flick paging with a
 * five-second auto-advance. Pushing retracts it and disables those inputs. Each child runs its own
 * per-frame phase machine. The toggle button raises BtnOffEdge when a press ends, and the panel's
 * DoUpdate reads that flag, switches state and clears it. A row of page-indicator images marks
 * which banner the container is showing.
 */
using System.Collections.Generic;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;
using LandeLor.Game.Common;
using LandeLor.Game.Menu;
using static LandeLor.Net.QuestMap.Response;

namespace LandeLor
{
    /// <summary>
    /// Parent panel. SetBunnerListInfo must run after Awake, because it feeds the container and
    /// reads layout views to build the page guide. IsReadyBunner is then polled until the banner
    /// data is attached.
    /// </summary>
    public class clQGuiMapEventInfoBase : clQGuiBase
    {
        /// <summary>
        /// ボタンイベントクリップボード
        /// </summary>
        class clQGuiMapEventBtnLeft : clQGuiButton
        {
            /// <summary>
            /// ループアニメーションフラグ
            /// </summary>
            private bool loop_anim = false;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public clQGuiMapEventBtnLeft(
                PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.DEFAULT
                )
                : base(
                    layer
                    )
            {

            }

            /// <summary>
            /// アクティブ時に呼び出されます
            /// </summary>
            protected override void Awake()
            {
                // Left arrow: registers its layout, animation and texture pack with the base
                // class's bundle list. The right arrow below is identical except for its layout
                // names.
                AssetBundleFileInfo tmpLayoutFileInfo0 = new AssetBundleFileInfo();
                tmpLayoutFileInfo0.bundle = "Layout_map";
                tmpLayoutFileInfo0.layout = "map_yaji_banner_00_layout";
                tmpLayoutFileInfo0.anim_list.Add("map_yaji_banner_00_anim");
                tmpLayoutFileInfo0.pack_list.Add("map_com_pack");

                bundle_file_info_list.Add(tmpLayoutFileInfo0);
            }

            /// <summary>
            /// 毎フレーム呼び出され続けます
            /// </summary>
            protected override void DoUpdate()
            {
                LanbeTix.TouchInfo tmpTi = InputManager.Instance.GetTouchInfo(0);

                UpdateTouchStat();
                switch (m_phase)
                {
                    // Waits for the entry animation to finish, then starts the idle loop and
                    // accepts touches.
                    case emPhase.ANIM_IN:
                        {
                            if (layout.Root.CheckAnimation() == false)
                            {
                                layout.Root.StartAllAnimLoop("lo_");

                                EnableTouchCheck(true);
                                m_phase = emPhase.ON_00;
                            }
                        }
                        break;
                    case emPhase.ON_00:
                        // Set when a press is cancelled in ON_01. The idle loop restarts on the
                        // first frame back in ON_00.
                        if (loop_anim == true)
                        {
                            layout.Root.StartAllAnimLoop("lo_");
                            loop_anim = false;
                        }
                        if (GetOnEdge())
                        {
                            // A new touch on the button starts go animation 1; ANIM_GO moves to
                            // the pressed phase when it ends.
                            Go(1);
                        }
                        break;
                    case emPhase.ON_01:
                        // While pressed, a finger that lifts away or slides off cancels with go
                        // animation 0. A release moves to ON_03, where a hold resumes the press
                        // and no touch returns to idle.
                        if ((IsNone() == true) || (GetOffEdge()))
                        {
                            Go(0);
                            loop_anim = true;
                        }
                        if (IsRelease())
                        {
                            m_phase = emPhase.ON_03;
                        }
                        break;
                    case emPhase.ON_02:
                        {
                            layout.Root.StartAllAnimLoop("lo_");
                            m_phase = emPhase.ON_00;
                        }
                        break;
                    case emPhase.ON_03:
                        if (IsHold())
                        {
                            m_phase = emPhase.ON_01;
                        }
                        if (IsNone() == true)
                        {
                            layout.Root.StartAllAnimLoop("lo_");
                            m_phase = emPhase.ON_00;
                        }
                        break;
                    case emPhase.ANIM_GO:
                        {
                            if (layout.Root.CheckAnimation() == false)
                            {
                                // The loop name comes from the go target padded to two digits, so
                                // target 1 plays "lo_01" and target 0 plays "lo_00". The phase
                                // then becomes the member that many places after ON_01.
                                layout.Root.StartAllAnimLoop("lo_" + m_go_target.ToString("D02"));
                                m_phase = emPhase.ON_01 + m_go_target;
                            }
                        }
                        break;
                    case emPhase.ANIM_EN:
                        {
                            // Touch is disabled and Off is called only after the exit animation
                            // ends.
                            if (layout.Root.CheckAnimation() == false)
                            {
                                EnableTouchCheck(false);
                                Off();
                            }
                        }
                        break;
                    case emPhase.OFF_00:
                        // Once off, the root view stays hidden on every later frame.
                        layout.Root.enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// ボタンイベントクリップボード
        /// </summary>
        class clQGuiMapEventBtnRight : clQGuiButton
        {
            /// <summary>
            /// ループアニメーションフラグ
            /// </summary>
            private bool loop_anim = false;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public clQGuiMapEventBtnRight(
                PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.DEFAULT
                )
                : base(
                    layer
                    )
            {

            }

            /// <summary>
            /// アクティブ時に呼び出されます
            /// </summary>
            protected override void Awake()
            {
                // Same phase machine as the left arrow; only the layout and animation names
                // differ.
                AssetBundleFileInfo tmpLayoutFileInfo0 = new AssetBundleFileInfo();
                tmpLayoutFileInfo0.bundle = "Layout_map";
                tmpLayoutFileInfo0.layout = "map_yaji_banner_01_layout";
                tmpLayoutFileInfo0.anim_list.Add("map_yaji_banner_01_anim");
                tmpLayoutFileInfo0.pack_list.Add("map_com_pack");

                bundle_file_info_list.Add(tmpLayoutFileInfo0);
            }

            /// <summary>
            /// 毎フレーム呼び出され続けます
            /// </summary>
            protected override void DoUpdate()
            {
                LanbeTix.TouchInfo tmpTi = InputManager.Instance.GetTouchInfo(0);

                UpdateTouchStat();
                switch (m_phase)
                {
                    case emPhase.ANIM_IN:
                        {
                            if (layout.Root.CheckAnimation() == false)
                            {
                                layout.Root.StartAllAnimLoop("lo_");

                                EnableTouchCheck(true);
                                m_phase = emPhase.ON_00;
                            }
                        }
                        break;
                    case emPhase.ON_00:
                        if (loop_anim == true)
                        {
                            layout.Root.StartAllAnimLoop("lo_");
                            loop_anim = false;
                        }
                        if (GetOnEdge())
                        {
                            Go(1);
                        }
                        break;
                    case emPhase.ON_01:
                        if ((IsNone() == true) || (GetOffEdge()))
                        {
                            Go(0);
                            loop_anim = true;
                        }
                        if (IsRelease())
                        {
                            m_phase = emPhase.ON_03;
                        }
                        break;
                    case emPhase.ON_02:
                        {
                            layout.Root.StartAllAnimLoop("lo_");
                            m_phase = emPhase.ON_00;
                        }
                        break;
                    case emPhase.ON_03:
                        if (IsHold())
                        {
                            m_phase = emPhase.ON_01;
                        }
                        if (IsNone() == true)
                        {
                            layout.Root.StartAllAnimLoop("lo_");
                            m_phase = emPhase.ON_00;
                        }
                        break;
                    case emPhase.ANIM_GO:
                        {
                            if (layout.Root.CheckAnimation() == false)
                            {
                                layout.Root.StartAllAnimLoop("lo_" + m_go_target.ToString("D02"));
                                m_phase = emPhase.ON_01 + m_go_target;
                            }
                        }
                        break;
                    case emPhase.ANIM_EN:
                        {
                            if (layout.Root.CheckAnimation() == false)
                            {
                                EnableTouchCheck(false);
                                Off();
                            }
                        }
                        break;
                    case emPhase.OFF_00:
                        layout.Root.enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// バナー表示ボタン
        /// </summary>
        class clQGuiMapEventBtnKokuti : clQGuiButton
        {
            /// <summary>
            /// 待機フラグ
            /// </summary>
            private bool m_bIsWait = false;

            /// <summary>
            /// ループアニメ開始用フラグ
            /// </summary>
            private bool m_bOn_lo_ = false;

            /// <summary>
            /// State変数
            /// </summary>
            private int m_iState = 0;

            /// <summary>
            /// ループアニメ強制フラグ用
            /// </summary>
            private bool m_bForce_lo02 = false;

            /// <summary>
            /// ボタン押下フラグ
            /// </summary>
            private bool m_bBtnOffEdge = false;

            /// <summary>
            /// Two separate request queues, one for the shared language-specific UV list and one
            /// for banner textures, so each reports completion on its own through CommonLoadedEnd
            /// and TextureLoadedEnd.
            /// </summary>
            protected AssetBundleRequests common;           ///< 共通uv
            protected AssetBundleRequests bundle;

            /// <summary>
            /// バナーUVデータ
            /// </summary>
            string m_uvData;

            /// <summary>
            /// バナーテクスチャ
            /// </summary>
            UnityEngine.Texture2D m_Texture;

            /// <summary>
            /// UV管理
            /// </summary>
            LanbeTix.Gfx.TexUVListManager m_UvMan = new TexUVListManager();
            #region property

            /// <summary>
            /// forceLoop02プロパティ
            /// </summary>
            public bool ForceLoop02
            {
                // Write-only. When set, the next ON_00 frame starts the "lo_02" loop and clears
                // the flag. The panel's Pop(true) sets it.
                set
                {
                    m_bForce_lo02 = value;
                }
            }

            /// <summary>
            /// バナーボタン押下プロパティ
            /// </summary>
            public bool BtnOffEdge
            {
                // Raised by this button when a press ends or is cancelled. The panel's ON_00
                // consumes it, toggles Push/Pop and writes it back to false.
                get
                {
                    return m_bBtnOffEdge;
                }
                set
                {
                    m_bBtnOffEdge = value;
                }
            }

            #endregion

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public clQGuiMapEventBtnKokuti()
                : base(
                    PostRenderManager.emGuiLayer.DEFAULT
                    )
            {

            }

            /// <summary>
            /// アクティブ時に呼び出されます
            /// </summary>
            protected override void Awake()
            {
                // Registers the toggle layout and immediately requests the UV list whose name is
                // built from the current language setting. LoadedCommonUVData receives the result
                // with parameter 0.
                AssetBundleFileInfo tmpLayoutFileInfo0 = new AssetBundleFileInfo();
                tmpLayoutFileInfo0.bundle = "Layout_map";
                tmpLayoutFileInfo0.layout = "map_sw_kokuti_btn_layout";
                tmpLayoutFileInfo0.anim_list.Add("map_sw_kokuti_btn_anim");
                tmpLayoutFileInfo0.pack_list.Add("map_com_pack");

                bundle_file_info_list.Add(tmpLayoutFileInfo0);

                this.common = new AssetBundleRequests(150);
                this.bundle = new AssetBundleRequests(150);


                this.common.Request("dl_announce_pack_uvlist_" + Singleton<BelratorGlobal>.Instance.SettingLanguage + ".xab", AssetBundleRequest.CreateCallBack<int>(this.LoadedCommonUVData, 0), true);
            }

            /// <summary>
            /// 共通データ読込完了判定
            /// </summary>
            public bool CommonLoadedEnd()
            {
                // True once the common queue has no request still trying, whether or not the load
                // succeeded.
                return !this.common.IsTrying();
            }

            /// <summary>
            /// バナー画像読込完了判定
            /// </summary>
            public bool TextureLoadedEnd()
            {
                return !this.bundle.IsTrying();
            }

            /// <summary>
            /// 入場開始時に呼ばれます
            /// </summary>
            public override void In()
            {
                // Asks ON_00 to start the "lo_" loop once the entry animation has ended, because
                // ANIM_IN here starts no loop itself.
                m_bOn_lo_ = true;

                base.In();
            }

            /// <summary>
            /// 毎フレーム呼ばれ続けます
            /// </summary>
            protected override void DoUpdate()
            {
                LanbeTix.TouchInfo tmpTi = InputManager.Instance.GetTouchInfo(0);

                UpdateTouchStat();
                switch (m_phase)
                {
                    case emPhase.ANIM_IN:
                        {
                            if (layout.Root.CheckAnimation() == false)
                            {
                                EnableTouchCheck(true);
                                m_phase = emPhase.ON_00;
                            }
                        }
                        break;
                    case emPhase.ON_00:
                        // A forced "lo_02" wins over the pending "lo_" start. If both are set,
                        // m_bOn_lo_ stays true and is retried on a later ON_00 frame when no
                        // animation is running.
                        if(m_bForce_lo02 == true)
                        {
                            layout.Root.StartAllAnimLoop("lo_02");
                            m_bForce_lo02 = false;
                        }
                        else if (m_bOn_lo_ == true && layout.Root.CheckAnimation() == false)
                        {
                            layout.Root.StartAllAnimLoop("lo_");
                            m_bOn_lo_ = false;
                        }
                        if (GetOnEdge())
                        {
                            // m_iState mirrors the panel's state each frame: 0 is emPush, 1 is
                            // emPop. When retracted a touch plays go 1. When popped it jumps to
                            // ON_02 with the wait flag so go 3 is issued there.
                            if (m_iState == 0)
                            {
                                Go(1);
                            }
                            else
                            {
                                m_phase = emPhase.ON_02;
                                m_bIsWait = true;
                            }
                        }
                        break;
                    case emPhase.ON_01:
                        // Ending the press plays go 2, raises BtnOffEdge for the panel and goes to
                        // ON_02, which starts "lo_02" once the animation finishes.
                        if ((IsNone() == true) || (GetOffEdge()))
                        {
                            Go(2);
                            m_bBtnOffEdge = true;
                            m_phase = emPhase.ON_02;
                        }
                        if (IsRelease())
                        {
                            m_phase = emPhase.ON_04;
                        }
                        break;
                    case emPhase.ON_02:
                        // The wait flag makes go 3 start exactly once; otherwise this phase waits
                        // for the running animation, then loops "lo_02" and returns to ON_00.
                        if(m_bIsWait == true)
                        {
                            Go(3);
                            m_bIsWait = false;
                        }
                        else if(layout.Root.CheckAnimation() == false)
                        {
                            layout.Root.StartAllAnimLoop("lo_02");
                            m_phase = emPhase.ON_00;
                        }
                        break;
                    case emPhase.ON_03:
                        // Cancelling or ending the press plays go 0, raises BtnOffEdge and
                        // schedules the "lo_" loop through m_bOn_lo_.
                        if ((IsNone() == true) || (GetOffEdge()))
                        {
                            Go(0);
                            m_bBtnOffEdge = true;
                            m_bOn_lo_ = true;
                            m_phase = emPhase.ON_00;
                        }
                        if (IsRelease())
                        {
                            m_phase = emPhase.ON_05;
                        }
                        break;
                    // Released-but-not-ended states: a renewed hold returns to the matching
                    // pressed phase, and no touch goes back to idle with the loop for the current
                    // side ("lo_" here, "lo_02" in ON_05).
                    case emPhase.ON_04:
                        if (IsHold())
                        {
                            m_phase = emPhase.ON_01;
                        }
                        if (IsNone() == true)
                        {
                            layout.Root.StartAllAnimLoop("lo_");
                            m_phase = emPhase.ON_00;
                        }
                        break;
                    case emPhase.ON_05:
                        if (IsHold())
                        {
                            m_phase = emPhase.ON_03;
                        }
                        if (IsNone() == true)
                        {
                            layout.Root.StartAllAnimLoop("lo_02");
                            m_phase = emPhase.ON_00;
                        }
                        break;
                    case emPhase.ANIM_GO:
                        {
                            if (layout.Root.CheckAnimation() == false)
                            {
                                // Same naming as the arrows: target 2 gives "lo_02".
                                layout.Root.StartAllAnimLoop("lo_" + m_go_target.ToString("D02"));
                                m_phase = emPhase.ON_01 + m_go_target;
                            }
                        }
                        break;
                    case emPhase.ANIM_EN:
                        {
                            if (layout.Root.CheckAnimation() == false)
                            {
                                EnableTouchCheck(false);
                                Off();
                            }
                        }
                        break;
                    case emPhase.OFF_00:
                        layout.Root.enabled = false;
                        break;
                }
            }

            /// <summary>
            /// State設定
            /// </summary>
            public void SetState(int state)
            {
                // Called every ON_00 frame by the panel with (int)m_state, so it is 0 or 1.
                m_iState = state;
            }

            /// <summary>
            /// バナー画像の読込
            /// </summary>
            /// <param name="bunnerId">バナーID</param>
            public void SetBunnerTexture(long bunnerId)
            {
                // Name is "Dl_Tex_announce_", the banner id, "_", the language setting and ".xab";
                // for id 12 it begins "Dl_Tex_announce_12_". LoadedBunnerTexture is the callback.
                string tmpName = "Dl_Tex_announce_" + bunnerId + "_" + Singleton<BelratorGlobal>.Instance.SettingLanguage;
                this.bundle.Request(tmpName + ".xab", AssetBundleRequest.CreateCallBack<int>(this.LoadedBunnerTexture, 0), true);
            }

            /// <summary>
            /// 共通データのコールバック
            /// </summary>
            protected void LoadedCommonUVData(AssetBundleRequest rq, int index)
            {
                // On a load error m_uvData keeps its previous value, which is null if nothing
                // loaded before.
                if (rq.HasError())
                {
                    return;
                }

                // Only the first loaded object is used, and its text form is kept as the UV data.
                UnityEngine.Object tmpObj = rq.Response.Objects[0];
                m_uvData = tmpObj.ToString();
            }

            /// <summary>
            /// バナー画像のコールバック
            /// </summary>
            protected void LoadedBunnerTexture(AssetBundleRequest rq, int param)
            {
                UnityEngine.Debug.Log("callback LoadedBunnerTexture");
                if (rq.HasError())
                {
                    return;
                }
                // The "as" cast leaves m_Texture null when the first object is not a Texture2D.
                m_Texture = rq.Response.Objects[0] as UnityEngine.Texture2D;
            }
        }

        /// <summary>
        /// State
        /// </summary>
        private enum emState
        {
            /// <summary>
            /// emPush (value 0, also the field default) is set by Push and disables arrows and
            /// container touch. emPop (value 1) is set by Pop and enables them plus auto-advance.
            /// </summary>
            emPush,                         // 引いている状態
            emPop,                          // 押している状態
        }

        #region member

        /// <summary>
        /// 経過時間
        /// </summary>
        private float Counter;

        /// <summary>
        /// フォロー時間
        /// </summary>
        private float NextTime = 5f;

        /// <summary>
        /// 左へ行くボタン
        /// </summary>
        clQGuiMapEventBtnLeft m_yaji_left;

        /// <summary>
        /// 右へ行くボタン
        /// </summary>
        clQGuiMapEventBtnRight m_yaji_right;

        /// <summary>
        /// 板面
        /// </summary>
        clQGuiMapEventBtnKokuti m_kokuti;

        /// <summary>
        /// バナーボタンコンテナ
        /// </summary>
        clQGuiMapEventInfoBtnContainer m_container;

        /// <summary>
        /// 押されたボタン（ボタンのフォローが終了してから終了させるため）
        /// </summary>
        clQGuiButton m_touchBtn;

        /// <summary>
        /// マスク
        /// </summary>
        clQGuiBase m_mask;

        /// <summary>
        /// バナー数
        /// </summary>
        int bunner_count;

        /// <summary>
        /// ガイド用ページ
        /// </summary>
        List<LanbeTix.Gfx.ImageView> m_page_guide;

        /// <summary>
        /// State変数
        /// </summary>
        emState m_state;

        #endregion

        #region property
        #region metod

        /// <summary>
        /// バナー数プロパティ
        /// </summary>
        public int BunnerCount
        {
            // Setting this does not rebuild the page guide, while ChangeBunnerGuide indexes
            // m_page_guide up to this count.
            get { return bunner_count; }
            set { bunner_count = value; }
        }

        /// <summary>
        /// State取得プロパティ
        /// </summary>
        public int State
        {
            // 0 when pushed, 1 when popped, matching what is passed to the toggle's SetState.
            get { return (int)m_state; }
        }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public clQGuiMapEventInfoBase()
            : base(
                PostRenderManager.emGuiLayer.DEFAULT
                )
        {

        }

        /// <summary>
        /// アクティブ時に呼び出されます
        /// </summary>
        protected override void Awake()
        {
            // Registers the base layout, then creates the four children. The names given to
            // AddChild identify each child to the base class.
            AssetBundleFileInfo tmpLayoutFileInfo0 = new AssetBundleFileInfo();
            tmpLayoutFileInfo0.bundle = "Layout_map";
            tmpLayoutFileInfo0.layout = "map_sw_kokuti_base_layout";
            tmpLayoutFileInfo0.anim_list.Add("map_sw_kokuti_base_anim");
            tmpLayoutFileInfo0.pack_list.Add("map_com_pack");

            bundle_file_info_list.Add(tmpLayoutFileInfo0);

            m_yaji_left = new clQGuiMapEventBtnLeft(PostRenderManager.emGuiLayer.DEFAULT);
            AddChild("yaji00", m_yaji_left);
            m_yaji_right = new clQGuiMapEventBtnRight(PostRenderManager.emGuiLayer.DEFAULT);
            AddChild("yaji01", m_yaji_right);
            m_kokuti = new clQGuiMapEventBtnKokuti();
            AddChild("btn", m_kokuti);
            m_container = new clQGuiMapEventInfoBtnContainer();
            AddChild("mask", m_container);

            // Starts the auto-advance timer from zero.
            Counter = 0f;
        }

        /// <summary>
        /// 毎フレーム呼び出され続けます
        /// </summary>
        protected override void DoUpdate()
        {
            LanbeTix.TouchInfo tmpTi = InputManager.Instance.GetTouchInfo(0);

            // Touch input is forwarded to the layout only when there is a touch record for this
            // frame.
            if (tmpTi != null)
            {
                layout.Root.TouchUpdate(tmpTi);
            }
            switch (m_phase)
            {
                case emPhase.ANIM_IN:
                    {
                        // After the entry animation, touch is enabled with the second argument
                        // true, the same form used when paging locks and unlocks input below.
                        if (layout.Root.CheckAnimation() == false)
                        {
                            layout.Root.StartAllAnimLoop("lo_");

                            EnableTouchCheck(true, true);
                            m_phase = emPhase.ON_00;
                        }
                    }
                    break;
                case emPhase.ON_00:
                    // Forwarding state first lets the toggle button choose its animation path from
                    // this frame's state.
                    m_kokuti.SetState((int)m_state);
                    // Auto-advance runs only when popped with two or more banners. Counter sums
                    // frame times, so at 60 fps about 300 frames reach NextTime of 5 seconds. The
                    // container then pages left, the guide updates and the timer restarts.
                    if(m_state == emState.emPop && bunner_count > 1)
                    {
                        Counter += UnityEngine.Time.deltaTime;
                        if(Counter >= NextTime)
                        {
                            m_container.FllowLeft();
                            ChangeBunnerGuide();
                            Counter = 0f;
                        }
                    }
                    // The left arrow or a flick reported as 1 pages right; the right arrow or a
                    // flick of -1 pages left. In both cases the SE plays, the guide follows and
                    // the timer restarts.
                    if (m_yaji_left.GetOffEdge() || m_container.FlickCheck() == 1)
                    {
                        GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER, false);
                        m_container.FllowRight();
                        ChangeBunnerGuide();
                        m_touchBtn = m_yaji_right;

                        // Input stays locked in ANIM_TOUCH until the recorded button reports
                        // IsWaiting, so a second tap cannot page again during its animation.
                        EnableTouchCheck(false, true);
                        m_phase = emPhase.ANIM_TOUCH;
                        Counter = 0f;
                    }
                    else if (m_yaji_right.GetOffEdge() || m_container.FlickCheck() == -1)
                    {
                        GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER, false);
                        m_container.FllowLeft();
                        ChangeBunnerGuide();
                        m_touchBtn = m_yaji_left;

                        EnableTouchCheck(false, true);
                        m_phase = emPhase.ANIM_TOUCH;
                        Counter = 0f;
                    }
                    else if (m_kokuti.BtnOffEdge)
                    {
                        if (m_state == emState.emPush)
                        {
                            Pop();
                            Counter = 0f;
                        }
                        else if (m_state == emState.emPop)
                        {
                            Push();
                            Counter = 0f;
                        }
                        m_kokuti.BtnOffEdge = false;
                    }
                    break;
                case emPhase.ON_01:
                    // A press ending here plays go 2; ON_02 then plays go 3 when popped, or loops
                    // "lo_02" and returns to ON_00 when pushed.
                    if ((IsNone() == true) || (GetOffEdge()))
                    {
                        Go(2);
                    }
                    if (IsRelease())
                    {
                    }
                    break;
                case emPhase.ON_02:
                    if (m_state == emState.emPop)
                    {
                        Go(3);
                    }
                    else
                    {
                        layout.Root.StartAllAnimLoop("lo_02");
                        m_phase = emPhase.ON_00;
                    }
                    break;
                case emPhase.ANIM_TOUCH:
                    if (m_touchBtn.IsWaiting())
                    {
                        EnableTouchCheck(true, true);
                        m_phase = emPhase.ON_00;
                    }
                    break;
                // Unlike the buttons, the panel turns off immediately without waiting for an exit
                // animation.
                case emPhase.ANIM_EN:
                    {
                        Off();
                    }
                    break;
                case emPhase.OFF_00:
                    layout.Root.enabled = false;
                    break;
            }

            //pushの場合のボタンの状態を追加する
            if (m_state == emState.emPush)
            {
                // Runs after the switch on every frame, so while pushed the arrows and container
                // stay untouchable even after ANIM_TOUCH re-enables the panel.
                m_yaji_left.EnableTouchCheck(false);
                m_yaji_right.EnableTouchCheck(false);
                m_container.EnableTouch = false;
            }
            else if(m_state == emState.emPop)
            {
                m_yaji_left.EnableTouchCheck(true);
                m_yaji_right.EnableTouchCheck(true);
                m_container.EnableTouch = true;
            }
        }

        /// <summary>
        /// バナー情報リストの設定
        /// </summary>
        /// <param name="info">バナー情報リスト</param>
        public void SetBunnerListInfo(List<BannerInfo> info)
        {
            // The container receives the list first; the count set next decides how many guide
            // images CreatePageGuide makes.
            m_container.InitBunnerInfo(info);
            bunner_count = info.Count;
            CreatePageGuide();

            // With exactly one banner there is nothing to page, so both arrows are turned off and
            // detached. With zero banners they stay.
            if(bunner_count == 1)
            {
                m_yaji_left.Off();
                m_yaji_right.Off();
                RemoveChild("yaji00", m_yaji_left);
                RemoveChild("yaji01", m_yaji_right);
            }
        }

        /// <summary>
        /// ガイド用ページ作成
        /// </summary>
        public void CreatePageGuide()
        {
            float BaseX;
            float Distance;
            int   flg = 1;

            // Rebuilt on each call; the images are added as views under the first page marker.
            m_page_guide = new List<ImageView>();

            ViewBase tmpBaseView = layout.Root.FindViewByExId("sw_kokuti_base_page1");
            ViewBase tmpBaseView2 = layout.Root.FindViewByExId("sw_kokuti_base_page2");

            TexUVList tmpUV = uvMan.GetTexUVList("map_com_pack");
            TexUVData tmpUVData = uvMan.GetUVData("map_evkokuti_page_on");

            // Spacing between indicators is the X distance between the two page marker views in
            // the layout.
            Distance = tmpBaseView2.X - tmpBaseView.X;
            // Even counts start at offset 0 with the sign flipped first; odd counts start half a
            // spacing over. Images then alternate sides.
            if(bunner_count % 2 == 0)
            {
                BaseX = 0f;
                flg = -1;
            }
            else
            {
                BaseX = Distance / 2;
                flg = 1;
            }

            for (int i = 0; i < bunner_count; i++)
            {
                ImageView m_image = new ImageView();
                int baseOffset = i + 1;
                // (i + 1) / 2 is integer division, so offsets grow 0, 1, 1, 2, 2 with alternating
                // sign. With 3 banners and spacing 20: BaseX 10, giving 10, -10, 30. With 4: 0,
                // 20, -20, 40.
                float moveX = Distance * (baseOffset / 2) * flg;

                m_image.MoveX = BaseX + moveX;
                // Size is the pack texture size scaled by the UV entry's width and height for the
                // "on" image.
                m_image.Width = ((float)tmpUV.width * tmpUVData.width);
                m_image.Height = ((float)tmpUV.height * tmpUVData.height);
                
                ((AbsoluteLayout)tmpBaseView).AddView(m_image);
                // ID keeps the creation order, which differs from the list order after sorting.
                m_image.ID = i.ToString();
                m_image.enabled = true;
                m_image.Show = true;

                m_image.DrawLayer = (int)this.Layer;

                m_page_guide.Add(m_image);
                flg *= -1;
            }

            // Sorting by MoveX puts the list in left-to-right order, so list index i matches
            // banner index i in ChangeBunnerGuide. The comparator truncates the difference to int.
            m_page_guide.Sort((ImageView x, ImageView y) =>
            {
                return (int)(x.MoveX - y.MoveX);
            });

            // Applies the on/off textures for the container's current index right away.
            ChangeBunnerGuide();
        }

        /// <summary>
        /// 表示変更
        /// </summary>
        void ChangeBunnerGuide()
        {
            // The image at the container's ListIndex gets the "on" texture and all others "off".
            // CreatePageGuide must have built at least bunner_count images first.
            for(int i = 0; i < bunner_count; i++)
            {
                if(i == m_container.ListIndex)
                {
                    m_page_guide[i].SetTexture(uvMan.GetTexUVList("map_com_pack"), uvMan.GetUVData("map_evkokuti_page_on"));
                }
                else
                {
                    m_page_guide[i].SetTexture(uvMan.GetTexUVList("map_com_pack"), uvMan.GetUVData("map_evkokuti_page_off"));
                }
            }
        }

        /// <summary>
        /// バナー情報リストの数
        /// </summary>
        public int GetBunnerListInfoCnt()
        {
            return m_container.GetBunnerInfoCnt();
        }

        /// <summary>
        /// バナー読込判定関数
        /// </summary>
        public bool IsReadyBunner()
        {
            // An empty list counts as ready at once, with nothing to attach.
            if (m_container.GetBunnerInfoCnt() == 0)
            {
                return true;
            }

            // Once both the common and texture loads in the container are finished, the banner
            // data is attached. This runs on every call that finds both loads done.
            if (m_container.CommonLoadedEnd() && m_container.TextureLoadedEnd())
            {
                m_container.AttachBunnderData();
                return true;
            }

            return false;
        }

        /// <summary>
        /// 引くアニメーション
        /// </summary>
        public void Pop(bool is_default = false)
        {
            // Plays "go_01_02" and marks the panel popped. is_default also makes the toggle loop
            // "lo_02" on its next ON_00 frame.
            layout.Root.StartAllAnimGoStop("go_01_02");
            m_state = emState.emPop;
            if(is_default == true)
            {
                m_kokuti.ForceLoop02 = true;
            }
        }

        /// <summary>
        /// 引いてるアニメーション
        /// </summary>
        public void Push()
        {
            // Plays "go_03_00" and marks the panel pushed, which disables arrows and container
            // touch from this frame's DoUpdate on.
            layout.Root.StartAllAnimGoStop("go_03_00");
            m_state = emState.emPush;
        }


        /// <summary>
        /// バナーの押下情報の登録
        /// </summary>
        public void SetDelegate(InputDelegate clDelegate)
        {
            // The delegate goes to the container, which handles banner presses.
            m_container.SetDelegate(clDelegate);
        }
        #endregion
    }
}
