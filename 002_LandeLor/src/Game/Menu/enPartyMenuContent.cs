namespace LandeLor.Game.Menu
{
	/// <summary>
	/// The buttons of the party menu, in their order on the menu; each opens its local scene.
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
