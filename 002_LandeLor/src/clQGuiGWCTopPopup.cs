/*
 * Event top panel with rule, ranking, past ranking and decide buttons, several info texts and an
 * event banner fetched at run time. Awake registers the layouts and requests the language-specific
 * UV list bundle, and SetBanner requests the banner texture bundle. Each download callback stores
 * its result and calls trySetBannerTexture. That method applies the banner only once the UV text
 * and the texture are both present and the banner view exists, so the two loads may finish in
 * either order. In also retries, which covers the case where both arrived before Initialize found
 * the banner view.
 */
using System.Runtime.InteropServices;
using System.Text;
namespace LandeLor
{
    public class clQGuiGWCTopPopup : clQGuiBase
    {
        private clQGuiButton m_Decide;
        protected clQGuiButton m_Rule;
        private clQGuiButton m_DispRank;
        private clQGuiButton m_PastRank;
        private LanbeTix.Gfx.TextView m_Limit;
        private LanbeTix.Gfx.TextView m_MagicPower;
        private LanbeTix.Gfx.ImageView m_Banner;

        private LanbeTix.Gfx.TextView m_Title;

        private LanbeTix.Gfx.TextView m_ClassPoint;

        private LanbeTix.Gfx.TextView m_Class;

        private LanbeTix.Gfx.TextView m_NowRank;

        /// <summary>
        /// Callback payload pairing a texture name with the image it is meant for.
        /// </summary>
        private class RequestParam
        {
            public string texname;
            public LanbeTix.Gfx.ImageView image;

            public RequestParam(string texname, LanbeTix.Gfx.ImageView image)
            {
                this.texname = texname;
                this.image = image;
            }

        }
        /// <summary>
        /// Separate request sets for the UV list and the banner texture, so IsLoadedAssetBundle can
        /// wait on both.
        /// </summary>
        private AssetBundleRequests m_common = new AssetBundleRequests(150);
        private AssetBundleRequests m_bundle = new AssetBundleRequests(150);
        private LanbeTix.Gfx.TexUVListManager m_UvMan = new LanbeTix.Gfx.TexUVListManager();
        /// <summary>
        /// UV list text from the common request; null until its callback succeeds.
        /// </summary>
        private string m_uvData;
        /// <summary>
        /// Banner texture from the latest SetBanner request; null until its callback succeeds.
        /// </summary>
        private UnityEngine.Texture2D m_Texture;
        /// <summary>
        /// Checked by trySetBannerTexture before doing any work; SetBanner resets it to false.
        /// </summary>
        private bool m_IsSetBanner = false;


        public clQGuiGWCTopPopup() : base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT)
        {
        }

        protected override void Awake()
        {
            //ボタン
            m_Rule = new clQGuiButton(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
            m_DispRank = new clQGuiButton(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
            m_PastRank = new clQGuiButton(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
            m_Decide = new clQGuiButton(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);

            clQGuiBase.AssetBundleFileInfo info;
            info = new clQGuiBase.AssetBundleFileInfo();
            info.bundle = "Layout_event";
            info.layout = "event_sw_evtop_03_layout";
            info.pack_list.Add("event_pack");
            AddBundleFileInfo(info);

            info = new clQGuiBase.AssetBundleFileInfo();
            info.bundle = "Layout_common";
            info.pack_list.Add("common_00_pack");
            AddBundleFileInfo(info);
            // The common pack info is kept so the decide button can register the same object as
            // well.
            clQGuiBase.AssetBundleFileInfo commonInfo = info;

            info = new clQGuiBase.AssetBundleFileInfo();
            info.bundle = "Layout_event";
            info.layout = "event_sw_ev_btn_a_anim_layout";
            info.anim_list.Add("event_sw_ev_btn_a_anim_anim");
            info.pack_list.Add("event_pack");
            // The three plain buttons load the same layout and animation, but each one gets its
            // own info instance.
            m_DispRank.AddBundleFileInfo(info);

            info = new clQGuiBase.AssetBundleFileInfo();
            info.bundle = "Layout_event";
            info.layout = "event_sw_ev_btn_a_anim_layout";
            info.anim_list.Add("event_sw_ev_btn_a_anim_anim");
            info.pack_list.Add("event_pack");
            m_Rule.AddBundleFileInfo(info);

            info = new clQGuiBase.AssetBundleFileInfo();
            info.bundle = "Layout_event";
            info.layout = "event_sw_ev_btn_a_anim_layout";
            info.anim_list.Add("event_sw_ev_btn_a_anim_anim");
            info.pack_list.Add("event_pack");
            m_PastRank.AddBundleFileInfo(info);

            info = new clQGuiBase.AssetBundleFileInfo();
            info.bundle = "Layout_event";
            info.layout = "event_sw_ev_btn_bl_anim_layout";
            info.anim_list.Add("event_sw_ev_btn_bl_anim_anim");
            info.pack_list.Add("event_pack");
            m_Decide.AddBundleFileInfo(info);

            m_Decide.AddBundleFileInfo(commonInfo);
            m_Decide.ButtonSE = clQGuiButton.BUTTON_SE.eEnter;

            this.AddChild("btn_a_01", m_Rule);
            this.AddChild("btn_a_00", m_DispRank);
            this.AddChild("btn_a_02", m_PastRank);
            this.AddChild("btn_bl", m_Decide);

            // UVデータ読み込み
            m_common.Request("dl_event_pack_uvlist_" + LanbeTix.Singleton<LandeLor.Game.BelratorGlobal>.Instance.SettingLanguage +".xab",
                    AssetBundleRequest.CreateCallBack<int>(LoadedCommonUVData, 0), true);

        }

        protected override void Initialize()
        {
            m_Limit = (LanbeTix.Gfx.TextView)layout.Root.FindViewById("txt_02");
            m_ClassPoint = (LanbeTix.Gfx.TextView)layout.Root.FindViewById("txt_00_num");
            m_Class = (LanbeTix.Gfx.TextView)layout.Root.FindViewById("txt_01_num");
            m_MagicPower = (LanbeTix.Gfx.TextView)layout.Root.FindViewById("mp_num");
            m_Title = (LanbeTix.Gfx.TextView)layout.Root.FindViewById("title_txt");
            m_Banner = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("ev_banner");
            m_NowRank = (LanbeTix.Gfx.TextView)layout.Root.FindViewById("txt_03_num");

            // Each button's "txt" view is given its label image from event_pack.
            m_Rule.ChengeTexture("txt", "event_pack", "ev_btn_txt_00");
            m_DispRank.ChengeTexture("txt", "event_pack", "ev_btn_txt_01");
            m_PastRank.ChengeTexture("txt", "event_pack", "ev_btn_txt_02");
            m_Decide.ChengeTexture("txt", "event_pack", "ev_btn_bltxt_01");
            LanbeTix.Gfx.ImageView imageview = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("clatxt");
            LanbeTix.Gfx.TextView textview = (LanbeTix.Gfx.TextView)layout.Root.FindViewById("ev_rank");
            // These two views are hidden on every initialization.
            imageview.Show = false;
            textview.Show = false;
        }

        public override void In()
        {
            // The banner is tried before the base class opens the panel, so data that has already
            // loaded shows from the start.
            trySetBannerTexture();
            base.In();
        }

        protected override void DoUpdate()
        {
            base.DoUpdate();
        }

        public bool IsPushRule()
        {
            return m_Rule.GetOffEdge();
        }

        public bool IsPushDecide()
        {
            return m_Decide.GetOffEdge();
        }

        public void SetTimeLimit(string limit)
        {
            m_Limit.Text = limit;
        }

        public void SetMagicPower(string text)
        {
            // The text is written into the decide button's own view named sw_mp_mp_num, not into
            // m_MagicPower.
            m_Decide.SetText("sw_mp_mp_num", text);
        }

        public void SetTitle(string text)
        {
            ((LanbeTix.Gfx.TextView)layout.Root.FindViewById("title_txt")).Text = text;
        }

        public void SetMTPoint(string point)
        {
            m_ClassPoint.Text = point;
        }

        public void SetMTRank(string rank)
        {
            m_Class.Text = rank;
        }

        public bool IsPushRanking()
        {
            return m_DispRank.GetOffEdge();
        }

        public bool IsPushPastRank()
        {
            return m_PastRank.GetOffEdge();
        }

        public void SetNowRank(string nowrank)
        {
            m_NowRank.Text = nowrank;
        }

        public void SetBanner(int textureId)
        {
            string texturename = getEventTextureName(textureId);

        UnityEngine.Debug.Log("texture_name : " + texturename);

            m_bundle.Request(texturename + ".xab",
                AssetBundleRequest.CreateCallBack<RequestParam>(LoadedBundleTexture, new RequestParam(texturename, m_Banner)), true);

            // Clearing the texture makes the banner wait for this new request's callback instead
            // of reusing an older texture.
            m_IsSetBanner = false;
            m_Texture = null;

        }

        private string getEventTextureName(int textureId)
        {
            // For id 12 this yields "Dl_Tex_event_12_" followed by the language setting; SetBanner
            // then appends ".xab".
            return "Dl_Tex_event_" + textureId.ToString() + "_" + LanbeTix.Singleton<LandeLor.Game.BelratorGlobal>.Instance.SettingLanguage;
        }


        public bool IsLoadedAssetBundle()
        {
            // True only when neither request set is still trying.
            return (m_common.IsTrying() == false) && (m_bundle.IsTrying() == false);
        }

        private void LoadedBundleTexture(AssetBundleRequest rq, RequestParam param)
        {
UnityEngine.Debug.Log("callback LoadedBundleTexture");
            // On error the callback returns, and the banner stays without a texture until another
            // request succeeds.
            if (rq.HasError())
            {
                return;
            }
            // The first loaded object is taken as the texture; if it is not a Texture2D, the cast
            // gives null and the banner is not applied.
            m_Texture = rq.Response.Objects[0] as UnityEngine.Texture2D;
            trySetBannerTexture();
        }

        private void LoadedCommonUVData(AssetBundleRequest rq, int index)
        {
UnityEngine.Debug.Log("callback LoadedCommonUVData");
            if (rq.HasError())
            {
                return;
            }
            UnityEngine.Object obj = rq.Response.Objects[0];
            // The loaded object's string form is stored as the UV list text and later encoded to
            // UTF-8 for the UV manager.
            m_uvData = obj.ToString();
            trySetBannerTexture();
        }

        private void trySetBannerTexture()
        {
            if (m_IsSetBanner != false)
            {
                return;
            }

            // All three pieces must exist; if any is missing, the banner is left untouched until a
            // later call.
            if (m_Texture != null && m_uvData != null && m_Banner != null)
            {
                // The UV manager is rebuilt from the downloaded UV text and texture, and then a
                // fixed list and entry name are looked up in it.
                m_UvMan.Initialize(Encoding.UTF8.GetBytes(m_uvData), m_Texture);

                LanbeTix.Gfx.TexUVList uvList = m_UvMan.GetTexUVList("dl_event_pack");
                LanbeTix.Gfx.TexUVData uvdata = uvList.GetUVData("event_l_1040001");

                m_Banner.SetTexture(uvList, uvdata);
            }
        }

        /// <summary>
        /// Public entry point for callers that want to retry applying the banner themselves.
        /// </summary>
        public void TrySetBannerTexture()
        {
            trySetBannerTexture();
        }
    }
}
