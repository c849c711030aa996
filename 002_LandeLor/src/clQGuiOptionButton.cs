using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// Button of an option row. Its label image shows the setting: "ON" or "OFF" for a switch,
	/// or "receive" for a row that fetches something. A label asked for before the layout is in
	/// is put on once it is.
	/// </summary>
	public class clQGuiOptionButton : clQGuiButton
	{
		private const string PACK = "option_pack";
		private const string LABEL_ID = "sw_btn_txt";

		private string m_label;

		public clQGuiOptionButton() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_option";
			info.layout = "option_sw_btn_anim_layout";
			info.anim_list.Add("option_sw_btn_anim_anim");
			info.pack_list.Add(PACK);
			AddBundleFileInfo(info);
		}

		protected override void Initialize()
		{
			ApplyLabel();
		}

		/// <summary>Shows the switch as on or off.</summary>
		public void BtnSwitch(bool flag)
		{
			m_label = flag ? "option_btn_txt_on" : "option_btn_txt_off";
			ApplyLabel();
		}

		/// <summary>Shows the "receive" label.</summary>
		public void BtnReceive()
		{
			m_label = "option_btn_txt_receive";
			ApplyLabel();
		}

		private void ApplyLabel()
		{
			if (layout != null && m_label != null)
			{
				SetTexture(LABEL_ID, PACK, m_label);
			}
		}
	}
}
