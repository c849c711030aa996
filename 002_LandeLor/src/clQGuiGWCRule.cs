/*
 * Popup with two tabbed rule panels, switched by a left and a right toggle button. Awake pairs
 * button index 0 with panel 0 and button index 1 with panel 1. SetDispType relies on that pairing
 * to mark one button and show its panel while turning the other pair off. DoUpdate polls both
 * buttons each frame, and In reapplies the last chosen tab, so reopening shows the same panel.
 */
namespace LandeLor
{
    public class clQGuiGWCRule : clQGuiBase
    {
        public const int PANEL_NUM = 2;
        private clQGuiEventPartsToggleButtonRightLarge m_Right;
        private clQGuiEventPartsToggleButtonLeftLarge m_Left;
        private clQGuiEventPartsToggleButtonBase[] m_Buttons;
        private clQGuiEventRulePanel[] m_Panel;
        /// <summary>
        /// Index of the displayed panel, kept between openings; it starts at panel 0.
        /// </summary>
        private int m_nowDispType = 0;

        public clQGuiEventRulePanel[] Panel
        {
            get
            {
                return m_Panel;
            }
        }

        public clQGuiGWCRule() : 
                base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP3)
        {

        }

        protected override void Awake()
        {
            m_Right = new clQGuiEventPartsToggleButtonRightLarge();
            m_Left = new clQGuiEventPartsToggleButtonLeftLarge();
            m_Right.ButtonSE = clQGuiButton.BUTTON_SE.eEnter;
            m_Left.ButtonSE = clQGuiButton.BUTTON_SE.eEnter;
            clQGuiBase.AssetBundleFileInfo info;
            info = new clQGuiBase.AssetBundleFileInfo();
            info.bundle = "Layout_event";
            info.layout = "event_root_evrulerewa_02_layout";
            info.anim_list.Add("event_root_evrulerewa_02_anim");
            info.pack_list.Add("event_pack");

            AddBundleFileInfo(info);

            // Both arrays are sized for PANEL_NUM entries because SetDispType loops up to that
            // constant. Panels start marked unused until a tab selects one.
            m_Panel = new clQGuiEventRulePanel[2];
            for (int i = 0; i < 2; i++)
            {
                m_Panel[i] = new clQGuiEventRulePanel();
                m_Panel[i].nouse = true;
                AddChild("evrule", m_Panel[i]);
            }
            
            AddChild("btn_cl_0", m_Left);
            AddChild("btn_c_1", m_Right);
            m_Buttons = new clQGuiEventPartsToggleButtonBase[2];
            m_Buttons[0] = m_Left;
            m_Buttons[1] = m_Right;
        }

        protected override void Initialize()
        {
            m_Left.SetTextType(6);
            m_Right.SetTextType(7);
        }

        public override void Out()
        {
            if (IsOff() == true)
            {
                return;
            }
            layout.Root.StartAllAnimGoStop("en_");
            m_phase = emPhase.ANIM_EN;
        }

        public override void In()
        {
            // Opening is ignored unless the popup is fully off, so a repeated In during an
            // animation does nothing.
            if (m_phase != emPhase.OFF_00)
            {
                return;
            }
            layout.Root.enabled = true;
            layout.Root.StartAllAnimGoStop("in_");
            m_Right.In();
            m_Left.In();
            layout.Root.SetActiveGameObject(true);
            this.LayoutDraw = true;
            m_phase = emPhase.ANIM_IN;
            SetDispType(m_nowDispType);
        }

        protected override void DoUpdate()
        {
            // Both buttons are checked in the same frame; if both report an edge, the rank panel
            // wins because it is applied last.
            if (IsPushClearReward() == true)
            {
                SetDispType(0);
            }
            if (IsPushRankReward() == true)
            {
                SetDispType(1);
            }

            base.DoUpdate();
        }

        public bool IsPushClearReward()
        {
            return m_Left.GetOffEdge();
        }

        public bool IsPushRankReward()
        {
            return m_Right.GetOffEdge();
        }

        public void SetDispType(int type)
        {
            // Out-of-range types are ignored, leaving the current tab in place.
            if(type < 0 || type >= PANEL_NUM)
            {
                return;
            }
            m_nowDispType = type;
            for(int i = 0; i < PANEL_NUM; i++)
            {
                if(type == i)
                {
                    // The selected button gets toggle state 1 and its panel is marked used and
                    // opened; every other pair gets state 0 and is switched off.
                    m_Buttons[i].SetToggleState(1);
                    m_Panel[i].nouse = false;
                    m_Panel[i].In();
                }
                else
                {
                    m_Buttons[i].SetToggleState(0);
                    m_Panel[i].nouse = true;
                    m_Panel[i].Off();
                }
            }
        }
    }
}
