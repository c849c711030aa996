namespace LandeLor.Net
{
	/// <summary>
	/// A helper candidate; DispOrder gives its place in the displayed list.
	/// </summary>
	public class HelperInfo
	{
		public long UserId;						//ユーザーID
		public string UserName;					//ユーザー名
		public long DispOrder;					//表示順
		public long FollowKind;					//フォロー種別
		public long UserLevel;					//ユーザーレベル
		public long MonsterId;					//モンスターID
		public long MonsterUniqueId;			//モンスターユニークID
		public long MonsterLevel;				//モンスターのレベル
		public string SelfIntroduction;			//自己紹介
	}
}
