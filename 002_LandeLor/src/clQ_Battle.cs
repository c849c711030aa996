/*
 * Builds an enemy info panel with an HP bar, an element icon and a two-digit turn counter. The
 * base class seals Awake and Initialize. Awake calls the subclass's doAwake, which creates m_bar
 * and registers that variant's layout and bar slot, and then adds the common bundle. Initialize
 * calls doInitialize and then wraps the layout's number images in a NumView. The two variants
 * differ only in bar type, layout name and child slot name. The setters forward to m_bar or
 * m_turn, so they depend on Awake and Initialize having run.
 */
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// 敵HPバー
	public abstract class clQGuiBtlEnemyInfoBase : clQGuiBase
	{
		/// <summary>
		/// Turn counter created in Initialize; SetTurnNum writes through it.
		/// </summary>
		NumView m_turn;
		/// <summary>
		/// Assigned only by the subclass's doAwake; SetHpPercent and SetBoss call into it.
		/// </summary>
		protected clQGuiBtlCardHpBarBase m_bar;

		protected abstract void doInitialize();
		protected abstract void doAwake();

		public clQGuiBtlEnemyInfoBase(PostRenderManager.emGuiLayer layer = 0) : base( layer ) { }

		protected override void DoUpdate()
		{
			switch( m_phase ){
				// This panel waits for no entry animation and reaches ON_00 on the first update.
				case emPhase.ANIM_IN:
					m_phase = emPhase.ON_00;
					break;
				case emPhase.ON_00:
					break;
				case emPhase.ANIM_EN:
					if( !layout.Root.CheckAnimation() ){
						Off();
					}
					break;
				case emPhase.OFF_00:
					layout.Root.enabled = false;
					break;
			}
		}

		public void SetHpPercent( float percent, int frame=0 )
		{
			m_bar.SetPercent( percent, frame );
		}

		public void SetElement( LandeLor.Game.BelratorGlobal.emElement element )
		{
			LanbeTix.Gfx.ImageView icon = (LanbeTix.Gfx.ImageView)layout.FindViewById( "type" );
			LanbeTix.Gfx.TexUVList list = uvMan.GetTexUVList( "battle_pack" );
			// FIRE, WATER, TREE and NONE map in order to icon sprites "common_icon_type_01" to
			// "_04".
			string name = string.Empty;
			switch( element ){
				case LandeLor.Game.BelratorGlobal.emElement.FIRE:
					name = "common_icon_type_01";
					break;
				case LandeLor.Game.BelratorGlobal.emElement.WATER:
					name = "common_icon_type_02";
					break;
				case LandeLor.Game.BelratorGlobal.emElement.TREE:
					name = "common_icon_type_03";
					break;
				case LandeLor.Game.BelratorGlobal.emElement.NONE:
					name = "common_icon_type_04";
					break;
			}
			icon.SetTexture( list, uvMan.GetUVData( name ) );
		}

		public void SetTurnNum( int num )
		{
			m_turn.SetNum( num );
		}

		public void SetBoss( bool is_boss )
		{
			m_bar.SetMode( is_boss );
		}

		protected sealed override void Awake()
		{
			// doAwake runs first, so the variant's battle layout info and bar child are registered
			// before the common bundle.
			doAwake();

			//アトラス抜き出し
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_common";
			AddBundleFileInfo( info );
		}

		protected sealed override void Initialize()
		{
			doInitialize();

			const int NUM_KETA = 2;
			// Rows hold digits from the units upward: row 0 pairs "num_01" with "num_1", and row 1
			// has "num_10" with a null second entry.
			ImageView[,] view_list = new ImageView[NUM_KETA,2]{
				{ (ImageView)layout.Root.FindViewById("num_01"), (ImageView)layout.Root.FindViewById("num_1") },
				{ (ImageView)layout.Root.FindViewById("num_10"), null },
			};
			m_turn = new NumView( NUM_KETA, view_list, uvMan.GetTexUVList( TextReplace.Instance.AddRegionName("battle_pack") ) );
			m_turn.SetTextureName( "battle_enm_info_turn_num", string.Empty );
			m_turn.IsCentering = true;
		}
	}

	public class clQGuiBtlEnemyInfo : clQGuiBtlEnemyInfoBase
	{
		public clQGuiBtlEnemyInfo( PostRenderManager.emGuiLayer layer = 0 ) : base( layer ) { }

        protected override void doAwake()
        {
			// This variant attaches clQGuiBtlCardHpBar at slot "hp_enemyl". The LL variant uses
			// clQGuiBtlCardHpBarLL, slot "hp_enemy" and the enm_info2 layout.
			m_bar = new clQGuiBtlCardHpBar();

			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_battle";
			info.layout = "battle_sw_battle_enm_info_layout";
			info.pack_list.Add( TextReplace.Instance.AddRegionName("battle_pack") );
			AddBundleFileInfo( info );
			AddChild( "hp_enemyl", m_bar );

        }

        protected override void doInitialize()
        {
        }

        protected override void InitializeChild()
        {
            base.InitializeChild();
        }
        
	}

	public class clQGuiBtlEnemyInfoLL : clQGuiBtlEnemyInfoBase
	{
		public clQGuiBtlEnemyInfoLL( PostRenderManager.emGuiLayer layer = 0 ) : base( layer ) { }

		protected override void doAwake()
        {
			// Same setup as clQGuiBtlEnemyInfo, but with the LL bar type and its own layout.
			m_bar = new clQGuiBtlCardHpBarLL();

			//アトラス抜き出し
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_battle";
			info.layout = "battle_sw_battle_enm_info2_layout";
			info.pack_list.Add( TextReplace.Instance.AddRegionName("battle_pack") );
			AddBundleFileInfo( info );
			AddChild( "hp_enemy", m_bar );
        }

        protected override void doInitialize()
        {
		}
	}

}
