/*
 * Provides a touch scroller for clQGuiMapBaseEx pages: it loads its layout from "Layout_map_mov",
 * keeps updating and drawing beyond screen bounds, and in ON_00 passes the first touch to its
 * layout each frame. Pages are placed in "map_mask_view" along X or Y, removed, or positioned with
 * SetScrollPos.
 */
namespace LandeLor
{
	public class clQGuiMapScrollerEx : clQGuiBase
	{
		public clQGuiMapScrollerEx()
		: base( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT )
		{
		}

		protected override void Awake()
		{
			//個別アセット
			var fi = new AssetBundleFileInfo();
			fi.bundle = "Layout_map_mov";
			fi.layout = "map_mov_sw_view_touch_layout";
			AddBundleFileInfo( fi );
		}

		protected override void Initialize()
		{
			SetOutScreenUpdate( true );
			SetIsOverSizeDraw( true );
		}

		protected override void DoUpdate()
		{
			switch( m_phase )
			{
				case emPhase.ANIM_IN:	//In再生終了待ち
					if( layout.Root.CheckAnimation() == false )
					{
						layout.Root.StartAllAnimLoop( "lo_" );
						// Touch input is only enabled and forwarded after the in-animation has
						// finished.
						EnableTouchCheck( true, true );

						m_phase = emPhase.ON_00;
					}
					break;

				case emPhase.ON_00:	//ボタンアレア監視
					LanbeTix.TouchInfo touch_info = LanbeTix.InputManager.Instance.GetTouchInfo( 0 );
					if( touch_info != null )
					{
						layout.Root.TouchUpdate( touch_info );
					}
					break;
			}
		}

		public void AddScrollObjectX( clQGuiMapBaseEx map )
		{
			string scroll_name = "map_mask_view";
			LanbeTix.Gfx.ViewBase view = layout.Root.FindViewById( scroll_name );
			// Any inertial scroll is halted before the content changes; without a ScrollView named
			// "map_mask_view" the page is still added.
			if( view is LanbeTix.Gfx.ScrollView )
			{
				LanbeTix.Gfx.ScrollView scroll = (LanbeTix.Gfx.ScrollView)view;
				scroll.StopInertia();
			}

			AddInScrollViewX( scroll_name, map );
		}

		public void AddScrollObjectY( clQGuiMapBaseEx map )
		{
			string scroll_name = "map_mask_view";
			LanbeTix.Gfx.ViewBase view = layout.Root.FindViewById( scroll_name );
			if( view is LanbeTix.Gfx.ScrollView )
			{
				LanbeTix.Gfx.ScrollView scroll = (LanbeTix.Gfx.ScrollView)view;
				scroll.StopInertia();
			}

			AddInScrollViewY( scroll_name, map );
		}

		public void RemoveScrollObject( clQGuiMapBaseEx map )
		{
			string scroll_name = "map_mask_view";
			LanbeTix.Gfx.ViewBase view = layout.Root.FindViewById( scroll_name );
			if( view is LanbeTix.Gfx.ScrollView )
			{
				LanbeTix.Gfx.ScrollView scroll = (LanbeTix.Gfx.ScrollView)view;
				scroll.StopInertia();
			}

			// Removal also stops inertia first and passes false to RemoveFromScrollView.
			RemoveFromScrollView( scroll_name, map, false );
		}

		public void SetScrollPos( float x, float y )
		{
			string scroll_name = "map_mask_view";
			LanbeTix.Gfx.ViewBase view = layout.Root.FindViewById( scroll_name );
			// Position is only set when the view is a ScrollView.
			if( view is LanbeTix.Gfx.ScrollView )
			{
				LanbeTix.Gfx.ScrollView scroll = (LanbeTix.Gfx.ScrollView)view;
				scroll.ScrollPosX = x;
				scroll.ScrollPosY = y;
			}
		}
	}
}
