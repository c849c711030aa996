/*
 * Registers the pop-up's root layout and two button children built from the same title bundle,
 * then lets the owning scene fill in its texts and poll the two buttons. Awake must run before any
 * setter or query, because both buttons are only created there.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// Name entry pop-up of the first start and of the profile's rename: a heading, a text, the
	/// name plate (a tap opens the keyboard), a footer and the decide button.
	/// </summary>
	public class clQGuiUserNameRegister : clQGuiBase
	{
		/// <summary>
		/// Null until Awake runs; SetNameText and IsPushNamePlate use it without a check.
		/// </summary>
		private clQGuiButton m_name_plate;
		private clQGuiButton m_decide;

		public clQGuiUserNameRegister(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.DEFAULT) : base(layer)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_title";
			info.layout = "title_root_name_layout";
			info.anim_list.Add("title_root_name_anim");
			info.pack_list.Add("title_pack");
			AddBundleFileInfo(info);

			// Both children use the DEFAULT layer, whatever layer the pop-up itself was given.
			m_name_plate = new clQGuiButton(PostRenderManager.emGuiLayer.DEFAULT);
			AssetBundleFileInfo plate = new AssetBundleFileInfo();
			plate.bundle = "Layout_title";
			plate.layout = "title_sw_name_plate_anim_layout";
			plate.anim_list.Add("title_sw_name_plate_anim_anim");
			plate.pack_list.Add("title_pack");
			m_name_plate.AddBundleFileInfo(plate);
			AddChild("name", m_name_plate);

			m_decide = new clQGuiButton(PostRenderManager.emGuiLayer.DEFAULT);
			AssetBundleFileInfo btn = new AssetBundleFileInfo();
			btn.bundle = "Layout_title";
			btn.layout = "title_sw_btn_decide_anim_layout";
			btn.anim_list.Add("title_sw_btn_decide_anim_anim");
			btn.pack_list.Add("title_pack");
			m_decide.AddBundleFileInfo(btn);
			AddChild("btn", m_decide);
		}

		public void SetHeaderText(string bank, string key)
		{
			SetText("root_name_head_txt", bank, key, false, false);
		}

		public void SetBodyText(string bank, string key)
		{
			SetText("root_name_body_txt", bank, key, true, false);
		}

		public void SetFooterText(string bank, string key)
		{
			SetText("root_name_foot_txt", bank, key, true, false);
		}

		/// <summary>The name shown on the plate.</summary>
		public void SetNameText(string name)
		{
			// A null name shows as an empty plate instead of failing.
			m_name_plate.SetText("sw_name_plate_txt", name ?? string.Empty, false, false);
		}

		/** 名前プレート の 取得 */
		public bool IsPushNamePlate()
		{
			// Reads the plate's GetOffEdge, the same test IsPushDecide uses for the decide button.
			return m_name_plate.GetOffEdge();
		}

		/** 決定 の 取得 */
		public bool IsPushDecide()
		{
			return m_decide.GetOffEdge();
		}

		public override void Out()
		{
			// A call while the pop-up is already off or in its ANIM_EN phase does nothing, so
			// touch checks are not switched again.
			if (IsOff() || m_phase == emPhase.ANIM_EN)
			{
				return;
			}
			// Touch checks are turned off before base.Out starts the pop-up's exit.
			EnableTouchCheck(false, true);
			base.Out();
		}
	}
}
