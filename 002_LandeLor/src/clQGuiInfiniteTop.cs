/*
 * The event top screen, with four buttons, text fields, a level image and a downloaded banner.
 * Awake registers the layouts, creates the buttons and starts downloading a UV list for the
 * current language. SetBanner separately requests the banner texture bundle. Each load callback
 * stores its result and calls trySetBannerTexture, which applies the banner only when the texture,
 * the UV text and the banner view all exist. IsLoadedAssetBundle reports when both request queues
 * are idle.
 */
using LanbeTix;
using LanbeTix.Gfx;
using UnityEngine;
using System.Text;
using LandeLor.Game;

namespace LandeLor {

    public class clQGuiInfiniteTop : clQGuiBase {

		private clQGuiButton m_RuleBtn;
		private clQGuiButton m_RankBtn;
		private clQGuiButton m_PastRankBtn;
		private clQGuiButton m_Challenge;

		/// <summary>
		/// The text of the downloaded UV list. It stays null until LoadedCommonUVData succeeds.
		/// </summary>
		private string m_uvData;
		/// <summary>
		/// Cleared by SetBanner. When this flag is true, trySetBannerTexture returns immediately.
		/// </summary>
		private bool m_IsSetBanner;
		private UnityEngine.Texture2D m_Texture;
		private LanbeTix.Gfx.TextView m_Limit;
		private LanbeTix.Gfx.TextView m_Score;
		private LanbeTix.Gfx.TextView m_MagicPower;
		private LanbeTix.Gfx.ImageView m_Banner;
		private LanbeTix.Gfx.ImageView m_Level;
		private LanbeTix.Gfx.ScrollView m_Title;

		/// <summary>
		/// There are two request queues so that IsLoadedAssetBundle can check the UV download and
		/// the banner download separately.
		/// </summary>
		private AssetBundleRequests m_common = new AssetBundleRequests( 150 );
		private AssetBundleRequests m_bundle = new AssetBundleRequests( 150 );
		/// <summary>
		/// A private UV manager built from the downloaded data, kept apart from the base uvMan that
		/// serves the layout packs.
		/// </summary>
		private TexUVListManager m_UvMan = new TexUVListManager();


		public clQGuiInfiniteTop()
			: base( PostRenderManager.emGuiLayer.POPUP3 ) {
		}

		protected override void  Awake() {
			{
				AssetBundleFileInfo a = new AssetBundleFileInfo();
				a.bundle = "Layout_event";
				a.layout = "event_sw_evtop_02_layout";
				a.pack_list.Add( "event_pack" );
				bundle_file_info_list.Add( a );
			}

			{
				AssetBundleFileInfo a = new AssetBundleFileInfo();
				a.bundle = "Layout_common";
				a.pack_list.Add( "common_00_pack" );
				AddBundleFileInfo( a );
			}

			m_RuleBtn = new clQGuiButton( PostRenderManager.emGuiLayer.DEFAULT );
			{
				AssetBundleFileInfo b = new AssetBundleFileInfo();
				b.bundle = "Layout_event";
				b.layout = "event_sw_ev_btn_a_anim_layout";
				b.anim_list.Add( "event_sw_ev_btn_a_anim_anim" );
				b.pack_list.Add( "event_pack" );
				m_RuleBtn.AddBundleFileInfo( b );
			}

			m_RankBtn = new clQGuiButton( PostRenderManager.emGuiLayer.DEFAULT );
			{
				AssetBundleFileInfo b = new AssetBundleFileInfo();
				b.bundle = "Layout_event";
				b.layout = "event_sw_ev_btn_a_anim_layout";
				b.anim_list.Add( "event_sw_ev_btn_a_anim_anim" );
				b.pack_list.Add( "event_pack" );
				m_RankBtn.AddBundleFileInfo( b );
			}

			m_PastRankBtn = new clQGuiButton( PostRenderManager.emGuiLayer.DEFAULT );
			{
				AssetBundleFileInfo b = new AssetBundleFileInfo();
				b.bundle = "Layout_event";
				b.layout = "event_sw_ev_btn_a_anim_layout";
				b.anim_list.Add( "event_sw_ev_btn_a_anim_anim" );
				b.pack_list.Add( "event_pack" );
				m_PastRankBtn.AddBundleFileInfo( b );
			}

			m_Challenge = new clQGuiButton( PostRenderManager.emGuiLayer.DEFAULT );
			{
				AssetBundleFileInfo b = new AssetBundleFileInfo();
				b.bundle = "Layout_event";
				b.layout = "event_sw_ev_btn_bl_anim_layout";
				b.anim_list.Add( "event_sw_ev_btn_bl_anim_anim" );
				b.pack_list.Add( "event_pack" );
				m_Challenge.AddBundleFileInfo( b );
			}

			{
				AssetBundleFileInfo b = new AssetBundleFileInfo();
				b.bundle = "Layout_common";
				b.pack_list.Add( "common_00_pack" );
				m_Challenge.AddBundleFileInfo( b );
			}

			// Slot names come from the layout: the rank button sits in btn_a_00 and the rule
			// button in btn_a_01.
			AddChild( "btn_a_00", m_RankBtn );
			AddChild( "btn_a_01", m_RuleBtn );
			AddChild( "btn_a_02", m_PastRankBtn );
			AddChild( "btn_bl", m_Challenge );

			// The bundle name ends with the language setting. The callback argument 0 is passed as
			// LoadedCommonUVData's index.
			m_common.Request( "dl_event_pack_uvlist_"+LanbeTix.Singleton<BelratorGlobal>.Instance.SettingLanguage+".xab", AssetBundleRequest.CreateCallBack<int>( LoadedCommonUVData, 0 ), true );
		}

		protected override void Initialize() {
			m_Limit = layout.Root.FindViewById( "txt_02" ) as LanbeTix.Gfx.TextView;
			m_Score = layout.Root.FindViewById( "txt_01_num" ) as LanbeTix.Gfx.TextView;
			m_Level = layout.Root.FindViewById( "clatxt" ) as LanbeTix.Gfx.ImageView;
			m_MagicPower = layout.Root.FindViewById( "mp_num" ) as LanbeTix.Gfx.TextView;
			m_Title = layout.Root.FindViewById( "titletxt" ) as LanbeTix.Gfx.ScrollView;
			m_Banner = layout.Root.FindViewById( "ev_banner" ) as LanbeTix.Gfx.ImageView;

			m_RuleBtn.ChengeTexture( "txt", "event_pack", "ev_btn_txt_00" );
			m_RankBtn.ChengeTexture( "txt", "event_pack", "ev_btn_txt_01" );
			m_PastRankBtn.ChengeTexture( "txt", "event_pack", "ev_btn_txt_02" );
			m_Challenge.ChengeTexture( "txt", "event_pack", "ev_btn_bltxt_01" );

			AbsoluteLayout mpImg = layout.Root.FindViewByExId( "sw_evtop_02_mp" ) as AbsoluteLayout;
			// Hides the layout group named sw_evtop_02_mp.
			mpImg.enabled = false;
		}

		public void SetWaveCnt( string waveCnt ) {
			LanbeTix.Gfx.TextView waveCntBox = layout.Root.FindViewByExId( "sw_evtop_02_txt_03_num" ) as LanbeTix.Gfx.TextView;
			waveCntBox.Text = waveCnt;
		}

		public void SetRanking( string rank ) {
			LanbeTix.Gfx.TextView rankNumBox = layout.Root.FindViewByExId( "sw_evtop_02_txt_04_num" ) as LanbeTix.Gfx.TextView;
			rankNumBox.Text = rank;
		}

		public bool IsPushRule() {
			return( m_RuleBtn.GetOffEdge() );
		}

		public bool IsPushRankBtn() {
			return( m_RankBtn.GetOffEdge() );
		}

		public bool IsPushPastRankBtn() {
			return( m_PastRankBtn.GetOffEdge() );
		}

		public bool IsPushChallengeBtn() {
			return( m_Challenge.GetOffEdge() );
		}

		public void SetTimeLimit( string limit ) {
			m_Limit.Text = limit;
		}

		public void SetMagicPower( string text ) {
			m_MagicPower.Text = text;
		}

		public void SetLevelFromQuestID( int questID ) {
			// Uses the last two decimal digits of the quest id, so 1040003 gives 3 and selects
			// "ev_clatxt_03".
			int level = questID % 100;
			SetLevel( level );
		}

		public void SetLevel( int level ) {
			TexUVList uvList = uvMan.GetTexUVList( "event_pack" );
			TexUVData uvData = uvMan.GetUVData( "ev_clatxt_" + level.ToString( "D2" ) );
			m_Level.SetTexture( uvList, uvData );
		}

		public void SetTitle( string text ) {
			TextView titletxt = layout.Root.FindViewById( "title_txt" ) as TextView;
			titletxt.Text = text;
		}

		public void SetBanner( int textureId ) {
			string texture_name = getEventTextureName( textureId );
			Debug.Log( "texture_name : " + texture_name );
			// The request key is the texture name plus ".xab". RequestParam pairs the name with
			// the banner view for the callback.
			m_bundle.Request( texture_name + ".xab", AssetBundleRequest.CreateCallBack<RequestParam>( LoadedBundleTexture, new RequestParam( texture_name, m_Banner ) ), true );
			// Dropping the previous texture means an older download cannot be combined with the UV
			// data before the new one arrives.
			m_IsSetBanner = false;
			m_Texture = null;
		}

		private string getEventTextureName( int textureId ) {
			// For example, id 12 gives "Dl_Tex_event_12_" followed by the language setting.
			return "Dl_Tex_event_" + textureId.ToString() + "_" + LanbeTix.Singleton<BelratorGlobal>.Instance.SettingLanguage;
		}

		public bool IsLoadedAssetBundle() {
			// Returns true only when neither queue is still trying a request.
			return( !m_common.IsTrying() && !m_bundle.IsTrying() );
		}

		class RequestParam {
			public string texname;
			public ImageView image;
			public RequestParam( string texname, ImageView image ) {
				this.texname = texname;
				this.image = image;
			}
		}

		private void LoadedBundleTexture( AssetBundleRequest rq, RequestParam param ) {
			Debug.Log( "callback LoadedBundleTexture" );
			// On error the callback returns without touching any state, so the banner is left
			// unset.
			if( rq.HasError() ) return;
			// Takes the first loaded object. It becomes null if that object is not a Texture2D.
			m_Texture = rq.Response.Objects[ 0 ] as Texture2D;
			trySetBannerTexture();
		}

		private void LoadedCommonUVData( AssetBundleRequest rq, int index ) {
			Debug.Log( "callback LoadedCommonUVData" );
			if( rq.HasError() ) return;

			UnityEngine.Object obj = rq.Response.Objects[ 0 ];
			// The string form of the loaded asset is kept as the UV list text.
			m_uvData = obj.ToString();
			trySetBannerTexture();
		}

		private void trySetBannerTexture() {
			if( m_IsSetBanner ) return;
			// The two downloads can finish in either order, and m_Banner exists only after
			// Initialize. Whichever of them completes last is the one that applies the banner.
			if( m_Texture != null && m_uvData != null && m_Banner != null ) {
				// The UV text is encoded as UTF-8 bytes and paired with the downloaded texture to
				// build the private UV lists.
				m_UvMan.Initialize( Encoding.UTF8.GetBytes( m_uvData ), m_Texture );

				TexUVList uvlist = m_UvMan.GetTexUVList( "dl_event_pack" );
				TexUVData uvdata = uvlist.GetUVData( "event_l_1040001" );
				m_Banner.SetTexture( uvlist, uvdata );
			}
		}

		/// <summary>
		/// Lets callers retry applying the banner, for example when both downloads finished before
		/// Initialize had found m_Banner.
		/// </summary>
		public void TrySetBannerTexture() {
			trySetBannerTexture();
		}

	}
}
