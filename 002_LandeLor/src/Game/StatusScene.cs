/*
 * Builds and runs a profile screen for one user, chosen by the user ID in the global status-scene
 * info. DoAwake sends the status request and loads the GUIs, then DoUpdate steps the AsyncDataLoad
 * coroutine once per frame; when it finishes, button touches are permitted and the scene moves to
 * its update state. The screen takes one of two layouts: the player's own profile, with rename,
 * invitation code and comment editing, or another user's, with follow, block and forum. Each
 * button is a nested InputDelegate whose OffEdgeFunc locks surrounding touch input and whose
 * AnimeEndFunc starts a coroutine in one of the m_async_* fields, which DoUpdate advances by hand.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game.Common;

namespace LandeLor.Game
{
	/// <summary>
	/// Scene state lives in instance fields that the nested delegates read and write through casts
	/// of ParentScene, so each of those delegates assumes its parent is a StatusScene (the forum
	/// and caption delegates only need a LocalSceneBase). No coroutine here is started with Unity's
	/// StartCoroutine; each one is advanced by calling MoveNext in DoUpdate.
	/// </summary>
	public class StatusScene : LocalSceneBase
	{
		/// <summary>クラス : ステータスフォローデリゲートクラス</summary>
		private class StatusFollowDelegate : InputDelegate
		{
			/// <summary> コンストラクタ </summary>
			public StatusFollowDelegate( LandeLor.Core.MainSceneBase parent ) : base( parent ) {}

			/// <summary>範囲外デリゲート</summary>
			public override bool OffEdgeFunc( params object[] param )
			{
				// キャプションコンポーネントをタッチ不可に
				BelratorGlobal.Instance.Caption.EnableTouchCheck( false, true );
				// メインメニューをタッチ不可に
				BelratorGlobal.Instance.SetMainMenuEnableTouchCheck( false );
				// シーンのタッチ許可
				( (StatusScene)ParentScene ).permitBtnTouch = false;
				
				// The matching unlock is in DoUpdate, which turns the caption, main menu and
				// permitBtnTouch back on when m_async_follow finishes.
				return false;
			}

			/// <summary>アニメ終了デリゲート</summary>
			public override bool AnimeEndFunc( params object[] param )
			{
				// Casts to StatusScene to reach its private fields, which a nested class may
				// access. m_bIsWaitConnect is set by the request coroutines while a follow or
				// block call is in flight, so a tap during that time starts nothing.
				StatusScene parent=(StatusScene)ParentScene;
				// 機能ガイドコンポーネントをタッチ不可に
				parent.m_gui.EnableTouchCheck( false, true );
				// フォロー解除かフォローリクエストの非同期関数を呼ぶ
				if( !parent.m_bIsWaitConnect )
				{
					// The first parameter must be a bool: true starts UnfollowRequest, false
					// starts FollowRequest. The coroutine is only created here; DoUpdate advances
					// it.
					if( (bool)param[ 0 ] )
					{
						parent.m_async_follow = parent.UnfollowRequest();
					}
					else
					{
						parent.m_async_follow = parent.FollowRequest();
					}
				}
				return false;
			}
		}

		/// <summary>クラス : ステータスブロックデリゲートクラス</summary>
		private class StatusBlockDelegate : InputDelegate
		{
			/// <summary> コンストラクタ </summary>
			public StatusBlockDelegate( LandeLor.Core.MainSceneBase parent ) : base( parent ) {}

			/// <summary>範囲外デリゲート</summary>
			public override bool OffEdgeFunc( params object[] param )
			{
				// キャプションコンポーネントをタッチ不可に
				BelratorGlobal.Instance.Caption.EnableTouchCheck( false, true );
				// メインメニューをタッチ不可に
				BelratorGlobal.Instance.SetMainMenuEnableTouchCheck( false );
				// シーンのタッチ許可
				( (StatusScene)ParentScene ).permitBtnTouch = false;
				// The unlock is done in DoUpdate when m_async_block finishes.
				return false;
			}

			/// <summary>アニメ終了デリゲート</summary>
			public override bool AnimeEndFunc( params object[] param )
			{
				// Same flow as the follow delegate but for the block state. Follow and block
				// requests share m_bIsWaitConnect, so a pending follow call also keeps a block
				// request from starting, and the other way round.
				StatusScene parent=(StatusScene)ParentScene;
				// 機能ガイドコンポーネントをタッチ不可に
				parent.m_gui.EnableTouchCheck( false, true );
				// ブロック解除かブロックリクエストの非同期関数を呼ぶ
				if( !parent.m_bIsWaitConnect )
				{
					// true starts UnblockRequest, false starts BlockRequest.
					if( (bool)param[ 0 ] )
					{
						parent.m_async_block = parent.UnblockRequest();
					}
					else
					{
						parent.m_async_block = parent.BlockRequest();
					}
				}
				return false;
			}
		}
		/// <summary>クラス : ステータスアニメーション終了掲示板デリゲートクラス</summary>
		private class StatusForumDelegate : InputDelegate
		{
			/// <summary> コンストラクタ </summary>
			public StatusForumDelegate( LandeLor.Core.MainSceneBase parent ) : base( parent ) {}

			/// <summary>アニメーション終了デリゲート</summary>
			public override bool AnimeEndFunc( params object[] param )
			{
				LocalSceneBase scene = (LocalSceneBase)ParentScene;
				// Leave hides this scene's GUIs and pops it from the parent list; the forum scene
				// is then created through the same object.
				scene.Leave();
				scene.CreateLocalScene( "UserForumScene" );
				return false;
			}
		}
		/// <summary>クラス : キャプションのボタンが押されたときの挙動クラス</summary>
		private class CaptionButtonDelegate : InputDelegate
		{
			/// <summary> コンストラクタ </summary>
			public CaptionButtonDelegate( LandeLor.Core.MainSceneBase parent ) : base( parent ) { }

			/// <summary>アニメーション終了デリゲート</summary>
			public override bool AnimeEndFunc( params object[] param )
			{
				LocalSceneBase parent = (LocalSceneBase)ParentScene;
				// The caption button exits the screen: Leave hides the GUIs and pops this scene
				// from the parent list.
				parent.Leave();
				return false;
			}
		}
		/// <summary>クラス : テキスト入力デリゲート </summary>
		private class TextInputDelegate : InputDelegate
		{
			/// <summary> コンストラクタ </summary>
			public TextInputDelegate( LandeLor.Core.MainSceneBase parent ) : base( parent ) {}
			
			/// <summary>アニメーション終了デリゲート</summary>
			public override bool AnimeEndFunc( params object[] param )
			{
				( (StatusScene)ParentScene ).m_async_func = AsyncFunc();
				// Assigning replaces whatever was in m_async_func; an enumerator it held is
				// dropped and no longer advanced.
				return false;
			}

			IEnumerator AsyncFunc()
			{
				StatusScene scene = (StatusScene)ParentScene;
				// Opens the keyboard with empty text, unlike CommentEditDelegate, which starts
				// from the current comment.
				scene.AwakeKeyboard( string.Empty );
				// IsKeyboardEnd reads keyboard.done, so this polls once per DoUpdate until the
				// user closes the keyboard.
				while( !scene.IsKeyboardEnd() )
				{
					yield return null;
				}
				// Copies the typed text into the comment popup and clears the keyboard text.
				scene.FinishCommentEdit();
			}
		}
		/// <summary>クラス : コメント編集中デリゲート </summary>
		private class CommentEditDelegate : InputDelegate
		{
			/// <summary> コンストラクタ </summary>
			public CommentEditDelegate( LandeLor.Core.MainSceneBase parent ) : base( parent ) {}

			/// <summary>範囲外デリゲート</summary>
			public override bool OffEdgeFunc( params object[] param )
			{
				// Only the main menu is locked here; AnimeEndFunc unlocks it again once the popup
				// opens.
				BelratorGlobal.Instance.SetMainMenuEnableTouchCheck( false );
				return false;
			}
			
			/// <summary>アニメーション終了デリゲート</summary>
			public override bool AnimeEndFunc( params object[] param )
			{
				BelratorGlobal.Instance.SetMainMenuEnableTouchCheck( true );
				StatusScene scene = (StatusScene)ParentScene;
				// Seeds the popup with the comment currently shown, so editing starts from it.
				scene.m_comPop.SetInputText( scene.m_gui.GetCommentText() );
				scene.m_comPop.In();
				scene.m_back.In();
				BelratorGlobal.Instance.Caption.EnableTouchCheck( false, true );
				// Exclusive touch priority for the popup layer. CloseCommentPop pops it, so each
				// open must be matched by one close.
				scene.PushTouchPriority( "POPUP5", "EXCLUSIVE" );
				// m_bIsCommentView makes PushBackKey close this popup instead of leaving the
				// scene.
				scene.m_bIsCommentView = true;

				scene.m_async_func = AsyncFunc();

				return false;
			}

			IEnumerator AsyncFunc()
			{
				StatusScene scene = (StatusScene)ParentScene;
				scene.AwakeKeyboard( scene.m_gui.GetCommentText() );
				while( !scene.IsKeyboardEnd() )
				{
					yield return null;
				}
				scene.FinishCommentEdit();
			}
		}
		/// <summary>クラス : ユーザー名変更デリゲート </summary>
		private class RenameDelegate : InputDelegate
		{
			/// <summary> コンストラクタ </summary>
			public RenameDelegate( LandeLor.Core.MainSceneBase parent ) : base( parent ) {}
			
			/// <summary>範囲外デリゲート</summary>
			public override bool OffEdgeFunc( params object[] param )
			{
				// メインメニューをタッチ不可に
				BelratorGlobal.Instance.SetMainMenuEnableTouchCheck( false );
				// キャプションコンポーネントをタッチ不可に
				BelratorGlobal.Instance.Caption.EnableTouchCheck( false, true );
				// Back is blocked until the name popup has finished animating in.
				// m_isEnableBackRename keeps the edit loop in AsyncFunc running, and PushBackKey
				// clears it to cancel.
				StatusScene scene = (StatusScene)ParentScene;
				scene.IsAbleBack = false;
				scene.m_isEnableBackRename = true;
				return false;
			}

			/// <summary>アニメーション終了デリゲート</summary>
			public override bool AnimeEndFunc( params object[] param )
			{
				StatusScene scene = (StatusScene)ParentScene;
				// The edit button stays disabled until AsyncFunc ends, so the rename flow cannot
				// be started a second time while it runs.
				scene.m_gui.SetEditButtonSetTouchEnabled( false );
				scene.m_async_func = AsyncFunc();
				return false;
			}

			IEnumerator AsyncFunc()
			{
				StatusScene scene = (StatusScene)ParentScene;
				// The name popup and its overlay are created once and kept between renames;
				// DoFinalize deletes them. The overlay sits on POPUP3, below the popup on POPUP4.
				if( scene.m_namePop == null )
				{
					scene.m_namePop = new clQGuiUserNameRegister();
					scene.m_namePop.Load();
					scene.m_namePop.Layer = PostRenderManager.emGuiLayer.POPUP4;
				}
				if( scene.m_qgui_overlay == null )
				{
					scene.m_qgui_overlay = new clQGuiBackGroundOverlay( PostRenderManager.emGuiLayer.POPUP3 );
					scene.m_qgui_overlay.Load();
				}
				// Both GUIs must finish loading before any text is set or any animation starts.
				while( !scene.m_namePop.IsReady() )
				{
					yield return null;
				}
				while( !scene.m_qgui_overlay.IsReady() )
				{
					yield return null;
				}
				scene.m_namePop.SetHeaderText( "T_my_menu", "rename_form_01" );
				scene.m_namePop.SetBodyText( "T_my_menu", "rename_form_02" );
				scene.m_qgui_overlay.In();
				scene.m_namePop.In();
				while( scene.m_namePop.IsAnim() || scene.m_qgui_overlay.IsAnim() )
				{
					yield return null;
				}

				// oldName keeps the name as it was when the popup opened, so a decide press with
				// no change ends the flow without a request.
				string name = scene.GetUserName();
				string oldName = name;
				scene.m_namePop.SetNameText( name );
				// Back becomes usable only now. Pressing it clears m_isEnableBackRename, and the
				// loop ends at its next condition check.
				scene.IsAbleBack = true;

				// Polls the popup once per frame; each pass handles at most one press, either the
				// name plate or the decide button.
				do
				{
					if( scene.m_namePop.IsPushNamePlate() )
					{
						scene.AwakeKeyboard( name );
						while( !scene.IsKeyboardEnd() )
						{
							yield return null;
						}
						name = scene.GetKeyboardText();
						// The typed name is normalized with the rule's user name length before it
						// is shown and later sent.
						name = LanbeTix.Singleton<TextReplace>.Instance.NameNormalize( name, Singleton<BelratorGlobal>.Instance.Rule.UserNameLength );
						scene.m_namePop.SetNameText( name );
					}
					else if( scene.m_namePop.IsPushDecide() )
					{
						// 名前の変更がなければ処理終了
						if( name == oldName )
						{
							// Name unchanged: leave the loop and close without contacting the
							// server.
							break;
						}
						if( string.IsNullOrEmpty( name ) )
						{	// 「エラー」「まだ設定されていません」
							scene.GetPopupWindow1().SetText( "T_my_menu", "rename_form_00" );
							scene.GetPopupWindow1().In();
							while( scene.GetPopupWindow1().GetTouchButton() == -1 )
							{
								yield return null;
							}
							// 名前入力画面の表示に戻る
							scene.GetPopupWindow1().Out();
							// continue in a do-while jumps to the condition, so the loop keeps
							// running while m_isEnableBackRename is still true.
							continue;
						}
						
						// 送信
						LandeLor.Net.StatusRename sr = new LandeLor.Net.StatusRename();
						sr.request_.NewName = name;
						// The StatusRename request is local to this coroutine and is polled until
						// IsRun turns false.
						sr.Send();

						while( sr.IsRun() )
						{
							yield return null;
						}

						// Only response code 0 updates the stored and displayed name. Any other
						// code just closes the popup and keeps the old name.
						if( sr.GetResponseCode() == 0 )
						{
							scene.SetUserName( name );
						}
						// After a send, whether it succeeded or not, the loop ends.
						break;
					}
					yield return null;
				}while( scene.m_isEnableBackRename );

				// Reached by break or by a back press that cancelled the flow. The flag is cleared
				// either way, so a later back press does not take the rename branch.
				scene.m_isEnableBackRename = false;
				scene.m_qgui_overlay.Out();
				scene.m_namePop.Out();
				while( scene.m_namePop.IsAnim() || scene.m_qgui_overlay.IsAnim() )
				{
					yield return null;
				}
				// The locks set in OffEdgeFunc and AnimeEndFunc are undone only after both close
				// animations have finished.
				BelratorGlobal.Instance.SetMainMenuEnableTouchCheck( true );
				BelratorGlobal.Instance.Caption.EnableTouchCheck( true, true );
				scene.IsAbleBack = true;
				scene.m_gui.SetEditButtonSetTouchEnabled( true );
			}
		}
		/// <summary>クラス : 招待コード通知デリゲート </summary>
		private class InvitationCodeDelegate : InputDelegate
		{
			private string	message;
			private string	invCode;
			/// <summary> コンストラクタ </summary>
			public InvitationCodeDelegate( LandeLor.Core.MainSceneBase parent , string invCode ) : base( parent )
			{
				this.invCode = invCode;
				// The message is built once, at construction, by replacing {%code} with the code.
				// If the lookup returns null or empty, message is kept as returned and no
				// replacement is made.
				message = LanbeTix.Singleton<MessageManager>.Instance.GetMessage( "T_my_menu", "inv_code_form_00" );
				if( !string.IsNullOrEmpty( message ) )
				{
					message = message.Replace( "{%code}" , invCode );
				}

			}
			/// <summary>範囲外デリゲート</summary>
			public override bool OffEdgeFunc( params object[] param )
			{
				// メインメニューをタッチ不可に
				BelratorGlobal.Instance.SetMainMenuEnableTouchCheck( false );
				return false;
			}
			
			/// <summary>アニメーション終了デリゲート</summary>
			public override bool AnimeEndFunc( params object[] param )
			{
				// メインメニューをタッチ可に
				BelratorGlobal.Instance.SetMainMenuEnableTouchCheck( true );
				// The text is set now; AsyncFunc animates PopWin2 in on its first step from
				// DoUpdate.
				BelratorGlobal.Instance.PopWin2.SetText(message);
				
				( (StatusScene)ParentScene ).m_async_func = AsyncFunc();
				
				return false;
			}
			
			IEnumerator AsyncFunc()
			{
				BelratorGlobal.Instance.PopWin2.In();
				int result;
				while(true)
				{
					// GetTouchButton stays negative until a button is pressed.
					result = BelratorGlobal.Instance.PopWin2.GetTouchButton();
					if( result >= 0 )
					{
						break;
					}
					yield return null;
				}
				//OKの場合
				if( result == 0 )
				{
					// Button 0 copies the invitation code to the clipboard; any other button only
					// closes the popup.
					BelratorGlobal.Instance.SetTextToClipboard( invCode );
				}
				BelratorGlobal.Instance.PopWin2.Out();
				// Waits for the close animation, so the coroutine ends only once PopWin2 is fully
				// out.
				while(true)
				{
					if( BelratorGlobal.Instance.PopWin2.IsAnim() == false )
					{
						break;
					}
					yield return null;
				}
			}
		}
		/// <summary>クラス : コメント編集OKデリゲート</summary>
		private class CommentEditOkDelegate : InputDelegate
		{
			/// <summary> コンストラクタ </summary>
			public CommentEditOkDelegate( LandeLor.Core.MainSceneBase parent ) : base( parent ) {}

			/// <summary>アニメーション終了デリゲート</summary>
			public override bool AnimeEndFunc( params object[] param )
			{
				// Closes the popup, then sends the edited comment. CommentRequest reads the text
				// back from m_comPop, so the popup's input text must still be set at this point.
				StatusScene scene = (StatusScene)ParentScene;
				scene.CloseCommentPop();
				scene.CommentRequest();
				return false;
			}
		}
		/// <summary>クラス : コメント編集前に戻る</summary>
		private class CommentEditBackDelegate : InputDelegate
		{
			/// <summary> コンストラクタ </summary>
			public CommentEditBackDelegate( LandeLor.Core.MainSceneBase parent ) : base( parent ) {}
			
			/// <summary>アニメーション終了デリゲート</summary>
			public override bool AnimeEndFunc( params object[] param )
			{
				// Closes the popup without sending. CommentEditDelegate resets the input text from
				// the shown comment the next time it opens the popup.
				StatusScene scene = (StatusScene)ParentScene;
				scene.CloseCommentPop();
				return false;
			}
		}
		/// <summary>応援本QmGUI</summary>
		private clQGuiStatusMenu				m_gui;
		/// <summary>応援本フィルターGUI</summary>
		private clQGuiBackGroundOverlay			m_back;
		/// <summary>コメント記入ポップアップGUI</summary>
		private clQGuiStatusComPop				m_comPop;
		/// <summary>名前変更ポップアップGUI</summary>
		private clQGuiUserNameRegister			m_namePop;
		/// <summary>非常駐ポップアップオーバーレイ用GUI（名前変更で使用する）</summary>
		private clQGuiBackGroundOverlay			m_qgui_overlay;
		/// <summary>成果パネル群</summary>
		private List<clQGuiPerformancePanel>	m_panels;

		/// <summary>モンスターデータ</summary>
		private ExcelDataStructure.stMonsterList	m_MonstList;
		/// <summary>モンスターUV</summary>
		private TexUVList							m_MonstUV;
		/// <summary>
		/// UV data for the monster icon, filled together with m_MonstUV in AsyncDataLoad.
		/// </summary>
		private TexUVData							m_MonstUVData;
		/// <summary>
		/// Loaded first in AsyncDataLoad; the result panels are created only after it reports
		/// ready.
		/// </summary>
		private clQGuiPerformancePanel				m_preload=new clQGuiPerformancePanel();

		/// <summary>非同期処理ステータスシーン用</summary>
		IEnumerator m_async_func;
		/// <summary>
		/// DoUpdate advances each m_async_* slot on its own, so a comment response check (this
		/// slot), a follow or block request and a popup can all run in the same frames.
		/// </summary>
		IEnumerator	m_async_req;
		IEnumerator m_async_follow;
		IEnumerator m_async_block;
		/// <summary>
		/// Holds the popup coroutine for an over-length comment.
		/// </summary>
		IEnumerator m_async_pop;

		/// <summary>通信中フラグ（フォロー＆ブロック）</summary>
		private bool m_bIsWaitConnect = false;
		/// <summary>コメント編集フラグ </summary>
		private bool m_bIsCommentView = false;
		/// <summary>名前の編集中を表すフラグ</summary>
		private bool m_isEnableBackRename = false;
		
		/// <summary>プロトコル：ステータス更新</summary>
		private LandeLor.Net.StatusShow	m_ProtoShow;
		/// <summary>プロトコル：ステータス編集</summary>
		private LandeLor.Net.StatusEdit	m_ProtoEdit;
		/// <summary>プロトコル：フォロー</summary>
		private LandeLor.Net.FriendFollow	m_ProtoFollow;
		/// <summary>プロトコル：フォロー解除</summary>
		private LandeLor.Net.FriendUnfollow	m_ProtoUnfollow;
		/// <summary>プロトコル：ブロック</summary>
		private LandeLor.Net.UserForumBlock	m_ProtoBlock;
		/// <summary>プロトコル：ブロック解除</summary>
		private LandeLor.Net.UserForumUnblock	m_ProtoUnblock;
		/// <summary>通信結果</summary>
		private int						m_iResultRes = 0;
		
		/// <summary>ユーザー名</summary>
		private string m_userName;

		/// <summary>キーボードアクセス状態か</summary>
		private bool isKeyboard = false;

		/// <summary>キーボードアクセス</summary>
		private TouchScreenKeyboard keyboard;

		/// <summary> コンストラクタ </summary>
		public StatusScene( LocalSceneList parent ) : base( parent )
		{
			// Button touches stay refused until AsyncDataLoad has finished and DoUpdate switches
			// to the update state.
			SetPermitBtnTouch( false );
		}
		/// <summary>コメント編集の終了</summary>
		private void FinishCommentEdit()
		{
			// Null and empty keyboard text both end up as an empty input text.
			if( ( keyboard.text != null ) && ( keyboard.text != string.Empty ) )
			{
				m_comPop.SetInputText( keyboard.text );
			}
			else
			{
				string result = string.Empty;
				m_comPop.SetInputText( result );
			}
			// Undoes the lock set by the no-argument AwakeKeyboard.
			m_comPop.EnableTouchCheck( true, true );
			clearKeyboardText();
		}
		
		/// <summary>コメント編集を終了して応援本画面に戻り、背景を消去する</summary>
		private void CloseCommentPop()
		{
			// Reverses CommentEditDelegate's opening steps: hides the popup and overlay, unlocks
			// the caption and pops the exclusive touch priority pushed there.
			m_comPop.Out();
			m_back.Out();
			BelratorGlobal.Instance.Caption.EnableTouchCheck( true, true );
			PopTouchPriority();
			m_bIsCommentView = false;
		}

		/// <summary>バックキー押下時の処理をコールする</summary>
		public override void PushBackKey()
		{
			// Back is ignored while IsAbleBack is false, while the loading flag is set
			// (AsyncDataLoad holds it during loading) or before button touches are permitted.
			if( ( IsAbleBack == true ) && ( GameManager.Instance.LoadingInfo == false ) && ( PermitBtnTouch() == true ) )
			{
				// Order matters: an open comment popup is closed first, then a running rename is
				// cancelled, and only otherwise does the scene leave.
				if( m_bIsCommentView == true )
				{	// 応援本のコメント変更画面ならば、一つ前の画面に戻る
					CloseCommentPop();
				}
				else if( m_isEnableBackRename == true )
				{	// 名前の編集中だったら、編集を終了させる
					// Clearing the flag ends the rename loop in RenameDelegate. IsAbleBack stays
					// false until that coroutine's closing steps set it again.
					m_isEnableBackRename = false;
					IsAbleBack = false;
				}
				else
				{
					Leave();
				}
			}
		}

		/// <summary>初期化関数</summary>
		public override void DoAwake()
		{
			// The protocols must exist before m_ProtoShow is used below.
			CreateProtocol();
			
			m_gui = new clQGuiStatusMenu();
			m_gui.Load();
			// The overlay on POPUP4 sits under the comment popup on POPUP5.
			m_back = new clQGuiBackGroundOverlay( PostRenderManager.emGuiLayer.POPUP4 );
			m_back.Load();
			m_comPop = new clQGuiStatusComPop( PostRenderManager.emGuiLayer.POPUP5 );
			m_comPop.Load();
			
			m_panels = new List<clQGuiPerformancePanel>();
			
			// プリロードGUIの初期化
			m_preload = new clQGuiPerformancePanel();
			m_preload.Load();
			
			BelratorGlobal.Instance.CreateStaticLayout();
			
			m_MonstList = new ExcelDataStructure.stMonsterList();
			
			BelratorGlobal.Instance.Caption.SetDelegate( new CaptionButtonDelegate( this ) );

			// The status request is sent now; AsyncDataLoad waits for it before building anything
			// from the response.
			long userid=BelratorGlobal.Instance.InStatusSceneInfo.UserId;
			m_ProtoShow.request_.UserId=userid;
			m_ProtoShow.Send();
			
			// Once m_async_func is set, DoUpdate stops calling DoAwake and starts stepping the
			// loader.
			m_async_func = AsyncDataLoad();
		}

		/// <summary>更新関数</summary>
		public override void DoUpdate()
		{
			// In the awake state, DoUpdate first calls DoAwake while m_async_func is null, then
			// steps the loader once per frame. In the frame the loader reports finished, touch is
			// permitted and the state moves to update.
			switch(SceneState)
			{
			//-------------------------
			//初期化中
			//-------------------------
			case STATE.eState_Awake:
				//非同期メソッドを呼び出す
				if( m_async_func == null ){
					DoAwake();
				}else{
					//実行中の場合は更新継続
					if( m_async_func.MoveNext() )
					{
						return;
					}
					//許可を入れる
					SetPermitBtnTouch( true );
					//終了になったら更新に移行
					SceneState = STATE.eState_Update;
				}
				break;
			//-------------------------
			//更新中
			//-------------------------
			case STATE.eState_Update:
				//非同期メソッドを呼び出す
				if( m_async_func != null )
				{
					// Each finished coroutine is set to null so it is not stepped again.
					if( m_async_func.MoveNext() == false )
					{
						//終了になったのでリスト解除
						m_async_func = null;
					}
				}
				if( m_async_req != null )
				{
					if( m_async_req.MoveNext() == false )
					{
						m_async_req = null;
					}
				}
				if( m_async_follow != null )
				{
					if( m_async_follow.MoveNext() == false )
					{
						// The touch locks from the follow delegate's OffEdgeFunc are lifted here,
						// after the request coroutine ends by any path; the block slot below does
						// the same.
						m_async_follow = null;
						//キャプションコンポーネントをタッチ可に
						BelratorGlobal.Instance.Caption.EnableTouchCheck( true, true );
						//メインメニューをタッチ可に
						BelratorGlobal.Instance.SetMainMenuEnableTouchCheck( true );
						// シーンのタッチ許可
						permitBtnTouch = true;
					}
				}
				if( m_async_block != null )
				{
					if( m_async_block.MoveNext() == false )
					{
						m_async_block = null;
						//キャプションコンポーネントをタッチ可に
						BelratorGlobal.Instance.Caption.EnableTouchCheck( true, true );
						//メインメニューをタッチ可に
						BelratorGlobal.Instance.SetMainMenuEnableTouchCheck( true );
						// シーンのタッチ許可
						permitBtnTouch = true;
					}
				}
				if( m_async_pop != null )
				{
					if( m_async_pop.MoveNext() == false )
					{
						m_async_pop = null;
					}
				}
				break;
			}
			// Runs in every state, so isKeyboard is cleared in the frame the keyboard reports
			// done.
			CheckKeyboardEnd();
		}

		/// <summary>更新関数 ：Gui更新専用。OnGuiの頭に呼ぶ</summary>
		public override void OnGuiUpdate()
		{
		}

		/// <summary>スリープ関数 ：表示OFF</summary>
		public override void Sleep()
		{
			// Sleep and Resume hide and show the caption, main GUI and panels without deleting
			// them.
			BelratorGlobal.Instance.Caption.Off();
			m_gui.Off();
			
			foreach( clQGuiPerformancePanel panel in m_panels )
			{
				panel.Off();
			}
		}

		/// <summary>レジューム関数：表示ON</summary>
		public override void Resume()
		{
			BelratorGlobal.Instance.Caption.In();
			m_gui.In();
			
			foreach( clQGuiPerformancePanel panel in m_panels )
			{
				panel.In();
			}
		}
		
		/// <summary>離脱関数：Guiを飛ばす</summary>
		public override void Leave()
		{
			// Release only hides the GUIs; deleting them is left to DoFinalize.
			Release();
			Parent.PopScene();
		}

		/// <summary>リリース関数：Guiを飛ばす</summary>
		public override void Release()
		{
			// The null checks let Release run even if DoAwake never finished creating the GUIs.
			if( BelratorGlobal.Instance.Caption != null ) BelratorGlobal.Instance.Caption.Off();
			if( m_gui != null ) m_gui.Off();
			if( m_back != null ) m_back.Off();
			
			if( m_panels != null ){
				foreach( clQGuiPerformancePanel panel in m_panels )
				{
					panel.Off();
				}
			}
		}

		/// <summary>終了要求が来ているか</summary>
		public override void DoFinalize()
		{
			// Deletes each GUI the scene created, including the rename popup and overlay made on
			// first use, and skips any that were never created.
			if( m_gui != null )
			{
				m_gui.Delete();
			}
			if( m_back != null )
			{
				m_back.Delete();
			}
			if( m_comPop != null )
			{
				m_comPop.Delete();
			}
			if( m_namePop != null )
			{
				m_namePop.Delete();
			}
			if( m_qgui_overlay != null )
			{
				m_qgui_overlay.Delete();
			}
			if( m_preload != null )
			{
				m_preload.Delete();
			}
			if( m_panels != null )
			{
				foreach( clQGuiPerformancePanel panel in m_panels )
				{
					panel.Delete();
				}
			}
		}
		
		/// <summary>キーボードのアクセスを起動</summary>
		public void AwakeKeyboard()
		{
			// This overload also locks the comment popup and always starts from the comment shown
			// in m_gui; FinishCommentEdit unlocks it.
			m_comPop.EnableTouchCheck( false, true );
			isKeyboard = true;
			keyboard = TouchScreenKeyboard.Open( m_gui.GetCommentText(), TouchScreenKeyboardType.Default );
		}
		/// <summary>キーボードのアクセスを起動</summary>
		public void AwakeKeyboard( string text )
		{
			// Unlike the overload above, this one leaves the comment popup's touch state
			// unchanged.
			isKeyboard = true;
			keyboard = TouchScreenKeyboard.Open( text, TouchScreenKeyboardType.Default );
		}
		/// <summary>キーボードアクセスを閉じたか確認</summary>
		public void CheckKeyboardEnd()
		{
			// isKeyboard is tested first, so keyboard is not read before any AwakeKeyboard call.
			if( isKeyboard && keyboard.done )
			{
				isKeyboard = false;
			}
		}
		/// <summary>キーボードのアクセスが終了したか</summary>
		public bool IsKeyboardEnd()
		{
			// keyboard is assigned only by AwakeKeyboard, so this accessor and the ones below read
			// a keyboard opened by one of those calls.
			return keyboard.done;
		}
		/// <summary>キーボードアクセスで入力したテキストを取得する</summary>
		public string GetKeyboardText()
		{
			// A null keyboard text is returned as an empty string.
			return keyboard.text == null ? string.Empty : keyboard.text;
		}
		public void clearKeyboardText()
		{
			keyboard.text = string.Empty;
		}

		/// <summary>キーボードアクセスでコメント入力したテキストを取得する</summary>
		public string GetInputText()
		{
			// Returns empty while the comment popup is not ready.
			if( m_comPop.IsReady() )
			{
				return m_comPop.GetInputText();
			}
			return string.Empty;
		}

		/// <summary>キーボードアクセスで編集した文字列の長さを取得する</summary>
		public int GetInputTextLength()
		{
			// Returns 0 until the keyboard is done.
			if( keyboard.done )
			{
				return keyboard.text.Length;
			}
			return 0;
		}
		/// <summary>非同期データ取得</summary>
		IEnumerator AsyncDataLoad()
		{
			//通常処理
			Fps = 300;
			// Fps is raised during loading and restored to DefaultFps at the end; LoadingInfo
			// blocks PushBackKey for the same span.
			GameManager.Instance.LoadingInfo = true;

			// The status response comes first, then the preload panel, because CreatePanels needs
			// the response list.
			while( m_ProtoShow.IsRun() )
			{
				yield return null;
			}
			while( !m_preload.IsReady() )
			{
				yield return null;
			}
			
			// Creates one panel per quiz result in the response.
			CreatePanels();
			
			// Loops until every GUI, the static layout and all panels are ready, the monster icon
			// is present and no asset bundle is loading. Each pass retries the monster lookup,
			// because m_MonstUV can still be null on earlier passes.
			while(
				  !(
					( m_gui.IsReady()                                            ) &&
					( BelratorGlobal.Instance.IsReadyStaticLayout()                  ) &&
					( m_back.IsReady()                                           ) &&
					( IsPanelsReady()                                            ) &&
					( m_MonstUV != null                                          ) &&
					!LanbeTix.Singleton<DlMessageManager>.Instance.IsLoadingAssetBundleData()
				  )
				)
			{
				// モンスターマスタの取得
				int MonstId = (int)m_ProtoShow.response_.MonsterId;
				m_MonstList=BelratorGlobal.Instance.GetExcelMonsterData(MonstId);
				
				// モンスターアイコンの取得
				int MstId = (int)( m_MonstList.m_no % 10000 );
				// The icon id is the master number modulo 10000: for example, m_no 12345 gives
				// 2345, and 345 stays 345.
				m_MonstUV = IconTextureManager.Instance.GetIconTexList( MstId );
				m_MonstUVData = IconTextureManager.Instance.GetIconTexData( MstId );
				
				yield return null;
			}
			
			BelratorGlobal.Instance.Caption.ChangeText( "T_my_menu", "main_midasi2_21" );
			
			if( BelratorGlobal.Instance.Code103 )
			{
				// SetCodeNoUse is called only when Code103 is set.
				m_gui.SetCodeNoUse();
			}
			
			// This is the player's own profile when the requested ID matches the player's ID;
			// otherwise the other-user layout is used.
			if( BelratorGlobal.Instance.InStatusSceneInfo.UserId == BelratorGlobal.Instance.PlayerInfo.m_user_id )
			{
				// The invite code from the response is saved only when no code has been stored
				// yet. Later visits keep the saved value, and that value is what
				// InvitationCodeDelegate receives.
				if( clSaveData.Instance.InviteCode == string.Empty )
				{
					clSaveData.Instance.InviteCode = m_ProtoShow.response_.Code;
					clSaveData.Instance.Export();
				}
				m_gui.SelectStatusType( 1 );
				// Status type 1 with the own-profile delegates; the comment popup gets the OK,
				// back and keyboard-input delegates.
				m_gui.SetDelegate( new RenameDelegate( this ), new InvitationCodeDelegate( this, clSaveData.Instance.InviteCode ), new CommentEditDelegate( this ), new CommentEditOkDelegate( this ), new CommentEditBackDelegate( this ),new TextInputDelegate( this) );
				m_comPop.SetDelegate( new CommentEditOkDelegate( this ), new CommentEditBackDelegate( this ), new TextInputDelegate( this ) );
			}
			else
			{
				// Follow and Block are shown as set only when the response value is exactly 1.
				if( m_ProtoShow.response_.Follow == 1 )
				{
					m_gui.SetFollowState( true );
				}
				else
				{
					m_gui.SetFollowState( false );
				}
				if( m_ProtoShow.response_.Block == 1 )
				{
					m_gui.SetBlockState( true );
				}
				else
				{
					m_gui.SetBlockState( false );
				}
				m_gui.SelectStatusType( 0 );
				// Status type 0 with the follow, block and forum delegates. Here the comment
				// popup's first delegate is CommentEditDelegate instead of CommentEditOkDelegate.
				m_gui.SetDelegate( new StatusFollowDelegate( this ), new StatusBlockDelegate( this ), new StatusForumDelegate( this ), new CommentEditOkDelegate( this ), new CommentEditBackDelegate( this ),new TextInputDelegate( this) );
				m_comPop.SetDelegate( new CommentEditDelegate( this ), new CommentEditBackDelegate( this ), new TextInputDelegate( this) );
			}

			// Display data is filled only after all the waits, because it reads both the response
			// and the monster record.
			m_gui.ChangeCharaTexture( m_MonstUV, m_MonstUVData );
			m_gui.SetCharaInfo( m_MonstList.m_rarity );
			DoUserInfoSetting();
			DoQuizRecordsSetting();
			DoMonsterInfoSetting();
			m_gui.ShowCommentView( false );
		
			// Showing the GUI and clearing LoadingInfo are the last steps; when this coroutine
			// ends, DoUpdate permits touch.
			m_gui.In();
			BelratorGlobal.Instance.Caption.In();
			GameManager.Instance.LoadingInfo = false;
		
			Fps = DefaultFps;
		}
		
		/// <summary>成果パネル数をサーバーからの応答数に結果の生成</summary>
		private void CreatePanels()
		{
			// Creates no panels while the status request is still running. AsyncDataLoad calls
			// this only after waiting for the request, so the panels are made once.
			if( m_ProtoShow.IsRun() )
			{
				return;
			}
			// An empty result list creates no panels, and IsPanelsReady then returns true at once.
			List<LandeLor.Net.StatusShow.Response.QuizResult> QuizResultList = m_ProtoShow.response_.QuizResultList;
			foreach( LandeLor.Net.StatusShow.Response.QuizResult res in QuizResultList )
			{
				clQGuiPerformancePanel panel = new clQGuiPerformancePanel();
				panel.Load();
				m_panels.Add( panel );
			}
		}
		
		/// <summary>クラス : 状態保持用 </summary>
		public class clUserInfo
		{
			/// <summary>
			/// Filled by DoUserInfoSetting from the status response; only level, name, code and
			/// comment are set there.
			/// </summary>
			public long level;
			public string name;
			public string code;
			public string comment;
			public long follow;
			public long fllower;
			public long block;
		}
		
		/// <summary> プレイヤー情報のセット</summary>
		public void DoUserInfoSetting()
		{
			StatusScene.clUserInfo info = new StatusScene.clUserInfo();
			info.level = m_ProtoShow.response_.Level;
			info.name = m_ProtoShow.response_.Name;
			info.code = m_ProtoShow.response_.Code;
			info.comment = m_ProtoShow.response_.Comment;
			
			// m_userName is where the rename flow starts from, and the follow and block popups
			// insert it as the other user's name.
			m_userName = m_ProtoShow.response_.Name;
			// The level is cast from long to int.
			m_gui.ChangePlayerInfo( (int)info.level, info.name, info.code, info.comment );
			DebugLog( info.code );
		}
		
		/// <summary>ユーザー名のゲッター</summary>
		public string GetUserName()
		{
			return m_userName;
		}
		/// <summary>ユーザー名のセッター</summary>
		public void SetUserName( string name )
		{
			// Updates both the stored name and the name shown in m_gui; the rename flow calls this
			// only after a code-0 response.
			m_userName = name;
			m_gui.ChangePlayerName( name );
		}
		
		/// <summary> 結果表示のセット</summary>
		public void DoQuizRecordsSetting()
		{
			// m_panels is indexed in the same order as the result list, so this relies on
			// CreatePanels having made one panel per result.
			List<LandeLor.Net.StatusShow.Response.QuizResult> QuizResultList = m_ProtoShow.response_.QuizResultList;
			
			int idx = 0;
			foreach( LandeLor.Net.StatusShow.Response.QuizResult res in QuizResultList )
			{
				m_panels[ idx ].ChangePercent( QuizResultList[ idx ].Percentage );
				m_panels[ idx ].In();
				m_panels[ idx ].SetBarFrame( QuizResultList[ idx ].Percentage, 60 );
				// Resource names are one-based: result 0 uses status_name1 and status_bar1_00,
				// result 1 uses status_name2 and status_bar2_00.
				m_panels[ idx ].ChangeName( "status_name" + ( idx + 1 ).ToString() );
				m_panels[ idx ].ChangeBarTexture( "status_bar" + ( idx + 1 ).ToString() + "_00" );
				m_gui.AddPanel( m_panels[ idx ] );
				idx++;
			}
		}
		/// <summary>クラス : モンスター状態保持用 </summary>
		public class clMonsterInfo
		{
			/// <summary>
			/// Filled by DoMonsterInfoSetting, where the id field is not set.
			/// </summary>
			public long id;
			public long level;
			public long hp;
			public long ap;
		}
		
		/// <summary>モンスター情報のセット</summary>
		public void DoMonsterInfoSetting()
		{
			// Reads level, HP and attack from the response and casts each to int for the GUI.
			StatusScene.clMonsterInfo info = new StatusScene.clMonsterInfo();
			info.level = m_ProtoShow.response_.MonsterLevel;
			info.hp = m_ProtoShow.response_.MonsterHp;
			info.ap = m_ProtoShow.response_.MonsterAtk;

			// The three ability slots 0, 1 and 2 are filled from the monster record loaded in
			// AsyncDataLoad.
			DoMonsterQmInfoSetting();
			DoMonsterCmInfoSetting();
			DoMonsterAbInfoSetting();

			m_gui.ChangeCharaLevel( (int)info.level );
			m_gui.ChangeCharaHp( (int)info.hp );
			m_gui.ChangeCharaAttack( (int)info.ap );
		}

		/// <summary>モンスター情報Qmセット</summary>
		private void DoMonsterQmInfoSetting()
		{
			// An id of 0 falls back to the key qm_id_10000; otherwise the key is the prefix plus
			// the id, so 25 gives qm_id_25.
			if( m_MonstList.m_ans_skil_id == 0 )
			{
				m_gui.ChangeAbilityText( 0, "Qm_name", "qm_id_10000" );
			}
			else
			{
				m_gui.ChangeAbilityText( 0, "Qm_name", "qm_id_" + m_MonstList.m_ans_skil_id.ToString() );
			}
		}
		/// <summary>モンスター情報Cmセット</summary>
		private void DoMonsterCmInfoSetting()
		{
			// Same rule for slot 1: an id of 0 uses cm_id_10000.
			if( m_MonstList.m_special_skil_id == 0 )
			{
				m_gui.ChangeAbilityText( 1, "Cm_name", "cm_id_10000" );
			}
			else
			{
				m_gui.ChangeAbilityText( 1, "Cm_name", "cm_id_" + m_MonstList.m_special_skil_id.ToString() );
			}
		}
		/// <summary>モンスター情報Abセット</summary>
		private void DoMonsterAbInfoSetting()
		{
			// Same rule for slot 2: an id of 0 uses ab_id_10000.
			if( m_MonstList.m_slot1_ability_id == 0 )
			{
				m_gui.ChangeAbilityText( 2, "Ab_name", "ab_id_10000" );
			}
			else
			{
				m_gui.ChangeAbilityText( 2, "Ab_name", "ab_id_" + m_MonstList.m_slot1_ability_id.ToString() );
			}
		}

		/// <summary>プログレス用GUI全て準備完了になったか </summary>
		private bool IsPanelsReady()
		{
			// Returns true for an empty list.
			foreach( clQGuiPerformancePanel panel in m_panels )
			{
				if( !panel.IsReady() )
				{
					return false;
				}
			}
			return true;
		}
		
		/// <summary>プロトコルの生成</summary>
		public void CreateProtocol()
		{
			// Creates one object per protocol. The comment, follow, unfollow, block and unblock
			// requests each build a fresh object again before sending.
			m_ProtoShow = new LandeLor.Net.StatusShow();
			m_ProtoEdit = new LandeLor.Net.StatusEdit();
			m_ProtoFollow = new LandeLor.Net.FriendFollow();
			m_ProtoUnfollow = new LandeLor.Net.FriendUnfollow();
			m_ProtoBlock = new LandeLor.Net.UserForumBlock();
			m_ProtoUnblock = new LandeLor.Net.UserForumUnblock();
		}
		/// <summary>コメント更新申請</summary>
		private void CommentRequest()
		{
			// The text read from m_comPop is normalized with a limit of 30 and written back to the
			// popup, so the popup shows what will be sent.
			string comment = GetInputText();
			comment = LanbeTix.Singleton<TextReplace>.Instance.CommentNormalize( comment, 30 );
			m_comPop.SetInputText( comment );
			// No request is sent when the normalized text equals the comment already shown.
			if( comment == m_gui.GetCommentText() ) return;
			// A normalized text of 31 or more characters shows the error popup and is not sent; 30
			// or fewer goes to the server.
			if( comment.Length >= 31 )
			{
				m_async_pop = AsyncPopWindow();
				return;
			}
			
			// A fresh StatusEdit object per request; WaitResultComment polls this field.
			m_ProtoEdit = new LandeLor.Net.StatusEdit();
			m_ProtoEdit.request_.Comment = comment;
			m_ProtoEdit.Send();
			// AsyncCheckResponse, held in m_async_req, applies the result once the response is in.
			m_async_req = AsyncCheckResponse();
		}
		/// <summary>フォロー申請</summary>
		private IEnumerator FollowRequest()
		{
			// A fresh protocol object per request, so an earlier response is not read again.
			m_ProtoFollow = new LandeLor.Net.FriendFollow();
			long userid=BelratorGlobal.Instance.InStatusSceneInfo.UserId;
			m_ProtoFollow.request_.UserId=userid;
			m_ProtoFollow.Send();
			// Keeps the delegates from starting another follow or block request until this
			// coroutine clears the flag.
			m_bIsWaitConnect = true;
			while( m_ProtoFollow.IsRun() ) yield return null;

			// WaitResultFollow returns -1 on a non-zero response code. In that case touch is
			// restored and the coroutine ends, after which DoUpdate also unlocks the caption, main
			// menu and permitBtnTouch.
			if( WaitResultFollow() < 0 )
			{//失敗したら
				m_gui.EnableTouchCheck( true, true );
				BelratorGlobal.Instance.MainMenu.EnableTouchCheck( true, true );
				BelratorGlobal.Instance.Caption.EnableTouchCheck( true, true );
				m_bIsWaitConnect = false;
				yield break;
			}

			while( WaitResultFollow() != 1 ) yield return null;
			// The request has finished with code 0 by this point, so the wait above passes at
			// once. The follow button's delegate is enabled and the in-flight flag is cleared
			// before the result popup appears.
			m_gui.EnbaleFollowBtnDelegate();
			m_bIsWaitConnect = false;

			if( m_ProtoFollow.GetResponseCode() < 0 )
			{	// 本来なら到達しない。レスポンスコードはOK：0 or Error：<0なので
				throw new UnityEngine.UnityException( "Follow Request is Failed !!" );
			}
			
			// The success message takes the other user's name from m_userName.
			string key = LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage( "T_my_menu", "mm_friend_flw_cmn_reg" );
			string mes = LanbeTix.Singleton<TextReplace>.Instance.OtherUsername( key, m_userName );
			GetPopupWindow1().SetText( mes );
			GetPopupWindow1().In();
			while( GetPopupWindow1().GetTouchButton() < 0 ) yield return null;
			// The popup closes on any button index.
			GetPopupWindow1().Out();
			m_gui.EnableTouchCheck( true, true );
			BelratorGlobal.Instance.MainMenu.EnableTouchCheck( true, true );
		}
		/// <summary>フォロー解除申請</summary>
		private IEnumerator UnfollowRequest()
		{
			// Same sequence as FollowRequest, with the unfollow protocol and message key.
			m_ProtoUnfollow = new LandeLor.Net.FriendUnfollow();
			long userid=BelratorGlobal.Instance.InStatusSceneInfo.UserId;
			m_ProtoUnfollow.request_.UserId=userid;
			m_ProtoUnfollow.Send();
			m_bIsWaitConnect = true;
			while( m_ProtoUnfollow.IsRun() ) yield return null;

			if( WaitResultUnfollow() < 0 )
			{//失敗したら
				m_gui.EnableTouchCheck( true, true );
				BelratorGlobal.Instance.MainMenu.EnableTouchCheck( true, true );
				BelratorGlobal.Instance.Caption.EnableTouchCheck( true, true );
				m_bIsWaitConnect = false;
				yield break;
			}

			while( WaitResultUnfollow() != 1 ) yield return null;
			m_gui.EnbaleFollowBtnDelegate();
			m_bIsWaitConnect=false;

			if( m_ProtoUnfollow.GetResponseCode() < 0 )
			{	// 本来なら到達しない。レスポンスコードはOK：0 or Error：<0なので
				throw new UnityEngine.UnityException( "UnFollow Request is Failed !!" );
			}

			string key = LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage( "T_my_menu", "mm_friend_flw_cmn_rel" );
			string mes = LanbeTix.Singleton<TextReplace>.Instance.OtherUsername( key, m_userName );
			GetPopupWindow1().SetText( mes );
			GetPopupWindow1().In();
			while( GetPopupWindow1().GetTouchButton() < 0 ) yield return null;
			GetPopupWindow1().Out();
			m_gui.EnableTouchCheck( true, true );
			BelratorGlobal.Instance.MainMenu.EnableTouchCheck( true, true );
		}
		/// <summary>ブロック申請</summary>
		private IEnumerator BlockRequest()
		{
			// Same sequence as FollowRequest, using the block protocol; the block button's
			// delegate is enabled afterwards.
			m_ProtoBlock = new LandeLor.Net.UserForumBlock();
			long userid=BelratorGlobal.Instance.InStatusSceneInfo.UserId;
			m_ProtoBlock.request_.UserId=userid;
			m_ProtoBlock.Send();
			m_bIsWaitConnect = true;
			while( m_ProtoBlock.IsRun() ) yield return null;
			
			if( WaitResultBlock() < 0 )
			{
				m_gui.EnableTouchCheck( true, true );
				BelratorGlobal.Instance.MainMenu.EnableTouchCheck( true, true );
				BelratorGlobal.Instance.Caption.EnableTouchCheck( true, true );
				m_bIsWaitConnect = false;
				yield break;
			}

			while( WaitResultBlock() != 1 ) yield return null;
			m_gui.EnableBlockBtnDelegate();
			m_bIsWaitConnect=false;
			
			if( m_ProtoBlock.GetResponseCode() < 0 )
			{	// 本来なら到達しない。レスポンスコードはOK：0 or Error：<0なので
				throw new UnityEngine.UnityException( "Block Request is Failed" );
			}

			string key = LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage( "T_my_menu", "mm_friend_blc_cmn_reg" );
			string mes = LanbeTix.Singleton<TextReplace>.Instance.OtherUsername( key, m_userName );
			GetPopupWindow1().SetText( mes );
			GetPopupWindow1().In();
			while( GetPopupWindow1().GetTouchButton() < 0 ) yield return null;
			GetPopupWindow1().Out();
			m_gui.EnableTouchCheck( true, true );
			BelratorGlobal.Instance.MainMenu.EnableTouchCheck( true, true );
		}
		
		/// <summary>解除申請</summary>
		private IEnumerator UnblockRequest()
		{
			// Same sequence as BlockRequest, with the unblock protocol and message key.
			m_ProtoUnblock = new LandeLor.Net.UserForumUnblock();
			long userid=BelratorGlobal.Instance.InStatusSceneInfo.UserId;
			m_ProtoUnblock.request_.UserId=userid;
			m_ProtoUnblock.Send();
			m_bIsWaitConnect = true;
			while( m_ProtoUnblock.IsRun() ) yield return null;

			if( WaitResultUnblock() < 0 )
			{
				m_gui.EnableTouchCheck( true, true );
				BelratorGlobal.Instance.MainMenu.EnableTouchCheck( true, true );
				BelratorGlobal.Instance.Caption.EnableTouchCheck( true, true );
				m_bIsWaitConnect = false;
				yield break;
			}

			while( WaitResultUnblock() != 1 ) yield return null;
			m_gui.EnableBlockBtnDelegate();
			m_bIsWaitConnect=false;

			if( m_ProtoUnblock.GetResponseCode() < 0 )
			{	// 本来なら到達しない。レスポンスコードはOK：0 or Error：<0なので
				throw new UnityEngine.UnityException( "Unblock Request is Failed" );
			}

			string key = LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage( "T_my_menu", "mm_friend_blc_cmn_rel" );
			string mes = LanbeTix.Singleton<TextReplace>.Instance.OtherUsername( key, m_userName );
			GetPopupWindow1().SetText( mes );
			GetPopupWindow1().In();
			while( GetPopupWindow1().GetTouchButton() < 0 ) yield return null;
			GetPopupWindow1().Out();
			m_gui.EnableTouchCheck( true, true );
			BelratorGlobal.Instance.MainMenu.EnableTouchCheck( true, true );
		}
		/// <summary>応答結果取得</summary>
		private int WaitResultComment()
		{
			// Three-state poll: 0 while the request runs, 1 when it finished with response code 0,
			// -1 for any other code. The other WaitResult methods follow the same rule for their
			// own protocol.
			int res = 0;
			if( !m_ProtoEdit.IsRun() )
			{	// 受信完了
				if( m_ProtoEdit.GetResponseCode() == 0 )
				{	// レスポンスコードが 0 はサーバー側の処理が成功
					res = 1; //OK
				}
				else
				{	// レスポンスコードが 0 以外（負数）はサーバー側のエラー
					res = -1;
				}
			}
			return res;
		}
		/// <summary>応答結果取得</summary>
		private int WaitResultFollow()
		{
			int res = 0;
			if( !m_ProtoFollow.IsRun() )
			{	// 受信完了
				if( m_ProtoFollow.GetResponseCode() == 0 )
				{	// レスポンスコードが 0 はサーバー側の処理が成功
					res = 1; //OK
				}
				else
				{	// レスポンスコードが 0 以外（負数）はサーバー側のエラー
					res = -1;
				}
			}
			return res;
		}
		/// <summary>応答結果取得</summary>
		private int WaitResultUnfollow()
		{
			int res = 0;
			if( !m_ProtoUnfollow.IsRun() )
			{	// 受信完了
				if( m_ProtoUnfollow.GetResponseCode() == 0 )
				{	// レスポンスコードが 0 はサーバー側の処理が成功
					res = 1; //OK
				}
				else
				{	// レスポンスコードが 0 以外（負数）はサーバー側のエラー
					res = -1;
				}
			}
			return res;
		}
		/// <summary>応答結果取得</summary>
		private int WaitResultBlock()
		{
			int res = 0;
			if( !m_ProtoBlock.IsRun() )
			{	// 受信完了
				if( m_ProtoBlock.GetResponseCode() == 0 )
				{	// レスポンスコードが 0 はサーバー側の処理が成功
					res = 1; //OK
				}
				else
				{	// レスポンスコードが 0 以外（負数）はサーバー側のエラー
					res = -1;
				}
			}
			return res;
		}
		/// <summary>応答結果取得</summary>
		private int WaitResultUnblock()
		{
			int res = 0;
			if( !m_ProtoUnblock.IsRun() )
			{	// 受信完了
				if( m_ProtoUnblock.GetResponseCode() == 0 )
				{	// レスポンスコードが 0 はサーバー側の処理が成功
					res = 1; //OK
				}
				else
				{	// レスポンスコードが 0 以外（負数）はサーバー側のエラー
					res = -1;
				}
			}
			return res;
		}
		/// <summary>応答結果を処理する非同期関数</summary>
		private IEnumerator AsyncCheckResponse()
		{
			// m_iResultRes must be 0 on entry, and it is reset at the end so the next comment
			// request polls again. Until then it polls once per frame for the edit response.
			while( m_iResultRes == 0 )
			{
				m_iResultRes = WaitResultComment();
				yield return null;
			}
			if( m_iResultRes < 0 )
			{
				// On failure the popup and keyboard text are emptied; on success the shown
				// introduction is set from the popup text.
				m_comPop.SetInputText( string.Empty );
				keyboard.text = string.Empty;
			}
			else
			{
				m_gui.ChangePlayerIntroduction( m_comPop.GetInputText() );
			}
			m_iResultRes = 0;
		}

		/// <summary>コメント不正ワードポップアップ処理</summary>
		private IEnumerator AsyncPopWindow()
		{
			// Shows the error popup for an over-length comment and waits for any button before
			// closing it.
			int touchBtn = -1;
			GetPopupWindow1().SetText( "Net_err", "SV_RESP_CODE_-80000" );
			GetPopupWindow1().In();
			while( touchBtn < 0 )
			{
				touchBtn = GetPopupWindow1().GetTouchButton();
				yield return null;
			}
			GetPopupWindow1().Out();
		}
	}
}
