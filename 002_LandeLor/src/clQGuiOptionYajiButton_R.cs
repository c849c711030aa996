/*
 * Right arrow that clQGuiOptionListYaji adds as "yaji_r" for its up delegate. Awake only registers
 * the layout, its animation and "option_pack" from "Layout_option"; everything else comes from
 * clQGuiButton.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor {
	public class clQGuiOptionYajiButton_R : clQGuiButton {
		public clQGuiOptionYajiButton_R() : base( PostRenderManager.emGuiLayer.DEFAULT ) {}
		protected override void Awake() {
			clQGuiBase.AssetBundleFileInfo info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_option";
			info.layout = "option_sw_btn_yaji_r_layout";
			info.anim_list.Add("option_sw_btn_yaji_r_anim");
			info.pack_list.Add("option_pack");
			bundle_file_info_list.Add(info);
		}
	}
}
