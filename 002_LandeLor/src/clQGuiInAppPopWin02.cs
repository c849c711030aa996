using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// The two-button pop-up built into the app: the right button (yes) is 0, the left one (no)
	/// is 1, and their text images can be swapped, e.g. "retry" for "yes".
	/// </summary>
	public class clQGuiInAppPopWin02 : clQGuiInAppPopWin01
	{
		private clQGuiInAppPopBtnLeft m_btn_l;
		private clQGuiInAppPopBtnRight m_btn_r;

		public clQGuiInAppPopWin02(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.POPUP1) : base(layer)
		{
		}

		protected override void Awake()
		{
			resLayoutName = RES_PATH + "pop_w2_root_pop02_layout";
			resAnimNameList.Add(RES_PATH + "pop_w2_root_pop02_anim");
			resTextureNameList.Add(RES_PATH + "pop_w2_pack_" + Singleton<BelratorGlobal>.Instance.SettingLanguage);

			m_text_id = "root_pop02_poptxt_00";

			m_btn_l = new clQGuiInAppPopBtnLeft();
			m_btn_l.ButtonSE = clQGuiButton.BUTTON_SE.eCancel;
			m_btn_r = new clQGuiInAppPopBtnRight();

			m_buttons = new clQGuiButton[] { m_btn_r, m_btn_l };
			AddChild("btn_01", m_btn_r);
			AddChild("btn_00", m_btn_l);
		}

		/** ボタンのテキスト変更 */
		public void ChangeImageText(string leftKey, string rightKey)
		{
			m_btn_l.ChangeImageText(leftKey);
			m_btn_r.ChangeImageText(rightKey);
		}
	}
}
