/*
 * Reports the outcome of an arena run and reads back the arena point change, the rank rewards and
 * a remaining time. Request.GetPreMessagePack flattens the scalar counters and two lists into one
 * ordered list, and it packs each list entry with its own packer whose output becomes a single
 * nested element. Response.SetPostMessageUnpack reads the reply by position and stops after the
 * response code on failure. Inside Request, the bare name ArenaResult means the nested clear-info
 * record, not the outer command class.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class ArenaResult : CommandBase<ArenaResult, ArenaResult.Request, ArenaResult.Response>
	{
		public ArenaResult()
		{
			SubUrl = "/quiz/arena/result";
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		public class Request : RequestBase
		{
			/// <summary>
			/// 正解不正解情報
			/// </summary>
			public class QuizResult
			{
				public long QuizID;
				public long GenreNo;
				public long CorrectFlag;
			}

			/// <summary>
			/// クリア情報
			/// </summary>
			public class ArenaResult
			{
				public long Rank;
				public string Data;
			}

			public long ResultBit;
			public long TurnNum;
			public long TotalTime;
			/// <summary>
			/// Each entry becomes a three-element nested list of QuizID, GenreNo and CorrectFlag.
			/// An empty list is still packed, as an empty nested list.
			/// </summary>
			public List<QuizResult> QuizResultList = new  List<QuizResult>();
			/// <summary>
			/// ArenaResult here is the nested clear-info type, not the command class that shares
			/// its name; each entry is packed as Rank and then Data.
			/// </summary>
			public List<ArenaResult> ArenaResultList = new  List<ArenaResult>();
			public long QuickMagicCnt;
			public long ChargeMagicCnt;
			public long MaxChain;
			public long Genre01Cnt;
			public long Genre02Cnt;
			public long Genre03Cnt;
			public long Genre04Cnt;
			public long Genre05Cnt;
			public long Genre06Cnt;

			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				packer.Add(ResultBit);
				packer.Add(TurnNum);
				packer.Add(TotalTime);
				// Each quiz result gets its own packer built with string.Empty rather than SubUrl,
				// and that packer's Get() result is added as one element, so the outer message
				// holds a list of lists in QuizResultList order.
				List<List<object>> quizResultList = new List<List<object>>();
				foreach(Request.QuizResult info in QuizResultList) {
					RequestBase.PreMessagePacker infoPacker = new RequestBase.PreMessagePacker(string.Empty);
					infoPacker.Add(info.QuizID);
					infoPacker.Add(info.GenreNo);
					infoPacker.Add(info.CorrectFlag);
					quizResultList.Add(infoPacker.Get());
				}
				packer.Add(quizResultList);
				List<List<object>> clearInfoList = new List<List<object>>();
				foreach (Request.ArenaResult info in ArenaResultList) {
					RequestBase.PreMessagePacker infoPacker = new RequestBase.PreMessagePacker(string.Empty);
					infoPacker.Add(info.Rank);
					infoPacker.Add(info.Data);
					clearInfoList.Add(infoPacker.Get());
				}
				packer.Add(clearInfoList);
				// The packed list carries no field names, so the counters after the two lists must
				// keep this order, ending with Genre01Cnt through Genre06Cnt.
				packer.Add(QuickMagicCnt);
				packer.Add(ChargeMagicCnt);
				packer.Add(MaxChain);
				packer.Add(Genre01Cnt);
				packer.Add(Genre02Cnt);
				packer.Add(Genre03Cnt);
				packer.Add(Genre04Cnt);
				packer.Add(Genre05Cnt);
				packer.Add(Genre06Cnt);
				
				return packer.Get();
			}
		}

		/// <summary>
		/// レスポンスパラメータ
		/// </summary>
		public class Response : ResponseBase
		{

			/// <summary>
			/// ランク報酬情報
			/// </summary>
			public class RankRewardInfo
			{
				public long ItemKind;
				public long ItemID;
				public long ItemNum;
			}

			public long BeforeArenaPoint;
			public long AfterArenaPoint;
			public List<RankRewardInfo> RewardInfoList = new  List<RankRewardInfo>();
			public long TimeLeft;

			public override void SetPostMessageUnpack(System.Collections.Generic.Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				unpacker.Get<ResponseCode>(ref this.ResponseCode);
				if (this.ResponseCode < 0) {
					unpacker.Terminate();
					return;
				}
				unpacker.Get<long>(ref BeforeArenaPoint);
				unpacker.Get<long>(ref AfterArenaPoint);
				System.Collections.Generic.Dictionary<object, object> rewardInfoList = null;
				// A missing list leaves RewardInfoList empty.
				unpacker.Get<System.Collections.Generic.Dictionary<object, object>>(ref rewardInfoList);
				// Here the result of Get is ignored and the null check sits in the loop condition
				// instead. The keys must be the long values 0 to Count-1 to match the long loop
				// index.
				for (long info1Index = 0; rewardInfoList != null && info1Index < rewardInfoList.Count; info1Index++) {
					RankRewardInfo getInfo1 = new RankRewardInfo();
					ResponseBase.PostMessageUnpacker info1Unpacker = new ResponseBase.PostMessageUnpacker(rewardInfoList[info1Index] as System.Collections.Generic.Dictionary<object, object>);
					info1Unpacker.Get<long>(ref getInfo1.ItemKind );
					info1Unpacker.Get<long>(ref getInfo1.ItemID );
					info1Unpacker.Get<long>(ref getInfo1.ItemNum );
					RewardInfoList.Add(getInfo1);
				}
				// TimeLeft follows the reward list in the reply, and ExtraData then takes whatever
				// remains.
				unpacker.Get<long>(ref TimeLeft);
				this.ExtraData(unpacker);

				unpacker.Terminate();
			}
		}
	}
}
