/*
 * A bottom menu bar with five menu buttons, an experience gauge, a magic gauge and player status
 * texts. Awake builds the buttons and gauges as children. DoUpdate waits for the in-animation,
 * then watches the buttons for a release or a reserved selection. It hands the pressed index to
 * the InputDelegate in two steps: OffEdgeFunc when the release is seen, and AnimeEndFunc once the
 * pressed button's animation has finished. The Change and Set methods write into layout texts, the
 * gauges or single buttons chosen by fixed index, so Awake must run before any of them.
 */
using System.Collections.Generic;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;
using UnityEngine;

namespace LandeLor
{
	public class clQGuiMainMenu : clQGuiBase
	{
		/// <summary>
		/// This is the number of menu buttons. Awake adds exactly five children by name, so
		/// changing this value also means editing those AddChild calls.
		/// </summary>
		private const int BTN_ETC = 5;
		private List<clQGuiMenuButton> m_menu_button_list;
		private clQGuiExpGauge m_exp_gauge;
		private clQGuiMagicGauge m_magic_gauge;
		
		private InputDelegate	m_MenuButtonDelegate;
		private InputDelegate	m_EtcButtonDelegate;

		private AbsoluteLayout m_StatusView;

		private clQGuiButton	m_PushButton;
		/// <summary>
		/// Holds the index of the last pressed button, or of a reserved button once it is
		/// activated. It is -1 until the first one and is read through PushButton.
		/// </summary>
		private int m_push_button = -1;
		/// <summary>
		/// Holds the reserved selection from SetMenuSelect, or -1 when there is none. DoUpdate
		/// clears it once the chosen button reports IsWaiting.
		/// </summary>
		private int m_set_number = -1;

        public int PushButton {
			get { return m_push_button; }
		}

		public clQGuiMainMenu(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.MAIN_MENU) : base(layer) { }

		protected override void Awake()
		{
			AssetBundleFileInfo afinfo = new AssetBundleFileInfo();
			afinfo.bundle	= "Layout_main";
			afinfo.layout	= "main_root_pl_btn_pos_layout";
			
			afinfo.pack_list.Add("main_pack");
			
			AddBundleFileInfo(afinfo);
			
			m_menu_button_list = new List<clQGuiMenuButton>();
			
			for ( int i = 0;i < BTN_ETC;i++ ) {
				m_menu_button_list.Add( new clQGuiMenuButton() );
			}
			
			AddChild( "btn_00", m_menu_button_list[0] );
			AddChild( "btn_01", m_menu_button_list[1] );
			AddChild( "btn_02", m_menu_button_list[2] );
			AddChild( "btn_03", m_menu_button_list[3] );
			AddChild( "btn_04", m_menu_button_list[4] );
			
			m_exp_gauge	= new clQGuiExpGauge();
			AddChild( "expbar", m_exp_gauge );
			m_magic_gauge	= new clQGuiMagicGauge();
			AddChild( "mpbar", m_magic_gauge );
		}

		protected override void Initialize()
		{
			// レベルを表示
			SetText( "sw_pl_pos_level", LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage( "T_Map_Quest", "main_lv" ), true, false );

			// 画面外更新関連設定
			SetOutScreenUpdate("sw_pl_pos_base", true);
			SetIsOverSizeDraw("sw_pl_pos_base", true);
			SetOutScreenUpdate(true);
			SetIsOverSizeDraw(true);

			// ステータスビューの設定
			m_StatusView = (AbsoluteLayout)layout.Root.FindViewById("pl");
		}

		protected override void DoUpdate ()
		{
			switch ( m_phase )
			{
			case emPhase.ANIM_IN:
				{
					// The phase stays in ANIM_IN while CheckAnimation reports true, so no button
					// release is looked at until the in-animation ends.
					if ( !layout.Root.CheckAnimation () ) {
						m_phase = emPhase.ON_00;
					}
				}
				break;

			case emPhase.ON_00:
			case emPhase.ON_01:
				{
					// 予約でメニューが選択されているか
					if( m_set_number >= 0 ) {
						// While a reservation is pending, every other button is reset on each
						// update. The chosen button is activated, and the reservation cleared,
						// only on the update where it reports IsWaiting.
						for ( int i = 0;i < m_menu_button_list.Count;i++ ) {
							if( i == m_set_number ) {
								// ボタンが押された状態のインアニメーション
								if( m_menu_button_list[i].IsWaiting() ) {
									m_menu_button_list[i].Activate();
									// 何番目のボタンが押されたか記録
									m_push_button = i;
									EnableTouchCheck( true, true );
									// 予約初期化
									m_set_number = -1;
								}
							}else {
								// 通常のインアニメーション
								m_menu_button_list[i].Reset();
							}
						}
					}

					// On a release, scene touches and this menu's touch checks are turned off and
					// the phase moves to ANIM_TOUCH before the delegate runs. A false return from
					// OffEdgeFunc stops the scan. On a true return the scan goes on, so a later
					// button released in the same update would replace m_PushButton.
					for ( int i = 0;i < m_menu_button_list.Count;i++ ) {
						if ( m_menu_button_list[i].GetOffEdge() ) {

							// タッチ禁止
							BelratorGlobal.Instance.CurrentScene.permitBtnTouch = false;

							// 押されたボタンの情報を保持
							m_PushButton = m_menu_button_list[i];

							// タッチ禁止
							EnableTouchCheck( false, true );
							
							m_phase = emPhase.ANIM_TOUCH;

							// デリゲート処理
							if( m_MenuButtonDelegate != null && !m_MenuButtonDelegate.OffEdgeFunc( new object[]{i} ) ) {
								break;
							}
						}
					}

					// 押されたボタンの情報が取れていたら他のボタンをキャンセル状態にする
					if( m_PushButton != null ) {
						foreach( clQGuiMenuButton button in m_menu_button_list ) {
							if( !button.Equals( m_PushButton ) ) {
								button.Reset();
							}
						}
					}
				}
				break;

			case emPhase.ANIM_TOUCH:
				{
					// 押されたボタンのアニメーション終了を待つ
					if ( m_PushButton.IsWaiting() ) {
						m_phase = emPhase.ON_00;
						// The index is found again from the button object and stored in
						// m_push_button before AnimeEndFunc receives it.
						int pushIndex = m_menu_button_list.FindIndex( obj => obj == m_PushButton );
						m_push_button = pushIndex;
						
						// Delegateを呼ぶ
						if( m_MenuButtonDelegate != null ) {
							m_MenuButtonDelegate.AnimeEndFunc( new object[]{ pushIndex } );
						}

						m_PushButton = null;
					}
				}
				break;
			}
		}

		public override void EnableTouchCheck (bool flag, bool child = true)
		{
			base.EnableTouchCheck (flag, child);
		}

		public override void In()
		{
			// When returning from ON_01, which DispButtonOnly sets, only the phase is switched and
			// base.In is skipped. In both cases the status view is shown and all five icons are
			// set again.
			if ( m_phase == emPhase.ON_01 ) {
				m_phase = emPhase.ON_00;
			}else {
				base.In();
			}
			setDispPlayerStat( true );
			m_menu_button_list[0].ChangeTexture("main_icon_00");
			m_menu_button_list[1].ChangeTexture("main_icon_01");
			m_menu_button_list[2].ChangeTexture("main_icon_02");
			m_menu_button_list[3].ChangeTexture("main_icon_03");
			m_menu_button_list[4].ChangeTexture("main_icon_04");
		}

		public void DispButtonOnly()
		{
			// In is called first when the phase is not ON_00, and In shows the status view. The
			// next call hides it again, so the end state is buttons only, in ON_01.
			if ( m_phase != emPhase.ON_00 ) {
				In();
			}
			setDispPlayerStat( false );
			m_phase = emPhase.ON_01;
		}

		public void setDispPlayerStat( bool is_disp )
		{
			// m_StatusView is set in Initialize; before that, this call does nothing.
			if( m_StatusView == null ) {
				return;
			}
			m_StatusView.SetShowAllAnimation( is_disp );
		}

		/** 変更 */
		public void ChangeLevel( int num )
		{
			SetText( "sw_pl_pos_lv", num.ToString(),	true,false );
		}
		public void ChangeGemNum( int num )
		{
			// The count is padded on the left to a width of three: 5 becomes "  5", while 1234
			// stays "1234".
			SetText( "sw_pl_pos_gem", string.Format( "{0,3}",num ), true,false );
		}
		public void ChangeCoinNum( int num )
		{
			// Thousands are grouped with the current culture's separator, for example 1234567
			// becomes "1,234,567" under an English culture; 0 gives "0".
			SetText( "sw_pl_pos_coin", string.Format( "{0:#,0}",num ), true,false );
		}
		public void ChangeRecoverTime( int minute, int seccond )
		{
			// A time of zero blanks both the label and the number. Otherwise minute 5 and second 7
			// are shown as "05:07".
			if ( minute == 0 && seccond == 0 ) {
				// (かいふくまで) (時間) を消去する。
				SetText( "sw_pl_pos_kaihuku", string.Empty, true,false );
				SetText( "sw_pl_pos_kaihuku_num", string.Empty, true,false );
			}else {
				SetText( "sw_pl_pos_kaihuku", LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage( "T_Map_Quest", "main_kai" ), true,false );
				SetText( "sw_pl_pos_kaihuku_num", string.Format( "{0,0:D2}:{1,0:D2}",minute,seccond ), true,false );
			}
		}
		public void ChangeMagicPoint( int now, int max )
		{
			SetText( "sw_pl_pos_mp",    string.Format( "{0,3}/{1,3}",now,max ), true,false );

			// A max of 0 gives 0 percent instead of dividing by zero; for example, now 30 of max
			// 120 gives 25. The second SetPercent argument is fixed at 0 here, whereas
			// SetMagicGauge passes the caller's frame value.
			float percent = 0;
			if ( max != 0 ) {
				percent = (float)now / (float)max * 100;
			}
			m_magic_gauge.SetPercent( percent, 0 );
		}
		public void ChangeExpGauge( int now, int max )
		{
			float percent = 0;
			if ( max != 0 ) {
				percent = (float)now / (float)max * 100;
			}
			m_exp_gauge.SetPercent( percent, 0 );
		}

		public void SetDelegate( InputDelegate menuButton )
		{
			m_MenuButtonDelegate	= menuButton;
		}

		/** 経験値ゲージをセットする */
		public void SetExpGauge( float percent, int frame )
		{
			Debug.Log("setexpgauge");
			m_exp_gauge.SetPercent( percent, frame );
		}
		public void SetMagicGauge( float percent, int frame )
		{
			Debug.Log("setmagicgauge");
			m_magic_gauge.SetPercent( percent, frame );
		}
		/** メインメニューが選択された状況にする */
		public void SetMenuSelect( int index )
		{
			// This only stores the index; DoUpdate acts on it in ON_00 or ON_01. An index outside
			// 0 to 4 matches no button, so every button is reset on each update and the
			// reservation is never cleared.
			m_set_number = index;
		}
		/** 「召喚」ボタンの召喚可能回数をセットする */
		public void SetSummonNum( int num )
		{
			m_menu_button_list[2].SetNumber( num );
		}
		/** 「マイメニュー」ボタンにエクスクラメーションを付けるかを指示する */
		public void SetMyMenuExMark( bool flag )
		{
			m_menu_button_list[4].SetExMark( flag );
		}
		/** 「マイメニュー」ボタンに新着メッセージ数をセットする */
		public void SetMyMenuMessageNum( int num )
		{
			m_menu_button_list[4].SetNumber( num );
		}
		/** メインメニューボタンを無理矢理に押させる */
		public void ForceTrigger( int index )
		{
			// The index must lie from 0 to 4, or the list indexer throws.
			m_menu_button_list[index].Trigger();
		}
		/** 地図へ飛ばされる */
		public void PushMapBtn()
		{
			m_menu_button_list[0].Trigger();
		}
		/** 召喚へ飛ばされる */
		public void PushSummonBtn()
		{
			// Scene touches are blocked first, as DoUpdate does on a real release, and then button
			// 2 is triggered.
			BelratorGlobal.Instance.CurrentScene.permitBtnTouch = false;
			m_menu_button_list[2].Trigger();
		}
		/** メインメニューボタンを有効/無効にする */
		public void SetButtonListState( bool is_enable )
		{
			// This also shows or hides the base view and each button's on, off and light views
			// through SetButtonShow.
			EnableTouchCheck( is_enable, true );

			ViewBase vb = layout.Root.FindViewByExId( "root_pl_btn_pos_reg_base" );
			vb.Show = is_enable;

			foreach( clQGuiMenuButton Qbtn in m_menu_button_list )
			{
				Qbtn.SetButtonShow( is_enable );
			}
		}
		/** ショップに割引が掛かっているかをセット */
		public void SetShopSaleEnabled(bool on)
		{
			m_menu_button_list[3].SetSaleEnabled(on);
		}
		/** ショップに割引が掛かっているかをゲット */
		public bool IsShopSaleEnabled()
		{
			// The result is the state cached in the button by SetSaleEnabled, not read from the
			// layout.
			return m_menu_button_list[3].IsSaleEnabled();
		}
		/** 召喚モデルに割引が掛かっているかをセット */
		public void SetSummonSaleEnabled(bool on)
		{
			m_menu_button_list[2].SetSaleEnabled(on);
		}
		/** 召喚モデルに割引が掛かっているかをゲット */
		public bool IsSummonSaleEnabled()
		{
			return m_menu_button_list[2].IsSaleEnabled();
		}
	}
}
