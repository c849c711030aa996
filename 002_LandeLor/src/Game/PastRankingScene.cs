using LanbeTix;
using LandeLor.Core;

namespace LandeLor.Game
{
	/// <summary>
	/// The past rankings' top, from the endless dungeon event's Past ranking button: two panels,
	/// the endless dungeon's past results and the GWC's, each with its title and banner; a
	/// panel's button opens that kind's past results over it. The back key leaves.
	/// </summary>
	public class PastRankingScene : LocalSceneBase
	{
		private clQGuiPastRankingTop m_top;
		private int m_chosen = -1;

		public PastRankingScene(LocalSceneList parent) : base(parent)
		{
		}

		/// <summary>A panel's button: its press animation over, the panel's past results open.</summary>
		private class PanelDelegate : InputDelegate
		{
			private PastRankingScene m_scene;
			private int m_source;

			public PanelDelegate(PastRankingScene scene, int source) : base(scene)
			{
				m_scene = scene;
				m_source = source;
			}

			public override bool AnimeEndFunc(params object[] p)
			{
				m_scene.m_chosen = m_source;
				return true;
			}
		}

		public override void DoUpdate()
		{
			switch (SceneState)
			{
			case STATE.eState_Awake:
				if (m_top == null)
				{
					SetPermitBtnTouch(false);
					m_top = new clQGuiPastRankingTop();
					m_top.Load();
				}
				else if (m_top.IsReady())
				{
					m_top.SetMugenPanelInfo(MessageManager.Instance.GetMessage("UI_event", "evpast_inf"), "ev_kakorank_banner_00");
					m_top.SetMadouPanelInfo(MessageManager.Instance.GetMessage("UI_event", "evpast_gwc"), "ev_kakorank_banner_01");
					m_top.SetDelegate(new PanelDelegate(this, EventPastRankScene.SOURCE_ENDLESS_DUNGEON), new PanelDelegate(this, EventPastRankScene.SOURCE_GWC));
					m_top.In();
					SetPermitBtnTouch(true);
					SceneState = STATE.eState_Update;
				}
				break;

			case STATE.eState_Update:
				if (m_chosen >= 0)
				{
					Parent.PushScene(new EventPastRankScene(Parent, m_chosen));
					m_chosen = -1;
				}
				break;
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
		}
	}
}
