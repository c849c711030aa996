/*
 * Shows one challenge-mission reward as an icon plus a count of up to three digits, loading its
 * layout from the common item bundle. Awake registers the bundle, then Initialize looks up the
 * icon and the three digit views and hides the thousands-and-above digit views for good.
 * SetItemById picks the icon source from the item type, and SetItemNum sets which digit views show
 * and what sprite each one uses. SetEnable records whether the panel is enabled, and In checks
 * that flag before enabling the root and playing the child entry animations.
 */
using LandeLor.Game;
using LandeLor.Game.Menu;
using LandeLor.Game.Common;
using ExcelDataStructure;
using LanbeTix;
using DG.Tweening;
using Facebook.Unity;
using LanbeTix.Gfx;



namespace LandeLor
{
	public class clQGuiChallengeMissionPanelItem : clQGuiBase
	{
		/// <summary>
		/// Value of m_ItemTexWait when no monster icon is waiting for its texture.
		/// </summary>
		const int ITEMTEXWAIT_NOACTION = -1;

		ImageView m_Icon;
		ImageView m_Num01;
		ImageView m_Num10;
		ImageView m_Num100;

		/// <summary>
		/// Holds the monster id whose icon list was not yet loaded when SetItemById asked for it;
		/// otherwise ITEMTEXWAIT_NOACTION.
		/// </summary>
		int m_ItemTexWait = ITEMTEXWAIT_NOACTION;
		/// <summary>
		/// Written by SetEnable and read by In to decide whether the root and children are switched
		/// on.
		/// </summary>
		bool m_IsEnable = true;

		/// <summary>デフォルトレイヤーを上書きするデフォルトレイヤーをコンストラクタで指定</summary>
		public clQGuiChallengeMissionPanelItem() : base( PostRenderManager.emGuiLayer.DEFAULT )
		{}
		/// <summary>パーツ</summary>
		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_common_ch_item";
			info.layout = "common_ch_item_sw_item3_layout";
			info.pack_list.Add("common_ch_item_pack");
			AddBundleFileInfo(info);
		}

		protected override void Initialize()
		{
			m_Icon = (ImageView)layout.Root.FindViewByExId( "sw_item3_item_tex" );
			m_Num01     = (ImageView)layout.Root.FindViewById( "num_01" );
			m_Num10     = (ImageView)layout.Root.FindViewById( "num_10" );
			m_Num100    = (ImageView)layout.Root.FindViewById( "num_100" );
			// These higher digit views are looked up only to be hidden; the count never uses them.
			ImageView num1000     = (ImageView)layout.Root.FindViewById( "num_1000" );
			ImageView num10000     = (ImageView)layout.Root.FindViewById( "num_10000" );
			ImageView num100000     = (ImageView)layout.Root.FindViewById( "num_100000" );

			num1000.Show = false;
			num10000.Show = false;
			num100000.Show = false;

			m_Icon.Show = true;
		}

		public void SetItemNum( int num )
		{
			// The decimal length decides how many digit views are shown, e.g. 7 shows only the
			// ones view, 42 shows tens and ones, and 305 shows all three.
			int len = num.ToString().Length;

			if( num >= 0 )
			{
				if( len >= 3 )
				{
					m_Num100.Show = true;
					m_Num10.Show = true;
					m_Num01.Show = true;
				}
				else if( len == 2 )
				{
					m_Num100.Show = false;
					m_Num10.Show = true;
					m_Num01.Show = true;
				}
				else
				{
					m_Num100.Show = false;
					m_Num10.Show = false;
					m_Num01.Show = true;
				}
			}
			else
			{
				m_Num100.Show = false;
				m_Num10.Show = false;
				m_Num01.Show = false;
				return;
			}

			TexUVList texList = uvMan.GetTexUVList( "common_ch_item_pack" );
			ImageView ones = m_Num01;
			ImageView tens = m_Num10;
			ImageView hundreds = m_Num100;

			// The hundreds digit goes through nameOne to the hundreds view, and the ones digit
			// goes through nameHun to the ones view, so the sprites come out in the right places.
			// For 1234 the views show 2, 3, 4, so values of 1000 or more show only their last
			// three digits.
			int dispNum	= (int)((num/100)%10);
			int dispNum2 = (int)((num/10)%10);
			int dispNum3 = (int)((num/1)%10);

			string nameOne = "com_ch_item_num" + dispNum;
			string nameTen = "com_ch_item_num" + dispNum2;
			string nameHun = "com_ch_item_num" + dispNum3;

			ones.SetTexture( texList, uvMan.GetUVData(nameHun));
			tens.SetTexture( texList, uvMan.GetUVData(nameTen));
			hundreds.SetTexture( texList, uvMan.GetUVData(nameOne));
		}

		public override void In ()
		{
			// Entry only starts from the fully-off phase and never for a panel marked nouse, so
			// repeated calls while animating do nothing.
			if ( m_phase != emPhase.OFF_00 ) return;

			if ( nouse == true ) return;

			if ( m_IsEnable == true ) 
			{
				layout.Root.enabled = true;
			}
			// The "in_" animations and the game-object activation run even when disabled; only the
			// root update flag and the children's In depend on m_IsEnable.
			layout.Root.StartAllAnimGoStop( "in_" );
			for( int i=0; i<child_list.Count; i++ )
			{
				if ( m_IsEnable == true ) 
				{
					child_list[i].In();
				}
			}
			layout.Root.SetActiveGameObject( true );
			LayoutDraw = true;

			m_phase = emPhase.ANIM_IN;
		}

		public bool SetItemById( int itemType, int itemId )
		{
			// Returns true only when an icon texture was applied right away; false means the
			// monster is unknown or the texture is not ready.
			bool isReady = false;

			// Type 1 takes the monster icon path; every other type goes to the downloaded item
			// texture manager.
			if( itemType == 1 )
			{
				stMonsterList monster = BelratorGlobal.Instance.GetExcelMonsterData( itemId );
				if( monster == null )
				{
					return false;
				}
				TexUVList texList = BelratorGlobal.Instance.GetIconTextureManager().GetIconTexList( itemId );
				TexUVData uvData = BelratorGlobal.Instance.GetIconTextureManager().GetIconTexData( itemId );
				if( texList != null )
				{
					SetItemTexture( texList, uvData );
					isReady = true;
				}
				else
				{
					// The texture list is not loaded yet, so the id is kept in m_ItemTexWait and
					// the method returns false.
					m_ItemTexWait = itemId;
				}
			}
			else
			{
	            stTexUVInfo uvInfo = DlTextureManager.Instance.GetItemUVInfo( itemType, itemId );
	            // Both the list and the UV data must be present, otherwise the icon is left
	            // unchanged and false is returned.
	            if( uvInfo.UVList != null && uvInfo.UVData != null )
	            {
	                SetItemTexture( uvInfo.UVList, uvInfo.UVData );
	                isReady = true;
	            }
			}

			return isReady;
		}

		public void SetItemTexture( LanbeTix.Gfx.TexUVList list, LanbeTix.Gfx.TexUVData data )
		{
			m_Icon.SetTexture( list, data );
		}

		public void SetEnable( bool is_disp )
		{
			// Sets the layout's update flag now, and stores it so a later In keeps the panel and
			// its children off.
			layout.Root.enabled = is_disp;
			m_IsEnable = is_disp;
		}
	}
}
