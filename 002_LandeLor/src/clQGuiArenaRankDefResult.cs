/*
 * Arena result screen variant for the remaining ranks: it adds the fourth ranking animation layout
 * as the "rank" child and shows a rank number image from arena_pack, clamped to the range 4 to 15.
 */
namespace LandeLor {
	/// <summary>
	/// clQGuiArenaRankDefResult
	/// </summary>
	public class clQGuiArenaRankDefResult : clQGuiArenaResultRoot {
		public clQGuiArenaRankDefResult()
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
			bundle.layout = "arena_sw_ranking04_anim_layout";
			bundle.anim_list.Add("arena_sw_ranking04_anim_anim");
			bundle.pack_list.Add("arena_pack");
			m_anim.AddBundleFileInfo( bundle );

			AddChild("rank", m_anim);

		}

		protected override void Initialize()
		{
			// Starts from rank 15 before the base setup hides the rank animation.
			SetRank( 15 );
			base.Initialize();
		}

		public void SetRank(int rank)
		{

			// Out-of-range values are logged and clamped, so 20 becomes 15 and 2 becomes 4.
			if( rank > 15 ) {
				UnityEngine.Debug.Log("15 Set a value Bigger than (SetRank())");
				rank = 15;
			}
			if( rank < 4 ){
				UnityEngine.Debug.Log("4 set a value smaller than (SetRank())");
				rank = 4;
			}

			LanbeTix.Gfx.ImageView img = layout.Root.FindViewByExId("sw_tex_rank_rank") as LanbeTix.Gfx.ImageView;
			if (img != null) {

				string s = string.Empty;
				// Ranks below 10 are zero-padded, so 7 selects are_rank_07 and 12 selects
				// are_rank_12.
				if( rank < 10 ) {
					s = rank.ToString("D02");
				} else {
					s = rank.ToString();
				}

				string t = "are_rank_" + s;
				img.SetTexture( uvMan.GetTexUVList( "arena_pack" ), uvMan.GetUVData( t ) );
			}
		}
	}
}
