/*
 * Builds the fourth map screen: clQGuiMap04 hands map id 4 and seven area buttons to
 * clQGuiMapBaseEx and attaches a background loop layer plus two icons, a tornado and a dark
 * castle. Each icon reads its own cleared flag from clSaveData during Initialize, and PartsAction
 * or SetPartsEnd later play its go animation or just set that flag. A cleared tornado is skipped
 * by its In override, while a cleared castle still shows, using the "lo_01" loop.
 */
using LandeLor.Game;

namespace LandeLor
{
	public class clQGuiMap04 : clQGuiMapBaseEx
	{
		private clQGuiMap04Tornado  m_tornado;
		private clQGuiMap04DarkCastle m_castle;
		private clQGuiMap04Effect   m_anim;

		public clQGuiMap04()
		: base(
			"Layout_map4",
			"map4_sw_map4_layout",
			"map4_01_pack", 
			"sw_map4_layout_root", 
			"sw_map4_map2",
			4,
			7,
			LanbeTix.Gfx.PostRenderManager.emGuiLayer.BACKGROUND
		)
		{
		}

		protected override void Awake()
		{
			m_tornado = new clQGuiMap04Tornado();
			m_castle  = new clQGuiMap04DarkCastle();
			m_anim = new clQGuiMap04Effect();

			AddChild( "map_lo", m_anim );
			AddChild( "icon1", m_tornado );
			AddChild( "icon2", m_castle );
		}

		/// <summary>
		/// Index 0 drives the tornado and 1 the castle; any other value does nothing, here and in
		/// SetPartsEnd.
		/// </summary>
		public override void PartsAction( int no )
		{
			switch( no )
			{
				case 0:
					m_tornado.Go( 1 );
					break;

				case 1:
					m_castle.Go( 1 );
					break;
			}
		}

		public override void SetPartsEnd( int no )
		{
			switch( no )
			{
				case 0:
					m_tornado.SetClear();
					break;

				case 1:
					m_castle.SetClear();
					break;
			}
		}
	}

	public class clQGuiMap04Tornado : clQGuiBase
	{
		protected bool m_bIsClear;

		public clQGuiMap04Tornado()
		: base( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT )
		{
		}

		protected override void Awake()
		{
			var fi = new AssetBundleFileInfo();
			fi.bundle = "Layout_map4";
			fi.layout = "map4_sw_map4_icon1_layout";
			fi.anim_list.Add( "map4_sw_map4_icon1_anim" );
			fi.pack_list.Add( "map4_02_pack" );
			bundle_file_info_list.Add( fi );
		}

		protected override void Initialize()
		{
			SetOutScreenUpdate( true );
			SetIsOverSizeDraw( true );
			// Reads save entry 7 for this icon; the castle reads 8, so each keeps its own cleared
			// state.
			m_bIsClear = LanbeTix.Singleton<clSaveData>.Instance.IsMapAnimEnd( 7 );
		}

		protected override void DoUpdate()
		{
			switch( m_phase )
			{
				case emPhase.ANIM_IN:
					if( layout.Root.CheckAnimation() == false )
					{
						layout.Root.StartAllAnimLoop( "lo_" );
						m_phase = emPhase.ON_00;
					}
					break;

				// Unlike the castle, a finished go starts no new loop: the tornado is marked
				// cleared and moves to ANIM_EN, which calls Off once CheckAnimation reports false.
				case emPhase.ANIM_GO:
					if( layout.Root.CheckAnimation() == false )
					{
						m_bIsClear = true;
						m_phase = emPhase.ANIM_EN;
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

		/// <summary>
		/// Skips the in-animation: an uncleared tornado is enabled and put straight into its "lo_"
		/// loop in ON_00, and a cleared one is left untouched, so it does not appear.
		/// </summary>
		public override void In()
		{
			if( m_bIsClear == false )
			{
				layout.Root.enabled = true;
				layout.Root.StartAllAnimLoop( "lo_" );
				layout.Root.SetActiveGameObject( true );
				LayoutDraw = true;
				m_phase = emPhase.ON_00;
			}
		}

		/// <summary>
		/// Runs the base In, which the override above bypasses, regardless of the cleared flag.
		/// </summary>
		public void Action()
		{
			base.In();
		}

		public void SetClear()
		{
			m_bIsClear = true;
		}
	}

	public class clQGuiMap04DarkCastle : clQGuiBase
	{
		protected bool m_bIsClear;

		public clQGuiMap04DarkCastle()
		: base( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT )
		{
		}

		protected override void Awake()
		{
			var fi = new AssetBundleFileInfo();
			fi.bundle = "Layout_map4";
			fi.layout = "map4_sw_map4_icon2_layout";
			fi.anim_list.Add( "map4_sw_map4_icon2_anim" );
			fi.pack_list.Add( "map4_02_pack" );
			bundle_file_info_list.Add( fi );
		}

		protected override void Initialize()
		{
			SetOutScreenUpdate( true );
			SetIsOverSizeDraw( true );
			m_bIsClear = LanbeTix.Singleton<clSaveData>.Instance.IsMapAnimEnd( 8 );
		}

		protected override void DoUpdate()
		{
			switch( m_phase )
			{
				case emPhase.ANIM_IN:
					if( layout.Root.CheckAnimation() == false )
					{
						// Either branch ends in ON_00; once cleared, the castle only swaps its
						// loop to "lo_01" instead of being hidden.
						if( m_bIsClear == true )
						{
							layout.Root.StartAllAnimLoop( "lo_01" );
						}
						else
						{
							layout.Root.StartAllAnimLoop( "lo_" );
						}
						m_phase = emPhase.ON_00;
					}
					break;

				case emPhase.ANIM_GO:
					if( layout.Root.CheckAnimation() == false )
					{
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

		public void Action()
		{
			base.In();
		}

		public void SetClear()
		{
			m_bIsClear = true;
		}
	}

	public class clQGuiMap04Effect : clQGuiBase
	{
		public clQGuiMap04Effect()
		: base( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT )
		{
		}

		protected override void Awake()
		{
			var fi = new AssetBundleFileInfo();
			fi.bundle = "Layout_map4";
			fi.layout = "map4_sw_map4_lo_layout";
			fi.anim_list.Add( "map4_sw_map4_lo_anim" );
			fi.pack_list.Add( "map4_02_pack" );
			bundle_file_info_list.Add( fi );
		}
	}
}
