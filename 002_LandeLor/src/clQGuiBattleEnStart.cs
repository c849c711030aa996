using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// The "battle start" banner at the beginning of a quest.
	/// </summary>
	public class clQGuiBattleEnStart : clQGuiBase
	{
		public clQGuiBattleEnStart() : base( PostRenderManager.emGuiLayer.DEFAULT ) { }

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_battle_en";
			info.layout = "battle_en_sw_start_anim_layout";
			info.anim_list.Add( "battle_en_sw_start_anim_anim" );
			info.pack_list.Add( "battle_en_pack" );
			AddBundleFileInfo( info );
		}
	}
}
