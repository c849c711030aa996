/*
 * Shows a comment-board popup. clQGuiStatusComPop is a thin wrapper on layer POPUP5: it loads the
 * root comment layout and hosts a clQGuiStatusComment child, created on POPUP3, under the name
 * "comment", and it forwards delegates and text to that child. clQGuiStatusComment runs a phase
 * machine in DoUpdate. It waits for the intro animation, then in ON_00 watches taps on the text
 * area and on its OK and back buttons. After a button press it waits in ANIM_TOUCH for that
 * button's animation before calling the matching delegate's AnimeEndFunc. clQGuiStatusCommentBtn
 * is the OK button, with its own layout and animation.
 */
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
    public class clQGuiStatusComPop : clQGuiBase
    {
        #region 外部公開用メンバ

        #endregion

        #region 内部メンバ

        /// <summary>
        /// Created in Awake, so SetDelegate, SetInputText and GetInputText on the wrapper must not
        /// be called before Awake runs.
        /// </summary>
        clQGuiStatusComment m_comView;                              // コメント表示用ビュー
        #endregion

        //==============================================================================
        // 外部向け関数群
        //==============================================================================
        #region 外部公開用メンバ関数

        // コンストラクタ
        public clQGuiStatusComPop(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.POPUP5) : base(layer)
        {
        }

        // オーバーライドされている固定パラメータ設定系関数
        protected override void Awake()
        {
            // 必要なライアウトを生成
            clQGuiBase.AssetBundleFileInfo Bundle = new clQGuiBase.AssetBundleFileInfo();
            Bundle.bundle = "Layout_status";
            Bundle.layout = "status_root_sw_comment_layout";
            bundle_file_info_list.Add(Bundle);

            // ビューを作る
            m_comView = new clQGuiStatusComment(PostRenderManager.emGuiLayer.POPUP3);
            // The wrapper keeps no state of its own; everything it exposes goes to this child.
            AddChild("comment", m_comView);
        }

        // デリゲートの設定
        public void SetDelegate(InputDelegate okDelegate, InputDelegate backDelegate, InputDelegate textDelegate)
        {
            // Passes all three delegates through in the same order: OK, back, then text.
            m_comView.SetDelegate(okDelegate, backDelegate, textDelegate);
        }

        // テキスト表示をセット
        public void SetInputText(string txt)
        {
            m_comView.SetInputText(txt);
        }

        // テキスト表示を取得
        public string GetInputText()
        {
            return m_comView.GetInputText();
        }
        #endregion
    }

    // 掲示板
    public class clQGuiStatusComment : clQGuiBase
    {
        #region 外部公開用メンバ

        // 表示レイヤーの切り替え
        public PostRenderManager.emGuiLayer ComLayer
        {
            // The getter reports the base Layer value.
            get { return Layer; }
            // The setter stores the layer first and then pushes it to the root view as an int, so
            // the layout must already exist when this is assigned.
            set { Layer = value; layout.Root.SetDrawLayer((int)Layer); }
        }

        #endregion

        #region 内部メンバ

        /// <summary>
        /// Checked before the back button in ON_00, so if both report a release in the same frame,
        /// OK wins.
        /// </summary>
        clQGuiStatusCommentBtn m_btn;           // Okボタン
        clQGuiBackButton m_backBtn;             // 戻るボタン

        InputDelegate m_backDelegate;           // 戻るボタン用デリゲート
        InputDelegate m_okDelegate;             // Okボタン用デリゲート
        InputDelegate m_textDelegate;           // テキスト用デリゲート

        /// <summary>
        /// Set when a button press is detected in ON_00. ANIM_TOUCH then reads it to wait for that
        /// button's animation and to choose which delegate's AnimeEndFunc to call.
        /// </summary>
        clQGuiButton m_pushBtn;                 // 現在押下中のボタン

        bool m_bForceEnabled;                   // フォースはオンとオフの判定
        #endregion

        //=================================================================================
        // 外部向け関数群
        //=================================================================================
        #region 外部公開用メンバ関数

        // コンストラクタ
        public clQGuiStatusComment(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.POPUP3) : base(layer)
        {
        }

        // オーバーライドされている固定パラメータ設定系関数
        protected override void Awake()
        {
            // 必要なライアウトを生成
            clQGuiBase.AssetBundleFileInfo Bundle = new clQGuiBase.AssetBundleFileInfo();
            Bundle.bundle = "Layout_status";
            Bundle.layout = "status_sw_comment_layout";
            Bundle.pack_list.Add("status_pack");
            // The OK and back buttons are children whose layouts are added by their own classes.
            AddBundleFileInfo(Bundle);

            // ボタン系初期化
            m_btn = new clQGuiStatusCommentBtn();
            m_backBtn = new clQGuiBackButton();
            AddChild("btn", m_btn);
            AddChild("back", m_backBtn);
        }

        // オーバーライドされているアップデート処理
        protected override void DoUpdate()
        {
            // Phase flow: ANIM_IN waits for the intro animation, ON_00 accepts input, and
            // ANIM_TOUCH waits for the pressed button's animation before going back to ON_00.
            switch (m_phase)
            {
            case emPhase.ANIM_IN:
                // When CheckAnimation reports false, the intro has finished. Touch is enabled and
                // the looping animations whose names start with "lo_" are started.
                if (layout.Root.CheckAnimation() == false)
                {
                    EnableTouchCheck(true, true);
                    layout.Root.StartAllAnimLoop("lo_");                            // ループ開始
                    m_phase = emPhase.ON_00;                                        // メニューオン待ち
                }
                break;
            case emPhase.ON_00:
                TouchInfo touch = InputManager.Instance.GetTouchInfo(0);
                if (touch != null)
                {
                    layout.Root.TouchUpdate(touch);                                 // 他のビューのタッチのためにタッチアップデートを呼んである
                    // The text area is hit-tested separately from the buttons, using the touch's
                    // render position.
                    ViewBase area = layout.Root.FindViewByExId("sw_comment_comarea");
                    ViewBase tuch = layout.Root.TouchUpdate(touch);
                    if (area != null)
                    {
                        if (area.LayoutHitCheck(touch.renderPosition.x, touch.renderPosition.y) == true)
                        {
                            // Only the release of a touch inside the text area counts.
                            // m_textDelegate is called here without a null test, so it must be set
                            // before touches arrive. If its OffEdgeFunc returns false,
                            // AnimeEndFunc is called at once and break leaves the switch, which
                            // skips the button checks for this frame. If it returns true, control
                            // falls through to the button checks.
                            if (touch.IsEnded == true)
                            {
                                if (m_textDelegate.OffEdgeFunc() == false)
                                {
                                    m_textDelegate.AnimeEndFunc();
                                    break;
                                }
                            }
                        }
                    }

                }

                // Only one of the two buttons is handled per frame because of the else-if.
                if (m_btn.GetOffEdge())
                {
                    // ボタン
                    m_pushBtn = m_btn;
                    // Touch is disabled and the phase is moved before the delegate runs, so no
                    // second press can start while the animation plays.
                    EnableTouchCheck(false, true);                                  // メニューを操作不能にする
                    m_phase = emPhase.ANIM_TOUCH;                                   // メニュー番ボタンアニメ終了待ちにする
                    if (m_pushBtn != null)
                    {
                        GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER);    // 決定SEを鳴らす
                    }

                    // A false result from OffEdgeFunc ends DoUpdate for this frame. The phase is
                    // already ANIM_TOUCH, so AnimeEndFunc still fires once the button animation
                    // ends.
                    if (m_okDelegate != null && !m_okDelegate.OffEdgeFunc())
                    {
                        return;
                    }
                }
                else if (m_backBtn.GetOffEdge())
                {
                    // 戻る
                    m_pushBtn = m_backBtn;
                    EnableTouchCheck(false, true);                                  // メニューを操作不能にする
                    m_phase = emPhase.ANIM_TOUCH;                                   // メニュー番ボタンアニメ終了待ちにする
                    if (m_pushBtn != null)
                    {
                        GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_CANCEL);    // キャンセルSEを鳴らす
                    }

                    // Same rule as the OK branch, applied to the back delegate.
                    if (m_backDelegate != null && !m_backDelegate.OffEdgeFunc())
                    {
                        return;
                    }
                }
                break;
            case emPhase.ANIM_TOUCH:
                // IsWaiting true means the pressed button's animation has finished. Touch is
                // enabled again and the phase returns to ON_00 before the end callback runs.
                if (m_pushBtn.IsWaiting() == true)                                   // アニメーションが終了しているか確認
                {
                    EnableTouchCheck(true, true);                                       // メニュー操作をオンにする
                    m_phase = emPhase.ON_00;                                            // メニューオン待ち

                    // 終了デリゲートを呼ぶ
                    if (m_okDelegate != null || m_backDelegate != null)
                    {
                        // メニューシーンを呼ぶ
                        if (m_pushBtn == m_btn)
                        {
                            // Reached only when m_pushBtn is the OK button. That branch calls the
                            // OK delegate, so it is only safe when that delegate is set.
                            m_okDelegate.AnimeEndFunc();
                        }
                        else if (m_pushBtn == m_backBtn)
                        {
                            m_backDelegate.AnimeEndFunc();
                        }
                    }
                }
                break;                
            }
        }

        // デリゲートの設定
        public void SetDelegate(InputDelegate okDelegate, InputDelegate backDelegate, InputDelegate textDelegate)
        {
            // Stores all three delegates. The OK and back delegates are null-tested when a button
            // is pressed.
            m_okDelegate = okDelegate;
            m_backDelegate = backDelegate;
            m_textDelegate = textDelegate;
        }

        // テキスト表示をセット
        public void SetInputText(string txt)
        {
            // Writes the text area's string. If the view is not found, the call does nothing.
            TextView text =(TextView)layout.Root.FindViewByExId("sw_comment_comarea");
            if (text is TextView)
            {
                text.Text = txt;
            }
        }

        // テキスト表示を取得
        public string GetInputText()
        {
            // Reads the text area back and returns string.Empty when the view is not found.
            TextView text =(TextView)layout.Root.FindViewByExId("sw_comment_comarea");
            if (text is TextView)
            {
                return (string)text.Text;
            }
            return string.Empty;
        }
        #endregion
    }
    /// <summary>
    /// The OK button of the comment board. It registers the "status_sw_btn_b_layout" layout with
    /// its animation, and it adds them with AddBundleFileInfo rather than the list directly.
    /// </summary>
    public class clQGuiStatusCommentBtn : clQGuiButton
    {
        #region 外部公開用メンバ

        #endregion

        #region 内部メンバ

        #endregion

        //=================================================================================
        // 外部向け関数群
        //=================================================================================
        #region 外部公開用メンバ関数

        // 汎用コンストラクタ
        public clQGuiStatusCommentBtn() : base(PostRenderManager.emGuiLayer.DEFAULT)
        {
        }

        // オーバーライドされている固定パラメータ設定系関数
        protected override void Awake()
        {
            // 必要なライアウトを生成
            clQGuiBase.AssetBundleFileInfo Bundle = new clQGuiBase.AssetBundleFileInfo();
            Bundle.bundle = "Layout_status";
            Bundle.layout = "status_sw_btn_b_layout";
            Bundle.anim_list.Add("status_sw_btn_b_anim");
            Bundle.pack_list.Add("status_pack");
            AddBundleFileInfo(Bundle);
        }

        #endregion
    }
}
