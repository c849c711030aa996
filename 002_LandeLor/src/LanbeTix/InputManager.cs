using UnityEngine;

namespace LanbeTix
{
	/// <summary>
	/// Reads the engine's touches and the device's back key once a frame and hands them out as
	/// TouchInfo and EdgeBackButton; where a finger comes down, the touch effect plays once it is
	/// loaded.
	/// </summary>
	public class InputManager : Singleton<InputManager>
	{
		/// <summary>The touch effect, a prefab under Resources.</summary>
		private const string TOUCH_EFFECT_PATH = "Effect/Prefabs/TouchEffect";

		private TouchInfo m_touch;
		private Vector2 m_start;
		private bool m_edgeBackButton;
		private bool m_backKeyAble = true;
		private GameObject m_touchEffect;

		/// <summary>
		/// While set, no touch is handed out (a forced button press is running).
		/// </summary>
		public bool TouchCutOff { get; set; }

		/// <summary>
		/// Whether the back key is taken; pop-ups turn it off while they are up and on again when
		/// they close.
		/// </summary>
		public bool BackKeyAble
		{
			get { return m_backKeyAble; }
			set { m_backKeyAble = value; }
		}

		/// <summary>True in the frame the back key went down, while the back key is taken.</summary>
		public bool EdgeBackButton
		{
			get { return m_edgeBackButton; }
		}

		/// <summary>Loads the effect that plays where a finger comes down.</summary>
		public void LoadEffect()
		{
			if (m_touchEffect == null)
			{
				m_touchEffect = Resources.Load(TOUCH_EFFECT_PATH) as GameObject;
			}
		}

		/// <summary>
		/// Called once a frame before the GUI updates.
		/// </summary>
		public void Update()
		{
			m_edgeBackButton = m_backKeyAble && Input.GetKeyDown(KeyCode.Escape);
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
			if (m_touch.state == TouchState.BEGAN)
			{
				m_start = m_touch.renderPosition;
				PlayTouchEffect(touch.position);
			}
			m_touch.startPosition = m_start;
		}

		// The effect is made at the touch's place on the screen and ends by itself.
		private void PlayTouchEffect(Vector2 screenPosition)
		{
			if (m_touchEffect != null)
			{
				Object.Instantiate(m_touchEffect, new Vector3(screenPosition.x, screenPosition.y, 0f), Quaternion.identity);
			}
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
