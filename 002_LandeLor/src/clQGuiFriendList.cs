using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// The friend screen of My Menu: how many are listed out of the limit, the players as rows
	/// (clQGuiFriendListPanel) in its scroll view, and a button that switches the list.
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
			Switch = new clQGuiFriendListButton();
			AddChild("btn_a_00", Switch);
		}

		/// <summary>Switches between the players followed and the followers.</summary>
		public clQGuiFriendListButton Switch { get; private set; }

		public void AddPanel(clQGuiFriendListPanel panel)
		{
			AddInScrollViewY("list", panel);
		}

		/// <summary>Puts the list at that scroll position, at rest.</summary>
		public void SetScrollPos(float y)
		{
			ScrollView scroll = (ScrollView)layout.Root.FindViewById("list");
			scroll.StopInertia();
			scroll.ScrollPosY = y;
		}

		public void SetCount(string text)
		{
			SetText("ninzu_ninzu", text);
		}
	}
}
