/*
 * Builds one row of a past event ranking list: a rank drawn as digit images, a gold, silver or
 * bronze decoration, clear text, a date, an event title and a downloaded banner. Awake registers
 * the row's own layout bundles and those of the three decorations, then asks m_common for a
 * language-specific UV list. SetBanner asks m_bundle for the banner texture. Each of the two load
 * callbacks stores its result and calls trySetBannerTexture, which applies the banner only once
 * both results exist and Initialize has found m_Banner, so the loads may finish in either order.
 * Setters such as SetDate and SetEventName use views found in Initialize, so they need it to have
 * run.
 */
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
    public class clQGuiEventPastRankItem : clQGuiBase
    {
        #region PublicMethod
        /// <summary>
        /// Rows draw on the DEFAULT GUI layer.
        /// </summary>
        public clQGuiEventPastRankItem()
            : base(PostRenderManager.emGuiLayer.DEFAULT)
        {
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        protected override void Awake()
        {
            // 1位装飾
            this.m_RankGold = new clQGuiRankDecoration();
            // 2位装飾
            this.m_RankSilver = new clQGuiRankDecoration();
            // 3位装飾
            this.m_RankBronze = new clQGuiRankDecoration();

            // レイアウトBundle情報
            clQGuiBase.AssetBundleFileInfo layoutBundleInfo = new clQGuiBase.AssetBundleFileInfo();
            layoutBundleInfo.bundle = "Layout_event";
            layoutBundleInfo.layout = "event_sw_evkakorank_lo_layout";
            layoutBundleInfo.pack_list.Add("event_pack");
            // The row layout also registers event_pack, the pack that SetRank later asks uvMan for
            // when it picks digit textures.
            this.AddBundleFileInfo(layoutBundleInfo);

            // 共通BundleのPack指定
            clQGuiBase.AssetBundleFileInfo baseBundleInfo = new clQGuiBase.AssetBundleFileInfo();
            baseBundleInfo.bundle = "Layout_common";
            baseBundleInfo.pack_list.Add("common_00_pack");
            // The common bundle registers only a pack, with no layout of its own.
            this.AddBundleFileInfo(baseBundleInfo);

            // 1位装飾のBundle情報
            clQGuiBase.AssetBundleFileInfo goldBundleInfo = new clQGuiBase.AssetBundleFileInfo();
            goldBundleInfo.bundle = "Layout_event";
            goldBundleInfo.layout = "event_sw_rankdeco_1_layout";
            goldBundleInfo.pack_list.Add("event_pack");
            // Each decoration gets its own bundle info naming its own layout (rankdeco_1 to
            // rankdeco_3), and it is registered on the decoration, not on this row.
            this.m_RankGold.AddBundleFileInfo(goldBundleInfo);

            // 2位装飾のBundle情報
            clQGuiBase.AssetBundleFileInfo silverBundleInfo = new clQGuiBase.AssetBundleFileInfo();
            silverBundleInfo.bundle = "Layout_event";
            silverBundleInfo.layout = "event_sw_rankdeco_2_layout";
            silverBundleInfo.pack_list.Add("event_pack");
            this.m_RankSilver.AddBundleFileInfo(silverBundleInfo);

            // 3位装飾のBundle情報
            clQGuiBase.AssetBundleFileInfo bronzeBundleInfo = new clQGuiBase.AssetBundleFileInfo();
            bronzeBundleInfo.bundle = "Layout_event";
            bronzeBundleInfo.layout = "event_sw_rankdeco_3_layout";
            bronzeBundleInfo.pack_list.Add("event_pack");
            this.m_RankBronze.AddBundleFileInfo(bronzeBundleInfo);

            // レイアウトに子供を追加
            this.AddChild("sw_rankdeco", this.m_RankGold);
            this.AddChild("sw_rankdeco", this.m_RankSilver);
            this.AddChild("sw_rankdeco", this.m_RankBronze);

            // The file name is prefix, language and extension; if SettingLanguage were en, it
            // would be dl_event_pack_uvlist_en.xab. The same name is passed to the callback so
            // that the callback can use it as the cache key.
            string uvName = QUVLIST + BelratorGlobal.Instance.SettingLanguage + QUVLIST_EXTENSION;
            this.m_common.Request(
                uvName,
                AssetBundleRequest.CreateCallBack<string>(
                this.LoadedCommonUVData,
                uvName), true);
        }

        protected override void Initialize()
        {
            // Fills the clear title from the UI_event text bank; SetClearName writes plain text
            // into the same view id afterwards.
            this.SetText(CLEAR_TITLE_ID, "UI_event", "ev_ran_clear", true, false);
            this.m_ClearNum = this.layout.Root.FindViewById(CLEAR_NUM_ID) as TextView;
            this.m_Date = this.layout.Root.FindViewById(CLEAR_DATE_ID) as TextView;
            this.m_Title = this.layout.Root.FindViewById(CLEAR_EVENT_TITLE_ID) as TextView;
            this.m_TitleShadow = this.layout.Root.FindViewById(CLEAR_EVENT_TITLE_SHADOW_ID) as TextView;
            this.m_Unit = this.layout.Root.FindViewById(UNIT_ID) as ImageView;
            this.m_Out = this.layout.Root.FindViewById(OUT_ID) as ImageView;
            this.m_Banner = this.layout.Root.FindViewById(BANNER_ID) as ImageView;
            // The out marker starts hidden, and only SetRank(0) shows it.
            this.m_Out.Show = false;
        }

        /// <summary>
        /// クリア報酬の部隊名
        /// </summary>
        public void SetClearName(string name)
        {
            this.SetText(CLEAR_TITLE_ID, name, false, false);
        }

        /// <summary>
        /// クリア達成値
        /// </summary>
        public void SetClearNum(string num)
        {
            this.SetText("sw_evkakorank_lo_clear_num", num, false, false);
        }


        /// <summary>
        /// ランキング順位設定
        /// </summary>
        public void SetRank(int ranknum)
        {
            // Rank 0 draws no number: it hides every image from num_00 to num_10, digits and
            // commas alike, shows the out marker and hides the unit image.
            if (ranknum == 0)
            {
                ImageView[] nums =
                {
                    layout.FindViewById("num_00") as ImageView,
                    layout.FindViewById("num_01") as ImageView,
                    layout.FindViewById("num_02") as ImageView,
                    layout.FindViewById("num_03") as ImageView,
                    layout.FindViewById("num_04") as ImageView,
                    layout.FindViewById("num_05") as ImageView,
                    layout.FindViewById("num_06") as ImageView,
                    layout.FindViewById("num_07") as ImageView,
                    layout.FindViewById("num_08") as ImageView,
                    layout.FindViewById("num_09") as ImageView,
                    layout.FindViewById("num_10") as ImageView,
                };

                foreach (ImageView num in nums)
                {
                    num.Show = false;
                }

                m_Out.Show = true;
                m_Unit.Show = false;
            }
            else
            {
                // Digit textures come from event_pack, and the full UV name is this prefix plus
                // one digit, so a 7 becomes ev_ranknum_07.
                TexUVList uvlist = this.uvMan.GetTexUVList("event_pack");
                string uvName = "ev_ranknum_0";
                // 本当は配列でやりたいけど、
                // 個数が固定してるから仕方ない
                ImageView[] nums =
                {
                    layout.FindViewById("num_00") as ImageView,
                    layout.FindViewById("num_01") as ImageView,
                    layout.FindViewById("num_02") as ImageView,
                    layout.FindViewById("num_04") as ImageView,
                    layout.FindViewById("num_05") as ImageView,
                    layout.FindViewById("num_06") as ImageView,
                    layout.FindViewById("num_08") as ImageView,
                    layout.FindViewById("num_09") as ImageView,
                    layout.FindViewById("num_10") as ImageView,
                };
                // num_03 and num_07 are the comma images and are left out of nums, so nums[i]
                // holds the digit for 10^i: index 0 is num_00 (ones), index 3 is num_04
                // (thousands) and index 6 is num_08 (millions).
                ImageView kanma2 = layout.FindViewById("num_03") as ImageView;
                ImageView kanma1 = layout.FindViewById("num_07") as ImageView;

                // Nine digit slots give power = 10^9, so a rank of 1,000,000,000 or more is
                // clamped to 999,999,999, the largest value that fits.
                double power = System.Math.Pow(10, nums.Length);
                if (power <= ranknum)
                {
                    if (ranknum < 0)
                    {
                        ranknum = 0;
                    }
                    else
                    {
                        ranknum = (int)(power - 1);
                    }
                }

                // Every digit is hidden first so that slots above the highest digit stay hidden.
                // Null views are skipped here.
                for (int i = 0; i < nums.Length; i++)
                {
                    if (nums[i] != null)
                    {
                        nums[i].IsRender = false;
                    }
                }

                // A negative rank hides both commas and draws the ev_ranknum_11 image in the
                // lowest three slots.
                if (ranknum < 0)
                {
                    kanma2.IsRender = false;
                    kanma1.IsRender = false;

                    for (int i = 0; i < nums.Length; i++)
                    {
                        nums[i].IsRender = i < 3;
                        nums[i].SetTexture(uvlist, uvMan.GetUVData("ev_ranknum_11"));
                    }
                }
                else
                {
                    // Splits ranknum into base-10 digits, lowest first, and sets effectCount to
                    // one past the highest nonzero digit. For example, 1204 gives numbers
                    // 4,0,2,1,0,… and effectCount 4, and the inner zero is still drawn.
                    int[] numbers = new int[nums.Length];
                    int effectCount = 1;

                    for (int i = 0; i < numbers.Length; i++)
                    {
                        int u = (int)System.Math.Pow(10, i);
                        int number = ((ranknum / u) % 10);

                        if (number != 0)
                        {
                            effectCount = i + 1;
                        }

                        numbers[i] = number;
                    }

                    int u_Not = 0;

                    // Commas appear once the number has at least 4 digits (num_03) and at least 7
                    // digits (num_07); 1204 shows only num_03.
                    kanma2.IsRender = (effectCount >= 4);
                    kanma2.SetTexture(uvlist, uvMan.GetUVData("ev_ranknum_10"));
                    kanma1.IsRender = (effectCount >= 7);
                    kanma1.SetTexture(uvlist, uvMan.GetUVData("ev_ranknum_10"));

                    // Only the lowest effectCount slots are shown. u_Not stays 0, so slot i shows
                    // digit i.
                    for (int i = 0; i < effectCount; i++)
                    {
                        nums[i + u_Not].IsRender = true;
                        nums[i + u_Not].SetTexture(uvlist, uvMan.GetUVData(uvName + numbers[i].ToString()));
                    }
                }
            }
        }


        /// <summary>
        /// 装飾設定
        /// </summary>
        public void SetRankDecoration(int type)
        {
            // Type 1, 2 or 3 enables the matching decoration and disables the other two; any other
            // value disables all three.
            this.m_RankGold.SetEnable(type == 1);
            this.m_RankSilver.SetEnable(type == 2);
            this.m_RankBronze.SetEnable(type == 3);
        }


        /// <summary>
        /// 日付設定
        /// </summary>
        public void SetDate(string datestr)
        {
            m_Date.Text = datestr;
        }


        /// <summary>
        /// イベント名設定
        /// </summary>
        public void SetEventName(string name, int type)
        {
            // type is a bit mask: 0x01 shows the title and 0x02 shows its shadow, so 3 shows both
            // and 0 shows neither. Both views receive the text either way.
            m_Title.Show = (type & 0x01) != 0;
            m_TitleShadow.Show = (type & 0x02) != 0;
            m_Title.Text = name;
            m_TitleShadow.Text = name;
        }

        /// <summary>
        /// バナー画像設定
        /// </summary>
        public void SetBannerTexture(TexUVList list, TexUVData data)
        {
            this.m_Banner.SetTexture(list, data);
        }

        /// <summary>
        /// バナー画像設定
        /// </summary>
        public void SetBanner(long id)
        {
            // The id only feeds the texture name. The request asks for that name plus .xab, and
            // RequestParam carries the name so the callback caches the result under the same key.
            this.m_bannerId = id;
            string texname = this.GetEventTexName(this.m_bannerId);

            Debug.Log("texname : " + texname);

            this.m_bundle.Request(
                texname + ".xab",
                AssetBundleRequest.CreateCallBack<RequestParam>(
                this.LoadedBannerTexture,
                new RequestParam(texname, this.m_Banner)), true);
        }

        /// <summary>
        /// テクスチャを取得
        /// </summary>
        private string GetEventTexName(long id)
        {
            // For example, id 42 with language en gives Dl_Tex_event_42_en.
            return "Dl_Tex_event_" + id.ToString() + "_" + BelratorGlobal.Instance.SettingLanguage;
        }

        /// <summary>
        /// 読み込み済みか調べる
        /// </summary>
        public bool IsLoadedAssetBundle()
        {
            // True once neither the UV list request set nor the banner request set reports that it
            // is still trying.
            return !m_common.IsTrying() && !m_bundle.IsTrying();
        }


        /// <summary>
        /// 共通UVデータロード完了コールバック
        /// </summary>
        private void LoadedCommonUVData(AssetBundleRequest rq, string name)
        {
            // On error nothing is cached or stored, so this callback does not reach
            // trySetBannerTexture.
            if (rq.HasError())
            {
                return;
            }

            // キャッシュ追加
            BelratorGlobal.Instance.AddCache(name, rq.Response.Objects);

            // The first loaded object's text is kept as the UV list data that trySetBannerTexture
            // later parses.
            UnityEngine.Object res = rq.Response.Objects[0];
            m_uvData = res.ToString();
            this.trySetBannerTexture();
        }

        /// <summary>
        /// バナー画像ロード完了コールバック
        /// </summary>
        private void LoadedBannerTexture(AssetBundleRequest rq, RequestParam param)
        {
            Debug.Log("callback LoadedBannerTexture");

            if (rq.HasError())
            {
                return;
            }

            // キャッシュ追加
            BelratorGlobal.Instance.AddCache(param.texname + ".xab", rq.Response.Objects);

            // as leaves m_Texture null when the first object is not a Texture2D, and
            // trySetBannerTexture then does nothing.
            m_Texture = rq.Response.Objects[0] as Texture2D;

            this.trySetBannerTexture();
        }

        private void trySetBannerTexture()
        {
            // Reached from both load callbacks and from TrySetBannerTexture. It acts only when the
            // UV text, the texture and the banner view all exist.
            if (m_Texture != null &&
                m_uvData != null &&
                m_Banner != null)
            {
                // Rebuilds m_UvMan from the UTF-8 bytes of the UV text and the loaded texture,
                // then applies the entry event_s_1040001 from the dl_event_pack list to the
                // banner.
                this.m_UvMan.Initialize(
                    System.Text.Encoding.UTF8.GetBytes(m_uvData),
                    m_Texture);

                TexUVList list = this.m_UvMan.GetTexUVList("dl_event_pack");
                TexUVData data = list.GetUVData("event_s_1040001");
                this.m_Banner.SetTexture(list, data);
            }
        }

        /// <summary>
        /// 通知を受けたい時のみ
        /// </summary>
        public void TrySetBannerTexture()
        {
            // Lets a caller retry, for example when both loads finished before Initialize set
            // m_Banner.
            trySetBannerTexture();
        }

        /// <summary>
        /// バナー画像を一切使わない
        /// </summary>
        public void NoUseBanner()
        {
            m_Banner.enabled = false;
        }

        /// <summary>
        /// タイトルを一切使わない
        /// </summary>
        public void NoUseTitle()
        {
            m_Title.enabled = false;
            m_TitleShadow.enabled = false;
        }

        #endregion PublicMethod

        #region Variable

        private clQGuiRankDecoration m_RankGold;            // 金ランキング装飾
        private clQGuiRankDecoration m_RankSilver;          // 銀ランキング装飾
        private clQGuiRankDecoration m_RankBronze;          // 銅ランキング装飾
        private TextView m_ClearNum;                            // クリア達成値
        private TextView m_Date;                                // 日付
        private TextView m_Title;                               // イベントタイトル
        private TextView m_TitleShadow;                         // イベントタイトル影
        private ImageView m_Out;                                // 外部報酬
        private ImageView m_Unit;                               // クリア報酬単位

        // バナー画像
        private ImageView m_Banner = null;
        private long m_bannerId = 0;    ///< バナーID

        private string m_uvData = null;
        private UnityEngine.Texture2D m_Texture = null;

        /// <summary>
        /// The banner and the UV list use separate request sets, so IsLoadedAssetBundle can check
        /// both.
        /// </summary>
        private AssetBundleRequests m_bundle = new AssetBundleRequests(150);
        private AssetBundleRequests m_common = new AssetBundleRequests(150);

        private TexUVListManager m_UvMan = new TexUVListManager();

        // バナー読み込み用パラメータ
        private class RequestParam
        {
            /// <summary>
            /// Carries the texture name into LoadedBannerTexture, which uses it to build the cache
            /// key.
            /// </summary>
            public string texname = string.Empty;
            public ImageView image = null;

            public RequestParam(string texname, ImageView image)
            {
                this.texname = texname;
                this.image = image;
            }
        }

        #endregion Variable

        private const string QUVLIST = "dl_event_pack_uvlist_";
        private const string QUVLIST_EXTENSION = ".xab";
        private const string CLEAR_TITLE_ID = "sw_evkakorank_lo_clear";
        private const string CLEAR_NUM_ID = "clear_num";
        private const string CLEAR_DATE_ID = "ydm_num";
        private const string CLEAR_EVENT_TITLE_ID = "text_01";
        private const string CLEAR_EVENT_TITLE_SHADOW_ID = "text_01_shadow";
        private const string UNIT_ID = "unit";
        private const string OUT_ID = "out";
        private const string BANNER_ID = "banner";
    }
}
