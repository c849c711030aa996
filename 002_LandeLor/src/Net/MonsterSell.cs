/*
 * Declares the command for "/quiz/monster/sell". It sends a list of monster ids and reads back two
 * coin values. A negative response code stops parsing after the code.
 */
namespace LandeLor.Net
{
	public class MonsterSell : global::LandeLor.Net.CommandBase<MonsterSell, MonsterSell.Request, MonsterSell.Response>
	{
		public MonsterSell()
		{
			//初期化
			this.SubUrl = "/quiz/monster/sell";
		}

		public class Request : global::LandeLor.Net.RequestBase
		{
			//送信する情報
			public global::System.Collections.Generic.List<long>	UniqueIds	= new global::System.Collections.Generic.List<long>();	// モンスターUniqueリスト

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
				pre.Add(this.UniqueIds);

				// The id list is the only value added, packed as one element.
				return pre.Get();
			}
		}
		public class Response : global::LandeLor.Net.ResponseBase
		{
			//取得した情報
			public long		SellCoins;		// 取得するコイン
			public long		UserCoins;		// 所持コイン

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

				// SellCoins is read before UserCoins. Both stay 0 when the response code is
				// negative.
				unpacker.Get<long>(ref this.SellCoins);
				unpacker.Get<long>(ref this.UserCoins);

				//継承先で追加で取得する情報がある場合実行
				this.ExtraData(unpacker);

					//終了
				unpacker.Terminate();
			}
		}
	}
}
