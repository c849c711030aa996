using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// Text block at the top of the support menu list; its height follows the text.
	/// </summary>
	public class clQGuiSupportText : clQGuiBase
	{
		private TextView m_text;
		private string m_key;

		public clQGuiSupportText() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_support";
			info.layout = "support_sw_sup_txt_layout";
			info.pack_list.Add("support_pack");
			AddBundleFileInfo(info);
		}

		protected override void Initialize()
		{
			m_text = (TextView)layout.Root.FindViewByExId("sw_sup_txt_txt");
			m_text.IsOutScreenUpdate = true;
			m_text.IsVariableViewSize = true;
			ApplyText();
		}

		/// <summary>Sets the text of that key of the support message bank.</summary>
		public void SetFAQText(string key)
		{
			m_key = key;
			ApplyText();
		}

		public override void Out()
		{
			if (IsOff())
			{
				return;
			}
			base.Out();
		}

		private void ApplyText()
		{
			if (m_text != null && m_key != null)
			{
				m_text.Text = MessageManager.Instance.GetMessage(clQGuiSupportButton01.BANK, m_key) ?? string.Empty;
			}
		}
	}
}
