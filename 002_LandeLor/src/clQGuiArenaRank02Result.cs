/*
 * Arena result screen variant whose SubAwake adds the second ranking animation layout as the
 * "rank" child, held back by the base class until RankAnimationIn plays it.
 */
namespace LandeLor {
	/// <summary>
	/// clQGuiArenaRank02Result
	/// </summary>
	public class clQGuiArenaRank02Result : clQGuiArenaResultRoot {
		public clQGuiArenaRank02Result()
		{
		}

		protected override void Awake() {
			base.Awake();
		}

		protected override void SubAwake()
		{
			m_anim = new clQGuiBase( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT );
			var bundle = new clQGuiBase.AssetBundleFileInfo();
			bundle.bundle = "Layout_arena";
			bundle.layout = "arena_sw_ranking02_anim_layout";
			bundle.anim_list.Add("arena_sw_ranking02_anim_anim");
			bundle.pack_list.Add("arena_pack");
			m_anim.AddBundleFileInfo( bundle );

			AddChild("rank", m_anim);

		}
	}
}
