namespace ExcelDataStructure
{
	/// <summary>
	/// One row of the RarityRate table: the chance, in ten-thousandths, that a summon gives a
	/// monster of this rarity.
	/// </summary>
	public class stRarityRate
	{
		public int		m_rarity;
		public int		m_rate;

		public static stRarityRate[] Create(byte[] data)
		{
			return TableReader.Read<stRarityRate>(data);
		}
	}
}
