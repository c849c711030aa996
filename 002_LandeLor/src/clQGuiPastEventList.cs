/*
 * Shows one past-event panel on "event_swtex_kakorank_ev_list_layout", with a title, a banner
 * image and a plain clQGuiButton child "btn_bs" that has its own animated layout. After the intro
 * animation, touch is enabled. An off edge on the button in ON_00, ON_01 or ON_02 locks touch,
 * moves to ANIM_TOUCH and calls the delegate's OnEdgeFunc. Once the button waits again, touch is
 * unlocked, the phase returns to ON_00 and AnimeEndFunc is called. ANIM_EN ends in Off(), and
 * OFF_00 keeps the root disabled.
 */
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor {
	public class clQGuiPastEventList : clQGuiBase {
		private clQGuiButton m_btn;
		private InputDelegate m_delegate;

		public clQGuiPastEventList() : base( PostRenderManager.emGuiLayer.DEFAULT ) {}

		protected override void Awake() {
			clQGuiBase.AssetBundleFileInfo info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_event";
			info.layout = "event_swtex_kakorank_ev_list_layout";
			info.pack_list.Add("event_pack");
			bundle_file_info_list.Add(info);

			// The button is a base clQGuiButton, so its layout and animation are supplied here
			// through AddBundleFileInfo rather than by a subclass Awake.
			m_btn = new clQGuiButton( PostRenderManager.emGuiLayer.DEFAULT );
			clQGuiBase.AssetBundleFileInfo btn = new clQGuiBase.AssetBundleFileInfo();
			btn.bundle = "Layout_event";
			btn.layout = "event_sw_ev_btn_a_anim_layout";
			btn.anim_list.Add("event_sw_ev_btn_a_anim_anim");
			btn.pack_list.Add("event_pack");
			m_btn.AddBundleFileInfo(btn);

			AddChild("btn_bs", m_btn);
		}

		protected override void Initialize() {
			// Swaps the button's "txt" image to "ev_btn_txt_02" from "event_pack".
			m_btn.ChengeTexture("txt", "event_pack", "ev_btn_txt_02");
		}

		protected override void DoUpdate() {
			TouchInfo touch_info = InputManager.Instance.GetTouchInfo( 0 );

			switch(m_phase) {
			case emPhase.ANIM_IN:
				if(!layout.Root.CheckAnimation()) {
					EnableTouchCheck( true, true );
					m_phase = emPhase.ON_00;
				}
				break;

			case emPhase.ON_00:
			case emPhase.ON_01:
			case emPhase.ON_02:
				if(m_btn.GetOffEdge()) { 
					EnableTouchCheck( false, true );
					m_phase = emPhase.ANIM_TOUCH;
					if(m_delegate!=null) m_delegate.OnEdgeFunc();
				}
				break;

			case emPhase.ANIM_TOUCH:
				if(m_btn.IsWaiting()) { 
					EnableTouchCheck( true, true );
					m_phase = emPhase.ON_00;
					if(m_delegate!=null) m_delegate.AnimeEndFunc();
				}
				break;

			case emPhase.ANIM_EN:
				if(!layout.Root.CheckAnimation()) { Off(); }
				break;

			case emPhase.OFF_00:
				layout.Root.enabled = false;
				break;
			}

		}

		public void SetDelegate(InputDelegate del) {
			m_delegate = del;
		}

		public void SetSubject(string str) {
			this.SetText( "sw_ev_titlebase_notsc2_title_txt", str, true, false );
		}

		/// <summary>
		/// The banner texture comes from the "event_pack" UV list, at the UV data stored under key.
		/// </summary>
		public void SetBunner(string key) {
			ImageView date = (ImageView)layout.Root.FindViewByExId("swtex_kakorank_ev_list_banner");
			date.SetTexture(uvMan.GetTexUVList("event_pack"), uvMan.GetUVData(key));
		}
	}
}
