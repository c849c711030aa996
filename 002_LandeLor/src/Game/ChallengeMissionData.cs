using System.Collections.Generic;

namespace LandeLor.Game
{
	/// <summary>
	/// The challenge missions as the mission screen shows them, taken from the
	/// /quiz/mission/show reply.
	/// </summary>
	public class ChallengeMissionData
	{
		public class RewardInfo
		{
			public long Type;		// ItemType
			public long Id;
			public long Num;
		}

		public class MissionInfo
		{
			public long Index;
			public string Name;
			public string ListText;
			public long NowParam;
			public long TargetParam;
			public string Goto;			// screen the mission's button leads to
			public string PopText;		// shown while the mission is not yet done
			public long Clear;			// 1 when its reward can be taken
			public RewardInfo[] Reward = new RewardInfo[0];
			/// <summary>The mission that takes this one's place once it is cleared; null for none.</summary>
			public MissionInfo NextMission;
		}

		private long m_exchange_remain;
		private List<MissionInfo> m_missions = new List<MissionInfo>();

		/// <summary>Reward exchanges left.</summary>
		public long ExchangeRemain
		{
			get { return m_exchange_remain; }
		}

		public List<MissionInfo> Missions
		{
			get { return m_missions; }
		}

		/// <summary>
		/// Replaces the missions with those of a reply, in the server's order.
		/// </summary>
		public void Set(LandeLor.Net.ChallengeMissionShow.Response res)
		{
			m_exchange_remain = res.ExchangeRemain;
			m_missions.Clear();
			foreach (LandeLor.Net.ChallengeMissionShow.Response.MissionInfo src in res.MissionList)
			{
				MissionInfo mission = new MissionInfo();
				mission.Index = src.Index;
				mission.Name = src.Name;
				mission.ListText = src.ListText;
				mission.NowParam = src.NowParam;
				mission.TargetParam = src.TargetParam;
				mission.Goto = src.Goto;
				mission.PopText = src.PopText;
				mission.Clear = src.Clear;
				mission.Reward = ToRewards(src.RewardList);
				// A next mission with no text and no rewards is how the reply says there is none.
				if (src.NextMission != null && (src.NextMission.Name != null || src.NextMission.RewardList.Count > 0))
				{
					MissionInfo next = new MissionInfo();
					next.Index = src.Index;
					next.Name = src.NextMission.Name;
					next.ListText = src.NextMission.ListText;
					next.TargetParam = src.NextMission.TargetParam;
					next.Goto = src.NextMission.Goto;
					next.PopText = src.NextMission.PopText;
					next.Reward = ToRewards(src.NextMission.RewardList);
					mission.NextMission = next;
				}
				m_missions.Add(mission);
			}
		}

		private static RewardInfo[] ToRewards(List<LandeLor.Net.ChallengeMissionShow.Response.RewardInfo> list)
		{
			RewardInfo[] rewards = new RewardInfo[list.Count];
			for (int i = 0; i < list.Count; i++)
			{
				rewards[i] = new RewardInfo();
				rewards[i].Type = list[i].Type;
				rewards[i].Id = list[i].Id;
				rewards[i].Num = list[i].Num;
			}
			return rewards;
		}
	}
}
