using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// Tutorial frame around the quiz category buttons of the battle, pointing at the choice.
	/// </summary>
	public class clQGuiTutorialCategory : clQGuiBase
	{
		public clQGuiTutorialCategory() : base(PostRenderManager.emGuiLayer.POPUP4)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_tutorial";
			info.layout = "tutorial_sw_category_anim_layout";
			info.anim_list.Add("tutorial_sw_category_anim_anim");
			info.pack_list.Add("tutorial_pack");
			AddBundleFileInfo(info);
		}
	}
}
