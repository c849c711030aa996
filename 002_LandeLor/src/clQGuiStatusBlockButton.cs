/*
 * Runs a status toggle button on "status_sw_btn_bl_anim_layout" whose light state flips on
 * alternate presses. DoUpdate walks phases ON_00 to ON_05 through Go and ANIM_GO, and each arrival
 * starts a looping "lo_" animation. ChangeBtnImage swaps which image sets are visible to match the
 * light state. IsWaiting treats ON_00 and ON_02 as idle.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor {
	public class clQGuiStatusBlockButton : clQGuiButton {
		private bool isLight;
		/// <summary>
		/// Set when a lit press ends through Go(0). ON_00 then waits until CheckAnimation is false
		/// before clearing the light and restoring the default images.
		/// </summary>
		private bool isBtnEnd;
		private bool isEnableDelegate = true;

		public bool IsEnableDelegate{
			get { return isEnableDelegate; }
			set { isEnableDelegate=value; }
		}

		/// <summary>
		/// ANIM_IN reads this to choose the "lo_02" or "lo_" loop. Setting it alone changes no
		/// image; only ChangeBtnImage does that.
		/// </summary>
		public bool IsLight{
			get { return isLight; }
			set { isLight=value; }
		}

		public clQGuiStatusBlockButton() : base( PostRenderManager.emGuiLayer.DEFAULT ) {}

		protected override void Awake() {
			clQGuiBase.AssetBundleFileInfo info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_status";
			info.layout = "status_sw_btn_bl_anim_layout";
			info.anim_list.Add("status_sw_btn_bl_anim_anim");
			info.pack_list.Add("status_pack");
			bundle_file_info_list.Add(info);

		}

		protected override void DoUpdate() {

			TouchInfo touch_info = InputManager.Instance.GetTouchInfo( 0 );

			// Called before the switch, ahead of every touch query made in it.
			UpdateTouchStat();

			switch(m_phase) {
			case emPhase.ANIM_IN:
				if(!layout.Root.CheckAnimation()) {
					if(IsLight) {
						layout.Root.StartAllAnimLoop("lo_02");
						m_phase = emPhase.ON_00;
					} else {
						layout.Root.StartAllAnimLoop("lo_");
						m_phase = emPhase.ON_00;
					}
				}
				break;

			case emPhase.ON_00:
				if(isBtnEnd && !layout.Root.CheckAnimation()) { isBtnEnd=false; IsLight = false; ChangeBtnImage(IsLight);}
				// An unlit press runs Go(1) and arrives in ON_01. A lit press goes straight to
				// ON_02, which sees IsLight on the next frame and moves on with Go(3).
				if(GetOnEdge()) { if(IsLight) { 	m_phase = emPhase.ON_02;}  else { Go(1);} }
				break;

			case emPhase.ON_01:
				// While an unlit press is held, no touch or an off edge continues with Go(2),
				// which lights the button. A release parks in ON_04, where a hold comes back here
				// and no touch returns to ON_00 unlit with the "lo_" loop.
				if(IsNone() || GetOffEdge()) {Go(2);}
				if(IsRelease()) {m_phase = emPhase.ON_04;}
				break;

			case emPhase.ON_02:
				// Within this class, ON_02 is reached unlit only through Go(2), so the else branch
				// is where the button turns on and shows the lit images.
				if(IsLight) { Go(3); }
				else { layout.Root.StartAllAnimLoop("lo_02"); IsLight = true; ChangeBtnImage(IsLight);
				m_phase = emPhase.ON_00; 
				}
				break;

			case emPhase.ON_03:
				// Mirrors ON_01 for a lit press: no touch or an off edge plays Go(0) and marks
				// isBtnEnd, so the light is cleared later in ON_00. A release parks in ON_05.
				if(IsNone() || GetOffEdge()) { Go(0); isBtnEnd=true;} // OFFへ
				if(IsRelease()) {m_phase = emPhase.ON_05;}
				break;

			case emPhase.ON_04:
				if(IsHold()) { m_phase = emPhase.ON_01; }
				if(IsNone()) { layout.Root.StartAllAnimLoop("lo_"); m_phase = emPhase.ON_00; } 
				break;

			case emPhase.ON_05:
				if(IsHold()) { m_phase = emPhase.ON_03; }
				if(IsNone()) { layout.Root.StartAllAnimLoop("lo_02"); m_phase = emPhase.ON_00; }
				break;

			case emPhase.ANIM_GO:
				if(!layout.Root.CheckAnimation()) {
					// Example: after Go(3), the loop "lo_03" starts, since D02 pads the target to
					// two digits, and the phase becomes emPhase.ON_00 + 3.
					layout.Root.StartAllAnimLoop("lo_" + m_go_target.ToString("D02"));
					m_phase = (emPhase)(emPhase.ON_00 + m_go_target);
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

		public void ChangeBtnImage(bool flag){
			// Each image is looked up inside its own sub-layout, because "sw_btn_bl_off_btn" and
			// "sw_btn_bl_off_txt" occur under OFF, OFF_DEF and OFF_LIGHT alike.
			AbsoluteLayout ON = (AbsoluteLayout)layout.Root.FindViewByExId("sw_btn_bl_anim_on");
			AbsoluteLayout OFF = (AbsoluteLayout)layout.Root.FindViewByExId("sw_btn_bl_anim_off");
			AbsoluteLayout OFF_DEF = (AbsoluteLayout)layout.Root.FindViewByExId("sw_btn_bl_anim_btn_off");
			AbsoluteLayout OFF_LIGHT = (AbsoluteLayout)layout.Root.FindViewByExId("sw_btn_bl_anim_btn_off_light");

			ImageView on_btn = (ImageView)ON.FindViewByExId("sw_btn_bl_on_btn");
			ImageView on_txt = (ImageView)ON.FindViewByExId("sw_btn_bl_on_txt");
			ImageView of_btn = (ImageView)OFF.FindViewByExId("sw_btn_bl_off_btn");
			ImageView of_txt = (ImageView)OFF.FindViewByExId("sw_btn_bl_off_txt");

			ImageView def_btn = (ImageView)OFF_DEF.FindViewByExId("sw_btn_bl_off_btn");
			ImageView def_txt = (ImageView)OFF_DEF.FindViewByExId("sw_btn_bl_off_txt");
			ImageView lig_btn = (ImageView)OFF_LIGHT.FindViewByExId("sw_btn_bl_off_btn");
			ImageView lig_txt = (ImageView)OFF_LIGHT.FindViewByExId("sw_btn_bl_off_txt");

			// falseでデフォルトのOFF
			if(flag){
				def_btn.Show = false;
				def_txt.Show = false;
				lig_btn.Show = false;
				lig_txt.Show = false;

				on_btn.Show = true;
				on_txt.Show = true;
				of_btn.Show = true;
				of_txt.Show = true;


			}else{
				def_btn.Show = true;
				def_txt.Show = true;
				lig_btn.Show = true;
				lig_txt.Show = true;

				on_btn.Show = false;
				on_txt.Show = false;
				of_btn.Show = false;
				of_txt.Show = false;
			}

		}
		public override bool IsWaiting() {
			// ON_02 also counts as waiting, so an owner polling this can see the button ready in
			// the frame before a lit press moves on to Go(3).
			return m_phase==emPhase.ON_00 || m_phase==emPhase.ON_02;
		}

		public void ChangeTexture(string on_bank, string on_key, string of_bank, string of_key){
			// Searches from the root. "sw_btn_bl_off_btn" exists under several sub-layouts, so
			// which one receives the texture depends on FindViewByExId's search order.
			ViewBase Btn_ON = layout.Root.FindViewByExId("sw_btn_bl_on_btn");
			ViewBase Btn_OFF = layout.Root.FindViewByExId("sw_btn_bl_off_btn");

			if(Btn_ON is ImageView) {
				ImageView btn_on = (ImageView)Btn_ON;
				btn_on.SetTexture(uvMan.GetTexUVList(on_bank), uvMan.GetUVData(on_key));
			}

			if(Btn_OFF is ImageView) {
				ImageView btn_of = (ImageView)Btn_OFF;
				btn_of.SetTexture(uvMan.GetTexUVList(of_bank), uvMan.GetUVData(of_key));
			}
		}

	}
}
