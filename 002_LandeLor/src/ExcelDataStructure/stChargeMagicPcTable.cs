namespace ExcelDataStructure
{
	/// <summary>
	/// One row of the ChargeMagicPcTable table: a player's charge magic, named in the Cm_name bank
	/// (cm_id_&lt;id&gt;) and described in Cm_comment (cm_com_&lt;comment id&gt;). The five params are the numbers its comment
	/// text shows.
	/// </summary>
	public class stChargeMagicPcTable
	{
		public int		m_id;
		public int		m_comment_id;
		public int		m_param_1;
		public int		m_param_2;
		public int		m_param_3;
		public int		m_param_4;
		public int		m_param_5;

		public static stChargeMagicPcTable[] Create(byte[] data)
		{
			return TableReader.Read<stChargeMagicPcTable>(data);
		}
	}
}
