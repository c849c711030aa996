namespace LandeLor.Game
{
	/// <summary>
	/// Kinds of things a player can be given, numbered as the server numbers them (the same as
	/// tbl.QuestRewardTable.emRewardKind).
	/// </summary>
	public enum ItemType : int
	{
		Monster = 1,
		Medal = 2,
		Item = 3,
	}
}
