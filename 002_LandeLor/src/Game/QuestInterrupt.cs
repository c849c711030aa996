using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor.Game
{
	/// <summary>
	/// The battle's pause (gui1 J21): the interrupt pop-up (clQGuiInterrupt) over the battle with
	/// its resume (0) and retire (1) buttons. Open takes the touch priority and the back key, which
	/// the pop-up gives back as it closes; GetTouchButton reads a button in the frame of its tap.
	/// </summary>
	public class QuestInterrupt
	{
		public const string BANK = "T_Map_Quest";

		private clQGuiInterrupt m_pop;

		public QuestInterrupt()
		{
			m_pop = new clQGuiInterrupt();
			m_pop.Load();
		}

		public bool IsReady()
		{
			return m_pop.IsReady();
		}

		public void Open()
		{
			GameManager.Instance.QguiManager.PushTouchPriority(PostRenderManager.emGuiLayer.DEFAULT, clQGuiManager.emGuiTouchPriority.EXCLUSIVE);
			InputManager.Instance.BackKeyAble = false;
			m_pop.SetPopText(Singleton<MessageManager>.Instance.GetMessage(BANK, "quest_interrupt_txt"));
			m_pop.ClearTouchButton();
			m_pop.In();
		}

		/// <summary>0 resume, 1 retire, -1 none this frame.</summary>
		public int GetTouchButton()
		{
			return m_pop.GetTouchButton();
		}

		public void Close()
		{
			GameManager.Instance.QguiManager.PopTouchPriority();
			m_pop.ClearTouchButton();
			m_pop.Out();
		}

		public void Delete()
		{
			m_pop.Delete();
		}
	}
}
