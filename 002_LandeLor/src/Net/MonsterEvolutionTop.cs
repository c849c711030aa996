/*
 * Declares the command for "/quiz/monster/evolution_top". It sends a filter list and a sort value.
 * It reads a monster total, then a dictionary of monsters into MonsterEvoList, then a dictionary
 * of owned materials into HaveSacrificeList. Each dictionary is keyed by boxed longs from 0
 * upward. A negative response code stops parsing after the code.
 */
namespace LandeLor.Net
{
	public class MonsterEvolutionTop : global::LandeLor.Net.CommandBase<MonsterEvolutionTop, MonsterEvolutionTop.Request, MonsterEvolutionTop.Response>
	{
		public MonsterEvolutionTop()
		{
			//初期化
			this.SubUrl = "/quiz/monster/evolution_top";
		}

		public class Request : global::LandeLor.Net.RequestBase
		{
			//送信する情報
			public global::System.Collections.Generic.List<long>	Select	= new global::System.Collections.Generic.List<long>();	// 絞込条件
			/// <summary>
			/// Packed after the Select list, so the wire order is the filter list first and then
			/// the sort value.
			/// </summary>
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
				pre.Add(this.Select);
				pre.Add(this.Sort);

				return pre.Get();
			}
		}
		public class Response : global::LandeLor.Net.ResponseBase
		{
			//取得した情報
			public long		MonsterSum;		// モンスター総数
			/// <summary>
			/// Each monster is read as UniqueId, MonsterId, Level, Favorite, Hp, Atk. This list
			/// holds fewer fields than the enhance lists.
			/// </summary>
			public global::System.Collections.Generic.List<MonsterEvoData>		MonsterEvoList	= new global::System.Collections.Generic.List<MonsterEvoData>();	// モンスター一覧情報
			/// <summary>
			/// Left empty when the material dictionary is absent. It is appended in key order when
			/// present.
			/// </summary>
			public global::System.Collections.Generic.List<SacrificeData>		HaveSacrificeList = new global::System.Collections.Generic.List<SacrificeData>();	// 所持素材

			//取得した情報
			public class		MonsterEvoData
			{
				public long			UniqueId;			// ユニークID
				public long			MonsterId;			// モンスターID
				public long			Level;				// Lv
				public long			Favorite;			// Favoriteフラグ
				public long			Hp;					// Hp
				public long			Atk;				// Atk

				public MonsterEvoData() {}
				/// <summary>
				/// Fills all six fields at once. The parser uses the empty constructor instead.
				/// </summary>
				public MonsterEvoData(long uid, long mid, long level, long favorite, long hp, long atk)
				{
					this.UniqueId = uid;
					this.MonsterId = mid;
					this.Level = level;
					this.Favorite = favorite;
					this.Hp = hp;
					this.Atk = atk;
				}
			}

			//素材情報
			public class		SacrificeData
			{
				/// <summary>
				/// Each material entry is read as Id and then Num.
				/// </summary>
				public long			Id;				// 素材ID
				public long			Num;			// 素材所持数

				public SacrificeData() {}
				public SacrificeData(long id, long num)
				{
					this.Id = id;
					this.Num = num;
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

				// The total is read first, before either dictionary.
				unpacker.Get<long>(ref this.MonsterSum);

				//unpacker内のdictionaryを新たに変数に格納
				global::System.Collections.Generic.Dictionary<object,object> monsters = null;
				//monstersにdictionary型情報があるかチェック
				if (unpacker.Get<global::System.Collections.Generic.Dictionary<object,object>>(ref monsters))
				{
					//dictionary分のforを周回
					for ( long i = 0; i < monsters.Count; i++ )
					{
						//newしてる
						MonsterEvoData monster = new MonsterEvoData();

						//monstersの中のモンスター情報をunpackerMonsterに格納
						PostMessageUnpacker unpackerMonster = new PostMessageUnpacker(monsters[(object)i] as global::System.Collections.Generic.Dictionary<object,object>);
						//モンスター情報の中に入っているデータリスト
						unpackerMonster.Get<long>(ref monster.UniqueId);
						unpackerMonster.Get<long>(ref monster.MonsterId);
						unpackerMonster.Get<long>(ref monster.Level);
						unpackerMonster.Get<long>(ref monster.Favorite);
						unpackerMonster.Get<long>(ref monster.Hp);
						unpackerMonster.Get<long>(ref monster.Atk);

						this.MonsterEvoList.Add(monster);
					}
				}

				//unpacker内のdictionaryを新たに変数に格納
				global::System.Collections.Generic.Dictionary<object,object> haveSacrifices = null;
				//haveSacrificesにdictionary型情報があるかチェック
				if (unpacker.Get<global::System.Collections.Generic.Dictionary<object,object>>(ref haveSacrifices))
				{
					//dictionary分のforを周回
					for ( long i = 0; i < haveSacrifices.Count; i++ )
					{
						//newしてる
						SacrificeData sacrifice = new SacrificeData();

						//haveSacrificesの中の素材情報をunpackerSacrificeに格納
						PostMessageUnpacker unpackerSacrifice = new PostMessageUnpacker(haveSacrifices[(object)i] as global::System.Collections.Generic.Dictionary<object,object>);
						//sacrificeの中に入っているデータリスト
						unpackerSacrifice.Get<long>(ref sacrifice.Id);
						// Num is read after Id. Swapping the two calls would swap the values.
						unpackerSacrifice.Get<long>(ref sacrifice.Num);

						// With materials {0: {Id 3, Num 7}}, HaveSacrificeList gets one entry with
						// Id 3 and Num 7.
						this.HaveSacrificeList.Add(sacrifice);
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
