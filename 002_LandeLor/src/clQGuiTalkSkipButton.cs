/*
 * clQGuiTalk adds this button as its child "skip", sets its nouse from the skip setting, and reads
 * each release through GetOffEdge.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// Skip button of the talk frame.
	/// </summary>
	public class clQGuiTalkSkipButton : clQGuiButton
	{
		public clQGuiTalkSkipButton() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_talk";
			info.layout = "talk_sw_btn_skip_anim_layout";
			info.anim_list.Add("talk_sw_btn_skip_anim_anim");
			// Uses the same pack as the talk frame itself.
			info.pack_list.Add("talk_pack");
			AddBundleFileInfo(info);
		}
	}
}
