/*
 * Pairs a gem shop button with a small sale-time panel. clQGuiSaleGem loads the sale-time layout
 * and writes a given string into its text view. clQGuiShopButtonGem loads its own animated layout,
 * then creates one clQGuiSaleGem in Awake and attaches it as the child "saletime". Callers set the
 * name, price, background, icon and once-only marker. SetUndiscountedData then either shows the
 * struck-through original price together with the sale time, or detaches the sale panel.
 */
namespace LandeLor
{
	//-------------------------------------------------------------
	//クラス定義：セール時間表示のレイアウト
	//-------------------------------------------------------------
	public class clQGuiSaleGem : clQGuiBase
	{
		public clQGuiSaleGem() : base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT)
		{
		}
		protected override void Awake()
		{
			clQGuiBase.AssetBundleFileInfo info;
			info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_shop";
			info.layout = "shop_sw_saletime_layout";
			info.pack_list.Add( "shop_pack" );
			bundle_file_info_list.Add( info );
		}

		public void SetSaleTime( string time )
		{
			// Writes the string unchanged into "sw_saletime_textsaletime"; any formatting of the
			// time is left to the caller.
			SetText( "sw_saletime_textsaletime", time, true, false );
		}
	}

	//-------------------------------------------------------------
	//クラス定義：ジェム用ショップボタンのレイアウト
	//-------------------------------------------------------------
	public class clQGuiShopButtonGem : clQGuiButton
	{
		public clQGuiShopButtonGem() : base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT)
		{
		}

		//=========================================================
		protected override void Awake()
		{
			clQGuiBase.AssetBundleFileInfo info;
			info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_shop";
			info.layout = "shop_sw_btn_01_anim_layout";
			info.anim_list.Add("shop_sw_btn_01_anim_anim");
			info.pack_list.Add("shop_pack");
			bundle_file_info_list.Add( info );

			info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_common";
			info.pack_list.Add("common_00_pack");
			bundle_file_info_list.Add( info );

			// The panel's bundle entry is listed in its own Awake; here it is only created and
			// attached under "saletime", the key SetUndiscountedData removes it by.
			m_sale = new clQGuiSaleGem();
			AddChild( "saletime", m_sale );
		}

		//=========================================================

		protected override void InitializeChild()
		{
			base.InitializeChild();
		}

		//=========================================================
		public void SetNameText( string text )
		{
			// This lookup only fills the cached "btn_01" layout for the other setters; the text
			// itself reaches its view by name through SetText.
			if( m_button == null )
				m_button = (LanbeTix.Gfx.AbsoluteLayout)layout.FindViewById("btn_01");
			SetText( "sw_btn_01_itmname", text, true, false );
		}

		//=========================================================
		public void SetPriceText( string text )
		{
			if( m_button == null )
				m_button = (LanbeTix.Gfx.AbsoluteLayout)layout.FindViewById("btn_01");
			SetText( "sw_btn_01_price", text, true, false );
		}

		//=========================================================
		public void SetTexture( LanbeTix.Gfx.TexUVList tex, LanbeTix.Gfx.TexUVData uvdata )
		{
			if( m_button == null )
				m_button = (LanbeTix.Gfx.AbsoluteLayout)layout.FindViewById("btn_01");
			// The background image is searched inside the cached "btn_01" layout, not from the
			// layout root.
			LanbeTix.Gfx.ImageView glt = (LanbeTix.Gfx.ImageView)m_button.FindViewByExId( "sw_btn_01_btn" );
			glt.SetTexture( tex, uvdata );
		}

		//=========================================================
		public void SetIconTexture( string icon )
		{
			if( m_button == null )
				m_button = (LanbeTix.Gfx.AbsoluteLayout)layout.FindViewById("btn_01");
			LanbeTix.Gfx.ImageView glt = (LanbeTix.Gfx.ImageView)m_button.FindViewByExId( "sw_btn_01_ic" );
			// icon is a UV name inside shop_pack and is passed straight to GetUVData.
			glt.SetTexture( uvMan.GetTexUVList( "shop_pack" ), uvMan.GetUVData( icon ) );
		}
        //=========================================================
        public void SetOnceTimeBuy( bool isOnce )
        {
			if( m_button == null )
				m_button = (LanbeTix.Gfx.AbsoluteLayout)layout.FindViewById("btn_01");
			// The marker image is only shown or hidden; its texture comes from the layout.
			LanbeTix.Gfx.ImageView limit = m_button.FindViewByExId( "sw_btn_01_limit" ) as LanbeTix.Gfx.ImageView;
			limit.Show = isOnce;
        }
		//=========================================================
		public void SetUndiscountedData( bool discount, string price, string time )
		{
			// Both views are found from the layout root by their ex ids, without going through
			// m_button.
			LanbeTix.Gfx.ImageView line = layout.Root.FindViewByExId( "sw_btn_01_saleline" ) as LanbeTix.Gfx.ImageView;
			LanbeTix.Gfx.TextView before = layout.Root.FindViewByExId( "sw_btn_01_beforeprice" ) as LanbeTix.Gfx.TextView;

			// With a discount, the strike line and the original price text are shown and time goes
			// to the sale panel. Without one, both are hidden and the sale panel is detached,
			// although m_sale still holds its reference.
			if( discount )
			{
				line.Show = true;
				before.Show = true;
				before.Text = price;
				m_sale.SetSaleTime(time);
			}else
			{
				line.Show = false;
				before.Show = false;
				RemoveChild( "saletime", m_sale );
			}
		}

		//=========================================================
		public void SetSaleTime( string time )
		{
			// Forwards straight to the child panel, whether or not it is still attached.
			m_sale.SetSaleTime(time);
		}

		//-------------------------------------------------------------
		//パーツ
		//-------------------------------------------------------------
		private LanbeTix.Gfx.AbsoluteLayout m_button = null;
		private clQGuiSaleGem m_sale = null;
	}
}
