/*
 * Plain data for one received present. It can be built empty and filled field by field, or filled
 * in one step through the six-argument constructor.
 */
namespace LandeLor.Net
{
	/// <summary>
	/// プレゼント受信情報
	/// </summary>
	public class PresentInfo
	{
		public long PresentId;					//プレゼントID
		public long PresentKind;				//プレゼントを送ったユーザー
		public long ItemId;						//アイテムID
		public long ItemNum;					//アイテムの個数
		public string Text;						//メッセージ
		public long RemainingTime;				//残り時間

		public PresentInfo()
		{}
		/// <summary>
		/// The arguments map in order to PresentId, PresentKind, ItemId, ItemNum, Text and
		/// RemainingTime.
		/// </summary>
		public PresentInfo(long pid, long pkd, long iid, long inum, string text, long time)
		{
			PresentId 		= pid;
			PresentKind 	= pkd;
			ItemId 			= iid;
			ItemNum 		= inum;
			Text 			= text;
			RemainingTime 	= time;
		}
	}
}
