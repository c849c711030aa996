using System;
using UnityEngine;

namespace LandeLor.Game
{
	/// <summary>
	/// A party member on the battle field: the model of one party card, with the card's HP,
	/// attack and abilities. Enemies hit it through Damage, the enemy's attack effect shows the
	/// hit through DamageEffect when it lands, and the quest script is told when it falls
	/// (PartyMemberDead).
	/// </summary>
	public class PartyMember : ModelBase
	{
		/// <summary>Abilities: the card's own, then those its two supports lend it.</summary>
		public const int ABILITY_NUM = 1 + CardData.ADD_ABILITY_NUM;

		private int			m_no;
		private CardData	m_cardData;
		private int			m_hp;
		private int			m_hpMax;
		private int			m_hpView;
		private int			m_str;
		private Ability[]	m_ability = new Ability[ABILITY_NUM];
		private float		m_damageRatio = 1f;
		private float		m_customDamage = -1f;
		private string		m_customHitEffect;
		private float		m_hpSuctionRatio;
		private Transform	m_effNode;

		/// <summary>
		/// Places the card's model and makes it a party member; null when the model cannot be
		/// placed. The script moves it to its place on the field.
		/// </summary>
		public static PartyMember Create(int no, CardData data)
		{
			GameObject obj;
			if (data.Prefab != null)
			{
				obj = UnityEngine.Object.Instantiate(data.Prefab, Vector3.zero, Quaternion.identity) as GameObject;
			}
			else
			{
				obj = new GameObject("PartyMember" + no);
			}
			if (obj == null)
			{
				return null;
			}
			PartyMember member = obj.AddComponent<PartyMember>();
			member.Initialize(no, data);
			return member;
		}

		/// <summary>
		/// Takes the member and its model off the field.
		/// </summary>
		public static void DestroyFromScene(PartyMember obj)
		{
			if (obj)
			{
				if (obj.m_model != null)
				{
					UnityEngine.Object.Destroy(obj.m_model);
					obj.m_model = null;
				}
			}
		}

		private void Initialize(int no, CardData data)
		{
			m_model = gameObject;
			m_no = no;
			m_cardData = data;
			m_hpMax = data.HP;
			m_hp = m_hpMax;
			m_hpView = m_hpMax;
			m_str = data.STR;
			m_effNode = FindNode("eff_00");

			SetLayer(BelratorGlobal.Layer.Character);

			m_ability[0] = (data.AbilityID > 0) ? new Ability(data.AbilityID, data.AbilityLv) : null;
			for (int i = 0; i < CardData.ADD_ABILITY_NUM; i++)
			{
				int id = data.AddAbility[i].AbilityID;
				m_ability[1 + i] = (id > 0) ? new Ability(id) : null;
			}
		}

		public BelratorGlobal.emElement Attribute
		{
			get { return m_cardData.Attribute; }
		}

		public BelratorGlobal.emAttackType AttackType
		{
			get { return m_cardData.AttackType; }
		}

		public int HPMAX
		{
			get { return m_hpMax; }
			set { m_hpMax = value; }
		}

		/// <summary>
		/// Setting HP also sets the shown HP, with no hit shown.
		/// </summary>
		public int HP
		{
			get { return m_hp; }
			set
			{
				m_hp = value;
				m_hpView = m_hp;
			}
		}

		public int STR
		{
			get { return m_str; }
			set { m_str = value; }
		}

		public bool IsAlive
		{
			get { return m_hp > 0; }
		}

		/// <summary>
		/// Damage its next attack deals instead of the formula's; negative for none.
		/// </summary>
		public float CustomDamage
		{
			get { return m_customDamage; }
			set { m_customDamage = value; }
		}

		/// <summary>
		/// Effect name (an eEffectID name) its hits show instead of the one its element and attack
		/// type choose; null for none.
		/// </summary>
		public string CustomHitEffect
		{
			get { return m_customHitEffect; }
			set { m_customHitEffect = value; }
		}

		/// <summary>
		/// Share of the damage it deals that it drains back as HP; 0 for none.
		/// </summary>
		public float HPSuctionRatio
		{
			get { return m_hpSuctionRatio; }
			set { m_hpSuctionRatio = value; }
		}

		/// <summary>
		/// Clears what lasts one turn: the forced damage, hit effect and drain.
		/// </summary>
		public void TurnStart()
		{
			m_customDamage = -1f;
			m_customHitEffect = null;
			m_hpSuctionRatio = 0f;
		}

		/// <summary>
		/// An enemy's blow: takes the HP at once and returns the damage. With effectEnable the hit
		/// is shown now; otherwise the attack effect shows it when it lands.
		/// </summary>
		public int Damage(Enemy attacker, bool effectEnable)
		{
			int damage = CalcDamage(attacker);
			if (damage < 0)
			{
				damage = 0;
			}

			m_hp -= damage;
			if (m_hp < 0)
			{
				m_hp = 0;
			}

			if (effectEnable)
			{
				DamageEffect(attacker, damage);
			}
			return damage;
		}

		/// <summary>
		/// The damage an enemy's blow deals: the enemy's forced damage when it has one, else the
		/// enemy's attack times its ratios, its ratio
		/// against this member's element and this member's damage ratio.
		/// </summary>
		public int CalcDamage(Enemy attacker)
		{
			if (attacker.CustomDamage >= 0)
			{
				return (int)attacker.CustomDamage;
			}
			float damage = attacker.STR * attacker.AttackRatio * attacker.AttackRatioBase
						 * attacker.GetAttributeAttackRatio(Attribute) * m_damageRatio;
			return (int)damage;
		}

		/// <summary>
		/// Shows a blow landing: the shown HP follows, the hit effect plays at the member, and a
		/// member whose shown HP reaches 0 falls.
		/// </summary>
		public void DamageEffect(Enemy attacker, int damage, bool noHitEffect = false)
		{
			if (m_hpView <= 0)
			{
				return;
			}
			m_hpView -= damage;
			if (m_hpView < m_hp)
			{
				m_hpView = m_hp;
			}

			if (!noHitEffect && attacker != null && QuestDataManager.Instance != null)
			{
				QuestDataManager.eEffectID effectId = QuestDataManager.eEffectID.UNKNOWN;
				if (attacker.CustomHitEffect != null)
				{
					effectId = QuestDataManager.Instance.GetEffectIdByName(attacker.CustomHitEffect);
				}
				if (effectId == QuestDataManager.eEffectID.UNKNOWN)
				{
					effectId = QuestDataManager.Instance.GetHitEffectId(attacker.Attribute, attacker.AttackType);
				}
				CreateEffect(QuestDataManager.Instance.EffectPrefabTable[(int)effectId], 1.0f, true);
			}

			if (m_hpView <= 0)
			{
				Dead();
			}
		}

		/// <summary>
		/// Heals up to full HP and returns how much was healed.
		/// </summary>
		public int Heal(int hp)
		{
			int before = m_hp;
			m_hp += hp;
			if (m_hp > m_hpMax)
			{
				m_hp = m_hpMax;
			}
			m_hpView = m_hp;
			return m_hp - before;
		}

		/// <summary>
		/// Tells the quest script that the member has fallen.
		/// </summary>
		public void Dead()
		{
			if (QuestScene.Instance != null)
			{
				QuestScene.Instance.Dead(this);
			}
		}

		/// <summary>
		/// Where effects on the member play: its "eff_00" node, or its root.
		/// </summary>
		public Vector3 GetEffectPosition()
		{
			if (m_effNode != null)
			{
				return m_effNode.position;
			}
			return m_model.transform.position;
		}

		public EffectModel CreateEffect(GameObject prefab, float scale = 1.0f, bool autoDestruct = true)
		{
			return EffectManager.Instance.CreateEffect(prefab, GetEffectPosition(), Quaternion.identity, scale, autoDestruct);
		}
	}
}
