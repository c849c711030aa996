/*
 * Fetches the arena's class reward table. An empty request returns a list of class bands, and each
 * band carries a range of class IDs, a name, a distribution value and its own list of item
 * rewards. SetPostMessageUnpack walks two levels of nesting: it creates one unpacker per band and
 * one per reward, and it appends each reward to its band before the band is added to
 * ClassRewardList.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class ArenaReward : CommandBase<ArenaReward, ArenaReward.Request, ArenaReward.Response>
	{
		public ArenaReward()
		{
			SubUrl = "/quiz/arena/reward";
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		public class Request : RequestBase
		{
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				return packer.Get();
			}
		}

		/// <summary>
		/// レスポンスパラメータ
		/// </summary>
		public class Response : ResponseBase
		{
			/// <summary>
			/// 報酬情報
			/// </summary>
			public class RewardInfo
			{
				public long ItemKind;
				public long ItemID;
				public long ItemNum;
			}

			/// <summary>
			/// 階級報酬取得用
			/// </summary>
			public class ClassInfo
			{
				public long StartClassID;
				public long EndClassID;
				public string ClassName;
				public long Distribution;
				public List<RewardInfo> RewardInfoList = new  List<RewardInfo>();
			}
			public List<ClassInfo> ClassRewardList = new  List<ClassInfo>();

			public override void SetPostMessageUnpack(System.Collections.Generic.Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				unpacker.Get<ResponseCode>(ref this.ResponseCode);
				if (this.ResponseCode < 0) {
					unpacker.Terminate();
					return;
				}
				System.Collections.Generic.Dictionary<object, object> classRewardList = null;
				// The outer list is guarded by the boolean result of Get, while the inner list
				// below relies on a null check instead. Both lists expect their keys to be the
				// long indices 0 to Count-1.
				if(unpacker.Get<System.Collections.Generic.Dictionary<object, object>>(ref classRewardList)) {
					for (long info2Index = 0; info2Index < classRewardList.Count; info2Index++) {
						ClassInfo getInfo2 = new ClassInfo();
						// Each band's unpacker reads by position from that band's own dictionary,
						// so StartClassID, EndClassID, ClassName and Distribution must come before
						// the reward list.
						ResponseBase.PostMessageUnpacker info2Unpacker = new ResponseBase.PostMessageUnpacker(classRewardList[info2Index] as System.Collections.Generic.Dictionary<object, object>);
						info2Unpacker.Get<long>(ref getInfo2.StartClassID );
						info2Unpacker.Get<long>(ref getInfo2.EndClassID );
						info2Unpacker.Get<string>(ref getInfo2.ClassName );
						info2Unpacker.Get<long>(ref getInfo2.Distribution );
						// An absent reward list inside a band leaves its RewardInfoList
						// empty.
						System.Collections.Generic.Dictionary<object, object> rewardInfoList = null;
						info2Unpacker.Get<System.Collections.Generic.Dictionary<object, object>>(ref rewardInfoList);
						for (long info3Index = 0; rewardInfoList != null && info3Index < rewardInfoList.Count; info3Index++) {
							RewardInfo getInfo3 = new RewardInfo();
							ResponseBase.PostMessageUnpacker info3Unpacker = new ResponseBase.PostMessageUnpacker(rewardInfoList[info3Index] as System.Collections.Generic.Dictionary<object, object>);
							info3Unpacker.Get<long>(ref getInfo3.ItemKind );
							info3Unpacker.Get<long>(ref getInfo3.ItemID );
							info3Unpacker.Get<long>(ref getInfo3.ItemNum );
							// Rewards go into the band's own list. A new ClassInfo is made on each
							// iteration, so bands never share a reward list.
							getInfo2.RewardInfoList.Add(getInfo3);
						}
						ClassRewardList.Add(getInfo2);
					}
				}
				
				// ExtraData runs after the whole table, and it also runs when the table's Get
				// returns false.
				this.ExtraData(unpacker);

				unpacker.Terminate();
			}
		}
	}
}
