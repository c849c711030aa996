/*
 * One line of title text for an event scroll area, loaded from its own layout. Initialize keeps
 * the text view updating while off screen, and SetText turns off word wrap so long titles stay on
 * a single line. Each call looks the view up again by its external id.
 */
using Facebook.Unity;
using LanbeTix;
using LanbeTix.Gfx;


namespace LandeLor
{
	public class clQGuiEventPatsScrollText : clQGuiBase
	{
        /// <summary>デフォルトレイヤーを上書きするデフォルトレイヤーをコンストラクタで指定</summary>
		public clQGuiEventPatsScrollText() : base (PostRenderManager.emGuiLayer.DEFAULT)
		{
		}

		/// <summary>パーツ</summary>
		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_event";
			info.layout = "event_sw_scrtext_titletxt_layout";
			AddBundleFileInfo( info );
		}

		protected override void Initialize()
		{
			ViewBase	view = layout.Root.FindViewByExId( "sw_scrtext_titletxt_title_txt" );
			// Keeps updating while outside the screen, so scrolled-out text still stays current.
			view.IsOutScreenUpdate = true;
		}

		public void SetText( string text )
		{
			ViewBase	view = layout.Root.FindViewByExId( "sw_scrtext_titletxt_title_txt" );

			// If the view found is not a TextView, the text is dropped without error.
			if( view is TextView )
			{
				TextView txt = (TextView)view;

				txt.WordWrap = false;
				txt.Text = text;
			}
		}

		public TextView GetTextView()
		{
			// Returns null when the view is missing or of another type, so callers must check.
			TextView ret = null;

			ViewBase	view = layout.Root.FindViewByExId( "sw_scrtext_titletxt_title_txt" );
			if( view is TextView )
			{
				ret = (TextView)view;
			}
			return ret;
		}

		protected override void DoOnGUI (){}

		protected override void DoUpdate()
		{
			base.DoUpdate();
		}
	}
}
