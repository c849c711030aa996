using System.Collections;
using LanbeTix;
using LandeLor.Core;

namespace LandeLor.Game
{
	/// <summary>
	/// The current event's top, opened from the map's event button: a subjugation event
	/// (subjugation_show: time left, clear count, total rank, enemy level) or the endless dungeon
	/// (inf_dngn_show: time left, best wave, total rank, level from the quest id), both on the
	/// same top panel with the event's banner. A player with no rank yet sees a dash for it.
	/// Rules opens the rules pop-up, Ranking the current ranking, Past ranking the past results
	/// (the endless dungeon's past rankings top, a subjugation event's own past results) and
	/// Challenge starts the event quest. An event whose time is up shows its result pop-up (the
	/// final rank) over the top. The back key closes a pop-up, then leaves.
	/// </summary>
	public class EventTopScene : LocalSceneBase
	{
		private const string BANK = "T_Help";

		/// <summary>The kinds of event the top shows (QuestMap's Event).</summary>
		public const long KIND_SUBJUGATION = 1;
		public const long KIND_ENDLESS_DUNGEON = 2;

		/// <summary>The running event's kind and quest; the map sets them before it opens the top.</summary>
		public static long Kind = KIND_ENDLESS_DUNGEON;
		public static long QuestId;

		/// <summary>The quest type an event quest starts with.</summary>
		public const long QUEST_TYPE_EVENT = 2;

		private clQGuiInfiniteTop m_top;
		private clQGuiEventRule m_rule;
		private clQGuiEventResult m_result;
		private Net.EventEndlessDungeonShow m_dungeon;
		private Net.EventSubjugationShow m_subjugation;
		private EventInfo m_info;
		private IEnumerator m_async_func;

		public EventTopScene(LocalSceneList parent) : base(parent)
		{
		}

		public override void DoAwake()
		{
			InitializeCommonGui();
			m_top = new clQGuiInfiniteTop();
			m_top.Load();
			if (Kind == KIND_SUBJUGATION)
			{
				m_subjugation = new Net.EventSubjugationShow();
				m_subjugation.request_.QuestId = QuestId;
				m_subjugation.Send();
			}
			else
			{
				m_dungeon = new Net.EventEndlessDungeonShow();
				m_dungeon.request_.QuestId = QuestId;
				m_dungeon.Send();
			}
			m_async_func = AsyncInit();
		}

		public override void DoUpdate()
		{
			STATE state = SceneState;
			if (UpdateAsync(ref m_async_func))
			{
				if (m_top.IsPushRule())
				{
					m_async_func = OpenRules();
				}
				else if (m_top.IsPushRankBtn())
				{
					Parent.PushScene(new EventRankScene(Parent, m_info));
				}
				else if (m_top.IsPushPastRankBtn())
				{
					Parent.PushScene(Kind == KIND_SUBJUGATION
						? (LocalSceneBase)new EventPastRankScene(Parent, EventPastRankScene.SOURCE_SUBJUGATION)
						: new PastRankingScene(Parent));
				}
				else if (m_top.IsPushChallengeBtn())
				{
					m_async_func = StartQuest();
				}
			}
			else if (state == STATE.eState_Awake && SceneState == STATE.eState_Update)
			{
				// An event whose time is up shows its result over the top; back from a
				// subjugation battle, its rank result comes over the top first.
				m_async_func = (m_info != null && m_info.RemainTime <= 0) ? OpenResult() : null;
				QuestData quest = Singleton<BelratorGlobal>.Instance.QuestData;
				if (m_info != null && quest != null && quest.SubjugationInfo != null && quest.SubjugationInfo.Result != null)
				{
					Parent.PushScene(new EventRankResultScene(Parent));
				}
			}
		}

		/// <summary>Closes the open pop-up first; with none, leaves.</summary>
		public override void PushBackKey()
		{
			if (m_rule != null || m_result != null)
			{
				ClosePopUp();
			}
			else if (m_async_func == null)
			{
				base.PushBackKey();
			}
		}

		/// <summary>A scene over it takes the touches; back on top, it takes them again.</summary>
		public override void Sleep()
		{
			m_top.EnableTouchCheck(false);
		}

		public override void Resume()
		{
			m_top.EnableTouchCheck(true);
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
			while ((m_dungeon != null && m_dungeon.IsRun()) || (m_subjugation != null && m_subjugation.IsRun()) || !m_top.IsReady())
			{
				yield return null;
			}
			if ((m_dungeon != null ? m_dungeon.GetResponseCode() : m_subjugation.GetResponseCode()) < 0)
			{
				// The session has shown the error; the event is not open.
				Leave();
				yield break;
			}
			m_info = (m_dungeon != null) ? new EventInfo(m_dungeon.response_) : new EventInfo(m_subjugation.response_);
			m_top.SetTitle(MessageManager.Instance.GetMessage(BANK, (Kind == KIND_SUBJUGATION) ? "sub_title" : "inf_title"));
			m_top.SetTimeLimit(ArenaScene.TimeLeftText(m_info.RemainTime));
			m_top.SetWaveCnt(m_info.Count.ToString());
			m_top.SetRanking(RankText(m_info.AllOrder));
			if (Kind == KIND_SUBJUGATION)
			{
				m_top.SetLevel((int)m_info.Level);
			}
			else
			{
				m_top.SetLevelFromQuestID((int)QuestId);
			}
			m_top.SetBanner((int)m_info.TextureId);
			while (!m_top.IsLoadedAssetBundle())
			{
				yield return null;
			}
			m_top.TrySetBannerTexture();
			m_top.In();
			SetPermitBtnTouch(true);
		}

		/// <summary>
		/// The event quest, asked for with the current party (quest type QUEST_TYPE_EVENT, the
		/// event's kind as its event); once the server has set it up it goes to
		/// BelratorGlobal.QuestData, a subjugation quest with the ranks it starts from (its
		/// result's rank is told against them), an endless dungeon quest with the best run (its
		/// rating is judged against it), and the scene holding the list leaves for the quest scene. A refused start leaves the top as it is.
		/// </summary>
		private IEnumerator StartQuest()
		{
			BelratorGlobal global = Singleton<BelratorGlobal>.Instance;
			global.GWC = 0;
			QuestData quest = new QuestData();
			quest.Request(QuestId, QUEST_TYPE_EVENT, Kind, Singleton<clSaveData>.Instance.CurrentPartyNo, 0, 0, 0);
			SetPermitBtnTouch(false);
			int status;
			while ((status = quest.Wait()) == 0)
			{
				yield return null;
			}
			SetPermitBtnTouch(true);
			if (status < 0)
			{
				yield break;
			}
			if (Kind == KIND_SUBJUGATION)
			{
				quest.SubjugationInfo = quest.NewSubjugationInfoData();
				quest.SubjugationInfo.DailyRank = m_info.DailyOrder;
				quest.SubjugationInfo.TotalRank = m_info.AllOrder;
			}
			else
			{
				// The dungeon's best run, which the battle's rating compares against; its name heads
				// the rating and the rewards.
				quest.QuestName = quest.AreaName = MessageManager.Instance.GetMessage(BANK, "inf_title");
				quest.EndlessDungeonInfo = quest.NewEndlessDungeonInfoData();
				quest.EndlessDungeonInfo.ClearWave = m_info.Count;
				quest.EndlessDungeonInfo.ClearTurn = m_info.ClearTurn;
				quest.EndlessDungeonInfo.ClearTime = m_info.ClearTime;
				quest.EndlessDungeonInfo.DailyRank = m_info.DailyOrder;
				quest.EndlessDungeonInfo.TotalRank = m_info.AllOrder;
			}
			global.QuestData = quest;
			Parent.Owner.NextScene("QuestScene");
		}

		/// <summary>A rank as shown: a dash when the player has none.</summary>
		public static string RankText(long order)
		{
			return (order > 0) ? order.ToString() : "-";
		}

		/// <summary>The rules pop-up: the event's rule texts, then its clear and ranking rewards.</summary>
		private IEnumerator OpenRules()
		{
			m_rule = new clQGuiEventRule();
			m_rule.Load();
			while (!m_rule.IsReady())
			{
				yield return null;
			}
			System.Action texts = FillRules(m_rule.Panel, m_info, (Kind == KIND_SUBJUGATION) ? "sub" : "inf");
			while (!m_rule.Panel.IsPartsReady())
			{
				yield return null;
			}
			texts();
			IEnumerator tap = InUntilTap(m_rule);
			while (tap.MoveNext())
			{
				yield return null;
			}
			ClosePopUp();
		}

		/// <summary>
		/// The rules page: the rules title and the event's rule texts (UI_event &lt;prefix&gt;_rule_NN
		/// while there are more), a border, then the rewards title and a row of icons for each count
		/// reached, each total rank and each daily rank band (at most five icons a row). The texts
		/// go in once the parts have loaded: the action returned sets them.
		/// </summary>
		public static System.Action FillRules(clQGuiEventRulePanel panel, EventInfo info, string prefix)
		{
			System.Action texts = null;
			clQGuiEventRulePartsTitle rules = new clQGuiEventRulePartsTitle();
			panel.AddParts(rules);
			texts += () => rules.SetText(0);
			string body;
			for (int i = 1; (body = MessageManager.Instance.GetMessage("UI_event", prefix + "_rule_" + i.ToString("D2"))) != null; i++)
			{
				clQGuiEventRulePartsLongText text = new clQGuiEventRulePartsLongText();
				panel.AddParts(text);
				string line = body;
				texts += () => text.SetText(line);
			}
			panel.AddParts(new clQGuiEventRulePartsBorder());
			clQGuiEventRulePartsTitle rewards = new clQGuiEventRulePartsTitle();
			panel.AddParts(rewards);
			texts += () => rewards.SetText(1);
			texts += AddRewards(panel, info.ClearRewards, prefix + "_rule_clear");
			texts += AddRewards(panel, info.AllRewards, "evrule_all");
			texts += AddRewards(panel, info.DailyRewards, "evrule_daily");
			return texts;
		}

		private static System.Action AddRewards(clQGuiEventRulePanel panel, System.Collections.Generic.List<EventInfo.Reward> list, string key)
		{
			System.Action texts = () => { };
			foreach (EventInfo.Reward reward in list)
			{
				texts += AddRewardRow(panel, string.Format(MessageManager.Instance.GetMessage("UI_event", key), reward.Start, reward.End), reward.Items);
			}
			return texts;
		}

		/// <summary>The event is over: its result, the player's final rank with its comment.</summary>
		private IEnumerator OpenResult()
		{
			m_result = new clQGuiEventResult();
			m_result.Load();
			// The banner waits for the UV list the pop-up asks for as it loads.
			while (!m_result.IsReady() || !m_result.IsLoadedAssetBundle())
			{
				yield return null;
			}
			m_result.SetBanner((int)m_info.TextureId);
			while (!m_result.IsLoadedAssetBundle())
			{
				yield return null;
			}
			m_result.SetTitle(MessageManager.Instance.GetMessage(BANK, (Kind == KIND_SUBJUGATION) ? "sub_title" : "inf_title"));
			m_result.SetRankText(RankText(m_info.AllOrder));
			m_result.SetAnnounceText(MessageManager.Instance.GetMessage("UI_event", (m_info.AllOrder > 0) ? "evres_ranked" : "evres_out"));
			m_result.In();
			while (m_result != null && !m_result.IsPushButton())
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
			if (m_result != null)
			{
				m_result.Delete();
				m_result = null;
			}
			m_async_func = null;
		}
	}
}
