using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// The friend screen of My Menu: how many are followed out of the limit, and the players
	/// as rows (clQGuiFriendListPanel) in its scroll view.
	/// </summary>
	public class clQGuiFriendList : clQGuiBase
	{
		public clQGuiFriendList() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_user_fri";
			info.layout = "user_fri_root_fr_pos_layout";
			info.pack_list.Add("user_fri_pack");
			AddBundleFileInfo(info);
		}

		public void AddPanel(clQGuiFriendListPanel panel)
		{
			AddInScrollViewY("list", panel);
		}

		public void SetCount(string text)
		{
			SetText("ninzu_ninzu", text);
		}
	}
}
