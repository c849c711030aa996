/*
 * Runs an option row on "option_sw_list1_layout" with a left arrow ("yaji_l", down) and a right
 * arrow ("yaji_r", up), each with its own delegate. In ON_00, touch 0 goes to the layout. An
 * arrow's off edge locks touch, plays the enter sound, records that arrow in m_Input and calls its
 * delegate's OffEdgeFunc. ANIM_TOUCH then waits on the recorded arrow and calls the matching
 * AnimeEndFunc. The value text is set from a message bank or, for debugging, from raw text.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor {
	public class clQGuiOptionListYaji : clQGuiBase {
		private InputDelegate m_downDelegate;
		private InputDelegate m_upDelegate;
		/// <summary>
		/// Holds whichever arrow started the current press animation; ANIM_TOUCH reads it to choose
		/// the button to wait on and the delegate to finish.
		/// </summary>
		private clQGuiButton m_Input;
		private clQGuiOptionYajiButton_L m_DownBtn;
		private clQGuiOptionYajiButton_R m_UpBtn;

		public clQGuiOptionListYaji() : base( PostRenderManager.emGuiLayer.DEFAULT ) {}

		protected override void Awake() {
			clQGuiBase.AssetBundleFileInfo info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_option";
			info.layout = "option_sw_list1_layout";
			info.pack_list.Add("option_pack");
			bundle_file_info_list.Add(info);
			m_DownBtn = new clQGuiOptionYajiButton_L();
			m_UpBtn = new clQGuiOptionYajiButton_R();
			if( m_DownBtn != null ) { AddChild("yaji_l", m_DownBtn); }
			if( m_UpBtn   != null ) { AddChild("yaji_r", m_UpBtn); }
		}

		protected override void DoUpdate() {
			switch(m_phase) {
			case emPhase.ANIM_IN:
				if(!layout.Root.CheckAnimation()) { m_phase = emPhase.ON_00; }
				break;

			case emPhase.ON_00:
				TouchInfo touch_info = InputManager.Instance.GetTouchInfo( 0 );
				if( touch_info!=null ) { layout.Root.TouchUpdate(touch_info); }

				if(m_DownBtn.GetOffEdge()) { 
					m_Input = m_DownBtn;
					EnableTouchCheck( false, true );
					m_phase = emPhase.ANIM_TOUCH;
					if( m_DownBtn!=null ) { LandeLor.Game.GameManager.Instance.SoundManager.PlaySE( LandeLor.Game.SoundManager.eSoundID.SE_ENTER, false ); }
					// A false from the down delegate leaves the switch, so the up arrow is not
					// checked this frame. Otherwise, if both arrows report an off edge in the same
					// frame, m_Input ends as the up arrow and only the up delegate gets
					// AnimeEndFunc.
					if(m_downDelegate!=null) { if(!m_downDelegate.OffEdgeFunc()) break; }
				}
				if(m_UpBtn.GetOffEdge()) {
					m_Input = m_UpBtn;
					EnableTouchCheck( false, true );
					m_phase = emPhase.ANIM_TOUCH;
					if( m_UpBtn!=null ) { LandeLor.Game.GameManager.Instance.SoundManager.PlaySE( LandeLor.Game.SoundManager.eSoundID.SE_ENTER, false ); }
					if(m_upDelegate!=null) { if(!m_upDelegate.OffEdgeFunc()) break; }
				}
				break;
			
			case emPhase.ANIM_TOUCH:
				if(m_Input.IsWaiting()) {
					EnableTouchCheck( true, true );
					m_phase = emPhase.ON_00;
					// Compares by reference against the two arrow fields to route AnimeEndFunc to
					// the delegate of the arrow that was pressed.
					if(m_Input==m_DownBtn) {
						if(m_downDelegate!=null) { m_downDelegate.AnimeEndFunc(); }
					} else if(m_Input==m_UpBtn) {
						if(m_upDelegate!=null) { m_upDelegate.AnimeEndFunc(); }
					}
				}
				break;
			}
		}

		public void SetDelegate(InputDelegate down, InputDelegate up) {
			m_downDelegate = down;
			m_upDelegate = up;
		}

		public void ChangeTitle( string bank, string key ) {
			string message = Singleton<MessageManager>.Instance.GetMessage( bank, key );
			this.SetText( "sw_list_base_txt_title", message, true, false );
		}

		public void ChagneRegistValue( string bank, string key ) {
			// When no view has this id, the is test fails and nothing is written.
			TextView reg_value = (TextView)layout.Root.FindViewByExId("sw_list1_txt_num");
			if(reg_value is TextView) {
				string message = Singleton<MessageManager>.Instance.GetMessage( bank, key );
				reg_value.Text = message;
			}
		}

		public void DebugChangeRegistValue(string text) {
			// Same lookup as ChagneRegistValue, but the text is written as given with no
			// message-bank lookup.
			TextView reg_value = (TextView)layout.Root.FindViewByExId("sw_list1_txt_num");
			if(reg_value is TextView) reg_value.Text = text;
		}
	}
}
