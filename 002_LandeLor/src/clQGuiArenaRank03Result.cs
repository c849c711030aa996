/*
 * Arena result screen variant that adds the third ranking animation layout as its "rank" child in
 * SubAwake; the base class hides it at Initialize and shows it from RankAnimationIn.
 */
namespace LandeLor {
	/// <summary>
	/// clQGuiArenaRank03Result
	/// </summary>
	public class clQGuiArenaRank03Result : clQGuiArenaResultRoot {
		public clQGuiArenaRank03Result()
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
			bundle.layout = "arena_sw_ranking03_anim_layout";
			bundle.anim_list.Add("arena_sw_ranking03_anim_anim");
			bundle.pack_list.Add("arena_pack");
			m_anim.AddBundleFileInfo( bundle );

			AddChild("rank", m_anim);

		}
	}
}
