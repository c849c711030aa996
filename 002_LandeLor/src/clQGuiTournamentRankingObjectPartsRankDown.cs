/*
 * Registers the layout, animation and region-specific texture pack for the rank-change badge that
 * the ranking row selects with transition type 2. Everything else is inherited from the badge
 * base.
 */
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	class clQGuiTournamentRankingObjectPartsRankDown : clQGuiTournamentRankingObjectPartsRankBase 
	{
		override protected void Awake()
		{
			AssetBundleFileInfo info;
			
			info = new AssetBundleFileInfo();
			info.bundle = "Layout_tour";
			info.layout = "tour_sw_tour_sanka_rankdown_layout";
			info.anim_list.Add("tour_sw_tour_sanka_rankdown_anim");
			info.pack_list.Add(Singleton<TextReplace>.Instance.AddRegionName("tournament_pack"));
			bundle_file_info_list.Add(info);
		}
	}
}
