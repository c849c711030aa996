namespace LandeLor.Net
{
	/// <summary>
	/// ブロックユーザー取得用
	/// ノーティス
	/// </summary>
	public class BlockData
	{
		public long BlockId;				//ブロックした人のID
		public long UserId;					//ユーザーID
		public string UserName;				//名前
		public long UserLevel;				//レベル
		public long LeaderMonstId;			//リーダーモンスターのID
		public string SelfIntroduction;		//自己紹介
	}
}
