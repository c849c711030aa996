using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// The owned items list: item panels one under another in the scroll view "list".
	/// </summary>
	public class clQGuiItemList : clQGuiBase
	{
		public clQGuiItemList() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_party";
			info.layout = "party_root_item_layout";
			info.anim_list.Add("party_root_item_anim");
			info.pack_list.Add("party_pack");
			AddBundleFileInfo(info);
		}

		/// <summary>Puts the panel under the last one.</summary>
		public void AddList(clQGuiItemListPanel panel)
		{
			AddInScrollViewY("list", panel);
		}
	}
}
