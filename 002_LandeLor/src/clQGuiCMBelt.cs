using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// The belt that sweeps across the field when a party member fires a charge magic: "in_"
	/// sweeps it in, it holds on "lo_" while the magic plays, Out sweeps it away. The enemy's
	/// belt (clQGuiCMBeltEnemy) is the same with its own layout.
	/// </summary>
	public class clQGuiCMBelt : clQGuiBase
	{
		public clQGuiCMBelt( PostRenderManager.emGuiLayer layer = PostRenderManager.emGuiLayer.DEFAULT ) : base( layer ) { }

		/// <summary>The part that names the layout "battle_sw_&lt;part&gt;_layout" and its animation.</summary>
		protected virtual string PartName
		{
			get { return "cm_belt"; }
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_battle";
			info.layout = "battle_sw_" + PartName + "_layout";
			info.anim_list.Add( "battle_sw_" + PartName + "_anim" );
			info.pack_list.Add( TextReplace.Instance.AddRegionName("battle_pack") );
			AddBundleFileInfo( info );
		}
	}
}
