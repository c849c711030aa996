namespace LandeLor.Net
{
	//ガシャターゲットデータ
	public class GachaInfo
	{
		public long		Id;								//ガシャID
		public string	GachaType;						//ガシャタイプ
		public string	Name;							//タイトル
		public long		Balloon;						//風船数
		public long		Free;							//無料召喚数
		public long		EndTime;						//終了日時
		public long		EndTimeEnable;					//終了日時フラグ
		public long		EndTimeDisp;					//終了日時表示
		public long		DispOrder;						//ガシャ表示順
		public long		BgType;							//背景種別
		public long		TextureId;						//背景ベース画像テクスチャ
		public string	MenuText;						//特設背景アップ解説
		public string	Comment;						//説明文
	}
}
