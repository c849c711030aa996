using UnityEngine;

namespace LanbeTix
{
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
	}
}
