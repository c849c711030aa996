using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// A row of battle choice buttons (answers, genre panels): the buttons sit at the anchors
	/// "btn_00".. of the layout "battle_sw_&lt;part&gt;_mng_layout", each a button of the layout
	/// "battle_sw_&lt;part&gt;_anim_layout". Once in, the first button released is the choice: the
	/// row locks (ON_01) until ClearSelect or the next In. A slot left unused stays hidden.
	/// Marks "ok_0N" and "ng_0N" of the row's layout show the right answer and a wrong choice.
	/// </summary>
	public abstract class clQGuiBtlSelBtnMngBase : clQGuiBase
	{
		protected clQGuiButton[] m_btn;
		int m_select = -1;

		protected clQGuiBtlSelBtnMngBase() : base( PostRenderManager.emGuiLayer.DEFAULT ) { }

		protected abstract int ButtonNum { get; }

		protected abstract string PartName { get; }

		protected string PackName
		{
			get { return TextReplace.Instance.AddRegionName("battle_pack"); }
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_battle";
			info.layout = "battle_sw_" + PartName + "_mng_layout";
			info.anim_list.Add( "battle_sw_" + PartName + "_mng_anim" );
			info.pack_list.Add( PackName );
			AddBundleFileInfo( info );

			m_btn = new clQGuiButton[ButtonNum];
			for( int i=0; i<m_btn.Length; i++ )
			{
				m_btn[i] = new clQGuiButton( PostRenderManager.emGuiLayer.DEFAULT );
				AssetBundleFileInfo btn_info = new AssetBundleFileInfo();
				btn_info.bundle = "Layout_battle";
				btn_info.layout = "battle_sw_" + PartName + "_anim_layout";
				btn_info.anim_list.Add( "battle_sw_" + PartName + "_anim_anim" );
				btn_info.pack_list.Add( PackName );
				m_btn[i].AddBundleFileInfo( btn_info );
				m_btn[i].ButtonSE = clQGuiButton.BUTTON_SE.eEnter;
				AddChild( "btn_" + i.ToString( "D02" ), m_btn[i] );
			}
		}

		protected override void Initialize()
		{
			HideMarks();
		}

		protected override void DoUpdate()
		{
			switch( m_phase )
			{
				case emPhase.ON_00:
					for( int i=0; i<m_btn.Length; i++ )
					{
						if( !m_btn[i].nouse && m_btn[i].GetOffEdge() )
						{
							m_select = i;
							SetEnable( false );
							m_phase = emPhase.ON_01;
							break;
						}
					}
					break;
				case emPhase.ON_01:
					break;
				default:
					base.DoUpdate();
					break;
			}
		}

		/// <summary>
		/// Comes in with no choice made and the buttons open.
		/// </summary>
		public override void In()
		{
			if( m_phase != emPhase.OFF_00 )
			{
				return;
			}
			m_select = -1;
			SetEnable( true );
			HideMarks();
			base.In();
		}

		/// <summary>The button chosen, from 0; -1 while none is.</summary>
		public int GetSelect()
		{
			return m_select;
		}

		public bool IsSelect()
		{
			return m_select >= 0;
		}

		/// <summary>
		/// Drops the choice and opens the buttons again.
		/// </summary>
		public void ClearSelect()
		{
			m_select = -1;
			SetEnable( true );
			if( m_phase == emPhase.ON_01 )
			{
				m_phase = emPhase.ON_00;
			}
			if( IsReady() )
			{
				HideMarks();
			}
		}

		/// <summary>
		/// Opens or closes every button to touches (closed when the time is up).
		/// </summary>
		public void SetEnable( bool enable )
		{
			for( int i=0; i<m_btn.Length; i++ )
			{
				m_btn[i].Enable = enable;
			}
		}

		/// <summary>
		/// Marks the right button, and the chosen one as wrong when it is not the right one.
		/// </summary>
		public void ShowCorrect( int correctNo )
		{
			if( !IsReady() )
			{
				return;
			}
			HideMarks();
			SetMark( "ok", correctNo, true );
			if( m_select >= 0 && m_select != correctNo )
			{
				SetMark( "ng", m_select, true );
			}
		}

		/// <summary>
		/// Hides the slot's button (a slot with nothing to show) or brings it back from the next In.
		/// </summary>
		protected void SetSlotUse( int no, bool use )
		{
			m_btn[no].nouse = !use;
			if( !use && m_btn[no].IsReady() )
			{
				m_btn[no].Off();
			}
		}

		protected void SetMark( string name, int no, bool enable )
		{
			if( no < 0 || no >= m_btn.Length )
			{
				return;
			}
			ViewBase view = layout.Root.FindViewById( name + "_" + no.ToString( "D02" ) );
			if( view != null )
			{
				view.enabled = enable;
			}
		}

		void HideMarks()
		{
			for( int i=0; i<m_btn.Length; i++ )
			{
				SetMark( "ok", i, false );
				SetMark( "ng", i, false );
			}
		}
	}
}
