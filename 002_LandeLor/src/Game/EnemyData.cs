using UnityEngine;

namespace LandeLor.Game
{
	/// <summary>
	/// One enemy of a quest wave: its battle values from the server's enemy info, its looks
	/// (size, element, attack type, model) from the monster table.
	/// </summary>
	public class EnemyData
	{
		public enum eEnemySize
		{
			S = 0,
			M,
			L,
			LL,
		}

		private ExcelDataStructure.stMonsterList m_monster;
		// Counts unloads, so a model that arrives after its wave was unloaded is dropped.
		private int m_unload_count;

		public EnemyData(ExcelDataStructure.stMonsterList monster, QuestData.EnemyInfo info)
		{
			m_monster = monster;

			ID = (int)info.Id;
			Size = (eEnemySize)monster.m_size;
			Attribute = (BelratorGlobal.emElement)monster.m_element_no;
			AttackType = (BelratorGlobal.emAttackType)monster.m_attack_type;

			HP = info.HP;
			STR = info.STR;
			IsAttackAll = info.IsAll;
			AttackTargetType = info.AttackTargetType;
			FirstAttackTurn = info.FirstAttackTurn;
			AttackInterval = info.AttackInterval;
			ChargeMagicID = info.ChargeMagicID;
			ChargeMagicFirstTurn = info.ChargeMagicFirstTurn;
			ChargeMagicInterval = info.ChargeMagicInterval;
		}

		/// <summary>Monster id.</summary>
		public int ID { get; private set; }
		public eEnemySize Size { get; private set; }
		public BelratorGlobal.emElement Attribute { get; private set; }
		public BelratorGlobal.emAttackType AttackType { get; private set; }
		public int HP { get; private set; }
		public int STR { get; private set; }
		/// <summary>Whether its attacks hit the whole party.</summary>
		public bool IsAttackAll { get; private set; }
		/// <summary>How it picks its target; read by the battle scripts.</summary>
		public int AttackTargetType { get; private set; }
		/// <summary>Turns before its first attack.</summary>
		public int FirstAttackTurn { get; private set; }
		/// <summary>Turns between later attacks.</summary>
		public int AttackInterval { get; private set; }
		/// <summary>Charge magic id; 0 or less for none.</summary>
		public int ChargeMagicID { get; private set; }
		public int ChargeMagicFirstTurn { get; private set; }
		public int ChargeMagicInterval { get; private set; }

		/// <summary>The model, once LoadModel has fetched it.</summary>
		public GameObject Prefab { get; set; }

		/// <summary>
		/// Asks for the model bundle ("Mdl" + model name + ".xab"); Prefab is set when it arrives.
		/// </summary>
		public void LoadModel(AssetBundleRequests requests)
		{
			if (Prefab != null)
			{
				return;
			}
			string modelName = m_monster.ModelName;
			int unloadCount = m_unload_count;
			requests.Request("Mdl" + modelName + ".xab", (AssetBundleRequest req) => {
				if (unloadCount == m_unload_count)
				{
					Prefab = CardData.FindModel(req, modelName);
				}
			}, true);
		}

		/// <summary>
		/// Lets go of the model when its wave is over; LoadModel fetches it again if needed.
		/// </summary>
		public void UnloadModel()
		{
			m_unload_count++;
			Prefab = null;
		}
	}
}
