/*
 * Shows the player's achievements as rows in a scroll list. DoAwake loads the GUI and sends the
 * AchievementTop request, then DoUpdate drives AsyncInit. AsyncInit keeps touches off while it
 * waits for the reply, makes one row panel per achievement and waits until the scene, GUI and
 * every panel are ready. It then fills in and shows the rows. Release hides the GUI; DoFinalize
 * deletes it.
 */
using System.Collections;
using System.Collections.Generic;
using LandeLor.Net;

namespace LandeLor.Game
{
	/// <summary>
	/// My Menu's trophies (AchievementTop): each achievement a row with its name and whether it
	/// is achieved, or the goal it asks for.
	/// </summary>
	public class TrophyScene : LocalSceneBase
	{
		private const string BANK = "T_my_menu";

		private clQGuiTorophy m_gui;
		private List<clQGuiTorophyList> m_panels = new List<clQGuiTorophyList>();
		private AchievementTop m_proto;
		private IEnumerator m_async_func;

		public TrophyScene(LocalSceneList parent) : base(parent)
		{
		}

		public override void DoAwake()
		{
			InitializeCommonGui();
			m_gui = new clQGuiTorophy();
			m_gui.Load();
			m_proto = new AchievementTop();
			m_proto.Send();
			m_async_func = AsyncInit();
		}

		public override void DoUpdate()
		{
			UpdateAsync(ref m_async_func);
		}

		private IEnumerator AsyncInit()
		{
			SetPermitBtnTouch(false);
			while (m_proto.IsRun())
			{
				yield return null;
			}
			// A nonzero response code leaves the scene before any row is made.
			if (m_proto.GetResponseCode() != 0)
			{
				Leave();
				yield break;
			}
			foreach (AchievementTop.Response.AchievementInfo info in m_proto.response_.AchievementInfoList)
			{
				clQGuiTorophyList panel = new clQGuiTorophyList();
				panel.Load();
				m_gui.AddInScrollViewY("list", panel);
				m_panels.Add(panel);
			}
			while (!IsReady() || !m_gui.IsReady() || !m_panels.TrueForAll(p => p.IsReady()))
			{
				yield return null;
			}
			// Panel i shows achievement i, because the panels were added in the order of
			// AchievementInfoList.
			for (int i = 0; i < m_panels.Count; i++)
			{
				AchievementTop.Response.AchievementInfo info = m_proto.response_.AchievementInfoList[i];
				m_panels[i].SetText("sw_list_name", info.Name);
				// A nonzero Achieve shows the done message; otherwise the goal message takes
				// Proviso_1 as its argument.
				m_panels[i].SetText("sw_list_txt", (info.Achieve != 0) ? GetMessage(BANK, "mm_trophy_done") : GetMessage(BANK, "mm_trophy_goal", info.Proviso_1));
			}
			CaptionIn(BANK, "mm_trophy_lbl_biglbl");
			m_gui.In();
			m_panels.ForEach(p => p.In());
			SetPermitBtnTouch(true);
		}

		public override void Release()
		{
			BelratorGlobal.Instance.Caption.Off();
			m_gui.Out();
			m_panels.ForEach(p => p.Out());
		}

		public override void DoFinalize()
		{
			// Release only hid the panels and GUI; here they are deleted.
			m_panels.ForEach(p => p.Delete());
			m_gui.Delete();
		}
	}
}
