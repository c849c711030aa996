using LanbeTix;

namespace LandeLor.Game
{
	/// <summary>
	/// An ability a battler has, with the row of the Ability table that gives its values. The
	/// battle scripts read its type and params to apply it.
	/// </summary>
	public class Ability
	{
		private int m_id;
		private int m_level;
		private ExcelDataStructure.stAbility m_table;

		public Ability(int id, int level)
		{
			m_id = id;
			m_level = level;
			m_table = Singleton<BelratorGlobal>.Instance.FindAbility(id);
		}

		public Ability(int id) : this(id, 1)
		{
		}

		public int ID
		{
			get { return m_id; }
		}

		public int Level
		{
			get { return m_level; }
		}

		/// <summary>Kind of effect; -1 when the table has no such ability.</summary>
		public int Type
		{
			get { return (m_table != null) ? m_table.m_type : -1; }
		}

		/// <summary>Param 1 to 5 of the table row; 0 when the table has no such ability.</summary>
		public int GetParam(int no)
		{
			if (m_table == null)
			{
				return 0;
			}
			switch (no)
			{
			case 1: return m_table.m_param_1;
			case 2: return m_table.m_param_2;
			case 3: return m_table.m_param_3;
			case 4: return m_table.m_param_4;
			case 5: return m_table.m_param_5;
			}
			return 0;
		}
	}
}
