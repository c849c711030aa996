/*
 * Builds the status screen menu. Awake loads the status root layout and the common pack, then
 * creates follow, block, board, invitation-code and rename buttons, a character view and three
 * ability bars as children. DoUpdate runs a phase machine. In ON_00, the buttons are tested in a
 * fixed order through CheckAndProcessOffEdge, which records the pressed button, locks touch, plays
 * the enter sound and calls the delegate's OffEdgeFunc. In ANIM_TOUCH, it waits for that button's
 * animation and calls the matching AnimeEndFunc. The invitation-code and rename buttons reuse the
 * block and follow delegates. SelectStatusType decides which of these buttons are marked unusable.
 */
using System;
using System.Collections.Generic;
using LanbeTix.Gfx;
using LanbeTix;
using LandeLor.Game;

// ステータス画面のメニュー部分
namespace LandeLor
{
    public class clQGuiStatusMenu : clQGuiBase
    {
        #region 外部公開用メンバ

        #endregion

        #region 内部メンバ
        clQGuiStatusBlockButton m_blockButton;          // ブロックボタン
        clQGuiStatusFollowButton m_followButton;        // フォローボタン
        clQGuiStatusCommentButton m_comButton;          // 掲示板ボタン
        /// <summary>
        /// The invitation-code and rename buttons reuse the board button class. Their label images
        /// are set in SelectStatusType.
        /// </summary>
        clQGuiStatusCommentButton m_invCodeButton;      // 招待コード通知ボタン
        clQGuiStatusCommentButton m_renameButton;       // 名前変更ボタン
        /// <summary>
        /// Always holds three bars, indexes 0 to 2, created in Awake.
        /// </summary>
        List<clQGuiAbilityBar> m_ability;               // 得意技表示用
        InputDelegate m_followDelegate;                 // フォローボタン用デリゲート
        InputDelegate m_blockDelegate;                  // ブロックボタン用デリゲート
        InputDelegate m_comDelegate;                    // 掲示板用デリゲート
        InputDelegate m_forumDelegate;                  // おねだり掲示板用デリゲート
        /// <summary>
        /// Set by CheckAndProcessOffEdge and read in ANIM_TOUCH to choose the end callback.
        /// </summary>
        clQGuiButton m_PushButton;                      // 現在押下中のボタン
        clQGuiCharacter m_chara;

        bool m_bEnabledComView;

        /// <summary>
        /// Read-only aliases. The invitation-code button uses the block delegate and the rename
        /// button uses the follow delegate, so SetDelegate's block and follow arguments serve both
        /// buttons of each pair.
        /// </summary>
        private InputDelegate m_invCodeDelegate { get { return m_blockDelegate; } }
        private InputDelegate m_renameDelegate { get { return m_followDelegate; } }

        #endregion

        //=================================================================================
        // 外部向け関数群
        //=================================================================================
        #region 外部公開用メンバ関数

        // 汎用コンストラクタ
        public clQGuiStatusMenu() : base(PostRenderManager.emGuiLayer.DEFAULT)
        {
        }

        // オーバーライドされている固定パラメータ設定系関数
        protected override void Awake()
        {
            // 必要なライアウトを生成
            clQGuiBase.AssetBundleFileInfo Bundle = new clQGuiBase.AssetBundleFileInfo();
            Bundle.bundle = "Layout_status";
            Bundle.layout = "status_root_status_layout";
            Bundle.pack_list.Add("status_pack");
            bundle_file_info_list.Add(Bundle);

            // 共通リソース
            clQGuiBase.AssetBundleFileInfo BundleCom = new clQGuiBase.AssetBundleFileInfo();
            BundleCom.bundle = "Layout_common";
            BundleCom.pack_list.Add("common_00_pack");
            bundle_file_info_list.Add(BundleCom);

            m_blockButton = new clQGuiStatusBlockButton();
            m_followButton = new clQGuiStatusFollowButton();
            m_comButton = new clQGuiStatusCommentButton();
            m_chara = new clQGuiCharacter();

            m_invCodeButton = new clQGuiStatusCommentButton();
            m_renameButton = new clQGuiStatusCommentButton();

            // 得意技表示系
            m_ability = new List<clQGuiAbilityBar>();
            m_ability.Add(new clQGuiAbilityBar());
            m_ability.Add(new clQGuiAbilityBar());
            m_ability.Add(new clQGuiAbilityBar());

            // The follow and rename buttons are both added under "btn_fl", and the block and
            // invitation-code buttons under "btn_bl". SelectStatusType sets nouse on one button of
            // each pair.
            AddChild("btn_fl", m_followButton);
            AddChild("btn_bl", m_blockButton);
            AddChild("btn_com", m_comButton);
            AddChild("btn_fl", m_renameButton);
            AddChild("btn_bl", m_invCodeButton);
            AddChild("ch", m_chara);
            AddChild("abi1", m_ability[0]);
            AddChild("abi2", m_ability[1]);
            AddChild("abi3", m_ability[2]);

            m_bEnabledComView = true;

            m_chara.NoUseLoading();
        }

        // ボタンの押下確認と押下時の処理
        private bool CheckAndProcessOffEdge(InputDelegate id, clQGuiButton button, out bool needReturn)
        {
            // Returns false with no side effects when the button was not released. Otherwise it
            // records the button, disables touch, enters ANIM_TOUCH, plays the enter sound and
            // returns true. needReturn becomes true only when the delegate is set and its
            // OffEdgeFunc returns false. For example, a null delegate gives true with needReturn
            // false.
            needReturn = false;
            if (button.GetOffEdge() == false)
            {
                return false;
            }

            m_PushButton = button;
            EnableTouchCheck(false, true);                                      // メニューを操作不能にする
            m_phase = emPhase.ANIM_TOUCH;                                       // ボタンアニメ終了待ちにする
            if (button != null)
            {
                GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER);    // 決定SEを鳴らす
            }

            if (id != null)
            {
                needReturn = !id.OffEdgeFunc();
            }
            return true;
        }

        // 編集系ボタンのタッチ有効切り替え
        public void SetEditButtonSetTouchEnabled(bool on)
        {
            // Toggles touch on the three editing buttons only: board, invitation code and rename.
            m_comButton.EnableTouchCheck(on, true);
            m_invCodeButton.EnableTouchCheck(on, true);
            m_renameButton.EnableTouchCheck(on, true);
        }

        // オーバーライドされているアップデート処理
        protected override void DoUpdate()
        {
            bool retFlag;
            // Same phase flow as the other menus: ANIM_IN, then ON_00, then ANIM_TOUCH, then back
            // to ON_00.
            switch (m_phase)
            {
            case emPhase.ANIM_IN:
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
                }

                // Follow and block are tested only while IsEnableDelegate is true. ANIM_TOUCH
                // clears it after a press, so each can fire once until EnbaleFollowBtnDelegate or
                // EnableBlockBtnDelegate sets it again. Their presses also lock the main menu's
                // touch, which this method does not unlock.
                if (m_followButton.IsEnableDelegate == true && CheckAndProcessOffEdge(m_followDelegate, m_followButton, out retFlag))
                {
                    // フォローボタン
                    BelratorGlobal.Instance.MainMenu.EnableTouchCheck(false, true);
                    if (retFlag)
                    {
                        return;
                    }
                }
                else if (m_blockButton.IsEnableDelegate == true && CheckAndProcessOffEdge(m_blockDelegate, m_blockButton, out retFlag))
                {
                    // ブロックボタン
                    BelratorGlobal.Instance.MainMenu.EnableTouchCheck(false, true);
                    if (retFlag)
                    {
                        return;
                    }
                }
                else if (CheckAndProcessOffEdge(m_comDelegate, m_comButton, out retFlag))
                {
                    // 掲示板ボタン
                    if (retFlag)
                    {
                        return;
                    }
                }
                else if (CheckAndProcessOffEdge(m_invCodeDelegate, m_invCodeButton, out retFlag))
                {
                    // 招待コード通知ボタン
                    if (retFlag)
                    {
                        return;
                    }
                }
                else if (CheckAndProcessOffEdge(m_renameDelegate, m_renameButton, out retFlag))
                {
                    // 名前変更ボタン
                    if (retFlag)
                    {
                        return;
                    }
                }
                break;
            case emPhase.ANIM_TOUCH:
                // After the pressed button's animation ends, touch is enabled and the phase
                // returns to ON_00 before the end callback runs.
                if (m_PushButton.IsWaiting() == true)                                   // アニメーションが終了しているか確認
                {
                    EnableTouchCheck(true, true);                                       // メニュー操作をオンにする
                    m_phase = emPhase.ON_00;                                            // メニューオン待ち

                    // 終了デリゲートを呼ぶ
                    if (m_followDelegate != null || m_blockDelegate != null || m_comDelegate != null || m_forumDelegate != null)
                    {
                        // フォローボタン・・・フォローした場合は、ブロックができなくする
                        if (m_PushButton == m_followButton)
                        {
                            // The follow button's current IsLight state is passed along, and
                            // further follow presses are ignored until re-enabled.
                            m_followDelegate.AnimeEndFunc(m_followButton.IsLight);
                            m_followButton.IsEnableDelegate = false;
                        }
                        // ブロックボタン・・・ブロックした場合は、フォローができなくする
                        else if (m_PushButton == m_blockButton) 
                        {
                            m_blockDelegate.AnimeEndFunc(m_blockButton.IsLight);
                            m_blockButton.IsEnableDelegate = false;
                        }
                        // 掲示板
                        else if (m_PushButton == m_comButton)
                        {
                            m_comDelegate.AnimeEndFunc();
                        }
                        // 招待コード通知
                        else if (m_PushButton == m_invCodeButton)
                        {
                            // The invitation-code press ends through the block delegate, with no
                            // argument.
                            m_blockDelegate.AnimeEndFunc();
                        }
                        // 名前の変更
                        else if (m_PushButton == m_renameButton)
                        {
                            // The rename press ends through the follow delegate, with no argument.
                            m_followDelegate.AnimeEndFunc();
                        }
                    }
                }
                break;                
            }
        }

        // プレイヤー情報系変更
        public void ChangePlayerLevel(int lv)
        {
            string msg = MessageManager.Instance.GetMessage("T_my_menu", "mm_cmn_user_lv");
            // The level is inserted into the "mm_cmn_user_lv" message by TextReplace.Num.
            string replaceMsg = TextReplace.Instance.Num(msg, lv);
            SetText("root_status_pl_lv", replaceMsg, true, false);
        }
        public void ChangePlayerName(string name)
        {
            // The name view is looked up on layout rather than layout.Root, unlike the other
            // lookups in this class.
            TextView text = (TextView)layout.FindViewByExId("root_status_pl_name");

            // フォントサイズと先頭一字分の大きさの位置関係
            float lengthPerCharactor = text.Width / name.Length;

            // 名前表示用の文字の大きさは２４、テキストが長い場合にスペースを詰めるようにする
            if (lengthPerCharactor < text.TextSize)
            {
                SetText("root_status_pl_name", name, false, true);
            }
            else
            {
                SetText("root_status_pl_name", name, false, false);
            }
        }
        public void ChangePlayerCode(string code)
        {
            SetText("root_status_pl_code", code, true, false);
        }
        public void ChangePlayerIntroduction(string intro)
        {
            SetText("root_status_pl_msg", intro, true, false);
        }
        public void ChangePlayerInfo(int lv, string name, string code, string intro)
        {
            // Updates level, name, code and introduction in that order, each through its own
            // method.
            ChangePlayerLevel(lv);
            ChangePlayerName(name);
            ChangePlayerCode(code);
            ChangePlayerIntroduction(intro);
        }

        // キャラ情報系変更
        public void ChangeCharaTexture(TexUVList list, TexUVData data)
        {
            m_chara.SetCharaTexture(list, data);
        }
        public void SetCharaInfo(int rairity)
        {
            // Sets the rarity, then hides the checkbox, the favorite mark, the rarity and the
            // status on the character view.
            m_chara.SetRarity(rairity); // レアリティ設定
            m_chara.SetDispCheckbox(false);    // チェックボックスの表示
            m_chara.SetDispFavorite(false);    // お気に入り表示
            m_chara.HideRarity();
            m_chara.HideStatus();
        }
        public void ChangeCharaLevel(int lv)
        {
            //レベル：～
            string msg = MessageManager.Instance.GetMessage("T_my_menu", "mm_status_monster_lv");
            // The same message-and-replace pattern as the player level, using the monster level
            // message.
            string replaceMsg = TextReplace.Instance.Num(msg, lv);
            SetText("root_status_ch_lv", replaceMsg, true, false);
        }
        public void ChangeCharaHp(int hp)
        {
            //hp：
            string msg = MessageManager.Instance.GetMessage("T_my_menu", "mm_status_monster_lbl_hp");

            SetText("root_status_ch_hp", msg, true, false);
            // The format "{0,7}" right-aligns the number in seven characters. For example, 1234
            // becomes "   1234", which keeps numbers of different lengths lined up.
            SetText("root_status_ch_hp_num", string.Format("{0,7}", hp), true, false);
        }
        public void ChangeCharaAttack(int atk)
        {
            //atk：
            string msg = MessageManager.Instance.GetMessage("T_my_menu", "mm_status_monster_lbl_atk");

            SetText("root_status_ch_atk", msg, true, false);
            SetText("root_status_ch_atk_num", string.Format("{0, 7}", atk), true, false);
        }
        public void ChangeCharaInfo(string texBank, string texKey, int lv, int hp, int atk)
        {
            ChangeCharaLevel(lv);
            ChangeCharaHp(hp);
            ChangeCharaAttack(atk);
        }

        // フォロー状態を直接セットする
        public void SetFollowState(bool flag)
        {
            // IsLight is the value later passed to the follow delegate's AnimeEndFunc, so setting
            // it here changes what the next press reports.
            m_followButton.IsLight = flag;
            m_followButton.ChangeBtnImage(flag);
        }
        // ブロック状態を直接セットする
        public void SetBlockState(bool flag)
        {
            // Same as SetFollowState, for the block button.
            m_blockButton.IsLight = flag;
            m_blockButton.ChangeBtnImage(flag);
        }
        // 掲示板テクスチャ変更
        public void ChangeComButtonTexture(string bank, string key)
        {
            m_comButton.ChangeTexture(bank, key);
        }
        // 掲示板触れないように
        public void SetComButtonNoUse()
        {
            // Marks the board button unusable; nothing in this class sets the flag back to false.
            m_comButton.nouse = true;
        }

        // 招待コードを触れないようにする。
        public void SetCodeNoUse()
        {
            m_invCodeButton.nouse = true;
        }
        
        // ページ状態
        public void SelectStatusType(int type)
        {
            // The player code and its background are hidden for every type.
            layout.Root.FindViewByExId("root_status_pl_code_base").Show = false;
            layout.Root.FindViewByExId("root_status_pl_code").Show = false;

            // Type 1 labels the invitation-code and rename buttons and marks follow and block
            // unusable. Any other value marks invitation code, rename and board unusable instead.
            if (type == 1)
            {
                m_invCodeButton.ChangeTextImage("status_pack", "status_btn_txt7");
                m_renameButton.ChangeTextImage("status_pack",  "status_btn_txt8");

                m_followButton.nouse = true;
                m_blockButton.nouse = true;
            }
            else
            {
                m_invCodeButton.nouse = true;
                m_renameButton.nouse = true;

                m_comButton.nouse = true;
            }
        }

        // 掲示板表示切り替え
        public void ShowCommentView(bool flag)
        {
            // 表示をオフにする
            if (flag == true)
            {
                // While the comment view is shown, both the board button and the main menu stop
                // accepting touch. Passing false restores both.
                m_comButton.EnableTouchCheck(false, true);
                BelratorGlobal.Instance.MainMenu.EnableTouchCheck(false, true);
                m_bEnabledComView = true;
            }
            else
            {
                m_comButton.EnableTouchCheck(true, true);
                BelratorGlobal.Instance.MainMenu.EnableTouchCheck(true, true);
                m_bEnabledComView = false;
            }
        }

        // 掲示板の反映確認
        public void SetCommentViewText(string txt)
        {
        }

        // 得意技の表示設定
        public void ChangeAbilityText(int index, string bank, string key)
        {
            // An index of 3 or more is ignored.
            if (index >= m_ability.Count)
            {
                return;
            }

            m_ability[index].ChangeText(bank, key);
        }

        // 得意技の表示設定
        public void DebugChangeAbilityText(int index, string text)
        {
            if (index >= m_ability.Count)
            {
                return;
            }

            m_ability[index].DebugChangeText(text);
        }

        //スクロールビュー用のパネルを追加するメソッド
        public void AddPanel(clQGuiBase panel)
        {
            // Adds the panel to the "list" scroll view along the Y direction.
            AddInScrollViewY("list", panel);
        }

        //スクロールビュー用のパネルを削除するメソッド
        public void RemovePanel(clQGuiBase panel)
        {
            // Removes the panel from the same "list" scroll view, passing true as the final
            // argument.
            RemoveFromScrollView("list", panel, true);
        }

        // デリゲートの設定
        public void SetDelegate(InputDelegate followDelegate, InputDelegate blockDelegate, InputDelegate comDeletgate, InputDelegate okDelegate, InputDelegate backDelegate, InputDelegate textDelegate)
        {
            // Stores only the follow, block and board delegates. Through the aliases, follow and
            // block also serve rename and invitation code.
            m_followDelegate = followDelegate;
            m_blockDelegate = blockDelegate;
            m_comDelegate = comDeletgate;
        }

        // コメントを設定
        public void SetCommentText(string txt)
        {
            // The comment shares the introduction view "root_status_pl_msg", so GetCommentText
            // reads back what this writes.
            ChangePlayerIntroduction(txt);
        }
        
        // コメントの取得
        public string GetCommentText()
        {
            // Returns string.Empty when the view is missing or is not a TextView.
            ViewBase view = layout.Root.FindViewByExId("root_status_pl_msg");
            if (view is TextView)
            {
                TextView txt = (TextView)view;
                return (string)txt.Text;
            }
            return string.Empty;
        }

        // フォローボタンのデリゲートを有効
        public void EnbaleFollowBtnDelegate()
        {
            // Lets the follow button be handled again after ANIM_TOUCH has disabled it.
            m_followButton.IsEnableDelegate = true;
        }

        // ブロックボタンの有効
        public void EnableBlockBtnDelegate()
        {
            m_blockButton.IsEnableDelegate = true;
        }
        #endregion
    }
}
