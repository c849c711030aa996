using System.Collections.Generic;
using UnityEngine;

namespace LandeLor.Game
{
	/// <summary>
	/// Makes and keeps the effects of the quest scene. Dispose, on leaving the scene, destroys
	/// every effect still alive and drops the instance.
	/// </summary>
	public class EffectManager
	{
		private static EffectManager m_instance = null;

		public static EffectManager Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new EffectManager();
				}
				return m_instance;
			}
		}

		public static void Dispose()
		{
			if (m_instance != null)
			{
				m_instance.DestroyAll();
				m_instance = null;
			}
		}

		private List<EffectModel> m_effectList = new List<EffectModel>();

		/// <summary>
		/// Places a copy of the prefab, scaled from the prefab's own scale. Null, with an error
		/// logged, when no prefab is given (an effect missing from the effect bundles).
		/// </summary>
		public EffectModel CreateEffect(GameObject prefab, Vector3 pos, Quaternion rot, float scale, bool autoDestroy)
		{
			if (prefab == null)
			{
				Debug.LogError("EffectManager: no effect prefab");
				return null;
			}
			GameObject obj = Object.Instantiate(prefab, pos, rot) as GameObject;
			if (obj == null)
			{
				return null;
			}
			obj.transform.localScale = prefab.transform.localScale * scale;
			obj.SetActive(true);
			EffectModel effect = obj.AddComponent<EffectModel>();
			effect.Setup(autoDestroy);
			m_effectList.Add(effect);
			return effect;
		}

		public void DestroyEffect(EffectModel effect)
		{
			if (effect == null || !m_effectList.Remove(effect))
			{
				return;
			}
			if (effect.Model != null)
			{
				Object.Destroy(effect.Model);
			}
		}

		/// <summary>The number of effects alive.</summary>
		public int Count
		{
			get { return m_effectList.Count; }
		}

		private void DestroyAll()
		{
			foreach (EffectModel effect in m_effectList.ToArray())
			{
				DestroyEffect(effect);
			}
			m_effectList.Clear();
		}
	}
}
