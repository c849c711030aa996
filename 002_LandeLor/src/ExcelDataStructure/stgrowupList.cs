namespace ExcelDataStructure
{
	/// <summary>
	/// One row of a MonstGrowUpRate table (one table per rarity): how far a monster at this level
	/// has grown from its Lv1 stats towards its max-level stats, in ten-thousandths, for each of
	/// the three growth curves. Row N-1 is level N, so the row count is the level cap.
	/// </summary>
	public class stgrowupList
	{
		public int		m_rate_1;
		public int		m_rate_2;
		public int		m_rate_3;

		public static stgrowupList[] Create(byte[] data)
		{
			return TableReader.Read<stgrowupList>(data);
		}
	}
}
