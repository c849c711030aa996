/*
 * Builds the inner panel of a map area from the area layout plus two child GUIs, a "new" icon and
 * a "mission" icon, each with its own layout and animation. Initialize hides the clear and new
 * marks. The Disp methods toggle named views in this panel's own layout root, and the texture
 * methods swap images taken from the map_com_pack pack.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	public class clQGuiCommonAreaBase : clQGuiBase
	{
		clQGuiBase m_NewIcon;
		clQGuiBase m_Mission;


		public clQGuiCommonAreaBase()
			: base( PostRenderManager.emGuiLayer.DEFAULT )
		{
		}
		
		protected override void Awake()
		{
			AssetBundleFileInfo info1 = new AssetBundleFileInfo();
			info1.bundle = "Layout_map";
			info1.layout = "map_sw_common_area_layout";
			info1.pack_list.Add( "map_com_pack" );
			bundle_file_info_list.Add( info1 );
			
			m_NewIcon = new clQGuiBase( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT );
			AssetBundleFileInfo info2 = new AssetBundleFileInfo();
			info2.bundle = "Layout_map";
			info2.layout = "map_sw_new_layout";
			info2.anim_list.Add( "map_sw_new_anim" );
			info2.pack_list.Add( "map_com_pack" );
			m_NewIcon.AddBundleFileInfo( info2 );
			
			m_Mission = new clQGuiBase( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT );
			AssetBundleFileInfo info3 = new AssetBundleFileInfo();
			info3.bundle = "Layout_map";
			info3.layout = "map_sw_mission_layout";
			info3.anim_list.Add( "map_sw_mission_anim" );
			info3.pack_list.Add( "map_com_pack" );
			m_Mission.AddBundleFileInfo( info3 );
			
			AddChild( "new", m_NewIcon );
			AddChild( "mission", m_Mission );
		}
		
		protected override void Initialize()
		{
			// The mission mark is not touched here, so it keeps whatever state its layout starts
			// with.
			DispClearMark( false );
			DispNewMark( false );
		}
		
		public void DispClearMark( bool flag )
		{
			// The lookup result is used without a null check, so the loaded layout must contain a
			// view with this id.
			ViewBase dispview = layout.Root.FindViewById( "clear" );
			dispview.enabled = flag;
		}

		public void DispNewMark( bool flag )
		{
			ViewBase dispview = layout.Root.FindViewById( "new" );
			dispview.enabled = flag;
		}
		public void DispMissionMark( bool flag )
		{
			ViewBase dispview = layout.Root.FindViewById( "mission" );
			dispview.enabled = flag;
		}

		public void ChangeAreaNameTexture( int MapId, int AreaId )
		{
			// For example, MapId 2 and AreaId 5 give the UV name map_areabase2_5.
			string uv_name = "map_areabase" + MapId.ToString() + "_" + AreaId.ToString();
			ChengeTexture( "base", "map_com_pack", uv_name );
		}

		public void SetLockArea()
		{
			ChengeTexture( "areabase", "map_com_pack", "map_areabase_lock" );
		}

	}
}
