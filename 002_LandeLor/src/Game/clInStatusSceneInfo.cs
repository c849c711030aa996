namespace LandeLor.Game
{
	/// <summary>
	/// What the profile (status) scene shows: set before it opens.
	/// </summary>
	public class clInStatusSceneInfo
	{
		/// <summary>The user whose profile to show; the player's own id for the own profile.</summary>
		public long UserId { get; set; }
	}
}
