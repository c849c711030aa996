/*
 * Builds one entry of the summon list: a picture with a light overlay, a daily-free mark, a
 * time-limit counter and a child counter badge. Each subclass sets BundleIdentifier in Awake and
 * asks the `common` queue for its language-specific UV list, which LoadedCommonUVData keeps as
 * text in m_uvData. The picture texture then arrives through the `bundle` queue by one of two
 * routes. SetNameTexture's callback applies it at once, while SetBunnerTexture only stores it
 * until AttachBunnerTexture applies it. Both routes build m_UvMan from m_uvData, so the UV list
 * must have loaded first and Initialize must already have found the views.
 */
using UnityEngine;
using LanbeTix;
using LandeLor.Game;

namespace LandeLor
{
    public class clQGuiSummonMenuButton : clQGuiButton
    {
        /// <summary>
        /// Counter badge parented under "list_num"; its digits are set through SetNum.
        /// </summary>
        clQGuiSummonMenuButtonCount m_Count;
        /// <summary>
        /// Set by each subclass's Awake to "0000", "1000" or "2000". It forms the UV asset name,
        /// the pack and entry names, and the light view's id.
        /// </summary>
        protected string BundleIdentifier;
        /// <summary>
        /// Two separate request queues: `common` carries the UV list text and `bundle` carries the
        /// picture textures, so CommonLoadedEnd and TextureLoadedEnd can poll them independently.
        /// </summary>
        protected AssetBundleRequests common;
        protected AssetBundleRequests bundle;

        /// <summary>
        /// Rebuilt from m_uvData and a texture each time a picture is applied; it is separate from
        /// the uvMan used for the shared packs.
        /// </summary>
        LanbeTix.Gfx.TexUVListManager  m_UvMan = new LanbeTix.Gfx.TexUVListManager();
        /// <summary>
        /// UV list text stored by LoadedCommonUVData; it stays null until that request succeeds.
        /// </summary>
        string m_uvData;
		/// <summary>
		/// Texture kept by LoadedBunnerTexture until AttachBunnerTexture uses it.
		/// </summary>
		Texture2D m_Texture;

        int type;
        LanbeTix.Gfx.TextView m_TimeLimit;
        LanbeTix.Gfx.ImageView m_DailyFree;
        LanbeTix.Gfx.ImageView m_Picture;
		LanbeTix.Gfx.ImageView m_Light;

        public clQGuiSummonMenuButton() : base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT)
        {
        }
        
    
        protected override void Awake()
        {
            // Both queues are created here, so a subclass must call base.Awake before it issues
            // any request.
            bundle = new AssetBundleRequests(150);
            common = new AssetBundleRequests(150);
            m_Count = new clQGuiSummonMenuButtonCount();
            AddChild("list_num", m_Count);
        }

        /// <summary>
        /// True once the UV list request is no longer in progress, whether it succeeded or failed;
        /// m_uvData is set only on success.
        /// </summary>
        public bool CommonLoadedEnd()
        {
            return !common.IsTrying();
        }

        /// <summary>
        /// Same check for the picture request queue.
        /// </summary>
        public bool TextureLoadedEnd()
        {
            return !bundle.IsTrying();
        }

        /// <summary>
        /// Empty here, because only the _L variant has sale views; callers can therefore invoke
        /// these on any button.
        /// </summary>
        public virtual void RemoveViewSale() { }
        public virtual void SetSaleTime(string time) {  }

        protected override void Initialize()
        {
            LanbeTix.Gfx.AbsoluteLayout image = (LanbeTix.Gfx.AbsoluteLayout)layout.Root.FindViewById("sumlist");
            m_Picture = (LanbeTix.Gfx.ImageView)image.FindViewById("base");
            // The light view's id is built from BundleIdentifier, for example "sumlist_2000_base"
            // for the _L variant, so the subclass's Awake must have run before this.
            m_Light = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId("sumlist_" + BundleIdentifier + "_base");
            m_DailyFree = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("muryo");
			m_Light.IsOutScreenUpdate = true;
        }

        public void SetNameTexture(int TextureId)
        {
            // D4 pads the id to four digits: 7 gives "Dl_Tex_summon_0007_" followed by the
            // SettingLanguage value, and the request then asks for that name plus ".xab".
            string texName
                = "Dl_Tex_summon_" + TextureId.ToString("D4") + "_" + Singleton<BelratorGlobal>.Instance.SettingLanguage;
            Debug.Log("texture_name : " + texName);
           
            // m_Picture and m_Light are captured now in RequestParam, so Initialize must already
            // have run; the callback writes to these captured views.
            bundle.Request(texName + ".xab",
                AssetBundleRequest.CreateCallBack<RequestParam>(LoadedBundleTexture, new RequestParam(texName, m_Picture, m_Light)),
                true);
        }

        public void SetBunnerTexture(int TextureId)
        {
            string texName
                = "Dl_Tex_summon_" + TextureId.ToString("D4") + "_" + Singleton<BelratorGlobal>.Instance.SettingLanguage;
            Debug.Log("texture_name : " + texName);

            // The callback only stores the texture; nothing is drawn until AttachBunnerTexture is
            // called after TextureLoadedEnd.
            bundle.Request(texName + ".xab",
                AssetBundleRequest.CreateCallBack<string>(LoadedBunnerTexture, texName),
                true);
        }

        public void AttachBunnerTexture()
        {
            // Needs both m_uvData and m_Texture, since Encoding.GetBytes throws on a null string.
            // The lookups below use BundleIdentifier, for example pack "dl_summon_1000_pack" and
            // entry "sum_btn_list_pic_1000".
            m_UvMan.Initialize(System.Text.UTF8Encoding.UTF8.GetBytes(m_uvData), m_Texture);

            LanbeTix.Gfx.TexUVList texUVList   = null;
            LanbeTix.Gfx.TexUVData texUVData   = null;

            texUVList   = m_UvMan.GetTexUVList("dl_summon_" + BundleIdentifier + "_pack");
            texUVData   = texUVList.GetUVData("sum_btn_list_pic_" + BundleIdentifier);

            m_Picture.SetTexture(texUVList, texUVData);

            m_Light.SetTexture(texUVList, texUVData);
        }

        public void SetDailyFree(bool is_free)
        {
            m_DailyFree.Show = is_free;
        }

        public void SetTimeLimitDraw(bool isDraw)
        {
            // The five views that make up the time-limit display are toggled together;
            // SetTimeLimitNum later hides whichever digit views its value does not need.
            LanbeTix.Gfx.ImageView image = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId("swtex_ato_base");
            image.Show = isDraw;
            image = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId("swtex_ato_ato");
            image.Show = isDraw;
            image = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId("swtex_ato_atonum_1");
            image.Show = isDraw;
            image = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId("swtex_ato_atonum_10");
            image.Show = isDraw;
            image = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId("swtex_ato_atonum_01");
            image.Show = isDraw;

        }


        public void SetTimeLimitNum(int num, int type)
        {
            // Clamped to 99 because only two digit views exist, so 150 is drawn as 99.
            num = num > 99 ? 99 : num;

            LanbeTix.Gfx.ImageView image;

            int nCntNum = num.ToString().Length;
            image = layout.Root.FindViewByExId("swtex_ato_ato") as LanbeTix.Gfx.ImageView;
            // type picks the caption: 0 and 1 each select their own entry, and any other value
            // falls back to "sum_ato_02".
            if (type == 0)
            {
                image.SetTexture(uvMan.GetTexUVList("summon_01_pack"), uvMan.GetUVData("sum_ato_00"));
            }
            else if (type == 1)
            {
                image.SetTexture(uvMan.GetTexUVList("summon_01_pack"), uvMan.GetUVData("sum_ato_01"));
            }
            else
            {
                image.SetTexture(uvMan.GetTexUVList("summon_01_pack"), uvMan.GetUVData("sum_ato_02"));
            }

            // A one-digit value uses only the "swtex_ato_atonum_1" view, so 7 gives
            // "sum_atonum_07". A two-digit value uses the _10 and _01 pair instead, so 45 gives
            // "sum_atonum_04" and "sum_atonum_05".
            if (nCntNum == 1)
            {
                LanbeTix.Gfx.ImageView image_1 = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId("swtex_ato_atonum_1");
                image_1.Show = true;
                LanbeTix.Gfx.ImageView image_10 = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId("swtex_ato_atonum_10");
                image_10.Show = false;
                LanbeTix.Gfx.ImageView image_01 = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId("swtex_ato_atonum_01");
                image_01.Show = false;

                image_1.SetTexture(uvMan.GetTexUVList("summon_01_pack"), uvMan.GetUVData("sum_atonum_0" + num.ToString()));
            }
            else
            {
                LanbeTix.Gfx.ImageView image_1 = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId("swtex_ato_atonum_1");
                image_1.Show = false;
                LanbeTix.Gfx.ImageView image_10 = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId("swtex_ato_atonum_10");
                image_10.Show = true;
                LanbeTix.Gfx.ImageView image_01 = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId("swtex_ato_atonum_01");
                image_01.Show = true;

                image_10.SetTexture(uvMan.GetTexUVList("summon_01_pack"), uvMan.GetUVData("sum_atonum_0" + num / 10));
                image_01.SetTexture(uvMan.GetTexUVList("summon_01_pack"), uvMan.GetUVData("sum_atonum_0" + num % 10));
            }
        }

        public void SetNum(int value)
        {
            m_Count.SetNum(value);
        }
        public override void Out()
        {
            layout.Root.StopAllAnim();
            base.Out();
        }

        protected void LoadedCommonUVData(AssetBundleRequest rq, string name)
        {
            // On error m_uvData stays unset, and the picture callbacks cannot build m_UvMan from
            // it later.
            if (rq.HasError())
                return;

            // The whole object array is cached under the request name before the string form of
            // its first object is kept.
            Singleton<BelratorGlobal>.Instance.AddCache(name, rq.Response.Objects);

            // swだけなので決め打ち
            var textData = rq.Response.Objects[0];

            m_uvData = textData.ToString();
        }

        protected void LoadedBundleTexture(AssetBundleRequest rq, RequestParam param)
        {
            Debug.Log("callback LoadedBundleTexture");
            if(rq.HasError())
                return; 

            // Uses the texture delivered with this response rather than m_Texture, together with
            // the m_uvData loaded earlier.
            m_UvMan.Initialize(System.Text.UTF8Encoding.UTF8.GetBytes(m_uvData), rq.Response.Objects[0] as Texture2D);

            LanbeTix.Gfx.TexUVList texUVList   = null;
            LanbeTix.Gfx.TexUVData texUVData   = null;

            texUVList   = m_UvMan.GetTexUVList("dl_summon_" + BundleIdentifier + "_pack");
            texUVData   = texUVList.GetUVData("sum_btn_list_pic_" + BundleIdentifier);
                           
            // Writes to the views captured in param, which are the views that were current when
            // SetNameTexture was called.
            param.picture.SetTexture(texUVList, texUVData);       
            
            param.light.SetTexture(texUVList, texUVData);
        }

        protected void LoadedBunnerTexture(AssetBundleRequest rq, string name)
        {
            Debug.Log("callback LoadedBunnerTexture");
            if (rq.HasError())
                return;

            // Cached under the texture name, the same way the UV list is cached, before the first
            // object is kept.
            Singleton<BelratorGlobal>.Instance.AddCache(name, rq.Response.Objects);

            // swだけなので決め打ち
            var textData = rq.Response.Objects[0];

			// The `as` cast leaves m_Texture null if the first object is not a Texture2D.
			m_Texture = textData as Texture2D;
        }

        /// <summary>
        /// Carries the target views to LoadedBundleTexture through the request callback.
        /// </summary>
        protected class RequestParam
        {
            public string texname;
            public LanbeTix.Gfx.ImageView picture;
			public LanbeTix.Gfx.ImageView light;
            public RequestParam(string texname, LanbeTix.Gfx.ImageView picture, LanbeTix.Gfx.ImageView light)
            {
                this.texname    = texname;
                this.picture    = picture;
				this.light		= light;
            }
        }


    }


    /// <summary>
    /// Shows a count badge from its own layout; 0 hides it entirely, one or two digits are drawn
    /// from the value, and longer values get a fixed pattern.
    /// </summary>
    class clQGuiSummonMenuButtonCount : clQGuiBase
    {
        public clQGuiSummonMenuButtonCount()
            : base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT)
        {
        }

        protected override void Awake()
        {
            base.Awake();
            {
                AssetBundleFileInfo info = new AssetBundleFileInfo();
                info.bundle = "Layout_summon";
                info.layout = "summon_sw_sumlist_num_layout";
                info.pack_list.Add("summon_01_pack");
                bundle_file_info_list.Add(info);
            }
            {
                AssetBundleFileInfo info = new AssetBundleFileInfo();
                info.bundle = "Layout_common";
                info.pack_list.Add("common_00_pack");
                bundle_file_info_list.Add(info);
            }
        }

        public void SetNum(int value)
        {
			// "num_1" is the single slot for one digit, "num_01" and "num_10" hold the ones and
			// tens for two digits, and the last three slots are used for three or more digits.
			string[] place_str = { "num_1", "num_01", "num_10", "num_001", "num_010", "num_100" };
			LanbeTix.Gfx.AbsoluteLayout base_layer;
            LanbeTix.Gfx.ImageView image;

			base_layer = this.layout.Root;
			// Zero hides every digit slot and the "numbase" background, then returns early.
			if(0 == value)
			{
                for (int  i = 0; i < place_str.Length; i++)
                {
                    image = (LanbeTix.Gfx.ImageView)this.layout.FindViewById(place_str[i]);
                    image.Show = false;
                }

                image = (LanbeTix.Gfx.ImageView)this.layout.FindViewById("numbase");
                image.Show = false;

                return;
			}

            image = (LanbeTix.Gfx.ImageView)this.layout.FindViewById("numbase");
            image.Show = true;
            LanbeTix.Gfx.TexUVList texUVList = uvMan.GetTexUVList("summon_01_pack");
			string data_str = "sum_num_0";
			int nPlace = value.ToString().Length;
			int num = value;
			
			// All slots are hidden first so that digits from a previous, longer value disappear.
			for(int  i = 0; i < place_str.Length; i++)
			{
				image = (LanbeTix.Gfx.ImageView)this.layout.FindViewById(place_str[i]);
				image.Show = false;
			}
			
			switch(nPlace)
			{
				case 1:
					// A single digit, for example 4, goes into "num_1" as "sum_num_04".
					for(int  i = 0; i < 1; i++)
					{
						image = (LanbeTix.Gfx.ImageView)this.layout.FindViewById(place_str[i]);
						image.Show = true;
						image.SetTexture(texUVList, uvMan.GetUVData(data_str + num % 10));
					}
					break;
				case 2:
					// Ones first, then tens: 47 puts "sum_num_07" in "num_01" and "sum_num_04" in
					// "num_10".
					for(int  i = 1; i < 3; i++)
					{
						image = (LanbeTix.Gfx.ImageView)this.layout.FindViewById(place_str[i]);
						image.Show = true;
						image.SetTexture(texUVList, uvMan.GetUVData(data_str + num % 10));
						num /= 10;
					}
					break;
				case 3:
				// Three or more digits show the same fixed entries whatever the value:
				// "sum_num_10" in "num_100" and "sum_num_09" in both "num_001" and "num_010".
				default:
					LanbeTix.Gfx.ImageView image100 = this.layout.FindViewById("num_100") as LanbeTix.Gfx.ImageView;
                    LanbeTix.Gfx.ImageView image001 = this.layout.FindViewById("num_001") as LanbeTix.Gfx.ImageView;
                    LanbeTix.Gfx.ImageView image010 = this.layout.FindViewById("num_010") as LanbeTix.Gfx.ImageView;
                    image100.Show = true;
                    image100.SetTexture(texUVList, uvMan.GetUVData("sum_num_10"));
					
					image001.Show = true;
					image001.SetTexture(texUVList, uvMan.GetUVData("sum_num_09"));
					
					image010.Show = true;
					image010.SetTexture(texUVList, uvMan.GetUVData("sum_num_09"));
					break;
			}
			
        }

    }

	public class clQGuiSummonMenuButton_S : clQGuiSummonMenuButton
	{
		public clQGuiSummonMenuButton_S()
		{
		}
		
		protected override void Awake()
		{
			// base.Awake must come first, because it creates `common` and the count badge used
			// below.
			base.Awake();
			BundleIdentifier = "0000";
			string reqName;
			// The name combines the identifier and the language, "dl_summon_0000_pack_uvlist_"
			// plus SettingLanguage, and is requested with ".xab" appended.
			reqName = "dl_summon_" + BundleIdentifier + "_pack_uvlist_" + Singleton<BelratorGlobal>.Instance.SettingLanguage;
			common.Request(reqName + ".xab",
				AssetBundleRequest.CreateCallBack<string>(LoadedCommonUVData, reqName),
				true);
			{
				AssetBundleFileInfo info = new AssetBundleFileInfo();
				info.bundle = "Layout_summon";
				// Each size loads its own animated list layout; this one loads the layout without
				// a number suffix.
				info.layout = "summon_sw_btn_sumlist_anim_layout";
				info.anim_list.Add("summon_sw_btn_sumlist_anim_anim");
				info.pack_list.Add("summon_01_pack");
				bundle_file_info_list.Add(info);
			}
			{
				AssetBundleFileInfo info = new AssetBundleFileInfo();
				info.bundle = "Layout_common";
				info.pack_list.Add("common_00_pack");
				bundle_file_info_list.Add(info);
			}
		}
	}

	public class clQGuiSummonMenuButton_M : clQGuiSummonMenuButton
	{
		public clQGuiSummonMenuButton_M()
		{
		}
		
		protected override void Awake()
		{
			// Same sequence as _S, with identifier "1000" and the "anim2" layout.
			base.Awake();
			
			BundleIdentifier = "1000";
			string reqName;
			reqName = "dl_summon_" + BundleIdentifier + "_pack_uvlist_" + Singleton<BelratorGlobal>.Instance.SettingLanguage;
			common.Request(reqName + ".xab",
				AssetBundleRequest.CreateCallBack<string>(LoadedCommonUVData, reqName),
				true);
			{
				AssetBundleFileInfo info = new AssetBundleFileInfo();
				info.bundle = "Layout_summon";
				info.layout = "summon_sw_btn_sumlist_anim2_layout";
				info.anim_list.Add("summon_sw_btn_sumlist_anim2_anim");
				info.pack_list.Add("summon_01_pack");
				bundle_file_info_list.Add(info);
			}
			{
				AssetBundleFileInfo info = new AssetBundleFileInfo();
				info.bundle = "Layout_common";
				info.pack_list.Add("common_00_pack");
				bundle_file_info_list.Add(info);
			}
		}
	}
	
	public class clQGuiSummonMenuButton_L : clQGuiSummonMenuButton
	{
        clQGuiBase m_saletime;
        clQGuiBase m_sale;

		public clQGuiSummonMenuButton_L()
		{
		}
		
		protected override void Awake()
		{
			base.Awake();

			// Same sequence again, with identifier "2000" and the "anim3" layout, plus two extra
			// children for the sale display.
			BundleIdentifier = "2000";
			string reqName;
			reqName = "dl_summon_" + BundleIdentifier + "_pack_uvlist_" + Singleton<BelratorGlobal>.Instance.SettingLanguage;
			common.Request(reqName + ".xab",
				AssetBundleRequest.CreateCallBack<string>(LoadedCommonUVData, reqName),
				true);
            {
                AssetBundleFileInfo info = new AssetBundleFileInfo();
                info.bundle = "Layout_summon";
                info.layout = "summon_sw_btn_sumlist_anim3_layout";
                info.anim_list.Add("summon_sw_btn_sumlist_anim3_anim");
                info.pack_list.Add("summon_01_pack");
                bundle_file_info_list.Add(info);
            }
            {
                AssetBundleFileInfo info = new AssetBundleFileInfo();
                info.bundle = "Layout_common";
                info.pack_list.Add("common_00_pack");
                bundle_file_info_list.Add(info);
            }

            // Adds two children: a time child with its own layout from "summon_02_pack", and an
            // animated sale child from the common bundle. Both are attached to this button.
            m_saletime = new clQGuiBase(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
            AssetBundleFileInfo s_info = new AssetBundleFileInfo();
            s_info.bundle = "Layout_summon";
            s_info.pack_list.Add("summon_02_pack");
            s_info.layout = "summon_sw_saletime_layout";
            m_saletime.AddBundleFileInfo(s_info);
            this.AddChild("saletime", m_saletime);

            m_sale = new clQGuiBase(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
            AssetBundleFileInfo ss_info = new AssetBundleFileInfo();
            ss_info.bundle = "Layout_common";
            ss_info.pack_list.Add("common_00_pack");
            ss_info.layout = "common_sw_sale_layout";
            ss_info.anim_list.Add("common_sw_sale_anim");
            m_sale.AddBundleFileInfo(ss_info);
            this.AddChild("sale", m_sale);
		}

        public override void RemoveViewSale()
        {
            // Detaches both sale children; the fields still hold references to them afterwards.
            RemoveChild("sale", m_sale);
            RemoveChild("saletime", m_saletime);
        }

        public override void SetSaleTime(string time)
        {
            // Writes the text into the "sw_saletime_txtnun" view of the time child, passing the
            // two bool flags through as given.
            m_saletime.SetText("sw_saletime_txtnun", time, true, false);           
        }
	}
}
