using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// Detail ("?") button of the header caption; shown only where a screen has details. The
	/// caption plays the sound and calls the delegate.
	/// </summary>
	public class clQGuiCaptionDetailButton : clQGuiButton
	{
		public clQGuiCaptionDetailButton() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
			ButtonSE = BUTTON_SE.eNone;
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_main";
			info.layout = "main_sw_det_btn_anim_layout";
			info.anim_list.Add("main_sw_det_btn_anim_anim");
			info.pack_list.Add("main_pack");
			AddBundleFileInfo(info);
		}
	}
}
