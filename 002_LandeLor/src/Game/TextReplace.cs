using LanbeTix;

namespace LandeLor.Game
{
	/// <summary>
	/// Fills and adapts texts and names for the player's region.
	/// </summary>
	public class TextReplace : Singleton<TextReplace>
	{
		/// <summary>The name of the region's own version of a texture pack.</summary>
		public string AddRegionName(string packName)
		{
			return packName + "_" + AppEnvAlt.Region.ToLower();
		}
	}
}
