/*
 * Fills one row of the item list: Awake names the party bundle's item panel layout, Initialize
 * looks up the icon image and the name and count texts, and each setter writes straight into one
 * of them, so the setters work only after Initialize has run.
 */
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// One row of the items list: the item's icon, name and count.
	/// </summary>
	public class clQGuiItemListPanel : clQGuiBase
	{
		private ImageView m_icon;
		private TextView m_name;
		private TextView m_num;

		public clQGuiItemListPanel() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_party";
			info.layout = "party_sw_item_panel_layout";
			info.anim_list.Add("party_sw_item_panel_anim");
			info.pack_list.Add("party_pack");
			AddBundleFileInfo(info);
		}

		protected override void Initialize()
		{
			// With "as", a view of another type leaves the field null instead of throwing here.
			m_icon = layout.Root.FindViewById("icon") as ImageView;
			m_name = layout.Root.FindViewByExId("sw_item_name_txt") as TextView;
			m_num = layout.Root.FindViewByExId("sw_item_num_txt") as TextView;
		}

		public void SetItemName(string name)
		{
			m_name.Text = name;
		}

		public void SetItemNum(string num)
		{
			m_num.Text = num;
		}

		public void SetItemTexture(TexUVList list, TexUVData data)
		{
			m_icon.SetTexture(list, data);
		}
	}
}
