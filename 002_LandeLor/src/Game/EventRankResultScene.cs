using System.Collections;
using LanbeTix;
using LandeLor.Core;

namespace LandeLor.Game
{
	/// <summary>
	/// A subjugation battle's rank result, over the scene that opens it by name once the quest
	/// result has come (QuestResult puts it in the quest's SubjugationInfo): the total rank
	/// reached, the clear count and whether the rank rose, fell (by how many places) or stayed,
	/// against the rank the quest started with. The button, or the back key, closes it; a quest
	/// with no subjugation result shows nothing.
	/// </summary>
	public class EventRankResultScene : LocalSceneBase
	{
		public const int RANK_UP = 0;
		public const int RANK_DOWN = 1;
		public const int RANK_KEEP = 2;

		private clQGuiEventRankResult m_pop;
		private QuestData.SubjugationInfoData m_info;
		private IEnumerator m_async_func;

		public EventRankResultScene(LocalSceneList parent) : base(parent)
		{
		}

		/// <summary>How the rank moved: an unranked player who is now ranked rose.</summary>
		public static int RankChange(long before, long after)
		{
			if (after == before)
			{
				return RANK_KEEP;
			}
			return (after > 0 && (before <= 0 || after < before)) ? RANK_UP : RANK_DOWN;
		}

		public override void DoAwake()
		{
			QuestData quest = Singleton<BelratorGlobal>.Instance.QuestData;
			m_info = (quest == null) ? null : quest.SubjugationInfo;
			if (m_info == null || m_info.Result == null)
			{
				Leave();
				return;
			}
			m_pop = new clQGuiEventRankResult();
			m_pop.Load();
			m_async_func = Open();
		}

		public override void DoUpdate()
		{
			if (UpdateAsync(ref m_async_func) && m_pop.IsPushButton())
			{
				Leave();
			}
		}

		public override void Release()
		{
			if (m_info != null)
			{
				// Shown once.
				m_info.Result = null;
			}
			if (m_pop != null)
			{
				m_pop.Out();
			}
		}

		public override void DoFinalize()
		{
			if (m_pop != null)
			{
				m_pop.Delete();
			}
		}

		private IEnumerator Open()
		{
			SetPermitBtnTouch(false);
			while (!m_pop.IsReady())
			{
				yield return null;
			}
			QuestData.SubjugationInfoData.SubjugationResult result = m_info.Result;
			m_pop.SetTitle(MessageManager.Instance.GetMessage("T_Help", "sub_title"));
			m_pop.SetRankNum((int)result.TotalRank);
			m_pop.SetClearNum(result.ClearNum.ToString());
			int change = RankChange(m_info.TotalRank, result.TotalRank);
			m_pop.SetAnnounceText(MessageManager.Instance.GetMessage("UI_event", "evrank_res_" + change));
			m_pop.In();
			while (!m_pop.IsOn())
			{
				yield return null;
			}
			m_pop.PlayRankInfo(change);
			if (change == RANK_DOWN && m_info.TotalRank > 0)
			{
				m_pop.SetMovedRankNum((int)(result.TotalRank - m_info.TotalRank));
			}
			SetPermitBtnTouch(true);
		}
	}
}
