/*
 * Declares the command for "/quiz/monster/favorite_set". It sends one monster id, and its response
 * carries only the response code plus whatever ExtraData reads.
 */
namespace LandeLor.Net
{
	public class MonsterFavoriteSet : global::LandeLor.Net.CommandBase<MonsterFavoriteSet, MonsterFavoriteSet.Request, MonsterFavoriteSet.Response>
	{
		public MonsterFavoriteSet()
		{
			//初期化
			this.SubUrl = "/quiz/monster/favorite_set";
		}

		public class Request : global::LandeLor.Net.RequestBase
		{
			//送信する情報
			public long		UniqueId;		// お気に入り設定モンスターのユニークID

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
				pre.Add(this.UniqueId);

				return pre.Get();
			}
		}
		/// <summary>
		/// No payload fields are declared. Only the code is read before ExtraData, and a negative
		/// code skips ExtraData.
		/// </summary>
		public class Response : global::LandeLor.Net.ResponseBase
		{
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

				//継承先で追加で取得する情報がある場合実行
				this.ExtraData(unpacker);

					//終了
				unpacker.Terminate();
			}
		}
	}
}
