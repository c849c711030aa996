using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// A row with one character's portrait, its number and its name, pressable as a button: the
	/// entries of the character book.
	/// </summary>
	public class clQGuiCharaIconButton : clQGuiButton
	{
		// No monster waits for its portrait.
		private const int TEXWAIT_NONE = -1;

		private ImageView m_chara;
		private TextView m_no;
		private TextView m_name;
		private int m_tex_wait = TEXWAIT_NONE;

		public clQGuiCharaIconButton(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.DEFAULT) : base(layer)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_party";
			info.layout = "party_sw_chara_icon_btn_layout";
			info.anim_list.Add("party_sw_chara_icon_btn_anim");
			info.pack_list.Add("party_pack");
			AddBundleFileInfo(info);
		}

		protected override void Initialize()
		{
			m_chara = layout.Root.FindViewById("ch") as ImageView;
			m_no = layout.Root.FindViewByExId("sw_chara_icon_no_txt") as TextView;
			m_name = layout.Root.FindViewByExId("sw_chara_icon_name_txt") as TextView;
		}

		protected override void DoUpdate()
		{
			base.DoUpdate();
			// A portrait still downloading is put on as soon as it is there.
			if (m_tex_wait != TEXWAIT_NONE && SetPortrait(m_tex_wait))
			{
				m_tex_wait = TEXWAIT_NONE;
			}
		}

		/// <summary>Shows the character's portrait.</summary>
		public void SetCharacter(int monster_id)
		{
			m_tex_wait = SetPortrait(monster_id) ? TEXWAIT_NONE : monster_id;
		}

		/// <summary>Shows the portrait of a character not met yet.</summary>
		public void SetUnknown()
		{
			m_tex_wait = TEXWAIT_NONE;
			m_chara.SetTexture(uvMan.GetTexUVList("party_pack"), uvMan.GetUVData("party_ch_unknown"));
		}

		public void SetName(string name)
		{
			m_name.Text = name;
		}

		public void SetNo(int no)
		{
			m_no.Text = no.ToString("D03");
		}

		private bool SetPortrait(int monster_id)
		{
			IconTextureManager icons = BelratorGlobal.Instance.GetIconTextureManager();
			TexUVList list = icons.GetIconTexList(monster_id);
			if (list == null)
			{
				return false;
			}
			m_chara.SetTexture(list, icons.GetIconTexData(monster_id));
			return true;
		}
	}
}
