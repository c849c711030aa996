using UnityEngine;

namespace LanbeTix
{
	/// <summary>
	/// Measures game time from its start: made started, started again with Begin.
	/// </summary>
	public class ElapsedTimer
	{
		private float m_begin;

		public ElapsedTimer()
		{
			Begin();
		}

		public void Begin()
		{
			m_begin = Time.time;
		}

		/// <summary>Seconds since the start.</summary>
		public float Elapsed
		{
			get { return Time.time - m_begin; }
		}

		/// <summary>Whether that many seconds have passed since the start.</summary>
		public bool IsElapsed(int seconds)
		{
			return Elapsed >= seconds;
		}
	}
}
