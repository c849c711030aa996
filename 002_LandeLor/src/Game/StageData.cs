using UnityEngine;

namespace LandeLor.Game
{
	/// <summary>
	/// One battlefield: its model, loaded per quest by QuestDataManager, and the colour of the
	/// light over it.
	/// </summary>
	public class StageData
	{
		public StageData(Color environmentColor)
		{
			EnvironmentColor = environmentColor;
		}

		/// <summary>The stage model ("ST" and the three-digit stage number), once loaded.</summary>
		public GameObject Prefab { get; set; }

		public Color EnvironmentColor { get; private set; }
	}
}
