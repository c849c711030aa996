using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// Button of the support menu list; its caption comes from the support message bank.
	/// </summary>
	public class clQGuiSupportButton01 : clQGuiButton
	{
		/// <summary>The message bank of the support menu.</summary>
		public const string BANK = "T_Support";

		private string m_key;

		public clQGuiSupportButton01() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
			ButtonSE = BUTTON_SE.eNone;
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_support";
			info.layout = "support_sw_btn_01_anim_layout";
			info.anim_list.Add("support_sw_btn_01_anim_anim");
			info.pack_list.Add("support_pack");
			AddBundleFileInfo(info);
		}

		protected override void Initialize()
		{
			ApplyText();
		}

		/// <summary>Sets the caption to the text of that key.</summary>
		public void ChangeText(string key)
		{
			m_key = key;
			ApplyText();
		}

		/// <summary>Closes at once when the button is not shown.</summary>
		public override void Out()
		{
			if (IsOff())
			{
				return;
			}
			EnableTouchCheck(false, true);
			base.Out();
		}

		private void ApplyText()
		{
			if (layout != null && m_key != null)
			{
				SetText("sw_btn_01_txt", BANK, m_key, false, false);
			}
		}
	}
}
