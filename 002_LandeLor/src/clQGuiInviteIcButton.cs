using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// Round icon button of the share pop-up (Facebook, Twitter); the owner sets its icon.
	/// </summary>
	public class clQGuiInviteIcButton : clQGuiButton
	{
		public clQGuiInviteIcButton() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_pop_w";
			info.layout = "pop_w_sw_invite_ic_anim_layout";
			info.anim_list.Add("pop_w_sw_invite_ic_anim_anim");
			info.pack_list.Add("pop_w_pack");
			AddBundleFileInfo(info);
		}

		/// <summary>Puts that sprite of the pop-up pack on the icon.</summary>
		public void ChangeTexture(string sprite)
		{
			SetTexture("sw_invite_ic_ic", "pop_w_pack", sprite);
		}
	}
}
