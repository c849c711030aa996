using System.Collections.Generic;

namespace LandeLor.Game.Common
{
	/// <summary>
	/// Orders of a monster list. The values are saved as a byte and sent to the server as its
	/// sort order, so they keep their numbers.
	/// </summary>
	public static class clSortMonster
	{
		public enum SortType : byte
		{
			eSort_New = 0,		// newest first
			eSort_Rarity_H,		// highest rarity first
			eSort_Rarity_L,
			eSort_Lv_H,			// highest level first
			eSort_Lv_L,
			eSort_Cost_H,		// highest cost first
			eSort_Cost_L,
			eSort_Hp,			// most HP first
			eSort_Atk,			// most attack first
		}

		/// <summary>
		/// Sorts the list in place. Monsters that are level on the chosen value keep the order of
		/// their monster id, then the newest first, so the order is the same every time.
		/// </summary>
		public static void Sort(List<PossessionData> list, SortType type)
		{
			list.Sort((a, b) => {
				int ret = Compare(a._info, b._info, type);
				if (ret == 0)
				{
					ret = a._info.ID.CompareTo(b._info.ID);
				}
				if (ret == 0)
				{
					ret = b._info.UniqueID.CompareTo(a._info.UniqueID);
				}
				return ret;
			});
		}

		private static int Compare(CardData a, CardData b, SortType type)
		{
			switch (type)
			{
			case SortType.eSort_New:
				// A box gets ever larger unique ids, so the largest is the newest.
				return b.UniqueID.CompareTo(a.UniqueID);
			case SortType.eSort_Rarity_H:
				return b.Rarity.CompareTo(a.Rarity);
			case SortType.eSort_Rarity_L:
				return a.Rarity.CompareTo(b.Rarity);
			case SortType.eSort_Lv_H:
				return b.Lv.CompareTo(a.Lv);
			case SortType.eSort_Lv_L:
				return a.Lv.CompareTo(b.Lv);
			case SortType.eSort_Cost_H:
				return b.Cost.CompareTo(a.Cost);
			case SortType.eSort_Cost_L:
				return a.Cost.CompareTo(b.Cost);
			case SortType.eSort_Hp:
				return b.HP.CompareTo(a.HP);
			case SortType.eSort_Atk:
				return b.STR.CompareTo(a.STR);
			}
			return 0;
		}
	}
}
