/*
 * Map-screen GUI widgets built on clQGuiBase and clQGuiButton: a two-slot banner carousel that
 * swaps textures loaded per banner as the user flicks, gift/info/challenge, event and tournament
 * buttons, a gift-box popup that lists panels in a scroll view, and a map background with two
 * animated parts. Each widget registers its layout bundle, animation and texture pack names in
 * Awake, and creates and attaches any child widgets there. DoUpdate methods drive a phase machine
 * in base.m_phase: animation phases wait until CheckAnimation returns false, then move to ON_00,
 * where touches are polled. Taps are reported through an InputDelegate, with OffEdgeFunc on
 * release and AnimeEndFunc once the button's own animation is waiting again.
 */
namespace LandeLor {
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using LandeLor.Game;
    using LanbeTix;
    using LanbeTix.Gfx;

    /// <summary>
    /// Banner carousel made of two identical buttons: slot 00 (m_kokuti_00) and slot 01
    /// (m_kokuti_01). Awake starts loading the shared UV list text and InitBunnerInfo starts one
    /// texture request per banner. Once CommonLoadedEnd and TextureLoadedEnd both return true,
    /// AttachBunnderData builds m_Textures and binds the first two banners. FllowLeft and
    /// FllowRight then play a slide between the slots, moving m_list_index one step with
    /// wrap-around.
    /// </summary>
    public class clQGuiMapEventInfoBtnContainer : clQGuiBase
    {
        private clQGuiMapEventInfoBtn m_kokuti_00;
        private clQGuiMapEventInfoBtn m_kokuti_01;
        protected AssetBundleRequests common;
        protected AssetBundleRequests bundle;
        /// <summary>
        /// UV list text set by LoadedCommonUVData. It is turned into UTF-8 bytes again every time a
        /// banner texture is bound, so it has to be loaded before any binding method runs.
        /// </summary>
        private string m_uvData;
        /// <summary>
        /// One texture per banner, at the same index as m_BunnerInfo; failed loads are stored as a
        /// white placeholder so the indices stay aligned.
        /// </summary>
        private List<Texture2D> m_Textures;
        private List<LandeLor.Net.QuestMap.Response.BannerInfo> m_BunnerInfo;
        /// <summary>
        /// Requests returned by bundle.Request for the names built in InitBunnerInfo;
        /// AttachBunnderData reads them by banner index.
        /// </summary>
        private List<AssetBundleRequest> bundle_list;
        /// <summary>
        /// Index of the banner currently shown, kept in 0..Count-1 by the wrapping in BunnerAttach.
        /// </summary>
        private int m_list_index;
        private InputDelegate m_delegate;
        /// <summary>
        /// The slot whose release started ANIM_TOUCH; DoUpdate polls its IsWaiting to finish the
        /// tap.
        /// </summary>
        private clQGuiButton m_TouchButton;
        /// <summary>
        /// A single UV manager reused for every binding: each call clears it and reinitializes it
        /// with the shared UV text plus one banner texture.
        /// </summary>
        private LanbeTix.Gfx.TexUVListManager m_UvMan = new LanbeTix.Gfx.TexUVListManager();

        /// <summary>
        /// True until the first right flick, which goes through BunnerAttackBegin instead of
        /// BunnerAttach(-1).
        /// </summary>
        private bool isBegin = true;

        public clQGuiMapEventInfoBtnContainer() : base(PostRenderManager.emGuiLayer.DEFAULT)
        {
        }

        /// <summary>
        /// Fills m_Textures from the finished bundle requests, then binds banner m_list_index to
        /// slot 00 and the next banner to slot 01. Call it only after TextureLoadedEnd and
        /// CommonLoadedEnd report done, because it reads Response and m_uvData. It clears
        /// m_Textures first, so calling it again rebuilds the list instead of adding to it.
        /// </summary>
        public void AttachBunnderData()
        {
            this.m_Textures.Clear();
            for (int i = 0; i < this.m_BunnerInfo.Count; i++)
            {
                // When the request has no objects, or the first object is not a Texture2D, a white
                // texture is stored and an error logged. The banner keeps its index either way.
                if (this.bundle_list[i].Response.Objects != null)
                {
                    Texture2D item = this.bundle_list[i].Response.Objects[0] as Texture2D;
                    if (item != null)
                    {
                        this.m_Textures.Add(item);
                    }
                    else
                    {
                        this.m_Textures.Add(Texture2D.whiteTexture);
                        Debug.LogError("File is null... [ " + this.m_BunnerInfo[i].TextureId + " ]");
                    }
                }
                else
                {
                    this.m_Textures.Add(Texture2D.whiteTexture);
                    Debug.LogError("File not found... [ " + this.m_BunnerInfo[i].TextureId + " ]");
                }
            }
            // Every banner is bound through the same UV list "dl_announce_pack" and the same entry
            // "announce_s_10001"; only the texture changes from banner to banner.
            this.m_UvMan.Clear();
            this.m_UvMan.Initialize(System.Text.Encoding.UTF8.GetBytes(this.m_uvData), this.m_Textures[this.m_list_index]);
            TexUVList texUVList = this.m_UvMan.GetTexUVList("dl_announce_pack");
            TexUVData uVData = texUVList.GetUVData("announce_s_10001");
            this.m_kokuti_00.SetTexture(texUVList, uVData);
            // The next banner wraps around: with 3 textures and m_list_index 2, slot 01 gets
            // texture (2+1)%3 = 0.
            int index = (this.m_list_index + 1) % this.m_Textures.Count;
            this.m_UvMan.Clear();
            this.m_UvMan.Initialize(System.Text.Encoding.UTF8.GetBytes(this.m_uvData), this.m_Textures[index]);
            texUVList = this.m_UvMan.GetTexUVList("dl_announce_pack");
            uVData = texUVList.GetUVData("announce_s_10001");
            this.m_kokuti_01.SetTexture(texUVList, uVData);
        }

        /// <summary>
        /// Moves m_list_index by dir (+1 or -1) with wrap-around and binds the new banner to the
        /// slot that the slide brings in. It does nothing if InitBunnerInfo has not run. For
        /// example, with 4 banners, index 3 and dir +1, the sum 4 wraps to 0; with index 0 and dir
        /// -1, the sum -1 wraps to 3.
        /// </summary>
        protected void BunnerAttach(int dir)
        {
            if (this.m_BunnerInfo == null)
            {
                return;
            }
            int index = this.m_list_index + dir;
            if (index >= this.m_BunnerInfo.Count)
            {
                index = 0;
            }
            if (index < 0)
            {
                index = this.m_BunnerInfo.Count - 1;
            }
            this.m_UvMan.Clear();
            // Indexes m_Textures, so AttachBunnderData must have filled it.
            this.m_UvMan.Initialize(System.Text.Encoding.UTF8.GetBytes(this.m_uvData), this.m_Textures[index]);
            TexUVList texUVList = this.m_UvMan.GetTexUVList("dl_announce_pack");
            TexUVData uVData = texUVList.GetUVData("announce_s_10001");
            // A positive dir (left flick, FllowLeft) loads slot 01. Any other dir (right flick,
            // FllowRight) loads slot 00. The index is committed only after the slot has been
            // bound.
            if (dir > 0)
            {
                this.m_kokuti_01.SetTexture(texUVList, uVData);
            }
            else
            {
                this.m_kokuti_00.SetTexture(texUVList, uVData);
            }
            this.m_list_index = index;
        }

        /// <summary>
        /// On the first right flick, slot 01 still holds the next banner that AttachBunnderData put
        /// there. This method rebinds the current banner onto slot 01 and then loads the previous
        /// banner into slot 00 through BunnerAttach(-1). It returns without change when no textures
        /// are loaded.
        /// </summary>
        protected void BunnerAttackBegin()
        {
            if ((this.m_Textures == null) || (this.m_Textures.Count == 0))
            {
                return;
            }
            this.m_UvMan.Clear();
            this.m_UvMan.Initialize(System.Text.Encoding.UTF8.GetBytes(this.m_uvData), this.m_Textures[this.m_list_index]);
            TexUVList texUVList = this.m_UvMan.GetTexUVList("dl_announce_pack");
            TexUVData uVData = texUVList.GetUVData("announce_s_10001");
            this.m_kokuti_01.SetTexture(texUVList, uVData);
            this.BunnerAttach(-1);
        }

        /// <summary>
        /// Rebinds the current banner (m_list_index) onto the given slot. DoUpdate calls it when a
        /// slide ends, so the slot left visible matches the index BunnerAttach has already moved
        /// to. It is skipped while m_Textures is null or empty.
        /// </summary>
        protected void BunnerChange(clQGuiMapEventInfoBtn btn)
        {
            if ((this.m_Textures != null) && (this.m_Textures.Count != 0))
            {
                this.m_UvMan.Clear();
                this.m_UvMan.Initialize(System.Text.Encoding.UTF8.GetBytes(this.m_uvData), this.m_Textures[this.m_list_index]);
                TexUVList texUVList = this.m_UvMan.GetTexUVList("dl_announce_pack");
                TexUVData uVData = texUVList.GetUVData("announce_s_10001");
                btn.SetTexture(texUVList, uVData);
            }
        }

        /// <summary>
        /// True once the UV list request has stopped trying. This does not mean it succeeded:
        /// m_uvData is only set when the request had no error.
        /// </summary>
        public bool CommonLoadedEnd()
        {
            return !this.common.IsTrying();
        }

        /// <summary>
        /// Swipe polling is done on slot 00 only: -1 for a left swipe, 1 for a right swipe, 0 for
        /// anything else.
        /// </summary>
        public int FlickCheck()
        {
            return this.m_kokuti_00.FlickCheck();
        }

        /// <summary>
        /// Starts the "go_00_01" slide. Both images are shown and touch is disabled on both slots
        /// while the slide runs. The next banner goes into slot 01, and ANIM_01 re-enables touch on
        /// slot 00 when the slide finishes.
        /// </summary>
        public void FllowLeft()
        {
            base.layout.Root.StartAllAnimGoStop("go_00_01");
            this.m_kokuti_00.ShowImage();
            this.m_kokuti_01.ShowImage();
            this.m_kokuti_00.EnableTouchCheck(false, true);
            this.m_kokuti_01.EnableTouchCheck(false, true);
            this.BunnerAttach(1);
            base.m_phase = emPhase.ANIM_01;
        }

        /// <summary>
        /// Mirror of FllowLeft: it plays "go_01_00" and loads the previous banner into slot 00.
        /// ANIM_02 re-enables touch on slot 01 at the end.
        /// </summary>
        public void FllowRight()
        {
            base.layout.Root.StartAllAnimGoStop("go_01_00");
            this.m_kokuti_00.ShowImage();
            this.m_kokuti_01.ShowImage();
            this.m_kokuti_00.EnableTouchCheck(false, true);
            this.m_kokuti_01.EnableTouchCheck(false, true);
            if (this.isBegin)
            {
                this.BunnerAttackBegin();
                this.isBegin = false;
            }
            else
            {
                this.BunnerAttach(-1);
            }
            base.m_phase = emPhase.ANIM_02;
        }

        /// <summary>
        /// Reads m_BunnerInfo directly, so it must not be called before InitBunnerInfo.
        /// </summary>
        public int GetBunnerInfoCnt()
        {
            return this.m_BunnerInfo.Count;
        }

        /// <summary>
        /// Stores the banner list, resets the index to 0 and requests one texture bundle per
        /// banner. Each file name is built from the TextureId padded to four digits plus the
        /// language setting: TextureId 12 gives "Dl_Tex_announce_0012_" + language + ".xab".
        /// </summary>
        public void InitBunnerInfo(List<LandeLor.Net.QuestMap.Response.BannerInfo> list)
        {
            this.m_list_index = 0;
            this.m_BunnerInfo = list;
            string[] names = new string[this.m_BunnerInfo.Count];
            for (int i = 0; i < this.m_BunnerInfo.Count; i++)
            {
                names[i] = "Dl_Tex_announce_" + this.m_BunnerInfo[i].TextureId.ToString("D4") + "_" + Singleton<BelratorGlobal>.Instance.SettingLanguage + ".xab";
            }
            // No callback is passed, so completion is polled through TextureLoadedEnd. The results
            // are read later by AttachBunnderData.
            this.bundle_list = this.bundle.Request(names, null, true);
        }

        /// <summary>
        /// Registers the carousel layout, creates the two slots and the texture list, and starts
        /// the asynchronous UV list request. The request's result arrives in LoadedCommonUVData;
        /// the bound int argument 0 is not used there.
        /// </summary>
        protected override void Awake()
        {
            AssetBundleFileInfo item = new AssetBundleFileInfo {
                bundle = "Layout_map",
                layout = "map_sw_btn_kokuti_anim2_layout"
            };
            item.anim_list.Add("map_sw_btn_kokuti_anim2_anim");
            item.pack_list.Add("map_com_pack");
            base.bundle_file_info_list.Add(item);
            this.m_kokuti_00 = new clQGuiMapEventInfoBtn();
            this.m_kokuti_01 = new clQGuiMapEventInfoBtn();
            this.m_Textures = new List<Texture2D>();
            this.common = new AssetBundleRequests(150);
            this.bundle = new AssetBundleRequests(150);
            this.common.Request("dl_announce_pack_uvlist_" + Singleton<BelratorGlobal>.Instance.SettingLanguage + ".xab", AssetBundleRequest.CreateCallBack<int>(new AssetBundleRequest.CallBackBind<int>.CallBack(this.LoadedCommonUVData), 0), true);
            // The slots are attached under the child names "kokuti" and "kokuti2".
            base.AddChild("kokuti", this.m_kokuti_00);
            base.AddChild("kokuti2", this.m_kokuti_01);
        }

        /// <summary>
        /// Phase machine for the carousel. Slide phases end by binding the current banner onto the
        /// visible slot, starting a loop animation and returning to ON_00. In ON_00, releases on
        /// either slot are reported through the delegate.
        /// </summary>
        protected override void DoUpdate()
        {
            switch (base.m_phase)
            {
                case emPhase.ANIM_IN:
                    // After the intro, only slot 00 stays visible. The "lo_" loop starts and touch
                    // is enabled on the container.
                    if (!base.layout.Root.CheckAnimation())
                    {
                        this.m_kokuti_01.HideImage();
                        base.layout.Root.StartAllAnimLoop("lo_");
                        this.EnableTouchCheck(true, true);
                        base.m_phase = emPhase.ON_00;
                    }
                    break;

                case emPhase.ON_00:
                {
                    // Both slots are checked in the same frame, and both require EnableTouch.
                    // Either release reports the Type and SubId of banner m_list_index, whichever
                    // slot it came from. If both fire together, slot 01 ends up as m_TouchButton.
                    if (this.m_kokuti_00.GetOffEdge() && this.EnableTouch)
                    {
                        if (this.m_delegate != null)
                        {
                            this.m_delegate.OffEdgeFunc(new object[] { this.m_BunnerInfo[this.m_list_index].Type, this.m_BunnerInfo[this.m_list_index].SubId });
                        }
                        this.m_TouchButton = this.m_kokuti_00;
                        base.m_phase = emPhase.ANIM_TOUCH;
                    }
                    if (this.m_kokuti_01.GetOffEdge() && this.EnableTouch)
                    {
                        if (this.m_delegate != null)
                        {
                            this.m_delegate.OffEdgeFunc(new object[] { this.m_BunnerInfo[this.m_list_index].Type, this.m_BunnerInfo[this.m_list_index].SubId });
                        }
                        this.m_TouchButton = this.m_kokuti_01;
                        base.m_phase = emPhase.ANIM_TOUCH;
                    }
                    break;
                }
                // End of the left slide: slot 01 is hidden and slot 00 takes the current banner,
                // whose index BunnerAttach has already moved forward.
                case emPhase.ANIM_01:
                    if (!base.layout.Root.CheckAnimation())
                    {
                        this.m_kokuti_01.HideImage();
                        this.BunnerChange(this.m_kokuti_00);
                        this.m_kokuti_00.EnableTouchCheck(true, true);
                        base.layout.Root.StartAllAnimLoop("lo_");
                        base.m_phase = emPhase.ON_00;
                    }
                    break;

                // End of the right slide: slot 00 is hidden and slot 01 shows the current banner.
                // The loop started here is "lo_01" rather than "lo_".
                case emPhase.ANIM_02:
                    if (!base.layout.Root.CheckAnimation())
                    {
                        this.m_kokuti_00.HideImage();
                        this.BunnerChange(this.m_kokuti_01);
                        this.m_kokuti_01.EnableTouchCheck(true, true);
                        base.layout.Root.StartAllAnimLoop("lo_01");
                        base.m_phase = emPhase.ON_00;
                    }
                    break;

                case emPhase.ANIM_GO:
                    if (!base.layout.Root.CheckAnimation())
                    {
                        base.layout.Root.StartAllAnimLoop("lo_");
                        base.m_phase = emPhase.ON_00;
                    }
                    break;

                // Waits until the released slot's own animation is waiting again, then reports the
                // end of the tap with the same Type and SubId pair.
                case emPhase.ANIM_TOUCH:
                    if (this.m_TouchButton.IsWaiting())
                    {
                        if (this.m_delegate != null)
                        {
                            this.m_delegate.AnimeEndFunc(new object[] { this.m_BunnerInfo[this.m_list_index].Type, this.m_BunnerInfo[this.m_list_index].SubId });
                        }
                        base.m_phase = emPhase.ON_00;
                    }
                    break;
            }
        }

        /// <summary>
        /// Async callback for the UV list: it keeps the text form of the first loaded object. On
        /// error, m_uvData is left as it was.
        /// </summary>
        protected void LoadedCommonUVData(AssetBundleRequest rq, int index)
        {
            if (!rq.HasError())
            {
                this.m_uvData = rq.Response.Objects[0].ToString();
            }
        }

        public void SetDelegate(InputDelegate clDelegate)
        {
            this.m_delegate = clDelegate;
        }

        /// <summary>
        /// Both slot release checks in ON_00 are gated on this flag. It defaults to false until the
        /// caller sets it.
        /// </summary>
        public bool EnableTouch { get; set; }

        public int ListIndex
        {
            get
            {
                return this.m_list_index;
            }
        }

        /// <summary>
        /// True once every banner texture request has stopped trying. Per-banner failures only show
        /// up later as white placeholders.
        /// </summary>
        public bool TextureLoadedEnd()
        {
            return !this.bundle.IsTrying();
        }
    }

    /// <summary>
    /// A single banner slot. Its image view has id "btn", and its hit area is the
    /// "sw_btn_kokuti_btn" view used by FlickCheck.
    /// </summary>
    public class clQGuiMapEventInfoBtn : clQGuiButton
    {
        public clQGuiMapEventInfoBtn() : base(PostRenderManager.emGuiLayer.DEFAULT)
        {
        }

        /// <summary>
        /// A swipe counts only when touch checking is enabled on this button, touch 0 exists, and
        /// its render position hits the "sw_btn_kokuti_btn" view. Left maps to -1 and Right to 1;
        /// every other direction, and every failed condition, returns 0.
        /// </summary>
        public int FlickCheck()
        {
            int num = 0;
            if (this.GetEnableTouchCheckState())
            {
                LanbeTix.TouchInfo touchInfo = InputManager.Instance.GetTouchInfo(0);
                if (touchInfo != null)
                {
                    LanbeTix.Gfx.ImageView view = (LanbeTix.Gfx.ImageView) base.layout.Root.FindViewByExId("sw_btn_kokuti_btn");
                    if ((view != null) && view.LayoutHitCheck((float) touchInfo.renderPosition.x, (float) touchInfo.renderPosition.y))
                    {
                        switch (touchInfo.GetSwipeDirection())
                        {
                            case TouchSwipeDirection.Left:
                                num = -1;
                                break;

                            case TouchSwipeDirection.Right:
                                num = 1;
                                break;
                        }
                    }
                }
            }
            return num;
        }

        /// <summary>
        /// Only the Show flag changes; the view is not disabled. SetTexture can still rebind it
        /// while hidden.
        /// </summary>
        public void HideImage()
        {
            LanbeTix.Gfx.ImageView view = (LanbeTix.Gfx.ImageView) base.layout.Root.FindViewById("btn");
            view.Show = false;
        }

        protected override void Awake()
        {
            AssetBundleFileInfo item = new AssetBundleFileInfo {
                bundle = "Layout_map",
                layout = "map_sw_btn_kokuti_anim_layout"
            };
            item.anim_list.Add("map_sw_btn_kokuti_anim_anim");
            item.pack_list.Add("map_com_pack");
            base.bundle_file_info_list.Add(item);
        }

        public void SetTexture(TexUVList list, TexUVData data)
        {
            LanbeTix.Gfx.ImageView view = (LanbeTix.Gfx.ImageView) base.layout.Root.FindViewById("btn");
            view.SetTexture(list, data);
        }

        public void ShowImage()
        {
            LanbeTix.Gfx.ImageView view = (LanbeTix.Gfx.ImageView) base.layout.Root.FindViewById("btn");
            view.Show = true;
        }
    }

    /// <summary>
    /// Button shared by the gift, info and challenge entries. The BTN_TYPE given at construction
    /// picks the icon in In, and SetNumber drives a count badge made of six digit views.
    /// </summary>
    public class clQGuiMapGiftBoxBtn : clQGuiButton
    {
        private BTN_TYPE m_type;
        public clQGuiMapGiftBoxBtn(BTN_TYPE type) : base(PostRenderManager.emGuiLayer.DEFAULT)
        {
            this.m_type = type;
        }

        /// <summary>
        /// Picks the icon from "map_com_pack" by type before base.In runs. A type outside the three
        /// cases leaves the layout's own image in place.
        /// </summary>
        public override void In()
        {
            LanbeTix.Gfx.ImageView view = (LanbeTix.Gfx.ImageView) base.layout.Root.FindViewByExId("sw_btn_gift_btn");
            TexUVList texUVList = base.uvMan.GetTexUVList("map_com_pack");
            if (this.m_type == BTN_TYPE.GIFT)
            {
                TexUVData uVData = base.uvMan.GetUVData("map_btn_gift");
                view.SetTexture(texUVList, uVData);
            }
            else if (this.m_type == BTN_TYPE.INFO)
            {
                TexUVData data2 = base.uvMan.GetUVData("map_btn_info");
                view.SetTexture(texUVList, data2);
            }
            else if (this.m_type == BTN_TYPE.CHALLENGE)
            {
                TexUVData data3 = base.uvMan.GetUVData("map_btn_challenge");
                view.SetTexture(texUVList, data3);
            }
            base.In();
        }

        protected override void Awake()
        {
            AssetBundleFileInfo info = new AssetBundleFileInfo {
                bundle = "Layout_map",
                layout = "map_sw_btn_gift_anim_layout"
            };
            info.anim_list.Add("map_sw_btn_gift_anim_anim");
            info.pack_list.Add("map_com_pack");
            base.AddBundleFileInfo(info);
        }

        /// <summary>
        /// Hides all six digit views, so the badge stays invisible until SetNumber is called with a
        /// positive count.
        /// </summary>
        protected override void Initialize()
        {
            base.layout.Root.FindViewByExId("sw_btn_gift_num_1").enabled = false;
            base.layout.Root.FindViewByExId("sw_btn_gift_num_01").enabled = false;
            base.layout.Root.FindViewByExId("sw_btn_gift_num_10").enabled = false;
            base.layout.Root.FindViewByExId("sw_btn_gift_num_100").enabled = false;
            base.layout.Root.FindViewByExId("sw_btn_gift_num_010").enabled = false;
            base.layout.Root.FindViewByExId("sw_btn_gift_num_001").enabled = false;
        }

        /// <summary>
        /// Clamps the count to 0..100 and shows one of three badge layouts. 0 hides every digit. 1
        /// to 9 uses the single view "num_1". 10 to 99 uses "num_10" for tens and "num_01" for
        /// ones. 100 switches to the three views "num_100", "num_010" and "num_001". For example,
        /// -3 becomes 0 and hides the badge, 7 shows "map_giftnum_07", and 42 puts "map_giftnum_04"
        /// on num_10 and "map_giftnum_02" on num_01.
        /// </summary>
        public void SetNumber(int no)
        {
            int num = no;
            if (num < 0)
            {
                num = 0;
            }
            if (num > 100)
            {
                num = 100;
            }
            LanbeTix.Gfx.ImageView view = (LanbeTix.Gfx.ImageView) base.layout.Root.FindViewByExId("sw_btn_gift_num_1");
            LanbeTix.Gfx.ImageView view2 = (LanbeTix.Gfx.ImageView) base.layout.Root.FindViewByExId("sw_btn_gift_num_01");
            LanbeTix.Gfx.ImageView view3 = (LanbeTix.Gfx.ImageView) base.layout.Root.FindViewByExId("sw_btn_gift_num_10");
            LanbeTix.Gfx.ImageView view4 = (LanbeTix.Gfx.ImageView) base.layout.Root.FindViewByExId("sw_btn_gift_num_100");
            LanbeTix.Gfx.ImageView view5 = (LanbeTix.Gfx.ImageView) base.layout.Root.FindViewByExId("sw_btn_gift_num_010");
            LanbeTix.Gfx.ImageView view6 = (LanbeTix.Gfx.ImageView) base.layout.Root.FindViewByExId("sw_btn_gift_num_001");
            if (num == 0)
            {
                view.enabled = false;
                view2.enabled = false;
                view3.enabled = false;
                view4.enabled = false;
                view5.enabled = false;
                view6.enabled = false;
            }
            else if (num < 10)
            {
                view.enabled = true;
                view2.enabled = false;
                view3.enabled = false;
                view4.enabled = false;
                view5.enabled = false;
                view6.enabled = false;
                // Since num is below 10 here, num % 10 is num itself; "D02" pads it to two digits,
                // so 7 becomes "07".
                int ones = num % 10;
                view.SetTexture(base.uvMan.GetTexUVList("map_com_pack"), base.uvMan.GetUVData("map_giftnum_" + ones.ToString("D02")));
            }
            else if (num < 100)
            {
                view.enabled = false;
                view2.enabled = true;
                view3.enabled = true;
                view4.enabled = false;
                view5.enabled = false;
                view6.enabled = false;
                int tens = num / 10;
                int ones = num % 10;
                view3.SetTexture(base.uvMan.GetTexUVList("map_com_pack"), base.uvMan.GetUVData("map_giftnum_" + tens.ToString("D02")));
                view2.SetTexture(base.uvMan.GetTexUVList("map_com_pack"), base.uvMan.GetUVData("map_giftnum_" + ones.ToString("D02")));
            }
            else
            {
                // Every count from 100 up lands here. The "num_010" and "num_001" views both get
                // "map_giftnum_09", and "num_100" is enabled with whatever image the layout gives
                // it.
                view.enabled = false;
                view2.enabled = false;
                view3.enabled = false;
                view4.enabled = true;
                view5.enabled = true;
                view6.enabled = true;
                view5.SetTexture(base.uvMan.GetTexUVList("map_com_pack"), base.uvMan.GetUVData("map_giftnum_09"));
                view6.SetTexture(base.uvMan.GetTexUVList("map_com_pack"), base.uvMan.GetUVData("map_giftnum_09"));
            }
        }

        public enum BTN_TYPE
        {
            GIFT,
            INFO,
            CHALLENGE
        }
    }

    /// <summary>
    /// Map event button. Its image switches between open and closed, and its info mark starts
    /// hidden and is toggled with SetExMark.
    /// </summary>
    public class clQGuiMapEventBtn : clQGuiButton
    {
        public clQGuiMapEventBtn() : base(PostRenderManager.emGuiLayer.DEFAULT)
        {
        }

        protected override void Awake()
        {
            AssetBundleFileInfo item = new AssetBundleFileInfo {
                bundle = "Layout_map",
                layout = "map_sw_btn_event_anim_layout"
            };
            item.anim_list.Add("map_sw_btn_event_anim_anim");
            item.pack_list.Add("map_com_pack");
            base.AddBundleFileInfo(item);
        }

        protected override void Initialize()
        {
            base.layout.Root.FindViewByExId("btn_event_info").enabled = false;
        }

        /// <summary>
        /// Chooses "map_btn_event_off" when closed and "map_btn_event" otherwise, both from
        /// "map_com_pack".
        /// </summary>
        public void SetEventClose(bool isClose)
        {
            LanbeTix.Gfx.ImageView view = base.layout.Root.FindViewByExId("btn_event_btn") as LanbeTix.Gfx.ImageView;
            if (isClose)
            {
                view.SetTexture(base.uvMan.GetTexUVList("map_com_pack"), base.uvMan.GetUVData("map_btn_event_off"));
            }
            else
            {
                view.SetTexture(base.uvMan.GetTexUVList("map_com_pack"), base.uvMan.GetUVData("map_btn_event"));
            }
        }

        public void SetExMark(bool flag)
        {
            base.layout.Root.FindViewByExId("btn_event_info").enabled = flag;
        }
    }

    /// <summary>
    /// Map tournament button with a closed/open image, an info mark and a separate "new" icon
    /// child.
    /// </summary>
    public class clQGuiMapTournamentBtn : clQGuiButton
    {
        private clQGuiBase m_newicon;

        public clQGuiMapTournamentBtn() : base(PostRenderManager.emGuiLayer.DEFAULT)
        {
        }

        /// <summary>
        /// Starts the "go_02_03" animation and puts the button in ANIM_GO. Calls made while an
        /// animation is already running are ignored.
        /// </summary>
        public void AppearArena()
        {
            if (!this.IsAnim())
            {
                base.layout.Root.enabled = true;
                base.m_go_target = 0;
                base.layout.Root.StartAllAnimGoStop("go_02_03");
                base.LayoutDraw = true;
                base.m_phase = emPhase.ANIM_GO;
            }
        }

        protected override void Awake()
        {
            AssetBundleFileInfo item = new AssetBundleFileInfo {
                bundle = "Layout_map",
                layout = "map_sw_btn_tnm_anim_layout"
            };
            item.anim_list.Add("map_sw_btn_tnm_anim_anim");
            item.pack_list.Add("map_com_pack");
            base.AddBundleFileInfo(item);
            // The "new" icon is its own clQGuiBase with its own layout and animation, attached as
            // the child "new".
            this.m_newicon = new clQGuiBase(PostRenderManager.emGuiLayer.DEFAULT);
            AssetBundleFileInfo info2 = new AssetBundleFileInfo {
                bundle = "Layout_map",
                layout = "map_sw_new_layout"
            };
            info2.anim_list.Add("map_sw_new_anim");
            info2.pack_list.Add("map_com_pack");
            this.m_newicon.AddBundleFileInfo(info2);
            base.AddChild("new", this.m_newicon);
        }

        /// <summary>
        /// The info mark starts hidden until SetExMark(true).
        /// </summary>
        protected override void Initialize()
        {
            base.layout.Root.FindViewByExId("btn_tnm_info").enabled = false;
        }

        public void SetExMark(bool flag)
        {
            base.layout.Root.FindViewByExId("btn_tnm_info").enabled = flag;
        }

        /// <summary>
        /// Toggles the view with id "new", the one the child icon was attached under.
        /// </summary>
        public void SetNewIconVisible(bool on)
        {
            base.layout.Root.FindViewById("new").enabled = on;
        }

        /// <summary>
        /// Chooses "map_btn_tnm_off" when closed and "map_btn_tnm" otherwise.
        /// </summary>
        public void SetTournamentClose(bool isClose)
        {
            LanbeTix.Gfx.ImageView view = base.layout.Root.FindViewByExId("btn_tnm_btn") as LanbeTix.Gfx.ImageView;
            if (isClose)
            {
                view.SetTexture(base.uvMan.GetTexUVList("map_com_pack"), base.uvMan.GetUVData("map_btn_tnm_off"));
            }
            else
            {
                view.SetTexture(base.uvMan.GetTexUVList("map_com_pack"), base.uvMan.GetUVData("map_btn_tnm"));
            }
        }
    }

    /// <summary>
    /// Gift-box popup. Gift panels sit in the scroll view "list" and are mirrored in m_panels, so
    /// adding and removing go through AddPanel and the RemovePanel overloads to keep both in step.
    /// There is also an all-button (m_allButton) and a "now/max" count display.
    /// </summary>
    public class clQGuiGiftBox : clQGuiBase
    {
        public clQGuiFriendListButton m_allButton;
        private InputDelegate m_delegate;
        private clQGuiButton m_TouchButton;
        /// <summary>
        /// Index into m_panels of the panel being pressed, or -1 when none is; set in ON_00 and
        /// cleared in ANIM_04.
        /// </summary>
        public int m_push_btn_no;
        public List<clQGuiListPanel_Gift> m_panels;

        /// <summary>
        /// Defaults to the POPUP4 layer when no layer is passed.
        /// </summary>
        public clQGuiGiftBox(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.POPUP4) : base(layer)
        {
        }

        public void AddPanel(clQGuiListPanel_Gift view)
        {
            base.AddInScrollViewY("list", view);
            this.m_panels.Add(view);
        }

        /// <summary>
        /// Shows or hides the count display. Each view is type-checked, so a missing or differently
        /// typed view is simply skipped. "{0,3}" right-aligns each number to at least three
        /// characters: now 5 and max 30 give "  5/ 30".
        /// </summary>
        public void ChangeNumber(bool isDraw, int now, int max)
        {
            ViewBase base2 = base.layout.Root.FindViewByExId("ninzu_base");
            ViewBase base3 = base.layout.Root.FindViewByExId("ninzu_ninzu");
            if (base2 is LanbeTix.Gfx.ImageView)
            {
                LanbeTix.Gfx.ImageView view = (LanbeTix.Gfx.ImageView) base2;
                view.IsRender = isDraw;
            }
            if (base3 is TextView)
            {
                TextView view2 = (TextView) base3;
                if (isDraw)
                {
                    view2.Text = string.Format("{0,3}/{1,3}", now, max);
                }
                else
                {
                    view2.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Removes every panel from the scroll view and then empties the list.
        /// </summary>
        public void ClearPanel()
        {
            foreach (clQGuiFriendListPanel panel in this.m_panels)
            {
                base.RemoveFromScrollView("list", panel, true);
            }
            this.m_panels.Clear();
        }

        /// <summary>
        /// Returns the scroll offset measured in panel heights, using the first panel's height for
        /// every row: ScrollPosY 250 with height 100 gives 2.5. It returns 0 when there are no
        /// panels, the scroll view is missing, or the height is not positive, which avoids a
        /// division by zero.
        /// </summary>
        public float GetScrollPos()
        {
            if (this.m_panels.Count == 0)
            {
                return 0f;
            }
            ScrollView view = (ScrollView) base.layout.Root.FindViewById("list");
            if (view != null)
            {
                float scrollPosY = view.ScrollPosY;
                float height = this.m_panels[0].GetHeight();
                if (height <= 0f)
                {
                    return 0f;
                }
                return (scrollPosY / height);
            }
            return 0f;
        }

        public int GetPushingButtonNo()
        {
            return this.m_push_btn_no;
        }

        /// <summary>
        /// Opens the popup only from OFF_00 and when nouse is false. It enables the root, plays
        /// "in_", calls In on every child, and switches the all-button's text image.
        /// </summary>
        public override void In()
        {
            if (base.m_phase == emPhase.OFF_00 && !base.nouse)
            {
                base.layout.Root.enabled = true;
                base.layout.Root.StartAllAnimGoStop("in_");
                for (int i = 0; i < base.child_list.Count; i++)
                {
                    base.child_list[i].In();
                }
                base.layout.Root.SetActiveGameObject(true);
                base.LayoutDraw = true;
                base.m_phase = emPhase.ANIM_IN;
                this.m_allButton.ChangeTextImage("uf_btn_a00_5");
            }
        }

        /// <summary>
        /// Registers the friend-list layout plus the common texture pack, which has no layout of
        /// its own. It creates the panel list and the all-button and marks no panel as pressed.
        /// </summary>
        protected override void Awake()
        {
            AssetBundleFileInfo item = new AssetBundleFileInfo {
                bundle = "Layout_user_fri",
                layout = "user_fri_root_fr_pos_layout"
            };
            item.pack_list.Add("user_fri_pack");
            base.AddBundleFileInfo(item);
            AssetBundleFileInfo info2 = new AssetBundleFileInfo {
                bundle = "Layout_common"
            };
            info2.pack_list.Add("common_00_pack");
            base.AddBundleFileInfo(info2);
            this.m_panels = new List<clQGuiListPanel_Gift>();
            this.m_allButton = new clQGuiFriendListButton();
            base.AddChild("btn_a_00", this.m_allButton);
            this.m_push_btn_no = -1;
        }

        protected override void DoUpdate()
        {
            switch (base.m_phase)
            {
                case emPhase.ANIM_IN:
                    if (!base.layout.Root.CheckAnimation())
                    {
                        this.EnableTouchCheck(true, true);
                        base.m_phase = emPhase.ON_00;
                    }
                    break;

                case emPhase.ANIM_EN:
                    // After the exit animation finishes, Off is called.
                    if (!base.layout.Root.CheckAnimation())
                    {
                        this.Off();
                    }
                    break;

                case emPhase.OFF_00:
                    // While closed, the layout root is disabled again on every frame.
                    base.layout.Root.enabled = false;
                    break;

                case emPhase.ON_00:
                {
                    // Touch 0 is forwarded to the layout so the child button and panels can update
                    // their own touch state before being polled.
                    TouchInfo touchInfo = InputManager.Instance.GetTouchInfo(0);
                    if (touchInfo != null)
                    {
                        base.layout.Root.TouchUpdate(touchInfo);
                    }
                    // Releasing the all-button disables touch and moves to ANIM_TOUCH before the
                    // delegate runs. If OffEdgeFunc returns false, the panel scan is skipped for
                    // this frame.
                    if (this.m_allButton.GetOffEdge())
                    {
                        this.EnableTouchCheck(false, true);
                        base.m_phase = emPhase.ANIM_TOUCH;
                        if ((this.m_delegate != null) && !this.m_delegate.OffEdgeFunc(new object[0]))
                        {
                            return;
                        }
                    }
                    // The first panel reporting a touch becomes m_push_btn_no, and the popup waits
                    // in ANIM_04.
                    for (int num = 0; num < this.m_panels.Count; num++)
                    {
                        if (this.m_panels[num].IsTouch())
                        {
                            this.m_push_btn_no = num;
                            base.m_phase = emPhase.ANIM_04;
                            break;
                        }
                    }
                    break;
                }
                // Stays in ANIM_04 while that panel is still touched. When it is released, the
                // pressed index resets to -1 and polling resumes.
                case emPhase.ANIM_04:
                    if (this.m_panels[this.m_push_btn_no].IsTouch())
                    {
                        break;
                    }
                    this.m_push_btn_no = -1;
                    base.m_phase = emPhase.ON_00;
                    break;

                // Once the all-button's animation is waiting, touch is re-enabled, the enter sound
                // plays and AnimeEndFunc is called.
                case emPhase.ANIM_TOUCH:
                    if (this.m_allButton.IsWaiting())
                    {
                        this.EnableTouchCheck(true, true);
                        base.m_phase = emPhase.ON_00;
                        if (this.m_allButton != null)
                        {
                            GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER, false);
                        }
                        if (this.m_delegate != null)
                        {
                            this.m_delegate.AnimeEndFunc(new object[0]);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Presses the all-button from code rather than from a touch.
        /// </summary>
        public void PushAllBtn()
        {
            this.m_allButton.Trigger();
        }

        /// <summary>
        /// Removes the last panel; does nothing when the list is empty.
        /// </summary>
        public void RemovePanel()
        {
            if (this.m_panels.Count != 0)
            {
                this.RemovePanel(this.m_panels[this.m_panels.Count - 1]);
            }
        }

        /// <summary>
        /// An index at or past the end is ignored.
        /// </summary>
        public void RemovePanel(int index)
        {
            if (index < this.m_panels.Count)
            {
                this.RemovePanel(this.m_panels[index]);
            }
        }

        /// <summary>
        /// Removes the panel from the scroll view first and then from m_panels.
        /// </summary>
        public void RemovePanel(clQGuiListPanel_Gift view)
        {
            base.RemoveFromScrollView("list", view, true);
            this.m_panels.Remove(view);
        }

        /// <summary>
        /// Advances every panel by deltatime and removes those whose DeltaTime returns true,
        /// reporting whether any were removed. The loop runs backwards so removing index i does not
        /// shift panels not yet visited. For example, with 3 panels where panel 1 expires, panels
        /// 2, 1 and 0 are each checked once.
        /// </summary>
        public bool SetDeltaTime(int deltatime)
        {
            bool flag = false;
            for (int i = this.m_panels.Count - 1; i >= 0; i--)
            {
                if (this.m_panels[i].DeltaTime(deltatime))
                {
                    this.RemovePanel(i);
                    flag = true;
                }
            }
            return flag;
        }

        /// <summary>
        /// Shows or hides the count base and the three button frames ("root_fr_pos_btn_e_00" to
        /// "_02"). Each frame gets both enabled and Show set. Hiding the count also clears its
        /// text.
        /// </summary>
        public void SelectUseView(bool ninzu, bool leftBtn, bool centerBtn, bool rightBtn)
        {
            if (!ninzu)
            {
                TextView view = (TextView) base.layout.Root.FindViewByExId("ninzu_ninzu");
                view.Text = string.Empty;
            }
            LanbeTix.Gfx.ImageView view2 = (LanbeTix.Gfx.ImageView) base.layout.Root.FindViewByExId("ninzu_base");
            if (view2 is LanbeTix.Gfx.ImageView)
            {
                view2.IsRender = ninzu;
            }
            AbsoluteLayout child = (AbsoluteLayout) base.layout.Root.FindViewByExId("root_fr_pos_btn_e_00");
            if (child is AbsoluteLayout)
            {
                child.enabled = leftBtn;
                child.Show = leftBtn;
            }
            AbsoluteLayout layout2 = (AbsoluteLayout) base.layout.Root.FindViewByExId("root_fr_pos_btn_e_01");
            if (layout2 is AbsoluteLayout)
            {
                layout2.enabled = centerBtn;
                layout2.Show = centerBtn;
            }
            AbsoluteLayout layout3 = (AbsoluteLayout) base.layout.Root.FindViewByExId("root_fr_pos_btn_e_02");
            if (layout3 is AbsoluteLayout)
            {
                layout3.enabled = rightBtn;
                layout3.Show = rightBtn;
            }
        }

        public void SetDelegate(InputDelegate clDelegate)
        {
            this.m_delegate = clDelegate;
        }

        public int PanelNum
        {
            get
            {
                return this.m_panels.Count;
            }
        }
    }

    /// <summary>
    /// Background for map 1. The base constructor receives its layout bundle, pack, root and map
    /// ids. Its two animated parts are reached by part number through PartsAction and SetPartsEnd.
    /// </summary>
    public class clQGuiMap01 : clQGuiMapBaseEx
    {
        private clQGuiBase m_anim;
        private clQGuiMapParts01 m_island;
        private clQGuiMapParts01 m_rainbow;

        public clQGuiMap01() : base("Layout_map1", "map1_sw_map1_layout", "map1_01_pack", "sw_map1_layout_root", "sw_map1_map1", 1, 7, PostRenderManager.emGuiLayer.BACKGROUND)
        {
        }

        /// <summary>
        /// Attaches three children: a looping animation layer as "map_lo", m_rainbow on the icon1
        /// layout as "icon1", and m_island on the icon2 layout as "icon2".
        /// </summary>
        protected override void Awake()
        {
            this.m_anim = new clQGuiBase(PostRenderManager.emGuiLayer.DEFAULT);
            AssetBundleFileInfo item = new AssetBundleFileInfo {
                bundle = "Layout_map1",
                layout = "map1_sw_map1_lo_layout"
            };
            item.anim_list.Add("map1_sw_map1_lo_anim");
            item.pack_list.Add("map1_02_pack");
            this.m_anim.AddBundleFileInfo(item);
            this.m_rainbow = new clQGuiMapParts01();
            AssetBundleFileInfo info2 = new AssetBundleFileInfo {
                bundle = "Layout_map1",
                layout = "map1_sw_map1_icon1_layout"
            };
            info2.anim_list.Add("map1_sw_map1_icon1_anim");
            info2.pack_list.Add("map1_02_pack");
            this.m_rainbow.AddBundleFileInfo(info2);
            this.m_island = new clQGuiMapParts01();
            AssetBundleFileInfo info3 = new AssetBundleFileInfo {
                bundle = "Layout_map1",
                layout = "map1_sw_map1_icon2_layout"
            };
            info3.anim_list.Add("map1_sw_map1_icon2_anim");
            info3.pack_list.Add("map1_02_pack");
            this.m_island.AddBundleFileInfo(info3);
            base.AddChild("map_lo", this.m_anim);
            base.AddChild("icon1", this.m_rainbow);
            base.AddChild("icon2", this.m_island);
        }

        /// <summary>
        /// Part 0 plays m_rainbow's action and part 1 plays m_island's; any other number does
        /// nothing.
        /// </summary>
        public override void PartsAction(int no)
        {
            switch (no)
            {
                case 0:
                    this.m_rainbow.Action();
                    break;

                case 1:
                    this.m_island.Action();
                    break;
            }
        }

        /// <summary>
        /// Uses the same numbering as PartsAction to put a part into its cleared state.
        /// </summary>
        public override void SetPartsEnd(int no)
        {
            switch (no)
            {
                case 0:
                    this.m_rainbow.SetClear();
                    break;

                case 1:
                    this.m_island.SetClear();
                    break;
            }
        }
    }
}
