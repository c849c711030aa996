namespace LandeLor
{
	/// <summary>
	/// A reward as a reward slot shows it: its kind (LandeLor.Game.ItemType), id and count.
	/// </summary>
	public struct stItemInfo
	{
		public int ID;
		public int Type;
		public int Num;
	}
}
