/*
 * Plain record of one monster's IDs, level and stat values.
 */
namespace LandeLor.Net
{
	public class MyHelperInfo
	{
		public long UniqueId;
		public long MonsterId;
		public long MonsterLevel;
		public long Favorite;
		public long InPatyNo;
		public long Hp;
		public long Atk;
	}
}
