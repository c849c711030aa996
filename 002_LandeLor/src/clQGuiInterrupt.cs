/*
 * A popup whose DoUpdate runs a phase machine. After the in animation finishes, it loops the "lo_"
 * animations and, while on, copies the touched button from its animation child each frame. When
 * the closing animation ends, it restores the touch priority and the back key and then turns
 * itself off. Callers read the touched button through GetTouchButton and clear it through
 * ClearTouchButton.
 */
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor {
	public class clQGuiInterrupt : clQGuiBase {
		private clQGuiInterruptAnim m_anim;
		/// <summary>
		/// -1 means no button. A real value is set only during the ON_00 phase.
		/// </summary>
		private int m_iTouchButton = -1;

		public clQGuiInterrupt() : base( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT ) {
		}

		protected override void Awake() {
			// Layout情報登録
			AssetBundleFileInfo a = new AssetBundleFileInfo();
			a.bundle = "Layout_pop_w";
			a.layout = "pop_w_root_interrupt_layout";
			a.pack_list.Add( "pop_w_pack" );
			bundle_file_info_list.Add( a );

			m_anim = new clQGuiInterruptAnim();
			// Load is called on the animation child before it is attached under "interrupt".
			m_anim.Load();
			AddChild( "interrupt", m_anim );
		}

		protected override void DoUpdate() {
			switch( m_phase ) {
			case emPhase.ANIM_IN:
				if( !layout.Root.CheckAnimation() ) {
					// アニメ終わったら常時アニメ開始して動作中へ
					layout.Root.StartAllAnimLoop( "lo_" );
					m_phase = emPhase.ON_00;
				}
				m_iTouchButton = -1;
				break;

			case emPhase.ON_00:
				// The child's touch state is copied every frame while the popup is on.
				m_iTouchButton = m_anim.GetTouchButton();
				break;

			case emPhase.ANIM_EN:
				if( !layout.Root.CheckAnimation() ){
					// アニメ終わったら
					GameManager.Instance.QguiManager.PopTouchPriority();
					InputManager.Instance.BackKeyAble = true;
					Off();
				}
				m_iTouchButton = -1;
				break;
			}
		}

		public void SetPopText( string str ) {
			m_anim.SetPopText( str );
		}

		public int GetTouchButton() {
			return( m_iTouchButton );
		}

		public void ClearTouchButton() {
			m_iTouchButton = -1;
			m_anim.ClearTouchButton();
		}

	}
}
