using System.Collections;
using LanbeTix;
using LandeLor.Core;

namespace LandeLor.Game
{
	/// <summary>
	/// The endless dungeon event's top, opened from the map's event button for the event quest the
	/// map names (QuestMap's Event): inf_dngn_show gives the time left, the best wave, the total
	/// rank and the banner; the level comes from the quest id. Challenge starts the event quest.
	/// A player with no rank yet sees a dash for it; the back key leaves.
	/// </summary>
	public class EndlessDungeonScene : LocalSceneBase
	{
		private const string BANK = "T_Help";

		/// <summary>The event quest that the map's event button opens; the map sets it.</summary>
		public static long QuestId;

		private clQGuiInfiniteTop m_top;
		private Net.EventEndlessDungeonShow m_show;
		private IEnumerator m_async_func;

		public EndlessDungeonScene(LocalSceneList parent) : base(parent)
		{
		}

		public override void DoAwake()
		{
			InitializeCommonGui();
			m_top = new clQGuiInfiniteTop();
			m_top.Load();
			m_show = new Net.EventEndlessDungeonShow();
			m_show.request_.QuestId = QuestId;
			m_show.Send();
			m_async_func = AsyncInit();
		}

		public override void DoUpdate()
		{
			switch (SceneState)
			{
			case STATE.eState_Awake:
				if (m_async_func == null)
				{
					DoAwake();
				}
				else if (!m_async_func.MoveNext())
				{
					m_async_func = null;
					SceneState = STATE.eState_Update;
				}
				break;

			case STATE.eState_Update:
				if (m_top.IsPushChallengeBtn())
				{
					// The quest scene's request for the event quest starts the battle.
					Singleton<BelratorGlobal>.Instance.GWC = 0;
					Parent.Owner.NextScene("QuestScene");
				}
				break;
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
				// The session has shown the error; the event is not open.
				Leave();
				yield break;
			}
			Net.EventEndlessDungeonShow.Response res = m_show.response_;
			m_top.SetTitle(MessageManager.Instance.GetMessage(BANK, "inf_title"));
			m_top.SetTimeLimit(ArenaScene.TimeLeftText(res.RemainTime));
			m_top.SetWaveCnt(res.ClearWave.ToString());
			m_top.SetRanking(res.AllOrder > 0 ? res.AllOrder.ToString() : "-");
			m_top.SetLevelFromQuestID((int)QuestId);
			m_top.SetBanner((int)res.TextureId);
			while (!m_top.IsLoadedAssetBundle())
			{
				yield return null;
			}
			m_top.TrySetBannerTexture();
			m_top.In();
			SetPermitBtnTouch(true);
		}
	}
}
