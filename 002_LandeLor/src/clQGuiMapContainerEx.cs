/*
 * Runs a two-pane map view that slides from the current map to a neighbouring one. SetNowMap puts
 * the first map in the upper/right scroller. Each Movement method places the maps in the
 * scrollers, starts a "go_" layout animation and sets a phase. DoUpdate waits for that animation
 * to end, starts the "lo_" loops again and calls an exchange step, so the current map ends up
 * alone in the upper/right scroller. m_now_map and m_next_map are shared across these calls, and
 * m_next_map is null again once an exchange has run.
 */
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	//	太陽系用、地表MAP用になる
	public class clQGuiMapContainerEx : clQGuiBase
	{
		public clQGuiMapContainerEx(PostRenderManager.emGuiLayer layer = 0) : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
		}
		protected override void Awake()
		{
			clQGuiBase.AssetBundleFileInfo fileInfo = new clQGuiBase.AssetBundleFileInfo();
			fileInfo.bundle = "Layout_map_mov";
			fileInfo.layout = "map_mov_sw_view_anim_layout";
			fileInfo.anim_list.Add("map_mov_sw_view_anim_anim");
			this.AddBundleFileInfo(fileInfo);

			// "view_touch1" holds the current map at rest. "view_touch2" only holds the map
			// entering or leaving during a transition.
			m_up_right_scroller = new clQGuiMapScrollerEx();
			m_low_left_scroller = new clQGuiMapScrollerEx();
			// 画面から完全に外れてもアップデート
			m_up_right_scroller.SetOutScreenUpdate("sw_view_touch_map_mask_view", true);
			m_low_left_scroller.SetOutScreenUpdate("sw_view_touch_map_mask_view", true);

			this.AddChild("view_touch1", m_up_right_scroller);
			this.AddChild("view_touch2", m_low_left_scroller);
		}

		protected override void DoUpdate()
		{
			switch (m_phase)
			{
				case emPhase.ANIM_IN:
					// ANIM_IN only turns touch checking on after the in-animation has finished, so
					// the map ignores taps while it slides in.
					if( layout.Root.CheckAnimation() == false )
					{
						// ただインするとコレが来る
						layout.Root.StartAllAnimLoop("lo_");
						base.EnableTouchCheck(true,true);
						m_phase = emPhase.ON_00;
					}
					break;
				case emPhase.ON_00:
					break;

				//	マップ：↑⇒↓移動
				case emPhase.ANIM_01:
					if( layout.Root.CheckAnimation() == false )
					{
						layout.Root.StartAllAnimLoop("lo_");
						// ANIM_01 is shared by the upper and left moves, so m_move_x picks the
						// exchange that matches the axis the map was added on.
						if( m_move_x ) ExchangeMapLeftToRight(); else ExchangeMapUpperToLower();
						m_phase = emPhase.ON_00;
                    }
					break;
				//	マップ：↓⇒↑移動
				case emPhase.ANIM_02:
					if( layout.Root.CheckAnimation() == false )
					{
						layout.Root.StartAllAnimLoop("lo_");
                        // ANIM_02 is shared by the lower and right moves. Both put the old map in
                        // the lower/left scroller, so this one exchange drops it for either axis.
                        ExchangeMapLowerToUpper();
						m_phase = emPhase.ON_00;
					}
					break;
				case emPhase.ANIM_GO:
					if( layout.Root.CheckAnimation() == false )
					{
						layout.Root.StartAllAnimLoop("lo_");
						m_phase = emPhase.ON_00;
					}
					break;
				default:
					break;
			}

			
		}
		//	現在位置
		public void SetNowMap(clQGuiMapBaseEx map)
		{
			// Must run before any Movement call or FindMapNode, since both read m_now_map.
			m_up_right_scroller.AddScrollObjectY(map);
			m_now_map = map;
			m_now_map.In();
		}
		//======================================

		//======================================
		// upper⇒lower
		public void MovementMapUpper(clQGuiMapBaseEx next)
		{
			// The incoming map goes in the lower/left pane while the current map stays put. The
			// panes are only rearranged after "go_00_01" ends.
			m_low_left_scroller.AddScrollObjectY(next);

			m_next_map = next;
			m_next_map.In();
			layout.Root.StartAllAnimGoStop("go_00_01");
			m_move_x = false;
			m_phase = emPhase.ANIM_01;
		}
		private void ExchangeMapUpperToLower()
		{
			// Both maps are taken out first, so the new current map is re-added on its own to the
			// upper/right pane.
			m_up_right_scroller.RemoveScrollObject(m_now_map);
			m_low_left_scroller.RemoveScrollObject(m_next_map);
			
			m_now_map = m_next_map;
			m_up_right_scroller.AddScrollObjectY(m_now_map);
			m_next_map = null;
		}
		//======================================
		// lower⇒upper
		public void MovementMapLower(clQGuiMapBaseEx next)
		{
			// This is the reverse of the upper move. The old map is moved to the lower/left pane
			// and the new one goes into upper/right before the animation, so the exchange only has
			// to drop the old map.
			m_up_right_scroller.RemoveScrollObject(m_now_map);
			m_low_left_scroller.AddScrollObjectY(m_now_map);
			
			m_next_map = next;
			m_up_right_scroller.AddScrollObjectY(m_next_map);
			m_next_map.In();
			layout.Root.StartAllAnimGoStop("go_01_00");
			m_phase = emPhase.ANIM_02;
		}
		private void ExchangeMapLowerToUpper()
		{
			m_low_left_scroller.RemoveScrollObject(m_now_map);
			m_now_map = m_next_map;
			m_next_map = null;
		}
		//======================================
		//======================================
		// left⇒right
		public void MovementMapLeft(clQGuiMapBaseEx next)
		{
			// It works like MovementMapUpper but on the X axis. m_move_x = true sends ANIM_01 to
			// ExchangeMapLeftToRight.
			m_low_left_scroller.AddScrollObjectX(next);
			
			m_next_map = next;
			m_next_map.In();
			layout.Root.StartAllAnimGoStop("go_00_02");
			m_move_x = true;
			m_phase = emPhase.ANIM_01;
		}
		private void ExchangeMapLeftToRight()
		{
			m_up_right_scroller.RemoveScrollObject(m_now_map);
			m_low_left_scroller.RemoveScrollObject(m_next_map);
			
			m_now_map = m_next_map;
			m_up_right_scroller.AddScrollObjectX(m_now_map);
			m_next_map = null;
		}
		//======================================
		// right⇒left
		public void MovementMapRight(clQGuiMapBaseEx next)
		{
			// It works like MovementMapLower but on the X axis, ending in ANIM_02.
			m_up_right_scroller.RemoveScrollObject(m_now_map);
			m_low_left_scroller.AddScrollObjectX(m_now_map);
			
			m_next_map = next;
			m_up_right_scroller.AddScrollObjectX(m_next_map);
			m_next_map.In();
			layout.Root.StartAllAnimGoStop("go_02_00");
			m_phase = emPhase.ANIM_02;
		}
		private void ExchangeMapRightToLeft()
		{
			m_low_left_scroller.RemoveScrollObject(m_now_map);
			m_now_map = m_next_map;
			m_next_map = null;
		}
		//	スクロール位置を強制移動
		public void SetScrollPos(float x,float y)
		{
			// Only the upper/right scroller is moved, because it holds the current map at rest.
			m_up_right_scroller.SetScrollPos(x,y);
		}

		//	外部から IDで探して返してあげますよ
		public ViewBase FindMapNode(string exid)
		{
			// The search covers only the current map, not a map still arriving during a
			// transition.
			ViewBase rt = m_now_map.FindViewByExId(exid);
			return rt;
		}

		//	マップコンテナ用のタップON/OFFがここ
		public void SetContainerInput(bool enable)
		{
			EnableTouchCheck(enable,true);
		}

		private clQGuiMapBaseEx				m_now_map;
		private clQGuiMapBaseEx				m_next_map;
		private bool						m_move_x;
		private clQGuiMapScrollerEx			m_up_right_scroller;
		private clQGuiMapScrollerEx			m_low_left_scroller;
	}
}
