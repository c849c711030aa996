using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// One notice of the notice list: its frame by message type, its category badge, title, date
	/// and a "new" mark.
	/// </summary>
	public class clQGuiMessageBoxListButton : clQGuiButton
	{
		private const string PACK = "mymenu_pack";

		private ImageView m_base;
		private ImageView m_category;
		private ViewBase m_new;

		public clQGuiMessageBoxListButton() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
			// The list plays the sound when it takes the press.
			ButtonSE = BUTTON_SE.eNone;
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_mymenu";
			info.layout = "mymenu_sw_msgbox_btn_anim_layout";
			info.anim_list.Add("mymenu_sw_msgbox_btn_anim_anim");
			info.pack_list.Add(PACK);
			AddBundleFileInfo(info);
		}

		protected override void Initialize()
		{
			m_base = (ImageView)layout.Root.FindViewByExId("sw_msgbox_btn_base");
			m_category = (ImageView)layout.Root.FindViewByExId("sw_msgbox_btn_category");
			m_new = layout.Root.FindViewByExId("sw_msgbox_btn_new");
			m_new.Show = false;
		}

		/// <summary>The frame of that message type (0: notice).</summary>
		public void SetMessageType(int type)
		{
			m_base.SetTexture(uvMan.GetTexUVList(PACK), uvMan.GetUVData("mm_msgbox_base_" + type.ToString("D2")));
		}

		public void SetTitleText(string title)
		{
			SetText("sw_msgbox_btn_title", title ?? string.Empty, false, true);
		}

		public void SetDate(string date)
		{
			SetText("sw_msgbox_btn_date", date ?? string.Empty, false, false);
		}

		/// <summary>The badge of that category, counted from 0; one out of range shows none.</summary>
		public void SetMessageCategory(long category)
		{
			bool known = category >= 0 && category < 100;
			m_category.Show = known;
			if (known)
			{
				m_category.SetTexture(uvMan.GetTexUVList(PACK), uvMan.GetUVData("mm_msgbox_category_" + category.ToString("D2")));
			}
		}

		public void SetDispNew(bool flag)
		{
			m_new.Show = flag;
		}

		/// <summary>Height of the button, one step of the list.</summary>
		public float GetHeight()
		{
			return (layout == null) ? 0f : layout.Root.Height;
		}
	}
}
