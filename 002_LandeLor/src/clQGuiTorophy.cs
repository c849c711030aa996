using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// Achievement screen of My Menu: the list of achievements and their progress.
	/// </summary>
	public class clQGuiTorophy : clQGuiBase
	{
		public clQGuiTorophy() : base(PostRenderManager.emGuiLayer.POPUP3)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_trophy";
			info.layout = "trophy_root_trophy_layout";
			info.anim_list.Add("trophy_root_trophy_anim");
			info.pack_list.Add("trophy_pack");
			AddBundleFileInfo(info);
		}
	}
}
