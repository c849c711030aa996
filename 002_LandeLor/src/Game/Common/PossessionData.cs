namespace LandeLor.Game.Common
{
	/// <summary>
	/// One owned monster as a character list shows it, with the marks its panel carries.
	/// </summary>
	public class PossessionData
	{
		public CardData _info;
		/// <summary>In the party being edited.</summary>
		public bool _inParty;
		/// <summary>Ticked in the list.</summary>
		public bool _use;
	}
}
