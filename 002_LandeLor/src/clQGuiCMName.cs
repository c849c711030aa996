using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// The name of the charge magic being fired, shown for a time that QuestScene counts down
	/// (ChargeMagicText / ChargeMagicTextOff).
	/// </summary>
	public class clQGuiCMName : clQGuiBase
	{
		const string TEXT_ID = "sw_cm_name_txt";

		string m_text = string.Empty;

		public clQGuiCMName() : base( PostRenderManager.emGuiLayer.DEFAULT ) { }

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_battle";
			info.layout = "battle_sw_cm_name_layout";
			info.anim_list.Add( "battle_sw_cm_name_anim" );
			info.pack_list.Add( TextReplace.Instance.AddRegionName("battle_pack") );
			AddBundleFileInfo( info );
		}

		protected override void Initialize()
		{
			SetText( TEXT_ID, m_text, false, false );
		}

		/// <summary>
		/// The magic's name; set before ready, it shows once ready.
		/// </summary>
		public void SetText( string text )
		{
			m_text = text ?? string.Empty;
			if( IsReady() )
			{
				SetText( TEXT_ID, m_text, false, false );
			}
		}

		/// <summary>
		/// In also while the name is leaving, so a new magic right after the last one shows.
		/// </summary>
		public override void In()
		{
			if( m_phase == emPhase.ANIM_EN )
			{
				Off();
			}
			base.In();
		}
	}
}
