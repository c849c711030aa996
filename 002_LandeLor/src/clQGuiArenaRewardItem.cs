/*
 * Lays out up to five reward icons and tracks touches on the row. Awake creates two rows of
 * clQGuiArenaItemIcon children, one with four slots and one with five. SetRewardIcon uses the
 * four-slot row for an even number of rewards and the five-slot row for an odd number, centering
 * them and disabling the unused slots. Each frame, DoUpdate first advances the phase from the
 * touch state of the previous frame, then UpdateTouchButton samples the first touch into m_Stat.
 * The query methods and clQGuiArenaReward read that state.
 */
using System.Collections.Generic;
using LanbeTix;
using LandeLor.Game;

namespace LandeLor {
	/// <summary>
	/// clQGuiArenaRewardItem
	/// </summary>
	public class clQGuiArenaRewardItem : clQGuiBase {

		public const int ICON_NUM = 5;

		private const int HOLDCOUNT_BORDER = 30;	//長押し判定カウントのボーダー

		public struct stItemInfo
		{
			public int Type;
			public int ID;
			public int Num;
		};

		private BUTTON_STAT m_Stat;

		/// <summary>
		/// Counts consecutive updates spent in the hold state; IsLongTap compares it with 8.
		/// </summary>
		private int m_HoldCount;

		private bool m_bIsPress;

		private InputDelegate m_iconDelegate;

		/// <summary>
		/// m_ic4 holds four slots and m_ic5 five; they are registered as children ic4_1..ic4_4 and
		/// ic5_1..ic5_5.
		/// </summary>
		private List<clQGuiArenaItemIcon> m_ic4;
		private List<clQGuiArenaItemIcon> m_ic5;
		private List<stItemInfo> m_item_info;

		public clQGuiArenaRewardItem()
			: base( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT )
		{
		}


		protected override void Awake()
		{
			var bundle = new clQGuiBase.AssetBundleFileInfo();
			bundle.bundle = "Layout_arena";
			bundle.layout = "arena_sw_item_ic_layout";
			bundle.pack_list.Add("arena_pack");
			AddBundleFileInfo( bundle );
			

			// icon_4
			m_ic4 = new List<clQGuiArenaItemIcon>();
			for(int i=0;i<4;i++){
				m_ic4.Add(new clQGuiArenaItemIcon());
			}

			// icon_5
			m_ic5 = new List<clQGuiArenaItemIcon>();
			for(int j=0;j<5;j++){
				m_ic5.Add(new clQGuiArenaItemIcon());
			}

			// 子のレイアウトデータをレイヤへ追加
			for( int i=0; i<4; i++ ) {
				string name = "ic4_" + ( i + 1 );		// ［ic4_1 -> ic4_4］
				AddChild(name, m_ic4[i]);
			}
			for( int i=0; i<5; i++ )
			{
				string name = "ic5_" + ( i + 1 );		// ［ic5_1 -> ic5_5］
				AddChild(name, m_ic5[i]);
			}

			m_item_info = new List<stItemInfo>();
		}
		
		protected override void DoUpdate()
		{
			switch( m_phase ) {

			case emPhase.ANIM_IN:
				// INアニメ終了を待つ
				if( !layout.Root.CheckAnimation() ){
					// Touch checking is turned on only after the in animation has finished.
					EnableTouchCheck(true, true); // 子の適正化

					// 待機へ
					m_phase = emPhase.ON_00;
				}
				break;

			case emPhase.ON_00:
				if( GetOnEdge() ){
					Go( 1 );
				}
				break;

			case emPhase.ON_01:
				if( IsNone() || GetOffEdge() ){
					Go( 2 );
				}
				if( IsRelease() ){
					m_phase = emPhase.ON_03;
				}
				break;

			case emPhase.ON_02:
				// OFF(待ち状態)へ
				m_phase = emPhase.ON_00;
				break;

			case emPhase.ON_03:
				if( IsHold() ){
					m_phase = emPhase.ON_01;
				}
				if( IsNone() ){
					// OFF(待ち状態)へ
					m_phase = emPhase.ON_00;
				}
				break;

			case emPhase.ANIM_GO:
				if( !layout.Root.CheckAnimation() ) {
					// Go has stored the target, so a target of 1 lands in ON_01 once the animation
					// stops.
					m_phase = (emPhase)(emPhase.ON_00 + m_go_target);
				}
				break;

			case emPhase.ANIM_EN:
				if( !layout.Root.CheckAnimation() ) {
					EnableTouchCheck(false, true);
					Off();
				}
				break;

			case emPhase.OFF_00:
				layout.Root.enabled = false;
				break;
				
			}
			
			// Runs after the phase switch, so the checks above see the touch state sampled on the
			// previous frame.
			UpdateTouchButton();
		}

		protected void UpdateTouchButton()
		{
			
			// The count grows only while the previous state was hold; for example, a touch that
			// begins, then moves over the icon, reaches 8 on its ninth consecutive hold frame.
			if( m_Stat == BUTTON_STAT.eHold ){
				m_HoldCount ++;
			}else{
				m_HoldCount = 0;
			}
			
			BUTTON_STAT oldstat = m_Stat;
			// The state resets to None every frame, so it stays None when the layer does not take
			// touches or no touch is present.
			m_Stat = BUTTON_STAT.eNone;
			
			if( GameManager.Instance.QguiManager.LayerTouchEnable( (int)Layer ) ){
				
				TouchInfo ti = InputManager.Instance.GetTouchInfo(0);
				if( ti == null ){
					return;
				}
				
				bool bOutScreen = false;
				
				string hit = layout.Root.TouchUpdate( ti, ref bOutScreen );
				
				// タッチがはじめか
				if( hit != string.Empty ){
					// On a hit, BEGAN gives OnEdge, MOVED gives Hold, and ENDED gives OffEdge. The
					// last two need a touch already tracked in the previous frame, and any other
					// touch state leaves None.
					if( ti.state == TouchState.BEGAN ){
						m_Stat = BUTTON_STAT.eOnEdge;
					}else 
						// 動いてるのを取るのか
					if( ti.state == TouchState.MOVED ){
						if( oldstat != BUTTON_STAT.eNone ){
							m_Stat = BUTTON_STAT.eHold;
						}
					}else 
						// はなしたのか
					if( ti.state == TouchState.ENDED ){
						if( oldstat != BUTTON_STAT.eNone ){
							m_Stat = BUTTON_STAT.eOffEdge;
						}
					}
					
				}else{                 // ヒットしなくなったときの情報
					// Sliding off the icon after a hold gives Release, and Release is kept while
					// the finger keeps moving outside; moving back onto the icon returns to Hold.
					if( ti.state == TouchState.MOVED ){
						if( oldstat == BUTTON_STAT.eHold || oldstat == BUTTON_STAT.eRelease ){
							m_Stat = BUTTON_STAT.eRelease;
						}
					}
				}
				
				
			}
		}
		
		public override bool GetOnEdge()
		{
			return m_Stat == BUTTON_STAT.eOnEdge;
		}
		
		public override bool IsHold()
		{
			return m_Stat == BUTTON_STAT.eHold;
		}
		
		public override bool IsRelease()
		{
			return m_Stat == BUTTON_STAT.eRelease;
		}
		
		public override bool GetOffEdge()
		{
			return m_Stat == BUTTON_STAT.eOffEdge;
		}
		
		public override bool IsNone()
		{
			return m_Stat == BUTTON_STAT.eNone;
		}

		public bool IsWaiting()
		{
			return ( m_phase == emPhase.ON_00 );
		}
		
		/// <summary>
		/// A press counts as complete on the frame the touch ends over the icon.
		/// </summary>
		public bool IsPress()
		{
			return GetOffEdge();
		}
		
		public bool IsLongTap()
		{
			return ( IsHold() && ( m_HoldCount >= 8 ) );
		}

		public bool SetRewardIcon()
		{
			if( !this.IsReady() ){ return false; }

			// The parity of the count picks the row. Zero rewards disables every slot.
			if( m_item_info.Count == 0 ) {
				// 何もない
				foreach( var ic in m_ic5 ) { ic.SetEnable( false ); }
				foreach( var ic in m_ic4 ) { ic.SetEnable( false ); }
			}else if ((m_item_info.Count & 1) == 0){
				// ic4のみを使う
				foreach( var ic in m_ic5 ) { ic.SetEnable( false ); }

				// イレギュラー対応
				int start = 0;
				// Two rewards use the middle slots 1 and 2, and slots 0 and 3 are turned off; four
				// rewards fill slots 0 to 3.
				if( m_item_info.Count == 2 ) {
					start = 1;
					m_ic4[0].SetEnable( false );
					m_ic4[3].SetEnable( false );
				}

				// 探索スタート
				for( int j=0; j<m_item_info.Count; j++ ){
					int i = start + j;					// 最大が３、０始まり
					m_ic4[i].SetEnable( true );
					int type = m_item_info[j].Type;
					int id = m_item_info[j].ID;
					int num = m_item_info[j].Num;
					m_ic4[i].SetItemById( type, id );
					m_ic4[i].SetItemNum( num );
				}

			}else {
				// ic5のみを使う
				foreach( var ic in m_ic4 ) { ic.SetEnable( false ); }

				// 必要な回数
				int loop = ( ICON_NUM - m_item_info.Count ) / 2;
				// loop is the number of slots trimmed from each end: 1 reward gives loop 2 and
				// uses slot 2; 3 rewards give loop 1 and use slots 1 to 3; 5 rewards give loop 0.
				for( int i=0; i<loop; i++ ) {
					m_ic5[i].SetEnable( false );
					m_ic5[ICON_NUM - 1 - i].SetEnable( false );
				}

				for( int j=0; j<m_item_info.Count; j++ ){
					// Rewards are placed in insertion order starting after the trimmed slots.
					int i = loop + j;
					m_ic5[i].SetEnable( true );
					int type = m_item_info[j].Type;
					int id = m_item_info[j].ID;
					int num = m_item_info[j].Num;
					m_ic5[i].SetItemById( type, id );
					m_ic5[i].SetItemNum( num );
				}
			}

			return true;
		}

		/// <summary>
		///  報酬アイテム情報の追加
		/// </summary>
		public void AddRewardItem( int type, int id, int num )
		{
			stItemInfo ii;
			ii.ID = id;
			ii.Type = type;
			ii.Num = num;

			// Only recorded here; nothing is drawn until SetRewardIcon is called.
			m_item_info.Add( ii );
		}
	}
}
