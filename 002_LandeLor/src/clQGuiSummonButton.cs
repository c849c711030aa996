/*
 * Defines the summon-screen buttons and two small widgets used with them. clQGuiSummonButton only
 * declares empty virtual setters, so callers can hold any button through it, and a setter a
 * subclass doesn't override does nothing. The double-button base fills a cost label, up to five
 * price digits and a caption image; its _A and _B subclasses differ only in the layout Awake loads
 * and the TYPE they record. The single button loads its own layout and fills the same kinds of
 * views for SetButtonPalam, SetRelotGacha and SetSelectGacha. Most setters first hide every view
 * they manage, then show only what the new state needs.
 */
namespace LandeLor
{
	//-------------------------------------------------------------
	//クラス定義：ガチャ抽選ボタン（親）
	//-------------------------------------------------------------
	public class clQGuiSummonButton : clQGuiButton
	{
		public clQGuiSummonButton() : base( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT )
		{
		}

		//=========================================================
		public virtual void SetButtonPalam( string costtype, long price, bool isFree, bool isCollect ){}

		//=========================================================
		public virtual void SetSelectButton( int type ){}

		//=========================================================
		public virtual void SetSelectGacha( long price ){}

		//=========================================================
		public virtual void SetRelotGacha( long price ){}

		/// <summary>
		/// Only the single button overrides this; on the other buttons it does nothing.
		/// </summary>
		public virtual void SetSale( bool sale ){}
		protected int lb = 0;


	}

	//-------------------------------------------------------------
	//クラス定義：ガチャ抽選ダブルボタン（親）
	//-------------------------------------------------------------
	public class clQGuiSummonDoubleButton : clQGuiSummonButton
	{
		/// <summary>
		/// Set in Awake: 0 by the _A button and 1 by the _B button.
		/// </summary>
		protected int TYPE = 0;

		public clQGuiSummonDoubleButton()
		{

		}

		//=========================================================
		public override void SetButtonPalam( string costtype, long price, bool isFree, bool isCollect )
		{
			// Resets the region label, the caption, all five digit slots and "muryo" first, so
			// nothing from an earlier call stays visible.
			HideTextures();

			int prlen = price.ToString().Length;
			LanbeTix.Gfx.ImageView iv;
			LanbeTix.Gfx.AbsoluteLayout abv;
			// Digit slots listed from the lowest place up: num5_5 takes the ones digit and num5_1
			// the ten-thousands digit.
			string[] setname = {"num5_5","num5_4","num5_3","num5_2","num5_1" };

			// A free button shows "muryo", hides "sikiri" and draws no cost label or digits.
			// HideTextures never touches "sikiri", so both branches set it explicitly.
			if( isFree == true )
			{
				iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById( "muryo" );
				iv.Show = true;
				iv = layout.Root.FindViewById("sikiri") as LanbeTix.Gfx.ImageView;
				iv.Show = false;
			}
			else
			{
				iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById( "muryo" );
				iv.Show = false;
				iv = layout.Root.FindViewById("sikiri") as LanbeTix.Gfx.ImageView;
				iv.Show = true;
				// Awake uses the same region test to choose the English or default layout, so the
				// label's ex id has to follow it.
				if( AppEnvAlt.Region == "EN" )
				{
					iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId( "swtex_shoji_num_english_shoji" );
				}
				else
				{
					iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId( "swtex_shoji_num_shoji" );
				}
				iv.Show = true;
				
				// Each cost type maps to a label texture in summon_02_pack; the single button maps
				// the same names differently. A type with no case leaves the label shown with
				// whatever texture it already had.
				switch( costtype )
				{
				case "FRIEND":
					iv.SetTexture( uvMan.GetTexUVList( "summon_02_pack" ), uvMan.GetUVData( "sum_shojitxt_c_00" ) );
					break;
				case "GEM":
					iv.SetTexture( uvMan.GetTexUVList( "summon_02_pack" ), uvMan.GetUVData( "sum_shojitxt_c_01" ) );
					break;
				case "GOLD":
					iv.SetTexture( uvMan.GetTexUVList( "summon_02_pack" ), uvMan.GetUVData( "sum_shojitxt_c_04" ) );
					break;
				case "GOLD_SUB":
					iv.SetTexture( uvMan.GetTexUVList( "summon_02_pack" ), uvMan.GetUVData( "sum_shojitxt_c_07" ) );
					break;
				case "SILVER":
					iv.SetTexture( uvMan.GetTexUVList( "summon_02_pack" ), uvMan.GetUVData( "sum_shojitxt_c_03" ) );
					break;
				case "SILVER_SUB":
					iv.SetTexture( uvMan.GetTexUVList( "summon_02_pack" ), uvMan.GetUVData( "sum_shojitxt_c_06" ) );
					break;
				case "BRONSE":
					iv.SetTexture( uvMan.GetTexUVList( "summon_02_pack" ), uvMan.GetUVData( "sum_shojitxt_c_02" ) );
					break;
				case "BRONSE_SUB":
					iv.SetTexture( uvMan.GetTexUVList( "summon_02_pack" ), uvMan.GetUVData( "sum_shojitxt_c_05" ) );
					break;

				}

				// Digits are taken from the right. Price 1234 gives prlen 4, and the loop puts 4
				// in num5_5, 3 in num5_4, 2 in num5_3 and 1 in num5_2, leaving num5_1 hidden. With
				// more than five digits, only the lowest five are drawn.
				for( int i = 0; i < prlen; i++ )
				{

					if( i >= setname.Length )
						break;
					iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById( setname[i] );
					iv.Show = true;
					// String concatenation builds the UV name from the digit; for example, 7 gives
					// "sum_shojinum_07".
					iv.SetTexture( uvMan.GetTexUVList( "summon_02_pack" ), uvMan.GetUVData( "sum_shojinum_0" + price % 10 ) );

					price = price / 10;
				}
			}
			
			// The caption "btntxt" depends on isCollect and costtype; cost types without a
			// matching branch hide it.
			if(isCollect == true)
			{
				if(costtype == "FRIEND")
				{
					iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("btntxt");
					iv.Show = true;
					iv.SetTexture(uvMan.GetTexUVList("summon_02_pack"),uvMan.GetUVData("sum_btn_01_01"));
				}
				else if(costtype == "GEM")
				{
					iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("btntxt");
					iv.Show = true;
					iv.SetTexture(uvMan.GetTexUVList("summon_02_pack"),uvMan.GetUVData("sum_btn_01_02"));
				}
				else
				{
					iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("btntxt");
					iv.Show = false;
				}
			}else		//回せる方
			{
				// FRIEND, GEM and the three non-sub metal types share one caption here; only the
				// _SUB types get a different one.
				if(costtype == "FRIEND")
				{
					iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("btntxt");
					iv.Show = true;
					iv.SetTexture(uvMan.GetTexUVList("summon_02_pack"),uvMan.GetUVData("sum_btn_02_02"));
				}
				else if(costtype == "GEM")
				{
					iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("btntxt");
					iv.Show = true;
					iv.SetTexture(uvMan.GetTexUVList("summon_02_pack"),uvMan.GetUVData("sum_btn_02_02"));
				}
				else if(costtype =="GOLD" || costtype == "SILVER" || costtype == "BRONSE")
				{
					iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("btntxt");
					iv.Show = true;
					iv.SetTexture(uvMan.GetTexUVList("summon_02_pack"),uvMan.GetUVData("sum_btn_02_02"));
				}
				else if( costtype == "GOLD_SUB" || costtype =="SILVER_SUB" || costtype == "BRONSE_SUB" )
				{
					iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("btntxt");
					iv.Show = true;
					iv.SetTexture(uvMan.GetTexUVList("summon_02_pack"),uvMan.GetUVData("sum_btn_01_03"));
				}
				else
				{
					iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("btntxt");
					iv.Show = false;
				}
			}
		}

		//=========================================================
		public override void SetSelectButton( int type )
		{
			// After the reset, only the caption is shown, drawn from summon_04_pack, which the _A
			// and _B layouts load. Type 0 gets one image and any other value gets the other.
			HideTextures();

			LanbeTix.Gfx.ImageView iv;
			LanbeTix.Gfx.AbsoluteLayout abv;
			iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("btntxt");
			iv.Show = true;

			if( type == 0 )
			{
				iv.SetTexture( uvMan.GetTexUVList( "summon_04_pack" ), uvMan.GetUVData( "sum_btn_02_00" ) );
			}else
			{
				iv.SetTexture( uvMan.GetTexUVList( "summon_04_pack" ), uvMan.GetUVData( "sum_btn_01_00" ) );
			}
		}

		//=========================================================
		private void HideTextures()
		{
			// Hides the region label, the caption, num5_1 to num5_5 and "muryo", which covers
			// every view the setters above may show.
			LanbeTix.Gfx.ImageView iv;
			if( AppEnvAlt.Region == "EN" )
			{
				iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId( "swtex_shoji_num_english_shoji" );
			}
			else
			{
				iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId( "swtex_shoji_num_shoji" );
			}
			iv.Show = false;
			iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("btntxt");
			iv.Show = false;
			for( int i = 1; i <= 5; i++ )
			{
				iv =(LanbeTix.Gfx.ImageView) layout.Root.FindViewById( "num5_" + i );
				iv.Show = false;
			}
			iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("muryo");
			iv.Show = false;
		}
	}

	//-------------------------------------------------------------
	//クラス定義：ガチャ抽選ダブルボタンA
	//-------------------------------------------------------------
	public class clQGuiSummonDoubleButton_A : clQGuiSummonDoubleButton
	{
		public clQGuiSummonDoubleButton_A()
		{
			
		}

		//=========================================================
		protected override void Awake()
		{
			// Records 0 and lists the b layout, using its English variant when the region is "EN".
			// Both summon packs are listed because SetButtonPalam draws from summon_02_pack and
			// SetSelectButton from summon_04_pack.
			TYPE = 0;
			AssetBundleFileInfo info;
			info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_summon";
			if( AppEnvAlt.Region == "EN" )
			{
				info.layout = "summon_sw_btn_b_anim_english_layout";
				info.anim_list.Add("summon_sw_btn_b_anim_english_anim");
			}
			else
			{
				info.layout = "summon_sw_btn_b_anim_layout";
				info.anim_list.Add("summon_sw_btn_b_anim_anim");
			}
			info.pack_list.Add("summon_02_pack");
			info.pack_list.Add("summon_04_pack");
			bundle_file_info_list.Add( info );
			info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_common";
			info.pack_list.Add("common_00_pack");
			bundle_file_info_list.Add( info );
		}
	}

	//-------------------------------------------------------------
	//クラス定義：ガチャ抽選ダブルボタンB
	//-------------------------------------------------------------
	public class clQGuiSummonDoubleButton_B : clQGuiSummonDoubleButton
	{
		public clQGuiSummonDoubleButton_B()
		{

		}

		//=========================================================
		protected override void Awake()
		{
			// Matches the _A button except that TYPE is 1 and the b2 layout is used.
			TYPE = 1;
			AssetBundleFileInfo info;
			info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_summon";
			if( AppEnvAlt.Region == "EN" )
			{
				info.layout = "summon_sw_btn_b2_anim_english_layout";
				info.anim_list.Add("summon_sw_btn_b2_anim_english_anim");
			}
			else
			{
				info.layout = "summon_sw_btn_b2_anim_layout";
				info.anim_list.Add("summon_sw_btn_b2_anim_anim");
			}
			info.pack_list.Add("summon_02_pack");
			info.pack_list.Add("summon_04_pack");
			bundle_file_info_list.Add( info );
			info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_common";
			info.pack_list.Add("common_00_pack");
			bundle_file_info_list.Add( info );
		}
	}

	//-------------------------------------------------------------
	//クラス定義：ガチャ抽選シングルボタン
	//-------------------------------------------------------------
	public class clQGuiSummonSingleButton : clQGuiSummonButton
	{
		public clQGuiSummonSingleButton()
		{
			
		}

		//=========================================================
		protected override void Awake()
		{
			// Lists the c layout, with its English variant for region "EN", and only
			// summon_02_pack alongside the common pack.
			AssetBundleFileInfo info;
			info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_summon";
			if( AppEnvAlt.Region == "EN" )
			{
				info.layout = "summon_sw_btn_c_anim_english_layout";
				info.anim_list.Add("summon_sw_btn_c_anim_english_anim");
			}
			else
			{
				info.layout = "summon_sw_btn_c_anim_layout";
				info.anim_list.Add("summon_sw_btn_c_anim_anim");
			}
			info.pack_list.Add("summon_02_pack");
			bundle_file_info_list.Add( info );
			info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_common";
			info.pack_list.Add("common_00_pack");
			bundle_file_info_list.Add( info );
		}

		//=========================================================
		public override void SetButtonPalam( string costtype, long price, bool isFree, bool isCollect )
		{
			// There is no free or collect handling here: the region label and the digits are
			// always shown, and the caption stays hidden after the reset.
			HideTextures();

			int prlen = price.ToString().Length;
			LanbeTix.Gfx.ImageView iv;
			LanbeTix.Gfx.AbsoluteLayout abv;
			string[] setnameA = {"num5_5","num5_4","num5_3","num5_2","num5_1" };
			string[] setnameB = {"num5_5","num5_4","num5_3","num5_2","num5_1" };
			// Both tables list the slots in the same order, so FRIEND and the other cost types
			// fill the digits the same way.
			string[] setname_ = (costtype == "FRIEND")?setnameA:(setnameB);
			
			if( AppEnvAlt.Region == "EN" )
			{
				iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId( "swtex_shoji_num_english_shoji" );
			}
			else
			{
				iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId( "swtex_shoji_num_shoji" );
			}
			iv.Show = true;
			
			// This mapping differs from the double button's: here the eight cost types run in case
			// order through c_00 to c_07.
			switch( costtype )
			{
			case "FRIEND":
				iv.SetTexture( uvMan.GetTexUVList( "summon_02_pack" ), uvMan.GetUVData( "sum_shojitxt_c_00" ) );
				break;
			case "GEM":
				iv.SetTexture( uvMan.GetTexUVList( "summon_02_pack" ), uvMan.GetUVData( "sum_shojitxt_c_01" ) );
				break;
			case "GOLD":
				iv.SetTexture( uvMan.GetTexUVList( "summon_02_pack" ), uvMan.GetUVData( "sum_shojitxt_c_02" ) );
				break;
			case "GOLD_SUB":
				iv.SetTexture( uvMan.GetTexUVList( "summon_02_pack" ), uvMan.GetUVData( "sum_shojitxt_c_03" ) );
				break;
			case "SILVER":
				iv.SetTexture( uvMan.GetTexUVList( "summon_02_pack" ), uvMan.GetUVData( "sum_shojitxt_c_04" ) );
				break;
			case "SILVER_SUB":
				iv.SetTexture( uvMan.GetTexUVList( "summon_02_pack" ), uvMan.GetUVData( "sum_shojitxt_c_05" ) );
				break;
			case "BRONSE":
				iv.SetTexture( uvMan.GetTexUVList( "summon_02_pack" ), uvMan.GetUVData( "sum_shojitxt_c_06" ) );
				break;
			case "BRONSE_SUB":
				iv.SetTexture( uvMan.GetTexUVList( "summon_02_pack" ), uvMan.GetUVData( "sum_shojitxt_c_07" ) );
				break;
			}

			// Uses the same right-to-left digit fill as the double button; for example, 50 sets
			// num5_5 to 0 and num5_4 to 5.
			for( int i = 0; i < prlen; i++ )
			{
				if( i >= setname_.Length )
					break;
				iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById( setname_[i] );
				iv.Show = true;
				iv.SetTexture( uvMan.GetTexUVList( "summon_02_pack" ), uvMan.GetUVData( "sum_shojinum_0" + price % 10 ) );

				price = price / 10;
			}
		}

		//=========================================================
		public override void SetRelotGacha( long price )
		{
			// Shows the caption "sum_btn_03_00", the label "sum_shojitxt_c_01" whatever the cost,
			// and the price digits.
			string[] setname = {"num5_5","num5_4","num5_3","num5_2","num5_1" };
			LanbeTix.Gfx.ImageView iv;
			LanbeTix.Gfx.AbsoluteLayout abv;
			int prlen = price.ToString().Length;
			HideTextures();
			
			iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("btntxt");
			iv.Show = true;
			iv.SetTexture( uvMan.GetTexUVList( "summon_02_pack" ), uvMan.GetUVData( "sum_btn_03_00" ) );
			if( AppEnvAlt.Region == "EN" )
			{
				iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId( "swtex_shoji_num_english_shoji" );
			}else
			{
				iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId( "swtex_shoji_num_shoji" );
			}
			iv.Show = true;
			
			iv.SetTexture( uvMan.GetTexUVList( "summon_02_pack" ), uvMan.GetUVData( "sum_shojitxt_c_01" ) );

			for( int i = 0;i < prlen;i++)
			{
				if( i >= setname.Length )
					break;
				iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById( setname[i] );
				iv.Show = true;
				iv.SetTexture( uvMan.GetTexUVList( "summon_02_pack" ), uvMan.GetUVData( "sum_shojinum_0" + price % 10 ) );
				
				price = price / 10;
			}
		}

		//=========================================================
		public override void SetSale( bool sale )
		{
			// Only shows or hides the "limit" image; no other view is reset.
			LanbeTix.Gfx.ImageView limit = layout.Root.FindViewById( "limit" ) as LanbeTix.Gfx.ImageView;
			limit.Show = sale;
		}

		//=========================================================
		public override void SetSelectGacha( long price )
		{
			// Takes the same steps as SetRelotGacha but with the caption "sum_btn_03_01". A price
			// of 300 puts 0 in num5_5 and num5_4 and 3 in num5_3.
			string[] setname = {"num5_5","num5_4","num5_3","num5_2","num5_1" };
			LanbeTix.Gfx.ImageView iv;
			LanbeTix.Gfx.AbsoluteLayout abv;
			int prlen = price.ToString().Length;
			HideTextures();
			
			iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("btntxt");
			iv.Show = true;
			iv.SetTexture( uvMan.GetTexUVList( "summon_02_pack" ), uvMan.GetUVData( "sum_btn_03_01" ) );
			if( AppEnvAlt.Region == "EN" )
			{
				iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId( "swtex_shoji_num_english_shoji" );
			}else
			{
				iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId( "swtex_shoji_num_shoji" );
			}
			iv.Show = true;
			
			iv.SetTexture( uvMan.GetTexUVList( "summon_02_pack" ), uvMan.GetUVData( "sum_shojitxt_c_01" ) );
			for( int i = 0;i < prlen;i++)
			{
				if( i >= setname.Length )
					break;
				iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById( setname[i] );
				iv.Show = true;
				iv.SetTexture( uvMan.GetTexUVList( "summon_02_pack" ), uvMan.GetUVData( "sum_shojinum_0" + price % 10 ) );
				
				price = price / 10;
			}
		}

		//=========================================================
		private void HideTextures()
		{
			// Same reset as the double button's but without "muryo", which no method of this class
			// ever shows.
			LanbeTix.Gfx.ImageView iv;
			iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("btntxt");
			iv.Show = false;
			if( AppEnvAlt.Region == "EN" )
			{
				iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId( "swtex_shoji_num_english_shoji" );
			}else
			{
				iv = (LanbeTix.Gfx.ImageView)layout.Root.FindViewByExId( "swtex_shoji_num_shoji" );
			}
			iv.Show = false;
			for( int i = 1; i <= 5; i++ )
			{
				iv =(LanbeTix.Gfx.ImageView) layout.Root.FindViewById( "num5_" + i );
				iv.Show = false;
			}
		}
	}

	
	//-------------------------------------------------------------
	//クラス定義：レアリティアニメ
	//-------------------------------------------------------------
	public class clQGuiSummonRarity : clQGuiBase
	{
		public clQGuiSummonRarity() : base( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT )
		{
			
		}

		//=========================================================
		public void SetAnimeFrame( int frame )
		{
			// Passes the same value as both start and end frame, so all animations are set to that
			// one frame.
			layout.Root.StartAllAnimGoStop( frame, frame );
		}

		public void Hide()
		{
			// Hide only sets the phase to ON_00, which is exactly what IsAnimeEnd tests, so
			// IsAnimeEnd returns true afterwards.
			m_phase = emPhase.ON_00;
		}

		public bool IsAnimeEnd()
		{
			return m_phase == emPhase.ON_00 ? true : false;
		}
	}

	//-------------------------------------------------------------
	//クラス定義：Skipボタン
	//-------------------------------------------------------------
	public class clQGuiSkipButton : clQGuiButton
	{
		public clQGuiSkipButton() : base( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT )
		{
			
		}

		//=========================================================
		protected override void Awake()
		{
			// Lists the skip layout, its animation and summon_03_pack; unlike the other buttons in
			// this file, no common pack entry is added.
			AssetBundleFileInfo info;
			info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_summon";
			info.layout = "summon_sw_skip_anim_layout";
			info.anim_list.Add("summon_sw_skip_anim_anim");
			info.pack_list.Add("summon_03_pack");
			bundle_file_info_list.Add( info );
		}
	}


}
