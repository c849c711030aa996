/*
 * Shows a class number image. Initialize sets class 6, and SetClassNo maps a class from 1 to 6
 * onto a texture in map_com_pack.
 */
using LanbeTix.Gfx;
using UnityEngine;

namespace LandeLor
{
	public class clQGuiMapArenaClass : clQGuiBase
	{
		public clQGuiMapArenaClass()
			:base( PostRenderManager.emGuiLayer.DEFAULT )
		{
		}
		protected override void Initialize()
		{
			SetClassNo( 6 );
		}
		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_map";
			info.layout = "map_sw_class_layout";
			info.pack_list.Add( "map_com_pack" );
			AddBundleFileInfo( info );
		}

		public void SetClassNo( int no )
		{
			// Values outside 1..6 are logged and ignored, which leaves the current image in place.
			if( no <= 0 || no > 6 ) {
				Debug.Log( "ClassNo is Invalid !!! (clQGuiMapArenaClass/SetClassNo()" );
				return;
			}
			// D02 pads the number to two digits, so 3 gives map_class_03.
			string uv = "map_class_"+no.ToString("D02");
			LanbeTix.Gfx.ImageView img = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId( "sw_class_class_num" );
			if( img is LanbeTix.Gfx.ImageView ){
				img.SetTexture( uvMan.GetTexUVList( "map_com_pack" ), uvMan.GetUVData( uv ) );
			}
		}
	}
}
