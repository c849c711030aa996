// Stand-in for the Unity engine (UnityEngine.TouchScreenKeyboard): the on-screen keyboard. What the
// user types comes from a queue that the host fills with QueueText: a keyboard opened in an earlier
// frame takes the next queued text and is done. Opening a keyboard closes the one before.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchScreenKeyboardType
	{
		Default,
	}

	public class TouchScreenKeyboard
	{
		private static readonly Queue<string> s_typed = new Queue<string>();

		private static TouchScreenKeyboard s_open;

		private readonly int m_openedFrame;

		private string m_text;

		private bool m_done;

		private TouchScreenKeyboard(string text)
		{
			m_text = text;
			m_openedFrame = Time.frameCount;
		}

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
		{
			s_open = new TouchScreenKeyboard(text ?? string.Empty);
			return s_open;
		}

		// Host side: the text the user types into the next keyboard and confirms.
		public static void QueueText(string text)
		{
			s_typed.Enqueue(text);
		}

		// The text being edited: the one it was opened with, then the typed one.
		public string text
		{
			get
			{
				TakeTyped();
				return m_text;
			}
			set { m_text = value; }
		}

		public bool done
		{
			get
			{
				TakeTyped();
				return m_done;
			}
		}

		private void TakeTyped()
		{
			if (!m_done && s_open == this && Time.frameCount > m_openedFrame && s_typed.Count > 0)
			{
				m_text = s_typed.Dequeue();
				m_done = true;
				s_open = null;
			}
		}
	}
}
