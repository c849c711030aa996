namespace LandeLor.Game
{
	/// <summary>
	/// State the summon (gacha) screens share while they run. They keep it in their scripts, so
	/// nothing here is read from C#.
	/// </summary>
	public class clSummonInfo
	{
	}
}
