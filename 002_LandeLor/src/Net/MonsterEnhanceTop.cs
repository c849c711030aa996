/*
 * Declares the command for "/quiz/monster/enhance_top". It sends a filter list and a sort value.
 * It reads a monster total, a dictionary of monsters into MonsterDataList and a dictionary of
 * campaign entries into CampaignInfoList. Unlike the other responses, it declares its own
 * ResponseCode field and copies the parsed code into the base field. A negative response code
 * stops parsing after that copy.
 */
namespace LandeLor.Net
{
	public class MonsterEnhanceTop : global::LandeLor.Net.CommandBase<MonsterEnhanceTop, MonsterEnhanceTop.Request, MonsterEnhanceTop.Response>
	{
		public MonsterEnhanceTop()
		{
			//初期化
			this.SubUrl = "/quiz/monster/enhance_top";
		}

		public class Request : global::LandeLor.Net.RequestBase
		{
			//送信する情報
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
				pre.Add(this.Select);
				pre.Add(this.Sort);

				return pre.Get();
			}
		}
		public class Response : global::LandeLor.Net.ResponseBase
		{
			//取得した情報
			new public global::LandeLor.Net.ResponseCode ResponseCode;
			public long			MonsterSum;		// モンスター総数
			/// <summary>
			/// Each monster is read as UniqueId, MonsterId, Level, Exp, Favorite, InParty, Hp, Atk,
			/// ToNextExp, ToMaxExp, matching the ten constructor parameters.
			/// </summary>
			public global::System.Collections.Generic.List<MonsterData>		MonsterDataList	= new global::System.Collections.Generic.List<MonsterData>();	// モンスター一覧情報

			public global::System.Collections.Generic.List<CampaignInfo>	CampaignInfoList= new global::System.Collections.Generic.List<CampaignInfo>();	// キャンペーンボーナス情報

			//取得した情報
			public class		MonsterData
			{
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

			public class		CampaignInfo
			{
				/// <summary>
				/// Each campaign entry is read as CoinRate, ExpRate, BeGreatRate, GreatExpRate,
				/// EndTime.
				/// </summary>
				public long	CoinRate;		// コインボーナス確率
				public long	ExpRate;		// 経験値ボーナス確率
				public long	BeGreatRate;	// 超強化再現確率
				public long	GreatExpRate;	// もりもり確率
				/// <summary>
				/// Kept as the raw long from the server, with no conversion to a date type.
				/// </summary>
				public long EndTime;		// 終了日時
			}

			/// <summary>　通信後メッセージ分析　</summary>
			/// <param name="objs"></param>
			public override void SetPostMessageUnpack(global::System.Collections.Generic.Dictionary<object,object> objs)
			{
				//unpackerにmesaageの情報を格納
				PostMessageUnpacker unpacker = new PostMessageUnpacker(objs);

				//responseCodeの値をセット
				unpacker.Get<global::LandeLor.Net.ResponseCode>(ref this.ResponseCode);
				// Copies the parsed code into the hidden base field, so code that reads it through
				// ResponseBase sees the same value. This copy happens before the error check, so
				// error codes reach the base field too.
				base.ResponseCode = this.ResponseCode;

				//エラーだったら以降を展開せずに戻る
				if (this.ResponseCode < 0) {unpacker.Terminate(); return;}

				// MonsterSum is read before both dictionaries, and it is separate from the number
				// of entries in MonsterDataList.
				unpacker.Get<long>(ref this.MonsterSum);

				//unpacker内のdictionaryを新たに変数に格納
				global::System.Collections.Generic.Dictionary<object,object> levels = null;
				//levelsにdictionary型情報があるかチェック
				if (unpacker.Get<global::System.Collections.Generic.Dictionary<object,object>>(ref levels))
				{
					//dictionary分のforを周回
					for ( long i = 0; i < levels.Count; i++ )
					{
						//newしてる
						MonsterData monster = new MonsterData();

						//levelsの中のモンスター情報をunpackerMonsterに格納
						PostMessageUnpacker unpackerMonster = new PostMessageUnpacker(levels[(object)i] as global::System.Collections.Generic.Dictionary<object,object>);
						//モンスター情報の中に入っているデータリスト
						unpackerMonster.Get<long>(ref monster.UniqueId);
						unpackerMonster.Get<long>(ref monster.MonsterId);
						unpackerMonster.Get<long>(ref monster.Level);
						unpackerMonster.Get<long>(ref monster.Exp);
						unpackerMonster.Get<long>(ref monster.Favorite);
						unpackerMonster.Get<long>(ref monster.InParty);
						unpackerMonster.Get<long>(ref monster.Hp);
						unpackerMonster.Get<long>(ref monster.Atk);
						unpackerMonster.Get<long>(ref monster.ToNextExp);
						unpackerMonster.Get<long>(ref monster.ToMaxExp);

						this.MonsterDataList.Add(monster);
					}
				}

				// キャンペーンボーナス情報

				//unpacker内のdictionaryを新たに変数に格納
				global::System.Collections.Generic.Dictionary<object,object> campaign = null;
				//campaignにdictionary型情報があるかチェック
				if (unpacker.Get<global::System.Collections.Generic.Dictionary<object,object>>(ref campaign))
				{
					//dictionary分のforを周回
					for ( long i = 0; i < campaign.Count; i++ )
					{
						//newしてる
						CampaignInfo camp = new CampaignInfo();

						//campaignの中のキャンペーン情報をunpackerCampaignに格納
						PostMessageUnpacker unpackerCampaign = new PostMessageUnpacker(campaign[(object)i] as global::System.Collections.Generic.Dictionary<object,object>);
						//キャンペーン情報の中に入っているデータリスト
						unpackerCampaign.Get<long>(ref camp.CoinRate);
						unpackerCampaign.Get<long>(ref camp.ExpRate);
						unpackerCampaign.Get<long>(ref camp.BeGreatRate);
						unpackerCampaign.Get<long>(ref camp.GreatExpRate);
						unpackerCampaign.Get<long>(ref camp.EndTime);
						// Campaign keys must be boxed longs 0 to Count-1. Entries are appended in
						// that order.
						this.CampaignInfoList.Add(camp);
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
