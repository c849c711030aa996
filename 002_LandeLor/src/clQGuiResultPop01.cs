using System.Collections.Generic;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// The second result pop-up: what the quest brought in, a reward icon with its count a row
	/// in the list "listspace" (treasures, clear rewards, then rank-up rewards), or "noreward"
	/// when nothing came; an OK button. In waits until every icon is loaded.
	/// </summary>
	public class clQGuiResultPop01 : clQGuiBase
	{
		const string LIST_ID = "listspace";

		clQGuiButton m_ok;
		List<clQGuiInfiniteRewardIcon> m_rewards = new List<clQGuiInfiniteRewardIcon>();
		// Counts waiting for their icon to load.
		Dictionary<clQGuiInfiniteRewardIcon, string> m_numWait = new Dictionary<clQGuiInfiniteRewardIcon, string>();
		bool m_waitIn;

		public clQGuiResultPop01( PostRenderManager.emGuiLayer layer ) : base( layer ) { }

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_result";
			info.layout = "result_root_res_01_layout";
			info.anim_list.Add( "result_root_res_01_anim" );
			info.pack_list.Add( "result_pack" );
			AddBundleFileInfo( info );

			m_ok = new clQGuiButton( PostRenderManager.emGuiLayer.DEFAULT );
			AssetBundleFileInfo btn = new AssetBundleFileInfo();
			btn.bundle = "Layout_result";
			btn.layout = "result_sw_btn_anim_layout";
			btn.anim_list.Add( "result_sw_btn_anim_anim" );
			btn.pack_list.Add( "result_pack" );
			m_ok.AddBundleFileInfo( btn );
			m_ok.ButtonSE = clQGuiButton.BUTTON_SE.eEnter;
			AddChild( "btn", m_ok );
		}

		protected override void Initialize()
		{
			ShowNoReward();
		}

		/// <summary>
		/// Lists what the quest's result holds, in place of anything listed before.
		/// </summary>
		public void SetResult( QuestData.QuestResult result )
		{
			ClearReward();
			for( int i=0; i<result.NumTreasure; i++ )
			{
				AddReward( result.GetTreasure( i ) );
			}
			for( int i=0; i<result.NumReward; i++ )
			{
				AddReward( result.GetReward( i ) );
			}
			for( int i=0; i<result.NumRankupReward; i++ )
			{
				AddReward( result.GetRankupReward( i ) );
			}
		}

		void AddReward( QuestData.TreasureInfo info )
		{
			if( info != null )
			{
				AddReward( info.Treasure, info.TreasureType, info.TreasureNum );
			}
		}

		/// <summary>
		/// Adds a row: a monster (item type Monster) shows as its character icon, anything else
		/// as its item icon.
		/// </summary>
		public void AddReward( int id, int type, int num )
		{
			int iconType = ( type == (int)ItemType.Monster ) ? 0 : type;
			clQGuiInfiniteRewardIcon icon = new clQGuiInfiniteRewardIcon( id, iconType );
			m_rewards.Add( icon );
			AddInScrollViewY( LIST_ID, icon );
			m_numWait[icon] = "x" + num.ToString();
			if( IsReady() )
			{
				ShowNoReward();
			}
		}

		public void ClearReward()
		{
			foreach( clQGuiInfiniteRewardIcon icon in m_rewards )
			{
				RemoveFromScrollView( LIST_ID, icon, true );
			}
			m_rewards.Clear();
			m_numWait.Clear();
			if( IsReady() )
			{
				ShowNoReward();
			}
		}

		/// <summary>
		/// Comes in once every icon has loaded (at once when they have).
		/// </summary>
		public override void In()
		{
			if( m_phase != emPhase.OFF_00 )
			{
				return;
			}
			if( !IsRewardReady() )
			{
				m_waitIn = true;
				return;
			}
			m_waitIn = false;
			SetRewardNums();
			base.In();
		}

		protected override void DoUpdate()
		{
			SetRewardNums();
			if( m_waitIn && IsRewardReady() )
			{
				In();
			}
			base.DoUpdate();
		}

		public bool IsRewardReady()
		{
			foreach( clQGuiInfiniteRewardIcon icon in m_rewards )
			{
				if( !icon.IsReady() )
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// True on the frame the OK button is released.
		/// </summary>
		public bool IsPushOK()
		{
			return m_ok.GetOffEdge();
		}

		void SetRewardNums()
		{
			foreach( clQGuiInfiniteRewardIcon icon in new List<clQGuiInfiniteRewardIcon>( m_numWait.Keys ) )
			{
				if( icon.IsReady() )
				{
					icon.SetRewardNum( m_numWait[icon] );
					m_numWait.Remove( icon );
				}
			}
		}

		void ShowNoReward()
		{
			ViewBase view = layout.Root.FindViewById( "noreward" );
			if( view != null )
			{
				view.enabled = ( m_rewards.Count == 0 );
			}
		}
	}
}
