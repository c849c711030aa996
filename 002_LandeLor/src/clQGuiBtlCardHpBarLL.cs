namespace LandeLor
{
	/// <summary>
	/// The long HP bar of an enemy of size LL.
	/// </summary>
	public class clQGuiBtlCardHpBarLL : clQGuiBtlCardHpBarBase
	{
		public clQGuiBtlCardHpBarLL() { }

		protected override string PartName
		{
			get { return "card_hp_bar_ll"; }
		}
	}
}
