using System.Collections;
using LanbeTix;
using LandeLor.Core;

namespace LandeLor.Game
{
	/// <summary>
	/// One notice of the notices list, opened in full: its category, title, date and body in the
	/// message pop-up. Closing the pop-up goes back to the list.
	/// </summary>
	public class MessageDispScene : LocalSceneBase
	{
		private long m_type;
		private string m_title;
		private string m_body;
		private long m_time;
		private IEnumerator m_async_func;

		/// <summary>The notice's id is not needed to show it.</summary>
		public MessageDispScene(LocalSceneList parent, long id, long type, string title, string body, long time) : base(parent)
		{
			m_type = type;
			m_title = title;
			m_body = body;
			m_time = time;
			SetPermitBtnTouch(false);
		}

		public override void DoAwake()
		{
			InitializeCommonGui();
			m_async_func = AsyncDisp();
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
				else
				{
					SceneState = STATE.eState_Update;
				}
				break;
			case STATE.eState_Update:
				if (m_async_func != null && !m_async_func.MoveNext())
				{
					m_async_func = null;
				}
				break;
			}
		}

		public override void PushBackKey()
		{
			if (PermitBtnTouch())
			{
				Leave();
			}
		}

		public override void Leave()
		{
			if (GetPopupWindow1() != null)
			{
				GetPopupWindow1().Out();
			}
			m_async_func = null;
			Release();
			Parent.PopScene();
		}

		private IEnumerator AsyncDisp()
		{
			while (!IsReady())
			{
				yield return null;
			}
			// The category is the notice's type as the server sends it (from 1).
			string text = GetMessage("T_my_menu", "mm_msgbox_category_" + m_type) + "\n"
				+ m_title + "\n"
				+ Utility.GetDayStringFromUNIXTime(m_time) + "\n\n"
				+ m_body;
			GetPopupWindow1().SetText(text);
			GetPopupWindow1().In();
			SetPermitBtnTouch(true);
			int touch_button = -1;
			while (touch_button < 0)
			{
				touch_button = GetPopupWindow1().GetTouchButton();
				yield return null;
			}
			Leave();
		}
	}
}
