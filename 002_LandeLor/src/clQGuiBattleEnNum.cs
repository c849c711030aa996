using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// The "battle N / M" banner at the start of each wave. The numbers are digit sprites
	/// "bte_num_NN" of battle_en_pack; the tens digit shows from 10 up.
	/// </summary>
	public class clQGuiBattleEnNum : clQGuiBase
	{
		int m_now = 1;
		int m_max = 1;

		public clQGuiBattleEnNum() : base( PostRenderManager.emGuiLayer.DEFAULT ) { }

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_battle_en";
			info.layout = "battle_en_sw_bt_num_anim_layout";
			info.anim_list.Add( "battle_en_sw_bt_num_anim_anim" );
			info.pack_list.Add( "battle_en_pack" );
			AddBundleFileInfo( info );
		}

		protected override void Initialize()
		{
			ApplyNum();
		}

		void ApplyNum()
		{
			SetDigits( "now", m_now );
			SetDigits( "max", m_max );
		}

		void SetDigits( string name, int num )
		{
			TexUVList list = uvMan.GetTexUVList( "battle_en_pack" );
			ImageView one = layout.Root.FindViewById( "num_" + name + "_01" ) as ImageView;
			ImageView ten = layout.Root.FindViewById( "num_" + name + "_10" ) as ImageView;
			one.SetTexture( list, uvMan.GetUVData( "bte_num_" + ( num % 10 ).ToString( "D02" ) ) );
			ten.SetTexture( list, uvMan.GetUVData( "bte_num_" + ( num / 10 ).ToString( "D02" ) ) );
			ten.enabled = ( num >= 10 );
		}
	}
}
