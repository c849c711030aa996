using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// Back arrow of captions and pop-ups. Its owner plays the cancel sound and acts on the
	/// release, so the button itself plays none.
	/// </summary>
	public class clQGuiBackButton : clQGuiButton
	{
		public clQGuiBackButton() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
			ButtonSE = BUTTON_SE.eNone;
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_common";
			info.layout = "common_sw_btn_back_anim_layout";
			info.anim_list.Add("common_sw_btn_back_anim_anim");
			info.pack_list.Add("common_00_pack");
			AddBundleFileInfo(info);
		}
	}
}
