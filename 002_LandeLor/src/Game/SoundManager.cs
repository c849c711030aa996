using UnityEngine;
using LanbeTix;

namespace LandeLor.Game
{
	/// <summary>
	/// Plays the game's sounds through audio sources on the GameManager: one for the music, one for
	/// the effects. A sound's clip is Resources/Sound/(its name); the volumes are the player's
	/// settings (0 to 4) in the save data. The global SoundManager is this class under the name
	/// Enemy.cs uses.
	/// </summary>
	public class SoundManager
	{
		public enum eSoundID
		{
			SE_ENTER,
			SE_CANCEL,
			SE_POPUP,
			SE_HEAL,
			SE_ATTACK_ENEMY,
			SE_COUNTER_REFLECT,
			SE_HIT_BLOW,
			SE_HIT_SLASH,
			SE_HIT_BITE,
			SE_HIT_STAB,
			SE_HIT_MAGIC,
			SE_HIT_BREATH,
			SE_BOSS_DISAPPEAR,
			SE_ENEMY_DISAPPEAR,
		}

		// The settings go from 0 (silent) to this.
		private const float VOLUME_STEPS = 4f;

		private AudioSource m_se;
		private AudioSource m_bgm;

		// The music asked for last; it starts again when the mute is lifted.
		private string m_bgmName;

		// While muted no sound starts and the music is stopped.
		private bool m_mute;

		public void SetMute(bool mute)
		{
			m_mute = mute;
			if (mute)
			{
				if (m_bgm != null)
				{
					m_bgm.Stop();
				}
			}
			else if (m_bgmName != null)
			{
				StartBGM();
			}
		}

		/// <summary>Plays an effect by its id, once unless asked to loop.</summary>
		public void PlaySE(eSoundID id, bool loop = false)
		{
			PlaySE(id.ToString(), loop);
		}

		/// <summary>Plays an effect by its name (e.g. "SE_ENTER"), in place of the one playing.</summary>
		public void PlaySE(string name, bool loop)
		{
			int volume = Singleton<clSaveData>.Instance.SeVolume;
			if (m_mute || volume == 0)
			{
				return;
			}
			if (m_se == null)
			{
				m_se = GameManager.Instance.gameObject.AddComponent<AudioSource>();
			}
			m_se.clip = Resources.Load("Sound/" + name) as AudioClip;
			m_se.loop = loop;
			m_se.volume = volume / VOLUME_STEPS;
			m_se.Play();
		}

		/// <summary>Plays the music of that name in a loop; the same music already playing goes on.</summary>
		public void PlayBGM(string name)
		{
			if (name == m_bgmName)
			{
				return;
			}
			m_bgmName = name;
			if (!m_mute)
			{
				StartBGM();
			}
		}

		public void StopBGM()
		{
			m_bgmName = null;
			if (m_bgm != null)
			{
				m_bgm.Stop();
			}
		}

		private void StartBGM()
		{
			if (m_bgm == null)
			{
				m_bgm = GameManager.Instance.gameObject.AddComponent<AudioSource>();
			}
			m_bgm.clip = Resources.Load("Sound/" + m_bgmName) as AudioClip;
			m_bgm.loop = true;
			m_bgm.volume = Singleton<clSaveData>.Instance.BgmVolume / VOLUME_STEPS;
			m_bgm.Play();
		}
	}
}
