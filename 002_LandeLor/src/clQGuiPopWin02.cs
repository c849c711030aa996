using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// Message pop-up with two buttons, shared through BelratorGlobal.PopWin2: the right one
	/// (yes, OK) is button 0, the left one (no, cancel) button 1. It works as the one-button
	/// pop-up does.
	/// </summary>
	public class clQGuiPopWin02 : clQGuiPopWin01
	{
		public clQGuiPopWin02(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.POPUP5) : base(layer)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_pop_w";
			info.layout = "pop_w_root_pop02_layout";
			info.anim_list.Add("pop_w_root_pop02_anim");
			info.pack_list.Add("pop_w_pack");
			AddBundleFileInfo(info);

			m_text_id = "root_pop02_poptxt_00";

			clQGuiButton right = CreateButton("pop_w_sw_btn_pop_rb_anim");
			clQGuiButton left = CreateButton("pop_w_sw_btn_pop_lb_anim");
			left.ButtonSE = clQGuiButton.BUTTON_SE.eCancel;

			m_buttons = new clQGuiButton[] { right, left };
			AddChild("btn_01", right);
			AddChild("btn_00", left);
		}

		private static clQGuiButton CreateButton(string name)
		{
			clQGuiButton btn = new clQGuiButton(PostRenderManager.emGuiLayer.DEFAULT);
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_pop_w";
			info.layout = name + "_layout";
			info.anim_list.Add(name + "_anim");
			info.pack_list.Add("pop_w_pack");
			btn.AddBundleFileInfo(info);
			return btn;
		}
	}
}
