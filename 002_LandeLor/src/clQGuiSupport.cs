/*
 * Builds the support menu: five buttons and a text block shown in the "scrspace" scroll view. The
 * constructor creates these six objects and starts loading them. IsLoaded reports when all of them
 * are ready, and Setting then assigns their message keys and adds them to the scroll view.
 * DoUpdate forwards touch every frame and runs a phase machine. The pressed button's index goes to
 * the delegate's OffEdgeFunc on release and to AnimeEndFunc after the button's animation. Out
 * plays the exit animation, takes out and removes the scroll contents and children, then turns the
 * menu off.
 */
using System.Collections.Generic;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

// サポートメニューで使用するクラス
namespace LandeLor
{
    public class clQGuiSupport : clQGuiBase
    {
        #region 外部公開用メンバ

        #endregion

        #region 内部メンバ
        /// <summary>
        /// Receives the button index in both callbacks. It is null-tested before each call.
        /// </summary>
        InputDelegate m_btnDelegate;                                                    // デリゲート

        /// <summary>
        /// Always five buttons. The order sets the index passed to the delegate and the message
        /// each button gets in Setting.
        /// </summary>
        List<clQGuiSupportButton01> m_btns;                                             // 必要なボタン
        clQGuiSupportText m_text;                                                       // テキスト

        /// <summary>
        /// Recorded on press, and used in ANIM_TOUCH to wait for its animation and to find its
        /// index.
        /// </summary>
        clQGuiButton m_TouchButton;                                                     // 現在押下中のボタン

        #endregion

        //=================================================================================
        // 外部向け関数群
        //=================================================================================
        #region 外部公開用メンバ関数

        // コンストラクタ
        public clQGuiSupport() : base(PostRenderManager.emGuiLayer.DEFAULT)
        {
            // Loading repeats these steps and replaces both lists with new objects, which makes
            // IsLoaded false again until they finish loading.
            m_btns = new List<clQGuiSupportButton01>();
            int i = 0;
            for (i = 0; i < 5; ++i)
            {
                m_btns.Add(new clQGuiSupportButton01());
            }
            m_text = new clQGuiSupportText();

            foreach (clQGuiSupportButton01 obj in m_btns)
            {
                obj.Load();
            }
            m_text.Load();
        }

        // オーバーライドされている固定パラメータ設定系関数
        protected override void Awake()
        {
            // 必要なライアウトを生成
            clQGuiBase.AssetBundleFileInfo Bundle = new clQGuiBase.AssetBundleFileInfo();
            Bundle.bundle = "Layout_support";
            Bundle.layout = "support_root_sup_layout";
            Bundle.pack_list.Add("support_pack");
            bundle_file_info_list.Add(Bundle);

            clQGuiBase.AssetBundleFileInfo BundleCom = new clQGuiBase.AssetBundleFileInfo();
            BundleCom.bundle = "Layout_common";
            BundleCom.pack_list.Add("common_00_pack");
            bundle_file_info_list.Add(BundleCom);
        }

        // オーバーライドされているアップデート処理
        protected override void DoUpdate()
        {
            // Touch is forwarded before the switch, so child views receive it in every phase.
            TouchInfo touch = InputManager.Instance.GetTouchInfo(0);
            if (touch != null)
            {
                layout.Root.TouchUpdate(touch);                                 // 他のビューのタッチのためにタッチアップデートを呼んである
            }

            switch (m_phase)
            {
            case emPhase.ANIM_IN:
                if (layout.Root.CheckAnimation() == false)
                {
                    EnableTouchCheck(true, true);                               // タッチ有効
                    m_phase = emPhase.ON_00;                                    // サポート待ち
                }
                break;
            case emPhase.ON_00:
                // inputState.isPushTouch()より取得処理が軽いのでこちらにしています。
                // 毎秒行う処理ではないので、奥側制限も甘めで調整。
                for (int i = 0; i < m_btns.Count; ++i)
                {
                    // Scans buttons 0 to 4. The first released button wins, and break stops the
                    // scan, so one press is handled per frame.
                    if (m_btns[i].GetOffEdge())
                    {
                        m_TouchButton = m_btns[i];
                        EnableTouchCheck(false, true);                          // メニュー操作不能
                        m_phase = emPhase.ANIM_TOUCH;                           // サポートボタンアニメ終了待ち

                        if (m_TouchButton != null)
                        {
                            GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER);    // 決定SEを鳴らす
                        }

                        if (m_btnDelegate != null)
                        {
                            // The loop index is passed. For example, a press on the third button
                            // passes 2, which Setting labels with "support_menu_btn_etccontact".
                            m_btnDelegate.OffEdgeFunc(i);
                        }
                        break;
                    }
                }
                break;
            case emPhase.ANIM_TOUCH:
                if (m_TouchButton.IsWaiting() == true)                              // アニメーションが終了しているか確認
                {
                    EnableTouchCheck(true, true);                                   // メニュー操作有効
                    m_phase = emPhase.ON_00;                                        // サポート待ち
                    // The index is recovered by reference from m_btns, so it matches the value
                    // given to OffEdgeFunc when the list has not changed.
                    int index = m_btns.FindIndex((clQGuiSupportButton01 obj) =>
                        {
                            return (obj == m_TouchButton);
                        });
                    if (m_btnDelegate != null)
                    {
                        m_btnDelegate.AnimeEndFunc(index);
                    }
                }
                break;
            }
        }

        //Outのオーバーライドでアウトを可能にする
        override public void Out()
        {
            // Returns immediately when already off, so a second Out does nothing.
            if (IsOff() == true)
            {
                return;
            }

            // Starts the exit animations whose names start with "en_".
            layout.Root.StartAllAnimGoStop("en_");//アウトアニメスタート

            foreach (clQGuiSupportButton01 obj in m_btns)
            {
                obj.Out();
            }
            m_text.Out();

            // Removal here passes true, while RemoveObj passes false.
            foreach (clQGuiSupportButton01 obj in m_btns)
            {
                RemoveFromScrollView("scrspace", obj, true);
            }
            RemoveFromScrollView("scrspace", m_text, true);

            // Children added with AddChild are also taken out before the final Off.
            for (int i = 0; i < child_list.Count; ++i)
            {
                child_list[i].Out();
            }

            Off();//オブジェクトは死ぬので終わったらさようなら。。
        }

        // スクリール表示用ビューを直接追加
        public void AddObj(clQGuiBase obj)
        {
            AddInScrollViewY("scrspace", obj);
        }

        // スクロールビューの表示オブジェクトを削除
        public void RemoveObj(clQGuiBase obj)
        {
            RemoveFromScrollView("scrspace", obj, false);
        }

        // デリゲートの登録
        public void SetDelegate(InputDelegate btn)
        {
            m_btnDelegate = btn;
        }

        // 読み込みが完了しているかのフラグの参照
        public bool IsLoaded()
        {
            // Returns false as soon as any button, or the text block, is not ready.
            foreach (clQGuiSupportButton01 obj in m_btns)
            {
                if (obj.IsReady() == false)
                {
                    return false;
                }
            }
            if (m_text.IsReady() == false)
            {
                return false;
            }
            return true;
        }

        // ボタンとテキスト要素を追加する
        public void Loading()
        {
            m_btns = new List<clQGuiSupportButton01>();
            int i = 0;
            for (i = 0; i < 5; ++i)
            {
                m_btns.Add(new clQGuiSupportButton01());
            }
            m_text = new clQGuiSupportText();

            foreach (clQGuiSupportButton01 obj in m_btns)
            {
                obj.Load();
            }
            m_text.Load();
        }

        // 追加したオブジェクトを読み込むこと
        public void Setting()
        {
            // Requires all five buttons to exist. Call it once IsLoaded is true; each argument is
            // the message key for one button.
            m_btns[0].ChangeText("support_menu_btn_accounting");
            m_btns[1].ChangeText("support_menu_btn_handingover");
            m_btns[2].ChangeText("support_menu_btn_etccontact");
            m_btns[3].ChangeText("support_menu_btn_opinionrequest");
            m_btns[4].ChangeText("support_menu_btn_cashclear");

            m_text.SetFAQText("support_menu_attention");

            // The text block is added first, then buttons 0 to 4 in index order.
            AddObj(m_text);
            AddObj(m_btns[0]);
            AddObj(m_btns[1]);
            AddObj(m_btns[2]);
            AddObj(m_btns[3]);
            AddObj(m_btns[4]);
        }

        #endregion

    }
}
