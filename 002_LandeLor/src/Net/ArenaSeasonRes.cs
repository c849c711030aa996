/*
 * Requests the season result with an empty request and reads back the season number, the player's
 * class and the item rewards for that class. The reply is read by position: the response code,
 * then SeasonNo, then Class, then the reward list, then the extra data.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class ArenaSeasonRes : CommandBase<ArenaSeasonRes, ArenaSeasonRes.Request, ArenaSeasonRes.Response>
	{
		public ArenaSeasonRes()
		{
			SubUrl = "/quiz/arena/season_result";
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
			/// 階級報酬情報
			/// </summary>
			public class ClassReward
			{
				public long ItemKind;
				public long ItemID;
				public long ItemNum;
			}
			public long SeasonNo;
			public long Class;
			public List<ClassReward> ClassRewardList = new  List<ClassReward>();

			public override void SetPostMessageUnpack(System.Collections.Generic.Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				unpacker.Get<ResponseCode>(ref this.ResponseCode);
				// A negative code ends reading at once, which leaves SeasonNo and Class at zero
				// and ClassRewardList empty.
				if (this.ResponseCode < 0) {
					unpacker.Terminate();
					return;
				}
				unpacker.Get<long>(ref SeasonNo);
				unpacker.Get<long>(ref Class);
				System.Collections.Generic.Dictionary<object, object> classReward = null;
				if(unpacker.Get<System.Collections.Generic.Dictionary<object, object>>(ref classReward)) {
					// Each reward is read from the dictionary entry whose key is the long index;
					// if any key from 0 to Count-1 is missing, the lookup throws.
					for (long classRewardIndex = 0; classRewardIndex < classReward.Count; classRewardIndex++) {
						ClassReward getClassReward = new ClassReward();
						ResponseBase.PostMessageUnpacker classRewardUnpacker = new ResponseBase.PostMessageUnpacker(classReward[classRewardIndex] as System.Collections.Generic.Dictionary<object, object>);
						classRewardUnpacker.Get<long>(ref getClassReward.ItemKind );
						classRewardUnpacker.Get<long>(ref getClassReward.ItemID );
						classRewardUnpacker.Get<long>(ref getClassReward.ItemNum );
						ClassRewardList.Add(getClassReward);
					}
				}
				
				this.ExtraData(unpacker);

				unpacker.Terminate();
			}
		}
	}
}
