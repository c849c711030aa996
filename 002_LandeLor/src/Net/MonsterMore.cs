/*
 * Declares the command for "/quiz/monster/more". It sends a direction, a base id, a filter list
 * and a sort value in that order. It reads a dictionary of monsters into MonsterDataList, with
 * each entry taken as ten longs. Unlike MonsterEnhanceTop, it reads no monster total and no
 * campaign data. A negative response code stops parsing after the code.
 */
namespace LandeLor.Net
{
	public class MonsterMore : global::LandeLor.Net.CommandBase<MonsterMore, MonsterMore.Request, MonsterMore.Response>
	{
		public MonsterMore()
		{
			//初期化
			this.SubUrl = "/quiz/monster/more";
		}

		public class Request : global::LandeLor.Net.RequestBase
		{
			//送信する情報
			public long		GetDir;			// データ取得方向
			/// <summary>
			/// Packed second, after GetDir.
			/// </summary>
			public long		BaseUniqueId;	// 初期表示のベースモンスターのUniqueID
			public global::System.Collections.Generic.List<long>	Select	= new global::System.Collections.Generic.List<long>();	// 絞込条件
			public long		Sort;			// 並び替え条件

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
				pre.Add(this.GetDir);
				pre.Add(this.BaseUniqueId);
				// The filter list is packed as one element holding the whole list.
				pre.Add(this.Select);
				pre.Add(this.Sort);

				return pre.Get();
			}
		}
		public class Response : global::LandeLor.Net.ResponseBase
		{
			//取得した情報
			public global::System.Collections.Generic.List<MonsterData>		MonsterDataList	= new global::System.Collections.Generic.List<MonsterData>();	// モンスター一覧情報

			//取得した情報
			public class		MonsterData
			{
				/// <summary>
				/// Fields are filled in declaration order by the parser, from UniqueId through
				/// ToMaxExp.
				/// </summary>
				public long			UniqueId;			// UniqueId
				public long			MonsterId;			// モンスターID
				public long			Level;				// Lv
				public long			Exp;				// 現在の経験値
				public long			Favorite;			// お気に入り
				public long			InParty;			// パーティに入っているか
				public long			Hp;					// Hp
				public long			Atk;				// Atk
				public long			ToNextExp;			// 次Lvまでの必要経験値
				public long			ToMaxExp;			// 必要な経験値

				public MonsterData() {}

				/// <summary>
				/// Takes the ten values in the same order that the parser reads them.
				/// </summary>
				public MonsterData(long uid, long mid, long level, long exp, long favorite, long inparty, long hp, long atk, long to_next_exp, long to_max_exp)
				{
					this.UniqueId = uid;
					this.MonsterId = mid;
					this.Level = level;
					this.Exp = exp;
					this.Favorite = favorite;
					this.InParty = inparty;
					this.Hp = hp;
					this.Atk = atk;
					this.ToNextExp = to_next_exp;
					this.ToMaxExp = to_max_exp;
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

				//unpacker内のdictionaryを新たに変数に格納
				global::System.Collections.Generic.Dictionary<object,object> monsters = null;
				//monstersにdictionary型情報があるかチェック
				if (unpacker.Get<global::System.Collections.Generic.Dictionary<object,object>>(ref monsters))
				{
					//dictionary分のforを周回
					for ( long i = 0; i < monsters.Count; i++ )
					{
						//newしてる
						MonsterData monster = new MonsterData();

						//monstersの中のモンスター情報をunpackerMonsterに格納
						PostMessageUnpacker unpackerMonster = new PostMessageUnpacker(monsters[(object)i] as global::System.Collections.Generic.Dictionary<object,object>);
						//モンスター情報の中に入っているデータリスト
						unpackerMonster.Get<long>(ref monster.UniqueId);
						// These are keyless reads, so inserting or dropping a call shifts every
						// later field.
						unpackerMonster.Get<long>(ref monster.MonsterId);
						unpackerMonster.Get<long>(ref monster.Level);
						unpackerMonster.Get<long>(ref monster.Exp);
						unpackerMonster.Get<long>(ref monster.Favorite);
						unpackerMonster.Get<long>(ref monster.InParty);
						unpackerMonster.Get<long>(ref monster.Hp);
						unpackerMonster.Get<long>(ref monster.Atk);
						unpackerMonster.Get<long>(ref monster.ToNextExp);
						unpackerMonster.Get<long>(ref monster.ToMaxExp);

						// Monster keys must be boxed longs 0 to Count-1. With Count 3, the lookups
						// are 0L, 1L and 2L, and the entries are appended in that order.
						this.MonsterDataList.Add(monster);
					}
				}

				//継承先で追加で取得する情報がある場合実行
				this.ExtraData(unpacker);

					//終了
				unpacker.Terminate();
			}
		}
	}
}
