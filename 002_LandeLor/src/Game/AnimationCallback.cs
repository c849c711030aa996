using UnityEngine;

namespace LandeLor.Game
{
	/// <summary>
	/// On an enemy model: whether its rumbling event is on, which the script sets through
	/// Enemy.IsRumblingMotionEventEnabled.
	/// </summary>
	public class AnimationCallback : MonoBehaviour
	{
		private bool m_rumblingEventEnabled = true;

		public bool IsRumblingEventEnabled
		{
			get { return m_rumblingEventEnabled; }
			set { m_rumblingEventEnabled = value; }
		}
	}
}
