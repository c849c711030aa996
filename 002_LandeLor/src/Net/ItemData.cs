/*
 * Plain item record; ID, Kind and RelationID are strings, and the rest are longs.
 */
using UnityEngine;

namespace LandeLor.Net {
	//アイテムデータ
	public class ItemData {
		public string		ID;
		public long     Jems;
		public long     Status;
		public string		Kind;
		public long     Remain;
		public string		RelationID;
	}
}
