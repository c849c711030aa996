using System;
using System.Collections;
using LanbeTix;
using LandeLor.Core;

namespace LandeLor.Game
{
	/// <summary>
	/// The arena, opened from the map's arena button: the season's time left, the player's class
	/// and points, and the magic power a battle costs (arena/show). Rules opens the rules pop-up,
	/// Rewards the class rewards (arena/reward), Battle starts an arena battle (quest 0 outside the
	/// GWC) when the player has the magic power for it. A tap, or the back key, closes a pop-up;
	/// the back key leaves the arena.
	/// </summary>
	public class ArenaScene : LocalSceneBase
	{
		private const string BANK = "T_Help";

		/// <summary>The rules: heading and body keys of the T_Help bank, in the order shown.</summary>
		private const int RULE_COUNT = 3;

		private clQGuiArenaTopRoot m_top;
		private clQGuiArenaRuleRoot m_rule;
		private clQGuiArenaRewardRoot m_reward;
		private Net.ArenaShow m_show;
		private IEnumerator m_async_func;

		public ArenaScene(LocalSceneList parent) : base(parent)
		{
		}

		/// <summary>The arena's state as the server gave it; null until it has come.</summary>
		public Net.ArenaShow.Response Show
		{
			get { return (m_show == null || m_show.IsRun()) ? null : m_show.response_; }
		}

		public override void DoAwake()
		{
			InitializeCommonGui();
			m_top = new clQGuiArenaTopRoot();
			m_top.Load();
			m_show = new Net.ArenaShow();
			m_show.Send();
			m_async_func = AsyncInit();
		}

		public override void DoUpdate()
		{
			if (UpdateAsync(ref m_async_func))
			{
				if (m_top.IsPushRule())
				{
					m_async_func = OpenRules();
				}
				else if (m_top.IsPushReward())
				{
					m_async_func = OpenRewards();
				}
				else if (m_top.IsPushBtl())
				{
					m_async_func = StartBattle();
				}
			}
		}

		/// <summary>Closes the open pop-up first; with none, leaves.</summary>
		public override void PushBackKey()
		{
			if (m_rule != null || m_reward != null)
			{
				ClosePopUp();
			}
			else if (m_async_func == null)
			{
				base.PushBackKey();
			}
		}

		public override void Release()
		{
			m_top.Out();
		}

		public override void DoFinalize()
		{
			m_top.Delete();
			ClosePopUp();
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
				// The session has shown the error; nothing of the arena to show.
				Leave();
				yield break;
			}
			Net.ArenaShow.Response res = m_show.response_;
			m_top.SetClass((int)res.CurrentClass);
			m_top.SetPointText(res.WizardPoint.ToString());
			m_top.SetTimeText(TimeLeftText(res.TimeLeft));
			m_top.SetMagicPowerNum((int)res.NeedMP);
			m_top.In();
			SetPermitBtnTouch(true);
		}

		/// <summary>The season's time left: days while a day or more is left, else hours, else minutes.</summary>
		public static string TimeLeftText(long seconds)
		{
			if (seconds >= 86400)
			{
				return string.Format(MessageManager.Instance.GetMessage(BANK, "arena_time_day"), seconds / 86400);
			}
			if (seconds >= 3600)
			{
				return string.Format(MessageManager.Instance.GetMessage(BANK, "arena_time_hour"), seconds / 3600);
			}
			return string.Format(MessageManager.Instance.GetMessage(BANK, "arena_time_min"), Math.Max(0, seconds) / 60);
		}

		private IEnumerator OpenRules()
		{
			m_rule = new clQGuiArenaRuleRoot();
			m_rule.Load();
			while (!m_rule.IsReady())
			{
				yield return null;
			}
			for (int i = 1; i <= RULE_COUNT; i++)
			{
				clQGuiArenaRuleHead head = new clQGuiArenaRuleHead();
				clQGuiArenaRuleText body = new clQGuiArenaRuleText();
				head.Load();
				body.Load();
				m_rule.AddRule(head, body);
				while (!head.IsReady() || !body.IsReady())
				{
					yield return null;
				}
				head.SetHeading(MessageManager.Instance.GetMessage(BANK, "arena_rule_head_" + i.ToString("D02")));
				body.SetBody(MessageManager.Instance.GetMessage(BANK, "arena_rule_body_" + i.ToString("D02")));
			}
			IEnumerator tap = InUntilTap(m_rule);
			while (tap.MoveNext())
			{
				yield return null;
			}
			ClosePopUp();
		}

		private IEnumerator OpenRewards()
		{
			Net.ArenaReward req = new Net.ArenaReward();
			req.Send();
			m_reward = new clQGuiArenaRewardRoot();
			m_reward.Load();
			while (req.IsRun() || !m_reward.IsReady())
			{
				yield return null;
			}
			if (req.GetResponseCode() < 0)
			{
				ClosePopUp();
				yield break;
			}
			// A row a class band, its first reward with its name and rate, the others added to it.
			for (int row = 0; row < req.response_.ClassRewardList.Count; row++)
			{
				Net.ArenaReward.Response.ClassInfo band = req.response_.ClassRewardList[row];
				foreach (Net.ArenaReward.Response.RewardInfo item in band.RewardInfoList)
				{
					m_reward.AddClassReward(row, (int)item.ItemKind, (int)item.ItemID, (int)item.ItemNum, band.ClassName, band.Distribution + "%", null);
				}
			}
			while (!m_reward.IsClassRewardReady())
			{
				yield return null;
			}
			IEnumerator tap = InUntilTap(m_reward);
			while (tap.MoveNext())
			{
				yield return null;
			}
			ClosePopUp();
		}

		private void ClosePopUp()
		{
			if (m_rule != null)
			{
				m_rule.Delete();
				m_rule = null;
			}
			if (m_reward != null)
			{
				m_reward.Delete();
				m_reward = null;
			}
			m_async_func = null;
		}

		/// <summary>
		/// An arena battle is quest 0 outside the GWC: its request sends arena/start with the current
		/// party, and the quest scene takes the battle the server set up. Without the magic power
		/// for it, a pop-up says so.
		/// </summary>
		private IEnumerator StartBattle()
		{
			BelratorGlobal global = Singleton<BelratorGlobal>.Instance;
			if (global.PlayerInfo != null && global.PlayerInfo.MpNow < Show.NeedMP)
			{
				IEnumerator tell = Tell(MessageManager.Instance.GetMessage(BANK, "arena_mp_short"));
				while (tell.MoveNext())
				{
					yield return null;
				}
				yield break;
			}
			global.GWC = 0;
			BattleClass = Show.CurrentClass;
			// A tournament battle (type 3): its questions and the player's ghost go as the arena's.
			QuestData quest = new QuestData();
			quest.Request(0, 3, 0, Singleton<clSaveData>.Instance.CurrentPartyNo, -1, -1, -1);
			while (quest.Wait() == 0)
			{
				yield return null;
			}
			if (quest.Wait() == 1)
			{
				global.QuestData = quest;
				Parent.Owner.NextScene("QuestScene");
			}
		}

		/// <summary>
		/// The class the player held when the last arena battle began; the battle's result shows
		/// a class-up when the class has risen above it.
		/// </summary>
		public static long BattleClass { get; private set; }
	}
}
