/*
 * Drives the season result popup on the POPUP4 layer: a root layout with an OK button, a reward
 * panel, an optional class badge and a background overlay. DoUpdate forwards touch 0 to the layout
 * and steps a phase machine: after the opening animation it enables touch, plays "in_01", calls In
 * on every child and turns drawing on, then switches to the "lo_" loops. Callers reveal the parts
 * in turn with ClassAnimationIn, SeasonRewardIn and OkButtonIn, and poll IsClassAnimation and
 * IsPushOkButton. The six subclasses each add one numbered class badge after the base Awake.
 */
using LanbeTix;
using Gfx = LanbeTix.Gfx;

namespace LandeLor
{
	public class clQGuiArenaSeasonRoot : clQGuiBase
	{
		private int m_class_no;

		private bool m_bIsTouchScreen;
		/// <summary>
		/// Read-and-reset flag: a touch seen in DoUpdate sets it, the first read returns true and
		/// clears it, and later reads return false until another touch arrives.
		/// </summary>
		public bool TouchScreen
		{
			get
			{
				bool ret = m_bIsTouchScreen;
				m_bIsTouchScreen = false;
				return ret;
			}
		}

		/// <summary>
		/// Null in this base class; the numbered subclasses set it, and ClassAnimationIn and
		/// IsClassAnimation skip work while it is null.
		/// </summary>
		protected clQGuiArenaSeaClassAnimBase m_class;
		private clQGuiArenaSeasonReward m_reward;
		private clQGuiButton m_ok_btn;

		private clQGuiBackGroundOverlay m_overlay;
		public clQGuiBackGroundOverlay Overlay{
			get{
				return m_overlay;
			}
		}

		public clQGuiArenaSeasonRoot()
			:
			base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP4)
		{
			// ここでbaseのコンストラクタは呼ばれている
		}

		protected override void Awake()
		{

			// レイアウトデータ情報の追加
			AssetBundleFileInfo layout = new AssetBundleFileInfo();
			layout.bundle = "Layout_arena";
			layout.layout = "arena_root_season_layout";
			layout.anim_list.Add("arena_root_season_anim");
			layout.pack_list.Add("arena_pack");
			this.AddBundleFileInfo(layout);

			m_ok_btn = new clQGuiButton(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
			AssetBundleFileInfo ok_btn = new AssetBundleFileInfo();
			ok_btn.bundle = "Layout_arena";
			ok_btn.layout = "arena_sw_btn_anim_layout";
			ok_btn.anim_list.Add("arena_sw_btn_anim_anim");
			ok_btn.pack_list.Add("arena_pack");
			m_ok_btn.AddBundleFileInfo(ok_btn);
			AddChild("btn",m_ok_btn);

			m_reward = new clQGuiArenaSeasonReward();
			AddChild("rewardframe", m_reward);

			// The overlay is built on this popup's own layer and loaded here; callers reach it
			// through Overlay.
			m_overlay = new clQGuiBackGroundOverlay(Layer);
			m_overlay.Load();
		}

		
		protected override void DoUpdate()
		{
            TouchInfo touch = InputManager.Instance.GetTouchInfo(0);
			if (touch != null)
			{
				m_bIsTouchScreen = true;
				// 最後に取得した情報をGUIに伝える
				layout.Root.TouchUpdate(touch);
			}

            // m_phase and m_go_target come from clQGuiBase; each case waits for CheckAnimation to
            // report no running animation before it advances.
            switch (m_phase)
            {
                // アニメーション制御中
                case emPhase.ANIM_ST:       // 開始アニメーション制御
                    if (!layout.Root.CheckAnimation())
                    {                    // 開始アニメーション終了
                        // When the opening animation ends, Off is called.
                        Off();
                    }
                    break;
                // Touch is enabled only after the entry animation, and drawing is turned on only
                // after "in_01" and the children's In calls, so nothing shows or reacts to touch
                // before it is ready.
                case emPhase.ANIM_IN:       // 開始アニメーションイン制御
                    if (!layout.Root.CheckAnimation())
                    {                    // 開始アニメーション終了
                        // アニメーション終了したのでタッチできるようにします
                        layout.Root.enabled = true;
                        // 演出中にアニメーションできるように
                        layout.Root.DoAnimeLayout(true);
                        // レイアウトアニメ
                        layout.Root.StartAllAnimGoStop("in_01");

						// Every child gets In here, including the button, reward and class parts
						// that the reveal methods also call In on later.
						for (int i = 0; i < child_list.Count; ++i)
						{
							child_list[i].In();
						}

                        // ここで描画表示
                        LayoutDraw = true;
                        m_phase = clQGuiBase.emPhase.ANIM_01;
                    }
                    break;
                // Once "in_01" ends, the "lo_" loops start and animation during staging is
                // switched off, leaving the screen in ON_00.
                case clQGuiBase.emPhase.ANIM_01:   // アニメーション終了待ち
                    {
                        if (!layout.Root.CheckAnimation())
                        {               // インアニメーションが終了
                            layout.Root.StartAllAnimLoop("lo_");
                            layout.Root.DoAnimeLayout(false);
                            m_phase = clQGuiBase.emPhase.ON_00;
                        }
                    }
                    break;
                case clQGuiBase.emPhase.ON_00:
                    break;
                case clQGuiBase.emPhase.ANIM_GO:    // アニメーション終了待ち
                    if (!layout.Root.CheckAnimation())
                    {                    // インアニメーションが終了
                        // The target is padded to two digits: with m_go_target 2 this starts
                        // "lo_02" and moves to ANIM_GO_00 + 2.
                        layout.Root.StartAllAnimLoop("lo_" + m_go_target.ToString("D02"));
                        m_phase = emPhase.ANIM_GO_00 + m_go_target;
                    }
                    break;
                case clQGuiBase.emPhase.ANIM_EN:    // 終了アニメーション制御
                    if (!layout.Root.CheckAnimation())
                    {                    // アニメーション終了
                        Off();
                    }
                    break;
                case clQGuiBase.emPhase.OFF_00:
                    // While off, touch on the layout stays disabled on every update.
                    layout.Root.enabled = false;
                    break;
            }
		}

		/// <summary>
		/// Clears nouse before In so the badge takes part again; a root without a badge does
		/// nothing.
		/// </summary>
		public void ClassAnimationIn()
		{
			if (m_class != null)
			{
				m_class.nouse = false;
				m_class.In();
			}
		}

		public bool IsClassAnimation()
		{
			if (m_class != null)
			{
				return m_class.IsAnim();
			}
			return false;
		}
		
		public void SeasonRewardIn()
		{
			if (m_reward != null)
			{
				m_reward.nouse = false;
				m_reward.In();
			}
		}

		public void OkButtonIn()
		{
			if (m_ok_btn != null)
			{
				m_ok_btn.nouse = false;
				m_ok_btn.In();
			}

		}

		/// <summary>
		/// Forwards to the reward panel, which passes the item on to its icon child;
		/// SetRewardItemIcon then shows what was added.
		/// </summary>
		public void AddRewardItemInfo(int type, int id, int num)
		{
			m_reward.AddRewardItem(type,id, num);
		}

		public void SetRewardItemIcon()
		{
			m_reward.SetRewardItemIcon();
		}

		public void SetSeasonText(string txt)
		{
			Gfx.TextView txt_view = (Gfx.TextView)layout.Root.FindViewByExId("sw_seasonbase_heading01");
			if (txt_view is Gfx.TextView)
			{
				txt_view.Text = txt;
			}
		}

		public void SetRewardText(string txt)
		{
			if( m_reward != null)
			{
				m_reward.SetRewardText(txt);
			}
		}
		

		public void SetRewardInfoText(string txt)
		{
			if (m_reward != null)
			{
				m_reward.SetRewardInfoText(txt);
			}
		}

		/// <summary>
		/// True when the OK button reports its off edge, as the top screen's buttons do for a
		/// press.
		/// </summary>
		public bool IsPushOkButton()
		{
			return m_ok_btn.GetOffEdge();
		}
	}

	public class clQGuiArenaSeason01 : clQGuiArenaSeasonRoot
	{
		public clQGuiArenaSeason01()
		{
			// ここでbaseのコンストラクタは呼ばれている
		}

		protected override void Awake()
		{
			// base.Awake runs first so the root layout, button, reward panel and overlay exist
			// before the badge is added as "class".
			base.Awake();

			m_class = new clQGuiArenaSeaClass01();
			AddChild("class", m_class);
		}
	}

	public class clQGuiArenaSeason02 : clQGuiArenaSeasonRoot
	{
		public clQGuiArenaSeason02()
		{
			// ここでbaseのコンストラクタは呼ばれている
		}

		protected override void Awake()
		{
			base.Awake();
			m_class = new clQGuiArenaSeaClass02();
			AddChild("class", m_class);
		}
	}

	public class clQGuiArenaSeason03 : clQGuiArenaSeasonRoot
	{
		public clQGuiArenaSeason03()
		{
			// ここでbaseのコンストラクタは呼ばれている
		}

		protected override void Awake()
		{
			base.Awake();

			m_class = new clQGuiArenaSeaClass03(); ;
			AddChild("class", m_class);
		}
	}

	public class clQGuiArenaSeason04 : clQGuiArenaSeasonRoot
	{
		public clQGuiArenaSeason04()
		{
			// ここでbaseのコンストラクタは呼ばれている
		}

		protected override void Awake()
		{
			base.Awake();

			m_class = new clQGuiArenaSeaClass04(); ;
			AddChild("class", m_class);
		}
	}

	public class clQGuiArenaSeason05 : clQGuiArenaSeasonRoot
	{
		public clQGuiArenaSeason05()
		{
			// ここでbaseのコンストラクタは呼ばれている
		}

		protected override void Awake()
		{
			base.Awake();

			m_class = new clQGuiArenaSeaClass05(); ;
			AddChild("class", m_class);
		}
	}

	public class clQGuiArenaSeason06 : clQGuiArenaSeasonRoot
	{
		public clQGuiArenaSeason06()
		{
			// ここでbaseのコンストラクタは呼ばれている
		}

		protected override void Awake()
		{
			base.Awake();

			m_class = new clQGuiArenaSeaClass06(); ;
			AddChild("class", m_class);
		}
	}

}
