// Stand-in for the Unity engine (UnityEngine.Input): touches come from a queue that the host fills
// with QueueTouch; each frame shows at most one of them, as finger 0. Keys (the device's back button
// is Escape) come the same way from QueueKeyDown: a key is down in one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly Queue<Touch> s_queue = new Queue<Touch>();

		private static readonly List<Touch> s_touches = new List<Touch>();

		private static readonly Queue<KeyCode> s_keyQueue = new Queue<KeyCode>();

		// The key pressed this frame, if any.
		private static KeyCode? s_keyDown;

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
			s_queue.Enqueue(new Touch(new Vector2(x, y), phase));
		}

		// True in the frame the key went down.
		public static bool GetKeyDown(KeyCode key)
		{
			return s_keyDown == key;
		}

		// Host side: a key pressed in a coming frame.
		public static void QueueKeyDown(KeyCode key)
		{
			s_keyQueue.Enqueue(key);
		}

		// Engine.Frame calls this first: the next queued touch and key, if any, are this frame's.
		internal static void NextFrame()
		{
			s_touches.Clear();
			if (s_queue.Count > 0)
			{
				s_touches.Add(s_queue.Dequeue());
			}
			s_keyDown = s_keyQueue.Count > 0 ? s_keyQueue.Dequeue() : (KeyCode?)null;
		}
	}
}
