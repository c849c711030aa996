/*
 * Plain record of a user's ID, name, level, leader monster and introduction.
 */
namespace LandeLor.Net
{
	public class ProtComFineUserInfo
	{
		public long UserId;
		public string UserName;
		public long UserLevel;
		public long LeaderMonstId;
		public string SelfIntroduction;
	}
}
