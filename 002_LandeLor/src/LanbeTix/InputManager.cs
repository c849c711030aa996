using UnityEngine;

namespace LanbeTix
{
	/// <summary>
	/// Reads the engine's touches once a frame and hands them out as TouchInfo.
	/// </summary>
	public class InputManager : Singleton<InputManager>
	{
		private TouchInfo m_touch;

		/// <summary>
		/// While set, no touch is handed out (a forced button press is running).
		/// </summary>
		public bool TouchCutOff { get; set; }

		/// <summary>Whether the back key is taken.</summary>
		public bool BackKeyAble { get; set; }

		/// <summary>
		/// Called once a frame before the GUI updates.
		/// </summary>
		public void Update()
		{
			m_touch = null;
			if (Input.touchCount == 0)
			{
				return;
			}
			Touch touch = Input.GetTouch(0);
			m_touch = new TouchInfo();
			switch (touch.phase)
			{
			case TouchPhase.Began:
				m_touch.state = TouchState.BEGAN;
				break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				m_touch.state = TouchState.ENDED;
				break;
			default:
				m_touch.state = TouchState.MOVED;
				break;
			}
			m_touch.renderPosition = new Vector2(touch.position.x, Screen.height - touch.position.y);
		}

		/// <summary>
		/// Null when the finger does not touch or touches are cut off.
		/// </summary>
		public TouchInfo GetTouchInfo(int index)
		{
			if (TouchCutOff || index != 0)
			{
				return null;
			}
			return m_touch;
		}
	}
}
