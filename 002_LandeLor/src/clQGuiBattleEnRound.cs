using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// The "round N" banner at the start of each turn; the final round has its own banner
	/// (clQGuiBattleEnFinalRound). Digits as in clQGuiBattleEnNum.
	/// </summary>
	public class clQGuiBattleEnRound : clQGuiBase
	{
		int m_round = 1;

		public clQGuiBattleEnRound() : base( PostRenderManager.emGuiLayer.DEFAULT ) { }

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_battle_en";
			info.layout = "battle_en_sw_bt_rnd_anim_layout";
			info.anim_list.Add( "battle_en_sw_bt_rnd_anim_anim" );
			info.pack_list.Add( "battle_en_pack" );
			AddBundleFileInfo( info );
		}

		protected override void Initialize()
		{
			ApplyNum();
		}

		void ApplyNum()
		{
			TexUVList list = uvMan.GetTexUVList( "battle_en_pack" );
			ImageView one = layout.Root.FindViewById( "num_01" ) as ImageView;
			ImageView ten = layout.Root.FindViewById( "num_10" ) as ImageView;
			one.SetTexture( list, uvMan.GetUVData( "bte_num_" + ( m_round % 10 ).ToString( "D02" ) ) );
			ten.SetTexture( list, uvMan.GetUVData( "bte_num_" + ( m_round / 10 ).ToString( "D02" ) ) );
			ten.enabled = ( m_round >= 10 );
		}
	}
}
