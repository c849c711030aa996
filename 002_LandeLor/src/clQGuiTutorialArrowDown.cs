using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// Tutorial arrow pointing down at what to tap; it bobs in its loop once shown.
	/// </summary>
	public class clQGuiTutorialArrowDown : clQGuiBase
	{
		public clQGuiTutorialArrowDown() : base(PostRenderManager.emGuiLayer.POPUP4)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_tutorial";
			info.layout = "tutorial_sw_arrow_down_anim_layout";
			info.anim_list.Add("tutorial_sw_arrow_down_anim_anim");
			info.pack_list.Add("tutorial_pack");
			AddBundleFileInfo(info);
		}
	}
}
