using UnityEngine;

namespace LandeLor.Game
{
	/// <summary>
	/// An enemy's blow on its way: the attack effect of the enemy's element flies from the enemy
	/// to one party member, or to the whole party, and when it lands the members show the damage
	/// that Enemy.AttackToPlayer already dealt (Damage, or DamageArray by party place).
	/// </summary>
	public class AttackEffect : MonoBehaviour
	{
		/// <summary>Party places DamageArray holds.</summary>
		public const int DAMAGE_ARRAY_NUM = 5;

		private GameObject						m_owner;
		private BelratorGlobal.emElement		m_element;
		private BelratorGlobal.emAttackType		m_attackType;
		private int								m_damage;
		private int[]							m_damageArray = new int[DAMAGE_ARRAY_NUM];

		private bool			m_launch;
		private bool			m_noHitEffect;
		private PartyMember		m_target;
		private Vector3			m_from;
		private float			m_time;
		private float			m_duration;
		private EffectModel		m_effect;

		/// <summary>
		/// The attack effect of an enemy, whose model is owner.
		/// </summary>
		public static AttackEffect Create(GameObject owner, BelratorGlobal.emElement element, BelratorGlobal.emAttackType attackType)
		{
			GameObject obj = new GameObject("AttackEffect");
			AttackEffect effect = obj.AddComponent<AttackEffect>();
			effect.m_owner = owner;
			effect.m_element = element;
			effect.m_attackType = attackType;
			return effect;
		}

		/// <summary>Damage to the one member hit.</summary>
		public int Damage
		{
			get { return m_damage; }
			set { m_damage = value; }
		}

		/// <summary>Damage to each member, by party place, when the whole party is hit.</summary>
		public int[] DamageArray
		{
			get { return m_damageArray; }
		}

		/// <summary>True while the blow is on its way.</summary>
		public bool IsLaunch()
		{
			return m_launch;
		}

		/// <summary>
		/// Sends the blow at the whole party. It takes time seconds at speed 1.
		/// </summary>
		public void Launch(Vector3 from, float time, float speed, bool noHitEffect)
		{
			Begin(from, null, time, speed, noHitEffect);
		}

		/// <summary>
		/// Sends the blow at one party member. It takes time seconds at speed 1.
		/// </summary>
		public void Launch(Vector3 from, PartyMember target, float time, float speed)
		{
			Begin(from, target, time, speed, false);
		}

		/// <summary>
		/// Drops a blow still on its way, without showing its hit.
		/// </summary>
		public void Release()
		{
			if (m_effect != null)
			{
				m_effect.Release();
				m_effect = null;
			}
			m_launch = false;
			m_target = null;
		}

		private void Begin(Vector3 from, PartyMember target, float time, float speed, bool noHitEffect)
		{
			Release();
			m_from = from;
			m_target = target;
			m_noHitEffect = noHitEffect;
			m_time = 0f;
			m_duration = (speed > 0f) ? time / speed : time;
			m_launch = true;

			QuestDataManager manager = QuestDataManager.Instance;
			if (manager != null && manager.EffectPrefabTable != null)
			{
				QuestDataManager.eEffectID effectId = manager.GetEffectIdByName(GetEffectName(target == null));
				if (effectId != QuestDataManager.eEffectID.UNKNOWN)
				{
					m_effect = EffectManager.Instance.CreateEffect(manager.EffectPrefabTable[(int)effectId], from, Quaternion.identity, 1.0f, false);
				}
			}
		}

		/// <summary>
		/// ATTACK_FIRE, ATTACK_TREE, ATTACK_WATER or ATTACK_NONE, with _ALL for the whole party.
		/// </summary>
		private string GetEffectName(bool all)
		{
			string name;
			switch (m_element)
			{
			case BelratorGlobal.emElement.FIRE:		name = "ATTACK_FIRE";	break;
			case BelratorGlobal.emElement.TREE:		name = "ATTACK_TREE";	break;
			case BelratorGlobal.emElement.WATER:	name = "ATTACK_WATER";	break;
			default:								name = "ATTACK_NONE";	break;
			}
			return all ? name + "_ALL" : name;
		}

		/// <summary>
		/// Where the blow lands: the member hit, or the middle of the members still standing.
		/// </summary>
		private Vector3 GetTargetPosition()
		{
			if (m_target != null)
			{
				return m_target.GetEffectPosition();
			}
			Vector3 sum = Vector3.zero;
			int num = 0;
			QuestScene scene = QuestScene.Instance;
			if (scene != null)
			{
				for (int i = 0; i < scene.GetNumPartyMembers(); i++)
				{
					PartyMember member = scene.GetPartyMember(i);
					if (member != null && member.IsAlive)
					{
						sum += member.GetEffectPosition();
						num++;
					}
				}
			}
			return (num > 0) ? sum / num : m_from;
		}

		void Update()
		{
			if (!m_launch)
			{
				return;
			}
			m_time += Time.deltaTime;
			float t = (m_duration > 0f) ? m_time / m_duration : 1f;
			if (t > 1f)
			{
				t = 1f;
			}
			if (m_effect != null && m_effect.Model != null)
			{
				m_effect.Model.transform.position = Vector3.Lerp(m_from, GetTargetPosition(), t);
			}
			if (t >= 1f)
			{
				Hit();
			}
		}

		private void Hit()
		{
			PartyMember target = m_target;
			Release();

			Enemy attacker = (m_owner != null) ? m_owner.GetComponent<Enemy>() : null;
			if (target != null)
			{
				target.DamageEffect(attacker, m_damage, m_noHitEffect);
				return;
			}
			QuestScene scene = QuestScene.Instance;
			if (scene == null)
			{
				return;
			}
			for (int i = 0; i < scene.GetNumPartyMembers() && i < m_damageArray.Length; i++)
			{
				PartyMember member = scene.GetPartyMember(i);
				if (member != null)
				{
					member.DamageEffect(attacker, m_damageArray[i], m_noHitEffect);
				}
			}
		}
	}
}
