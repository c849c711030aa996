/*
 * Builds the "sw_tour_player_b" variant of the tournament ranking row. It has no turn number or
 * rank badges and shows a free-text player note instead. It registers its bundles in doAwake,
 * takes its note view in DoInitialize, and always uses the size-0 background.
 */
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	public class clQGuiTournamentRankingObjectB : clQGuiTournamentRankingObjectBase
	{
		private TextView m_PlayerNoteView;

		override protected void doAwake()
		{
			m_BaseLayoutName = "sw_tour_player_b";

			AssetBundleFileInfo info;
			
			info = new AssetBundleFileInfo();
			info.bundle = "Layout_tour";
			info.layout = "tour_sw_tour_player_b_layout";
			info.pack_list.Add(Singleton<TextReplace>.Instance.AddRegionName("tournament_pack"));
			// Adds directly to bundle_file_info_list rather than going through AddBundleFileInfo
			// as variant A does.
			bundle_file_info_list.Add(info);

			info = new AssetBundleFileInfo();
			info.bundle = "Layout_result";
			info.pack_list.Add("result_pack");
			bundle_file_info_list.Add(info);
			
			info = new AssetBundleFileInfo();
			info.bundle = "Layout_common";
			info.pack_list.Add("common_00_pack");
			bundle_file_info_list.Add(info);
		}

		public override void DoInitialize()
		{
			m_PlayerNoteView = (TextView)layout.Root.FindViewById("p_txt");
		}

		public void SetPlayerNote(string text)
		{
			// The key is the base layout name followed by "_p_txt", the same view that
			// DoInitialize looks up.
			SetText("sw_tour_player_b_p_txt", text, true, false);
		}


		public void SetBaseType(int type)
		{
			// Size 0 selects the background texture with no "_s" suffix.
			SetBaseType(type, 0);
		}

	}
}
