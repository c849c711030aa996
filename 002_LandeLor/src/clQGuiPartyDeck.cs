using UnityEngine;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	/// <summary>
	/// The party at the foot of the battle screen: one card a member (the character icon at
	/// "chara_0N" and its HP bar at "hp_0N"), a member's glow "cm_0N" while its charge magic
	/// is ready. Slots past the party's size stay hidden.
	/// </summary>
	public class clQGuiPartyDeck : clQGuiBase
	{
		/// <summary>Four members and the helper.</summary>
		public const int MAX_MEMBER = 5;

		clQGuiCharacter[] m_chara = new clQGuiCharacter[MAX_MEMBER];
		clQGuiBtlCardHpBar[] m_hpBar = new clQGuiBtlCardHpBar[MAX_MEMBER];
		int[] m_monsterId = new int[MAX_MEMBER];
		bool[] m_dead = new bool[MAX_MEMBER];
		bool[] m_chargeReady = new bool[MAX_MEMBER];
		int m_memberNum;
		int m_push = -1;
		bool m_bUpdate;

		public clQGuiPartyDeck() : base( PostRenderManager.emGuiLayer.DEFAULT ) { }

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_battle";
			info.layout = "battle_sw_party_deck_layout";
			info.anim_list.Add( "battle_sw_party_deck_anim" );
			info.pack_list.Add( TextReplace.Instance.AddRegionName("battle_pack") );
			AddBundleFileInfo( info );

			for( int i=0; i<MAX_MEMBER; i++ )
			{
				m_chara[i] = new clQGuiCharacter();
				m_hpBar[i] = new clQGuiBtlCardHpBar();
				AddChild( "chara_" + i.ToString( "D02" ), m_chara[i] );
				AddChild( "hp_" + i.ToString( "D02" ), m_hpBar[i] );
			}
		}

		protected override void Initialize()
		{
			m_bUpdate = true;
		}

		protected override void DoUpdate()
		{
			if( m_bUpdate )
			{
				m_bUpdate = false;
				ApplyDeck();
			}
			switch( m_phase )
			{
				case emPhase.ON_00:
					for( int i=0; i<m_memberNum; i++ )
					{
						if( m_chara[i].GetOffEdge() )
						{
							m_push = i;
							break;
						}
					}
					break;
				default:
					base.DoUpdate();
					break;
			}
		}

		/// <summary>
		/// The party's cards, in deck order (the helper last); every member starts alive and full.
		/// </summary>
		public void SetDeck( CardData[] deck )
		{
			m_memberNum = System.Math.Min( deck.Length, MAX_MEMBER );
			for( int i=0; i<MAX_MEMBER; i++ )
			{
				m_monsterId[i] = ( i < m_memberNum && deck[i] != null ) ? deck[i].ID : 0;
				m_dead[i] = false;
				m_chargeReady[i] = false;
				m_chara[i].nouse = ( i >= m_memberNum );
				m_hpBar[i].nouse = ( i >= m_memberNum );
				m_hpBar[i].SetPercent( 100f, 0 );
			}
			m_bUpdate = true;
		}

		/// <summary>
		/// Moves member no's HP bar to the percent, over the frames given (0: at once).
		/// </summary>
		public void SetHpPercent( int no, float percent, int frame )
		{
			m_hpBar[no].SetPercent( percent, frame );
		}

		public void SetDead( int no, bool isDead )
		{
			m_dead[no] = isDead;
			if( isDead )
			{
				m_chargeReady[no] = false;
			}
			if( IsReady() )
			{
				ApplyState( no );
			}
		}

		void ApplyDeck()
		{
			for( int i=0; i<MAX_MEMBER; i++ )
			{
				if( i < m_memberNum )
				{
					if( m_monsterId[i] > 0 )
					{
						m_chara[i].SetCharacter( m_monsterId[i] );
					}
					m_chara[i].HideStatus();
					m_chara[i].SetDispCheckbox( false );
					m_chara[i].SetDispFavorite( false );
				}
				else
				{
					m_chara[i].Off();
					m_hpBar[i].Off();
				}
				ApplyState( i );
			}
		}

		void ApplyState( int no )
		{
			bool use = ( no < m_memberNum );
			if( use )
			{
				m_chara[no].SetDead( m_dead[no] );
			}
			ViewBase glow = layout.Root.FindViewById( "cm_" + no.ToString( "D02" ) );
			if( glow != null )
			{
				glow.enabled = use && m_chargeReady[no];
			}
		}
	}
}
