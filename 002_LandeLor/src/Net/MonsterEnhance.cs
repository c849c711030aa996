/*
 * Declares the command for "/quiz/monster/enhance". The request sends a base monster id and a list
 * of material ids. The response reads IsGreat, then a dictionary of experience entries into
 * ExpInfoList, and then four long values. A negative response code stops parsing after the code.
 */
namespace LandeLor.Net
{
	public class MonsterEnhance : global::LandeLor.Net.CommandBase<MonsterEnhance, MonsterEnhance.Request, MonsterEnhance.Response>
	{
		public MonsterEnhance()
		{
			//初期化
			this.SubUrl = "/quiz/monster/enhance";
		}

		public class Request : global::LandeLor.Net.RequestBase
		{
			//送信する情報
			public long		BaseUniqueId;	// ベースモンスターUniqueId
			/// <summary>
			/// Packed after BaseUniqueId as one element holding the whole list, not as separate
			/// values.
			/// </summary>
			public global::System.Collections.Generic.List<long>	SacrificeIds = new global::System.Collections.Generic.List<long>();	// 素材モンスターUniqueIdリスト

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
				pre.Add(this.BaseUniqueId);
				pre.Add(this.SacrificeIds);

				return pre.Get();
			}
		}
		public class Response : global::LandeLor.Net.ResponseBase
		{
			//取得した情報
			public long		IsGreat;		// 超強化フラグ
			public long		HpUpValue;		// HP増加値
			public long		AtkUpValue;		// ATK増加値
			public long		HaveCoins;		// 所持コイン
			public long		ReturnCoins;	// 返却コイン
			/// <summary>
			/// Entries are appended in key order 0 to Count-1, and each entry is read as BeforeExp,
			/// AfterExp, NeedExp.
			/// </summary>
			public global::System.Collections.Generic.List<ExpInfo>	ExpInfoList	= new global::System.Collections.Generic.List<ExpInfo>();

			//取得した情報
			public class		ExpInfo
			{
				public long	BeforeExp;	// 強化前の経験値
				public long	AfterExp;	// 強化後の経験値
				public long NeedExp;	// 次レベルまでの必要経験値

				public ExpInfo() {}
				/// <summary>
				/// Fills all three fields directly. The parser uses the empty constructor and fills
				/// the fields through Get calls instead.
				/// </summary>
				public ExpInfo(long bexp, long aexp, long nexp)
				{
					BeforeExp = bexp;
					AfterExp = aexp;
					NeedExp = nexp;
				}
			}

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

				// IsGreat comes before the experience dictionary on the wire, so it must be read
				// first.
				unpacker.Get<long>(ref this.IsGreat);

				//unpacker内のdictionaryを新たに変数に格納
				global::System.Collections.Generic.Dictionary<object,object> levels = null;
				//levelsにdictionary型情報があるかチェック
				if (unpacker.Get<global::System.Collections.Generic.Dictionary<object,object>>(ref levels))
				{
					//dictionary分のforを周回
					for ( long i = 0; i < levels.Count; i++ )
					{
						//newしてる
						ExpInfo exp = new ExpInfo();

						//levelsの中の経験値情報をunpackerExpに格納
						PostMessageUnpacker unpackerExp = new PostMessageUnpacker(levels[(object)i] as global::System.Collections.Generic.Dictionary<object,object>);
						//経験値情報の中に入っているデータリスト
						unpackerExp.Get<long>(ref exp.BeforeExp);
						unpackerExp.Get<long>(ref exp.AfterExp);
						unpackerExp.Get<long>(ref exp.NeedExp);

						this.ExpInfoList.Add(exp);
					}
				}
				// These four are read after the experience dictionary. They stay 0 when the
				// response code is negative.
				unpacker.Get<long>(ref this.HpUpValue);
				unpacker.Get<long>(ref this.AtkUpValue);
				unpacker.Get<long>(ref this.HaveCoins);
				unpacker.Get<long>(ref this.ReturnCoins);

				//継承先で追加で取得する情報がある場合実行
				this.ExtraData(unpacker);

					//終了
				unpacker.Terminate();
			}
		}
	}
}
