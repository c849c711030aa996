// Stand-in for the Unity engine (UnityEngine.WaitForSeconds): a coroutine yielding it waits that
// long by Time.time.
namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}
}
