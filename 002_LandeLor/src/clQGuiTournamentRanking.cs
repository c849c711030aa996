/*
 * Tournament ranking popup that hosts a scrollable list of ranking entries, a title image and a
 * decide button. Entries are added and removed through this class, which keeps m_List in the same
 * order as the "listspace" scroll view so that index lookups and scroll positioning agree.
 * DoUpdate runs its own phase machine. It waits for the opening animation, then loops the "lo_"
 * animations and forwards touches, and after the closing animation it switches the popup off.
 */
using System;
using System.Collections.Generic;
using LandeLor.Game;
using LanbeTix;

namespace LandeLor
{
    public class clQGuiTournamentRanking : clQGuiBase
    {
        private LanbeTix.Gfx.ImageView m_TitleView;
        private clQGuiButton m_Decide;
        /// <summary>
        /// Entries in insertion order, matching the order in which they were placed in the scroll
        /// view.
        /// </summary>
        private List<clQGuiTournamentRankingObjectBase> m_List;

        /// <summary>
        /// The drawing layer defaults to POPUP1, but callers may pass another.
        /// </summary>
        public clQGuiTournamentRanking(
            LanbeTix.Gfx.PostRenderManager.emGuiLayer layer = LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP1) :
            base(layer)
        {

        }

        protected override void Awake()
        {
            clQGuiBase.AssetBundleFileInfo info;
            info = new clQGuiBase.AssetBundleFileInfo();
            info.bundle = "Layout_common";
            info.pack_list.Add("common_00_pack");
            this.bundle_file_info_list.Add(info);
            info = new clQGuiBase.AssetBundleFileInfo();
            info.bundle = "Layout_common_battle";
            info.pack_list.Add("common_battle_pack");
            this.AddBundleFileInfo(info);
            info = new clQGuiBase.AssetBundleFileInfo();
            info.bundle = "Layout_tour";
            info.layout = "tour_root_tour_sanka_rank_layout";
            info.anim_list.Add("tour_root_tour_sanka_rank_anim");
            // The tournament pack name is passed through AddRegionName, so the pack loaded depends
            // on the region setting; m_Decide and SetSituation use the same name.
            info.pack_list.Add(Singleton<TextReplace>.Instance.AddRegionName("tournament_pack"));
            this.bundle_file_info_list.Add(info);

            info = new clQGuiBase.AssetBundleFileInfo();
            info.bundle = "Layout_event";
            this.bundle_file_info_list.Add(info);
            info = new clQGuiBase.AssetBundleFileInfo();
            info.bundle = "Layout_result";
            info.pack_list.Add("result_pack");
            this.bundle_file_info_list.Add(info);

            m_Decide = new clQGuiButton(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);

            info = new clQGuiBase.AssetBundleFileInfo();
            info.bundle = "Layout_tour";
            info.layout = "tour_sw_btn_pop_01_anim_layout";
            info.anim_list.Add("tour_sw_btn_pop_01_anim_anim");
            info.pack_list.Add(Singleton<TextReplace>.Instance.AddRegionName("tournament_pack"));
            m_Decide.AddBundleFileInfo(info);
            m_Decide.ButtonSE = clQGuiButton.BUTTON_SE.eEnter;

            AddChild("btn_01", m_Decide);

            m_List = new List<clQGuiTournamentRankingObjectBase>();
        }

        protected override void DoUpdate()
        {
            // This override handles every phase itself and does not call the base update.
            switch (m_phase)
            {
                case emPhase.ANIM_IN:
                    if (layout.Root.CheckAnimation() == false)
                    {
                        layout.Root.StartAllAnimLoop("lo_");
                        // Touch checking is enabled only once the opening animation has finished.
                        EnableTouchCheck(true, true);
                        m_phase = emPhase.ON_00;
                    }
                    break;
                case emPhase.ON_00:
                    InputManager inp = InputManager.Instance;
                    // Only the first touch is forwarded to the layout, and only while the popup is
                    // fully open.
                    TouchInfo info = inp.GetTouchInfo(0);
                    if (info != null)
                    {
                        layout.Root.TouchUpdate(info);
                    }
                    break;
                case emPhase.ANIM_EN:
                    if (layout.Root.CheckAnimation() == false)
                    {
                        Off();
                    }
                    break;
            }
        }

        public override void Out()
        {
            // Running animations are stopped before the base class closes the popup.
            layout.Root.StopAllAnim();
            base.Out();
        }

        protected override void Initialize()
        {
            m_TitleView = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("titletxt");
            LanbeTix.Gfx.ViewBase view = layout.Root.FindViewById("bg");
            view.IsOutScreenUpdate = true;
        }

        private LanbeTix.Gfx.ScrollView GetScrollView()
        {
            LanbeTix.Gfx.ScrollView scrollview = null;
            LanbeTix.Gfx.ViewBase inscrollview;
            inscrollview = layout.Root.FindViewById("listspace");
            // Returns null when "listspace" is missing or is not a ScrollView, in which case
            // SetScrollPos does nothing.
            if (inscrollview != null && inscrollview is LanbeTix.Gfx.ScrollView)
            {
                scrollview = (LanbeTix.Gfx.ScrollView)inscrollview;
            }
            return scrollview;
        }

        public void SetScrollPos(float itemIndex)
        {
            // The index is a float, so fractional positions between entries are allowed as long as
            // they stay below the entry count.
            if (itemIndex < 0 || itemIndex >= m_List.Count)
            {
                return;
            }

            LanbeTix.Gfx.ScrollView scrollview = GetScrollView();
            if (scrollview != null)
            {
                // Every entry is assumed to have the first entry's height. For example, height 100
                // and index 5 give 500; with a content height of 800 and a view height of 400, the
                // position is clamped to 400. When the content is shorter than the view, the
                // negative limit is raised to 0.
                float itemHeight = m_List[0].GetHeight();
                float scrollpos = itemHeight * itemIndex;
                if (scrollpos > scrollview.ContentHeight - scrollview.Height)
                {
                    scrollpos = scrollview.ContentHeight - scrollview.Height;
                }
                if (scrollpos < 0.0f)
                {
                    scrollpos = 0.0f;
                }
                scrollview.ScrollPosY = scrollpos;
            }
        }

        public void AddRankingObject(clQGuiTournamentRankingObjectBase item)
        {
            m_List.Add(item);
            // Adding to the list and to the scroll view together keeps their orders equal.
            AddInScrollViewY("listspace", item);
        }

        public clQGuiTournamentRankingObjectBase GetRankingObject(int index)
        {
            // Out-of-range indexes return null instead of throwing.
            if (index < 0 || index >= m_List.Count)
            {
                return null;
            }
            return m_List[index];
        }

        public void RemoveRankingObject(clQGuiTournamentRankingObjectBase item)
        {
            m_List.Remove(item);
            // The entry is removed from both the list and the scroll view.
            RemoveFromScrollView("listspace", item, true);
        }

        public void RemoveRankingObject(int index)
        {
            if (index < 0 || index >= m_List.Count)
            {
                // Out-of-range indexes are ignored.
                return;
            }
            clQGuiTournamentRankingObjectBase obj = m_List[index];
            RemoveRankingObject(obj);
        }

        public bool IsPushDecide()
        {
            return m_Decide.GetOffEdge();
        }


        public void SetTitleText(string text)
        {
        }


        public void SetSituation(int type)
        {

            LanbeTix.Gfx.TexUVList uvlist = uvMan.GetTexUVList(Singleton<TextReplace>.Instance.AddRegionName("tournament_pack"));
            // Types 0 to 3 pick the matching title texture; any other value leaves the title as it
            // is.
            switch (type)
            {
                case 0:
                    m_TitleView.SetTexture(uvlist, uvMan.GetUVData("tour_titletxt_00"));
                    break;
                case 1:
                    m_TitleView.SetTexture(uvlist, uvMan.GetUVData("tour_titletxt_01"));
                    break;
                case 2:
                    m_TitleView.SetTexture(uvlist, uvMan.GetUVData("tour_titletxt_02"));
                    break;
                case 3:
                    m_TitleView.SetTexture(uvlist, uvMan.GetUVData("tour_titletxt_03"));
                    break;
            }

        }
    }
}
