/*
 * Builds the arena top screen: a POPUP3 root with a single panel child that holds the battle, rule
 * and reward buttons. The root only forwards its setters and press checks to that panel. The panel
 * writes the magic power count into the battle button, sets the class image from a two-digit UV
 * name, fills the time and point texts, and reports each button press through GetOffEdge.
 */
using LanbeTix;
using Gfx = LanbeTix.Gfx;

namespace LandeLor
{
/// <summary>
/// 各ボタンを含む大きな親（アニメーションなし）
/// </summary>
	public class clQGuiArenaTopRoot : clQGuiBase
	{
		/// <summary>
		/// The only child, created in Awake; every public method forwards to it.
		/// </summary>
		clQGuiArenaTop m_top;

		public clQGuiArenaTopRoot()
			:
			base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP3)
		{
			// ここでbaseのコンストラクタは呼ばれている
		}

		protected override void Awake()
		{
			// レイアウトデータ情報の追加
			AssetBundleFileInfo layout = new AssetBundleFileInfo();
			layout.bundle = "Layout_arena";
			layout.layout = "arena_root_top_layout";
			layout.pack_list.Add("arena_pack");
			this.AddBundleFileInfo(layout);

			m_top = new clQGuiArenaTop();
			AddChild("top", m_top);
		}

		public void SetMagicPowerNum(int num)
		{
			m_top.SetMagicPowerNum(num);
		}

		public void SetClass(int classNO)
		{
			m_top.SetClass(classNO);
		}

		public void SetPointText(string points)
		{
			m_top.SetPointText(points);
		}
		public void SetTimeText(string time)
		{
			m_top.SetTimeText(time);
		}

		/// <summary>
		/// Each IsPush method returns the matching button's GetOffEdge result, so a caller polls
		/// the three every frame to tell which one was pressed.
		/// </summary>
		public bool IsPushBtl(){
			return m_top.IsPushBtl();
        }
        public bool IsPushRule()
        {
            return m_top.IsPushRule();
        }
        public bool IsPushReward()
        {
            return m_top.IsPushReward();
        }
	}

	public class clQGuiArenaTop : clQGuiBase
	{
		private clQGuiButton m_btl_btn;
        private clQGuiButton m_rule_btn;
        private clQGuiButton m_reward_btn;

		public clQGuiArenaTop()
			:
			base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT)
		{
			// ここでbaseのコンストラクタは呼ばれている
		}

		protected override void Awake()
		{
			// レイアウトデータ情報の追加
			AssetBundleFileInfo layout = new AssetBundleFileInfo();
			layout.bundle = "Layout_arena";
			layout.layout = "arena_sw_arena_top_layout";
			layout.pack_list.Add("arena_pack");
			this.AddBundleFileInfo(layout);

			m_btl_btn = new clQGuiButton(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
			AssetBundleFileInfo btl = new AssetBundleFileInfo();
			btl.bundle = "Layout_arena";
			btl.layout = "arena_sw_are_btn_bl_anim_layout";
			btl.anim_list.Add("arena_sw_are_btn_bl_anim_anim");
			btl.pack_list.Add("arena_pack");
			m_btl_btn.AddBundleFileInfo(btl);
			// The common pack is registered on both this panel and the battle button.
			AssetBundleFileInfo btl_tex = new AssetBundleFileInfo();
			btl_tex.bundle = "Layout_common";
			btl_tex.pack_list.Add("common_00_pack");
			this.AddBundleFileInfo(btl_tex);
			m_btl_btn.AddBundleFileInfo(btl_tex);

			// All three buttons use the eEnter sound effect.
			m_btl_btn.ButtonSE = clQGuiButton.BUTTON_SE.eEnter;
			AddChild("btn_bl", m_btl_btn);
			
			m_rule_btn = new clQGuiButton(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
			AssetBundleFileInfo rule = new AssetBundleFileInfo();
			rule.bundle = "Layout_arena";
			rule.layout = "arena_sw_btn_rule_anim_layout";
			rule.anim_list.Add("arena_sw_btn_rule_anim_anim");
			rule.pack_list.Add("arena_pack");
			m_rule_btn.AddBundleFileInfo(rule);
			m_rule_btn.ButtonSE = clQGuiButton.BUTTON_SE.eEnter;
			AddChild("btn_rule",m_rule_btn);

			m_reward_btn = new clQGuiButton(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
			AssetBundleFileInfo reward = new AssetBundleFileInfo();
			reward.bundle = "Layout_arena";
			reward.layout = "arena_sw_btn_reward_anim_layout";
			reward.anim_list.Add("arena_sw_btn_reward_anim_anim");
			reward.pack_list.Add("arena_pack");
			m_reward_btn.AddBundleFileInfo(reward);
			m_reward_btn.ButtonSE = clQGuiButton.BUTTON_SE.eEnter;
			AddChild("btn_reward",m_reward_btn);
        }

		public void SetMagicPowerNum(int num)
		{
			//ボタンの子にそのレイアウトの要素はないのでIDだけでやります
			m_btl_btn.SetText("sw_mp_mp_num", num.ToString(),true, false);
		}

		public void SetClass(int classNo)
		{
			Gfx.ImageView class_view = (Gfx.ImageView)layout.Root.FindViewByExId("sw_arena_top_class");
			if (class_view is Gfx.ImageView)
			{
				// The class number is padded to two digits, so classNo 3 gives "are_class_03" in
				// the "arena_pack" UV list.
				string class_name = "are_class_" + classNo.ToString("D02");
				class_view.SetTexture(uvMan.GetTexUVList("arena_pack"), uvMan.GetUVData(class_name));
			}
		}

		public void SetTimeText(string time)
		{
			Gfx.TextView time_view = (Gfx.TextView)layout.Root.FindViewByExId("sw_arena_top_timetxt");
			if (time_view is Gfx.TextView)
			{
				time_view.Text = time;
			}
		}

		public void SetPointText(string points)
		{
			Gfx.TextView point_view = (Gfx.TextView)layout.Root.FindViewByExId("sw_arena_top_point");
			if (point_view is Gfx.TextView)
			{
				point_view.Text = points;
			}
		}

		/// <summary>
		/// Read per button, so more than one of these can be true in the same frame.
		/// </summary>
		public bool IsPushBtl()
		{
			return m_btl_btn.GetOffEdge();
		}
		public bool IsPushRule()
		{
			return m_rule_btn.GetOffEdge();
		}
		public bool IsPushReward()
		{
			return m_reward_btn.GetOffEdge();
		}
	}
}
