namespace LandeLor.Game
{
	/// <summary>
	/// Fixed limits of the game.
	/// </summary>
	public class clDefineInfo
	{
		/// <summary>
		/// Most monsters a box can ever hold, whatever the player's own box size; the
		/// character-icon pool is made this big.
		/// </summary>
		public readonly int RULE_HOLDER_MAX = 200;
	}
}
