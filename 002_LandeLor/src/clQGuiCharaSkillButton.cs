using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// One of a character's skills: its kind (quick magic, charge magic, ability), name and text,
	/// with a mark that leads to the full explanation. It reads no touch until SetButtonType makes
	/// it a button. What is set before the layout is in shows once it is.
	/// </summary>
	public class clQGuiCharaSkillButton : clQGuiButton
	{
		private int m_kind;
		private bool m_show_detail = true;
		private string m_skill_name = string.Empty;
		private string m_skill_text = string.Empty;
		private bool m_initialized;

		public clQGuiCharaSkillButton(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.DEFAULT) : base(layer)
		{
			Enable = false;
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_common";
			info.layout = "common_sw_skill_btn_layout";
			info.anim_list.Add("common_sw_skill_btn_anim");
			info.pack_list.Add("common_00_pack");
			AddBundleFileInfo(info);
		}

		protected override void Initialize()
		{
			m_initialized = true;
			Apply();
		}

		/// <summary>Makes it a button that takes touches.</summary>
		public void SetButtonType()
		{
			Enable = true;
			ButtonSE = BUTTON_SE.eEnter;
		}

		/// <summary>The kind is the value of Quest.SummonData.emSummonDetailsMagicType.</summary>
		public void SetSkillKind(int kind)
		{
			m_kind = kind;
			Apply();
		}

		public void SetShowDetailButton(bool show)
		{
			m_show_detail = show;
			Apply();
		}

		public void SetSkillName(string name)
		{
			m_skill_name = name;
			Apply();
		}

		public void SetSkillText(string text)
		{
			m_skill_text = text;
			Apply();
		}

		private void Apply()
		{
			if (!m_initialized)
			{
				return;
			}
			ChengeTexture("kind", "common_00_pack", "common_skill_kind_" + m_kind.ToString("D02"));
			layout.Root.FindViewById("detail").Show = m_show_detail;
			SetText("sw_skill_name_txt", m_skill_name);
			SetText("sw_skill_text_txt", m_skill_text);
		}
	}
}
