using System.Collections.Generic;

namespace LandeLor.Game.Common
{
	/// <summary>
	/// Filters of a monster list by element. A value other than eRefine_All is the element number
	/// the server filters by.
	/// </summary>
	public static class clRefineMonster
	{
		public enum RefineType
		{
			eRefine_All = 0,
			eRefine_Fire = (int)BelratorGlobal.emElement.FIRE,
			eRefine_Water = (int)BelratorGlobal.emElement.WATER,
			eRefine_Tree = (int)BelratorGlobal.emElement.TREE,
			eRefine_None = (int)BelratorGlobal.emElement.NONE,
		}

		/// <summary>
		/// A new list of the monsters that pass the filter, in the order given. Entries that are
		/// not monsters (an id of 0 or less, such as a list's "remove" entry) are left out.
		/// </summary>
		public static List<PossessionData> Refine(List<PossessionData> list, RefineType type)
		{
			List<PossessionData> ret = new List<PossessionData>();
			foreach (PossessionData item in list)
			{
				if (item._info == null || item._info.ID <= 0)
				{
					continue;
				}
				if (type != RefineType.eRefine_All && (int)item._info.Attribute != (int)type)
				{
					continue;
				}
				ret.Add(item);
			}
			return ret;
		}
	}
}
