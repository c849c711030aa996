/*
 * Parts that build the event rules and rewards screen, one class for each layout block: a title
 * sprite, a border, text blocks of three shapes, and a row of reward icons. The abstract base
 * fixes the default layer and makes each part declare its own bundle in Awake. The reward icon
 * part needs its calls in order: SetRewardNum, then SetRewardType for each slot, then SetCharaById
 * or SetItemById; its DoUpdate then keeps applying the stored ids to the icons every frame once
 * the layout is ready.
 */
using System.Runtime.InteropServices;
using LandeLor.Game.Menu;
using LandeLor.Game.Common;
using ExcelDataStructure;
using Facebook.Unity;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;


namespace LandeLor
{
	// イベントルール画面に使うパーツの基底クラス
	public abstract class clQGuiEventRulePartsBase : clQGuiBase
	{

		/// <summary>デフォルトレイヤーを上書きするデフォルトレイヤーをコンストラクタで指定</summary>
		protected clQGuiEventRulePartsBase() : base (PostRenderManager.emGuiLayer.DEFAULT)
		{
        }

		/// <summary>パーツ</summary>
		protected abstract override void Awake();
	}
	

    // ************************************************
    // ボーダー
    // ************************************************
	public class clQGuiEventRulePartsBorder : clQGuiEventRulePartsBase
	{
		public clQGuiEventRulePartsBorder() : base()
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_event";
			info.layout = "event_sw_rulerewa_05_layout";
			info.pack_list.Add( "event_pack" );
			AddBundleFileInfo( info );
		}
	}

    // ************************************************
    // 縦に長いテキスト
    // ************************************************
	public class clQGuiEventRulePartsLongText : clQGuiEventRulePartsBase
	{
		TextView m_Text;

		public clQGuiEventRulePartsLongText() : base()
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_event";
			info.layout = "event_sw_rulerewa_04_layout";
			info.pack_list.Add( "event_pack" );
			AddBundleFileInfo( info );
		}

		protected override void Initialize()
		{
			m_Text = (TextView)layout.Root.FindViewById("txt_00");

			m_Text.IsOutScreenUpdate = true;
			// Lets the view grow with its text, with a margin of 20, so long rule text sets the
			// height of this block.
			m_Text.IsVariableViewSize = true;
            m_Text.VariableViewSizeMargine = 20;
		}

		public void SetText( string text )
		{
			m_Text.Text = text;
		}

	}
	
    // ************************************************
    // 横に狭いテキスト
    // ************************************************
	public class clQGuiEventRulePartsNarrowText : clQGuiEventRulePartsBase
	{
		TextView m_Text;

		public clQGuiEventRulePartsNarrowText() : base()
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_event";
			info.layout = "event_sw_rulerewa_03_layout";
			info.pack_list.Add( "event_pack" );
			AddBundleFileInfo( info );
		}

		protected override void Initialize()
		{
			m_Text = (TextView)layout.Root.FindViewById("txt_00");

			m_Text.IsOutScreenUpdate = true;
		}

		public void SetText( string text )
		{
			m_Text.Text = text;
		}
	}
	
    // ************************************************
    // 報酬（キャラ・アイテム）
    // ************************************************
	public class clQGuiEventRulePartsRewardIcon : clQGuiEventRulePartsBase
	{
		/// <summary>
		/// Cap on icons in one row; the slot arrays below are this size.
		/// </summary>
		const int REWARD_NUM = 5;   // 最大報酬数

		TextView m_Text;
		int m_DispNum;
		clQGuiCharacter[] m_Chara = new clQGuiCharacter[REWARD_NUM];
		clQGuiItem[] m_Item = new clQGuiItem[REWARD_NUM];
		int[] m_DispType = new int[REWARD_NUM];
		int[] m_DispSubType = new int[REWARD_NUM];
		int[] m_DispID = new int[REWARD_NUM];

		public clQGuiEventRulePartsRewardIcon() : base()
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_event";
			info.layout = "event_sw_rulerewa_01_layout";
			info.pack_list.Add( "event_pack" );
			AddBundleFileInfo( info );

			// Second entry adds only the common pack, with no layout of its own.
			AssetBundleFileInfo cmn_info = new AssetBundleFileInfo();
			cmn_info.bundle = "Layout_common";
			cmn_info.pack_list.Add( "common_00_pack" );
			AddBundleFileInfo( cmn_info );
		}

		protected override void Initialize()
		{
			m_Text = (TextView)layout.Root.FindViewById("txt_00");
		}

		protected override void DoUpdate()
		{
			// Re-applies every slot's character or item on each ready frame; each index below
			// m_DispNum needs SetRewardType first, or its icon object is null.
			if( IsReady() )
			{
				for( int i=0; i<m_DispNum; i++ )
				{
					if( m_DispType[i] == 0 )
					{
						m_Chara[i].SetCharacter( m_DispID[i] );
						m_Chara[i].SetDispCheckbox( false );
						m_Chara[i].SetDispFavorite( false );
						m_Chara[i].HideStatus();

						// アイコン枠もレアリティに従うようにする
			            ExcelDataStructure.stMonsterList monster = LanbeTix.Singleton<LandeLor.Game.BelratorGlobal>.Instance.GetExcelMonsterData( m_DispID[i] );
			            if( monster != null )
			            {
			                m_Chara[i].SetRarity( monster.m_rarity );
			            }
					}
					else
					{
						m_Item[i].SetItemById( m_DispSubType[i], m_DispID[i] );
						m_Item[i].SetItemNum( -1 );
					}
				}
			}

			base.DoUpdate ();
		}


		/// <summary>
		/// Centres the icons in the fixed slots; odd counts use the "5_" group and even counts the
		/// "4_" group. E.g. 3 rewards: rem 1, offset (5-3)/2=1, so indices 0..2 map to
		/// "5_01".."5_03"; 2 rewards map to "4_01","4_02".
		/// </summary>
		private string getRewardPosId( int index )
		{
			// とりあえず報酬の表示位置は固定
			int index_rem = m_DispNum % 2;
			int index_pos = ( REWARD_NUM - m_DispNum ) / 2;
			return ( 4 + index_rem ).ToString() + "_" + ( index_pos + index ).ToString( "D2" );
		}


		public void SetText( string text )
		{
			m_Text.Text = text;
		}

		public void SetRewardNum( int num )
		{
			// Must be set before SetRewardType, because getRewardPosId uses m_DispNum to choose
			// each slot's view name.
			if( num < 0 || num > REWARD_NUM )	// 最大数５
			{
				return;
			}

			m_DispNum = num;
		}

		public void SetRewardType( int index, int type )
		{
			if( index < 0 || index >= REWARD_NUM )
			{
				return;
			}

			// タイプによって表示するレイアウトパーツを変更
			switch( type )
			{
				case 0:		// キャラ
					m_Chara[index] = new clQGuiCharacter();
					AddChild( "ch_tex_0" + getRewardPosId( index ), m_Chara[index] );
					break;
				case 1:		// アイテム
					m_Item[index] = new clQGuiItem();
					AddChild( "item_tex_" + getRewardPosId( index ), m_Item[index] );
					break;
			}

			m_DispType[index] = type;
		}

		/// <summary>
		/// No bounds check here; an index outside 0 to 4 throws IndexOutOfRangeException.
		/// </summary>
		public void SetCharaById( int index, int charaId )
		{
			m_DispID[index] = charaId;
		}

		/// <summary>
		/// Stores the item type and id for DoUpdate to pass on; like SetCharaById it has no bounds
		/// check.
		/// </summary>
		public void SetItemById( int index, int itemType, int itemId )
		{
			m_DispID[index] = itemId;
			m_DispSubType[index] = itemType;
		}

	}
	

    // ************************************************
    // タイトル
    // ************************************************
	public class clQGuiEventRulePartsTitle : clQGuiEventRulePartsBase
	{
		ImageView m_Text;

		public clQGuiEventRulePartsTitle() : base()
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_event";
			info.layout = "event_sw_rulerewa_00_layout";
			info.pack_list.Add( "event_pack" );
			AddBundleFileInfo( info );
		}

		protected override void Initialize()
		{
			m_Text = (ImageView)layout.Root.FindViewById("txt");
		}

		/// <summary>
		/// タイトルテキスト設定
		/// </summary>
		public void SetText( string texttype )
		{
			// Maps "1" to title 1, and "0" or any other string, including an unknown one, to title
			// 0.
			switch( texttype )
			{
			case "0":
	            SetText( 0 );
				break;

			case "1":
	            SetText( 1 );
				break;
			
			default:
	            SetText( 0 );
				break;
			}
		}

		/// <summary>
		/// Looks the "txt" view up again and sets one of two title sprites; any other number leaves
		/// the sprite unchanged.
		/// </summary>
		public void SetText( int texttype )
		{
			TexUVList texlist = uvMan.GetTexUVList("event_pack");
			switch( texttype )
	        {
	            case 0: ((ImageView)layout.Root.FindViewById("txt")).SetTexture(texlist, uvMan.GetUVData("ev_titletxt_00")); break;
	            case 1: ((ImageView)layout.Root.FindViewById("txt")).SetTexture(texlist, uvMan.GetUVData("ev_titletxt_01")); break;
	        }
		}
	}
	
    // ************************************************
    // 横に長いテキスト
    // ************************************************
	public class clQGuiEventRulePartsWideText : clQGuiEventRulePartsBase
	{
		TextView m_Text;

		public clQGuiEventRulePartsWideText() : base()
		{
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_event";
			info.layout = "event_sw_rulerewa_02_layout";
			info.pack_list.Add( "event_pack" );
			AddBundleFileInfo( info );
		}

		protected override void Initialize()
		{
			m_Text = (TextView)layout.Root.FindViewById("txt_00");
			// Updates while off screen like the other text parts, but the view keeps a fixed size.
			m_Text.IsOutScreenUpdate = true;
		}

		public void SetText( string text )
		{
			m_Text.Text = text;
		}
	}
	
}
