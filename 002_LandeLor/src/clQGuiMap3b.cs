/*
 * Builds the map "3b" screen on clQGuiMapBaseEx with map id 3 and seven areas. Its background is a
 * plain clQGuiBase and its single icon a clQGuiMapParts01, each given its bundle info in Awake
 * rather than through a subclass.
 */
using LandeLor.Game;

namespace LandeLor
{
	public class clQGuiMap3b : clQGuiMapBaseEx
	{
		private clQGuiBase m_anim;
		private clQGuiMapParts01 m_icon;

		public clQGuiMap3b()
		: base(
			"Layout_map3b",
			"map3b_sw_map3b_layout",
			"map3b_01_pack", 
			"sw_map3b_layout_root", 
			"sw_map3b_map3b",
			3,
			7,
			LanbeTix.Gfx.PostRenderManager.emGuiLayer.BACKGROUND
		)
		{
		}

		protected override void Awake()
		{
			m_anim = new clQGuiBase( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT );
			var fi = new AssetBundleFileInfo();
			fi.bundle = "Layout_map3b";
			fi.layout = "map3b_sw_map3b_lo_layout";
			fi.anim_list.Add( "map3b_sw_map3b_lo_anim" );
			fi.pack_list.Add( "map3b_02_pack" );
			m_anim.AddBundleFileInfo( fi );

			m_icon = new clQGuiMapParts01();
			var fi2 = new AssetBundleFileInfo();
			fi2.bundle = "Layout_map3b";
			fi2.layout = "map3b_sw_map3b_icon_layout";
			fi2.anim_list.Add( "map3b_sw_map3b_icon_anim" );
			fi2.pack_list.Add( "map3b_02_pack" );
			m_icon.AddBundleFileInfo( fi2 );

			AddChild( "map_lo", m_anim );
			AddChild( "icon1", m_icon );
		}

		/// <summary>
		/// Only index 0 exists, mapped to the icon; other indices are ignored here and in
		/// SetPartsEnd.
		/// </summary>
		public override void PartsAction( int no )
		{
			switch( no )
			{
				case 0:
					m_icon.Action();
					break;
			}
		}

		public override void SetPartsEnd( int no )
		{
			switch( no )
			{
				case 0:
					m_icon.SetClear();
					break;
			}
		}
	}
}
