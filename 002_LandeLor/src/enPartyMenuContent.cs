namespace LandeLor
{
	/// <summary>
	/// The six buttons of the party menu. PartyScene walks them as 0 to 5, so they stay contiguous
	/// from 0 in the order of the menu's buttons.
	/// </summary>
	public enum enPartyMenuContent
	{
		eContent_Edit = 0,
		eContent_Train,
		eContent_Evolve,
		eContent_Sell,
		eContent_Book,
		eContent_Item,
	}
}
