/*
 * Starts a tournament match. The request packs the party number and helper id after the sub-URL.
 * The response reads the battle setup in a fixed order: battlefield, party, each battle with its
 * enemies, match records, a daily flag, then the extra data. The reads take no key, so each one
 * takes the next value, and the order of the reads is the reply's layout. Nested lists arrive as
 * maps keyed by index 0 to Count-1, and each entry is read by its own unpacker.
 */
using System.Collections;
using System.Collections.Generic;

namespace LandeLor.Net
{
	/// <summary>
	/// Starts a tournament (GWC) match with the chosen party and helper, and receives the battle
	/// setup in the shapes of the quest start, without a next quest or treasures.
	/// </summary>
	public class GWCStart : CommandBase<GWCStart, GWCStart.Request, GWCStart.Response>
	{
		public GWCStart()
		{
			// The inherited Send posts to this path, so it has to be set before Send is called.
			SubUrl = "/quiz/gwc/start";
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		public class Request : RequestBase
		{
			public long PartyNo;
			public long HelperUniqueId;

			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				// Values are packed by position, so PartyNo must stay before HelperUniqueId.
				packer.Add(PartyNo);
				packer.Add(HelperUniqueId);
				return packer.Get();
			}
		}

		/// <summary>
		/// レスポンスパラメータ
		/// </summary>
		public class Response : ResponseBase
		{
			/// <summary>
			/// パーティーのモンスター: Pos 1 to 4 are the party, 5 the relief slot.
			/// </summary>
			public class PartyMonsterInfo
			{
				public long MonsterId;
				public long Pos;
				public long Lv;
				public long Hp;
				public long Atc;
				public long SupMonstId1;
				public long SupMonstId2;
			}

			/// <summary>
			/// One battle: Type 1 is a fight (Boss != 0 for the boss), 3 a story event (StoryId).
			/// </summary>
			public class QuestInfo
			{
				public long Type;
				public long Boss;
				public long StoryId;
				/// <summary>EnemyInfo entries.</summary>
				public ArrayList EnemyList = new ArrayList();
			}

			public class EnemyInfo
			{
				public long Id;
				public long HP;
				public long Atk;
				public long AtkArea;
				public long Target;
				public long SkilId;
				public long ActCounter1;
				public long ActCounter2;
				public long SkilCounter1;
				public long SkilCounter2;
				public long ItemId;
				public long ItemNum;
				public long ItemKind;
			}

			/// <summary>
			/// 記録データ: the first entry is the player's own record, the rest are rivals.
			/// </summary>
			public class GhostInfo
			{
				public string Name;
				public long Level;
				public string ProfileText;
				public long CharaId;
				public long CharaLevel;
				public string Data;
			}

			public long Battlefield;
			public List<PartyMonsterInfo> PartyMonsterList = new List<PartyMonsterInfo>();
			public List<QuestInfo> QuestInfoList = new List<QuestInfo>();
			public List<GhostInfo> GhostInfoList = new List<GhostInfo>();
			public long DailyCountFlag;

			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				unpacker.Get<ResponseCode>(ref this.ResponseCode);
				// A negative code ends the read here, so every other field keeps its default and
				// every list stays empty.
				if (this.ResponseCode < 0)
				{
					unpacker.Terminate();
					return;
				}
				unpacker.Get<long>(ref Battlefield);
				Dictionary<object, object> partyList = null;
				if (unpacker.Get<Dictionary<object, object>>(ref partyList))
				{
					// The loop looks up boxed long keys 0, 1, 2 and so on. A map with Count 3 but
					// no key 1 throws KeyNotFoundException, which CommandBase's Receive catches
					// and reports as a data mismatch.
					for (long i = 0; i < partyList.Count; i++)
					{
						PartyMonsterInfo info = new PartyMonsterInfo();
						ResponseBase.PostMessageUnpacker infoUnpacker = new ResponseBase.PostMessageUnpacker(partyList[i] as Dictionary<object, object>);
						infoUnpacker.Get<long>(ref info.MonsterId);
						infoUnpacker.Get<long>(ref info.Pos);
						infoUnpacker.Get<long>(ref info.Lv);
						infoUnpacker.Get<long>(ref info.Hp);
						infoUnpacker.Get<long>(ref info.Atc);
						infoUnpacker.Get<long>(ref info.SupMonstId1);
						infoUnpacker.Get<long>(ref info.SupMonstId2);
						PartyMonsterList.Add(info);
					}
				}
				Dictionary<object, object> questList = null;
				if (unpacker.Get<Dictionary<object, object>>(ref questList))
				{
					for (long i = 0; i < questList.Count; i++)
					{
						QuestInfo quest = new QuestInfo();
						ResponseBase.PostMessageUnpacker questUnpacker = new ResponseBase.PostMessageUnpacker(questList[i] as Dictionary<object, object>);
						questUnpacker.Get<long>(ref quest.Type);
						questUnpacker.Get<long>(ref quest.Boss);
						questUnpacker.Get<long>(ref quest.StoryId);
						Dictionary<object, object> enemyList = null;
						// When this Get returns false, EnemyList stays empty and the battle is
						// still added below.
						if (questUnpacker.Get<Dictionary<object, object>>(ref enemyList))
						{
							for (long j = 0; j < enemyList.Count; j++)
							{
								EnemyInfo enemy = new EnemyInfo();
								ResponseBase.PostMessageUnpacker enemyUnpacker = new ResponseBase.PostMessageUnpacker(enemyList[j] as Dictionary<object, object>);
								enemyUnpacker.Get<long>(ref enemy.Id);
								enemyUnpacker.Get<long>(ref enemy.HP);
								enemyUnpacker.Get<long>(ref enemy.Atk);
								enemyUnpacker.Get<long>(ref enemy.AtkArea);
								enemyUnpacker.Get<long>(ref enemy.Target);
								enemyUnpacker.Get<long>(ref enemy.SkilId);
								enemyUnpacker.Get<long>(ref enemy.ActCounter1);
								enemyUnpacker.Get<long>(ref enemy.ActCounter2);
								enemyUnpacker.Get<long>(ref enemy.SkilCounter1);
								enemyUnpacker.Get<long>(ref enemy.SkilCounter2);
								enemyUnpacker.Get<long>(ref enemy.ItemId);
								enemyUnpacker.Get<long>(ref enemy.ItemNum);
								enemyUnpacker.Get<long>(ref enemy.ItemKind);
								// EnemyList is an ArrayList, so code that reads it must cast each
								// element back to EnemyInfo.
								quest.EnemyList.Add(enemy);
							}
						}
						QuestInfoList.Add(quest);
					}
				}
				Dictionary<object, object> ghostList = null;
				if (unpacker.Get<Dictionary<object, object>>(ref ghostList))
				{
					for (long i = 0; i < ghostList.Count; i++)
					{
						// The loop keeps the server's order, so index 0 of GhostInfoList is the
						// first record, which the class's note gives as the player's own.
						GhostInfo ghost = new GhostInfo();
						ResponseBase.PostMessageUnpacker ghostUnpacker = new ResponseBase.PostMessageUnpacker(ghostList[i] as Dictionary<object, object>);
						ghostUnpacker.Get<string>(ref ghost.Name);
						ghostUnpacker.Get<long>(ref ghost.Level);
						ghostUnpacker.Get<string>(ref ghost.ProfileText);
						ghostUnpacker.Get<long>(ref ghost.CharaId);
						ghostUnpacker.Get<long>(ref ghost.CharaLevel);
						ghostUnpacker.Get<string>(ref ghost.Data);
						GhostInfoList.Add(ghost);
					}
				}
				// This flag is read after the record list and before ExtraData, so moving this
				// read would shift every later one.
				unpacker.Get<long>(ref DailyCountFlag);
				this.ExtraData(unpacker);

				// Every path through the method ends with Terminate, including the early return
				// for a negative code.
				unpacker.Terminate();
			}
		}
	}
}
