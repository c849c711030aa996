/*
 * Animated frame around the class number. It loads its own animated layout, holds a
 * clQGuiMapArenaClass child named "class", shows or hides the whole class group by exid, and
 * passes class numbers on to the child.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	public class clQGuiMapArenaClassIcon : clQGuiBase
	{
		private clQGuiMapArenaClass m_class;
		
		public clQGuiMapArenaClassIcon()
			:base( PostRenderManager.emGuiLayer.DEFAULT )
		{
		}
		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_map";
			info.layout = "map_sw_class_anim_layout";
			info.anim_list.Add( "map_sw_class_anim_anim" );
			info.pack_list.Add( "map_com_pack" );
			AddBundleFileInfo( info );
			
			m_class = new clQGuiMapArenaClass();
			AddChild( "class", m_class );
		}
		public void DispClass( bool flag )
		{
			LanbeTix.Gfx.AbsoluteLayout dispview = (LanbeTix.Gfx.AbsoluteLayout)layout.Root.FindViewByExId( "sw_class_anim_class" );
			// A missing view is skipped by the is-check.
			if( dispview is LanbeTix.Gfx.AbsoluteLayout ){
				dispview.enabled = flag;
			}
		}
		public void SetClassNo( int no )
		{
			if( m_class != null ) {
				m_class.SetClassNo( no );
			}
		}
	}
}
