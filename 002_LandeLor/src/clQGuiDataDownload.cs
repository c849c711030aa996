using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// Download progress screen: a bar, the percent and two lines of text. Mode 0 is the data
	/// download of the first start, which cannot be stopped; mode 1 the optional full download
	/// from the title, with a cancel button.
	/// </summary>
	public class clQGuiDataDownload : clQGuiBase
	{
		public const int MODE_OPTION = 1;

		private int m_mode;
		private clQGuiBar m_bar;
		private clQGuiButton m_cancel;

		public clQGuiDataDownload(int mode, PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.DEFAULT) : base(layer)
		{
			m_mode = mode;
			// Only the optional download can be cancelled.
			m_cancel.nouse = (m_mode != MODE_OPTION);
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_title";
			info.layout = "title_root_dl_layout";
			info.anim_list.Add("title_root_dl_anim");
			info.pack_list.Add("title_pack");
			AddBundleFileInfo(info);

			m_bar = new clQGuiBar();
			AssetBundleFileInfo bar = new AssetBundleFileInfo();
			bar.bundle = "Layout_title";
			bar.layout = "title_sw_dl_bar_layout";
			bar.anim_list.Add("title_sw_dl_bar_anim");
			bar.pack_list.Add("title_pack");
			m_bar.AddBundleFileInfo(bar);
			AddChild("bar", m_bar);

			m_cancel = new clQGuiButton(PostRenderManager.emGuiLayer.DEFAULT);
			AssetBundleFileInfo btn = new AssetBundleFileInfo();
			btn.bundle = "Layout_title";
			btn.layout = "title_sw_btn_cancel_anim_layout";
			btn.anim_list.Add("title_sw_btn_cancel_anim_anim");
			btn.pack_list.Add("title_pack");
			m_cancel.AddBundleFileInfo(btn);
			m_cancel.ButtonSE = clQGuiButton.BUTTON_SE.eCancel;
			AddChild("btn", m_cancel);
		}

		protected override void Initialize()
		{
			SetText00(string.Empty);
			SetText01(string.Empty);
			SetProgressText(string.Empty);
			m_bar.SetPercent(0f, 0);
		}

		/// <summary>The percent text, e.g. "42%".</summary>
		public void SetProgressText(string text)
		{
			SetText("root_dl_per", text, false, false);
		}

		/// <summary>Moves the bar to that percent over that many frames (0: at once).</summary>
		public void SetProgressBar(int percent, int frames)
		{
			m_bar.SetPercent(percent, frames);
		}

		/// <summary>The upper line, e.g. the block count "2/5".</summary>
		public void SetText00(string text)
		{
			SetText("root_dl_txt_00", text, true, false);
		}

		/// <summary>The lower line, e.g. what is being downloaded.</summary>
		public void SetText01(string text)
		{
			SetText("root_dl_txt_01", text, true, false);
		}

		/// <summary>The cancel button was released (optional download only).</summary>
		public bool IsPushCancel()
		{
			return m_mode == MODE_OPTION && m_cancel.GetOffEdge();
		}

		public override void Out()
		{
			if (IsOff() || m_phase == emPhase.ANIM_EN)
			{
				return;
			}
			EnableTouchCheck(false, true);
			base.Out();
		}
	}
}
