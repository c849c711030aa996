namespace Quest
{
	/// <summary>
	/// Summon (gacha) data of a monster as the summon screens show it.
	/// </summary>
	public class SummonData
	{
		/// <summary>
		/// The skill slots of the summon detail panel, in button order: quick magic, charge
		/// magic, then ability.
		/// </summary>
		public enum emSummonDetailsMagicType : int
		{
			Quick = 0,
			Charge,
			Ability,
			MAX
		}
	}
}
