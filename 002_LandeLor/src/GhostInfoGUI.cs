using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// The rivals of a ghost race (tournament, GWC): a row a rival at "ghost_0N" with its name,
	/// level and place, and the player's own place. UpdateRank shows the places the script has
	/// worked out (GhostData.Rank, and PrevRank for the arrow up, down or level).
	/// </summary>
	public class GhostInfoGUI : clQGuiBase
	{
		public const int MAX_GHOST = 3;

		const string ROW_PART = "sw_ghost_info_row_";

		QuestData.GhostData[] m_ghosts;
		clQGuiBase[] m_rows;
		int m_myRank;
		bool m_bUpdate;

		public GhostInfoGUI( QuestData.GhostData[] ghostData ) : base( PostRenderManager.emGuiLayer.DEFAULT )
		{
			int num = ( ghostData != null ) ? System.Math.Min( ghostData.Length, MAX_GHOST ) : 0;
			m_ghosts = new QuestData.GhostData[num];
			m_rows = new clQGuiBase[num];
			for( int i=0; i<num; i++ )
			{
				m_ghosts[i] = ghostData[i];
				m_rows[i] = new clQGuiBase( PostRenderManager.emGuiLayer.DEFAULT );
				AssetBundleFileInfo row = new AssetBundleFileInfo();
				row.bundle = "Layout_battle";
				row.layout = "battle_sw_ghost_info_row_layout";
				row.pack_list.Add( PackName );
				m_rows[i].AddBundleFileInfo( row );
				AddChild( "ghost_" + i.ToString( "D02" ), m_rows[i] );
			}
		}

		string PackName
		{
			get { return TextReplace.Instance.AddRegionName("battle_pack"); }
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_battle";
			info.layout = "battle_sw_ghost_info_layout";
			info.anim_list.Add( "battle_sw_ghost_info_anim" );
			info.pack_list.Add( TextReplace.Instance.AddRegionName("battle_pack") );
			AddBundleFileInfo( info );
		}

		protected override void Initialize()
		{
			for( int i=0; i<m_rows.Length; i++ )
			{
				m_rows[i].SetText( ROW_PART + "name", m_ghosts[i].Name ?? string.Empty );
				m_rows[i].SetText( ROW_PART + "lv", m_ghosts[i].LV.ToString() );
			}
			m_bUpdate = true;
		}

		protected override void DoUpdate()
		{
			if( m_bUpdate )
			{
				m_bUpdate = false;
				ApplyRank();
			}
			base.DoUpdate();
		}

		public int GetNumGhost()
		{
			return m_ghosts.Length;
		}

		public QuestData.GhostData GetGhost( int index )
		{
			return m_ghosts[index];
		}

		/// <summary>
		/// Shows the player's place and the rivals' places as they stand in their data.
		/// </summary>
		public void UpdateRank( int myRank )
		{
			m_myRank = myRank;
			m_bUpdate = true;
		}

		void ApplyRank()
		{
			if( m_myRank > 0 )
			{
				ChengeTexture( "my_rank", PackName, "battle_ghost_rank_" + m_myRank.ToString() );
			}
			for( int i=0; i<m_rows.Length; i++ )
			{
				QuestData.GhostData ghost = m_ghosts[i];
				if( ghost.Rank <= 0 )
				{
					continue;
				}
				m_rows[i].ChengeTexture( "rank", PackName, "battle_ghost_rank_" + ghost.Rank.ToString() );
				string arrow = "keep";
				if( ghost.PrevRank > 0 && ghost.Rank < ghost.PrevRank )
				{
					arrow = "up";
				}
				else if( ghost.PrevRank > 0 && ghost.Rank > ghost.PrevRank )
				{
					arrow = "down";
				}
				m_rows[i].ChengeTexture( "arrow", PackName, "battle_ghost_arrow_" + arrow );
			}
		}
	}
}
