/*
 * A map area button that loads its animated layout from the map bundle, hides its clear and new
 * marks on Initialize, and toggles them by view id afterwards.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	public class clQGuiMapAreaBtn : clQGuiButton
	{
		public clQGuiMapAreaBtn()
			:base( PostRenderManager.emGuiLayer.DEFAULT )
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_map";
			info.layout = "map_sw_btn_area_anim_layout";
			info.anim_list.Add( "map_sw_btn_area_anim_anim" );
			info.pack_list.Add( "map_com_pack" );

			AddBundleFileInfo( info );
		}

		protected override void Initialize()
		{
			DispClearMark(false);
			DispNewMark(false);
		}

		public void DispClearMark( bool flag )
		{
			ViewBase dispview = layout.Root.FindViewById( "clear" );
			dispview.enabled = flag;
		}

		public void DispNewMark( bool flag )
		{
			ViewBase dispview = layout.Root.FindViewById( "new" );
			dispview.enabled = flag;
		}

		public void SetText(string str)
		{
			// Routes the string to the fixed area-name view of this layout.
			SetText("sw_area_00_arename_00", str, true, false);
		}
    }
}
