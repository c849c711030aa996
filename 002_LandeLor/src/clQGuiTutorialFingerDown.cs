using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// Tutorial finger pointing down at what to touch. It taps in its loop once shown, or, made
	/// with hold set, presses and stays down, for what is to be held.
	/// </summary>
	public class clQGuiTutorialFingerDown : clQGuiBase
	{
		private bool m_hold;

		public clQGuiTutorialFingerDown(bool hold) : base(PostRenderManager.emGuiLayer.POPUP4)
		{
			m_hold = hold;
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_tutorial";
			info.layout = "tutorial_sw_finger_down_anim_layout";
			info.anim_list.Add("tutorial_sw_finger_down_anim_anim");
			info.pack_list.Add("tutorial_pack");
			AddBundleFileInfo(info);
		}

		protected override void DoUpdate()
		{
			switch (m_phase)
			{
			case emPhase.ANIM_IN:
				if (!layout.Root.CheckAnimation())
				{
					// The tap loop is "lo_", the hold loop "lo_01".
					layout.Root.StartAllAnimLoop(m_hold ? HEAD_LOOP + "01" : HEAD_LOOP);
					m_phase = emPhase.ON_00;
				}
				break;
			default:
				base.DoUpdate();
				break;
			}
		}
	}
}
