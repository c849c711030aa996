using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// The victory banner once the last wave is beaten.
	/// </summary>
	public class clQGuiBattleEnVictory : clQGuiBase
	{
		public clQGuiBattleEnVictory() : base( PostRenderManager.emGuiLayer.DEFAULT ) { }

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_battle_en";
			info.layout = "battle_en_sw_victory_anim_layout";
			info.anim_list.Add( "battle_en_sw_victory_anim_anim" );
			info.pack_list.Add( "battle_en_pack" );
			AddBundleFileInfo( info );
		}
	}
}
