using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// The backdrop of the lower half of the battle screen, behind the question, the answers
	/// and the party; on the background layer.
	/// </summary>
	public class clQGuiBtlBg : clQGuiBase
	{
		public clQGuiBtlBg() : base( PostRenderManager.emGuiLayer.BACKGROUND ) { }

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_battle";
			info.layout = "battle_sw_bg_layout";
			info.anim_list.Add( "battle_sw_bg_anim" );
			info.pack_list.Add( TextReplace.Instance.AddRegionName("battle_pack") );
			AddBundleFileInfo( info );
		}
	}
}
