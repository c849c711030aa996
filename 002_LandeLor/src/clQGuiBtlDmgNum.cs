using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// A damage (or heal) number that pops up at a place on the screen and fades: SetOffsetPos
	/// places it, SetDmgNum sets the number, PlayDamage plays "st_" once, after which it goes off.
	/// Enemy keeps five and uses them in turn.
	/// </summary>
	public class clQGuiBtlDmgNum : clQGuiBase
	{
		const int NUM_KETA = 6;

		NumView m_num;
		int m_value;
		bool m_isHeal;

		public clQGuiBtlDmgNum() : base( PostRenderManager.emGuiLayer.DEFAULT ) { }

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_battle";
			info.layout = "battle_swtex_dmg_num_layout";
			info.anim_list.Add( "battle_swtex_dmg_num_anim" );
			info.pack_list.Add( TextReplace.Instance.AddRegionName("battle_pack") );
			AddBundleFileInfo( info );
		}

		/// <summary>
		/// Digit views from the ones up: "num_1", "num_10", ... for an even count of digits, and
		/// "num_1_c", "num_10_c", ... half a digit over, so an odd count stays centred.
		/// </summary>
		protected override void Initialize()
		{
			ImageView[,] view_list = new ImageView[NUM_KETA,2];
			int place = 1;
			for( int i=0; i<NUM_KETA; i++ )
			{
				view_list[i,0] = layout.Root.FindViewById( "num_" + place ) as ImageView;
				view_list[i,1] = layout.Root.FindViewById( "num_" + place + "_c" ) as ImageView;
				place *= 10;
			}
			m_num = new NumView( NUM_KETA, view_list, uvMan.GetTexUVList( TextReplace.Instance.AddRegionName("battle_pack") ) );
			m_num.IsCentering = true;
			ApplyNum();
		}

		/// <summary>
		/// The number to show, in the heal digits when isHeal; capped at six digits.
		/// </summary>
		public void SetDmgNum( int num, bool isHeal )
		{
			m_value = System.Math.Min( System.Math.Max( num, 0 ), 999999 );
			m_isHeal = isHeal;
			if( m_num != null )
			{
				ApplyNum();
			}
		}

		void ApplyNum()
		{
			m_num.SetTextureName( m_isHeal ? "battle_heal_num_" : "battle_dmg_num_", string.Empty );
			m_num.SetNum( m_value );
		}

		/// <summary>
		/// Plays the pop from the start, also over a pop still running; nothing before it is ready.
		/// </summary>
		public void PlayDamage()
		{
			if( !IsReady() )
			{
				return;
			}
			layout.Root.SetActiveGameObject( true );
			OneShot();
		}
	}
}
