/*
 * Bar gauge whose Awake only registers one layout, animation and pack from the main bundle;
 * clQGuiMainMenu adds it as the "expbar" child and sets its percentage.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	public class clQGuiExpGauge : clQGuiBar
	{
		public clQGuiExpGauge() { }

		/** 初期化 */
		protected override void Awake()
		{
			AssetBundleFileInfo afinfo = new AssetBundleFileInfo();
			afinfo.bundle	= "Layout_main";
			afinfo.layout	= "main_sw_frm_expbar_layout";
			afinfo.anim_list.Add("main_sw_frm_expbar_anim");
			afinfo.pack_list.Add("main_pack");
			bundle_file_info_list.Add(afinfo);
		}

	}
}
