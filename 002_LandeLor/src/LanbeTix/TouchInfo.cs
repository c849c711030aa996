using UnityEngine;

namespace LanbeTix
{
	public enum TouchSwipeDirection
	{
		None,
		Left,
		Right,
	}

	public enum TouchState
	{
		BEGAN,
		MOVED,
		ENDED,
	}

	/// <summary>
	/// One finger's touch in this frame, in render coordinates (origin at the top left).
	/// </summary>
	public class TouchInfo
	{
		public TouchState state;

		/// <summary>
		/// Set by whoever takes the touch, so the views under it ignore it.
		/// </summary>
		public bool used;

		public Vector2 renderPosition;

		public bool IsEnded
		{
			get { return state == TouchState.ENDED; }
		}

		/// <summary>Where the finger first touched.</summary>
		public Vector2 startPosition;

		/// <summary>
		/// Side the finger has moved to since it touched, 40 or more away: told once a touch, in
		/// the frame it lifts.
		/// </summary>
		public TouchSwipeDirection GetSwipeDirection()
		{
			float dx = renderPosition.x - startPosition.x;
			if (state != TouchState.ENDED || System.Math.Abs(dx) < 40f)
			{
				return TouchSwipeDirection.None;
			}
			return (dx < 0f) ? TouchSwipeDirection.Left : TouchSwipeDirection.Right;
		}
	}
}
