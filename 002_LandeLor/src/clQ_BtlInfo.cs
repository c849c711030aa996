/*
 * Builds the in-battle HUD with a retire button, a turn/round counter and a final-round marker.
 * clQGuiBtlInfo creates the three children in Awake and attaches them to layout slots. Each ON_00
 * frame, DoUpdate copies the button's off edge into m_bRetire, which IsRetire returns.
 * SetRoundType decides whether the counter or the final-round marker is shown, and SetRoundNum and
 * SetInfinityMode forward to the counter. clQGuiBtlInfoRound draws the current value with up to
 * three digit sprites and the maximum as one sprite, or shows an infinity image in place of the
 * maximum.
 */
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// 戦闘中情報表示
	public class clQGuiBtlInfo : clQGuiBase
	{
		clQGuiBtlRetBtn m_button;
		clQGuiBtlInfoRound m_round;
		clQGuiBtlInfoFinalRound m_round_final;
		/// <summary>
		/// Latched from the button in ON_00 and left at its last value in every other phase.
		/// </summary>
		bool m_bRetire;

		public clQGuiBtlInfo() : base( PostRenderManager.emGuiLayer.DEFAULT ) { }

		protected override void Awake()
		{
			m_button = new clQGuiBtlRetBtn();
			m_round = new clQGuiBtlInfoRound();
			m_round_final = new clQGuiBtlInfoFinalRound();
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_battle";
			info.layout = "battle_sw_info_layout";
			info.anim_list.Add( "battle_sw_info_anim" );
			info.pack_list.Add(TextReplace.Instance.AddRegionName("battle_pack"));
			AddBundleFileInfo( info );

			AssetBundleFileInfo info2 = new AssetBundleFileInfo();
			info2.bundle = "Layout_common";
			info2.pack_list.Add( "common_00_pack" );
			AddBundleFileInfo( info2 );

			m_bRetire = false;

			AddChild( "retire_btn", m_button );
			AddChild( "bat_num1", m_round );
			AddChild( "bat_num2", m_round_final );
		}
		protected override void Initialize()
		{
		}

		protected override void DoUpdate()
		{
			TouchInfo info = InputManager.Instance.GetTouchInfo(0);
			switch( m_phase ){
				case emPhase.ANIM_IN:
					if( !layout.Root.CheckAnimation() ){
						layout.Root.StartAllAnimLoop("lo_");
						m_phase = emPhase.ON_00;
					}
					break;
				case emPhase.ON_00:
					// Replaced every ON_00 frame, so it stays true only while GetOffEdge keeps
					// returning true.
					m_bRetire = m_button.GetOffEdge();
					
					break;
				// When this animation ends, the phase returns to ON_00 without restarting the loop
				// animation.
				case emPhase.ANIM_01:
					if( !layout.Root.CheckAnimation() ){
						m_phase = emPhase.ON_00;
					}
					break;
				case emPhase.ANIM_EN:
					if( !layout.Root.CheckAnimation() ){
						Off();
					}
					break;
				case emPhase.OFF_00:
					layout.Root.enabled = false;
					break;
			}
		}
		
		public override void In()
		{
			if( m_phase != emPhase.OFF_00 ){
				return;
			}

			layout.Root.enabled = true;
			// Only the button is brought in here; the round children appear through SetRoundType.
			layout.Root.StartAllAnimGoStop( "in_" );
            m_button.In();
			LayoutDraw = true;
			m_phase = emPhase.ANIM_IN;
		}

		public bool IsRetire()
		{
			return m_bRetire;
		}

		// テキスト情報設定
		public void SetText( string resName, string text )
		{
			ViewBase v = layout.Root.FindViewById( resName );
			// A missing view or one that is not a TextView fails the type test, so nothing is
			// written.
			if( v is TextView ){
				((TextView)v).Text = text;
			}
        }

		// 出現タイプの切り替え
		public void SetTypeNavi( bool enable )
		{
			// Looks the view up by extended id; if nothing is found the call does nothing.
			ViewBase v = layout.Root.FindViewByExId( "type_navi_type" );
            if( v != null ){ v.enabled = enable; }
		}

		// ラウンド数
		public void SetRoundType( int type )
		{
			// 0 (turns) and 1 (rounds) show the normal counter with the matching label, 2 shows
			// the final-round marker, and any other value changes nothing.
			switch( type ){
				case 0:	//あと〇ターン
				case 1:	//あと〇ラウンド
					m_round_final.Out();
					m_round.In();
					m_round.SetType( type );
					break;
				case 2:
					m_round_final.In();
					m_round.Out();
					break;
			}
		}
		public void SetInfinityMode( bool is_inf )
		{
			m_round.SetInfinityMode( is_inf );
		}
		public void SetRoundNum( int now, int max )
		{
			m_round.SetNum( now, max );
		}

		//撤退ボタン表示
		public void SetDispRetBtn( bool is_disp )
		{
			m_button.SetDisp( is_disp );
		}
    }

	class clQGuiBtlInfoRound : clQGuiBase
	{
		/// <summary>
		/// May be set before the layout is ready; Initialize then applies it to the views.
		/// </summary>
		bool m_is_infinity;
		ImageView m_string;	//TURN or ROUND
		ImageView m_num_max;
		NumView m_num_now;

		public clQGuiBtlInfoRound() : base( PostRenderManager.emGuiLayer.DEFAULT ) { }

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_battle";
			info.layout = "battle_swtex_info_bat_num1_layout";
			info.pack_list.Add( TextReplace.Instance.AddRegionName("battle_pack") );
			AddBundleFileInfo( info );
		}

		protected override void Initialize()
		{
			m_string = (ImageView)layout.Root.FindViewById( "battle0" );
			m_num_max = (ImageView)layout.Root.FindViewById( "num_01" );
			ImageView inf = (ImageView)layout.FindViewById("num_inf");
			ImageView num = (ImageView)layout.FindViewById("num_01");
			// Applies an infinity mode that was set before loading finished.
			inf.Show = m_is_infinity;
			num.Show = !m_is_infinity;
		}

		public void SetInfinityMode( bool is_inf )
		{
			m_is_infinity = is_inf;
			// Touches the views only once they are loaded; otherwise Initialize applies the stored
			// flag later.
			if(IsReady()){
				ImageView inf = (ImageView)layout.FindViewById("num_inf");
				ImageView num = (ImageView)layout.FindViewById("num_01");
				inf.Show = m_is_infinity;
				num.Show = !m_is_infinity;
			}
		}

		public void SetType( int type )
		{
			TexUVList list = uvMan.GetTexUVList( TextReplace.Instance.AddRegionName("battle_pack") );
			switch( type ){
				case 0:	//ターン数
					m_string.SetTexture( list, uvMan.GetUVData("battle_ep_num_txt1") );
					break;
				case 1:	//ラウンド数
					m_string.SetTexture( list, uvMan.GetUVData("battle_ep_num_txt2") );
					break;
			}
		}

		public void SetNum( int now, int max )
		{
			TexUVList list = uvMan.GetTexUVList( TextReplace.Instance.AddRegionName("battle_pack") );
			if( !m_is_infinity ){
				// The maximum is drawn as a single sprite named after its whole value, so max 5
				// uses "battle_ep_num_5". In infinity mode it is skipped because "num_01" is
				// hidden.
				m_num_max.SetTexture( list, uvMan.GetUVData("battle_ep_num_"+max.ToString()) );
			}
			ImageView firstNumPic = (ImageView)layout.Root.FindViewById( "num_00" );
			ImageView secondNumPic = (ImageView)layout.Root.FindViewById( "num_10" );
			ImageView thirdNumPic = (ImageView)layout.Root.FindViewById( "num_000" );
			ImageView fourthNumPic = (ImageView)layout.Root.FindViewById( "num_010" );
			ImageView fifthNumPic = (ImageView)layout.Root.FindViewById( "num_100" );
			// For example, 247 gives first 7, second 4 and third 2.
			int firstNum = now % 10;		//1の位
			int secondNum = (now / 10) % 10;		//10の位
			int thirdNum = (now / 100) % 10;	//100の位

			string texname = "battle_ep_num_";

			// Below 100, "num_00"/"num_10" are used and the tens view is hidden under 10, so 7
			// shows one digit. From 100 up, the three views "num_000"/"num_010"/"num_100" are
			// used. Because each digit is taken mod 10, 1234 displays as 234.
			if( now < 100 ){
				firstNumPic.SetTexture( list, uvMan.GetUVData(texname+firstNum.ToString()) );
				secondNumPic.SetTexture( list, uvMan.GetUVData(texname+secondNum.ToString()) );
				firstNumPic.Show = true;
				secondNumPic.Show = now >= 10;
				thirdNumPic.Show = false;
				fourthNumPic.Show = false;
				fifthNumPic.Show = false;
			} else {
				firstNumPic.Show = false;
				secondNumPic.Show = false;
				thirdNumPic.SetTexture( list, uvMan.GetUVData(texname+firstNum.ToString()) );
				fourthNumPic.SetTexture( list, uvMan.GetUVData(texname+secondNum.ToString()) );
				fifthNumPic.SetTexture( list, uvMan.GetUVData(texname+thirdNum.ToString()) );
				thirdNumPic.Show = true;
				fourthNumPic.Show = true;
				fifthNumPic.Show = true;
			}
		}
	}

    class clQGuiBtlInfoFinalRound : clQGuiBase
    {
		public clQGuiBtlInfoFinalRound() : base( PostRenderManager.emGuiLayer.DEFAULT ) { }

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_battle";
			info.layout = "battle_sw_info_bat_num2_layout";
			info.pack_list.Add( TextReplace.Instance.AddRegionName("battle_pack") );
			AddBundleFileInfo( info );
		}
    }

	/// 撤退ボタン
	public class clQGuiBtlRetBtn : clQGuiButton
	{
		public clQGuiBtlRetBtn() : base( PostRenderManager.emGuiLayer.DEFAULT ) { }

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_battle";
			info.layout = "battle_sw_retire_btn_layout";
			info.anim_list.Add( "battle_sw_retire_btn_anim" );
			info.pack_list.Add( TextReplace.Instance.AddRegionName("battle_pack") );
			AddBundleFileInfo( info );

			ButtonSE = BUTTON_SE.eEnter;
		}

        protected override void InitializeChild()
        {
            base.InitializeChild();
        }
        public void SetDisp( bool is_disp )
        {
			layout.Root.SetShowAllAnimation( is_disp );	// プルダウンのfadeでの非表示に対応
        }
	}
}
