/*
 * Runs one option row with a single child button, loaded from "option_sw_list2_layout" in the
 * "Layout_option" bundle, through a small phase machine each frame. After the intro animation
 * stops, touch 0 is fed to the layout. An off edge on the button locks touch, plays the enter
 * sound and calls the delegate's OffEdgeFunc. Once the button is waiting again, touch is unlocked
 * and AnimeEndFunc is called.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor {
	public class clQGuiOptionListSingle : clQGuiBase {
		private InputDelegate m_delegate;
		private clQGuiOptionButton m_Button;
		public clQGuiOptionListSingle() : base( PostRenderManager.emGuiLayer.DEFAULT ) {}

		protected override void Awake() {
			clQGuiBase.AssetBundleFileInfo info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_option";
			info.layout = "option_sw_list2_layout";
			info.pack_list.Add("option_pack");
			bundle_file_info_list.Add(info);
			m_Button = new clQGuiOptionButton();
			if( m_Button != null ) { AddChild("btn", m_Button); }
		}

		protected override void DoUpdate() {
			switch(m_phase) {
			case emPhase.ANIM_IN:
				if(!layout.Root.CheckAnimation()) { m_phase = emPhase.ON_00; }
				break;

			case emPhase.ON_00:
				TouchInfo touch_info = InputManager.Instance.GetTouchInfo( 0 );
				if( touch_info!=null ) { layout.Root.TouchUpdate(touch_info); }

				// Touch is turned off before the callback so no second press is taken while the
				// press animation runs. A false from OffEdgeFunc only leaves the switch, because
				// the phase is already ANIM_TOUCH by then.
				if(m_Button.GetOffEdge()) { 
					EnableTouchCheck( false, true );
					m_phase = emPhase.ANIM_TOUCH;
					if( m_Button!=null ) { LandeLor.Game.GameManager.Instance.SoundManager.PlaySE( LandeLor.Game.SoundManager.eSoundID.SE_ENTER, false ); }
					if(m_delegate!=null) { if(!m_delegate.OffEdgeFunc()) break; }
				}
				break;

			case emPhase.ANIM_TOUCH:
				// Waits on the child's own IsWaiting, so the row stays in ANIM_TOUCH for as long
				// as the button's press animation keeps it busy.
				if(m_Button.IsWaiting()) { 
					EnableTouchCheck( true, true );
					m_phase = emPhase.ON_00;
					if(m_delegate!=null) { m_delegate.AnimeEndFunc(); }
				}
				break;
			}
		}

		public void ChangeText( string bank, string key ) {
			string message = Singleton<MessageManager>.Instance.GetMessage( bank, key );
			this.SetText( "sw_list_base_txt_title", message, true, false );
		}

		public void SetDelegate(InputDelegate input) {
			m_delegate = input;
		}

		public void BtnTexSwitch(bool flag) {
			m_Button.BtnSwitch(flag);
		}

		public void BtnTexReceive() {
			m_Button.BtnReceive();
		}

	}
}
