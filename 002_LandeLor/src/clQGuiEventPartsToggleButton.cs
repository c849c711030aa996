/*
 * Toggle buttons for the event point bonus screen, each showing a text sprite and switching
 * between an off and an on look when tapped. The abstract base runs a per-frame phase machine in
 * DoUpdate that reads touch edges, plays "lo_" or "lo_02" loop animations, and shows or hides the
 * base layouts to show the toggle state. Subclasses supply only the layout bundle in doAwake and
 * the three layout views in doInitialize; the two large variants also read their text sprite from
 * a view named "txt" and not "btntxt". Initialize needs doInitialize to fill m_base and m_active
 * before SetTextType writes the text sprite into them.
 */
using System.Runtime.InteropServices;
using Facebook.Unity;
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	// イベントポイントボーナスで使用するトグルボタン
	// 文字が着色状態と非着色状態で切り替わり、
	// その状態によってon/offを切り替える
	public abstract class clQGuiEventPartsToggleButtonBase : clQGuiButton
	{

		/// <summary>
		/// Count of states SetToggleState accepts, so only 0 and 1 get past its guard.
		/// </summary>
		const int STATE_NUM = 2;

		/// <summary>The states SetToggleState takes.</summary>
		public static class TOGGLE_STATE
		{
			public const int OFF = 0;
			public const int ON = 1;
		}

		/// <summary>
		/// 0 until a tap in ON_00 completes; the touch cycle from ON_02 never sets it back, and
		/// only ANIM_IN or SetToggleState(0) reset it.
		/// </summary>
		int m_ToggleState;
		// ボタンにかかれている文字（01~06）
		protected int m_BtntxtType;

		// 有効時と無効時でレイアウトが異なるため、レイアウトのポインタを保持して
		// phaseに合った有効無効状態にする
		protected AbsoluteLayout m_base_light;
		protected AbsoluteLayout m_base;
		protected AbsoluteLayout m_active;

		/// <summary>デフォルトレイヤーを上書きするデフォルトレイヤーをコンストラクタで指定</summary>
		protected clQGuiEventPartsToggleButtonBase() : base (PostRenderManager.emGuiLayer.DEFAULT)
		{
		}
		protected abstract void doAwake();			
		// ローカルのInitializeから呼ばれるのでbaseは呼ばないように
		protected abstract void doInitialize();
	
		// 継続的にボタンの表示が変わるかどうかの判定
		protected bool m_IsActive = true;

		public int GetToggleState()
		{
			return m_ToggleState;
		}

		protected override void Awake()
		{
			doAwake();
		}

		protected override void Initialize ()
		{
			doInitialize();

			// Re-applies whatever text type is stored, which is 0 unless a subclass or caller set
			// it before Initialize.
			SetTextType( m_BtntxtType );
		}

		public override void In ()
		{
			// 最初からタッチのチェックを行う
			EnableTouchCheck(true, true);

			base.In();
		}
		

		public void SetTextType( int type )
		{
			SetText( type, m_IsActive );
		}

		public void SetActive( bool is_active )
		{
			// Keeps the current text type and swaps only the active or inactive sprite; for types
			// 0 to 2 the sprite and m_IsActive stay the same.
			SetText( m_BtntxtType, is_active );
		}


		public virtual void SetText( int type, bool is_active )
		{
			TexUVList uv_list = uvMan.GetTexUVList( "event_pack" );
			string  tex_id = getButtonTextureID( type, is_active );

			// An unknown type gives an empty id, so the stored type and both sprites stay as they
			// were.
			if( tex_id != string.Empty )
			{
				m_BtntxtType = type;
				((ImageView)m_base.FindViewById("btntxt") ).SetTexture( uv_list, uvMan.GetUVData( tex_id ) );
				((ImageView)m_active.FindViewById("btntxt") ).SetTexture( uv_list, uvMan.GetUVData( tex_id ) );
			}
		}

		/// <summary>
		/// Maps a text type to its sprite id and, for types 3 to 7 only, also stores is_active in
		/// m_IsActive as a side effect; inactive versions add "_1", e.g. 4 with false gives
		/// "ev_btn_dtxt_04_1".
		/// </summary>
		protected string getButtonTextureID( int type, bool is_active )
		{
			string ret = string.Empty;

			switch( type )
			{
			case 0:
				ret = "ev_btn_dtxt_00";
				break;
			case 1:
				ret = "ev_btn_dtxt_01";
				break;
			case 2:
				ret = "ev_btn_dtxt_02";
				break;
			case 3:
				ret = ( is_active ? "ev_btn_dtxt_03" : "ev_btn_dtxt_03_1" );
				m_IsActive = is_active;
				break;
			case 4:
				ret = ( is_active ? "ev_btn_dtxt_04" : "ev_btn_dtxt_04_1" );
				m_IsActive = is_active;
				break;
			case 5:
				ret = ( is_active ? "ev_btn_dtxt_05" : "ev_btn_dtxt_05_1" );
				m_IsActive = is_active;
				break;
			case 6:
				ret = ( is_active ? "ev_btn_dtxt_06" : "ev_btn_dtxt_06_1" );
				m_IsActive = is_active;
				break;
			case 7:
				ret = ( is_active ? "ev_btn_dtxt_07" : "ev_btn_dtxt_07_1" );
				m_IsActive = is_active;
				break;
			}

			return ret;
		}

	protected override void DoUpdate()
	{
		// The touch info is fetched but the phases below rely only on the UpdateTouchStat edge and
		// state helpers.
		TouchInfo info = InputManager.Instance.GetTouchInfo(0);

		UpdateTouchStat();
		switch ( m_phase ) {
		// トグルボタンは初回入場時に必ず表示を切り替える
		case emPhase.ANIM_IN:
			// Once the entry animation finishes the button always starts from the off state,
			// whatever state it had before.
			if ( layout.Root.CheckAnimation() == false ) {

				layout.Root.StartAllAnimLoop("lo_");

				EnableTouchCheck(true, true);
			
				m_ToggleState = 0;
				m_phase	= emPhase.ON_00;
			}
			break;
		case emPhase.ON_00:
			m_base.enabled = true;
			m_base_light.enabled = true;

			// Activeな状態のみタッチ判定可能
			if( m_IsActive == true && GetOnEdge() )
			{
				Go( 1 );
			}
			break;
	
		case emPhase.ON_01:
			// Pressed from off: when the touch ends or leaves, the state becomes on and it goes to
			// ON_02.
			if(IsNone()||GetOffEdge())
			{
				// タッチ状態になったらステートを切り替える
				m_ToggleState = 1;
				Go(2);
			}
			// A release without an edge parks the phase in ON_11 until the touch is held again or
			// gone.
			if(IsRelease())
			{
				m_phase=emPhase.ON_11;
			}
			break;
		// On state: base layouts stay hidden; there is no m_IsActive check here, so an inactive
		// button can still be pressed.
		case emPhase.ON_02:

			m_base.enabled = false;
			m_base_light.enabled = false;
			if(GetOnEdge())
			{
				Go(3);

				m_base.StopAllAnim();
				m_base_light.StopAllAnim();
			}
			break;
		case emPhase.ON_03:
			// Pressed from on: the touch ending only sends it back to ON_02 with the "lo_02"
			// animation, so the toggle state stays 1.
			if(IsNone()||GetOffEdge())
			{
				Go(2);

				layout.Root.StartAllAnimGoStop("lo_02");

				m_base.StopAllAnim();
				m_base_light.StopAllAnim();
			}
			if(IsRelease())
			{
				m_phase=emPhase.ON_13;
			}
			break;
		case emPhase.ON_11:
			// Hold returns to the pressed phase; no touch at all restores the off loop and the
			// ON_00 phase.
			if(IsHold())
			{
				m_phase=emPhase.ON_01;
			}
			if(IsNone())
			{
				layout.Root.StartAllAnimLoop("lo_");
				m_phase=emPhase.ON_00;
			}
			break;
		case emPhase.ON_13:
			if(IsHold())
			{
				m_phase=emPhase.ON_03;
			}
			if(IsNone())
			{
				layout.Root.StartAllAnimLoop("lo_02");
				m_phase=emPhase.ON_02;
			}
			break;
		case emPhase.ANIM_GO:
			if ( layout.Root.CheckAnimation() == false )
			{
				// The loop name follows the go target, e.g. target 2 gives "lo_02", and the phase
				// becomes ON_00 plus the target, so the ON_ phases must stay in order in the enum.
				if( m_go_target == 0 )
				{
					layout.Root.StartAllAnimLoop( "lo_" );
				}
				else
				{
					layout.Root.StartAllAnimLoop( "lo_" + m_go_target.ToString("D02") );
				}

				m_phase = (emPhase)(emPhase.ON_00+m_go_target);
			}
			break;
		case emPhase.ANIM_EN:
			if ( layout.Root.CheckAnimation() == false )
			{
				// After the exit animation, touch checking stops before the button goes off.
				EnableTouchCheck(false, true);
				Off();
			}
			break;
		case emPhase.OFF_00:
			// While off, the layout update logic is stopped every frame.
			layout.Root.enabled = false;									// Layout更新ロジック停止
			break;
		}
	}

		public override bool IsAnim()
		{
			// Phases whose numeric value lies strictly between 30 and 56, and the four pressed or
			// released-in-between touch phases, count as animating.
			if(30<(int)m_phase&&(int)m_phase<56) return true;
			switch(m_phase)
			{
			case emPhase.ON_01:
			case emPhase.ON_03:
			case emPhase.ON_11:
			case emPhase.ON_13:
				return true;
			}
			return false;
		}

		// ステートを直接切り替える（アセット等で前の状態を保存する場合）
		public void SetToggleState( int state )
		{
			// Values outside 0 and 1 are ignored, so the phase and the look stay as they were.
			if( state < 0 || state >= STATE_NUM )
			{
				return;
			}

			switch( state )
			{
			// State 0 makes the button active, plays the off loop and shows the base layouts in
			// ON_00, the same end result as a finished entry animation.
			case 0:
				setEnable();
				m_ToggleState = 0;
				layout.Root.StartAllAnimLoop("lo_");
				m_base.enabled = true;
				m_base_light.enabled = true;
				m_phase=emPhase.ON_00;
				break;
			
			case 1:
				// State 1 makes the button active, plays the "lo_02" loop and hides the base
				// layouts in ON_02, matching the look a completed tap leaves behind.
				setEnable();
				m_ToggleState = 1;
				layout.Root.StartAllAnimLoop("lo_02");
				m_base.enabled = false;
				m_base_light.enabled = false;
				m_phase=emPhase.ON_02;
				break;

			case 2:
				setDisable();
				m_ToggleState = 2;
				layout.Root.StartAllAnimLoop("lo_");
				m_base.enabled = true;
				m_base_light.enabled = true;
				m_phase=emPhase.ON_04;
				break;
			}
		}	

		// 有効状態
		private void setEnable()
		{
			m_IsActive = true;
		}

		// 無効状態
		private void setDisable()
		{
			m_IsActive = false;
		}
		
	}

	// ************************************************
	// ボタンの選択し中心にくるときの表示
	// ************************************************
	public class clQGuiEventPartsToggleButtonCenter : clQGuiEventPartsToggleButtonBase
	{

		public clQGuiEventPartsToggleButtonCenter() : base()
		{
		}

		/// <summary>
		/// Centre variant: same event pack and text sprites, its own layout and animation.
		/// </summary>
		protected override void doAwake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_event";
			info.layout = "event_sw_ev_btn_hc_anim_layout";
			info.anim_list.Add( "event_sw_ev_btn_hc_anim_anim" );
			info.pack_list.Add( "event_pack" );
			AddBundleFileInfo( info );
		}
		
		protected override void doInitialize()
		{
 			// Maps the base, highlight and active layouts to the "hc" views; these must exist
 			// because SetText and DoUpdate dereference them.
 			m_base = (AbsoluteLayout)layout.Root.FindViewById("hc");
 			m_base_light = (AbsoluteLayout)layout.Root.FindViewById("hc_light");
 			m_active = (AbsoluteLayout)layout.Root.FindViewById("hc_1");
		}
	}
	
	// ************************************************
	// ボタンの選択し左側にくるときの表示
	// ************************************************
	public class clQGuiEventPartsToggleButtonLeft : clQGuiEventPartsToggleButtonBase
	{

		public clQGuiEventPartsToggleButtonLeft() : base()
		{
		}

		protected override void doAwake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_event";
			info.layout = "event_sw_ev_btn_gl_anim_layout";
			info.anim_list.Add( "event_sw_ev_btn_gl_anim_anim" );
			info.pack_list.Add( "event_pack" );
			AddBundleFileInfo( info );
		}
		
		protected override void doInitialize()
		{
			// Left variant maps to the "gl0" and "gl1" views.
			m_base = (AbsoluteLayout)layout.Root.FindViewById("gl0");
 			m_base_light = (AbsoluteLayout)layout.Root.FindViewById("gl0_light");
 			m_active = (AbsoluteLayout)layout.Root.FindViewById("gl1");
		}
	}

	// ************************************************
	// ボタンの選択し右側にくるときの表示
	// ************************************************
	public class clQGuiEventPartsToggleButtonRight : clQGuiEventPartsToggleButtonBase
	{

		public clQGuiEventPartsToggleButtonRight() : base()
		{
		}

		protected override void doAwake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_event";
			info.layout = "event_sw_ev_btn_g_anim_layout";
			info.anim_list.Add( "event_sw_ev_btn_g_anim_anim" );
			info.pack_list.Add( "event_pack" );
			AddBundleFileInfo( info );
		}
		
		protected override void doInitialize()
		{
			// Right variant maps to the "g0" and "g1" views.
			m_base = (AbsoluteLayout)layout.Root.FindViewById("g0");
 			m_base_light = (AbsoluteLayout)layout.Root.FindViewById("g0_light");
 			m_active = (AbsoluteLayout)layout.Root.FindViewById("g1");
		}
	}


	// ************************************************
	// ボタンの選択し左側にくるときの表示:大きめボタン
	// ************************************************
	public class clQGuiEventPartsToggleButtonLeftLarge : clQGuiEventPartsToggleButtonBase
	{

		public clQGuiEventPartsToggleButtonLeftLarge() : base()
		{
		}

		protected override void doAwake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_event";
			info.layout = "event_sw_ev_btn_cl_anim_layout";
			info.anim_list.Add( "event_sw_ev_btn_cl_anim_anim" );
			info.pack_list.Add( "event_pack" );
			AddBundleFileInfo( info );
		}
		
		protected override void doInitialize()
		{
			// Large left variant maps to the "btn_cl" views and the "cl0_light" highlight.
			m_base = (AbsoluteLayout)layout.Root.FindViewById("btn_cl_0");
 			m_base_light = (AbsoluteLayout)layout.Root.FindViewById("cl0_light");
 			m_active = (AbsoluteLayout)layout.Root.FindViewById("btn_cl_1");
		}
		
		/// <summary>
		/// Same as the base SetText, but the text sprite sits in a view named "txt" instead of
		/// "btntxt".
		/// </summary>
		public override void SetText( int type, bool is_active )
		{
			TexUVList uv_list = uvMan.GetTexUVList( "event_pack" );
			string  tex_id = getButtonTextureID( type, is_active );
			
			if( tex_id != string.Empty )
			{
				m_BtntxtType = type;
				((ImageView)m_base.FindViewById("txt") ).SetTexture( uv_list, uvMan.GetUVData( tex_id ) );
				((ImageView)m_active.FindViewById("txt") ).SetTexture( uv_list, uvMan.GetUVData( tex_id ) );
			}
		}
	}

	// ************************************************
	// ボタンの選択し右側にくるときの表示:大きめボタン
	// ************************************************
	public class clQGuiEventPartsToggleButtonRightLarge : clQGuiEventPartsToggleButtonBase
	{

		public clQGuiEventPartsToggleButtonRightLarge() : base()
		{
		}

		protected override void doAwake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_event";
			info.layout = "event_sw_ev_btn_c_anim_layout";
			info.anim_list.Add( "event_sw_ev_btn_c_anim_anim" );
			info.pack_list.Add( "event_pack" );
			AddBundleFileInfo( info );
		}
		
		protected override void doInitialize()
		{
			// Large right variant maps to the "btn_c" views and also takes its highlight from
			// "cl0_light".
			m_base = (AbsoluteLayout)layout.Root.FindViewById("btn_c_0");
 			m_base_light = (AbsoluteLayout)layout.Root.FindViewById("cl0_light");
 			m_active = (AbsoluteLayout)layout.Root.FindViewById("btn_c_1");
		}
		
		/// <summary>
		/// Same as the large left override: writes the sprite into the "txt" views of both layouts.
		/// </summary>
		public override void SetText( int type, bool is_active )
		{
			TexUVList uv_list = uvMan.GetTexUVList( "event_pack" );
			string  tex_id = getButtonTextureID( type, is_active );
			
			if( tex_id != string.Empty )
			{
				m_BtntxtType = type;
				((ImageView)m_base.FindViewById("txt") ).SetTexture( uv_list, uvMan.GetUVData( tex_id ) );
				((ImageView)m_active.FindViewById("txt") ).SetTexture( uv_list, uvMan.GetUVData( tex_id ) );
			}
		}
	}
}
