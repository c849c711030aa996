/*
 * Starts an arena battle for a chosen party and support monster, and unpacks the battle setup. The
 * setup holds a battle field value, the party members, the quest stages with their enemies, the
 * ghost players and a daily count flag. The request packs PartyNo and then SupportMonsterID after
 * the sub-URL. The response is read by position with one unpacker per list element, and the quest
 * list nests a second level for its enemies. Each list is a dictionary keyed by long indices from
 * 0 to Count-1, and it is skipped when its Get returns false.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class ArenaStart : CommandBase<ArenaStart, ArenaStart.Request, ArenaStart.Response>
	{
		public ArenaStart()
		{
			SubUrl = "/quiz/arena/start";
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		public class Request : RequestBase
		{
			public long PartyNo;
			public long SupportMonsterID;

			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				// The packed list is positional, so PartyNo must come before SupportMonsterID.
				packer.Add(PartyNo);
				packer.Add(SupportMonsterID);
				return packer.Get();
			}
		}

		/// <summary>
		/// レスポンスパラメータ
		/// </summary>
		public class Response : ResponseBase
		{
			/// <summary>
			/// パーティー情報
			/// </summary>
			public class PartyInfo
			{
				public long SetNo;
				public long MonsterID;
				public long MonsterLevel;
				public long HP;
				public long AP;
				public long SupportMonster01;
				public long SupportMonster02;
			}

			/// <summary>
			/// クエスト情報
			/// </summary>
			public class QuestInfo
			{
				public long BossFlag;
				public long Type;
				public long StoryID;
				/// <summary>
				/// This list is filled while the quest is unpacked. A quest whose enemy list Get
				/// returns false keeps it empty, never null.
				/// </summary>
				public List<EnemyInfo> EnemyInfoList = new  List<EnemyInfo>();
			}

			/// <summary>
			/// ゲストキャラ敵情報
			/// </summary>
			public class EnemyInfo
			{
				public long MonsterID;
				public long HP;
				public long AP;
				public long AtkArea;
				public long AtkTarget;
				public long SkillID;
				public long ActCounter1;
				public long ActCounter2;
				public long SkillCounter1;
				public long SkillCounter2;
				public long DropItemKind;
				public long DropItemID;
				public long DropItemNum;
			}

			/// <summary>
			/// ゲストキャラ情報
			/// </summary>
			public class GhostInfo
			{
				public string UserName;
				public long UserLevel;
				public string UserProfile;
				public long CharaID;
				public long CharaLevel;
				public string Data;
			}

			public long BattleField;
			public List<PartyInfo> PartyInfoList = new  List<PartyInfo>();
			public List<QuestInfo> QuestInfoList = new  List<QuestInfo>();
			public List<GhostInfo> GhostInfoList = new  List<GhostInfo>();
			public long DailyCountFlag;

			public override void SetPostMessageUnpack(System.Collections.Generic.Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				unpacker.Get<ResponseCode>(ref this.ResponseCode);
				// A negative code stops reading after the response code, so every list stays empty
				// and BattleField and DailyCountFlag stay zero.
				if (this.ResponseCode < 0) {
					unpacker.Terminate();
					return;
				}
				unpacker.Get<long>(ref BattleField);
				System.Collections.Generic.Dictionary<object, object> partyInfoList = null;
				// Each party slot is read as seven longs, SetNo through SupportMonster02, in that
				// order.
				if(unpacker.Get<System.Collections.Generic.Dictionary<object, object>>(ref partyInfoList)) {
					for (long info1Index = 0; info1Index < partyInfoList.Count; info1Index++) {
						PartyInfo getInfo1 = new PartyInfo();
						ResponseBase.PostMessageUnpacker info1Unpacker = new ResponseBase.PostMessageUnpacker(partyInfoList[info1Index] as System.Collections.Generic.Dictionary<object, object>);
						info1Unpacker.Get<long>(ref getInfo1.SetNo );
						info1Unpacker.Get<long>(ref getInfo1.MonsterID );
						info1Unpacker.Get<long>(ref getInfo1.MonsterLevel );
						info1Unpacker.Get<long>(ref getInfo1.HP );
						info1Unpacker.Get<long>(ref getInfo1.AP );
						info1Unpacker.Get<long>(ref getInfo1.SupportMonster01 );
						info1Unpacker.Get<long>(ref getInfo1.SupportMonster02 );
						PartyInfoList.Add(getInfo1);
					}
				}
				System.Collections.Generic.Dictionary<object, object> questInfoList = null;
				if(unpacker.Get<System.Collections.Generic.Dictionary<object, object>>(ref questInfoList)) {
					for (long info1Index = 0; info1Index < questInfoList.Count; info1Index++) {
						QuestInfo getInfo1 = new QuestInfo();
						ResponseBase.PostMessageUnpacker info1Unpacker = new ResponseBase.PostMessageUnpacker(questInfoList[info1Index] as System.Collections.Generic.Dictionary<object, object>);
						info1Unpacker.Get<long>(ref getInfo1.BossFlag );
						info1Unpacker.Get<long>(ref getInfo1.Type );
						// This list sits between Type and StoryID and has no field in QuestInfo.
						// It must still be fetched so that StoryID is read from the next position
						// rather than from this list's slot.
						System.Collections.Generic.Dictionary<object, object> wallInfoList = null;
						if(info1Unpacker.Get<System.Collections.Generic.Dictionary<object, object>>(ref wallInfoList)) {
							for (long info2Index = 0; info2Index < wallInfoList.Count; info2Index++) {
							}
						}
						info1Unpacker.Get<long>(ref getInfo1.StoryID );
						System.Collections.Generic.Dictionary<object, object> enemyInfoList = null;
						// Each enemy gets its own second-level unpacker that reads thirteen longs,
						// MonsterID through DropItemNum. The enemy is then added to the current
						// quest's own EnemyInfoList.
						if(info1Unpacker.Get<System.Collections.Generic.Dictionary<object, object>>(ref enemyInfoList)) {
							for (long info2Index = 0; info2Index < enemyInfoList.Count; info2Index++) {
								EnemyInfo getInfo2 = new EnemyInfo();
								ResponseBase.PostMessageUnpacker info2Unpacker = new ResponseBase.PostMessageUnpacker(enemyInfoList[info2Index] as System.Collections.Generic.Dictionary<object, object>);
								info2Unpacker.Get<long>(ref getInfo2.MonsterID );
								info2Unpacker.Get<long>(ref getInfo2.HP );
								info2Unpacker.Get<long>(ref getInfo2.AP );
								info2Unpacker.Get<long>(ref getInfo2.AtkArea );
								info2Unpacker.Get<long>(ref getInfo2.AtkTarget );
								info2Unpacker.Get<long>(ref getInfo2.SkillID );
								info2Unpacker.Get<long>(ref getInfo2.ActCounter1 );
								info2Unpacker.Get<long>(ref getInfo2.ActCounter2 );
								info2Unpacker.Get<long>(ref getInfo2.SkillCounter1 );
								info2Unpacker.Get<long>(ref getInfo2.SkillCounter2 );
								info2Unpacker.Get<long>(ref getInfo2.DropItemKind );
								info2Unpacker.Get<long>(ref getInfo2.DropItemID );
								info2Unpacker.Get<long>(ref getInfo2.DropItemNum );
								getInfo1.EnemyInfoList.Add(getInfo2);
							}
						}
						// The quest is appended only after its enemy list is complete, so
						// QuestInfoList keeps the dictionary's index order.
						QuestInfoList.Add(getInfo1);
					}
				}
				System.Collections.Generic.Dictionary<object, object> ghostInfoList = null;
				// Ghost entries mix strings and longs, with strings in the first, third and sixth
				// positions, so each Get must keep its type as well as its order.
				if(unpacker.Get<System.Collections.Generic.Dictionary<object, object>>(ref ghostInfoList)) {
					for (long info1Index = 0; info1Index < ghostInfoList.Count; info1Index++) {
						GhostInfo getInfo1 = new GhostInfo();
						ResponseBase.PostMessageUnpacker info1Unpacker = new ResponseBase.PostMessageUnpacker(ghostInfoList[info1Index] as System.Collections.Generic.Dictionary<object, object>);
						info1Unpacker.Get<string>(ref getInfo1.UserName );
						info1Unpacker.Get<long>(ref getInfo1.UserLevel );
						info1Unpacker.Get<string>(ref getInfo1.UserProfile );
						info1Unpacker.Get<long>(ref getInfo1.CharaID );
						info1Unpacker.Get<long>(ref getInfo1.CharaLevel );
						info1Unpacker.Get<string>(ref getInfo1.Data );
						GhostInfoList.Add(getInfo1);
					}
				}
				// DailyCountFlag is the last declared field and is read after all three lists;
				// ExtraData then takes whatever follows it.
				unpacker.Get<long>(ref DailyCountFlag);
				this.ExtraData(unpacker);

				unpacker.Terminate();
			}
		}
	}
}
