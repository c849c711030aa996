/*
 * Provides two base screens for a map page: each loads its layout and texture bundles, owns a row
 * of area buttons registered as children "area_00", "area_01" and so on, and runs a phase machine
 * in DoUpdate. After the in-animation it loops "lo_" and enables touch; in ON_00 it scans the
 * buttons for a release, plays the touch effect in ANIM_TOUCH, then resumes watching. Callers poll
 * GetTriggerButtonNo for this frame's press and GetPushingButtonNo for the area being handled.
 * clQGuiMapBaseEx adds a map id, area-name textures, lock, clear, new and mission marks, a press
 * sound, and hooks for map parts.
 */
using System.Collections.Generic;
using LandeLor.Game;

namespace LandeLor
{
	public class clQGuiMapBase : clQGuiBase
	{
		private const int AREA_SUM = 8;

		private string m_layoutRootName;
		private string m_mapName;

		private int m_push_btn_no;
		private int m_trig_btn_no;
		private int m_numArea;	// コース数

		private List<clQGuiMapAreaBtn> m_btn_list;


		//----------------------------------------------------------------------
		public clQGuiMapBase(
				string layoutResource, string textureResource, 
				string layoutRootName, string mapName,
				int numArea = AREA_SUM,
				LanbeTix.Gfx.PostRenderManager.emGuiLayer layer = LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT
		)
		: base( layer )
		{
			//共通テクスチャ
			var fi = new AssetBundleFileInfo();
			fi.bundle = "Layout_map";
			fi.layout = layoutResource;
			fi.pack_list.Add( textureResource );
			AddBundleFileInfo( fi );

			m_layoutRootName = layoutRootName;
			m_mapName = mapName;

			//ボタン
			m_numArea = numArea;
			// Children are named with two-digit indices, so numArea 8 gives "area_00" to
			// "area_07".
			for( int i=0; i<m_numArea; i++ )
			{
				m_btn_list.Add( new clQGuiMapAreaBtn() );
				AddChild(  "area_" + i.ToString( "D02" ),  m_btn_list[i] );
			}
		}

		protected override void Awake()
		{
			m_push_btn_no = -1;
			m_trig_btn_no = -1;

			m_btn_list = new List<clQGuiMapAreaBtn>();
		}

		protected override void Initialize()
		{
			//マップ画像部分を自動更新に
			SetOutScreenUpdate( m_layoutRootName, true );
			SetOutScreenUpdate( m_mapName, true );
		}

		public void SetText( int no, string text )
		{
			if( no < 0 || no >= m_btn_list.Count ) return;
			m_btn_list[no].SetText( text );
		}

		public int GetPushingButtonNo()
		{
			return m_push_btn_no;
		}

		public int GetTriggerButtonNo()
		{
			return m_trig_btn_no;
		}

		public LanbeTix.Gfx.ViewBase FindViewByExId( string name )
		{
			return layout.Root.FindViewByExId( name );
		}

		//-----------------------------------------------
		protected override void DoUpdate()
		{
			// Cleared every frame, so a trigger value lasts only for the frame the press is
			// detected.
			m_trig_btn_no = -1;
			
			switch( m_phase )
			{
				case emPhase.ANIM_IN:	//In再生終了待ち
					if( layout.Root.CheckAnimation() == false )
					{
						layout.Root.StartAllAnimLoop( "lo_" );
						EnableTouchCheck( true, true );
						m_phase = emPhase.ON_00;
					}
					break;

				case emPhase.ON_00:	//ボタンアレア監視
					{
						int push_idx = -1;
						//どこかのアレアがタッチされた
						for( int i=0; i<m_btn_list.Count; i++ )
						{
							if( m_btn_list[i].GetOffEdge() == true ) 
							{
								push_idx = i;

								//タッチチェック停止
								EnableTouchCheck( false, true );
								//押されたアレア演出開始へ
								m_phase = emPhase.ANIM_TOUCH;
								break;
							}
						}

						//押されたアレア検出
						if( push_idx >= 0 )
						{
							// Example: area 2 released while the previous ON_00 frame had none
							// sets m_trig_btn_no and m_push_btn_no to 2, and on the next frame the
							// trigger is back to -1; no trigger fires if m_push_btn_no was still
							// set from the frame before.
							if( m_push_btn_no < 0 )
							{
								m_trig_btn_no = push_idx;
							}
						}
						// Also keeps the index through ANIM_TOUCH, which reads
						// m_btn_list[m_push_btn_no]; a later ON_00 frame without a release resets
						// it to -1.
						m_push_btn_no = push_idx;
					}
					break;

				case emPhase.ANIM_TOUCH: //タッチアレア演出終了待ち
					if( m_btn_list[m_push_btn_no].IsWaiting() == true )
					{
						//タッチチェック再開
						EnableTouchCheck( true, true );

						m_phase = emPhase.ON_00;	
					}
					break;


				case emPhase.ANIM_EN:	//Out再生終了待ち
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

		//-----------------------------------------------
		public override void In()
		{
			// Only acts from OFF_00; every child, including each area button, gets In so it
			// animates with the map.
			if( m_phase != emPhase.OFF_00 ) return;

			layout.Root.enabled = true;
			layout.Root.StartAllAnimGoStop( "in_" );
			for( int i=0; i<child_list.Count; i++ )
			{
				child_list[i].In();
			}
			layout.Root.SetActiveGameObject( true );
			LayoutDraw = true;
			m_phase = emPhase.ANIM_IN;
		}

		public override void Out()
		{
			// Touch is turned off before the out-animation so no area can be pressed while
			// leaving.
			EnableTouchCheck( false, true );
			base.Out();
		}
	}

	public class clQGuiMapBaseEx : clQGuiBase
	{
		private const int AREA_SUM = 8;

		private string m_layoutRootName;
		private string m_mapName;

		private int m_push_btn_no;
		private int m_trig_btn_no;
		private int m_map_id;		// マップID
		private int m_numArea;	// コース数

		private List<clQGuiCommonArea> m_btn_list;


		//----------------------------------------------------------------------
		public clQGuiMapBaseEx(
				string bundleResource, string layoutResource, string textureResource, 
				string layoutRootName, string mapName, int map_id,
				int numArea = AREA_SUM,
				LanbeTix.Gfx.PostRenderManager.emGuiLayer layer = LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT
		)
		: base( layer )
		{
			//個別アセット
			{
				var fi = new AssetBundleFileInfo();
				fi.bundle = bundleResource;
				fi.layout = layoutResource;
				fi.pack_list.Add( textureResource );
				bundle_file_info_list.Add( fi );
			}

			//共通テクスチャ
			{
				var fi = new AssetBundleFileInfo();
				fi.bundle = "Layout_map";
				fi.pack_list.Add( "map_com_pack" );
				AddBundleFileInfo( fi );
			}

			m_layoutRootName = layoutRootName;
			m_mapName = mapName;

			//ボタン
			m_numArea = numArea;
			m_map_id = map_id;
			m_btn_list = new List<clQGuiCommonArea>();
			for( int i=0; i<m_numArea; i++ )
			{
				m_btn_list.Add( new clQGuiCommonArea() );
				AddChild(  "area_" + i.ToString( "D02" ),  m_btn_list[i] );
			}
		}

		protected override void Awake()
		{
			m_push_btn_no = -1;
			m_trig_btn_no = -1;
		}

		protected override void Initialize()
		{
			//マップ画像部分を自動更新に			
			SetOutScreenUpdate( m_layoutRootName, true );
			SetOutScreenUpdate( m_mapName, true );

			// エリア名の変更
			for(int i=0; i<m_numArea; i++){
				// ロックは掛かっていない前提
				m_btn_list[i].ChangeAreaNameTexture( m_map_id, i+1 );
				// Area numbers passed to ChangeAreaNameTexture above are one-based, so map 2 with
				// seven areas asks for areas 1 to 7; every mission mark starts hidden until
				// SetMissionMark shows it.
				m_btn_list[i].DispMissionMark( false );
			}

			// stage_selectのスクロール不可対応
            LanbeTix.Gfx.ImageView image_view = layout.Root.FindViewById( "map" ) as LanbeTix.Gfx.ImageView;
            // The layout must hold a view with id "map" that is an ImageView; otherwise the
            // as-cast yields null and this line throws.
            image_view.IsOverSizeDraw = true;


			SetOutScreenUpdate( true );
			SetIsOverSizeDraw( true );
		}

		public int GetPushingButtonNo()
		{
			return m_push_btn_no;
		}

		public int GetTriggerButtonNo()
		{
			return m_trig_btn_no;
		}

		public LanbeTix.Gfx.ViewBase FindViewByExId( string name )
		{
			return layout.Root.FindViewByExId( name );
		}

		//-----------------------------------------------
		protected override void DoUpdate()
		{
			m_trig_btn_no = -1;
			
			switch( m_phase )
			{
				case emPhase.ANIM_IN:	//In再生終了待ち
					if( layout.Root.CheckAnimation() == false )
					{
						layout.Root.StartAllAnimLoop( "lo_" );
						EnableTouchCheck( true, true );
						// ロック開始
						for(int i=0 ;i<m_btn_list.Count; i++){
							// Locked areas get their lock presentation only after the in-animation
							// ends.
							if(m_btn_list[i].IsLocked)
								m_btn_list[i].SetLockArea();
						}

						m_phase = emPhase.ON_00;
					}
					break;

				case emPhase.ON_00:	//ボタンアレア監視
					{
						int push_idx = -1;
						//どこかのアレアがタッチされた
						for( int i=0; i<m_btn_list.Count; i++ )
						{
							// A release on a locked area is ignored, so it never starts the touch
							// effect or a trigger.
							if(m_btn_list[i].GetOffEdge() == true && !m_btn_list[i].IsLocked) 
							{
								push_idx = i;

								//タッチチェック停止
								EnableTouchCheck( false, true );
								// push Sound
								Game.GameManager.Instance.SoundManager.PlaySE(Game.SoundManager.eSoundID.SE_ENTER, false);
								//押されたアレア演出開始へ
								m_phase = emPhase.ANIM_TOUCH;
								break;
							}
						}

						//押されたアレア検出
						if( push_idx >= 0 )
						{
							if( m_push_btn_no < 0 )
							{
								m_trig_btn_no = push_idx;
							}
						}
						m_push_btn_no = push_idx;
					}
					break;

				case emPhase.ANIM_TOUCH: //タッチアレア演出終了待ち
					if( m_btn_list[m_push_btn_no].IsWaiting() == true )
					{
						//タッチチェック再開
						EnableTouchCheck( true, true );

						m_phase = emPhase.ON_00;	
					}
					break;


				case emPhase.ANIM_EN:	//Out再生終了待ち
					if( layout.Root.CheckAnimation() == false )
					{
						Off();
					}
					break;

				case emPhase.OFF_00:
					// Unlike clQGuiMapBase, OFF_00 leaves the layout root enabled.
					break;
			}
		}

		//-----------------------------------------------
		public override void Out()
		{
			EnableTouchCheck( false, true );
			base.Out();
		}

		// エリアが解放されているかを設定する
		public virtual void SetAreaLocked(int area_idx, bool flag ){
			// Indices above m_numArea - 1 are ignored; the same check guards the other mark
			// setters.
			if(area_idx > m_numArea-1)
				return;
			
			m_btn_list[area_idx].SetLocked(flag);
		}

		// エリアがクリア済みかを設定する
		public virtual void SetClearMark(int area_idx, bool flag){
			if(area_idx > m_numArea-1)
				return;
			
			m_btn_list[area_idx].DispClearMark(flag);
		}

		// エリアはロックされていない状態で通っていないか
		public virtual void SetNewMark(int area_idx, bool flag){
			if(area_idx > m_numArea-1)
				return;
			
			m_btn_list[area_idx].DispNewMark(flag);
		}

		// エリアにミッションがあるか
		public virtual void SetMissionMark(int area_idx, bool flag){
			if(area_idx > m_numArea-1)
				return;
			
			m_btn_list[area_idx].DispMissionMark(flag);
		}

		// エリアボタンのPUSH演出を再生する
		public void push_btn(int area_idx){
			// push_btn and PushAreaButton do no range check, so area_idx must be below m_numArea.
			m_btn_list[area_idx].Go(1);
		}

		//エリアが押されたときの演出
		public void PushAreaButton(int area_idx){
			m_btn_list[area_idx].Trigger();
		}


		/// <summary>
		/// Empty hooks; subclasses with map parts override them to start a part's go animation or
		/// mark it cleared.
		/// </summary>
		public virtual void PartsAction(int no)
		{
		}

		public virtual void SetPartsEnd(int no){
			
		}
	}
}
