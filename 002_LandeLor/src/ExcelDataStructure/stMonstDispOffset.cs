namespace ExcelDataStructure
{
	/// <summary>
	/// One row of the MonstDispOffset table: where the camera stands, and for how long, while a
	/// monster casts its charge magic. Rows are reached by monster number, as in MonsterList;
	/// values are in thousandths (1500 is 1.5).
	/// </summary>
	public class stMonstDispOffset
	{
		public int		m_cm_x;
		public int		m_cm_y;
		public int		m_cm_z;
		public int		m_cm_time;

		public static stMonstDispOffset[] Create(byte[] data)
		{
			return TableReader.Read<stMonstDispOffset>(data);
		}
	}
}
