/*
 * Runs the scrollable summon list. Awake queues the list layout and the common pack, AddList
 * appends buttons into the "listspace" scroll view, and DoUpdate passes touches to the layout and
 * steps a small phase machine. The machine waits for the opening animations to finish, listens for
 * a button release, keeps touch checking off while that button's press animation plays, and
 * reports both moments by index to the InputDelegate given to SetDelegate. The order of m_Buttons
 * defines the index reported and the index GetButton takes.
 */
using System.Collections.Generic;

namespace LandeLor
{
    public class clQGuiSummonMenu : clQGuiBase
    {
        private List<clQGuiSummonMenuButton> m_Buttons = new List<clQGuiSummonMenuButton>();
        private clQGuiButton m_TouchButton;
        private InputDelegate m_delegate;

        public clQGuiSummonMenu() : base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT)
		{

        }

        private List<clQGuiSummonMenuButton> Buttons { get { return m_Buttons; } }

        protected override void Awake()
        {
            {
                AssetBundleFileInfo info = new AssetBundleFileInfo();
                info.bundle = "Layout_summon";
                info.layout = "summon_root_summonlist_layout";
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

		public void Initialize()
		{
            // Dereferences layout.Root, so it must be called after the layout is loaded; if
            // "mask1" or "mask2" is not an ImageView, the `as` cast yields null and the next line
            // throws.
            LanbeTix.Gfx.ImageView hz = layout.Root.FindViewById("mask1") as LanbeTix.Gfx.ImageView;
			hz.IsOutScreenUpdate = true;
            LanbeTix.Gfx.ImageView hz2 = layout.Root.FindViewById("mask2") as LanbeTix.Gfx.ImageView;
			hz2.IsOutScreenUpdate = true;
		}

        protected override void DoUpdate()
        {
            // Touches reach the layout every frame in every phase; the phase logic below only
            // decides what to do with button edges.
            LanbeTix.TouchInfo info = LanbeTix.InputManager.Instance.GetTouchInfo(0);
            if (info != null)
            {
                layout.Root.TouchUpdate(info);
            }

            switch (m_phase)
            {
                case emPhase.ANIM_IN:
                    // Once CheckAnimation reports that nothing is running, every animation whose
                    // name starts with "lo_" is looped and touch checking is turned back on.
                    if (layout.Root.CheckAnimation() == false)
                    {
                        layout.Root.StartAllAnimLoop("lo_");
                        EnableTouchCheck(true, true);
                        m_phase = emPhase.ON_00;
                    }
                    break;
                case emPhase.ON_00:
                    // タッチ待受
                    for (int i = 0; i < m_Buttons.Count; ++i)
                    {
                        // The loop does not stop at the first hit: if several buttons report an
                        // edge in the same frame, OffEdgeFunc runs for each of them and
                        // m_TouchButton ends up as the last one.
                        if (m_Buttons[i].GetOffEdge())
                        {
                            // Touch checking stays off until the pressed button is waiting again,
                            // so no second press can start while one is animating.
                            EnableTouchCheck(false, true);
                            m_phase = emPhase.ANIM_TOUCH;
                            m_TouchButton = m_Buttons[i];
                            if (m_delegate != null)
                            {
                                m_delegate.OffEdgeFunc(i);
                            }

                        }
                    }
                    break;
                case emPhase.ANIM_TOUCH:
                    // ボタンを押した時のアニメ
                    if (m_TouchButton.IsWaiting())
                    {
                        EnableTouchCheck(true, true);
                        m_phase = emPhase.ON_00;
                        // The index is looked up again rather than stored, so it reflects the
                        // current list; FindIndex returns -1 if the button was removed in the
                        // meantime, for example by ClearList.
                        int buf = m_Buttons.FindIndex((clQGuiSummonMenuButton obj) => obj == m_TouchButton);
                        if (m_delegate != null)
                        {
                            m_delegate.AnimeEndFunc(buf);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The delegate is optional; when it is null both callbacks are skipped, but the phases
        /// still advance.
        /// </summary>
        public void SetDelegate(InputDelegate clDelegate)
        {
            m_delegate = clDelegate;
        }

        public void AddList(clQGuiSummonMenuButton button)
        {
            m_Buttons.Add(button);
            AddInScrollViewY("listspace", button);
        }

        public void ClearList()
        {
            // Each button is removed from the scroll view and deleted inside the loop, and the
            // list is emptied only afterwards, because changing a List while a foreach is
            // enumerating it throws.
            foreach (clQGuiSummonMenuButton i in m_Buttons)
            {
                RemoveFromScrollView("listspace", i, true);
                i.Delete();
            }
            m_Buttons.Clear();
        }

        public clQGuiSummonMenuButton GetButton(int index)
        {
            // An out-of-range index, including the -1 that AnimeEndFunc can receive, returns null
            // instead of throwing.
            if (index < 0 || index >= m_Buttons.Count) return null;

            return m_Buttons[index];
        }
    }
}
