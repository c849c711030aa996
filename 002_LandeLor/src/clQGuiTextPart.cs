using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// A block of long text for a scroll view (the terms of use); its height follows the text.
	/// </summary>
	public class clQGuiTextPart : clQGuiBase
	{
		private TextView m_text;
		private string m_message = string.Empty;

		public clQGuiTextPart(PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.DEFAULT) : base(layer)
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_title";
			info.layout = "title_sw_textpart_layout";
			info.pack_list.Add("title_pack");
			AddBundleFileInfo(info);
		}

		protected override void Initialize()
		{
			m_text = (TextView)layout.Root.FindViewByExId("sw_textpart_txt");
			m_text.IsOutScreenUpdate = true;
			m_text.IsVariableViewSize = true;
			m_text.Text = m_message;
		}

		/// <summary>The text of that key in that message bank.</summary>
		public new void SetText(string bank, string key)
		{
			m_message = MessageManager.Instance.GetMessage(bank, key) ?? string.Empty;
			if (m_text != null)
			{
				m_text.Text = m_message;
			}
		}
	}
}
