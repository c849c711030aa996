/*
 * Builds popup windows, an SNS share panel and sort toggle buttons on top of clQGuiBase, each
 * declaring its layout bundles and attaching child buttons by name. Outer window classes load a
 * root layout in Awake and nest an inner popup, then forward text, touch and lock calls to it.
 * Inner popups run a small phase machine in DoUpdate: ANIM_IN turns on touch checks and moves to
 * ON_00, where each update turns button releases into one int code. Callers poll GetTouchButton
 * and should call ClearTouchButton after acting on a result. Popups that override In and Out
 * change the manager's touch priority, so In and Out must be called in pairs.
 */
using System;

using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
    #region    POPUP
    /// <summary>
    /// Two-button popup on the DEFAULT layer that takes no layer argument and does not override In
    /// or Out, so it leaves the manager's touch priority unchanged.
    /// </summary>
    public class clQGuiPopType03 : clQGuiBase
    {
        private clQGuiButton  m_btn_00 = null;
        private clQGuiButton  m_btn_01 = null;
        /// <summary>
        /// Holds -1 when nothing was released; otherwise 1 for m_btn_00 and 0 for m_btn_01.
        /// </summary>
        int m_touchButton = -1;

        public clQGuiPopType03()
            : base(PostRenderManager.emGuiLayer.DEFAULT)
        {
            {
                // The popup body layout; each button below loads its own layout and animation from
                // the same bundle and pack.
                clQGuiBase.AssetBundleFileInfo bf = new clQGuiBase.AssetBundleFileInfo();

                bf.bundle = "Layout_pop_w";
                bf.layout = "pop_w_sw_poptype_02_layout";
                bf.pack_list.Add("pop_w_pack");
                bundle_file_info_list.Add(bf);
            }

            m_btn_00 = new clQGuiButton(PostRenderManager.emGuiLayer.DEFAULT);
            {
                clQGuiBase.AssetBundleFileInfo bf = new clQGuiBase.AssetBundleFileInfo();

                bf.bundle = "Layout_pop_w";
                bf.layout = "pop_w_sw_btn_pop_lb_anim_layout";
                bf.anim_list.Add("pop_w_sw_btn_pop_lb_anim_anim");
                bf.pack_list.Add("pop_w_pack");
                m_btn_00.AddBundleFileInfo(bf);
            }

            m_btn_01 = new clQGuiButton(PostRenderManager.emGuiLayer.DEFAULT);
            {
                clQGuiBase.AssetBundleFileInfo bf = new clQGuiBase.AssetBundleFileInfo();

                bf.bundle = "Layout_pop_w";
                bf.layout = "pop_w_sw_btn_pop_rb_anim_layout";
                bf.anim_list.Add("pop_w_sw_btn_pop_rb_anim_anim");
                bf.pack_list.Add("pop_w_pack");
                m_btn_01.AddBundleFileInfo(bf);
            }

            // Each button is attached under the name it is given here, so these strings must match
            // names the layout code looks up.
            AddChild("btn_01", m_btn_01);
            AddChild("btn_00", m_btn_00);
        }

        protected override void Initialize()
        {

        }

        protected override void DoUpdate()
        {
            switch (m_phase)
            {
                // Moves to ON_00 on the first update without waiting on CheckAnimation, and clears
                // any code left over from an earlier showing.
                case emPhase.ANIM_IN:
                    EnableTouchCheck(true, true);
                    m_phase = emPhase.ON_00;
                    m_touchButton = -1;
                    break;


                // The code is rewritten on every update in this phase, so a release shows for one
                // update only and is -1 on the next unless another release happens. m_btn_00 is
                // checked first, so if both buttons report a release in the same update the result
                // is 1.
                case emPhase.ON_00:
                    if (m_btn_00.GetOffEdge())
                    {
                        m_touchButton = 1;
                    }
                    else if (m_btn_01.GetOffEdge())
                    {
                        m_touchButton = 0;
                    }
                    else
                    {
                        m_touchButton = -1;
                    }
                    break;

                // Keeps the code at -1 while the popup is off, so a stale release cannot be read
                // after it closes.
                case emPhase.OFF_00:
                    m_touchButton = -1;
                    break;
            }
        }

        /// <summary>
        /// Both overloads write to the same text view, sw_poptype_02_poptxt_00. This one passes a
        /// bank and a key, and the other passes the text itself.
        /// </summary>
        public void SetText(
            string bank,
            string key)
        {
            SetText("sw_poptype_02_poptxt_00", bank, key, true, false);
        }

        public void SetText(
            string txt)
        {
            SetText("sw_poptype_02_poptxt_00", txt, true, false);
        }

        /// <summary>
        /// Does not clear the code; read it during the update the release is seen, or call
        /// ClearTouchButton after acting on it.
        /// </summary>
        public int GetTouchButton()
        {
            return m_touchButton;
        }

        public void ClearTouchButton()
        {
            m_touchButton = -1;
        }
    };
    #endregion POPUP

    /// <summary>
    /// Same buttons, layouts and result codes as clQGuiPopType03, but its layer can be chosen, it
    /// takes exclusive touch priority while shown, and it plays a sound when a result is read.
    /// </summary>
    public class clQGuiPopTypeContinue : clQGuiBase
    {
        private clQGuiButton m_btn_00 = null;
        private clQGuiButton m_btn_01 = null;
        private int m_touchButton = -1;

        /// <summary>
        /// Defaults to POPUP1 when no layer is passed; the child buttons stay on DEFAULT.
        /// </summary>
        public clQGuiPopTypeContinue(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.POPUP1)
            : base(layer)
        {
            AssetBundleFileInfo a = new AssetBundleFileInfo();

            a.bundle = "Layout_pop_w";
            a.layout = "pop_w_sw_poptype_02_layout";
            a.pack_list.Add("pop_w_pack");
            bundle_file_info_list.Add(a);

            m_btn_00 = new clQGuiButton(PostRenderManager.emGuiLayer.DEFAULT);
            {
                AssetBundleFileInfo anim_bf = new AssetBundleFileInfo();
                anim_bf.bundle = "Layout_pop_w";
                anim_bf.layout = "pop_w_sw_btn_pop_lb_anim_layout";
                anim_bf.anim_list.Add("pop_w_sw_btn_pop_lb_anim_anim");
                anim_bf.pack_list.Add("pop_w_pack");
                m_btn_00.AddBundleFileInfo(anim_bf);

            }

            m_btn_01 = new clQGuiButton(PostRenderManager.emGuiLayer.DEFAULT);
            {
                AssetBundleFileInfo anim_bf = new AssetBundleFileInfo();
                anim_bf.bundle = "Layout_pop_w";
                anim_bf.layout = "pop_w_sw_btn_pop_rb_anim_layout";
                anim_bf.anim_list.Add("pop_w_sw_btn_pop_rb_anim_anim");
                anim_bf.pack_list.Add("pop_w_pack");
                m_btn_01.AddBundleFileInfo(anim_bf);
            }

            AddChild("btn_01", m_btn_01);
            AddChild("btn_00", m_btn_00);
            
        }

        protected override void Initialize()
        {
        }

        /// <summary>
        /// The priority is pushed before base.In runs, so the popup already has exclusive touch
        /// when it starts to appear.
        /// </summary>
        public override void In()
        {
            // 上に被せる為のタッチ優先値
            LandeLor.Game.GameManager.Instance.QguiManager.PushTouchPriority(m_layer, clQGuiManager.emGuiTouchPriority.EXCLUSIVE);

            base.In();

            return;
        }

        /// <summary>
        /// Out pops without checking what was pushed, so every In needs exactly one matching Out;
        /// an extra Out would remove another popup's priority entry.
        /// </summary>
        public override void Out()
        {
            // 上に被せる為のタッチ優先値から元に戻す
            LandeLor.Game.GameManager.Instance.QguiManager.PopTouchPriority();

            base.Out();

            return;
        }

        protected override void DoUpdate()
        {
            switch (m_phase)
            {
                case emPhase.ANIM_IN:
                    EnableTouchCheck(true, true);
                    m_phase = emPhase.ON_00;
                    m_touchButton = -1;
                    break;


                // m_btn_00 gives 1 and m_btn_01 gives 0, and GetTouchButton picks the sound from
                // that code.
                case emPhase.ON_00:
                    if (m_btn_00.GetOffEdge())
                    {
                        m_touchButton = 1;
                    }
                    else if (m_btn_01.GetOffEdge())
                    {
                        m_touchButton = 0;
                    }
                    else
                    {
                        m_touchButton = -1;
                    }
                    break;

                case emPhase.OFF_00:
                    m_touchButton = -1;
                    break;
            }
        }

        public void SetText(
            string bank,
            string key)
        {
            SetText("sw_poptype_02_poptxt_00", bank, key, true, false);
        }

        public void SetText(
            string txt)
        {
            SetText("sw_poptype_02_poptxt_00", txt, true, false);
        }

        /// <summary>
        /// Plays the sound on every call made while the code is 0 or 1, so two reads in the same
        /// update play it twice. For example, a release of m_btn_01 sets the code to 0, this call
        /// plays SE_ENTER and returns 0. A value of -1 plays nothing.
        /// </summary>
        public int GetTouchButton()
        {
			switch ( m_touchButton )
			{
				case 0:
                    LandeLor.Game.GameManager.Instance.SoundManager.PlaySE(LandeLor.Game.SoundManager.eSoundID.SE_ENTER);
					break;
				case 1:
                    LandeLor.Game.GameManager.Instance.SoundManager.PlaySE(LandeLor.Game.SoundManager.eSoundID.SE_CANCEL);
					break;
			}
            return m_touchButton;
        }

        public void ClearTouchButton()
        {
            m_touchButton = -1;
        }
    }

    /// <summary>
    /// Outer window that loads the root layout in Awake and nests a clQGuiPopTypeContinue inside an
    /// animated respop layer. Every public method forwards to that popup.
    /// </summary>
    public class clQGuiPopWinContinue : clQGuiBase
    {
        private clQGuiPopTypeContinue m_popup = null;
        // 表示ポジション付きレスポップ

        private clQGuiBase m_respop = null;

        private int m_touchButton = 0;

        /// <summary>
        /// The constructor only passes the layer to the base class; all layouts and children are
        /// created in Awake.
        /// </summary>
        public clQGuiPopWinContinue(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.POPUP1)
            : base(layer)
        {
        }

        protected override void Awake()
        {
            {
                AssetBundleFileInfo bundle_info = new AssetBundleFileInfo();

                bundle_info.bundle = "Layout_pop_w";
                bundle_info.layout = "pop_w_root_respop_layout";
                bundle_info.pack_list.Add("pop_w_pack");

                bundle_file_info_list.Add(bundle_info);
            }

            // This animated layer sits between the root and the popup, and the popup is added
            // under its respop_pos slot rather than under the root.
            m_respop = new clQGuiBase(PostRenderManager.emGuiLayer.DEFAULT);
            {
                AssetBundleFileInfo bf = new AssetBundleFileInfo();

                bf.bundle = "Layout_pop_w";
                bf.layout = "pop_w_sw_respop_anim_layout";
                bf.anim_list.Add("pop_w_sw_respop_anim_anim");
                bf.pack_list.Add("pop_w_pack");
                m_respop.AddBundleFileInfo(bf);

            }

            AddChild("pop", m_respop);

            // The inner popup is always given POPUP1, whatever layer this window was built with,
            // so its touch priority push uses POPUP1.
            m_popup = new clQGuiPopTypeContinue(PostRenderManager.emGuiLayer.POPUP1);
            {
                m_respop.AddChild("respop_pos", m_popup);
            }
        }

        /// <summary>
        /// m_popup is null until Awake runs, so this call and the other forwarding calls throw a
        /// NullReferenceException if made before then.
        /// </summary>
        public void SetText(string bank, string label)
        {
            m_popup.SetText(bank, label);
        }

        public void SetText(string txt)
        {
            m_popup.SetText(txt);
        }

        /// <summary>
        /// Reading through the window also plays the inner popup's sound, because that popup's
        /// GetTouchButton plays it.
        /// </summary>
        public int GetTouchButton()
        {
            return m_popup.GetTouchButton();
        }

        public void ClearTouchButton()
        {
            m_popup.ClearTouchButton();
        }
    }

    /// <summary>
    /// Sale popup with two buttons and a back button. Callers get result codes 0, 1 or 2 from
    /// GetTouchButton and can lock either of the two main buttons.
    /// </summary>
    public class clQGuiPopTypeSale : clQGuiBase
    {
        /// <summary>
        /// These constants are private, so callers outside the class compare against the raw values
        /// 0, 1 and 2.
        /// </summary>
        const Int32 POP_TYPE_SALE_SUCCESS = 0;
        const Int32 POP_TYPE_SALE_CANCEL = 1;
        const Int32 POP_TYPE_SALE_EXTENTION_BACK = 2;

        private clQGuiButton m_btn_00 = null;
        private clQGuiButton m_btn_01 = null;
        private clQGuiBackButton m_back = null;

        private int m_touchButton = -1;

        
        public clQGuiPopTypeSale(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.POPUP1)
            : base(layer)
        {
            {
                AssetBundleFileInfo bf = new AssetBundleFileInfo();

                bf.bundle = "Layout_pop_w";
                bf.layout = "pop_w_sw_sale_anim_layout";
                bf.pack_list.Add("pop_w_pack");

                bundle_file_info_list.Add(bf);
            }

            m_btn_00 = new clQGuiButton(PostRenderManager.emGuiLayer.DEFAULT);
            {
                AssetBundleFileInfo bf = new AssetBundleFileInfo();

                bf.bundle = "Layout_pop_w";
                bf.layout = "pop_w_sw_btn_sale_l_anim_layout";
                bf.anim_list.Add("pop_w_sw_btn_sale_l_anim_anim");
                bf.pack_list.Add("pop_w_pack");
                m_btn_00.AddBundleFileInfo(bf);
            }

            m_btn_01 = new clQGuiButton(PostRenderManager.emGuiLayer.DEFAULT);
            {
                AssetBundleFileInfo bf = new AssetBundleFileInfo();

                bf.bundle = "Layout_pop_w";
                bf.layout = "pop_w_sw_btn_sale_r_anim_layout";
                bf.anim_list.Add("pop_w_sw_btn_sale_r_anim_anim");
                bf.pack_list.Add("pop_w_pack");
                m_btn_01.AddBundleFileInfo(bf);
            }

            // The back button has no bundle info here, unlike the two sale buttons.
            m_back = new clQGuiBackButton();

            AddChild("btn_01", m_btn_01);
            AddChild("btn_00", m_btn_00);
            AddChild("back", m_back);
        }

        protected override void Initialize()
        {
            
        }

        /// <summary>
        /// Pushes exclusive touch priority before showing, like clQGuiPopTypeContinue; Out must be
        /// called once to pop it.
        /// </summary>
        public override void In()
        {
            // 上に被せる為のタッチ優先値
            LandeLor.Game.GameManager.Instance.QguiManager.PushTouchPriority(m_layer, clQGuiManager.emGuiTouchPriority.EXCLUSIVE);

            base.In();

            return;
        }

        public override void Out()
        {
            // 上に被せる為のタッチ優先値から元に戻す
            LandeLor.Game.GameManager.Instance.QguiManager.PopTouchPriority();

            base.Out();

            return;
        }

        protected override void DoUpdate()
        {
            switch (m_phase)
            {
                case emPhase.ANIM_IN:
                    EnableTouchCheck(true, true);
                    m_phase = emPhase.ON_00;
                    m_touchButton = -1;
                    break;


                // Checked in order m_btn_00, m_btn_01, then back, so if several report a release
                // in the same update only the first is reported. The code is reset to -1 on every
                // update that sees no release.
                case emPhase.ON_00:
                    if (m_btn_00.GetOffEdge())
                    {
                        m_touchButton = POP_TYPE_SALE_SUCCESS;
                    }
                    else if (m_btn_01.GetOffEdge())
                    {
                        m_touchButton = POP_TYPE_SALE_CANCEL;
                    }
                    else if (m_back.GetOffEdge())
                    {
                        m_touchButton = POP_TYPE_SALE_EXTENTION_BACK;
                    }
                    else
                    {
                        m_touchButton = -1;
                    }
                    break;

                case emPhase.OFF_00:
                    m_touchButton = -1;
                    break;
            }
        }

        /// <summary>
        /// Writes the sale time text into sw_sale_txt_saletime.
        /// </summary>
        public void SetSaleText(string txt) { SetText("sw_sale_txt_saletime", txt, true, false); }

        /// <summary>
        /// Both main buttons play SE_ENTER and only the back code 2 plays SE_CANCEL. The sound
        /// plays on every call made while the code is 0, 1 or 2.
        /// </summary>
        public int GetTouchButton()
        {
            switch (m_touchButton)
            {
                case POP_TYPE_SALE_SUCCESS:
                    LandeLor.Game.GameManager.Instance.SoundManager.PlaySE(LandeLor.Game.SoundManager.eSoundID.SE_ENTER);
                    break;
                case POP_TYPE_SALE_CANCEL:
                    LandeLor.Game.GameManager.Instance.SoundManager.PlaySE(LandeLor.Game.SoundManager.eSoundID.SE_ENTER);
                    break;
                case POP_TYPE_SALE_EXTENTION_BACK:
                    LandeLor.Game.GameManager.Instance.SoundManager.PlaySE(LandeLor.Game.SoundManager.eSoundID.SE_CANCEL);
                    break;
            }

            return m_touchButton;
        }

        public void ClearTouchButton()
        {
            m_touchButton = -1;
        }

        /// <summary>
        /// Any value other than 0 selects m_btn_01, so passing 2 or -1 locks m_btn_01 and the back
        /// button cannot be locked this way. The button's image and caption textures are swapped,
        /// and then Enable is set to false.
        /// </summary>
        public void LockButton(int button)
        {
            clQGuiButton btn = (button == POP_TYPE_SALE_SUCCESS)?m_btn_00:m_btn_01;

            if (button == POP_TYPE_SALE_SUCCESS)
            {
                btn.SetTexture("sw_btn_sale_l_btn", "pop_w_pack", "pop_btn_l_a3");
                btn.SetTexture("sw_btn_sale_l_btntxt", "pop_w_pack", "pop_btn_btxt_l_04");
            }
            else
            {
                btn.SetTexture("sw_btn_sale_r_btn", "pop_w_pack", "pop_btn_r_a3");
                btn.SetTexture("sw_btn_sale_r_btntxt", "pop_w_pack", "pop_btn_btxt_r_04");
            }
            btn.Enable = false;
        }

        /// <summary>
        /// Undoes LockButton: it picks the button by the same rule, puts the normal textures back
        /// and sets Enable to true.
        /// </summary>
        public void UnlockButton(int button)
        {
            clQGuiButton btn = (button == POP_TYPE_SALE_SUCCESS) ? m_btn_00 : m_btn_01;

            if (button == POP_TYPE_SALE_SUCCESS)
            {
                btn.SetTexture("sw_btn_sale_l_btn", "pop_w_pack", "pop_btn_l_a1");
                btn.SetTexture("sw_btn_sale_l_btntxt", "pop_w_pack", "pop_btn_btxt_l_03");
            }
            else
            {
                btn.SetTexture("sw_btn_sale_r_btn", "pop_w_pack", "pop_btn_r_a1");
                btn.SetTexture("sw_btn_sale_r_btntxt", "pop_w_pack", "pop_btn_btxt_r_03");
            }
            btn.Enable = true;
        }
    }

    /// <summary>
    /// Outer sale window: it loads the root sale layout in Awake and adds one clQGuiPopTypeSale
    /// under pop. All methods forward to it, so they need Awake to have run first.
    /// </summary>
    public class clQGuiPopWinSale : clQGuiBase
    {
        private clQGuiPopTypeSale m_popup = null;

        public clQGuiPopWinSale(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.POPUP1) : base(layer)
        {
        }

        protected override void Awake()
        {
            {
                AssetBundleFileInfo bundle_info = new AssetBundleFileInfo();

                bundle_info.bundle = "Layout_pop_w";
                bundle_info.layout = "pop_w_root_sale_layout";
                bundle_info.pack_list.Add("pop_w_pack");

                bundle_file_info_list.Add(bundle_info);
            }

            // The inner popup always gets POPUP1, so the priority it pushes is tied to that layer
            // and not to this window's layer.
            m_popup = new clQGuiPopTypeSale(PostRenderManager.emGuiLayer.POPUP1);
            AddChild("pop", m_popup);
        }

        public void SetSaleText(string txt) { m_popup.SetSaleText(txt); }

        public int GetTouchButton() { return m_popup.GetTouchButton(); }

        public void ClearTouchButton()
        {
            m_popup.ClearTouchButton();
        }

        public void LockButton(int button)
        {
            m_popup.LockButton(button);
        }

        public void UnlockButton(int button)
        {
            m_popup.UnlockButton(button);
        }
    }

    /// <summary>
    /// Share panel shell on the MAIN_MENU layer by default. It wraps a clQGuiPopWinSNSAnim under
    /// inv and handles the appear and disappear animations itself.
    /// </summary>
    public class clQGuiPopWinSNSBase : clQGuiBase
    {
        private clQGuiPopWinSNSAnim m_anim = null;

        public clQGuiPopWinSNSBase(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.MAIN_MENU)
            : base(layer)
        {
        }

        protected override void Awake()
        {
            {
                AssetBundleFileInfo bundle_info = new AssetBundleFileInfo();

                bundle_info.bundle = "Layout_pop_w";
                bundle_info.layout = "pop_w_root_inv2_pos_layout";
                bundle_info.pack_list.Add("pop_w_pack");

                bundle_file_info_list.Add(bundle_info);
            }

            m_anim = new clQGuiPopWinSNSAnim();
            AddChild("inv", m_anim);
        }

        /// <summary>
        /// Unlike the popups above, this uses SetTouchPriority instead of Push, so Out resets the
        /// layer to NORMAL rather than restoring an earlier value. SE_POPUP plays on every In call.
        /// </summary>
        public override void In()
        {
            // 上に被せる為のタッチ優先値
            LandeLor.Game.GameManager.Instance.QguiManager.SetTouchPriority(m_layer, clQGuiManager.emGuiTouchPriority.EXCLUSIVE);

            // ポップ音の再生
            LandeLor.Game.GameManager.Instance.SoundManager.PlaySE(LandeLor.Game.SoundManager.eSoundID.SE_POPUP);

            base.In();

            return;
        }

        /// <summary>
        /// The priority is reset before the IsOff check, so calling Out on a panel that is already
        /// off still drops its priority to NORMAL.
        /// </summary>
        public override void Out()
        {
            // 上に被せる為のタッチ優先値から元に戻す
            LandeLor.Game.GameManager.Instance.QguiManager.SetTouchPriority(m_layer, clQGuiManager.emGuiTouchPriority.NORMAL);

            if (IsOff())
            {
                return;
            }

            // Starts the en_ animations and lets DoUpdate call Off once they end; base.Out is not
            // called here.
            layout.Root.StartAllAnimGoStop("en_");
            m_phase = emPhase.ANIM_EN;
        }

        protected override void DoUpdate()
        {
            switch (m_phase)
            {
                // Waits until CheckAnimation reports that the intro has finished, then starts the
                // lo_ loops and enters ON_00, where nothing further happens.
                case emPhase.ANIM_IN:
                    if (!layout.Root.CheckAnimation())
                    {
                        layout.Root.StartAllAnimLoop("lo_");
                        m_phase = emPhase.ON_00;
                    }
                    break;

                case emPhase.ON_00:
                    break;

                // Off is called only after the en_ animation started by Out has finished.
                case emPhase.ANIM_EN:
                    if (!layout.Root.CheckAnimation())
                    {
                        Off();
                    }
                    break;
            }
        }

        public void AddTextView(clQGuiPopWinSNSQuizText view)
        {
            m_anim.AddTextView(view);
        }
       
        public void SetSubjectText(string text)
        {
            m_anim.SetSubjectText(text);
        }
         
        /// <summary>
        /// Like the other Push checks, this returns the child button's GetOffEdge and does not keep
        /// the result.
        /// </summary>
        public bool IsPushFacebookButton()
        {
            return m_anim.IsPushFacebookButton();
        }

        /// <summary>
        /// Forwards to IsPushTweetButton, which reads the button attached as ic01.
        /// </summary>
        public bool IsPushTwitterButton()
        {
            return m_anim.IsPushTweetButton();
        }

        public bool IsPushBackButton()
        {
            return m_anim.IsPushBackButton();
        }
    }

    /// <summary>
    /// Inner share panel with a back button and two invite icon buttons. It reports presses only
    /// through the IsPush methods and has no stored result code.
    /// </summary>
    public class clQGuiPopWinSNSAnim : clQGuiBase
    {
        private clQGuiBackButton m_backBtn = null;
        private clQGuiInviteIcButton m_facebook = null;
        private clQGuiInviteIcButton m_twitter = null;

        public clQGuiPopWinSNSAnim()
            : base(PostRenderManager.emGuiLayer.DEFAULT)
        {
        }

        protected override void Awake()
        {
            {
                AssetBundleFileInfo bundle_info = new AssetBundleFileInfo();

                bundle_info.bundle = "Layout_pop_w";
                bundle_info.layout = "pop_w_sw_inv2_anim_layout";
                bundle_info.anim_list.Add("pop_w_sw_inv2_anim_anim");
                bundle_info.pack_list.Add("pop_w_pack");

                bundle_file_info_list.Add(bundle_info);
            }

            m_backBtn = new clQGuiBackButton();
            m_facebook = new clQGuiInviteIcButton();
            m_twitter = new clQGuiInviteIcButton();

            AddChild("back", m_backBtn);
            AddChild("ic00", m_facebook);
            AddChild("ic01", m_twitter);
        }

        /// <summary>
        /// The icon textures are set before base.In so both buttons show their images from the
        /// start of the intro.
        /// </summary>
        public override void In()
        {
            m_facebook.ChangeTexture("pop_invite_ic00");
            m_twitter.ChangeTexture("pop_invite_ic01");

            base.In();
        }

        protected override void DoUpdate()
        {
            switch (m_phase)
            {
                // Touch checking is enabled on the layout root with one argument, unlike the
                // two-argument EnableTouchCheck calls on the other popups. The phase moves to
                // ON_00 on the first update.
                case emPhase.ANIM_IN:
                    layout.Root.EnableTouchCheck(true);
                    m_phase = emPhase.ON_00;
                    break;

                case emPhase.ON_00:
                    break;

                case emPhase.OFF_00:
                    break;
            }
        }

        public void SetSubjectText(string text)
        {
            SetText("sw_fr_inv2_txt_00", text, true, false);
        }

        /// <summary>
        /// Each added row goes into the listspace scroll view, so rows stack in the order they are
        /// added.
        /// </summary>
        public void AddTextView(clQGuiPopWinSNSQuizText view)
        {
            AddInScrollViewY("listspace", view);
        }

        public bool IsPushFacebookButton()
        {
            return m_facebook.GetOffEdge();
        }

        public bool IsPushTweetButton()
        {
            return m_twitter.GetOffEdge();
        }

        public bool IsPushBackButton()
        {
            return m_backBtn.GetOffEdge();
        }
    }

    /// <summary>
    /// One text row for the share panel list; its text goes into sw_fri2_25pix_txt_txt_00.
    /// </summary>
    public class clQGuiPopWinSNSQuizText : clQGuiBase
    {
        public clQGuiPopWinSNSQuizText() : base(PostRenderManager.emGuiLayer.DEFAULT)
        {
        }

        protected override void Awake()
        {
            {
                AssetBundleFileInfo bundle_info = new AssetBundleFileInfo();

                bundle_info.bundle = "Layout_pop_w";
                bundle_info.layout = "pop_w_sw_fri2_25pix_txt_layout";
                bundle_info.pack_list.Add("pop_w_pack");

                bundle_file_info_list.Add(bundle_info);
            }
            
        }

        public void SetText(string text)
        {
            SetText("sw_fri2_25pix_txt_txt_00", text, true, false);
        }
    }

    /// <summary>
    /// Toggle button with an unset phase ON_00 and a set phase ON_01. A release switches between
    /// them through a Go animation, and IsTouch tracks which one it is moving to or sits in.
    /// </summary>
    public class clQGuiSortButton : clQGuiButton
    {
        public bool IsTouch{ get; set; }
        public bool IsInMaskView { get; set; }

        public clQGuiSortButton()
            : base(PostRenderManager.emGuiLayer.DEFAULT)
        {
        }

        protected override void Awake()
        {
            {
                AssetBundleFileInfo bundle_info = new AssetBundleFileInfo();

                bundle_info.bundle = "Layout_pop_w";
                bundle_info.layout = "pop_w_sw_sort_txt_anim_layout";
                bundle_info.anim_list.Add("pop_w_sw_sort_txt_anim_anim");
                bundle_info.pack_list.Add("pop_w_pack");

                bundle_file_info_list.Add(bundle_info);
            }
        }

        protected override void DoUpdate()
        {
            TouchInfo ti = InputManager.Instance.GetTouchInfo(0);
            // Runs on every update before the phase switch that reads GetOffEdge.
            UpdateTouchStat();

            AbsoluteLayout r = (AbsoluteLayout)layout.Root.FindViewById("hit_check");

            switch (m_phase)
            {
                // Waits for the intro animation to finish before it starts the idle loop and
                // enables touch, so a press during the intro is ignored.
                case emPhase.ANIM_IN:
                    if (!layout.Root.CheckAnimation())
                    {
                        layout.Root.StartAllAnimLoop("lo_");
                        EnableTouchCheck(true, true);
                        m_phase = emPhase.ON_00;
                    }
                    break;

                case emPhase.ON_00:
                    // IsTouch changes as soon as Go is called, so during ANIM_GO it already shows
                    // the target state and not the state on screen.
                    if (GetOffEdge())
                    {
                        Go(0x0001);
                        IsTouch = true;
                    }
                    break;

                case emPhase.ON_01:
                    if (GetOffEdge())
                    {
                        Go(0x0000);
                        IsTouch = false;
                    }
                    break;

                // After the transition, target 0 loops lo_ and any other target loops lo_ plus two
                // digits; target 1 gives lo_01. The phase becomes ON_00 plus the target, so target
                // 1 becomes ON_01, which relies on the ON phases being numbered one after another
                // from ON_00.
                case emPhase.ANIM_GO:
                    if (!layout.Root.CheckAnimation())
                    {
                        if (m_go_target == 0)
                        {
                            layout.Root.StartAllAnimLoop("lo_");
                        }
                        else
                        {
                            layout.Root.StartAllAnimLoop("lo_" + m_go_target.ToString("D02"));
                        }
                        m_phase = (emPhase)((UInt32)emPhase.ON_00 + m_go_target);
                    }
                    break;

                case emPhase.ANIM_EN:
                    if (!layout.Root.CheckAnimation())
                    {
                        EnableTouchCheck(false, true);
                        Off();
                    }
                    break;
            }
        }

        /// <summary>
        /// Jumps straight to the set state with no transition animation, replacing whatever phase
        /// was running.
        /// </summary>
        public void ForceSet()
        {
            m_phase = emPhase.ON_01;
            layout.Root.StartAllAnimLoop("lo_01");
            IsTouch = true;
        }

        public void ForceUnSet()
        {
            m_phase = emPhase.ON_00;
            layout.Root.StartAllAnimLoop("lo_");
            IsTouch = false;
        }

        /// <summary>
        /// If IsTouch is already true, it only snaps to ON_01 and its loop. Otherwise the phase is
        /// first put at ON_00, the state the 0x0001 transition starts from, and then the animated
        /// change begins.
        /// </summary>
        public void Set()
        {
            if(IsTouch)
            {
                ForceSet();
            }
            else
            {
                m_phase = emPhase.ON_00;
                Go(0x0001);
                IsTouch = true;
            }
        }

        /// <summary>
        /// Mirrors Set: if the button is already unset it snaps to ON_00, and otherwise it starts
        /// the animated change back from ON_01.
        /// </summary>
        public void UnSet()
        {
            if (!IsTouch)
            {
                ForceUnSet();
            }
            else
            {
                m_phase = emPhase.ON_01;
                Go(0x0000);
                IsTouch = false;
            }
        }

        public void ChangeText(string text)
        {
            SetText("sw_sort_txt_sort_txt", text, true, false);
        }

        /// <summary>
        /// Returns true only in ON_00 or ON_01, and false during the intro, a transition or the
        /// exit animation.
        /// </summary>
        public override bool IsWaiting()
        {
            if(m_phase == emPhase.ON_00 || m_phase == emPhase.ON_01)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Holds the sort toggles in the sort_area scroll view. Its second bundle entry loads the
    /// common pack with no layout.
    /// </summary>
    public class clQGuiButtonArea : clQGuiBase
    {
        public clQGuiButtonArea()
            : base(PostRenderManager.emGuiLayer.DEFAULT)
        {
        }

        protected override void Awake()
        {
            {
                AssetBundleFileInfo bundle_info = new AssetBundleFileInfo();

                bundle_info.bundle = "Layout_pop_w";
                bundle_info.layout = "pop_w_sw_sort_layout";
                bundle_info.pack_list.Add("pop_w_pack");

                bundle_file_info_list.Add(bundle_info);
            }
            {
                AssetBundleFileInfo bundle_info = new AssetBundleFileInfo();

                bundle_info.bundle = "Layout_common";
                bundle_info.pack_list.Add("common_00_pack");

                bundle_file_info_list.Add(bundle_info);
            }
        }
        public void AddSortButton(clQGuiSortButton button)
        {
            AddInScrollViewY("sort_area", button);
        }

        /// <summary>
        /// Removes a button added by AddSortButton from the same sort_area scroll view.
        /// </summary>
        public void RemoveSortButton(clQGuiSortButton button)
        {
            RemoveFromScrollView("sort_area", button, false);
        }

        /// <summary>
        /// Needs the layout to be loaded and sort_area to be a ScrollView; otherwise sc is null and
        /// the next line throws. AlwaysUpdate is set on that scroll view.
        /// </summary>
        public void Initialize()
        {
            ScrollView sc = layout.Root.FindViewById("sort_area") as ScrollView;
            sc.AlwaysUpdate = true;
        }
    }

}
