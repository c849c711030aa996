/*
 * Defines three battle effect displays, for stage clear, final round and game over, each loading
 * one layout, animation and pack from the "Layout_battle_en" bundle. The final-round and game-over
 * displays rely wholly on clQGuiBase behaviour. The clear display overrides In to keep one effect
 * view updating while off screen, and adds test entry points that animate only that view.
 */
using LanbeTix.Gfx;

namespace LandeLor
{
	/// クイズバトル完了演出
	public class clQGuiBattleEnClear : clQGuiBase
	{
		public clQGuiBattleEnClear() : base( PostRenderManager.emGuiLayer.DEFAULT ) { }

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_battle_en";
			info.layout = "battle_en_sw_clear_anim_layout";
			info.anim_list.Add( "battle_en_sw_clear_anim_anim" );
			info.pack_list.Add( "battle_en_pack" );
			AddBundleFileInfo( info );
		}

		/// 生成
		public override void In()
		{
			// In acts only from OFF_00 and when nouse is unset. It then enables the root, keeps
			// "sw_clear_anim_eff_01" updating off screen, plays "in_" on all views and children,
			// and enters ANIM_IN.
			if( m_phase != emPhase.OFF_00 ){	//オフでないなら生成しない
				return;
			}
			if( nouse ){
				return;
			}

			layout.Root.enabled = true;
			SetOutScreenUpdate( "sw_clear_anim_eff_01", true );
			layout.Root.StartAllAnimGoStop( "in_" );
			for( int i=0; i<child_list.Count; i++ ){
				child_list[i].In();
            }
			layout.Root.SetActiveGameObject( true );
			LayoutDraw = true;

			m_phase = emPhase.ANIM_IN;
        }

		/// テスト表示（画面外に配置されるエフェクト）
		public void DebugIn()
		{
			if( m_phase != emPhase.OFF_00 ){	//オフでないなら生成しない
				return;
			}

			layout.Root.enabled = true;
			// Unlike In, this skips the nouse check, the off-screen update setting and the
			// children, and plays "in_" only on the effect view.
			layout.Root.StartViewAnimGoStop( "in_", "sw_clear_anim_eff_01" );
			layout.Root.SetActiveGameObject( true );
			LayoutDraw = true;
			m_phase = emPhase.ANIM_IN;
		}

		/// テスト表示オフ
		public void DebugOut()
		{
			if( IsOff() ){
				return;
			}
			// Plays the exit animation on the effect view alone and marks the phase ANIM_EN.
			layout.Root.StartViewAnimGoStop( "en_", "sw_clear_anim_eff_01" );
			m_phase = emPhase.ANIM_EN;
		}
	}

	/// ファイナルラウンド到達演出
	public class clQGuiBattleEnFinalRound : clQGuiBase
	{
		public clQGuiBattleEnFinalRound() : base( PostRenderManager.emGuiLayer.DEFAULT ) { }

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_battle_en";
			info.layout = "battle_en_sw_bt_rnd_f_anim_layout";
			info.anim_list.Add( "battle_en_sw_bt_rnd_f_anim_anim" );
			info.pack_list.Add( "battle_en_pack" );
			AddBundleFileInfo( info );
		}
	}

	/// ゲームオーバー演出
	public class clQGuiBattleEnGameOver : clQGuiBase
	{
		public clQGuiBattleEnGameOver() : base( PostRenderManager.emGuiLayer.DEFAULT ) { }

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_battle_en";
			info.layout = "battle_en_sw_gameover_anim_layout";
			info.anim_list.Add( "battle_en_sw_gameover_anim_anim" );
			info.pack_list.Add( "battle_en_pack" );
			AddBundleFileInfo( info );
		}
	}

}
