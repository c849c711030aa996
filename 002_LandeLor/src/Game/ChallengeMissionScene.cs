using System.Collections;
using LanbeTix;
using LandeLor.Core;

namespace LandeLor.Game
{
	/// <summary>
	/// The challenge missions, opened from the map's mission button: mission/show gives three
	/// missions with their progress and rewards, the mission that follows each, and the reward
	/// exchanges left. A mission done (Clear 1) can be exchanged while exchanges remain:
	/// mission/exchange sends its reward to the gift box, the clear stamp plays and the next
	/// mission slides in (the reply names the one after it). A mission tapped tells what it asks
	/// for and leads to its screen (the map for a quest, a screen of
	/// a scene's list over the map). No missions: the screen says so.
	/// </summary>
	public class ChallengeMissionScene : LocalSceneBase
	{
		public const string BANK = "T_Mission";

		/// <summary>The mission can be exchanged for its reward / has been.</summary>
		public const long CLEAR_DONE = 1;
		public const long CLEAR_TAKEN = 2;

		/// <summary>Rows of the screen; GetPushingButtonNo gives a row for a tap, ROWS + row for its exchange button.</summary>
		private const int ROWS = 3;

		private clQGuiChallengeMission m_top;
		private Net.ChallengeMissionShow m_show;
		private readonly ChallengeMissionData m_data = new ChallengeMissionData();
		private long m_remain;
		private IEnumerator m_async_func;

		public ChallengeMissionScene(LocalSceneList parent) : base(parent)
		{
		}

		public override void DoAwake()
		{
			InitializeCommonGui();
			m_top = new clQGuiChallengeMission();
			m_top.Load();
			m_show = new Net.ChallengeMissionShow();
			m_show.Send();
			m_async_func = AsyncInit();
		}

		public override void DoUpdate()
		{
			if (UpdateAsync(ref m_async_func))
			{
				int push = m_top.GetPushingButtonNo();
				if (push < 0)
				{
					return;
				}
				m_top.ResetPushedButton();
				int row = push % ROWS;
				if (row < m_data.Missions.Count)
				{
					m_async_func = (push >= ROWS) ? Exchange(row) : GoTo(row);
				}
			}
		}

		public override void Release()
		{
			m_top.Out();
		}

		public override void DoFinalize()
		{
			m_top.Delete();
		}

		private IEnumerator AsyncInit()
		{
			SetPermitBtnTouch(false);
			while (m_show.IsRun() || !m_top.IsReady())
			{
				yield return null;
			}
			if (m_show.GetResponseCode() < 0)
			{
				// The session has shown the error; nothing to show.
				Leave();
				yield break;
			}
			m_data.Set(m_show.response_);
			m_remain = m_data.ExchangeRemain;
			m_top.SetMissionExchangeNum((int)m_remain);
			for (int row = 0; row < m_data.Missions.Count && row < ROWS; row++)
			{
				ChallengeMissionData.MissionInfo mission = m_data.Missions[row];
				int index = row + 1;
				m_top.SetMissionInfo(index, mission.ListText, (int)mission.NowParam, (int)mission.TargetParam, mission.Goto, (int)mission.Clear, false);
				m_top.AddRewardItemArray(index, mission.Reward, false);
				m_top.SetExchangeButtonEnable(index, mission.Clear == CLEAR_DONE && m_remain > 0, false);
				if (mission.NextMission != null)
				{
					ShowNext(index, mission.NextMission);
				}
			}
			if (m_data.Missions.Count == 0)
			{
				m_top.DisableExchangeButton();
			}
			m_top.SetText("root_challenge_empty", (m_data.Missions.Count == 0) ? MessageManager.Instance.GetMessage(BANK, "mission_empty") : string.Empty);
			m_top.In();
			SetPermitBtnTouch(true);
		}

		// The mission waiting to slide into the row.
		private void ShowNext(int index, ChallengeMissionData.MissionInfo next)
		{
			m_top.SetMissionInfo(index, next.ListText, 0, (int)next.TargetParam, next.Goto, 0, true);
			m_top.AddRewardItemArray(index, next.Reward, true);
		}

		// The exchange button of a row: a mission not done tells what it asks for; with no
		// exchange left a pop-up says so; else its reward is taken and the next mission comes.
		private IEnumerator Exchange(int row)
		{
			ChallengeMissionData.MissionInfo mission = m_data.Missions[row];
			if (mission.Clear != CLEAR_DONE)
			{
				return Tell(mission.PopText);
			}
			if (m_remain <= 0)
			{
				return Tell(MessageManager.Instance.GetMessage(BANK, "mission_no_exchange"));
			}
			return Exchanged(row, mission);
		}

		private IEnumerator Exchanged(int row, ChallengeMissionData.MissionInfo mission)
		{
			SetPermitBtnTouch(false);
			Net.ChallengeMissionExchange req = new Net.ChallengeMissionExchange();
			req.request_.MissionIndex = mission.Index;
			req.Send();
			while (req.IsRun())
			{
				yield return null;
			}
			if (req.GetResponseCode() < 0)
			{
				SetPermitBtnTouch(true);
				yield break;
			}
			int index = row + 1;
			mission.Clear = CLEAR_TAKEN;
			m_remain--;
			m_top.SetMissionExchangeNum((int)m_remain);
			m_top.PlayClear(index);
			IEnumerator tell = Tell(MessageManager.Instance.GetMessage(BANK, "mission_exchanged"));
			while (tell.MoveNext())
			{
				yield return null;
			}
			ChallengeMissionData.MissionInfo next = mission.NextMission;
			if (next != null)
			{
				// The next mission slides in; the one after it is the reply's.
				m_top.ChangeNextMission(index);
				m_data.Missions[row] = next;
				Net.ChallengeMissionExchange.Response.MissionInfo after = req.response_.MissionInfoData;
				if (after != null && after.Name != null)
				{
					next.NextMission = new ChallengeMissionData.MissionInfo();
					next.NextMission.Index = next.Index;
					next.NextMission.Name = after.Name;
					next.NextMission.ListText = after.ListText;
					next.NextMission.TargetParam = after.TargetParam;
					next.NextMission.Goto = after.Goto;
					next.NextMission.PopText = after.PopText;
					next.NextMission.Reward = after.RewardList.ConvertAll(r => new ChallengeMissionData.RewardInfo { Type = r.Type, Id = r.Id, Num = r.Num }).ToArray();
				}
			}
			if (m_remain <= 0)
			{
				m_top.DisableExchangeButton();
			}
			SetPermitBtnTouch(true);
		}

		// A row tapped: what the mission asks for, then its screen; a quest is chosen on the map.
		private IEnumerator GoTo(int row)
		{
			ChallengeMissionData.MissionInfo mission = m_data.Missions[row];
			IEnumerator tell = Tell(mission.PopText);
			while (tell.MoveNext())
			{
				yield return null;
			}
			if (string.IsNullOrEmpty(mission.Goto) || mission.Clear == CLEAR_TAKEN)
			{
				yield break;
			}
			System.Type type = typeof(ChallengeMissionScene).Assembly.GetType("LandeLor.Game." + mission.Goto);
			if (mission.Goto == "QuestScene" || type == null || type == Parent.Owner.GetType())
			{
				Leave();
			}
			else if (typeof(LocalSceneBase).IsAssignableFrom(type))
			{
				// A screen of another scene's list (the book...) opens over the map in place of this one.
				Leave();
				CreateLocalScene(mission.Goto);
			}
			else
			{
				Parent.Owner.NextScene(mission.Goto);
			}
		}
	}
}
