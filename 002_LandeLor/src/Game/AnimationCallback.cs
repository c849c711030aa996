using UnityEngine;

namespace LandeLor.Game
{
	/// <summary>
	/// Receives the events of an enemy model's clips: the attack event launches the attack
	/// effect at the frame the blow lands, and the rumbling event shakes the camera unless the
	/// script has turned it off.
	/// </summary>
	public class AnimationCallback : MonoBehaviour
	{
		private bool m_rumblingEventEnabled = true;

		public bool IsRumblingEventEnabled
		{
			get { return m_rumblingEventEnabled; }
			set { m_rumblingEventEnabled = value; }
		}

		/// <summary>Clip event: the blow of the attack motion.</summary>
		void AttackEvent()
		{
			Enemy enemy = GetComponent<Enemy>();
			if (enemy != null)
			{
				enemy.LaunchAttackEffect();
			}
		}

		/// <summary>Clip event: a heavy step or landing, shaking the camera for the time given.</summary>
		void RumblingEvent(float time)
		{
			if (!m_rumblingEventEnabled)
			{
				return;
			}
			QuestScene scene = QuestScene.Instance;
			if (scene != null && scene.CameraScript != null)
			{
				scene.CameraScript.Rumble(time);
			}
		}
	}
}
