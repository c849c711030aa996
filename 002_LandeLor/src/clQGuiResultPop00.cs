using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// The first result pop-up: the EXP gained and the player's level. Once in, the EXP gauge
	/// runs through the result's EXP steps one level at a time (GAUGE_FRAME frames a step),
	/// showing "level up" and the new level at each level crossed and the MP, deck cost and
	/// follow limit gained; then it waits on the OK button (ON_01). OK during the run skips to
	/// the end.
	/// </summary>
	public class clQGuiResultPop00 : clQGuiBase
	{
		const int GAUGE_FRAME = 30;
		const string PART = "root_res_00_";

		struct ExpStep
		{
			public int lv;
			public int before;
			public int result;
			public int need;
		}

		clQGuiButton m_ok;
		ImageView m_gauge;
		float m_gaugeWidth;

		long m_exp;
		ExpStep[] m_steps = new ExpStep[0];
		long m_mpUp;
		long m_deckUp;
		long m_followUp;

		int m_step;
		int m_frame;
		int m_lv;
		bool m_levelUp;
		bool m_pushOK;

		public clQGuiResultPop00( PostRenderManager.emGuiLayer layer ) : base( layer ) { }

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_result";
			info.layout = "result_root_res_00_layout";
			info.anim_list.Add( "result_root_res_00_anim" );
			info.pack_list.Add( "result_pack" );
			AddBundleFileInfo( info );

			m_ok = new clQGuiButton( PostRenderManager.emGuiLayer.DEFAULT );
			AssetBundleFileInfo btn = new AssetBundleFileInfo();
			btn.bundle = "Layout_result";
			btn.layout = "result_sw_btn_anim_layout";
			btn.anim_list.Add( "result_sw_btn_anim_anim" );
			btn.pack_list.Add( "result_pack" );
			m_ok.AddBundleFileInfo( btn );
			m_ok.ButtonSE = clQGuiButton.BUTTON_SE.eEnter;
			AddChild( "btn", m_ok );
		}

		protected override void Initialize()
		{
			m_gauge = layout.Root.FindViewById( "exp_gauge" ) as ImageView;
			m_gaugeWidth = m_gauge.Width;
			ShowStep( 0, 0f );
		}

		/// <summary>
		/// Takes the EXP, its steps and the gains from an answered result request.
		/// </summary>
		public void SetResult( QuestResultRequest request )
		{
			m_exp = request.Exp();
			m_steps = new ExpStep[request.NumExpInfo()];
			for( int i=0; i<m_steps.Length; i++ )
			{
				m_steps[i].lv = (int)request.ExpInfo( i ).BeforeLv;
				m_steps[i].before = (int)request.ExpInfo( i ).Before;
				m_steps[i].result = (int)request.ExpInfo( i ).Result;
				m_steps[i].need = (int)request.ExpInfo( i ).Need;
			}
			m_mpUp = request.MPUp();
			m_deckUp = request.DeckUp();
			m_followUp = request.FollowUp();
			if( IsReady() )
			{
				ShowStep( 0, 0f );
			}
		}

		public override void In()
		{
			if( m_phase != emPhase.OFF_00 )
			{
				return;
			}
			m_pushOK = false;
			base.In();
		}

		protected override void DoUpdate()
		{
			switch( m_phase )
			{
				case emPhase.ANIM_IN:
					if( !layout.Root.CheckAnimation() )
					{
						layout.Root.StartAllAnimLoop( HEAD_LOOP );
						EnableTouchCheck( true, true );
						m_step = 0;
						m_frame = 0;
						ShowStep( 0, 0f );
						m_phase = emPhase.ON_00;
					}
					break;
				case emPhase.ON_00:
					if( m_ok.GetOffEdge() )
					{
						// Skip to the last step's end.
						m_step = System.Math.Max( m_steps.Length - 1, 0 );
						m_frame = GAUGE_FRAME;
					}
					if( m_step < m_steps.Length )
					{
						m_frame++;
						ShowStep( m_step, System.Math.Min( (float)m_frame / GAUGE_FRAME, 1f ) );
						if( m_frame >= GAUGE_FRAME )
						{
							if( m_step == m_steps.Length - 1 )
							{
								m_phase = emPhase.ON_01;
								break;
							}
							m_step++;
							m_frame = 0;
						}
					}
					else
					{
						m_phase = emPhase.ON_01;
					}
					break;
				case emPhase.ON_01:
					if( m_ok.GetOffEdge() )
					{
						m_pushOK = true;
					}
					break;
				default:
					base.DoUpdate();
					break;
			}
		}

		/// <summary>
		/// True once OK is pressed after the gauge has run; stays true until the next In.
		/// </summary>
		public bool IsPushOK()
		{
			return m_pushOK;
		}

		// Shows step no at the rate (0 to 1) of its run: the gauge between its before and result
		// EXP, and the level reached so far.
		void ShowStep( int no, float rate )
		{
			SetText( PART + "exp_num", m_exp.ToString() );
			m_lv = (int)BelratorGlobal.Instance.PlayerInfo.Level;
			m_levelUp = false;
			float gauge = 0f;
			if( no < m_steps.Length )
			{
				ExpStep step = m_steps[no];
				m_lv = step.lv;
				for( int i=0; i<no; i++ )
				{
					m_levelUp |= ( m_steps[i].need > 0 && m_steps[i].result >= m_steps[i].need );
				}
				float exp = step.before + ( step.result - step.before ) * rate;
				if( step.need > 0 )
				{
					gauge = exp / step.need;
					if( rate >= 1f && step.result >= step.need )
					{
						m_lv = step.lv + 1;
						m_levelUp = true;
						gauge = 0f;
					}
				}
			}
			m_gauge.Width = m_gaugeWidth * System.Math.Min( System.Math.Max( gauge, 0f ), 1f );
			SetText( PART + "lv_num", m_lv.ToString() );
			SetView( "levelup", m_levelUp );
			SetUp( "mp", m_mpUp );
			SetUp( "deck", m_deckUp );
			SetUp( "follow", m_followUp );
		}

		// A gain shows, as "+N", once a level is crossed.
		void SetUp( string name, long up )
		{
			bool show = m_levelUp && up > 0;
			SetView( name + "_up", show );
			if( show )
			{
				SetText( PART + name + "_num", "+" + up.ToString() );
			}
		}

		void SetView( string id, bool enable )
		{
			ViewBase view = layout.Root.FindViewById( id );
			if( view != null )
			{
				view.enabled = enable;
			}
		}
	}
}
