/*
 * Runs the same toggle phase machine as clQGuiStatusBlockButton, on "status_sw_btn_fl_anim_layout"
 * and its "fl" view ids. Presses alternate between lighting the button, through Go(1) then Go(2),
 * and clearing it, through Go(3) then Go(0) and a deferred reset in ON_00. ChangeBtnImage must
 * follow any change to IsLight to keep the images in step. IsWaiting reports ON_00 and ON_02 as
 * idle.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor {
	public class clQGuiStatusFollowButton : clQGuiButton {
		private bool isLight;
		/// <summary>
		/// Marks that the unlighting press has finished. ON_00 then clears IsLight and shows the
		/// default images once CheckAnimation turns false.
		/// </summary>
		private bool isBtnEnd;
		private bool isEnableDelegate = true;

		public bool IsEnableDelegate{
			get { return isEnableDelegate; }
			set { isEnableDelegate=value; }
		}

		/// <summary>
		/// Chooses the "lo_02" or "lo_" loop when the intro animation ends, and picks between ON_02
		/// and Go(1) on the next press.
		/// </summary>
		public bool IsLight{
			get { return isLight; }
			set { isLight=value; }
		}

		public clQGuiStatusFollowButton() : base( PostRenderManager.emGuiLayer.DEFAULT ) {}

		protected override void Awake() {
			clQGuiBase.AssetBundleFileInfo info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_status";
			info.layout = "status_sw_btn_fl_anim_layout";
			info.anim_list.Add("status_sw_btn_fl_anim_anim");
			info.pack_list.Add("status_pack");
			bundle_file_info_list.Add(info);

		}

		protected override void DoUpdate() {

			TouchInfo touch_info = InputManager.Instance.GetTouchInfo( 0 );

			// Runs before the switch so every touch query below reads state updated for this
			// frame.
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
				// Lit: ON_02 is set directly with no transition animation. Unlit: Go(1) plays a
				// transition and ANIM_GO then lands in ON_01.
				if(GetOnEdge()) { if(IsLight) { 	m_phase = emPhase.ON_02;}  else { Go(1);} }
				break;

			case emPhase.ON_01:
				// No touch or an off edge while an unlit press is held leads through Go(2) to
				// ON_02, which lights the button. A release waits in ON_04 instead.
				if(IsNone() || GetOffEdge()) {Go(2);}
				if(IsRelease()) {m_phase = emPhase.ON_04;}
				break;

			case emPhase.ON_02:
				// Already lit means this is the second press, so Go(3) starts the unlighting path.
				// Not lit means Go(2) just finished, so the light is turned on and the phase
				// returns to ON_00.
				if(IsLight) { Go(3); }
				else { layout.Root.StartAllAnimLoop("lo_02"); IsLight = true; ChangeBtnImage(IsLight);
				m_phase = emPhase.ON_00; 
				}
				break;

			case emPhase.ON_03:
				// Go(0) lands back in ON_00 through ANIM_GO. isBtnEnd defers the light reset there
				// until the animation has stopped.
				if(IsNone() || GetOffEdge()) { Go(0); isBtnEnd=true;} // OFFへ
				if(IsRelease()) {m_phase = emPhase.ON_05;}
				break;

			case emPhase.ON_04:
				if(IsHold()) { m_phase = emPhase.ON_01; }
				// The button returns to rest unlit without toggling, because the press ended in
				// the released state.
				if(IsNone()) { layout.Root.StartAllAnimLoop("lo_"); m_phase = emPhase.ON_00; } 
				break;

			case emPhase.ON_05:
				if(IsHold()) { m_phase = emPhase.ON_03; }
				// The button returns to rest lit without toggling, keeping the "lo_02" loop.
				if(IsNone()) { layout.Root.StartAllAnimLoop("lo_02"); m_phase = emPhase.ON_00; }
				break;

			case emPhase.ANIM_GO:
				if(!layout.Root.CheckAnimation()) {
					// Example: Go(2) gives "lo_02" and the phase emPhase.ON_00 + 2. This matches
					// the loop name used for the lit state elsewhere.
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
			// The true branch shows the ON set and hides both default-off and light-off sets;
			// false does the reverse.
			AbsoluteLayout ON = (AbsoluteLayout)layout.Root.FindViewByExId("sw_btn_fl_anim_on");
			AbsoluteLayout OFF = (AbsoluteLayout)layout.Root.FindViewByExId("sw_btn_fl_anim_off");
			AbsoluteLayout OFF_DEF = (AbsoluteLayout)layout.Root.FindViewByExId("sw_btn_fl_anim_btn_off");
			AbsoluteLayout OFF_LIGHT = (AbsoluteLayout)layout.Root.FindViewByExId("sw_btn_fl_anim_btn_off_light");

			ImageView on_btn = (ImageView)ON.FindViewByExId("sw_btn_fl_on_btn");
			ImageView on_txt = (ImageView)ON.FindViewByExId("sw_btn_fl_on_txt");
			// Under the OFF sub-layout this class looks up the ids "sw_btn_fl_on_btn" and
			// "sw_btn_fl_on_txt", so of_btn and of_txt are those views.
			ImageView of_btn = (ImageView)OFF.FindViewByExId("sw_btn_fl_on_btn");
			ImageView of_txt = (ImageView)OFF.FindViewByExId("sw_btn_fl_on_txt");

			ImageView def_btn = (ImageView)OFF_DEF.FindViewByExId("sw_btn_fl_off_btn");
			ImageView def_txt = (ImageView)OFF_DEF.FindViewByExId("sw_btn_fl_off_txt");
			ImageView lig_btn = (ImageView)OFF_LIGHT.FindViewByExId("sw_btn_fl_off_btn");
			ImageView lig_txt = (ImageView)OFF_LIGHT.FindViewByExId("sw_btn_fl_off_txt");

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
			// Counting ON_02 as waiting lets an owner see the button idle in the frame between a
			// lit press and Go(3).
			return m_phase==emPhase.ON_00 || m_phase==emPhase.ON_02;
		}

		public void ChangeTexture(string on_bank, string on_key, string of_bank, string of_key){
			// These look up the "fl" ids this layout uses. Each texture is set
			// only when the view found is an ImageView.
			ViewBase Btn_ON = layout.Root.FindViewByExId("sw_btn_fl_on_btn");
			ViewBase Btn_OFF = layout.Root.FindViewByExId("sw_btn_fl_off_btn");

			// "sw_btn_fl_off_btn" occurs under both OFF_DEF and OFF_LIGHT, so the view found from
			// the root depends on FindViewByExId's search order.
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
