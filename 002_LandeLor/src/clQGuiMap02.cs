/*
 * Defines the second map screen: clQGuiMap02 passes its bundle, layout, texture pack and root
 * names to clQGuiMapBaseEx, along with map id 2 and seven area buttons. On Awake it attaches a
 * looping background layer under the "map_lo" node.
 */
namespace LandeLor
{
	public class clQGuiMap02 : clQGuiMapBaseEx
	{
		private cLQGuiMap02Anim m_anim;

		public clQGuiMap02()
		: base(
			"Layout_map2",
			"map2_sw_map2_layout",
			"map2_01_pack", 
			"sw_map2_layout_root", 
			"sw_map2_map2",
			2,
			7,
			LanbeTix.Gfx.PostRenderManager.emGuiLayer.BACKGROUND
		)
		{
		}

		protected override void Awake()
		{
			m_anim = new cLQGuiMap02Anim();

			AddChild( "map_lo", m_anim );
		}
	}

	public class cLQGuiMap02Anim : clQGuiBase
	{
		public cLQGuiMap02Anim()
		: base( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT )
		{
		}

		protected override void Awake()
		{
			var fi = new AssetBundleFileInfo();
			fi.bundle = "Layout_map2";
			fi.layout = "map2_sw_map2_lo_layout";
			fi.anim_list.Add( "map2_sw_map2_lo_anim" );
			fi.pack_list.Add( "map2_02_pack" );
			bundle_file_info_list.Add( fi );
		}
	}
}
