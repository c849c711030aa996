/*
 * Root of the arena result screen: it loads arena_root_result_layout, adds a clQGuiArenaResult
 * panel as the "result" child, then lets a subclass add its rank animation through SubAwake. Most
 * public methods forward straight to that panel. DoUpdate feeds the first touch to the root layout
 * and records that a touch occurred, which TouchScreen reports once. The rank animation stays
 * unused after Initialize until RankAnimationIn runs.
 */
using LanbeTix;

namespace LandeLor {
	/// <summary>
	/// clQGuiArenaResultRoot
	/// </summary>
	public class clQGuiArenaResultRoot : clQGuiBase {

		/// <summary>
		/// Set by subclasses in SubAwake; stays null when a subclass adds no rank animation.
		/// </summary>
		protected clQGuiBase		m_anim;

		private bool				m_bIsTouchScreen;	// 画面タッチインフォ

		private clQGuiArenaResult	m_res;

		public clQGuiArenaResultRoot()
			: base( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT )
		{
		}
		
		protected virtual void SubAwake()
		{

		}

		/// <summary>
		/// Read-and-clear: it returns true once for any touches seen since the last read, and then
		/// false until a new touch arrives.
		/// </summary>
		public bool TouchScreen { get {
				bool ret = m_bIsTouchScreen;
				m_bIsTouchScreen = false;
				return ret;
		} }

		public clQGuiArenaRewardItem ResultRewardIcon { get {
				return m_res.RewardIcon;
		} }


		protected override void Awake()
		{

			var bundle = new clQGuiBase.AssetBundleFileInfo();
			bundle.bundle = "Layout_arena";
			bundle.layout = "arena_root_result_layout";
			bundle.pack_list.Add("arena_pack");
			AddBundleFileInfo( bundle );

			m_res = new clQGuiArenaResult();
			AddChild("result", m_res);

			// Called after the result child is added, so the subclass's rank child is registered
			// second.
			SubAwake();

		}

		protected override void Initialize(){
			// Keeps the rank animation back until RankAnimationIn; base.Initialize is not called
			// here.
			if( m_anim != null ){
				m_anim.nouse = true;
			}
		}

		public override void In()
		{
			base.In();
		}


		protected override void DoUpdate()
		{

			TouchInfo ti = InputManager.Instance.GetTouchInfo(0);
			if (ti != null) {
				// Any touch info at all sets the flag, whether or not it hits a view.
				m_bIsTouchScreen = true;
				layout.Root.TouchUpdate(ti);
			}

			base.DoUpdate();
		}

		////////////////////////////////////////////////////////////
		// Inのタイミングの違いで分割してるので別メソッドに分割
		public void RankAnimationIn()
		{
			// Clears the unused flag before In, so the animation actually plays.
			if( m_anim != null ){
				m_anim.nouse = false;
				m_anim.In();
			}
		}

		public void OkButtonIn()
		{
			m_res.OkButtonIn();
		}

		public bool ButtonTrigger()
		{
			return m_res.ButtonTrigger();
		}

		public void IsRetire( bool flag )
		{
			m_res.IsRetire( flag );
		}

		public void SetWizardHeadText( string txt )
		{
			m_res.SetWizardHeadText( txt );
		}

		public void SetClassRewardText( string txt ) {
			m_res.SetClassRewardText( txt );
		}

		public void SetRewardText( string txt ) {
			m_res.SetRewardText( txt );
		}

		public void SetUpPoint( long up ) {
			m_res.SetUpPoint( up );
		}

		public void SetBeforePoint( long before ) {
			m_res.SetBeforePoint( before );
		}

		public void SetAfterPoint( long after ) {
			m_res.SetAfterPoint( after );
		}
	}
}
