using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// An HP bar of the battle (party cards and enemies): a gauge whose layout holds a frame a
	/// percent. In boss mode the bar takes the boss sprite. The kinds differ in their part name,
	/// which names the layout "battle_sw_&lt;part&gt;_layout", its animation and the bar sprite.
	/// </summary>
	public abstract class clQGuiBtlCardHpBarBase : clQGuiBar
	{
		private bool m_isBoss;

		protected abstract string PartName { get; }

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_battle";
			info.layout = "battle_sw_" + PartName + "_layout";
			info.anim_list.Add( "battle_sw_" + PartName + "_anim" );
			info.pack_list.Add( TextReplace.Instance.AddRegionName("battle_pack") );
			AddBundleFileInfo( info );
		}

		protected override void Initialize()
		{
			base.Initialize();
			ApplyMode();
		}

		/// <summary>
		/// Boss mode or not; set before the bar is ready, it applies once it is.
		/// </summary>
		public void SetMode( bool isBoss )
		{
			m_isBoss = isBoss;
			if( IsReady() )
			{
				ApplyMode();
			}
		}

		private void ApplyMode()
		{
			string uv = "battle_" + PartName + (m_isBoss ? "_boss" : string.Empty);
			ChengeTexture( "bar", TextReplace.Instance.AddRegionName("battle_pack"), uv );
			ViewBase frame = layout.Root.FindViewById( "boss_frame" );
			if( frame != null )
			{
				frame.enabled = m_isBoss;
			}
		}
	}
}
