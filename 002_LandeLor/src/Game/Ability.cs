using LanbeTix;

namespace LandeLor.Game
{
	/// <summary>
	/// An ability a battler has, with the row of the Ability table that gives its values.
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
	}
}
