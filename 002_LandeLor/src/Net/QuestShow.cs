/*
 * Fetches the quests of one map area and the helpers on offer. Request packs the sub-URL, then
 * MapId and AreaId. Response reads the code, a list of quest records and a list of helper records,
 * each record a map of positional fields, and then the extra data. A negative code leaves both
 * lists empty.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	/// <summary>
	/// Lists the quests of one area of a map with their state and cost.
	/// </summary>
	public class QuestShow : CommandBase<QuestShow, QuestShow.Request, QuestShow.Response>
	{
		public QuestShow()
		{
			SubUrl = "/quiz/quest/show";
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		public class Request : RequestBase
		{
			public long MapId;
			public long AreaId;

			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				// MapId goes before AreaId; swapping the two lines would send each id in the
				// other's place.
				packer.Add(MapId);
				packer.Add(AreaId);
				return packer.Get();
			}
		}

		/// <summary>
		/// レスポンスパラメータ
		/// </summary>
		public class Response : ResponseBase
		{
			/// <summary>
			/// クエスト情報. QuestData keeps the quest being played in one of these, and rebuilds
			/// it from a resume save.
			/// </summary>
			public class QuestInfo
			{
				public long QuestId;
				public long QuestType;
				public long EventType;
				public long DispNo;
				public string QuestName;
				public string Text;
				public long UseMP;
				/// <summary>3 is cleared.</summary>
				public long State;
				public long QuestRemainTime;
				public long OpenKeyType;

				public QuestInfo()
				{
				}
			}

			public List<QuestInfo> QuestInfoLst = new List<QuestInfo>();

			/// <summary>The helpers offered for the area's quests.</summary>
			public List<HelperInfo> HelperInfoLst = new List<HelperInfo>();

			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				unpacker.Get<ResponseCode>(ref this.ResponseCode);
				if (this.ResponseCode < 0)
				{
					unpacker.Terminate();
					return;
				}
				Dictionary<object, object> questList = null;
				if (unpacker.Get<Dictionary<object, object>>(ref questList))
				{
					for (long i = 0; i < questList.Count; i++)
					{
						QuestInfo quest = new QuestInfo();
						// Ten fields in fixed order. A quest entry that is not a map is still
						// added, with zeros and null strings.
						ResponseBase.PostMessageUnpacker questUnpacker = new ResponseBase.PostMessageUnpacker(questList[i] as Dictionary<object, object>);
						questUnpacker.Get<long>(ref quest.QuestId);
						questUnpacker.Get<long>(ref quest.QuestType);
						questUnpacker.Get<long>(ref quest.EventType);
						questUnpacker.Get<long>(ref quest.DispNo);
						// Name and text are strings, and a nil sent by the server reads as null,
						// so whatever shows QuestName or Text must allow for null.
						questUnpacker.Get<string>(ref quest.QuestName);
						questUnpacker.Get<string>(ref quest.Text);
						questUnpacker.Get<long>(ref quest.UseMP);
						questUnpacker.Get<long>(ref quest.State);
						questUnpacker.Get<long>(ref quest.QuestRemainTime);
						questUnpacker.Get<long>(ref quest.OpenKeyType);
						QuestInfoLst.Add(quest);
					}
				}
				Dictionary<object, object> helperList = null;
				// The helper list comes after the quest list. If the quest list is absent it still
				// uses up its position, so the helpers are still read from the right place.
				if (unpacker.Get<Dictionary<object, object>>(ref helperList))
				{
					for (long i = 0; i < helperList.Count; i++)
					{
						HelperInfo helper = new HelperInfo();
						ResponseBase.PostMessageUnpacker helperUnpacker = new ResponseBase.PostMessageUnpacker(helperList[i] as Dictionary<object, object>);
						// Nine values in fixed order: user id, name, display order, follow kind,
						// user level, the monster's id, unique id and level, then the
						// self-introduction, which can read as null.
						helperUnpacker.Get<long>(ref helper.UserId);
						helperUnpacker.Get<string>(ref helper.UserName);
						helperUnpacker.Get<long>(ref helper.DispOrder);
						helperUnpacker.Get<long>(ref helper.FollowKind);
						helperUnpacker.Get<long>(ref helper.UserLevel);
						helperUnpacker.Get<long>(ref helper.MonsterId);
						helperUnpacker.Get<long>(ref helper.MonsterUniqueId);
						helperUnpacker.Get<long>(ref helper.MonsterLevel);
						helperUnpacker.Get<string>(ref helper.SelfIntroduction);
						HelperInfoLst.Add(helper);
					}
				}
				// Extra data starts after the helper list, at the next unread position.
				this.ExtraData(unpacker);

				unpacker.Terminate();
			}
		}
	}
}
