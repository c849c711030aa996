/*
 * Top screen of the past ranking, with its own animation list, nesting clQGuiPastRanking as
 * "ev_evkakotop". It forwards delegates and panel info down two levels, to each
 * clQGuiPastEventList.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor {
	public class clQGuiPastRankingTop : clQGuiBase {
		private clQGuiPastRanking m_rank;

		public clQGuiPastRankingTop() : base( PostRenderManager.emGuiLayer.DEFAULT ) {}

		protected override void Awake() {
			clQGuiBase.AssetBundleFileInfo info = new clQGuiBase.AssetBundleFileInfo();
			info.bundle = "Layout_event";
			info.layout = "event_root_kakorank_top_layout";
			info.anim_list.Add("event_root_kakorank_top_anim");
			info.pack_list.Add("event_pack");
			bundle_file_info_list.Add(info);

			m_rank = new clQGuiPastRanking();
			AddChild("ev_evkakotop", m_rank);
		}

		/// <summary>
		/// Does nothing once IsOff() is true; otherwise starts the root's "en_" animations and sets
		/// ANIM_EN.
		/// </summary>
		public override void Out() {
			if( IsOff() ) { return; }
			layout.Root.StartAllAnimGoStop("en_");
			m_phase = emPhase.ANIM_EN;
		}


		public void SetDelegate( InputDelegate mugen, InputDelegate madou ) {
			m_rank.SetDelegate(mugen, madou);
		}

		public void SetMugenPanelInfo( string str, string key ) {
			m_rank.SetMugenPanelInfo(str, key); 
		}

		public void SetMadouPanelInfo( string str, string key ) {
			m_rank.SetMadouPanelInfo(str, key); 
		}
	}
}
