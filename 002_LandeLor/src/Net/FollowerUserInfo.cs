/*
 * Same shape as FollowUserInfo, except that FollowerId takes the place of FollowId.
 */
namespace LandeLor.Net
{
	public class FollowerUserInfo
	{
		public long FollowerId;
		public long UserId;
		public string UserName;
		public long EachFollowFlag;
		public long UserLevel;
		public long LeaderMonstId;
		public string SelfIntroduction;
	}
}
