using UnityEngine;

namespace LandeLor.Game
{
	/// <summary>
	/// The battlefields, indexed by the stage number the quest start gives (QuestData.StageNo).
	/// </summary>
	public static class StageDataTable
	{
		public const int STAGE_NUM = 32;

		public static StageData[] data = CreateData();

		private static StageData[] CreateData()
		{
			StageData[] stages = new StageData[STAGE_NUM];
			for (int i = 0; i < stages.Length; i++)
			{
				// Every stage is lit white; the stage model carries its own colours.
				stages[i] = new StageData(new Color(1f, 1f, 1f, 1f));
			}
			return stages;
		}
	}
}
