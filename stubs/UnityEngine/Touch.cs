// Stand-in for the Unity engine (UnityEngine.Touch): one finger on the screen this frame.
namespace UnityEngine
{
	public struct Touch
	{
		private readonly int m_fingerId;
		private readonly Vector2 m_position;
		private readonly TouchPhase m_phase;

		internal Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			m_fingerId = fingerId;
			m_position = position;
			m_phase = phase;
		}

		public int fingerId
		{
			get { return m_fingerId; }
		}

		// Screen pixels, origin at the bottom left.
		public Vector2 position
		{
			get { return m_position; }
		}

		public TouchPhase phase
		{
			get { return m_phase; }
		}
	}
}
