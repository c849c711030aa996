/*
 * Sets up an arena animation layout from the Layout_arena bundle, with its animation and the
 * arena_pack texture pack, and lets a caller swap the texture of one class icon view for a class
 * number's entry in that pack.
 */
namespace LandeLor {
	/// <summary>
	/// clQGuiArenaClassup04Anim
	/// </summary>
	public class clQGuiArenaClassup04Anim : clQGuiBase {

		public clQGuiArenaClassup04Anim()
			: base( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT )
		{
		}

		protected override void Awake()
		{
			var bundle = new clQGuiBase.AssetBundleFileInfo();
			bundle.bundle = "Layout_arena";
			bundle.layout = "arena_sw_classup04_anim_layout";
			bundle.anim_list.Add("arena_sw_classup04_anim_anim");
			bundle.pack_list.Add("arena_pack");
			AddBundleFileInfo( bundle );
		}

		/// <summary>
		/// クラスアップアイコンのテクスチャ差し替え
		/// </summary>
		public void SetClassTexture(int classNo)
		{
			// Only 1 to 6 are accepted; any other number is logged and the icon keeps its current
			// texture.
			if( classNo > 6 || classNo < 1 ) {
				UnityEngine.Debug.Log("classNo is Invalid !!!(SetClassTexture)");
				return;
			}

			LanbeTix.Gfx.ImageView class_img = layout.Root.FindViewByExId("are_class_05_are_class_05") as LanbeTix.Gfx.ImageView;
			if (class_img != null) {
				// The number is zero-padded to two digits, so class 3 reads the are_class_03 entry
				// of arena_pack.
				string s = "are_class_" + classNo.ToString( "D02" );
				class_img.SetTexture( uvMan.GetTexUVList( "arena_pack" ), uvMan.GetUVData( s ) );
			}

		}

	}
}
