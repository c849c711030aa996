/*
 * Loads the fifth class-up animation layout from Layout_arena, with its animation and the
 * arena_pack textures, and lets a caller put one class number's icon from that pack onto a fixed
 * image view.
 */
namespace LandeLor {
	/// <summary>
	/// clQGuiArenaClassup05Anim
	/// </summary>
	public class clQGuiArenaClassup05Anim : clQGuiBase {

		public clQGuiArenaClassup05Anim()
			: base( LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT )
		{
		}

		protected override void Awake()
		{
			var bundle = new clQGuiBase.AssetBundleFileInfo();
			bundle.bundle = "Layout_arena";
			bundle.layout = "arena_sw_classup05_anim_layout";
			bundle.anim_list.Add("arena_sw_classup05_anim_anim");
			bundle.pack_list.Add("arena_pack");
			AddBundleFileInfo( bundle );
		}

		/// <summary>
		/// クラスアップアイコンのテクスチャ差し替え
		/// </summary>
		public void SetClassTexture(int classNo)
		{

			// Numbers outside 1 to 6 are logged and leave the image unchanged.
			if( classNo > 6 || classNo < 1 ){
				UnityEngine.Debug.Log("classNo is Invalid !!!(SetClassTexture)");
				return;
			}

			LanbeTix.Gfx.ImageView class_img = layout.Root.FindViewByExId("are_class_06_are_class_06") as LanbeTix.Gfx.ImageView;
			if (class_img != null) {
				// Padded to two digits, so class 6 selects are_class_06.
				string s = "are_class_" + classNo.ToString( "D02" );
				class_img.SetTexture( uvMan.GetTexUVList( "arena_pack" ), uvMan.GetUVData( s ) );
			}
		}
	}
}
