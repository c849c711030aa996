/*
 * Arrow button with its own touch phase machine. Awake adds only the bundle and pack; the layout
 * and animation info is added by the owning map root. Initialize keeps the button updating and
 * drawing when it is off screen or oversized. DoUpdate refreshes touch state every frame and then
 * moves between phases: intro animation to idle loop, press to go animation, hold and release
 * handling, and exit animation to Off.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	public class clQGuiMapArrowEx : clQGuiButton
	{
		public clQGuiMapArrowEx()
			:base( PostRenderManager.emGuiLayer.DEFAULT )
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_map";
			info.pack_list.Add( "map_com_pack" );

			AddBundleFileInfo( info );
		}

		protected override void Initialize()
		{
			base.Initialize();
			
			SetOutScreenUpdate( true );
			SetIsOverSizeDraw( true );
		}

		protected override void DoUpdate()
		{
			InputManager.Instance.GetTouchInfo(0);
			UpdateTouchStat();
			switch(m_phase){
			case emPhase.ANIM_IN:
				if(!layout.Root.CheckAnimation()){
					layout.Root.StartAllAnimLoop("lo_");
					EnableTouchCheck(true, true);
					m_phase = emPhase.ON_00;
				}
				break;
			case emPhase.ON_00:
				if(GetOnEdge()){
					Go(1);
				}
				break;
			case emPhase.ON_01:
				if(IsNone() || GetOffEdge()){
					Go(0);
				}
				if(IsRelease()){
					m_phase = emPhase.ON_03;
				}
				break;
			case emPhase.ON_02:
				layout.Root.StartAllAnimLoop("lo_");
				m_phase = emPhase.ON_00;
				break;
			case emPhase.ON_03:
				if(IsHold()){
					m_phase = emPhase.ON_01;
				}
				if(IsNone()){
					layout.Root.StartAllAnimLoop("lo_");
					m_phase = emPhase.ON_00;
				}
				break;
			case emPhase.ANIM_GO:
				if(!layout.Root.CheckAnimation()){
					layout.Root.StartAllAnimLoop("lo_"+m_go_target.ToString("D02"));
					// The phase is offset from ON_00 by the go target, so target 1 lands in ON_01
					// and loops lo_01.
					m_phase = (emPhase)((int)emPhase.ON_00 + m_go_target);
				}
				break;
			case emPhase.ANIM_EN:
				if(!layout.Root.CheckAnimation()){
					EnableTouchCheck(false, true);
					Off();
				}
				break;
			case emPhase.OFF_00:
				layout.Root.enabled = false;
				break;
			}
		}
	}
}
