// Stand-in for the Unity engine (UnityEngine.Input): touches come from a queue that the host fills
// with QueueTouch; each frame shows at most one of them, as finger 0.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly Queue<Touch> s_queue = new Queue<Touch>();

		private static readonly List<Touch> s_touches = new List<Touch>();

		public static int touchCount
		{
			get { return s_touches.Count; }
		}

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= s_touches.Count)
			{
				throw new ArgumentOutOfRangeException("index", "Index out of bounds.");
			}
			return s_touches[index];
		}

		// Host side: a touch for a coming frame, in screen pixels with the origin at the bottom left.
		public static void QueueTouch(TouchPhase phase, float x, float y)
		{
			s_queue.Enqueue(new Touch(0, new Vector2(x, y), phase));
		}

		// Engine.Frame calls this first: the next queued touch, if any, is this frame's touch.
		internal static void NextFrame()
		{
			s_touches.Clear();
			if (s_queue.Count > 0)
			{
				s_touches.Add(s_queue.Dequeue());
			}
		}
	}
}
