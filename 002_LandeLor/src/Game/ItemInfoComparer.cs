/*
 * Orders item entries by ascending DispOrder, returning the difference of the two values cast to
 * int.
 */
using System.Collections.Generic;

using LandeLor.Net;

namespace LandeLor.Game
{
    public class ItemInfoComparer : IComparer<ItemTop.Response.ItemInfo>
    {
        public ItemInfoComparer()
        {
        }
        public int Compare(ItemTop.Response.ItemInfo x, ItemTop.Response.ItemInfo y)
        {
            return (int)(x.DispOrder - y.DispOrder);
        }

    }
}
