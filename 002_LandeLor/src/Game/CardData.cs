using UnityEngine;
using LanbeTix;

namespace LandeLor.Game
{
	/// <summary>
	/// A monster card: one owned monster with its level and stats, or a party member of a quest.
	/// The resume save writes the fourteen battle values (ID to AbilityLv) as 4-byte ints, so they
	/// stay int.
	/// </summary>
	public class CardData
	{
		/// <summary>Support slots a main card takes abilities from.</summary>
		public const int ADD_ABILITY_NUM = 2;

		/// <summary>
		/// The ability a support monster lends its main card; -1 in both for an empty slot.
		/// </summary>
		public class AddAbilityInfo
		{
			public int MonsterID = -1;
			public int AbilityID = -1;

			public void Clear()
			{
				MonsterID = -1;
				AbilityID = -1;
			}
		}

		private AddAbilityInfo[] m_add_ability;

		public CardData()
		{
			m_add_ability = new AddAbilityInfo[ADD_ABILITY_NUM];
			for (int i = 0; i < m_add_ability.Length; i++)
			{
				m_add_ability[i] = new AddAbilityInfo();
			}
			AbilityLv = 1;
		}

		/// <summary>Monster id.</summary>
		public int ID { get; set; }
		/// <summary>The server's id of this owned monster.</summary>
		public int UniqueID { get; set; }
		public int Lv { get; set; }
		public int MaxLv { get; set; }
		public int HP { get; set; }
		public int STR { get; set; }
		/// <summary>1 when the player marked it as a favourite.</summary>
		public int Favorite { get; set; }
		public int Rarity { get; set; }
		/// <summary>Party cost as a main card.</summary>
		public int Cost { get; set; }
		/// <summary>Party cost as a support card.</summary>
		public int AbilityCost { get; set; }
		public BelratorGlobal.emElement Attribute { get; set; }
		public BelratorGlobal.emAttackType AttackType { get; set; }
		/// <summary>Charge magic id; 0 for none.</summary>
		public int ChargeMagicID { get; set; }
		/// <summary>Quick magic id; 0 for none.</summary>
		public int QuickMagicID { get; set; }
		/// <summary>Own ability id; 0 for none.</summary>
		public int AbilityID { get; set; }
		public int AbilityLv { get; set; }

		public AddAbilityInfo[] AddAbility
		{
			get { return m_add_ability; }
		}

		/// <summary>The monster's model, once LoadModel has fetched it.</summary>
		public GameObject Prefab { get; set; }

		/// <summary>
		/// Fills the card from the master tables for a monster at a level: rarity, level cap,
		/// element, attack type, costs, skills, and HP and attack from the growth tables. The
		/// unique id, favourite mark and support abilities are cleared. A monster missing from the
		/// tables keeps only its id and level.
		/// </summary>
		public void SetDefaultData(int monsterId, int level)
		{
			BelratorGlobal global = Singleton<BelratorGlobal>.Instance;

			ID = monsterId;
			Lv = level;
			UniqueID = 0;
			Favorite = 0;
			AbilityLv = 1;
			for (int i = 0; i < m_add_ability.Length; i++)
			{
				m_add_ability[i].Clear();
			}

			ExcelDataStructure.stMonsterList row = global.GetExcelMonsterData(monsterId);
			if (row == null)
			{
				Rarity = 0;
				MaxLv = level;
				HP = 0;
				STR = 0;
				Cost = 0;
				AbilityCost = 0;
				Attribute = BelratorGlobal.emElement.UNKONWN;
				AttackType = BelratorGlobal.emAttackType.NORMAL;
				ChargeMagicID = 0;
				QuickMagicID = 0;
				AbilityID = 0;
				return;
			}

			Rarity = row.m_rarity;
			MaxLv = global.GetMaxLevel(row.m_rarity);
			HP = global.CalcMonsterHp(monsterId, level);
			STR = global.CalcMonsterAtk(monsterId, level);
			Cost = row.m_cost;
			AbilityCost = row.m_ability_cost;
			Attribute = (BelratorGlobal.emElement)row.m_element_no;
			AttackType = (BelratorGlobal.emAttackType)row.m_attack_type;
			ChargeMagicID = (int)row.m_special_skil_id;
			QuickMagicID = (int)row.m_ans_skil_id;
			AbilityID = (int)row.m_slot1_ability_id;
		}

		/// <summary>
		/// Makes this card a copy of another, support abilities included, so that later changes to
		/// the source leave it alone.
		/// </summary>
		public void Copy(CardData src)
		{
			ID = src.ID;
			UniqueID = src.UniqueID;
			Lv = src.Lv;
			MaxLv = src.MaxLv;
			HP = src.HP;
			STR = src.STR;
			Favorite = src.Favorite;
			Rarity = src.Rarity;
			Cost = src.Cost;
			AbilityCost = src.AbilityCost;
			Attribute = src.Attribute;
			AttackType = src.AttackType;
			ChargeMagicID = src.ChargeMagicID;
			QuickMagicID = src.QuickMagicID;
			AbilityID = src.AbilityID;
			AbilityLv = src.AbilityLv;
			for (int i = 0; i < m_add_ability.Length; i++)
			{
				m_add_ability[i].MonsterID = src.m_add_ability[i].MonsterID;
				m_add_ability[i].AbilityID = src.m_add_ability[i].AbilityID;
			}
			Prefab = src.Prefab;
		}

		/// <summary>
		/// Asks for the monster's model bundle; Prefab is set when it arrives. Nothing is asked
		/// when the model is already there or the monster is not in the tables.
		/// </summary>
		public void LoadModel(AssetBundleRequests requests)
		{
			if (Prefab != null)
			{
				return;
			}
			ExcelDataStructure.stMonsterList row = Singleton<BelratorGlobal>.Instance.GetExcelMonsterData(ID);
			if (row == null)
			{
				return;
			}
			string modelName = row.ModelName;
			requests.Request("Mdl" + modelName + ".xab", (AssetBundleRequest req) => {
				Prefab = FindModel(req, modelName);
			}, true);
		}

		/// <summary>
		/// The model of that name in a loaded bundle, or its first model when none is so named;
		/// null when the bundle failed or holds no model.
		/// </summary>
		public static GameObject FindModel(AssetBundleRequest req, string modelName)
		{
			if (req.HasError())
			{
				return null;
			}
			GameObject first = null;
			for (int i = 0; i < req.Response.Objects.Count; i++)
			{
				GameObject obj = req.Response.Objects[i] as GameObject;
				if (obj == null)
				{
					continue;
				}
				if (obj.name == modelName)
				{
					return obj;
				}
				if (first == null)
				{
					first = obj;
				}
			}
			return first;
		}
	}
}
