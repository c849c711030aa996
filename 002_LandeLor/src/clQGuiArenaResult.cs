/*
 * Builds the arena result panel from arena_sw_result_layout, with an OK button child and a reward
 * item row child. Initialize keeps the button unused and the retire mark hidden, and OkButtonIn
 * later brings the button in. The setters write text into views found by extended id, skipping any
 * view that is missing. ButtonTrigger reports the button's release edge; it needs m_ok_btn, which
 * Awake creates.
 */
namespace LandeLor {
	/// <summary>
	/// clQGuiArenaResult
	/// </summary>
	public class clQGuiArenaResult : clQGuiBase {

		private clQGuiArenaRewardItem	m_reward_ic;
		private clQGuiButton			m_ok_btn;

		public clQGuiArenaResult()
			: base( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT )
		{
		}

		/// <summary>
		/// The reward row child, exposed so that the result root can pass it on to callers.
		/// </summary>
		public clQGuiArenaRewardItem RewardIcon { get {
				return m_reward_ic;
		} }

		protected override void Awake()
		{
			var bundle = new clQGuiBase.AssetBundleFileInfo();
			bundle.bundle = "Layout_arena";
			bundle.layout = "arena_sw_result_layout";
			bundle.pack_list.Add("arena_pack");
			AddBundleFileInfo( bundle );

			// The button has its own layout and animation from the same bundle and is registered
			// as the "btn" child.
			m_ok_btn = new clQGuiButton( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT );
			var bundle2 = new clQGuiBase.AssetBundleFileInfo();
			bundle2.bundle = "Layout_arena";
			bundle2.layout = "arena_sw_btn_anim_layout";
			bundle2.anim_list.Add("arena_sw_btn_anim_anim");
			bundle2.pack_list.Add("arena_pack");
			m_ok_btn.AddBundleFileInfo( bundle2 );
			AddChild("btn", m_ok_btn);

			m_reward_ic = new clQGuiArenaRewardItem();
			AddChild("item_ic", m_reward_ic);
			
		}

		protected override void Initialize(){
			base.Initialize();
			// base.Initialize runs first, then the button is marked unused until OkButtonIn clears
			// this.
			m_ok_btn.nouse = true;
			IsRetire( false );
		}

		public void IsRetire( bool flag )
		{
			LanbeTix.Gfx.ImageView img = layout.Root.FindViewByExId("sw_result_retire") as LanbeTix.Gfx.ImageView;
			if( img != null ){
				// Shows or hides the retire image; Initialize passes false.
				img.enabled = flag;
			}
		} 

		public void SetWizardHeadText( string txt )
		{
			LanbeTix.Gfx.TextView text  = layout.Root.FindViewByExId("sw_result_heading00") as LanbeTix.Gfx.TextView;
			if( text != null ){
				text.Text = txt;
			}
		}

		public void SetClassRewardText( string txt ) {
			LanbeTix.Gfx.TextView text  = layout.Root.FindViewByExId("sw_result_heading01") as LanbeTix.Gfx.TextView;
			if( text != null ){
				text.Text = txt;
			}
		}

		public void SetRewardText( string txt ) {
			SetText( "sw_result_rewardtxt", txt, true, true );
		}

		public void SetUpPoint( long up ) {
			// The increase is written as plain decimal text.
			SetText( "sw_result_uppoint", up.ToString(), true, true );
		}

		public void SetBeforePoint( long before ) {
			LanbeTix.Gfx.TextView text  = layout.Root.FindViewByExId("sw_result_beforpoint") as LanbeTix.Gfx.TextView;
			if( text != null ){
				text.Text = before.ToString();
			}
		}

		public void SetAfterPoint( long after ) {
			LanbeTix.Gfx.TextView text  = layout.Root.FindViewByExId("sw_result_afterpoint") as LanbeTix.Gfx.TextView;
			if( text != null ){
				text.Text = after.ToString();
			}
		}

		public void OkButtonIn()
		{
			if( m_ok_btn != null ){
				// Clears the unused flag before In, so the button's enter animation is allowed to
				// run.
				m_ok_btn.nouse = false;
				m_ok_btn.In();
			}
		}

		public bool ButtonTrigger()
		{
			// True on the frame a touch that was on the button is released.
			return m_ok_btn.GetOffEdge();
		}

	}
}
