/*
 * Plain data for one followed user, including a mutual-follow flag.
 */
namespace LandeLor.Net
{
	public class FollowUserInfo
	{
		public long FollowId;
		public long UserId;
		public string UserName;
		public long EachFollowFlag;
		public long UserLevel;
		public long LeaderMonstId;
		public string SelfIntroduction;
	}
}
