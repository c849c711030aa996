using System.Collections;
using LanbeTix;
using LandeLor.Core;

namespace LandeLor.Game
{
	/// <summary>
	/// The GWC event's top, opened from the map's event button while the GWC runs: gwc/show
	/// (through GWCData) gives the time left, the player's title and points, the total rank (a
	/// dash with none yet), the magic power a battle costs and the banner. Decide starts a GWC
	/// battle (quest 0 in the GWC); the back key leaves.
	/// </summary>
	public class GWCScene : LocalSceneBase
	{
		private const string BANK = "T_Help";

		private clQGuiGWCTop m_top;
		private GWCData m_data;
		private QuestData m_quest;
		private IEnumerator m_async_func;

		public GWCScene(LocalSceneList parent) : base(parent)
		{
		}

		public override void DoAwake()
		{
			InitializeCommonGui();
			m_top = new clQGuiGWCTop();
			m_top.Load();
			m_data = new GWCData();
			m_data.Request();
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
				if (m_quest != null)
				{
					// The battle the server set up goes to the quest scene.
					if (m_quest.Wait() == 1)
					{
						Singleton<BelratorGlobal>.Instance.QuestData = m_quest;
						Parent.Owner.NextScene("QuestScene");
					}
					if (m_quest.Wait() != 0)
					{
						m_quest = null;
					}
				}
				else if (m_top.Info.IsPushDecide())
				{
					// Quest 0 in the GWC: its request sends gwc/start with the current party.
					Singleton<BelratorGlobal>.Instance.GWC = 1;
					m_quest = new QuestData();
					m_quest.Request(0, 0, 0, Singleton<clSaveData>.Instance.CurrentPartyNo, -1, -1, -1);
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
			int status;
			while ((status = m_data.Wait()) == 0 || !m_top.IsReady())
			{
				yield return null;
			}
			if (status < 0)
			{
				// The session has shown the error; the event is not open.
				Leave();
				yield break;
			}
			clQGuiGWCTopPopup info = m_top.Info;
			info.SetTitle(MessageManager.Instance.GetMessage(BANK, "gwc_title"));
			info.SetTimeLimit(ArenaScene.TimeLeftText(m_data.CurrentRemainTime));
			info.SetMTRank(m_data.RankName);
			info.SetMTPoint(m_data.Point.ToString());
			info.SetNowRank(m_data.TotalOrder > 0 ? m_data.TotalOrder.ToString() : "-");
			info.SetMagicPower(m_data.Cost.ToString());
			info.SetBanner((int)m_data.BunnerID);
			while (!info.IsLoadedAssetBundle())
			{
				yield return null;
			}
			m_top.In();
			SetPermitBtnTouch(true);
		}
	}
}
