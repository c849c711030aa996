namespace LandeLor
{
	/// <summary>
	/// The HP bar of a party card and of an enemy of size S to L.
	/// </summary>
	public class clQGuiBtlCardHpBar : clQGuiBtlCardHpBarBase
	{
		public clQGuiBtlCardHpBar() { }

		protected override string PartName
		{
			get { return "card_hp_bar"; }
		}
	}
}
