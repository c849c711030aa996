using UnityEngine;

namespace LandeLor.Game
{
	/// <summary>
	/// Plays the game's sounds through an audio source of the GameManager; a sound's clip is
	/// Resources/Sound/(its id).
	/// </summary>
	public class SoundManager
	{
		public enum eSoundID
		{
			SE_ENTER,
			SE_CANCEL,
			SE_HEAL,
		}

		private AudioSource m_se;

		// While muted no sound starts.
		private bool m_mute;

		public void SetMute(bool mute)
		{
			m_mute = mute;
		}

		public void PlaySE(eSoundID id, bool loop)
		{
			if (m_mute)
			{
				return;
			}
			if (m_se == null)
			{
				m_se = GameManager.Instance.gameObject.AddComponent<AudioSource>();
			}
			m_se.clip = Resources.Load("Sound/" + id) as AudioClip;
			m_se.loop = loop;
			m_se.Play();
		}
	}
}
