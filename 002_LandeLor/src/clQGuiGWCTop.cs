/*
 * Root of the event top screen: it loads the top layout with its animation and hosts a
 * clQGuiGWCTopPopup in the "ev_evtop" slot, which callers reach through Info.
 */
namespace LandeLor
{

    public class clQGuiGWCTop : clQGuiBase
    {
        private clQGuiGWCTopPopup m_Info;

        public clQGuiGWCTop() : base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP3)
        {
        }

        public clQGuiGWCTopPopup Info
        {
            get
            {
                return m_Info;
            }
        }
        protected override void Awake()
        {
            clQGuiBase.AssetBundleFileInfo info;
            info = new clQGuiBase.AssetBundleFileInfo();
            info.bundle = "Layout_event";
            info.layout = "event_root_evtop_layout";
            info.anim_list.Add("event_root_evtop_anim");
            info.pack_list.Add("event_pack");
            AddBundleFileInfo(info);

            m_Info = new clQGuiGWCTopPopup();
            this.AddChild("ev_evtop", m_Info);
        }

        /// <summary>
        /// Closing is skipped when the screen is already off; otherwise the "en_" animations start
        /// and the phase moves to ANIM_EN.
        /// </summary>
        public override void Out()
        {
            if (IsOff() == true)
            {
                return;
            }
            layout.Root.StartAllAnimGoStop("en_");
            m_phase = emPhase.ANIM_EN;
        }

    }
}
