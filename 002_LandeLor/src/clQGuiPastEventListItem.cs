/*
 * Builds a ranking row for past events by filling the inherited fields of clQGuiEventRankListItem.
 * It registers "event_sw_rank_pl2_layout" and gives the gold, silver and bronze decorations the
 * rankdeco layouts 1, 2 and 3. It then adds those decorations and a character as children.
 * Initialize is overridden empty and does not call the base version.
 */
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor {
	public class clQGuiPastEventListItem : clQGuiEventRankListItem {
		public clQGuiPastEventListItem() {}

		protected override void Awake() {


			m_RankGold = new clQGuiRankDecoration();
			m_RankSilver = new clQGuiRankDecoration();
			m_RankBronze = new clQGuiRankDecoration();
			m_Chara = new clQGuiCharacter();

			clQGuiBase.AssetBundleFileInfo info_pl = new clQGuiBase.AssetBundleFileInfo();
			info_pl.bundle = "Layout_event";
			info_pl.layout = "event_sw_rank_pl2_layout";
			info_pl.pack_list.Add("event_pack");
			bundle_file_info_list.Add(info_pl);

			clQGuiBase.AssetBundleFileInfo info_rd1 = new clQGuiBase.AssetBundleFileInfo();
			info_rd1.bundle = "Layout_event";
			info_rd1.layout = "event_sw_rankdeco_1_layout";
			info_rd1.pack_list.Add("event_pack");
			m_RankGold.AddBundleFileInfo(info_rd1);

			clQGuiBase.AssetBundleFileInfo info_rd2 = new clQGuiBase.AssetBundleFileInfo();
			info_rd2.bundle = "Layout_event";
			info_rd2.layout = "event_sw_rankdeco_2_layout";
			info_rd2.pack_list.Add("event_pack");
			m_RankSilver.AddBundleFileInfo(info_rd2);

			clQGuiBase.AssetBundleFileInfo info_rd3 = new clQGuiBase.AssetBundleFileInfo();
			info_rd3.bundle = "Layout_event";
			info_rd3.layout = "event_sw_rankdeco_3_layout";
			info_rd3.pack_list.Add("event_pack");
			m_RankBronze.AddBundleFileInfo(info_rd3);

			// All three decorations share the child name "rankdeco". They are added bronze first
			// and gold last, followed by the character as "ch".
			AddChild("rankdeco", m_RankBronze );
			AddChild("rankdeco", m_RankSilver );
			AddChild("rankdeco", m_RankGold );
			AddChild("ch", m_Chara );


		}

		protected override void Initialize() {
		}
	}
}
