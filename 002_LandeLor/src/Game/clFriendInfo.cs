namespace LandeLor.Game
{
	/// <summary>
	/// The user whose forum page or profile is being opened from My Menu.
	/// </summary>
	public class clFriendInfo
	{
		public long FollowId { get; set; }
		public long UserId { get; set; }
		public string UserName { get; set; }
		/// <summary>1 when each follows the other.</summary>
		public long EachFollowFlag { get; set; }
		public long UserLevel { get; set; }
		/// <summary>Template id of the user's leader monster.</summary>
		public long LeaderMonstId { get; set; }
		public string SelfIntroduction { get; set; }
	}
}
