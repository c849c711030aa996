// Stand-in for the Unity engine (UnityEngine.Coroutine): a routine that MonoBehaviour.StartCoroutine
// runs step by step. The first step runs at once; Engine.Frame runs the later ones after Update.
using System;
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;

		internal readonly IEnumerator m_routine;

		internal bool m_done;

		// What the last step yielded.
		private object m_wait;

		private int m_steppedFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_routine = routine;
		}

		// True when what the last step yielded is over. A step runs at most once a frame, so null
		// (or anything else) waits for the next frame.
		internal bool IsReady()
		{
			if (m_done || m_steppedFrame == Time.frameCount)
			{
				return false;
			}
			WWW www = m_wait as WWW;
			if (www != null)
			{
				return www.isDone;
			}
			Coroutine other = m_wait as Coroutine;
			if (other != null)
			{
				return other.m_done;
			}
			return true;
		}

		// Runs the routine to its next yield. An exception is logged and ends the coroutine, as the
		// engine does.
		internal void Step()
		{
			m_steppedFrame = Time.frameCount;
			bool more;
			try
			{
				more = m_routine.MoveNext();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				more = false;
			}
			if (!more)
			{
				m_done = true;
				m_wait = null;
				// As the engine does: a coroutine waiting for this one goes on in the same frame.
				foreach (Coroutine waiting in Engine.s_coroutines.ToArray())
				{
					if (waiting.m_wait == this && !waiting.m_done)
					{
						waiting.Step();
					}
				}
				return;
			}
			m_wait = m_routine.Current;
		}
	}
}
