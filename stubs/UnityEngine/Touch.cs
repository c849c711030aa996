// Stand-in for the Unity engine (UnityEngine.Touch): one finger on the screen this frame.
namespace UnityEngine
{
	public struct Touch
	{
		private readonly Vector2 m_position;
		private readonly TouchPhase m_phase;

		internal Touch(Vector2 position, TouchPhase phase)
		{
			m_position = position;
			m_phase = phase;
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
