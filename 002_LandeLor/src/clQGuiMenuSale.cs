/*
 * A sale badge loaded from the common bundle. Awake sets nouse, so the badge starts unused until
 * SetSaleEnabled(true) on clQGuiMenuBtnOn or clQGuiMenuButton clears nouse and calls In.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	public class clQGuiMenuSale : clQGuiBase
	{
		public clQGuiMenuSale() : base( PostRenderManager.emGuiLayer.DEFAULT ) { }

		protected override void Awake()
		{
			AssetBundleFileInfo afinfo = new AssetBundleFileInfo();
			afinfo.bundle	= "Layout_common";
			afinfo.layout	= "common_sw_sale_layout";
			afinfo.pack_list.Add("common_00_pack");
			afinfo.anim_list.Add("common_sw_sale_anim");
			AddBundleFileInfo( afinfo );

			nouse = true;
		}

		protected override void Initialize()
		{
		}
	}
}
