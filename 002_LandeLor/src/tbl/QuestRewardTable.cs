namespace tbl
{
	/// <summary>
	/// Quest reward table. A reward names its kind by number; item icons, reward lists and
	/// BelratorGlobal.GetItemName share the numbering with LandeLor.Game.ItemType.
	/// </summary>
	public class QuestRewardTable
	{
		public enum emRewardKind : int
		{
			Monster = 1,
			Medal = 2,
			Item = 3,
		}
	}
}
