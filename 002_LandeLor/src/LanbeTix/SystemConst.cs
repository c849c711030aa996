namespace LanbeTix
{
	/// <summary>
	/// The languages and countries that the platform reads from the device's locale.
	/// </summary>
	public class SystemConst
	{
		public enum Language
		{
			Japanese,
			English,
			French,
			German,
			Italian,
			Chinese_zh_Hans,
			Chinese_zh_Hant,
			Korean,
		}

		public enum Country
		{
			Japan,
			UnitedStates,
			UnitedKingdom,
			France,
			Italy,
			Germany,
			Korea,
			China,
			Taiwan,
		}
	}
}
