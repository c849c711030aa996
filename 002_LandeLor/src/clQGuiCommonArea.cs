/*
 * Wraps a shared map-area panel in a button. Awake registers the animated frame layout and adds a
 * clQGuiCommonAreaBase child named "area", and every display call is passed on to that child. The
 * locked flag set by SetLocked is only read in In, so it must be set before In to have any effect.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	public class clQGuiCommonArea : clQGuiButton
	{
		private clQGuiCommonAreaBase m_area;
		private bool m_isLocked;
		public bool IsLocked
		{
			get
			{
				return m_isLocked;
			}
		}

		public clQGuiCommonArea()
			: base( PostRenderManager.emGuiLayer.DEFAULT )
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_map";
			info.layout = "map_sw_common_area_anim_layout";
			info.anim_list.Add( "map_sw_common_area_anim_anim" );
			info.pack_list.Add( "map_com_pack" );
			
			bundle_file_info_list.Add( info );
			
			m_area = new clQGuiCommonAreaBase();
			AddChild( "area", m_area );
		}

		public void SetLocked(bool flag)
		{
			m_isLocked = flag;
		}
		public override void In()
		{
			// A locked area swaps to the lock texture and disables the button before the base In
			// runs.
			if( m_isLocked )
			{
				SetLockArea();
				Enable = false;
			}
			base.In();
		}

		public void DispClearMark( bool flag )
		{
			m_area.DispClearMark( flag );
		}
		public void DispNewMark( bool flag )
		{
			m_area.DispNewMark( flag );
		}
		public void DispMissionMark( bool flag )
		{
			m_area.DispMissionMark( flag );
		}
		public void ChangeAreaNameTexture( int MapId, int AreaId )
		{
			m_area.ChangeAreaNameTexture( MapId, AreaId );
		}
		public void SetLockArea()
		{
			m_area.SetLockArea();
		}
	}
}
