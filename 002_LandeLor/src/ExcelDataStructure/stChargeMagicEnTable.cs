namespace ExcelDataStructure
{
	/// <summary>
	/// One row of the ChargeMagicEnTable table: an enemy's charge magic. The battle scripts read
	/// its type and params through ChargeMagic.
	/// </summary>
	public class stChargeMagicEnTable
	{
		public int		m_id;
		public int		m_type;					// kind of effect, read by the battle scripts
		public int		m_comment_id;
		public int		m_param_1;
		public int		m_param_2;
		public int		m_param_3;
		public int		m_param_4;
		public int		m_param_5;

		public static stChargeMagicEnTable[] Create(byte[] data)
		{
			return TableReader.Read<stChargeMagicEnTable>(data);
		}
	}
}
