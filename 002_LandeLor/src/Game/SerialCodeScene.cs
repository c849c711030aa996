using System.Collections;
using UnityEngine;
using LandeLor.Net;

namespace LandeLor.Game
{
	/// <summary>
	/// My Menu's serial code: the code typed on the keyboard is sent (SerialCodeInput); once the
	/// server takes it a pop-up says so (a refused code is told by the session's error pop-up),
	/// and the scene leaves. Nothing typed leaves at once.
	/// </summary>
	public class SerialCodeScene : LocalSceneBase
	{
		private const string BANK = "T_my_menu";

		private IEnumerator m_async_func;

		public SerialCodeScene(LocalSceneList parent) : base(parent)
		{
		}

		public override void DoAwake()
		{
			InitializeCommonGui();
			m_async_func = AsyncInput();
		}

		public override void DoUpdate()
		{
			if (SceneState == STATE.eState_Awake && m_async_func == null)
			{
				DoAwake();
			}
			else if (m_async_func != null && !m_async_func.MoveNext())
			{
				m_async_func = null;
				Leave();
			}
		}

		private IEnumerator AsyncInput()
		{
			SetPermitBtnTouch(false);
			while (!IsReady())
			{
				yield return null;
			}
			CaptionIn(BANK, "mm_serial_lbl_biglbl");
			TouchScreenKeyboard keyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default);
			while (!keyboard.done)
			{
				yield return null;
			}
			string code = (keyboard.text ?? string.Empty).Trim();
			if (code.Length == 0)
			{
				yield break;
			}
			SerialCodeInput proto = new SerialCodeInput();
			proto.request_.Code = code;
			proto.Send();
			GameManager.Instance.LoadingInfo = true;
			while (proto.IsRun())
			{
				yield return null;
			}
			GameManager.Instance.LoadingInfo = false;
			if (proto.GetResponseCode() != 0)
			{
				yield break;
			}
			GetPopupWindow1().SetText(GetMessage(BANK, "mm_serial_done"));
			GetPopupWindow1().In();
			while (GetPopupWindow1().GetTouchButton() < 0)
			{
				yield return null;
			}
			GetPopupWindow1().Out();
		}

		public override void Release()
		{
			BelratorGlobal.Instance.Caption.Off();
			SetPermitBtnTouch(true);
		}
	}
}
