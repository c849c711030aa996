/*
 * Shows the battle chain counter as digit sprites: one digit for counts under 10 and a tens/units
 * pair for 10 to 99. Awake registers the layout, animation and region-specific pack. SetChainNum
 * clamps and stores the count and, while the GUI is on, plays an entry animation sized to the
 * digit count. DoUpdate waits for each playing animation to finish, then starts the matching loop
 * animation, redraws the digits and moves to the ON phase. Out picks the exit animation from the
 * current ON phase, and DoUpdate calls Off once that animation stops.
 */
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// チェイン
	public class clQGuiBtlChain : clQGuiBase
	{
		/// <summary>
		/// Current chain count. SetChainNum keeps it within 0..99, and ChainNumUpdate and
		/// GetChainNum read it.
		/// </summary>
		int m_chain_num;

		public clQGuiBtlChain() : base( PostRenderManager.emGuiLayer.DEFAULT ) { }

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_battle";
			info.layout = "battle_swtex_chain_layout";
			info.anim_list.Add( "battle_swtex_chain_anim" );
			info.pack_list.Add( TextReplace.Instance.AddRegionName("battle_pack") );
			AddBundleFileInfo( info );
			m_chain_num = 0;
		}
		protected override void InitializeChild()
		{
			base.InitializeChild();
		}

		protected override void DoUpdate()
		{
			TouchInfo info = InputManager.Instance.GetTouchInfo(0);
			switch( m_phase ){
				case emPhase.ANIM_IN:
					// When the entry animation ends, the "lo_" loops start, touch checks turn on,
					// the digits are redrawn and the phase becomes ON_00.
					if( !layout.Root.CheckAnimation() ){
						layout.Root.StartAllAnimLoop("lo_");
						EnableTouchCheck( true, true );
						ChainNumUpdate();
						m_phase = emPhase.ON_00;
					}
					break;
				case emPhase.ANIM_EN:
					if( !layout.Root.CheckAnimation() ){
						Off();
					}
					break;
				case emPhase.ANIM_01:
				case emPhase.ANIM_02:
					if( !layout.Root.CheckAnimation() ){
						// ANIM_01 and ANIM_02 share this branch by offset: ANIM_01 gives loop
						// "lo_1" and phase ON_01, and ANIM_02 gives "lo_2" and ON_02. This depends
						// on the ANIM_ and ON_ enum members being consecutive and in the same
						// order.
						layout.Root.StartAllAnimLoop( "lo_" + ((int)(m_phase-emPhase.ANIM_01+1)).ToString() );
						ChainNumUpdate();
						m_phase = (emPhase)(emPhase.ON_01+(m_phase-emPhase.ANIM_01));
					}
					break;
				case emPhase.OFF_00:
					layout.Root.enabled = false;
					break;
			}
		}

		void ChainNumUpdate()
		{
			// Splits the count into digits. For example, 37 gives high 3 and low 7, so the sprites
			// are "battle_chain_num_3" and "battle_chain_num_7"; 5 gives high 0 and low 5.
			int high = m_chain_num/10;
			int low = m_chain_num%10;
			// is_10chain is true when the count is below 10, not when it reaches 10.
			bool is_10chain = m_chain_num < 10;	//10連以内は、10の位を表示しない
			string high_name = "battle_chain_num_" + high;
			string low_name = "battle_chain_num_" + low;
			// Each digit slot has a plain view and a "_light" view, and both receive the same
			// texture so they stay in step.
			AbsoluteLayout high_layout = (AbsoluteLayout)layout.FindViewById("num_10");
			AbsoluteLayout low_layout = (AbsoluteLayout)layout.FindViewById("num_01");
			AbsoluteLayout one_layout = (AbsoluteLayout)layout.FindViewById("num_1");
			AbsoluteLayout high_light = (AbsoluteLayout)layout.FindViewById("num_10_light");
			AbsoluteLayout low_light  = (AbsoluteLayout)layout.FindViewById("num_01_light");
			AbsoluteLayout one_light  = (AbsoluteLayout)layout.FindViewById("num_1_light");

			ImageView imageHi = (ImageView)high_layout.FindViewById("num");
			ImageView imageLo = (ImageView)low_layout.FindViewById("num");
			ImageView imageOne = (ImageView)one_layout.FindViewById("num");
			ImageView imageHiLight = (ImageView)high_light.FindViewById("num");
			ImageView imageLoLight = (ImageView)low_light.FindViewById("num");
			ImageView imageOneLight = (ImageView)one_light.FindViewById("num");
			TexUVList uvlist = uvMan.GetTexUVList( TextReplace.Instance.AddRegionName("battle_pack") );

			// Below 10, only the "num_1" pair renders, showing the low digit. From 10 up, that
			// pair is hidden and the "num_10"/"num_01" pairs show tens and units.
			if( is_10chain ){
				//低い桁のみ
				imageHi.IsRender = false;
				imageLo.IsRender = false;
				imageHiLight.IsRender = false;
				imageLoLight.IsRender = false;
				imageOne.IsRender = true;
				imageOneLight.IsRender = true;
				imageOne.SetTexture( uvlist, uvMan.GetUVData(low_name) );
				imageOneLight.SetTexture( uvlist, uvMan.GetUVData(low_name) );
			} else {
				imageOne.IsRender = false;
				imageOneLight.IsRender = false;
				imageHi.IsRender = true;
				imageLo.IsRender = true;
				imageHiLight.IsRender = true;
				imageLoLight.IsRender = true;
				imageHi.SetTexture( uvlist, uvMan.GetUVData(high_name) );
				imageLo.SetTexture( uvlist, uvMan.GetUVData(low_name) );
				imageHiLight.SetTexture( uvlist, uvMan.GetUVData(high_name) );
				imageLoLight.SetTexture( uvlist, uvMan.GetUVData(low_name) );
			}
		}

		/// チェイン数をセットする
		public void SetChainNum( int value )
		{
			int old_chain = m_chain_num;
			m_chain_num = value;
			// Clamps the input, so -3 becomes 0 and 150 becomes 99.
			if(m_chain_num<0){ m_chain_num=0; }
			if(m_chain_num>99){ m_chain_num=99; }

			if( IsOn() ){
				// The entry animation replays only when the value changes, or when an over-99
				// value arrives while already at 99 (for example 99 followed by 120). It uses
				// in_01/ANIM_01 below 10 and in_02/ANIM_02 otherwise.
				if( m_chain_num!=old_chain || (m_chain_num==99 && value>m_chain_num) ){
					if( m_chain_num < 10 ){
						layout.Root.StartAllAnimGoStop( "in_01" );
						m_phase = emPhase.ANIM_01;
					} else {
						layout.Root.StartAllAnimGoStop( "in_02" );
						m_phase = emPhase.ANIM_02;
					}
				}
			}
			// The digits are redrawn at once whether or not the GUI is on, and DoUpdate redraws
			// them again when the entry animation ends.
			ChainNumUpdate();
		}

		public int GetChainNum()
		{
			return m_chain_num;
		}

		/// チェインの1の位の座標を取得　画面外にならないようにするため
		public Vector2 GetChainEffectPos()
		{
			// Always reads the single-digit container "num_1", even while the two-digit pair is
			// showing, and converts its X and Y to floats.
			AbsoluteLayout low_layout = (AbsoluteLayout)layout.FindViewById("num_1");
			return new Vector2((float)low_layout.X, (float)low_layout.Y);
		}

		/// チェインのオフアニメを再生する
		public override void Out()
		{
			if( IsOff() ){
				return;
			}

			// Any phase other than ON_00..ON_02, such as a still-running entry animation, falls
			// back to "en_".
			string anim = "en_";
			if( m_phase == emPhase.ON_00 ){
				anim = "en_";
			} else if( m_phase == emPhase.ON_01 ){
				anim = "en_01";
			} else if( m_phase == emPhase.ON_02 ){
				anim = "en_02";
			}
			layout.Root.StartAllAnimGoStop( anim );
			// Children play their exit too. Phase ANIM_EN lets DoUpdate call Off once the root
			// animation stops.
			for( int i=0; i<child_list.Count; i++ ){
				child_list[i].Out();
			}
			m_phase = emPhase.ANIM_EN;
		}
	}
}
