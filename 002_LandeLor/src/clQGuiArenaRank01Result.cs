/*
 * Arena result screen variant that uses the SubAwake hook to build a child GUI from the first
 * ranking animation layout and register it as "rank", which the base class keeps hidden until
 * RankAnimationIn.
 */
namespace LandeLor {
	/// <summary>
	/// clQGuiArenaRank01Result
	/// </summary>
	public class clQGuiArenaRank01Result : clQGuiArenaResultRoot {
		public clQGuiArenaRank01Result()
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
			bundle.layout = "arena_sw_ranking01_anim_layout";
			bundle.anim_list.Add("arena_sw_ranking01_anim_anim");
			bundle.pack_list.Add("arena_pack");
			m_anim.AddBundleFileInfo( bundle );

			AddChild("rank", m_anim);

		}
	}
}
