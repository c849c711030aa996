/*
 * Declares the command for "/quiz/monster/book". Its response unpacks a dictionary of long values
 * into BitList and then reads GetMonsterNum. The request sends only the data built from the path,
 * and a negative response code stops parsing after the code.
 */
namespace LandeLor.Net
{
	public class MonsterBook : global::LandeLor.Net.CommandBase<MonsterBook, MonsterBook.Request, MonsterBook.Response>
	{
		public MonsterBook()
		{
			//初期化
			this.SubUrl = "/quiz/monster/book";
		}

		public class Request : global::LandeLor.Net.RequestBase
		{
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
				return pre.Get();
			}
		}
		public class Response : global::LandeLor.Net.ResponseBase
		{
			//取得した情報
			public global::System.Collections.Generic.List<long>	BitList	= new global::System.Collections.Generic.List<long>();	// 図鑑情報
			public long GetMonsterNum;		// 図鑑取得冊数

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

				//unpacker内のdictionaryを新たに変数に格納
				global::System.Collections.Generic.Dictionary<object,object> monsterBook = null;
				//monsterBookにdictionary型情報があるかチェック
				if (unpacker.Get<global::System.Collections.Generic.Dictionary<object,object>>(ref monsterBook))
				{
					//dictionary分のforを周回
					for ( long i = 0; i < monsterBook.Count; i++ )
					{
						//unpacker内のmonsterBook(ビットリスト)を、BitListにいれる
						BitList.Add( (long)monsterBook[(object)i] );
					}
				}

				// Read after the dictionary. It is left at 0 when the response code is negative.
				unpacker.Get<long>(ref this.GetMonsterNum);

				//継承先で追加で取得する情報がある場合実行
				this.ExtraData(unpacker);

					//終了
				unpacker.Terminate();
			}
		}
	}
}
