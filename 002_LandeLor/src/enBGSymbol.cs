namespace LandeLor
{
	/// <summary>
	/// The symbol shown on the menu background, by menu.
	/// </summary>
	public enum enBGSymbol
	{
		eSymbol_Party,
		eSymbol_Summon,
		eSymbol_Shop,
		eSymbol_MyMenu,
	}
}
