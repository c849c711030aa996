namespace LandeLor.Game.Common
{
	/// <summary>
	/// A monster card placed somewhere: in the box, or in a party slot.
	/// </summary>
	public class Card
	{
		public CardData Data { get; set; }
	}
}
