namespace ExcelDataStructure
{
	/// <summary>
	/// One row of the QuickMagicTable table: a quick magic, named in the Qm_name bank (qm_id_&lt;id&gt;) and
	/// described in Qm_comment (qm_com_&lt;comment id&gt;). The five params are the numbers its comment
	/// text shows.
	/// </summary>
	public class stQuickMagicTable
	{
		public int		m_id;
		public int		m_comment_id;
		public int		m_param_1;
		public int		m_param_2;
		public int		m_param_3;
		public int		m_param_4;
		public int		m_param_5;

		public static stQuickMagicTable[] Create(byte[] data)
		{
			return TableReader.Read<stQuickMagicTable>(data);
		}
	}
}
