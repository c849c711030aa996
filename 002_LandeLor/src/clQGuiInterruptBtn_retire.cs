/*
 * Button added as "btn_01" of clQGuiInterruptAnim. Its Awake only registers its layout, animation
 * and pack from the pop-up bundle; the release edges the pop-up reads come from clQGuiButton.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	public class clQGuiInterruptBtn_retire : clQGuiButton
	{
		public clQGuiInterruptBtn_retire() : base(PostRenderManager.emGuiLayer.DEFAULT) { }
		
		/** 初期化 */
		protected override void Awake()
		{
			AssetBundleFileInfo afinfo = new AssetBundleFileInfo();
			afinfo.bundle	= "Layout_pop_w";
			afinfo.layout	= "pop_w_sw_btn_interrupt2_anim_layout";
			afinfo.anim_list.Add("pop_w_sw_btn_interrupt2_anim_anim");
			afinfo.pack_list.Add("pop_w_pack");
			bundle_file_info_list.Add(afinfo);
		}
	}
}
