/*
 * Shows past event rankings as a vertically scrolled list of clQGuiEventPastRankItem rows, with
 * previous and next page buttons, a page number and a message for non-participants. m_List mirrors
 * the rows placed in the listspace scroll view, and the add, remove and clear methods update both
 * together. DoUpdate runs a small phase machine. After the in animation ends it enables touch and
 * loops the lo_ animations, then it forwards touches to the layout. After the en_ animation
 * started by Out, it switches the screen off. IsLoadedItemListBanner lets a caller wait until
 * every row has finished its bundle loads.
 */
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
    public class clQGuiEvenuPastRankList : clQGuiBase
    {
        #region PublicMethod
        public clQGuiEvenuPastRankList()
            : base(PostRenderManager.emGuiLayer.DEFAULT)
        {
        }

        protected override void Awake()
        {
            // ページ前送りボタン
            this.m_PrevPage = new clQGuiButton(PostRenderManager.emGuiLayer.DEFAULT);
            // ページ戻しボタン
            this.m_NextPage = new clQGuiButton(PostRenderManager.emGuiLayer.DEFAULT);

            // レイアウトBundle情報
            clQGuiBase.AssetBundleFileInfo pageGotoForwardBtnBundleInfo = new clQGuiBase.AssetBundleFileInfo();
            pageGotoForwardBtnBundleInfo.bundle = "Layout_event";
            pageGotoForwardBtnBundleInfo.layout = "event_sw_evkakorank_layout";
            pageGotoForwardBtnBundleInfo.pack_list.Add("event_pack");
            // This screen's layout and the common pack are registered on the screen itself, while
            // each page button receives its own btn_f layout info.
            this.AddBundleFileInfo(pageGotoForwardBtnBundleInfo);

            clQGuiBase.AssetBundleFileInfo baseBundleInfo = new clQGuiBase.AssetBundleFileInfo();
            baseBundleInfo.bundle = "Layout_common";
            baseBundleInfo.pack_list.Add("common_00_pack");
            this.AddBundleFileInfo(baseBundleInfo);

            // ページ戻りボタン
            clQGuiBase.AssetBundleFileInfo pageGotoBackBtnBundleInfo = new clQGuiBase.AssetBundleFileInfo();
            pageGotoBackBtnBundleInfo.bundle = "Layout_event";
            pageGotoBackBtnBundleInfo.layout = "event_sw_ev_btn_f_anim_layout";
            pageGotoBackBtnBundleInfo.anim_list.Add("event_sw_ev_btn_f_anim_anim");
            pageGotoBackBtnBundleInfo.pack_list.Add("event_pack");
            this.m_NextPage.AddBundleFileInfo(pageGotoBackBtnBundleInfo);

            // ページ前送りボタン
            clQGuiBase.AssetBundleFileInfo pageGotoForwardTutan = new clQGuiBase.AssetBundleFileInfo();
            pageGotoForwardTutan.bundle = "Layout_event";
            pageGotoForwardTutan.layout = "event_sw_ev_btn_f_anim_layout";
            pageGotoForwardTutan.anim_list.Add("event_sw_ev_btn_f_anim_anim");
            pageGotoForwardTutan.pack_list.Add("event_pack");
            this.m_PrevPage.AddBundleFileInfo(pageGotoForwardTutan);

            this.AddChild("btn_f_0", this.m_PrevPage);
            this.AddChild("btn_f_1", this.m_NextPage);

            // The list is created in Awake, so the list methods need Awake to have run.
            this.m_List = new System.Collections.Generic.List<clQGuiEventPastRankItem>();
        }

        protected override void Initialize()
        {
            // The non-participant message starts hidden until a caller enables it.
            this.IsUseNonParticipantingText(false);
        }

        protected override void DoUpdate()
        {
            switch (m_phase)
            {
                case clQGuiBase.emPhase.ANIM_IN:
                    // Waits for the in animation to finish before enabling touch and starting the
                    // looping lo_ animations.
                    if (!this.layout.Root.CheckAnimation())
                    {
                        this.EnableTouchCheck(true, true);
                        this.layout.Root.StartAllAnimLoop("lo_");
                        m_phase = clQGuiBase.emPhase.ON_00;
                    }
                    break;
                case clQGuiBase.emPhase.ON_00:
                    // Only the first touch is read, and when there is none nothing is forwarded.
                    TouchInfo touch = InputManager.Instance.GetTouchInfo(0);
                    if (touch != null)
                    {
                        this.layout.Root.TouchUpdate(touch);
                    }
                    break;
                case clQGuiBase.emPhase.ANIM_EN:
                    if (!this.layout.Root.CheckAnimation())
                    {
                        this.Off();
                    }
                    break;
            }
        }

        /// <summary>
        /// エフェクトアウトアニメーション
        /// </summary>
        public override void Out()
        {
            // Animations are stopped even when the screen is already off; the en_ animation and
            // the ANIM_EN phase are set only when it is on.
            this.layout.Root.StopAllAnim();
            if (this.IsOff())
            {
                return;
            }

            this.layout.Root.StartAllAnimGoStop("en_");
            m_phase = clQGuiBase.emPhase.ANIM_EN;
        }

        /// <summary>
        /// 画面バナーテクスチャがロードされてるか
        /// </summary>
        /// <returns></returns>
        public bool IsLoadedItemListBanner()
        {
            // An empty list counts as loaded, so this returns true when there are no rows.
            foreach (clQGuiEventPastRankItem item in this.m_List)
            {
                if (!item.IsLoadedAssetBundle())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// ランキングオブジェクトの追加
        /// </summary>
        public void AddRankingObject(clQGuiEventPastRankItem item)
        {
            this.m_List.Add(item);
            this.AddInScrollViewY("listspace", item);
        }

        /// <summary>
        /// ランキングオブジェクトの取得
        /// </summary>
        public clQGuiEventPastRankItem GetRankingObject(int index)
        {
            // An out-of-range index returns null instead of throwing.
            if (index < 0 || index >= this.m_List.Count)
            {
                return null;
            }
            return this.m_List[index];
        }


        /// <summary>
        /// ランキングオブジェクトの削除
        /// </summary>
        public void RemoveRankingObject(clQGuiEventPastRankItem item)
        {
            // Removes the row from both the list and the scroll view so the two stay in step.
            this.m_List.Remove(item);
            this.RemoveFromScrollView("listspace", item, true);
        }

        /// <summary>
        /// ランキングオブジェクトの削除
        /// </summary>
        public void RemoveRankingObject(int index)
        {
            // An out-of-range index is ignored.
            if (index < 0 || index >= this.m_List.Count)
            {
                return;
            }
            clQGuiEventPastRankItem item = this.m_List[index];
            this.RemoveRankingObject(item);
        }

        /// <summary>
        /// ランキングオブジェクトの全削除
        /// </summary>
        public void ClearRankingObject()
        {
            // The list is cleared only after the loop, because removing from m_List inside the
            // foreach would throw.
            foreach (clQGuiEventPastRankItem item in this.m_List)
            {
                this.RemoveFromScrollView("listspace", item, true);
            }
            this.m_List.Clear();
        }

        /// <summary>
        /// ページ進むボタン押されているか
        /// </summary>
        public bool IsPushPrevPage()
        {
            return this.m_PrevPage.GetOffEdge();
        }

        /// <summary>
        /// ページ戻るボタン押されているか
        /// </summary>
        public bool IsPushNextPage()
        {
            return this.m_NextPage.GetOffEdge();
        }

        /// <summary>
        /// ページ前送りボタンの使用設定
        /// </summary>
        public void IsUsePrevBtn(bool isUse)
        {
            // The slot view and the button's Enable flag are set together.
            AbsoluteLayout layout = this.layout.Root.FindViewById("btn_f_0") as AbsoluteLayout;
            layout.enabled = isUse;
            this.m_PrevPage.Enable = isUse;
        }

        /// <summary>
        /// ページ戻しボタンの使用設定
        /// </summary>
        public void IsUseNextBtn(bool isUse)
        {
            AbsoluteLayout layout = this.layout.Root.FindViewById("btn_f_1") as AbsoluteLayout;
            layout.enabled = isUse;
            this.m_NextPage.Enable = isUse;
        }

        /// <summary>
        /// ページ数設定
        /// </summary>
        public void SetPageText(string text)
        {
            // The page text view is looked up on first use and kept. If it is not found, the text
            // is dropped and the lookup is tried again on the next call.
            if (this.m_NowPage == null)
            {
                this.m_NowPage = this.layout.Root.FindViewByExId(NOW_PAGE_NUM_TEXT_ID) as TextView;
            }

            if (this.m_NowPage != null)
            {
                this.m_NowPage.Text = text;
            }
        }

        /// <summary>
        /// 非参加者メッセージの使用
        /// </summary>
        public void IsUseNonParticipantingText(bool isUse)
        {
            // Both views are looked up on every call.
            TextView participantingText = this.layout.Root.FindViewById(PARTICIPANTING_TEXT_ID) as TextView;
            TextView participantingShadowText = this.layout.Root.FindViewById(PARTICIPANTING_SHADOW_TEXT_ID) as TextView;
            participantingText.enabled = isUse;
            participantingShadowText.enabled = isUse;
        }

        /// <summary>
        /// 非参加者メッセージの設定
        /// </summary>
        public void SetParticipantingText(string bank, string label)
        {
            // The main text and its shadow are set to the same message.
            this.SetText(PARTICIPANTING_TEXT_ID, bank, label, false, false);
            this.SetText(PARTICIPANTING_SHADOW_TEXT_ID, bank, label, false, false);
        }
        #endregion PublicMethod

        #region Variable
        private clQGuiButton m_NextPage = null;         // ページ進めるボタン
        private clQGuiButton m_PrevPage = null;         // ページ戻りボタン
        private TextView m_NowPage = null;              // ページ数テキスト
        private System.Collections.Generic.List<clQGuiEventPastRankItem> m_List; //ランキングリスト
        #endregion Variable

        private const string NOW_PAGE_NUM_TEXT_ID = "sw_num_txt_num_txt";
        private const string PARTICIPANTING_TEXT_ID = "ev_announce";
        private const string PARTICIPANTING_SHADOW_TEXT_ID = "ev_announce_shadow";

    }
}
