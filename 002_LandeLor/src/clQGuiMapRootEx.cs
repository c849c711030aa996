/*
 * Top-level map screen. Awake creates the banner panel, the gift and challenge buttons, the event
 * and arena buttons and four arrow buttons, gives each arrow its own layout, and attaches all of
 * them as named children. It also keeps eight of the buttons in a fixed-order list whose indices
 * are the button numbers that callers read through GetPushingButtonNo and GetTriggerButtonNo after
 * DoUpdate. The remaining methods forward caller settings to the matching child and manage the
 * scrollable map inside the map_mask_touch view.
 */
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;
using System.Collections.Generic;

namespace LandeLor
{
	public class clQGuiMapRootEx : clQGuiBase
	{
		clQGuiMapEventInfoBase m_event_info_base;
		clQGuiMapGiftBoxBtn m_gift_box_btn;
		clQGuiMapGiftBoxBtn m_challenge_btn;
		clQGuiMapEventBtn m_event_btn;
		clQGuiMapArenaBtn m_arena_btn;
		clQGuiMapArrowEx m_arrow_upper_btn;
		clQGuiMapArrowEx m_arrow_lower_btn;
		clQGuiMapArrowEx m_arrow_left_btn;
		clQGuiMapArrowEx m_arrow_right_btn;
		clQGuiMapBase m_map;
		/// <summary>
		/// Index into m_btn_list of the button released in the last ON_00 update, or -1 when none
		/// was released.
		/// </summary>
		int m_push_btn_no;
		/// <summary>
		/// Set only on the update where a press follows an update with none; cleared at the start
		/// of every DoUpdate.
		/// </summary>
		int m_trig_btn_no;
		List<clQGuiButton> m_btn_list;
		
		public clQGuiMapRootEx(LanbeTix.Gfx.PostRenderManager.emGuiLayer layer = LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT)
			:base( layer )
		{
		}

		protected override void Awake()
		{
			m_event_info_base = new clQGuiMapEventInfoBase();
			m_gift_box_btn = new clQGuiMapGiftBoxBtn(clQGuiMapGiftBoxBtn.BTN_TYPE.GIFT);
			m_challenge_btn = new clQGuiMapGiftBoxBtn(clQGuiMapGiftBoxBtn.BTN_TYPE.CHALLENGE);
			m_event_btn = new clQGuiMapEventBtn();
			m_arena_btn = new clQGuiMapArenaBtn();
			m_arrow_upper_btn = new clQGuiMapArrowEx();
			m_arrow_lower_btn = new clQGuiMapArrowEx();
			m_arrow_left_btn = new clQGuiMapArrowEx();
			m_arrow_right_btn = new clQGuiMapArrowEx();

			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_map";
			info.layout = "map_root_map_layout";
			info.pack_list.Add( "map_com_pack" );
			AddBundleFileInfo( info );

			info = new AssetBundleFileInfo();
			info.bundle = "Layout_map";
			info.layout = "map_yaji_00_layout";
			info.anim_list.Add( "map_yaji_00_anim" );
			info.pack_list.Add( "map_com_pack" );
			m_arrow_upper_btn.AddBundleFileInfo( info );

			info = new AssetBundleFileInfo();
			info.bundle = "Layout_map";
			info.layout = "map_yaji_01_layout";
			info.anim_list.Add( "map_yaji_01_anim" );
			info.pack_list.Add( "map_com_pack" );
			m_arrow_lower_btn.AddBundleFileInfo( info );

			info = new AssetBundleFileInfo();
			info.bundle = "Layout_map";
			info.layout = "map_yaji_02_layout";
			info.anim_list.Add( "map_yaji_02_anim" );
			info.pack_list.Add( "map_com_pack" );
			m_arrow_left_btn.AddBundleFileInfo( info );

			info = new AssetBundleFileInfo();
			info.bundle = "Layout_map";
			info.layout = "map_yaji_03_layout";
			info.anim_list.Add( "map_yaji_03_anim" );
			info.pack_list.Add( "map_com_pack" );
			m_arrow_right_btn.AddBundleFileInfo( info );

			AddChild( "kokuti", m_event_info_base );
			AddChild( "gift", m_gift_box_btn );
			AddChild( "info", m_challenge_btn );
			AddChild( "event", m_event_btn );
			AddChild( "tnm", m_arena_btn );
			AddChild( "yaji_00", m_arrow_upper_btn );
			AddChild( "yaji_01", m_arrow_lower_btn );
			AddChild( "yaji_02", m_arrow_left_btn );
			AddChild( "yaji_03", m_arrow_right_btn );

			m_push_btn_no = -1;
			m_trig_btn_no = -1;

			// The list order defines the button numbers: 0 gift, 1 event, 2 arena, 3 up, 4 down, 5
			// challenge, 6 left, 7 right. The banner panel is not in the list.
			m_btn_list = new List<clQGuiButton>( 8 );
			m_btn_list.Add( m_gift_box_btn );
			m_btn_list.Add( m_event_btn );
			m_btn_list.Add( m_arena_btn );
			m_btn_list.Add( m_arrow_upper_btn );
			m_btn_list.Add( m_arrow_lower_btn );
			m_btn_list.Add( m_challenge_btn );
			m_btn_list.Add( m_arrow_left_btn );
			m_btn_list.Add( m_arrow_right_btn );
		}

		protected override void DoUpdate()
		{
			// Clearing the trigger first makes any trigger number last for one update only.
			m_trig_btn_no = -1;
			switch(m_phase) {
			case emPhase.ANIM_IN:
				if( !layout.Root.CheckAnimation() ) {
					layout.Root.StartAllAnimLoop( "lo_" );
					EnableTouchCheck( true, true );
					m_phase = emPhase.ON_00;
				}
				break;

			case emPhase.ON_00:
				int push_btn_no = -1;
				// The first button whose off edge fires wins. The loop stops there, touch is
				// disabled, and the phase then waits on that button.
				for( int i = 0; i < m_btn_list.Count; ++i ) {
					if( m_btn_list[i].GetOffEdge() ) {
						push_btn_no = i;
						EnableTouchCheck( false, true );
						GameManager.Instance.SoundManager.PlaySE( SoundManager.eSoundID.SE_ENTER, false );
						m_phase = emPhase.ANIM_TOUCH;
						break;
					}
				}

				// Example: a previous value of -1 and button 2 released now give trigger 2, and
				// m_push_btn_no becomes 2. If a press is detected on the first ON_00 update after
				// ANIM_TOUCH, m_push_btn_no still holds the earlier index, so no trigger is
				// reported.
				if( push_btn_no >= 0 && m_push_btn_no < 0 ){
					m_trig_btn_no = push_btn_no;
				}
				m_push_btn_no = push_btn_no;

				break;

			case emPhase.ANIM_TOUCH:
				// m_push_btn_no is the index saved in ON_00, and it stays valid while in this
				// phase.
				if( m_btn_list[ m_push_btn_no ].IsWaiting() ) {
					EnableTouchCheck( true, true );
					m_phase = emPhase.ON_00;
				}
				break;

			case emPhase.ANIM_EN:
				if( !layout.Root.CheckAnimation() ) {
					Off();
				}
				break;

			case emPhase.OFF_00:
				break;
			default:
				break;
			}
		}

		protected override void Initialize()
		{
		}

		public int GetPushingButtonNo()
		{
			return m_push_btn_no;
		}
		public int GetTriggerButtonNo()
		{
			return m_trig_btn_no;
		}

		public override void Out()
		{
			// Screens that are already off ignore Out. Otherwise all animations stop, every child
			// is sent Out, and DoUpdate calls Off once the root animation is finished in ANIM_EN.
			if( IsOff() )	return;
			layout.Root.StopAllAnim();
			for( int i = 0; i < child_list.Count; ++i ) {
				child_list[i].Out();
			}
			m_phase = emPhase.ANIM_EN;
		}

		protected override void DoOnGUI()
		{
		}

		public void SetMap( clQGuiMapBase map )
		{
			string vname = "map_mask_touch";
			// Before the new map is added, the previous map, if any, is taken out of the same
			// view.
			if( m_map != null ) {
				RemoveFromScrollView( vname, m_map, true );

			}

			ViewBase view = layout.Root.FindViewById( vname );
			if( view is ScrollView ) {
				ScrollView sview = (ScrollView)view;
				// Any running inertia scroll is stopped before the new map is added.
				sview.StopInertia();
			}
			AddInScrollViewY( vname, map );
			m_map = map;
		}
		public void SetMapInput( bool enable )
		{
			EnableTouchCheck( enable, true );
		}

		public ViewBase FindMapNode( string exid )
		{
			// SetMap must have been called first, because m_map is dereferenced without a check.
			ViewBase vb = m_map.FindViewByExId( exid );
			return vb;
		}
		public void SetScrollPos( float x, float y )
		{
			ViewBase view = layout.Root.FindViewById( "map_mask_touch" );
			// Does nothing if the view is missing or is not a ScrollView.
			if( view is ScrollView ) {
				ScrollView sview = (ScrollView)view;
				sview.ScrollPosX = x;
				sview.ScrollPosY = y;
			}

		}

		public void SetGiftNum( int num )
		{
			m_gift_box_btn.SetNumber( num );
		}

		public void SetMissionNum( int num )
		{
			m_challenge_btn.SetNumber( num );
		}

		public void SetInfoNum( int num )
		{
		}

		public void SetNoUseEventBtn( bool flag )
		{
			m_event_btn.SetEventClose( flag );
		}

		public void SetEventBtnExMark( bool flag )
		{
			m_event_btn.SetExMark( flag );
		}

		/// <summary>
		/// Zero opens the tournament button; any other value closes it.
		/// </summary>
		public void SetNoUseTourBtn( int b )
		{
			if (b == 0)
			{
				this.SetNoUseTourBtn( false );
			}
			else
			{
				this.SetNoUseTourBtn( true );
			}
		}

		public void SetNoUseTourBtn( bool flag )
		{
			m_arena_btn.SetTournamentClose( flag );
		}

		public void SetTourBtnExMark( bool flag )
		{
			m_arena_btn.SetExMark( flag );
		}

		public void SetTourNewIcon( bool flag )
		{
			m_arena_btn.DispNewMark( flag );
		}

		public void SetTourReadyIcon( bool flag )
		{
			m_arena_btn.DispReady( flag );
		}

		public void SetTourClassIcon( bool flag )
		{
			m_arena_btn.DispClass( flag );
		}

		public void SetClassNo( long no )
		{
			// The long is narrowed to int, and the class child logs and ignores values outside
			// 1..6.
			m_arena_btn.SetClassNo( (int)no );
		}

		public void SetNowAgglegateIcon( bool flag )
		{
			m_arena_btn.DispNowAgglegate( flag );
		}

		public void AppearArena()
		{
			m_arena_btn.AppearArena();
		}
		public bool IsAppearArenaAnim()
		{
			return m_arena_btn.IsAnim();
		}

		public void SetNoUseUpperBtn( bool flag )
		{
			m_arrow_upper_btn.nouse = flag;
		}
		public void SetNoUseLowerBtn( bool flag )
		{
			m_arrow_lower_btn.nouse = flag;
		}
		public void SetNoUseRightBtn( bool flag )
		{
			m_arrow_right_btn.nouse = flag;
		}
		public void SetNoUseLeftBtn( bool flag )
		{
			m_arrow_left_btn.nouse = flag;
		}

		public void BunnerInitialize(List<LandeLor.Net.QuestMap.Response.BannerInfo> list)
		{
			// Sorts the caller's list in place by ascending DispOrder before handing it over; for
			// example, orders 3, 1, 2 become 1, 2, 3.
			list.Sort((x, y) => (int)(x.DispOrder - y.DispOrder));
			m_event_info_base.SetBunnerListInfo(list);
		}

		public bool IsReadyBunner()
		{
			// With no banners, the panel's own readiness is not consulted.
			if (m_event_info_base.GetBunnerListInfoCnt() == 0)
			{
				return true;
			}
			return m_event_info_base.IsReadyBunner();
		}

		public void SetDelegate( InputDelegate clDelegate )
		{
			m_event_info_base.SetDelegate( clDelegate );
		}

		public void BunnerPop()
		{
			// Pop is only requested once the banner panel reports ready.
			if( m_event_info_base.IsReadyBunner() )
			{
				m_event_info_base.Pop( true );
			}
		}
        
		public int GetEventBaseState()
		{
			return m_event_info_base.State;
		}

		public void PushGiftBtn()
		{
			// Blocks button touch on the current scene before the gift button is triggered from
			// code.
			Singleton<BelratorGlobal>.Instance.CurrentScene.permitBtnTouch = false;
			m_gift_box_btn.Trigger();
		}
	}
}
