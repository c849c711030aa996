/*
 * One achievement row: it only names its layout, animation and pack in the trophy bundle and adds
 * no behaviour to clQGuiBase.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// One achievement of the achievement screen.
	/// </summary>
	public class clQGuiTorophyList : clQGuiBase
	{
		/// <summary>
		/// Uses the DEFAULT layer, like the other child parts.
		/// </summary>
		public clQGuiTorophyList() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_trophy";
			info.layout = "trophy_sw_list_layout";
			info.anim_list.Add("trophy_sw_list_anim");
			info.pack_list.Add("trophy_pack");
			AddBundleFileInfo(info);
		}
	}
}
