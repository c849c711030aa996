/*
 * Runs the event ranking popup on the POPUP3 layer. It holds a ranking info popup, daily and total
 * toggle buttons, jump buttons for the top, the player's own position and the border line, border
 * plus and minus buttons, and previous and next page buttons. Awake creates each child, gives it
 * its own bundle info and attaches it to a named layout slot. Initialize then picks each button's
 * label and finds the page number text. Callers drive the screen through the setters and read
 * presses through the IsPush methods, each of which returns the matching button's GetOffEdge
 * result. The two small button classes at the end switch their labels by an integer type.
 */
using System.Collections.Generic;
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
    public class clQGuiEventRank : clQGuiBase
    {
        #region PublicMethod

        /// <summary>
        /// The screen itself draws on POPUP3, while every button it creates uses DEFAULT.
        /// </summary>
        public clQGuiEventRank()
            : base(PostRenderManager.emGuiLayer.POPUP3)
        {
        }

        /// <summary>
        /// 情報ポップアップ
        /// </summary>
        public clQGuiEventRankPop Info
        {
            get { return this.m_Info; }
        }

        /// <summary>
        /// リストポップアップ
        /// </summary>
        public clQGuiEventRankPopList List
        {
            // Reaches through m_Info, which is null until Awake creates the popup, so this
            // property needs Awake to have run.
            get { return this.m_Info.List; }
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        protected override void Awake()
        {
            // デイリーランキング
            this.m_DailyRank = new clQGuiEventPartsToggleButtonRightLarge();
            // トータルランキング
            this.m_AllTimeRank = new clQGuiEventPartsToggleButtonLeftLarge();
            // ページランキング
            this.m_Top = new clQGuiEventRankButtonD();
            // 自分位置ボタン
            this.m_MyRank = new clQGuiEventRankButtonD();
            // ボーダーラインボタン
            this.m_BorderRank = new clQGuiEventRankButtonD();
            // ボーダーライン－ボタン
            this.m_SubRank = new clQGuiEventRankButtonE();
            // ボーダーライン＋ボタン
            this.m_AddRank = new clQGuiEventRankButtonE();
            // ページ前送りボタン
            this.m_PrevPage = new clQGuiButton(PostRenderManager.emGuiLayer.DEFAULT);
            // ページ戻りボタン
            this.m_NextPage = new clQGuiButton(PostRenderManager.emGuiLayer.DEFAULT);

            // 情報ポップアップ
            this.m_Info = new clQGuiEventRankPop();
            // The info popup goes into the evrank slot of this screen's layout.
            this.AddChild("evrank", this.m_Info);

            // レイアウトBundle情報
            clQGuiBase.AssetBundleFileInfo layoutBundleInfo = new clQGuiBase.AssetBundleFileInfo();
            layoutBundleInfo.bundle = "Layout_event";
            layoutBundleInfo.layout = "event_root_evrank_layout";
            layoutBundleInfo.anim_list.Add("event_root_evrank_anim");
            layoutBundleInfo.pack_list.Add("event_pack");
            this.AddBundleFileInfo(layoutBundleInfo);

            // ページランキングボタン
            clQGuiBase.AssetBundleFileInfo dailyBtnBundleInfo = new clQGuiBase.AssetBundleFileInfo();
            dailyBtnBundleInfo.bundle = "Layout_event";
            dailyBtnBundleInfo.layout = "event_sw_ev_btn_d_anim_layout";
            dailyBtnBundleInfo.anim_list.Add("event_sw_ev_btn_d_anim_anim");
            dailyBtnBundleInfo.pack_list.Add("event_pack");
            // Each button gets a fresh AssetBundleFileInfo even where the layouts match: m_Top,
            // m_MyRank and m_BorderRank all use the btn_d layout, the two E buttons use btn_e, and
            // both page buttons use btn_f.
            this.m_Top.AddBundleFileInfo(dailyBtnBundleInfo);

            // 自分位置ボタン
            clQGuiBase.AssetBundleFileInfo allTimeBtnBundleInfo = new clQGuiBase.AssetBundleFileInfo();
            allTimeBtnBundleInfo.bundle = "Layout_event";
            allTimeBtnBundleInfo.layout = "event_sw_ev_btn_d_anim_layout";
            allTimeBtnBundleInfo.anim_list.Add("event_sw_ev_btn_d_anim_anim");
            allTimeBtnBundleInfo.pack_list.Add("event_pack");
            this.m_MyRank.AddBundleFileInfo(allTimeBtnBundleInfo);

            // ボーダーラインボタン
            clQGuiBase.AssetBundleFileInfo pageBtnBundleInfo = new clQGuiBase.AssetBundleFileInfo();
            pageBtnBundleInfo.bundle = "Layout_event";
            pageBtnBundleInfo.layout = "event_sw_ev_btn_d_anim_layout";
            pageBtnBundleInfo.anim_list.Add("event_sw_ev_btn_d_anim_anim");
            pageBtnBundleInfo.pack_list.Add("event_pack");
            this.m_BorderRank.AddBundleFileInfo(pageBtnBundleInfo);

            // ボーダーライン＋ボタン
            clQGuiBase.AssetBundleFileInfo myPosBtnBundleInfo = new clQGuiBase.AssetBundleFileInfo();
            myPosBtnBundleInfo.bundle = "Layout_event";
            myPosBtnBundleInfo.layout = "event_sw_ev_btn_e_anim_layout";
            myPosBtnBundleInfo.anim_list.Add("event_sw_ev_btn_e_anim_anim");
            myPosBtnBundleInfo.pack_list.Add("event_pack");
            this.m_AddRank.AddBundleFileInfo(myPosBtnBundleInfo);

            // ボーダーライン－ボタン
            clQGuiBase.AssetBundleFileInfo borderBtnBundleInfo = new clQGuiBase.AssetBundleFileInfo();
            borderBtnBundleInfo.bundle = "Layout_event";
            borderBtnBundleInfo.layout = "event_sw_ev_btn_e_anim_layout";
            borderBtnBundleInfo.anim_list.Add("event_sw_ev_btn_e_anim_anim");
            borderBtnBundleInfo.pack_list.Add("event_pack");
            this.m_SubRank.AddBundleFileInfo(borderBtnBundleInfo);

            // ページ前送りボタン
            clQGuiBase.AssetBundleFileInfo pageGotoForwardBtnBundleInfo = new clQGuiBase.AssetBundleFileInfo();
            pageGotoForwardBtnBundleInfo.bundle = "Layout_event";
            pageGotoForwardBtnBundleInfo.layout = "event_sw_ev_btn_f_anim_layout";
            pageGotoForwardBtnBundleInfo.anim_list.Add("event_sw_ev_btn_f_anim_anim");
            pageGotoForwardBtnBundleInfo.pack_list.Add("event_pack");
            this.m_PrevPage.AddBundleFileInfo(pageGotoForwardBtnBundleInfo);

            // ページ戻りボタン
            clQGuiBase.AssetBundleFileInfo pageGotoBackBtnBundleInfo = new clQGuiBase.AssetBundleFileInfo();
            pageGotoBackBtnBundleInfo.bundle = "Layout_event";
            pageGotoBackBtnBundleInfo.layout = "event_sw_ev_btn_f_anim_layout";
            pageGotoBackBtnBundleInfo.anim_list.Add("event_sw_ev_btn_f_anim_anim");
            pageGotoBackBtnBundleInfo.pack_list.Add("event_pack");
            this.m_NextPage.AddBundleFileInfo(pageGotoBackBtnBundleInfo);

            // トータルランキングボタン
            this.AddChild("btn_cl_0", this.m_AllTimeRank);
            // デイリーランキングボタン
            this.AddChild("btn_c_1", this.m_DailyRank);
            // ページランキングボタン
            this.AddChild("btn_d_0", this.m_Top);
            // 自分位置ボタン
            this.AddChild("btn_d_1", this.m_MyRank);
            // ボーダーラインボタン
            this.AddChild("btn_d_2", this.m_BorderRank);
            // ボーダーライン＋ボタン
            this.AddChild("btn_e_1", this.m_AddRank);
            // ボーダーライン－ボタン
            this.AddChild("btn_e_0", this.m_SubRank);
            // ページ前送りボタン
            this.AddChild("btn_f_0", this.m_PrevPage);
            // ページ戻りボタン
            this.AddChild("btn_f_1", this.m_NextPage);
        }

        /// <summary>
        /// The numbers chosen here select cases in clQGuiEventRankButtonD.SetTextType (top 1, own
        /// rank 0, border 2) and clQGuiEventRankButtonE.SetTextType (plus 0, minus 1). The page
        /// text view is found by its ex id here, so SetPageText needs Initialize to have run first.
        /// </summary>
        protected override void Initialize()
        {
            // トグルボタンのクリック時のテクスチャ設定
            this.m_DailyRank.SetTextType(3);
            // The daily toggle starts with text type 3 and the total toggle with 4;
            // SetDailyButtonText later switches the daily toggle between 3 and 5.
            this.m_AllTimeRank.SetTextType(4);
            // ランキングページボタンのクリック時のテクスチャ設定
            this.m_Top.SetTextType(1);
            // 自分位置ボタンのクリック時のテクスチャ設定
            this.m_MyRank.SetTextType(0);
            // ボーダーラインボタンのクリック時のテクスチャ設定
            this.m_BorderRank.SetTextType(2);
            // ボーダーライン＋ボタンのクリック時テクスチャ設定
            this.m_AddRank.SetTextType(0);
            // ボーダーライン－ボタンのクリック時テクスチャ設定
            this.m_SubRank.SetTextType(1);
            // ページ数テキスト
            this.m_NowPage = this.layout.Root.FindViewByExId("sw_num_txt_num_txt") as TextView;
        }

        /// <summary>
        /// リストのアウトアニメーション
        /// </summary>
        public void OutList()
        {
            // Plays the info popup's out animation; InList plays its in animation.
            this.m_Info.Out();
        }


        /// <summary>
        /// ページ数設定
        /// </summary>
        public void SetPageText(string text)
        {
            // m_NowPage stays null until Initialize looks it up.
            this.m_NowPage.Text = text;
        }

        /// <summary>
        /// リストのインアニメーション
        /// </summary>
        public void InList()
        {
            this.m_Info.In();
        }

        /// <summary>
        /// デイリーランキングボタン押されているか
        /// </summary>
        public bool IsPushDailyRank()
        {
            // The result comes straight from the daily toggle's GetOffEdge; this screen keeps no
            // press state of its own.
            return this.m_DailyRank.GetOffEdge();
        }

        /// <summary>
        /// デイリーランキングボタンのアクティブ設定
        /// </summary>
        public void SetActiveDaily(bool is_active)
        {
            // Sets whether the daily toggle is active; its selected look is set separately by
            // SetToggleDaily.
            this.m_DailyRank.SetActive(is_active);
        }

        /// <summary>
        /// デイリーランキングボタンの選択状態を設定
        /// </summary>
        public void SetToggleDaily(bool is_selected)
        {
            // true selects the ON toggle state and false selects OFF; whether the button is active
            // is left unchanged.
            this.m_DailyRank.SetToggleState(is_selected
                ? clQGuiEventPartsToggleButtonLeftLarge.TOGGLE_STATE.ON
                : clQGuiEventPartsToggleButtonLeftLarge.TOGGLE_STATE.OFF);
        }
        
        /// <summary>
        /// トータルランキングボタン押されているか
        /// </summary>
        public bool IsPushAllTimeRank()
        {
            return this.m_AllTimeRank.GetOffEdge();
        }

        /// <summary>
        /// トータルランキングボタンのアクティブ設定
        /// </summary>
        public void SetActiveAllTime(bool is_active)
        {
            this.m_AllTimeRank.SetActive(is_active);
        }

        /// <summary>
        /// トータルランキングボタンの選択状態を設定
        /// </summary>
        public void SetToggleAllTime(bool is_selected)
        {
            this.m_AllTimeRank.SetToggleState(is_selected
                ? clQGuiEventPartsToggleButtonRightLarge.TOGGLE_STATE.ON
                : clQGuiEventPartsToggleButtonRightLarge.TOGGLE_STATE.OFF);
        }
        
        /// <summary>
        /// デイリーランキングと前日ランキングの切り替え
        /// </summary>
        /// <param name="type">0:デイリーランキング、1:前日ランキング</param>
        public void SetDailyButtonText(int type)
        {
            // Type 0 restores the text type Initialize sets (3) and type 1 selects 5; any other
            // value leaves the label unchanged.
            switch (type)
            {
                case 0:
                    this.m_DailyRank.SetTextType(3);
                    break;
                case 1:
                    this.m_DailyRank.SetTextType(5);
                    break;
            }
        }

        /// <summary>
        /// ランキング先頭へボタン押されているか
        /// </summary>
        public bool IsPushTopRank()
        {
            return this.m_Top.GetOffEdge();
        }

        /// <summary>
        /// 自分位置へボタンボタン押されているか
        /// </summary>
        public bool IsPushMyRank()
        {
            return this.m_MyRank.GetOffEdge();
        }

        /// <summary>
        /// ボーダーラインへ押されているか
        /// </summary>
        public bool IsPushBorderRank()
        {
            return this.m_BorderRank.GetOffEdge();
        }

        /// <summary>
        /// ボーダーライン＋ボタン押されているか
        /// </summary>
        public bool IsPushAddRank()
        {
            return this.m_AddRank.GetOffEdge();
        }

        /// <summary>
        /// ボーダーライン－ボタン押されているか
        /// </summary>
        public bool IsPushSubRank()
        {
            return this.m_SubRank.GetOffEdge();
        }

        /// <summary>
        /// ページ進むボタン押されているか
        /// </summary>
        public bool IsPushPrevPage()
        {
            // m_PrevPage sits in slot btn_f_0 and m_NextPage in btn_f_1, so this reports presses
            // on the btn_f_0 button.
            return this.m_PrevPage.GetOffEdge();
        }

        /// <summary>
        /// ページ戻るボタン押されているか
        /// </summary>
        public bool IsPushNextPage()
        {
            return this.m_NextPage.GetOffEdge();
        }
        #endregion PublicMethod

        #region Variable

        private clQGuiEventRankPop m_Info = null;                               // ランキング情報ポップアップ
        private clQGuiEventPartsToggleButtonRightLarge m_DailyRank = null;      // デイリーランキングボタン
        private clQGuiEventPartsToggleButtonLeftLarge m_AllTimeRank = null;     // トータルランキングボタン
        private clQGuiEventRankButtonD m_Top = null;                            // ランキングページボタン
        private clQGuiEventRankButtonD m_MyRank = null;                         // 自分位置表示ボタン
        private clQGuiEventRankButtonD m_BorderRank = null;                     // ボーダーライン表示ボタン
        private clQGuiEventRankButtonE m_AddRank = null;                        // ボーダーラインと＋ボタン
        private clQGuiEventRankButtonE m_SubRank = null;                        // ボーダーラインと－ボタン
        private clQGuiButton m_NextPage = null;                                 // ページ進めるボタン
        private clQGuiButton m_PrevPage = null;                                 // ページ戻りボタン
        private TextView m_NowPage = null;									    // ページ数テキスト

#endregion Variable
    }

    /// <summary>
    /// ランキング先頭へ,ボーダーラインへ,自分位置へ,ボタン
    /// </summary>
    class clQGuiEventRankButtonD : clQGuiButton
    {
        public clQGuiEventRankButtonD()
            : base(PostRenderManager.emGuiLayer.DEFAULT)
        {
        }

        /// <summary>
        /// テキストのテクスチャ変更を行います。
        /// </summary>
        public void SetTextType(int type)
        {
            // Types 0 and 1 show the btntxt image with a texture from event_pack and hide d_txt.
            // Type 2 does the reverse and fills d_txt with localized text from UI_event. Any other
            // value changes nothing. The views are looked up on every call, so the layout must
            // already exist.
            switch (type)
            {
                // デフォルト文言
                case 0:
                    this.layout.Root.FindViewById("btntxt").enabled = true;
                    this.layout.Root.FindViewById("d_txt").enabled = false;
                    ChengeTexture("btntxt", "event_pack", "ev_btn_dtxt_00");
                    break;

                // ランキングページへ飛ぶボタン
                case 1:
                    this.layout.Root.FindViewById("btntxt").enabled = true;
                    this.layout.Root.FindViewById("d_txt").enabled = false;
                    ChengeTexture("btntxt", "event_pack", "ev_btn_dtxt_01");
                    break;

                // ボーダーラインへスクロール
                case 2:
                    this.layout.Root.FindViewById("btntxt").enabled = false;
                    this.layout.Root.FindViewById("d_txt").enabled = true;
                    this.SetText("sw_ev_btn_d_d_txt", "UI_event", "evran_btn_d_0", true, false);
                    break;
            }
        }
    }

    /// <summary>
    /// ボーダーライン＋ボーダーラインー
    /// </summary>
    class clQGuiEventRankButtonE : clQGuiButton
    {
        public clQGuiEventRankButtonE()
            : base(PostRenderManager.emGuiLayer.DEFAULT)
        {
        }

        /// <summary>
        /// テキストのテクスチャ変更を行います。
        /// </summary>
        public void SetTextType(int type)
        {
            // Both types write a localized UI_event label into the same text view; any other value
            // changes nothing.
            switch (type)
            {
                // ボーダーラインを上へずらす
                case 0:
                    this.SetText("sw_ev_btn_e_e_txt", "UI_event", "evran_btn_e_0", true, false);
                    break;

                // ボーダーラインを下へずらす
                case 1:
                    this.SetText("sw_ev_btn_e_e_txt", "UI_event", "evran_btn_e_1", true, false);
                    break;
            }
        }
    }


}
