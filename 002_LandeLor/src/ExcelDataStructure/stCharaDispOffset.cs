namespace ExcelDataStructure
{
	/// <summary>
	/// One row of the CharaDispOffset table: the same camera offsets as MonstDispOffset, for the
	/// story characters. Values are in thousandths.
	/// </summary>
	public class stCharaDispOffset
	{
		public int		m_cm_x;
		public int		m_cm_y;
		public int		m_cm_z;
		public int		m_cm_time;

		public static stCharaDispOffset[] Create(byte[] data)
		{
			return TableReader.Read<stCharaDispOffset>(data);
		}
	}
}
