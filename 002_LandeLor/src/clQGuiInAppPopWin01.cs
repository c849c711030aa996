using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// The one-button pop-up built into the app (Resources, Layout/com/pop_w2/), for what comes
	/// before the asset bundles or without them: the licence check, network errors, the error
	/// scene. A text asked for by bank and key falls back to the built-in "InApp" bank.
	/// </summary>
	public class clQGuiInAppPopWin01 : clQGuiPopWin01
	{
		protected const string RES_PATH = "Layout/com/pop_w2/";
		protected const string IN_APP_BANK = "InApp";

		/// <summary>
		/// Whether texts asked for by bank and key come from the built-in "InApp" bank first, as
		/// the network error pop-ups need while the downloaded banks may be missing.
		/// </summary>
		public bool UseInAppResource { get; set; }

		public clQGuiInAppPopWin01(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.POPUP1) : base(layer)
		{
		}

		protected override void Awake()
		{
			resLayoutName = RES_PATH + "pop_w2_root_pop01_layout";
			resAnimNameList.Add(RES_PATH + "pop_w2_root_pop01_anim");
			resTextureNameList.Add(RES_PATH + "pop_w2_pack_" + Singleton<BelratorGlobal>.Instance.SettingLanguage);

			m_text_id = "root_pop01_poptxt_00";

			clQGuiInAppPopBtnC ok = new clQGuiInAppPopBtnC();
			m_buttons = new clQGuiButton[] { ok };
			AddChild("btn_00", ok);
		}

		/** テキスト設定 */
		public override void SetText(string bank, string key)
		{
			string first = UseInAppResource ? IN_APP_BANK : bank;
			string second = UseInAppResource ? bank : IN_APP_BANK;
			string msg = MessageManager.Instance.GetMessage(first, key) ?? MessageManager.Instance.GetMessage(second, key);
			if (msg == null)
			{
				UnityEngine.Debug.LogError("No Message Text !  [bank]:" + bank + "  [label]:" + key);
				msg = key;
			}
			SetText(msg);
		}
	}
}
