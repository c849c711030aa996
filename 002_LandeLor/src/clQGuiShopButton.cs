/*
 * Defines a shop button whose Awake lists its animated layout and the common pack, and attaches a
 * separately configured sale badge as the child "sale". Callers then fill the button with
 * SetTexture, SetIconTexture and SetTextTexture, remove the badge with SetSale(false), and play
 * the press animation with Touch. Every setter reads the loaded layout, so it only works once that
 * layout exists.
 */
namespace LandeLor
{
	//-------------------------------------------------------------
	//クラス定義：ショップボタン
	//-------------------------------------------------------------
	public class clQGuiShopButton : clQGuiButton
	{
		public clQGuiShopButton() : base( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT )
		{
		}

		//=========================================================
		protected override void Awake()
		{
			// This button's own list gets two entries: first the shop layout with its animation
			// and pack, then a common entry that names only a pack and no layout.
			clQGuiBase.AssetBundleFileInfo info;
			info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_shop";
			info.layout = "shop_sw_btn_00_anim_layout";
			info.anim_list.Add("shop_sw_btn_00_anim_anim");
			info.pack_list.Add("shop_pack");
			bundle_file_info_list.Add( info );

			info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_common";
			info.pack_list.Add("common_00_pack");
			bundle_file_info_list.Add( info );

			// The badge is a separate clQGuiBase that registers its own bundle entry through
			// AddBundleFileInfo instead of sharing this button's list. It is attached under
			// "sale", the key SetSale removes it by.
			m_sale = new clQGuiBase( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT );
			info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_common";
			info.pack_list.Add( "common_00_pack" );
			info.layout = "common_sw_sale_layout";
			info.anim_list.Add( "common_sw_sale_anim" );
			m_sale.AddBundleFileInfo( info );

			AddChild( "sale", m_sale );
		}

		//=========================================================
		protected override void InitializeChild()
		{
			base.InitializeChild();
		}

		//=========================================================
		public override void In()
		{
			SetOutScreenUpdate( true );
			base.In();
		}

		//=========================================================
		// タッチ時に再生したいアニメーション
		//=========================================================
		public void Touch()
		{
			// Starts every animation prefixed "push_" in go-stop mode and sets the phase to
			// ANIM_TOUCH.
			layout.Root.StartAllAnimGoStop( "push_" );
			m_phase = emPhase.ANIM_TOUCH;
		}

		//=========================================================
		public void SetSale( bool isSale )
		{
			// Only false has an effect, detaching the badge added in Awake; passing true
			// afterwards does not attach it again.
			if( !isSale )
				RemoveChild( "sale", m_sale );
		}

		//=========================================================
		public void SetTexture( LanbeTix.Gfx.TexUVList tex, LanbeTix.Gfx.TexUVData uvdata )
		{
			// The "btn_00" lookup runs on the first call only and is cached in m_button for later
			// calls.
			if( m_button == null )
				m_button = (LanbeTix.Gfx.AbsoluteLayout)layout.FindViewById("btn_00");
			LanbeTix.Gfx.ImageView glt = (LanbeTix.Gfx.ImageView)m_button.FindViewByExId( "sw_btn_00_btn" );
			glt.SetTexture( tex, uvdata );
		}

		//=========================================================
		public void SetIconTexture( int iconId )
		{
			// iconId indexes this four-entry table, so only 0 to 3 are accepted; for example, 3
			// selects "sh_btnic_07".
			string[] iconName = { "sh_btnic_00", "sh_btnic_01", "sh_btnic_02", "sh_btnic_07" };
			LanbeTix.Gfx.ImageView iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId( "sw_btn_00_btnic" );
			// The is test is false when the lookup returned null, so a missing view leaves the
			// icon unchanged.
			if( iv is LanbeTix.Gfx.ImageView )
			{
				LanbeTix.Gfx.TexUVList tl = uvMan.GetTexUVList( "shop_pack" );
				iv.SetTexture( tl, uvMan.GetUVData( iconName[iconId] ) );
			}
		}

		//=========================================================
		public void SetTextTexture( int textId )
		{
			// Follows the same steps as SetIconTexture: textId 0 to 3 picks one of four text
			// images from shop_pack.
			string[] iconName = { "sh_btntxt_00", "sh_btntxt_01", "sh_btntxt_02", "sh_btntxt_03" };
			LanbeTix.Gfx.ImageView iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId( "sw_btn_00_btntxt" );
			if( iv is LanbeTix.Gfx.ImageView )
			{
				LanbeTix.Gfx.TexUVList tl = uvMan.GetTexUVList( "shop_pack" );
				iv.SetTexture( tl, uvMan.GetUVData( iconName[textId] ) );
			}
		}
		//-------------------------------------------------------------
		//パーツ
		//-------------------------------------------------------------
		private LanbeTix.Gfx.AbsoluteLayout m_button = null;
		private clQGuiBase m_sale = null;
	}
}
