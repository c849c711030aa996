/*
 * Declares the command for the server path "/quiz/mission/show" and reads the mission list it
 * returns. The request sends nothing beyond what PreMessagePacker builds from the path. The
 * Response fills MissionList from a dictionary of missions, each with its own reward dictionary
 * and an optional next-mission dictionary, and then reads ExchangeRemain. The Get calls pass no
 * key, so each value is taken by the order of the calls. If the response code is negative, parsing
 * stops right after the code is read.
 */
namespace LandeLor.Net
{
	/// <summary>
	/// The three type arguments bind this command to its own Request and Response types.
	/// </summary>
	public class ChallengeMissionShow : global::LandeLor.Net.CommandBase<ChallengeMissionShow, ChallengeMissionShow.Request, ChallengeMissionShow.Response>
	{
		public ChallengeMissionShow()
		{
			//初期化
			this.SubUrl = "/quiz/mission/show";
		}

		/// <summary>
		/// No fields are added to the packer, so only the data PreMessagePacker builds from SubUrl
		/// is sent.
		/// </summary>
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
		/// <summary>
		/// If the response code is negative, the unpacker is terminated right after the code is
		/// read. In that case MissionList stays empty and ExchangeRemain stays 0.
		/// </summary>
		public class Response : global::LandeLor.Net.ResponseBase
		{
			//取得した情報
			public long		ExchangeRemain;		// 目標チャレンジ報酬交換
			/// <summary>
			/// Parsing appends to this list and never clears it first, so parsing twice into the
			/// same instance duplicates the entries.
			/// </summary>
			public global::System.Collections.Generic.List<MissionInfo>	MissionList = new global::System.Collections.Generic.List<MissionInfo>();	// ミッション情報

			//取得した情報
			public class		MissionInfo
			{
				/// <summary>
				/// Filled by the loop in SetPostMessageUnpack, with fields read in the order Index,
				/// Name, ListText, NowParam, TargetParam, Goto, PopText, Clear and then the reward
				/// list.
				/// </summary>
				public long Index;		// 通し番号
				public string Name;		// ミッション名
				public string ListText;	// 一覧テキスト
				public long NowParam;	// 現在値
				public long TargetParam;	// 目標値
				public string Goto;		// 画面遷移
				public string PopText;	// 未達成時のテキスト
				/// <summary>
				/// Stored as the raw long from the server, with no conversion to bool.
				/// </summary>
				public long Clear;		// クリア可能かどうか
				public global::System.Collections.Generic.List<RewardInfo>	RewardList = new global::System.Collections.Generic.List<RewardInfo>();	// 報酬情報
				/// <summary>
				/// Starts as an empty object, not null, and is replaced only when the mission
				/// carries a next-mission dictionary. Without one, the strings stay null and
				/// TargetParam stays 0.
				/// </summary>
				public NextMissionInfo NextMission = new NextMissionInfo();	// ミッション情報
			}
			public class		RewardInfo
			{
				public long Type;		// 報酬タイプ
				public long Id;			// 報酬Id
				public long Num;		// 報酬所得数
			}
			public class		NextMissionInfo
			{
				public string ListText;	// 一覧テキスト
				public string Name;		// ミッション名
				public long TargetParam;	// 目標値
				public string Goto;		// 画面遷移
				public string PopText;	// 未達成時のテキスト
				public global::System.Collections.Generic.List<RewardInfo>	RewardList = new global::System.Collections.Generic.List<RewardInfo>();	// 報酬情報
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
				global::System.Collections.Generic.Dictionary<object,object> missions = null;
				//missionsにdictionary型情報があるかチェック
				if (unpacker.Get<global::System.Collections.Generic.Dictionary<object,object>>(ref missions))
				{
					//dictionary分のforを周回
					for ( long i = 0; i < missions.Count; i++ )
					{
						//newしてる
						MissionInfo resMission = new MissionInfo();

						//missionsの中のミッションをresMissionに格納
						PostMessageUnpacker unpackerMission = new PostMessageUnpacker(missions[i] as global::System.Collections.Generic.Dictionary<object,object>);
						//missionの中に入っているデータリスト
						unpackerMission.Get<long>(ref resMission.Index);
						// These reads take no key, so the order of the calls decides which wire
						// value lands in which field. Reordering them shifts every later field.
						unpackerMission.Get<string>(ref resMission.Name);
						unpackerMission.Get<string>(ref resMission.ListText);
						unpackerMission.Get<long>(ref resMission.NowParam);
						unpackerMission.Get<long>(ref resMission.TargetParam);
						unpackerMission.Get<string>(ref resMission.Goto);
						unpackerMission.Get<string>(ref resMission.PopText);
						unpackerMission.Get<long>(ref resMission.Clear);

						//RewardList(報酬リスト)を取得
						global::System.Collections.Generic.Dictionary<object,object> rewards = null;
						//報酬リストが入っているか
						if (unpackerMission.Get<global::System.Collections.Generic.Dictionary<object, object>>(ref rewards))
						{
							//報酬リストのカウント数分forを回す
							for ( long k = 0; k < rewards.Count; k++ )
							{
								//データ格納場所をnew
								RewardInfo reward = new RewardInfo();

								//報酬リスト取得
								PostMessageUnpacker unpackerReward = new PostMessageUnpacker( rewards[(object)k] as global::System.Collections.Generic.Dictionary<object,object> );

								// Reward keys must be boxed longs 0 to Count-1. With Count 2, the
								// loop looks up 0L and then 1L. A key stored as an int would not
								// equal the boxed long, so the lookup would fail.
								unpackerReward.Get<long>(ref reward.Type);
								unpackerReward.Get<long>(ref reward.Id);
								unpackerReward.Get<long>(ref reward.Num);

								// Rewards are added in key order, so RewardList[0] is the entry
								// under key 0.
								resMission.RewardList.Add(reward);
							}
						}
						
						//次のクエスト情報があったらだけ
						global::System.Collections.Generic.Dictionary<object, object> nextMission = null;
						//unpackerから次のクエストの情報を取得
						if (unpackerMission.Get<global::System.Collections.Generic.Dictionary<object, object>>(ref nextMission)) {

							// 次情報
							NextMissionInfo resNextMission = new NextMissionInfo();

							// 次のクエスト情報取得
							PostMessageUnpacker unpackerNextMission = new PostMessageUnpacker(nextMission);

							// Name is read before ListText, which is the reverse of the field
							// declaration order. Only the read order has to match the wire.
							unpackerNextMission.Get<string>(ref resNextMission.Name);
							unpackerNextMission.Get<string>(ref resNextMission.ListText);
							unpackerNextMission.Get<long>(ref resNextMission.TargetParam);
							unpackerNextMission.Get<string>(ref resNextMission.Goto);
							unpackerNextMission.Get<string>(ref resNextMission.PopText);

							//RewardList(報酬リスト)を取得
							global::System.Collections.Generic.Dictionary<object,object> rewards2 = null;
							//報酬リストが入っているか
							if (unpackerNextMission.Get<global::System.Collections.Generic.Dictionary<object, object>>(ref rewards2))
							{
								//報酬リストのカウント数分forを回す
								for ( long k = 0; k < rewards2.Count; k++ )
								{
									//データ格納場所をnew
									RewardInfo reward = new RewardInfo();

									//報酬リスト取得
									PostMessageUnpacker unpackerReward = new PostMessageUnpacker( rewards2[(object)k] as global::System.Collections.Generic.Dictionary<object,object> );

									unpackerReward.Get<long>(ref reward.Type);
									unpackerReward.Get<long>(ref reward.Id);
									unpackerReward.Get<long>(ref reward.Num);

									// Rewards of the next mission go into resNextMission's own
									// list, not into the current mission's RewardList.
									resNextMission.RewardList.Add(reward);
								}
							}

							//resMission(次クエリ)にresNextMission(次クエスト情報にクエストリスト)
							resMission.NextMission = resNextMission;
						}
						//resMissionをミッションリストに追加
						this.MissionList.Add(resMission);
					}
				}
				// ExchangeRemain is read after the whole mission dictionary, even though it is
				// declared first.
				unpacker.Get<long>(ref this.ExchangeRemain);

				//継承先で追加で取得する情報がある場合実行
				this.ExtraData(unpacker);

					//終了
				unpacker.Terminate();
			}
		}
	}
}
