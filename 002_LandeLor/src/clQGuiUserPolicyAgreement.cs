/*
 * Terms-of-use prompt panel that loads its title layout in Awake, builds three buttons with
 * CreateButton and attaches them as children. The caller polls IsPushUserPolicy, IsPushAgree and
 * IsPushDecline, each reading its button's off edge, and calls Out to close the panel.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// Terms of use prompt: read the terms, agree, or decline.
	/// </summary>
	public class clQGuiUserPolicyAgreement : clQGuiBase
	{
		private clQGuiButton m_policy;
		private clQGuiButton m_agree;
		private clQGuiButton m_decline;

		public clQGuiUserPolicyAgreement(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.DEFAULT) : base(layer)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_title";
			info.layout = "title_root_kiyaku_layout";
			info.anim_list.Add("title_root_kiyaku_anim");
			info.pack_list.Add("title_pack");
			AddBundleFileInfo(info);

			m_policy = CreateButton("title_sw_btn_kiyaku_anim");
			m_agree = CreateButton("title_sw_btn_agree_anim");
			m_decline = CreateButton("title_sw_btn_decline_anim");
			// Only the decline button is switched to the cancel sound; the other two keep the
			// button's default sound.
			m_decline.ButtonSE = clQGuiButton.BUTTON_SE.eCancel;
			AddChild("btn_00", m_policy);
			AddChild("btn_01", m_agree);
			AddChild("btn_02", m_decline);
		}

		/** 利用規約 の 取得 */
		public bool IsPushUserPolicy()
		{
			return m_policy.GetOffEdge();
		}

		/** 同意する の 取得 */
		public bool IsPushAgree()
		{
			return m_agree.GetOffEdge();
		}

		/** 同意しない の 取得 */
		public bool IsPushDecline()
		{
			return m_decline.GetOffEdge();
		}

		public override void Out()
		{
			// Returns early when the panel is already off or its phase is ANIM_EN, so repeated
			// calls do nothing.
			if (IsOff() || m_phase == emPhase.ANIM_EN)
			{
				return;
			}
			EnableTouchCheck(false, true);
			base.Out();
		}

		private static clQGuiButton CreateButton(string name)
		{
			clQGuiButton btn = new clQGuiButton(PostRenderManager.emGuiLayer.DEFAULT);
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_title";
			// For example, "title_sw_btn_agree_anim" gives the layout
			// "title_sw_btn_agree_anim_layout" and the animation "title_sw_btn_agree_anim_anim".
			info.layout = name + "_layout";
			info.anim_list.Add(name + "_anim");
			info.pack_list.Add("title_pack");
			btn.AddBundleFileInfo(info);
			return btn;
		}
	}
}
