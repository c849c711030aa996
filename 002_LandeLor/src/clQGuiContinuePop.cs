using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// The "continue?" panel after the party is wiped, under the yes/no pop-up
	/// (clQGuiPopWinContinue): the gems a continue costs, the gems the player holds, and how
	/// many continues were used.
	/// </summary>
	public class clQGuiContinuePop : clQGuiBase
	{
		const string PART = "sw_continue_pop_";

		int m_cost;
		int m_have;
		int m_count;

		public clQGuiContinuePop() : base( PostRenderManager.emGuiLayer.POPUP1 ) { }

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_battle";
			info.layout = "battle_sw_continue_pop_layout";
			info.anim_list.Add( "battle_sw_continue_pop_anim" );
			info.pack_list.Add( TextReplace.Instance.AddRegionName("battle_pack") );
			AddBundleFileInfo( info );
		}

		protected override void Initialize()
		{
			Apply();
		}

		/// <summary>
		/// The cost of a continue and the gems held; set before ready, they show once ready.
		/// </summary>
		public void SetJems( int cost, int have )
		{
			m_cost = cost;
			m_have = have;
			if( IsReady() )
			{
				Apply();
			}
		}

		/// <summary>The continues used so far in the quest.</summary>
		public void SetContinueCount( int count )
		{
			m_count = count;
			if( IsReady() )
			{
				Apply();
			}
		}

		/// <summary>True when the gems held pay for a continue.</summary>
		public bool CanContinue()
		{
			return m_have >= m_cost;
		}

		void Apply()
		{
			SetText( PART + "cost", m_cost.ToString() );
			SetText( PART + "have", m_have.ToString() );
			SetText( PART + "count", m_count.ToString() );
			ViewBase shortage = layout.Root.FindViewById( "shortage" );
			if( shortage != null )
			{
				shortage.enabled = !CanContinue();
			}
		}
	}
}
