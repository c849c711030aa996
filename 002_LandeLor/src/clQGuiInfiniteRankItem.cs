/*
 * A single row of the ranking list, showing a player's name, level, points, turns, time, rank and
 * character. Awake registers this row's layout and one decoration layout for each of the gold,
 * silver and bronze children, then attaches them and the character icon. Initialize runs once the
 * layout is loaded: it caches the text and image views and builds the rank number view from digit
 * images. The setters that follow write into those cached views, so they depend on Initialize
 * having run first.
 */
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor {
	public class clQGuiInfiniteRankItem : clQGuiEventRankListItemBase {
		/// <summary>
		/// Size of the second dimension of the digit image table passed to NumView, giving one
		/// column per background type.
		/// </summary>
		protected const int BGTYPE_NUM = 2;

		protected clQGuiRankDecoration m_RankGold = null;
		protected clQGuiRankDecoration m_RankSilver = null;
		protected clQGuiRankDecoration m_RankBronze = null;
		protected clQGuiCharacter m_Chara = null;
		protected LanbeTix.Gfx.TextView m_Name = null;
		protected LanbeTix.Gfx.TextView m_Level = null;

		protected LanbeTix.Gfx.TextView m_PointNum = null;
		protected LanbeTix.Gfx.TextView m_TurnNum = null;
		protected LanbeTix.Gfx.TextView m_TimeNum = null;

		protected LanbeTix.Gfx.ImageView m_BackGroundView = null;

		protected NumView m_RankNum;

		protected LanbeTix.Gfx.ImageView m_Out = null;
		protected LanbeTix.Gfx.ImageView m_Unit = null;

		/// <summary>
		/// Cleared in Initialize and otherwise changed only through the HasData setter.
		/// </summary>
		protected bool m_bHasData;

		public clQGuiInfiniteRankItem() {
		}

		protected override void Awake() {
			m_RankGold = new clQGuiRankDecoration();
			m_RankSilver = new clQGuiRankDecoration();
			m_RankBronze = new clQGuiRankDecoration();
			m_Chara = new clQGuiCharacter();

			{
				AssetBundleFileInfo info = new AssetBundleFileInfo();
				info.bundle = "Layout_event";
				info.layout = "event_sw_rank_pl2_layout";
				info.pack_list.Add( "event_pack" );
				AddBundleFileInfo( info );
			}

			{
				AssetBundleFileInfo info = new AssetBundleFileInfo();
				info.bundle = "Layout_common";
				info.pack_list.Add( "common_00_pack" );
				AddBundleFileInfo( info );
			}

			{
				AssetBundleFileInfo info = new AssetBundleFileInfo();
				info.bundle = "Layout_event";
				info.layout = "event_sw_rankdeco_1_layout";
				info.pack_list.Add( "event_pack" );
				m_RankGold.AddBundleFileInfo( info );
			}

			{
				AssetBundleFileInfo info = new AssetBundleFileInfo();
				info.bundle = "Layout_event";
				info.layout = "event_sw_rankdeco_2_layout";
				info.pack_list.Add( "event_pack" );
				m_RankSilver.AddBundleFileInfo( info );
			}

			{
				AssetBundleFileInfo info = new AssetBundleFileInfo();
				info.bundle = "Layout_event";
				info.layout = "event_sw_rankdeco_3_layout";
				info.pack_list.Add( "event_pack" );
				m_RankBronze.AddBundleFileInfo( info );
			}

			// All three decorations share the "rankdeco" slot. SetRankDecoration enables at most
			// one of them.
			AddChild( "rankdeco", m_RankBronze );
			AddChild( "rankdeco", m_RankSilver );
			AddChild( "rankdeco", m_RankGold );
			AddChild( "ch", m_Chara );
		}

		protected override void Initialize() {
			SetText( "sw_rank_pl2_pt", "T_my_menu", "ev_his_inf_clear", true, true );
			SetText( "sw_rank_pl2_turn", "UI_event", "ev_inf_ran_turn", true, false );
			SetText( "sw_rank_pl2_time", "UI_event", "ev_inf_ran_time", true, false );

			m_Name = layout.Root.FindViewById( "name" ) as LanbeTix.Gfx.TextView;
			m_Level = layout.Root.FindViewById( "lv" ) as LanbeTix.Gfx.TextView;

			m_PointNum = layout.Root.FindViewById( "pt_num" ) as LanbeTix.Gfx.TextView;
			m_TurnNum = layout.Root.FindViewById( "turn_num" ) as LanbeTix.Gfx.TextView;
			m_TimeNum = layout.Root.FindViewById( "time_num" ) as LanbeTix.Gfx.TextView;

			m_Unit = layout.Root.FindViewById( "unit" ) as LanbeTix.Gfx.ImageView;
			m_Out = layout.Root.FindViewById( "out" ) as LanbeTix.Gfx.ImageView;
			// The out marker stays hidden until SetRank receives a rank of zero or less.
			m_Out.Show = false;

			LanbeTix.Gfx.AbsoluteLayout numbase = layout.Root.FindViewById( "rank_num" ) as LanbeTix.Gfx.AbsoluteLayout;
			// Eleven digit slots, named num_00 to num_10 through the "D2" format, so i = 3 looks
			// up "num_03". Both columns of a row are given the same view.
			LanbeTix.Gfx.ImageView[ , ] image = new LanbeTix.Gfx.ImageView[ 11, BGTYPE_NUM ];
			for( int i = 0; i < 11; i++ ) {
				image[ i, 0 ] = numbase.FindViewById( "num_" + i.ToString( "D2" ) ) as LanbeTix.Gfx.ImageView;
				image[ i, 1 ] = numbase.FindViewById( "num_" + i.ToString( "D2" ) ) as LanbeTix.Gfx.ImageView;
			}

			string base_texture = "ev_ranknum_0";
			m_RankNum = new NumView( 11, image, uvMan.GetTexUVList( "event_pack" ) );
			m_RankNum.SetTextureName( base_texture, "ev_ranknum_10" );

			// Hides the checkbox, favorite, status and rarity parts so the character appears as a
			// bare icon inside the row.
			m_Chara.SetDispCheckbox( false );
			m_Chara.SetDispFavorite( false );
			m_Chara.HideStatus();
			m_Chara.HideRarity();

			m_BackGroundView = layout.Root.FindViewById( "base" ) as ImageView;

			// A freshly initialized row counts as having no data until a caller sets HasData.
			m_bHasData = false;
		}

		public override float GetHeight() {
			// Reads the height from the loaded layout's root, so it is valid only after the layout
			// exists.
			return( layout.Root.Height );
		}
        
        public void SetPlayerName( string name ) {
			 m_Name.Text = name;
		}

		public void SetPlayerLevel( string level ) {
			m_Level.Text = level;
		}

		public void SetPointNum( string point ) {
			m_PointNum.Text = point;
		}

		public void SetTurn( string turn ) {
			m_TurnNum.Text = turn;
		}

		public void SetAnswerTime( string time ) {
			m_TimeNum.Text = time;
		}

		public void SetRank( int ranknum ) {
			m_RankNum.SetNum( ranknum );

			// A rank of zero or less means out of ranking: the digits are disabled, the out image
			// is drawn and the unit image is not. SetRank(0) shows the out image, and SetRank(12)
			// shows the digits and the unit.
			bool isOut = ranknum <= 0;

			LanbeTix.Gfx.ImageView imgOut = layout.FindViewById( "out" ) as LanbeTix.Gfx.ImageView;
			LanbeTix.Gfx.ImageView imgUnit = layout.FindViewById( "unit" ) as LanbeTix.Gfx.ImageView;

			m_RankNum.SetEnable( !isOut );
			imgOut.IsRender = isOut;
			imgUnit.IsRender = !isOut;
		}

		public void SetRankDecoration( int type ) {
			// Type 1 enables gold, 2 silver and 3 bronze. Any other value, such as 0, disables all
			// three.
			m_RankGold.SetEnable( type == 1 );
			m_RankSilver.SetEnable( type == 2 );
			m_RankBronze.SetEnable( type == 3 );
		}

		public void SetCharaElement( BelratorGlobal.emElement element ){
			m_Chara.SetCharaElement( element );
		}

		public void SetCharaElementByNum( int element ) {
			// Only values 1 to 4 are converted. Any other value returns early and leaves the
			// current element unchanged.
			if( element <= 0 || element >= 5 ) return;
			BelratorGlobal.emElement emelement = ( BelratorGlobal.emElement )( byte )element;
			m_Chara.SetCharaElement( emelement );
		}

		public void SetCharaTexture( LanbeTix.Gfx.TexUVList uvlist, LanbeTix.Gfx.TexUVData uvdata ) {
			m_Chara.SetCharaTexture( uvlist, uvdata );
		}

		public void SetCharaTextureById( int charaId ) {
			// Keeps only the last four decimal digits, so 1040123 % 10000 gives 123. SetCharaById,
			// by contrast, passes the full id.
			int id = charaId % 10000;
			m_Chara.SetCharacter( id );
		}

		public void SetCharaFrameType( int type ) {
			m_Chara.SetCharaFrame( type );
		}

		public void SetCharaById( int charaId ) {
			m_Chara.SetCharacter( charaId );
		}

		public void SetBaseType( int type ) {
			// Only types 0 and 1 choose a background texture. Any other value leaves the current
			// one in place.
			switch( type ) {
			case 0:
				m_BackGroundView.SetTexture( uvMan.GetTexUVList( "event_pack" ), uvMan.GetUVData( "ev_rankbase_02" ) );
				break;
			case 1:
				m_BackGroundView.SetTexture( uvMan.GetTexUVList( "event_pack" ), uvMan.GetUVData( "ev_rankbase_03" ) );
				break;
			}
		}

		public bool HasData {
			get { return m_bHasData; }
			set { m_bHasData = value; }
		}

		public void SetVisible( bool visible ) {
			// Toggles the enabled flag of the layout root.
			layout.Root.enabled = visible;
		}

		public void SetCharaVisible( bool visible ) {
			m_Chara.SetCharaEnable( visible );
		}

   
    }
}
