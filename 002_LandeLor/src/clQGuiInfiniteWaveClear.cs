/*
 * The wave clear banner animation, with the wave number drawn as digit images. Awake registers the
 * animated layout, and Initialize hides all five digit views. In overrides the base entry to start
 * the layout's in animation and bring in the children. SetWaveCnt then shows either a two-digit or
 * a three-digit group, much like the reward screen's battle count.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor {
    public class clQGuiInfiniteWaveClear : clQGuiBase {
        public clQGuiInfiniteWaveClear()
            : base( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT ) {
        }

        protected override void Awake() {
            // Layout読み込み設定
            AssetBundleFileInfo b = new AssetBundleFileInfo();
            b.bundle = "Layout_battle_en";
            b.layout = "battle_en_sw_waveclear_anim_layout";
            b.anim_list.Add( "battle_en_sw_waveclear_anim_anim" );
            b.pack_list.Add( "battle_en_pack" );
            bundle_file_info_list.Add( b );
        }

        protected override void Initialize() {
            LanbeTix.Gfx.ImageView ttc = layout.Root.FindViewByExId( "swtex_wave_num_num_00" ) as LanbeTix.Gfx.ImageView;
            LanbeTix.Gfx.ImageView hhc = layout.Root.FindViewByExId( "swtex_wave_num_num_10" ) as LanbeTix.Gfx.ImageView;
            LanbeTix.Gfx.ImageView th = layout.Root.FindViewByExId( "swtex_wave_num_num_001" ) as LanbeTix.Gfx.ImageView;
            LanbeTix.Gfx.ImageView one = layout.Root.FindViewByExId( "swtex_wave_num_num_010" ) as LanbeTix.Gfx.ImageView;
            LanbeTix.Gfx.ImageView ten = layout.Root.FindViewByExId( "swtex_wave_num_num_100" ) as LanbeTix.Gfx.ImageView;

            ttc.enabled = false;
            hhc.enabled = false;
            th.enabled = false;
            one.enabled = false;
            ten.enabled = false;
        }

		public override void In() {
            // The animation starts only from the OFF_00 phase and only when nouse is false, so
            // calling In again while it is animating does nothing.
            if( m_phase!=emPhase.OFF_00 ) return;
            if( nouse ) return;

            layout.Root.enabled = true;
            // The root is enabled and put into in-layout and animation mode before
            // StartAllAnimGoStop receives "in_01" and "en_".
            layout.Root.DoInLayout( true );
            layout.Root.DoAnimeLayout( true );
            layout.Root.StartAllAnimGoStop( "in_01", "en_" );

            // Each child is also sent In so that it enters together with this layout.
            for( int i=0;i<child_list.Count;i++ ) {
                child_list[ i ].In();
            }

            LayoutDraw = true;
            // Switches the phase to ANIM_IN, which is also what keeps later In calls from
            // restarting the animation.
            m_phase = emPhase.ANIM_IN;
		}


        public void SetWaveCnt( int waveCnt ) {
            LanbeTix.Gfx.ImageView oneC = layout.Root.FindViewByExId( "swtex_wave_num_num_001" ) as LanbeTix.Gfx.ImageView;
            LanbeTix.Gfx.ImageView tenC = layout.Root.FindViewByExId( "swtex_wave_num_num_010" ) as LanbeTix.Gfx.ImageView;
            LanbeTix.Gfx.ImageView hundC = layout.Root.FindViewByExId( "swtex_wave_num_num_100" ) as LanbeTix.Gfx.ImageView;
            LanbeTix.Gfx.ImageView one = layout.Root.FindViewByExId( "swtex_wave_num_num_00" ) as LanbeTix.Gfx.ImageView;
            LanbeTix.Gfx.ImageView ten = layout.Root.FindViewByExId( "swtex_wave_num_num_10" ) as LanbeTix.Gfx.ImageView;
            // Values below 100 use the two-digit pair, and the tens digit shows only from 10
            // upward. For 58, the ones image gets "bte_num_08" and the tens image gets
            // "bte_num_05". For 7, the tens image is hidden.
            if( waveCnt < 100 ) {

                one.enabled = true;
                ten.enabled = ( waveCnt >= 10 );
                oneC.enabled = false;
                tenC.enabled = false;
                hundC.enabled = false;
                one.SetTexture( uvMan.GetTexUVList( "battle_en_pack" ), uvMan.GetUVData( "bte_num_" + ( waveCnt % 10 ).ToString( "D02" ) ) );
                ten.SetTexture( uvMan.GetTexUVList( "battle_en_pack" ), uvMan.GetUVData( "bte_num_" + ( waveCnt / 10 ).ToString( "D02" ) ) );
            } else {
                oneC.enabled = true;
                tenC.enabled = true;
                hundC.enabled = true;
                one.enabled = false;
                ten.enabled = false;
                oneC.SetTexture( uvMan.GetTexUVList( "battle_en_pack" ), uvMan.GetUVData( "bte_num_" + ( waveCnt % 10 ).ToString( "D02" ) ) );
                tenC.SetTexture( uvMan.GetTexUVList( "battle_en_pack" ), uvMan.GetUVData( "bte_num_" + ( waveCnt / 10 % 10 ).ToString( "D02" ) ) );
                hundC.SetTexture( uvMan.GetTexUVList( "battle_en_pack" ), uvMan.GetUVData( "bte_num_" + ( waveCnt / 100 ).ToString( "D02" ) ) );
            }
        }

    }
}
