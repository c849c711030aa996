/*
 * Declares the command for "/quiz/monster/detail". It sends three ids and reads nine long stats
 * back in a fixed order, and a negative response code stops parsing after the code.
 */
namespace LandeLor.Net
{
	public class MonsterDetail : global::LandeLor.Net.CommandBase<MonsterDetail, MonsterDetail.Request, MonsterDetail.Response>
	{
		public MonsterDetail()
		{
			//初期化
			this.SubUrl = "/quiz/monster/detail";
		}

		/// <summary>
		/// GetPreMessagePack adds UserId, UniqueId and PartyNo in that order, so the server
		/// receives them by position.
		/// </summary>
		public class Request : global::LandeLor.Net.RequestBase
		{
			//送信する情報
			public long		UserId;			// ユーザーID
			public long		UniqueId;		// Unique-ID
			public long		PartyNo;		// パーティ番号

			/// <summary>　コンストラクタ　</summary>
			public Request()
			{
			}

			/// <summary>　メッセージハッシュ取得　</summary>
			/// <param name="SubUrl"></param>
			/// <returns></returns>
			public override global::System.Collections.Generic.List<object> GetPreMessagePack(string SubUrl)
			{
				//RequestBaseの変数をセット
				PreMessagePacker pre = new PreMessagePacker(SubUrl);
				//hashの値を順番に(Request.変数の順に)格納
				pre.Add(this.UserId);
				pre.Add(this.UniqueId);
				pre.Add(this.PartyNo);

				return pre.Get();
			}
		}
		public class Response : global::LandeLor.Net.ResponseBase
		{
			//取得した情報
			public long Favorite;		// お気に入り状態
			public long NowLevel;		// Lv
			public long MaxLevel;		// MaxLv
			public long NowExp;			// 現在の経験値
			public long NextExp;		// 次レベルの経験値
			public long Hp;
			public long Atk;
			public long SupportId_1;	// サポートID_1位
			public long SupportId_2;	// サポートID_2位

			/// <summary>　通信後メッセージ分析　</summary>
			/// <param name="objs"></param>
			public override void SetPostMessageUnpack(global::System.Collections.Generic.Dictionary<object,object> objs)
			{
				//unpackerにmesaageの情報を格納
				PostMessageUnpacker unpacker = new PostMessageUnpacker(objs);

				//responseCodeの値をセット
				unpacker.Get<global::LandeLor.Net.ResponseCode>(ref this.ResponseCode);

				//エラーだったら以降を展開せずに戻る
				if (this.ResponseCode < 0) {unpacker.Terminate(); return;}

				// The nine reads take no key and fill the fields strictly in this sequence, from
				// Favorite through SupportId_2.
				unpacker.Get<long>(ref this.Favorite);
				unpacker.Get<long>(ref this.NowLevel);
				unpacker.Get<long>(ref this.MaxLevel);
				unpacker.Get<long>(ref this.NowExp);
				unpacker.Get<long>(ref this.NextExp);
				unpacker.Get<long>(ref this.Hp);
				unpacker.Get<long>(ref this.Atk);
				unpacker.Get<long>(ref this.SupportId_1);
				unpacker.Get<long>(ref this.SupportId_2);

				//継承先で追加で取得する情報がある場合実行
				this.ExtraData(unpacker);

					//終了
				unpacker.Terminate();
			}
		}
	}
}
