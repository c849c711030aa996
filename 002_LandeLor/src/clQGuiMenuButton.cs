/*
 * A menu button with an off face, two clQGuiMenuBtnOn faces, a number badge and a sale badge.
 * DoUpdate runs a touch state machine. A touch in ON_00 plays the GO animation toward target 1. A
 * release or forced trigger in ON_01 plays it toward target 2. ANIM_GO waits for the animation to
 * end, then loops "lo_NN" and enters ON_00 plus the target. The texture, number and mark setters
 * update the off view, btn_on and light. The sale setter updates btn_on and this button's own sale
 * badge.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	public class clQGuiMenuButton : clQGuiButton
	{
		private clQGuiMenuBtnOn btn_on;
		private clQGuiMenuBtnOn light;
		private clQGuiMenuNumber of_num;
		private clQGuiMenuSale of_sale;
		private AbsoluteLayout btn_of;
		private bool now_on_sale;

		public clQGuiMenuButton() : base(PostRenderManager.emGuiLayer.DEFAULT) { }

		protected override void Awake()
		{
			AssetBundleFileInfo afinfo = new AssetBundleFileInfo();
			afinfo.bundle	= "Layout_main";
			afinfo.layout	= "main_sw_menu_btn_layout";
			afinfo.anim_list.Add("main_sw_menu_btn_anim");
			afinfo.pack_list.Add("main_pack");
			AddBundleFileInfo( afinfo );
			
			of_num = new clQGuiMenuNumber();
			AddChild( "num", of_num );
			of_sale = new clQGuiMenuSale();
			now_on_sale = false;
			AddChild( "sale", of_sale );
			btn_on = new clQGuiMenuBtnOn();
			AddChild( "btn_on", btn_on );
			light = new clQGuiMenuBtnOn();
			AddChild( "light", light );
		}

		protected override void Initialize()
		{
			btn_of = (AbsoluteLayout)layout.Root.FindViewByExId("sw_menu_btn_btn_of");
			btn_of.FindViewByExId("menu_btn_of_info").enabled = false;
		}

		/** アニメーション中*/
		public override bool IsAnim()
		{
			// GOアニメ中
			if ( (int)m_phase > 30 && (int)m_phase < 56 )
			{
				return true;
			}

			// Phases whose numeric value is from 31 to 55 already returned true above. Of the
			// rest, only ON_01, ON_02 and ON_03 count as animating.
			bool ret = false;
			switch ( m_phase )
			{
			case emPhase.ON_01:
			case emPhase.ON_02:
			case emPhase.ON_03:
				{
					ret = true;
				}
				break;
			}
			return ret;
		}
		
		/** GO命令 */
		public override bool Go( int target )
		{
			// 行き先記憶
			m_go_target = target;
			
			// レイアウト開始
			layout.Root.enabled = true;
			
			// GOアニメ開始
			int go = (int)m_phase-(int)emPhase.ON_00;
			// The clip name joins the current step, which is the phase minus ON_00, with the
			// target. From ON_00 with target 1 it is "go_00_01"; from ON_01 with target 2 it is
			// "go_01_02".
			string play_name = "go_" + go.ToString("D02") + "_" + m_go_target.ToString("D02");
			layout.Root.StartAllAnimGoStop( play_name );

			// レイアウトの描画を開始する
			LayoutDraw = true;

			m_phase = emPhase.ANIM_GO;
			return true;
		}

		protected override void DoUpdate()
		{
			UpdateTouchStat();
			
			switch ( m_phase )
			{
			case emPhase.ANIM_IN:
				{
					if ( !layout.Root.CheckAnimation() ) {
						layout.Root.StartAllAnimLoop( "lo_" );
						EnableTouchCheck( true, true );
						m_phase = emPhase.ON_00;
					}
				}
				break;

			case emPhase.ON_00:
				{
					// m_bTrigger is not cleared here, so a forced trigger also carries the button
					// through ON_01 and into Go(2).
					if ( GetOnEdge() || m_bTrigger ) {
						Go(1);
					}
				}
				break;

			case emPhase.ON_01:	// タッチ中
				{
					if ( IsNone() || GetOffEdge() || m_bTrigger ) {
						if( m_bTrigger ) {
							// A forced trigger sets the stat to eOffEdge, as a real release would,
							// then clears the trigger and lifts the input manager's touch cut-off.
							m_stat = BUTTON_STAT.eOffEdge;
							m_bTrigger = false;
							InputManager.Instance.TouchCutOff = false;
						}
						Go(2);
					}

					// This release check runs after the branch above, in the same update.
					if ( IsRelease() ) {
						m_phase = emPhase.ON_04;
					}
				}
				break;
				
			case emPhase.ON_02:
				{
					// ON_02 lasts one update and then returns to ON_00. clQGuiMainMenu also enters
					// it through Activate.
					m_phase = emPhase.ON_00;
				}
				break;
				
			case emPhase.ON_04:
				{
					// From ON_04, a renewed hold goes back to ON_01, and no touch restarts the
					// idle "lo_" loop in ON_00.
					if ( IsHold() ) {
						m_phase = emPhase.ON_01;
					}
					if ( IsNone() ) {
						layout.Root.StartAllAnimLoop( "lo_" );
						m_phase = emPhase.ON_00;
					}
				}
				break;
				
			case emPhase.ANIM_GO:
				{
					if ( !layout.Root.CheckAnimation() ) {
						// For example, target 1 loops "lo_01" and sets the phase to ON_00 plus 1.
						layout.Root.StartAllAnimLoop( "lo_"+m_go_target.ToString("D02") );
						m_phase = emPhase.ON_00 + m_go_target;
					}
				}
				break;
				
			case emPhase.ANIM_EN:
				{
					if ( !layout.Root.CheckAnimation() ) {
						// The out-animation ends by disabling touch and calling Off.
						EnableTouchCheck( false, true );
						Off();
					}
				}
				break;

			case emPhase.OFF_00:
				{
					layout.Root.enabled = false;
				}
				break;
			}
		}

		public void ChangeTexture( string key )
		{
			ViewBase vb_of = btn_of.FindViewByExId("menu_btn_of_btn");
			// The off face uses the key plus "_of", for example "main_icon_00_of". If the view is
			// not an ImageView, the off face is left unchanged.
			string new_of = key + "_of";
			
			if( vb_of is ImageView ) {
				ImageView iv_of = (ImageView)vb_of;
				iv_of.SetTexture( uvMan.GetTexUVList("main_pack"), uvMan.GetUVData(new_of) );
			}
			
			btn_on.ChangeTexture(key);
			light.ChangeTexture(key);
		}

		public void Activate()
		{
			layout.Root.StartAllAnimLoop( "lo_02" );
			m_phase = emPhase.ON_02;
		}

		public void Reset()
		{
			layout.Root.StartAllAnimLoop( "lo_" );
			m_phase = emPhase.ON_00;
		}
		
		public void SetNumber( int num )
		{
			of_num.SetNumber(num);
			btn_on.SetNumber(num);
			light.SetNumber(num);
		}
		
		public void SetExMark(bool flag)
		{
			btn_of.FindViewByExId("menu_btn_of_info").enabled = flag;
			btn_on.SetExMark(flag);
			light.SetExMark(flag);
		}
		
		public void SetSaleEnabled(bool on)
		{
			// btn_on is updated before the change check and keeps its own check. The light face is
			// not given the sale state.
			btn_on.SetSaleEnabled(on);

			if( on == now_on_sale )
			{
				return;
			}

			now_on_sale = on;
			of_sale.nouse = !on;

			if(on)
			{
				of_sale.In();
			}
			else
			{
				of_sale.Off();
			}
		}

		public bool IsSaleEnabled()
		{
			return now_on_sale;
		}
		
		/** ボタンの表示有無をセットする */
		public void SetButtonShow( bool is_show )
		{
			// These locals are layout views, and they hide the fields of the same names, so the
			// child objects are not changed here.
			AbsoluteLayout btn_on	= (AbsoluteLayout)layout.Root.FindViewByExId( "sw_menu_btn_btn_on" );
			AbsoluteLayout btn_of	= (AbsoluteLayout)layout.Root.FindViewByExId( "sw_menu_btn_btn_of" );
			AbsoluteLayout light	= (AbsoluteLayout)layout.Root.FindViewByExId( "sw_menu_btn_light" );

			btn_on.enabled	= is_show;
			btn_of.enabled	= is_show;
			light.enabled	= is_show;
		}
	}
}
