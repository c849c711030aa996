using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// Wide button of the friend and gift lists ("receive all"...): its label is an image of the
	/// friend list pack.
	/// </summary>
	public class clQGuiFriendListButton : clQGuiButton
	{
		public clQGuiFriendListButton() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_user_fri";
			info.layout = "user_fri_sw_btn_a_anim_layout";
			info.anim_list.Add("user_fri_sw_btn_a_anim_anim");
			info.pack_list.Add("user_fri_pack");
			AddBundleFileInfo(info);
		}

		/** ボタンテキスト差し替え */
		public void ChangeTextImage(string sprite)
		{
			SetTexture("sw_btn_a_txt", "user_fri_pack", sprite);
		}
	}
}
