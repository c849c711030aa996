/*
 * Builds the third map screen: clQGuiMap03 hands map id 3 and six area buttons to clQGuiMapBaseEx,
 * then on Awake attaches a background loop layer and three barrier icons from the same bundle.
 * PartsAction and SetPartsEnd route an index to one barrier, either playing its go animation or
 * only marking it cleared. clQGuiBarrier's DoUpdate uses that cleared flag to choose which loop to
 * show once its in-animation ends.
 */
using System.Collections.Generic;

namespace LandeLor
{
	public class clQGuiMap03 : clQGuiMapBaseEx
	{
		private clQGuiMap03Anim m_anim;
		private List<clQGuiBarrier> m_barrier_list;

		public clQGuiMap03()
		: base(
			"Layout_map3",
			"map3_sw_map3_layout",
			"map3_01_pack", 
			"sw_map3_layout_root", 
			"sw_map3_map3",
			3,
			6,
			LanbeTix.Gfx.PostRenderManager.emGuiLayer.BACKGROUND
		)
		{
		}

		protected override void Awake()
		{
			m_anim = new clQGuiMap03Anim();
			m_barrier_list = new List<clQGuiBarrier>();
			m_barrier_list.Add( new clQGuiBarrier( "map3_sw_map3_icon1_layout", "map3_sw_map3_icon1_anim" ) );
			m_barrier_list.Add( new clQGuiBarrier( "map3_sw_map3_icon2_layout", "map3_sw_map3_icon2_anim" ) );
			m_barrier_list.Add( new clQGuiBarrier( "map3_sw_map3_icon3_layout", "map3_sw_map3_icon3_anim" ) );
			AddChild( "map_lo", m_anim );
			AddChild( "icon1", m_barrier_list[0] );
			AddChild( "icon2", m_barrier_list[1] );
			AddChild( "icon3", m_barrier_list[2] );
		}

		/// <summary>
		/// no must be 0 to 2, the positions of icon1 to icon3 in m_barrier_list; any other value
		/// makes the List indexer throw, and SetPartsEnd has the same range.
		/// </summary>
		public override void PartsAction( int no )
		{
			m_barrier_list[no].Go( 1 );
		}

		public override void SetPartsEnd( int no )
		{
			m_barrier_list[no].SetClear();
		}
	}

	public class clQGuiMap03Anim : clQGuiBase
	{
		public clQGuiMap03Anim()
		: base( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT )
		{
		}

		protected override void Awake()
		{
			var fi = new AssetBundleFileInfo();
			fi.bundle = "Layout_map3";
			fi.layout = "map3_sw_map3_lo_layout";
			fi.anim_list.Add( "map3_sw_map3_lo_anim" );
			fi.pack_list.Add( "map3_02_pack" );
			bundle_file_info_list.Add( fi );
		}
	}

	public class clQGuiBarrier : clQGuiBase
	{
		private bool m_bIsClear;

		public clQGuiBarrier( string layoutName, string animName )
		: base( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT )
		{
			var fi = new AssetBundleFileInfo();
			fi.bundle = "Layout_map3";
			fi.layout = layoutName;
			fi.anim_list.Add( animName );
			fi.pack_list.Add( "map3_02_pack" );
			bundle_file_info_list.Add( fi );
		}

		protected override void DoUpdate()
		{
			switch( m_phase )
			{
				case emPhase.ANIM_IN:
					if( layout.Root.CheckAnimation() == false )
					{
						// A barrier already cleared, by SetClear or by a finished go, loops
						// "lo_01" instead of "lo_", so it reopens in the look that a go with
						// target 1 leaves.
						if( m_bIsClear == true )
						{
							layout.Root.StartAllAnimLoop( "lo_01" );
							m_phase = emPhase.ON_01;
						}
						else
						{
							layout.Root.StartAllAnimLoop( "lo_" );
							m_phase = emPhase.ON_00;
						}
					}
					break;

				case emPhase.ANIM_GO:
					if( layout.Root.CheckAnimation() == false )
					{
						// With m_go_target 1 the loop name is "lo_01" and the phase becomes
						// ON_00_START plus 1; the flag is set so a later in-animation picks the
						// cleared loop.
						layout.Root.StartAllAnimLoop( "lo_" + m_go_target.ToString( "D02" ) );
						m_bIsClear = true;
						m_phase = (emPhase)((int)emPhase.ON_00_START + m_go_target);
					}
					break;

				case emPhase.ANIM_EN:
					if( layout.Root.CheckAnimation() == false )
					{
						Off();
					}
					break;

				case emPhase.OFF_00:
					layout.Root.enabled = false;
					break;
			}
		}

		public void SetClear()
		{
			m_bIsClear = true;
		}
	}
}
