/*
 * Builds the request for the filtered, sorted first page of party-editing monsters and reads its
 * reply. Request packs the sub-URL, then Select and Sort. Response reads, by position, the code,
 * the total MonsterSum, the monster list and any extra data. PartyMonsterMore reads the pages
 * after it with the same filter and sort.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	/// <summary>
	/// Reads the first page of the player's monsters for party editing, filtered and sorted, with
	/// the number of monsters the filter lets through.
	/// </summary>
	public class PartyMonsterList : CommandBase<PartyMonsterList, PartyMonsterList.Request, PartyMonsterList.Response>
	{
		public PartyMonsterList()
		{
			SubUrl = "/quiz/party/monster_list";
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		public class Request : RequestBase
		{
			public List<long> Select = new List<long>();	// 絞込条件
			public long Sort;								// 並び替え条件

			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				// Select is sent as one nested list of integers; an empty list is still sent, so
				// Sort keeps its position.
				packer.Add(Select);
				packer.Add(Sort);
				return packer.Get();
			}
		}

		/// <summary>
		/// レスポンスパラメータ
		/// </summary>
		public class Response : ResponseBase
		{
			public class MonsterData
			{
				public long UniqueId;
				public long MonsterId;
				public long Level;
				public long Hp;
				public long Atk;
				public long Favorite;

				public MonsterData()
				{
				}
			}

			public long MonsterSum;
			public List<MonsterData> MonsterDataList = new List<MonsterData>();

			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				unpacker.Get<ResponseCode>(ref this.ResponseCode);
				// A negative code ends the reading here, so MonsterSum stays 0 and MonsterDataList
				// stays empty.
				if (this.ResponseCode < 0)
				{
					unpacker.Terminate();
					return;
				}
				unpacker.Get<long>(ref MonsterSum);
				Dictionary<object, object> monsters = null;
				if (unpacker.Get<Dictionary<object, object>>(ref monsters))
				{
					// The list is a map keyed 0..Count-1, so index i finds each entry. An entry
					// that is not a map gives an unpacker over null, so every Get reports a miss
					// and the monster keeps zeros but is still added.
					for (long i = 0; i < monsters.Count; i++)
					{
						MonsterData monster = new MonsterData();
						ResponseBase.PostMessageUnpacker monsterUnpacker = new ResponseBase.PostMessageUnpacker(monsters[i] as Dictionary<object, object>);
						monsterUnpacker.Get<long>(ref monster.UniqueId);
						monsterUnpacker.Get<long>(ref monster.MonsterId);
						monsterUnpacker.Get<long>(ref monster.Level);
						monsterUnpacker.Get<long>(ref monster.Hp);
						monsterUnpacker.Get<long>(ref monster.Atk);
						monsterUnpacker.Get<long>(ref monster.Favorite);
						MonsterDataList.Add(monster);
					}
				}
				// This must come after the monster list, because extra data starts at the next
				// unread position.
				this.ExtraData(unpacker);

				unpacker.Terminate();
			}
		}
	}
}
