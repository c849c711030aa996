using UnityEngine;

namespace LandeLor.Game
{
	/// <summary>
	/// One effect on the field, made by EffectManager from an effect prefab. An effect that
	/// destroys itself goes once its animation has stopped, or, with no animation, after
	/// DEFAULT_LIFETIME seconds.
	/// </summary>
	public class EffectModel : ModelBase
	{
		public const float DEFAULT_LIFETIME = 1.0f;

		private bool m_autoDestroy;
		private float m_time;
		private float m_lifeTime;

		/// <summary>
		/// Called by EffectManager once the component is on the new effect object.
		/// </summary>
		public void Setup(bool autoDestroy)
		{
			m_model = gameObject;
			m_autoDestroy = autoDestroy;
			m_time = 0f;
			m_lifeTime = DEFAULT_LIFETIME;
			if (m_model.animation != null && m_model.animation.clip != null)
			{
				m_lifeTime = m_model.animation.clip.length;
				m_model.animation.Play();
			}
		}

		/// <summary>
		/// True until the effect has run its course; an effect kept alive stays "done" after that.
		/// </summary>
		public bool IsEnd()
		{
			if (m_model != null && m_model.animation != null && m_model.animation.isPlaying)
			{
				return false;
			}
			return m_time >= m_lifeTime;
		}

		public void Release()
		{
			EffectManager.Instance.DestroyEffect(this);
		}

		void Update()
		{
			m_time += Time.deltaTime;
			if (m_autoDestroy && IsEnd())
			{
				EffectManager.Instance.DestroyEffect(this);
			}
		}
	}
}
