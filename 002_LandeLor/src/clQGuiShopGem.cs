/*
 * Builds the gem shop popup: a root layout plus a board child whose vertical scroll view "buyjem"
 * holds the gem buttons. AddGemButton keeps each button in m_panels in the order it was added, and
 * that list index is what the delegate receives. DoUpdate runs a phase machine: it waits for the
 * in-animation, then polls touch and checks each button for a release edge. After a press it waits
 * for that button's animation, reports the button and goes back to polling. In pushes an exclusive
 * touch priority and Off pops it, so the two are expected in pairs.
 */
using System.Collections.Generic;
using LanbeTix.Gfx;	//クラス表示用

namespace LandeLor
{
	//-------------------------------------------------------------
	//クラス定義：ジェムショップのレイアウト
	//-------------------------------------------------------------
	public class clQGuiShopGem : clQGuiBase
	{
		public clQGuiShopGem( PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.POPUP4 ) : base(layer)
		{
		}
		
		//=========================================================
		protected override void Awake()
		{
			// m_panels and the board exist only from Awake on, so AddGemButton, the RemovePanel
			// methods and PanelNum all depend on Awake having run.
			m_board = new clQGuiShopGemBoard();
			AssetBundleFileInfo info;
			info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_shop";
			info.layout = "shop_root_sh01_layout";
			info.anim_list.Add("shop_root_sh01_anim");
			info.pack_list.Add("shop_pack");
			bundle_file_info_list.Add( info );
			info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_common";
			info.pack_list.Add("common_00_pack");
			bundle_file_info_list.Add( info );
			m_panels = new List<clQGuiShopButtonGem>();
			AddChild( "shjem", m_board );
		}

		//=========================================================
		public override void In()
		{
			// Claims exclusive touch priority for this popup's layer before the base In runs.
			LandeLor.Game.GameManager.Instance.QguiManager.PushTouchPriority( m_layer, clQGuiManager.emGuiTouchPriority.EXCLUSIVE );
			base.In();
		}

		//=========================================================
		public override void Off()
		{
			// The pop comes after base.Off and undoes the push made in In.
			base.Off();
			LandeLor.Game.GameManager.Instance.QguiManager.PopTouchPriority();
		}
		
		//=========================================================
		protected override void DoUpdate()
		{
			switch( m_phase )
			{
			case emPhase.ANIM_IN:
				// When the in-animation stops, touch is enabled, the "lo_" loop animations start
				// and the popup moves to polling.
				if( !layout.Root.CheckAnimation() )
				{
					EnableTouchCheck( true, true );
					layout.Root.StartAllAnimLoop( "lo_" );
					m_phase = emPhase.ON_00;
				}
				break;
			case emPhase.ON_00:
                // Touch 0 is passed into the layout tree only when it exists; each button then
                // reports its own release edge.
                LanbeTix.TouchInfo info = LanbeTix.InputManager.Instance.GetTouchInfo(0);
                if( info != null )
                    layout.Root.TouchUpdate(info);
				for( int i = 0; i < m_panels.Count; i++ )
				{
					// A button with a release edge becomes m_TouchButton, touch checking is
					// switched off and the phase becomes ANIM_TOUCH. The delegate gets the list
					// index. A false return stops the scan; a true return keeps scanning, so a
					// later button with an edge in the same frame replaces m_TouchButton.
					if( m_panels[i].GetOffEdge() )
					{
						m_TouchButton = m_panels[i];
						EnableTouchCheck( false, true );
						m_phase = emPhase.ANIM_TOUCH;
						if( m_delegate != null )
						{
							if( !m_delegate.OffEdgeFunc(new System.Object[] { i }) )
								break;
						}
					}
				}
				break;
			case emPhase.ANIM_TOUCH:
				// Once the pressed button is waiting again, touch is restored. AnimeEndFunc then
				// gets that button's current index, or -1 if it has since left m_panels.
				if( m_TouchButton.IsWaiting() )
				{
					EnableTouchCheck( true, true );
					m_phase = emPhase.ON_00;
					if( m_delegate != null )
					{
						int idx = m_panels.FindIndex(obj => obj == m_TouchButton);
						m_delegate.AnimeEndFunc( new System.Object[] { idx } );
					}
				}
				break;
			case emPhase.ANIM_EN:
				// When the out-animation stops, the popup switches itself off, which also pops the
				// touch priority.
				if( !layout.Root.CheckAnimation() )
				{
					Off();
				}
				break;
			}
		}
		/// <summary>
		/// The button goes into the board's scroll view and onto the end of m_panels, so its index
		/// equals PanelNum before the call.
		/// </summary>
		public void AddGemButton( clQGuiShopButtonGem button )
		{
			m_board.AddInScrollViewY( "buyjem", button );
			m_panels.Add( button );
		}
		public void RemovePanel()
		{
			// On an empty list this does nothing; otherwise the most recently added panel is
			// removed.
			if( m_panels.Count == 0 )
				return;
			RemovePanel( m_panels[ m_panels.Count - 1 ] );
		}

		//=========================================================
		public void RemovePanel( int index )
		{
			// Indices at or past the count are ignored.
			if( index >= m_panels.Count )
				return;
			RemovePanel( m_panels[ index ] );
		}

		//=========================================================
		public void RemovePanel( clQGuiShopButtonGem view )
		{
			// Takes the view out of both the scroll view and the list; unlike ClearPanel, it does
			// not call Off or Delete on it.
			m_board.RemoveFromScrollView( "buyjem", view, true );
			m_panels.Remove( view );
		}

		//=========================================================
		public void ClearPanel()
		{
			// Each button is removed from the scroll view, switched off and deleted, and only then
			// is the list emptied; clearing m_panels inside the foreach would end the enumeration
			// with an exception.
			foreach( clQGuiShopButtonGem view in m_panels )
			{
				m_board.RemoveFromScrollView( "buyjem", view, true );
				view.Off();
				view.Delete();
			}
			m_panels.Clear();
		}

		//=========================================================
		public void SetDelegate( LandeLor.InputDelegate clDelegate )
		{
			m_delegate = clDelegate;
		}

		//=========================================================
		public void SetGemButtonText( int index, string name, string price, bool isSale )
		{
			// An index at or past PanelNum returns without any change.
			if( index >= PanelNum )
				return;

			m_panels[ index ].SetNameText( name );
			m_panels[ index ].SetPriceText( price );
		}

		//=========================================================
		public int PanelNum { get{ return m_panels.Count; } }


		//-------------------------------------------------------------
		//パーツ
		//-------------------------------------------------------------
		private clQGuiShopGemBoard m_board = null;

		private List<clQGuiShopButtonGem> m_panels = null;
		private LandeLor.InputDelegate m_delegate = null;
		private clQGuiButton m_TouchButton = null;
	}


	//-------------------------------------------------------------
	//クラス定義：ジェムショップボード
	//-------------------------------------------------------------
	class clQGuiShopGemBoard : clQGuiBase
	{
		/// <summary>
		/// The board's Awake lists the shop board layout, an event bundle entry with no layout or
		/// pack named, and the common pack. It is the parent whose "buyjem" scroll view holds the
		/// gem buttons.
		/// </summary>
		public clQGuiShopGemBoard() : base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT)
		{
		}
		protected override void Awake()
		{
			//レイアウトの割り当て
			m_buttons = new List<clQGuiShopButtonGem>();
			AssetBundleFileInfo info;
			info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_shop";
			info.layout = "shop_sw_shgem_layout";
			info.pack_list.Add("shop_pack");
			bundle_file_info_list.Add( info );
			info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_event";
			bundle_file_info_list.Add( info );
			info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_common";
			info.pack_list.Add("common_00_pack");
			bundle_file_info_list.Add( info );
		}

		//-------------------------------------------------------------
		//パーツ
		//-------------------------------------------------------------
		private List<clQGuiShopButtonGem> m_buttons = null;

	}
}
