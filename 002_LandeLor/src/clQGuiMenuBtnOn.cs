/*
 * Pressed face of a menu button, with its own number badge, sale badge, button image and info
 * mark. clQGuiMenuButton creates two of these, "btn_on" and "light", and forwards its texture,
 * number and mark setters to both. It forwards its sale setter only to "btn_on".
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	public class clQGuiMenuBtnOn : clQGuiBase
	{
		private clQGuiMenuNumber m_num;
		private clQGuiMenuSale m_sale;
		private bool m_on_sale;
		private ImageView m_btn_img;
		private ImageView m_info_img;

		public clQGuiMenuBtnOn() 
			: base( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT )
		{ }
		
		protected override void Awake()
		{
			AssetBundleFileInfo afinfo = new AssetBundleFileInfo();
			afinfo.bundle	= "Layout_main";
			afinfo.layout	= "main_menu_btn_on_layout";
			afinfo.pack_list.Add("main_pack");
			AddBundleFileInfo( afinfo );
			
			m_num = new clQGuiMenuNumber();
			AddChild( "num", m_num );
			m_sale = new clQGuiMenuSale();
			m_on_sale = false;
			AddChild( "sale", m_sale );
		}

		protected override void Initialize()
		{
			// The image views are looked up here, so ChangeTexture and SetExMark rely on
			// Initialize having run. The info mark starts hidden.
			m_btn_img = (ImageView)layout.Root.FindViewByExId("menu_btn_on_btn");
			m_info_img = (ImageView)layout.Root.FindViewByExId("menu_btn_on_info");
			m_info_img.enabled = false;
		}

		public void SetExMark( bool flag )
		{
			m_info_img.enabled = flag;
		}

		public void SetNumber( int num )
		{
			m_num.SetNumber( num );
		}

		public void ChangeTexture( string key )
		{
			// For example, the key "main_icon_02" selects the UV data "main_icon_02_on" from the
			// main pack.
			string new_ = key + "_on";
			m_btn_img.SetTexture( uvMan.GetTexUVList("main_pack"), uvMan.GetUVData(new_) );
		}

		public void SetSaleEnabled(bool on)
		{
			// Passing the current state returns early, so In or Off runs only on a change. The
			// first call with false does nothing, because m_on_sale starts false.
			if( on == m_on_sale )
			{
				return;
			}

			m_on_sale = on;
			m_sale.nouse = !on;

			if(on)
			{
				m_sale.In();
			}
			else
			{
				m_sale.Off();
			}
		}
	}
}
