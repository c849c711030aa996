/*
 * Runs the rank-change badge that sits on a ranking row. It shows a two-digit rank image and
 * drives a small phase machine. After the entry animation ends, the owner's badge also starts its
 * looping "lo_" animations. Subclasses only register their own layout and animation in Awake.
 */
using UnityEngine;
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor
{
	class clQGuiTournamentRankingObjectPartsRankBase : clQGuiBase
	{
		private bool		m_isOwner;

		public clQGuiTournamentRankingObjectPartsRankBase() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{
		}

		public void SetRank(int rank)
		{
			ImageView	pic0	=(ImageView)layout.Root.FindViewByExId("tour_sanka_rank_pic_pic");
			// Rank 3 maps to "tour_ranking_03". The pack name here is used without a region
			// suffix.
			pic0.SetTexture(uvMan.GetTexUVList("tournament_pack"), uvMan.GetUVData("tour_ranking_"+rank.ToString("D2")));
		}

		public void SetOwner(bool is_owner)
		{
			m_isOwner = is_owner;
		}

		override protected void DoUpdate()
		{
			// ANIM_IN polls until the entry animation has finished, then settles in ON_00, which
			// does nothing. ANIM_EN stops every animation and switches off, and OFF_00 disables
			// the layout root.
			switch(m_phase)
			{
			case emPhase.ANIM_IN:
				if (! layout.Root.CheckAnimation())
				{
					// Only the owner's badge starts the looping animations whose names begin with
					// "lo_".
					if(m_isOwner)
					{
						layout.Root.StartAllAnimLoop("lo_");
					}
					layout.Root.DoAnimeLayout(false);

					m_phase = emPhase.ON_00;
				}				
				break;
			case emPhase.ON_00:
				break;
			case emPhase.ANIM_EN:
				layout.Root.StopAllAnim();
				Off();
				break;
			case emPhase.OFF_00:
				layout.Root.enabled = false; 
				break;		
			}
		}
	}
}
