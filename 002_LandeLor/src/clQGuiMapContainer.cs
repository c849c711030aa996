/*
 * Shows map pages inside a container with two scroll areas and animates moves between pages.
 * clQGuiMapScroller wraps one touch-scrollable view "map_mask_view" into which pages are added or
 * removed, feeding it the first touch each frame. clQGuiMapContainer keeps the current page in the
 * upper scroller: a move puts the next page in a scroller, plays a "go_" animation, and when it
 * ends the Exchange methods tidy up so the new page is current in the upper scroller. SetNowMap
 * must come first, and one move must finish, with the phase back at ON_00, before the next starts.
 */
namespace LandeLor
{
    public class clQGuiMapScroller : clQGuiBase
    {
        public clQGuiMapScroller() :
            base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT)
        { }

        protected override void Awake()
        {
            //個別アセット
            var fi = new AssetBundleFileInfo();
            fi.bundle = "Layout_map";
            fi.layout = "map_sw_view_touch_layout";
            fi.pack_list.Add("map_com_pack");
            AddBundleFileInfo(fi);
        }

        protected override void DoUpdate()
        {
            switch (m_phase)
            {
                case emPhase.ANIM_IN:   //In再生終了待ち
                    if (layout.Root.CheckAnimation() == false)
                    {
                        layout.Root.StartAllAnimLoop("lo_");
                        EnableTouchCheck(true, true);

                        m_phase = emPhase.ON_00;
                    }
                    break;

                case emPhase.ON_00: //ボタンアレア監視
                    // Only in ON_00 is the first touch passed to the layout, which drives
                    // scrolling; a null touch info means no touch this frame.
                    LanbeTix.TouchInfo touch_info = LanbeTix.InputManager.Instance.GetTouchInfo(0);
                    if (touch_info != null)
                    {
                        layout.Root.TouchUpdate(touch_info);
                    }
                    break;
            }
        }

        public void AddScrollObject(clQGuiMapBase map)
        {
            string scroll_name = "map_mask_view";
            LanbeTix.Gfx.ViewBase view = layout.Root.FindViewById(scroll_name);
            // Any inertial scroll is stopped before the page is added; if the view is not a
            // ScrollView this step is skipped but the page is still added vertically.
            if (view is LanbeTix.Gfx.ScrollView)
            {
                LanbeTix.Gfx.ScrollView scroll = (LanbeTix.Gfx.ScrollView)view;
                scroll.StopInertia();
            }

            AddInScrollViewY(scroll_name, map);
        }

        public void RemoveScrollObject(clQGuiMapBase map)
        {
            string scroll_name = "map_mask_view";
            LanbeTix.Gfx.ViewBase view = layout.Root.FindViewById(scroll_name);
            if (view is LanbeTix.Gfx.ScrollView)
            {
                LanbeTix.Gfx.ScrollView scroll = (LanbeTix.Gfx.ScrollView)view;
                scroll.StopInertia();
            }

            RemoveFromScrollView(scroll_name, map, false);
        }

        public void SetScrollPos(float x, float y)
        {
            string scroll_name = "map_mask_view";
            LanbeTix.Gfx.ViewBase view = layout.Root.FindViewById(scroll_name);
            // Both coordinates are set only when "map_mask_view" is a ScrollView; otherwise the
            // call has no effect.
            if (view is LanbeTix.Gfx.ScrollView)
            {
                LanbeTix.Gfx.ScrollView scroll = (LanbeTix.Gfx.ScrollView)view;
                scroll.ScrollPosX = x;
                scroll.ScrollPosY = y;
            }
        }
    }

    public class clQGuiMapContainer : clQGuiBase
    {
        private clQGuiMapBase m_now_map;
        private clQGuiMapBase m_next_map;

        private clQGuiMapScroller m_upper_scroller;
        private clQGuiMapScroller m_lower_scroller;

        public clQGuiMapContainer(LanbeTix.Gfx.PostRenderManager.emGuiLayer layer =
                LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT)
        : base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT)
        {}

        protected override void Awake()
        {
            //コンテナ用アセット設定
            var fi = new AssetBundleFileInfo();
            fi.bundle = "Layout_map";
            fi.layout = "map_sw_view_anim_layout";
            fi.anim_list.Add( "map_sw_view_anim_anim" );
            fi.pack_list.Add( "map_com_pack" );
            AddBundleFileInfo( fi );

            //マップスクロール用定義
            m_upper_scroller = new clQGuiMapScroller();
            m_lower_scroller = new clQGuiMapScroller();
			// Each scroller keeps its mask view updating while off screen.
			m_upper_scroller.SetOutScreenUpdate( "sw_view_touch_map_mask_view", true );
			m_lower_scroller.SetOutScreenUpdate( "sw_view_touch_map_mask_view", true );
			
            //子供登録（マップ自体は処理用のみ設定）
            AddChild("view_touch1", m_upper_scroller );
            AddChild("view_touch2", m_lower_scroller );
        }

        protected override void DoUpdate()
        {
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

                case emPhase.ON_00:
                    break;

                // ANIM_01 follows MovementMapUpper and MovementMapRight; once their "go_"
                // animation ends the upper-to-lower exchange runs.
                case emPhase.ANIM_01: //演出終了待ち
                    if( layout.Root.CheckAnimation() == false )
                    {
                        layout.Root.StartAllAnimLoop( "lo_" );
                        ExchangeMapUpperToLower();
                        m_phase = emPhase.ON_00;
                    }
                    break;

                // ANIM_02 follows MovementMapLower and MovementMapLeft, whose pages were already
                // swapped before the animation.
                case emPhase.ANIM_02: //演出終了待ち
                    if( layout.Root.CheckAnimation() == false )
                    {
                        layout.Root.StartAllAnimLoop( "lo_" );
                        ExchangeMapLowerToUpper();
                        m_phase = emPhase.ON_00;
                    }
                    break;

				case emPhase.ANIM_GO :
					if( layout.Root.CheckAnimation() == false )
					{
						layout.Root.StartAllAnimLoop( "lo_" );
						m_phase = emPhase.ON_00;
					}
					break;

					
            }
        }


        public void SetNowMap(clQGuiMapBase map)
        {
			// The first page goes into the upper scroller, which is where the current page stays
			// between moves.
			m_upper_scroller.AddScrollObject( map );
            m_now_map = map;
			m_now_map.In();
        }

        public void MovementMapUpper(clQGuiMapBase next)
        {
			m_lower_scroller.AddScrollObject( next );
			m_next_map = next;
			m_next_map.In();
			layout.Root.StartAllAnimGoStop("go_00_01");
			m_phase = emPhase.ANIM_01;
        }

        void ExchangeMapUpperToLower()
        {
			// Both pages leave their scrollers and the next one is re-added above, so it ends in
			// the upper scroller as the current page and m_next_map is cleared.
			m_upper_scroller.RemoveScrollObject( m_now_map );
			m_lower_scroller.RemoveScrollObject( m_next_map );

			m_now_map = m_next_map;
			m_upper_scroller.AddScrollObject( m_now_map );
			m_next_map = null;
        }


        public void MovementMapLower(clQGuiMapBase next)
        {
            // Here the swap happens before the animation: the current page moves to the lower
            // scroller and the next page takes the upper one.
            m_upper_scroller.RemoveScrollObject(m_now_map);
            m_lower_scroller.AddScrollObject(m_now_map);
            m_next_map = next;
            m_upper_scroller.AddScrollObject(m_next_map);
			m_next_map.In();
			layout.Root.StartAllAnimGoStop("go_01_00");
			m_phase = emPhase.ANIM_02;
        }

        void ExchangeMapLowerToUpper()
        {
            // Only the old page, now in the lower scroller, is removed; the new page is already
            // above.
            m_lower_scroller.RemoveScrollObject(m_now_map);
            m_now_map = m_next_map;
			m_next_map = null;
        }

        /// <summary>
        /// Same scroller handling as MovementMapUpper, with the "go_00_02" animation.
        /// </summary>
        public void MovementMapRight(clQGuiMapBase next)
        {
            m_lower_scroller.AddScrollObject(next);
            m_next_map = next;
			m_next_map.In();
			layout.Root.StartAllAnimGoStop("go_00_02");
			m_phase = emPhase.ANIM_01;
        }

        /// <summary>
        /// Same scroller handling as MovementMapLower, with the "go_02_00" animation.
        /// </summary>
        public void MovementMapLeft(clQGuiMapBase next)
        {
            m_upper_scroller.RemoveScrollObject(m_now_map);
			m_lower_scroller.AddScrollObject(m_now_map);
            m_next_map = next;
            m_upper_scroller.AddScrollObject(m_next_map);
			m_next_map.In();
			layout.Root.StartAllAnimGoStop("go_02_00");
			m_phase = emPhase.ANIM_02;
		}

		public void SetScrollPos( float x, float y )
		{
			// Only the upper scroller, which holds the current page, is moved.
			m_upper_scroller.SetScrollPos( x, y );
		}		

		public LanbeTix.Gfx.ViewBase FindMapNode(string exid)
		{
			// Searches the current page, so SetNowMap must have run.
			LanbeTix.Gfx.ViewBase vb = m_now_map.FindViewByExId(exid);
            return vb;
		}

        public void SetContainerInput(bool enable)
        {
            EnableTouchCheck(enable, true);
        }
    }
}
