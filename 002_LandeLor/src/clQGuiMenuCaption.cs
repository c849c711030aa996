/*
 * A header caption with a back button and an optional detail button. DoUpdate enables touch once
 * the in-animation ends. When either button is released, it disables touch, plays a sound and
 * calls that button's delegate OnEdgeFunc. It then waits in ANIM_01 or ANIM_02 until that button
 * reports IsWaiting. After that it re-enables touch, returns to ON_00 and calls AnimeEndFunc. The
 * text setters fill two text slots; ChangeTextForum hides the second slot, and the ChangeText
 * overloads show it again.
 */
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;
using UnityEngine;

namespace LandeLor
{
	public class clQGuiMenuCaption : clQGuiBase
	{
		public enum E_ICON_ID
		{
			E_ICON_JUWEL,
			E_ICON_PLESENT,
			E_ICON_MAX
		}
		
		public clQGuiMenuCaption( PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.POPUP4 ) : base(layer) { }
		
		/** 初期化 */
		protected override void Awake()
		{
			AssetBundleFileInfo afinfo = new AssetBundleFileInfo();
			afinfo.bundle	= "Layout_main";
			afinfo.layout	= "main_root_midasi01_layout";
			
			afinfo.pack_list.Add("main_pack");
			afinfo.anim_list.Add("main_root_midasi01_layout");
			
			AddBundleFileInfo( afinfo );
			
			m_back_button = new clQGuiBackButton();
				
			AddChild( "btn", m_back_button );

			m_detail_button = new clQGuiCaptionDetailButton();
			// The detail button starts unused and appears only after SetEnableDetailButton(true).
			m_detail_button.nouse = true;
			AddChild( "det_btn", m_detail_button );
		}
		
		/** 閉じる */
		public override void Off()
		{
			// The detail button is hidden before the caption closes, so a reopened caption shows
			// it only if it is enabled again.
			SetEnableDetailButton(false);
			base.Off();
		}
		
		/** 更新処理 */
		protected override void DoUpdate()
		{
			TouchInfo tch = InputManager.Instance.GetTouchInfo(0);
			switch( m_phase ) {
			case emPhase.ANIM_IN:
				if ( layout.Root.CheckAnimation() == false ) {
					EnableTouchCheck(true,true);
					m_phase = emPhase.ON_00;
				}
				break;
			case emPhase.ON_00:
			case emPhase.ON_01:
			case emPhase.ON_02:
				// Both buttons are checked in the same update. If both were released, the detail
				// branch runs second and leaves the phase at ANIM_02.
				if ( m_back_button.GetOffEdge() == true ) {
					EnableTouchCheck(false,true);
					GameManager.Instance.SoundManager.PlaySE( SoundManager.eSoundID.SE_CANCEL, false );
					m_phase = emPhase.ANIM_01;
					
					// デリゲート
					if( m_back_delegate != null )
					{
						// OnEdgeFunc is given an empty argument array.
						m_back_delegate.OnEdgeFunc(new object[]{});
					}
				}
				
				if ( m_detail_button.GetOffEdge() == true ) {
					EnableTouchCheck(false,true);
					GameManager.Instance.SoundManager.PlaySE( SoundManager.eSoundID.SE_ENTER, false );
					m_phase = emPhase.ANIM_02;
				
					// デリゲート
					if( m_detail_delegate != null )
					{
						m_detail_delegate.OnEdgeFunc(new object[]{});
					}
				}
				break;
			case emPhase.ANIM_01:
				// Touch stays off until the back button finishes its animation, so a second press
				// cannot be taken in the meantime.
				if( m_back_button.IsWaiting() ) {
					EnableTouchCheck(true,true);
					m_phase = emPhase.ON_00;

					// デリゲート
					if( m_back_delegate != null )
					{
						m_back_delegate.AnimeEndFunc( new object[]{} );
					}
				}
				break;
			case emPhase.ANIM_02:
				if( m_detail_button.IsWaiting() ) {
					EnableTouchCheck(true,true);
					m_phase = emPhase.ON_00;
					
					// デリゲート
					if( m_detail_delegate != null )
					{
						m_detail_delegate.AnimeEndFunc( new object[]{} );
					}
				}
				break;
			case emPhase.ANIM_EN:
				// Off runs only after the out-animation stops, and Off here also hides the detail
				// button.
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
		
		/** テキスト設定 */
		public void ChangeText( string text )
		{
			// The first text slot gets a single space and the text goes in the second slot, shown
			// again if ChangeTextForum hid it.
			SetText( "sw_midasi_midasil", " ", true, false);
			SetText( "sw_midasi_midasil2", text, true, false);
			layout.Root.FindViewByExId( "sw_midasi_midasil2" ).enabled = true;
		}
		public void ChangeText( string bank, string key )
		{
			// This overload looks up the text by bank and key in MessageManager, then does the
			// same as the other overload.
			string text = MessageManager.Instance.GetMessage( bank, key );
			SetText( "sw_midasi_midasil", " ", true, false);
			SetText( "sw_midasi_midasil2", text, true, false);
			layout.Root.FindViewByExId( "sw_midasi_midasil2" ).enabled = true;
		}

		/** ユーザー名を組み込んだ「マネージャー」表記をセットする */
		public void ChangeTextForum( string userName )
		{
			// テキスト情報を取得
			string texts	= LanbeTix.MessageManager.Instance.GetMessage( "T_my_menu", "mm_forum_lbl_biglbl" );

			// ユーザー名を挿入
			string next = LandeLor.Game.TextReplace.Instance.OtherUsername( texts, userName );

			// もう一つの文字を非表示化
			TextView tv = (TextView)layout.Root.FindViewByExId("sw_midasi_midasil2");
			// The cast above already throws for a non-null view of another type, so this test only
			// skips a null result.
			if( tv is TextView )
			{
				tv.enabled = false;
			}
			
			// 1文字の平均幅を求めてTextSizeの平均すら越えたらオーバーサイズを有効にして見た目最優先で表示する
			TextView TV = (TextView)layout.FindViewByExId( "sw_midasi_midasil" );
			// For example, a width of 300 and a text of 20 characters give 15 per character. With
			// a TextSize of 24 that is smaller, so the last SetText argument becomes true.
			float avr_len = TV.Width/next.Length;
			if( avr_len < TV.TextSize )
			{
				SetText( "sw_midasi_midasil", next, false, true);
			}
			else
			{
				SetText( "sw_midasi_midasil", next, false, false);
			}
		}

		/** アイコン設定 */
		private static string[] iconString = {
			"main_midasi_ic_00",
			"main_midasi_ic_01"
		};
		public void ChangeIcon( E_ICON_ID id )
		{
			// Values at or past E_ICON_MAX have no entry in iconString, so they are ignored.
			if( id >= E_ICON_ID.E_ICON_MAX )
			{
				return;
			}
			
			ViewBase vb_icon = layout.Root.FindViewById("icon");
			// If the icon view is missing or is not an ImageView, it is left unchanged.
			if( vb_icon is ImageView ) {
				ImageView iv_icon = ((ImageView)vb_icon);
				// E_ICON_JUWEL uses the first iconString entry and E_ICON_PLESENT the second.
				iv_icon.SetTexture(uvMan.GetTexUVList("main_pack"),uvMan.GetUVData( iconString[(int)id] ));
			}
		}
		
		/** デリゲートセット処理 */
		public void SetDelegate( InputDelegate back )
		{
			m_back_delegate = back;
		}
		/** 詳細ボタンのデリゲートセット処理 */
		public void SetDetailDelegate( InputDelegate detail )
		{
			m_detail_delegate = detail;
		}

		public void SetEnableDetailButton( bool is_enable )
		{
			m_detail_button.nouse = !is_enable;
			
			if(is_enable)
			{
				m_detail_button.In();
			}
			else
			{
				m_detail_button.Off();
			}
		}

		/// <summary>
		/// Either delegate may stay null; every call site checks for null before calling it.
		/// </summary>
		protected InputDelegate	m_back_delegate;
		protected clQGuiBackButton m_back_button;

		protected InputDelegate	m_detail_delegate;
		protected clQGuiCaptionDetailButton m_detail_button;
	};
}
