/*
 * Tournament (arena) button on the map. Awake loads the button layout and attaches a "new" icon
 * child and a class icon child. Initialize hides the info mark, the ready text, the new mark and
 * the class-hide image. Class display and class number go through the class icon child behind a
 * null check, while the other toggles look up views in this button's layout by exid or id.
 * SetTournamentClose swaps the button texture, and AppearArena replays the go animation.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	public class clQGuiMapArenaBtn : clQGuiButton
	{
		private clQGuiBase m_new_icon;
		private clQGuiMapArenaClassIcon m_class_icon;
		
		public clQGuiMapArenaBtn()
			:base( PostRenderManager.emGuiLayer.DEFAULT )
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_map";
			info.layout = "map_sw_btn_tnm_anim_layout";
			info.anim_list.Add( "map_sw_btn_tnm_anim_anim" );
			info.pack_list.Add( "map_com_pack" );
			AddBundleFileInfo( info );

			m_new_icon = new clQGuiBase( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT );
			AssetBundleFileInfo info2 = new AssetBundleFileInfo();
			info2.bundle = "Layout_map";
			info2.layout = "map_sw_new_layout";
			info2.anim_list.Add( "map_sw_new_anim" );
			info2.pack_list.Add( "map_com_pack" );
			m_new_icon.AddBundleFileInfo( info2 );
			
			AddChild( "new", m_new_icon );

			m_class_icon = new clQGuiMapArenaClassIcon();
			AddChild( "class", m_class_icon );
		}

		protected override void Initialize()
		{
			SetExMark( false );
			DispReady( false );
			DispNewMark( false );
			DispNowAgglegate( false );
		}

		public void DispReady( bool flag )
		{
			ViewBase dispview = layout.Root.FindViewByExId( "btn_tnm_arena_txt" );
			dispview.enabled = flag;
		}

		public void DispNewMark( bool flag )
		{
			ViewBase dispview = layout.Root.FindViewById( "new" );
			dispview.enabled = flag;
		}

		public void SetExMark( bool flag )
		{
			ViewBase dispview = layout.Root.FindViewByExId( "btn_tnm_info" );
			dispview.enabled = flag;
		}

		public void DispClass( bool flag )
		{
			if( m_class_icon != null ) {
				m_class_icon.DispClass( flag );
			}
		}
		public void SetClassNo( int no )
		{
			if( m_class_icon != null ) {
				m_class_icon.SetClassNo( no );
			}
		}

		public void DispNowAgglegate( bool flag )
		{
			// A null lookup result passes the cast and is then skipped by the is-check.
			LanbeTix.Gfx.ImageView dispview = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId( "btn_tnm_class_hide" );
			if( dispview is LanbeTix.Gfx.ImageView ){
				dispview.enabled = flag;
			}
		}

		public void SetTournamentClose( bool isClose )
		{
			ImageView bottan = layout.Root.FindViewByExId("btn_tnm_btn") as ImageView;
			if( isClose )
			{
				bottan.SetTexture( uvMan.GetTexUVList("map_com_pack"), uvMan.GetUVData("map_btn_tnm_off") );
				// Closing disables the button; the open branch only restores the texture and
				// leaves Enable as it was.
				this.Enable = !isClose;
			}
			else
			{
				bottan.SetTexture( uvMan.GetTexUVList("map_com_pack"), uvMan.GetUVData("map_btn_tnm") );
			}
		}

		public void AppearArena()
		{
			// The call is ignored while an animation is running, so repeated calls cannot restart
			// it mid-play.
			if( this.IsAnim() )
			{
				return;
			}
			
			layout.Root.enabled = true;
			m_go_target = 0;
			layout.Root.StartAllAnimGoStop( "go_02_03" );
			this.LayoutDraw = true;
			m_phase = emPhase.ANIM_GO;
		}
	}
}
