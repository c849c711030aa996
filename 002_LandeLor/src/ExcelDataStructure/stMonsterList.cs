namespace ExcelDataStructure
{
	/// <summary>
	/// One row of the MonsterList table. BelratorGlobal reaches a row by the monster number (the
	/// last four digits of a monster id) as its index, so the table lists every number from 0 up,
	/// in order.
	/// </summary>
	public class stMonsterList
	{
		public uint		m_no;					// monster id
		public byte[]	m_name_msg_id = new byte[0];	// key of the name in the Monster_name bank
		public int		m_rarity;				// 1-5
		public uint		m_element_no;			// BelratorGlobal.emElement
		public int		m_attack_type;			// BelratorGlobal.emAttackType
		public int		m_size;					// EnemyData.eEnemySize, when it appears as an enemy
		public int		m_cost;					// party cost as a main card
		public int		m_ability_cost;			// party cost as a support card
		public int		m_grow_up_type_no;		// growth curve column (1-3) of the MonstGrowUpRate tables
		public int		m_Lv1_HP;
		public int		m_LvMax_HP;
		public int		m_Lv1_Atk;
		public int		m_LvMax_Atk;
		public uint		m_ans_skil_id;			// quick magic, cast on a right answer; 0 for none
		public uint		m_special_skil_id;		// charge magic; 0 for none
		public uint		m_slot1_ability_id;		// own ability
		public uint		m_slot2_ability_id;		// ability given to a main card from support slot 1
		public uint		m_slot3_ability_id;		// ability given to a main card from support slot 2
		public uint		m_ahead_evolve_id;		// the monster it evolves into; 0 ends the chain

		/// <summary>
		/// Name of the monster's model, and of the asset bundle that holds it ("Mdl" + name +
		/// ".xab"): "MO" and the four-digit monster number, e.g. "MO0045".
		/// </summary>
		public string ModelName
		{
			get { return "MO" + (m_no % 10000).ToString("D4"); }
		}

		public static stMonsterList[] Create(byte[] data)
		{
			return TableReader.Read<stMonsterList>(data);
		}
	}
}
