namespace ExcelDataStructure
{
	/// <summary>
	/// One row of the Ability table: an ability, named in the Ab_name bank (ab_id_&lt;id&gt;) and described
	/// in Ab_comment (ab_com_&lt;comment id&gt;). The five params are the numbers its comment
	/// text shows.
	/// </summary>
	public class stAbility
	{
		public int		m_id;
		public int		m_type;				// kind of effect, read by the battle scripts
		public int		m_comment_id;
		public int		m_param_1;
		public int		m_param_2;
		public int		m_param_3;
		public int		m_param_4;
		public int		m_param_5;

		public static stAbility[] Create(byte[] data)
		{
			return TableReader.Read<stAbility>(data);
		}
	}
}
