using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor.Game
{
	/// <summary>
	/// Where a fatal error leads (BelratorGlobal.ToErrScene, after the error pop-up): the game's
	/// GUI is gone, so a built-in pop-up says that the game goes back to the title, and its button
	/// goes there, where the game starts over from the licence check.
	/// </summary>
	public class ErrScene : GameSceneBase
	{
		/// <summary>The scene the error scene goes back to.</summary>
		public const string TITLE_SCENE_NAME = "TitleScene2";

		private enum emPhase
		{
			LOAD,
			WAIT,
			OUT,
			TO_TITLE,
		}

		private emPhase m_phase = emPhase.LOAD;

		private clQGuiInAppPopWin01 m_qgui_popwin;

		public override bool PermitBtnTouch()
		{
			return permitBtnTouch;
		}

		protected override void DoAwake()
		{
			GameManager.Instance.QguiManager.ClearTouchPriority();
			GameManager.Instance.LoadingInfo = false;
			GameManager.Instance.SoundManager.StopBGM();
		}

		protected override void DoStart()
		{
			base.DoStart();
			m_qgui_popwin = new clQGuiInAppPopWin01(PostRenderManager.emGuiLayer.POPUP1);
			m_qgui_popwin.Load();
			m_qgui_popwin.SetOffsetPos(270f, 480f);
		}

		protected override void DoUpdateMain()
		{
			permitBtnTouch = true;
			switch (m_phase)
			{
			case emPhase.LOAD:
				if (m_qgui_popwin.IsReady())
				{
					m_qgui_popwin.SetText(Singleton<MessageManager>.Instance.GetMessage("InApp", "ERR_SCENE_TO_TITLE"));
					m_qgui_popwin.In();
					m_phase = emPhase.WAIT;
				}
				break;

			case emPhase.WAIT:
				if (m_qgui_popwin.GetTouchButton() == 0)
				{
					m_qgui_popwin.Out();
					m_phase = emPhase.OUT;
				}
				break;

			case emPhase.OUT:
				if (!m_qgui_popwin.IsAnim())
				{
					m_phase = emPhase.TO_TITLE;
					NextScene(TITLE_SCENE_NAME);
				}
				break;
			}
		}

		protected override bool DoUpdateLeave()
		{
			m_qgui_popwin.Delete();
			return base.DoUpdateLeave();
		}

		protected override void DoOnGUI()
		{
			GameManager.Instance.QguiManager.OnGUI();
		}
	}
}
