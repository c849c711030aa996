/*
 * Fetches the party selection list. The request sends only the sub URL. The response turns a
 * nested map into SelectPartyInfo objects, each holding its own PosInfo list. SetPostMessageUnpack
 * reads the response code first and stops on a negative code. Otherwise it walks the outer list
 * and, for each party, the inner position list, then passes the unpacker to ExtraData and
 * terminates it.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class PartySelectList : CommandBase<PartySelectList, PartySelectList.Request, PartySelectList.Response>
	{
		public PartySelectList()
		{
			SubUrl = "/quiz/party/select_list";
		}

		public class Request : RequestBase
		{
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
			return packer.Get();
			}
			
		}

		
		public class Response : ResponseBase
		{
			public List<LandeLor.Net.SelectPartyInfo> PartyInfoList = new List<LandeLor.Net.SelectPartyInfo>();

			public Response()
			{
			}
			
			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				LandeLor.Net.ResponseBase.PostMessageUnpacker unpacker = new LandeLor.Net.ResponseBase.PostMessageUnpacker (objs);
				unpacker.Get (ref this.ResponseCode);
				// A negative code ends parsing here, so PartyInfoList stays the empty list created
				// with the object, never null.
				if (this.ResponseCode < 0) {
					unpacker.Terminate();
					return;
				}
				Dictionary<object, object> __PartyInfoList = null;
				if (unpacker.Get(ref __PartyInfoList))
				{
					// The list arrives as a map keyed by boxed long indexes 0 to Count-1; with
					// Count 3 the loop looks up keys 0, 1 and 2.
					for (long i  = 0; i < __PartyInfoList.Count; i++)
					{
						LandeLor.Net.SelectPartyInfo element = new LandeLor.Net.SelectPartyInfo();
						LandeLor.Net.ResponseBase.PostMessageUnpacker	second  = new LandeLor.Net.ResponseBase.PostMessageUnpacker (__PartyInfoList[i] as Dictionary<object, object>);
						second.Get (ref element.No);
						Dictionary<object, object> __PosInfoList = null;
						if (second.Get(ref __PosInfoList))
						{
							for (long j  = 0; j < __PosInfoList.Count; j++)
							{
								LandeLor.Net.PosInfo  element_1 = new LandeLor.Net.PosInfo();
								LandeLor.Net.ResponseBase.PostMessageUnpacker	second_1  = new LandeLor.Net.ResponseBase.PostMessageUnpacker (__PosInfoList[j] as Dictionary<object, object>);
								// The Gets carry no keys and fill fields one after another, so
								// these eight calls must keep the order of the packed position
								// entry.
								second_1.Get (ref element_1.Pos);
								second_1.Get (ref element_1.SupNo);
								second_1.Get (ref element_1.UniqueId);
								second_1.Get (ref element_1.MonsterId);
								second_1.Get (ref element_1.Lv);
								second_1.Get (ref element_1.Hp);
								second_1.Get (ref element_1.Atc);
								second_1.Get (ref element_1.ability_1);
								element.PosInfoList.Add(element_1);
							}
					    }
						// IsCostOver is read after the inner position list, so it comes after that
						// list in each party's packed data.
						second.Get (ref element.IsCostOver);
						this.PartyInfoList.Add(element);
					}
			    }
				this.ExtraData(unpacker);
				unpacker.Terminate();
			}
		}
		
	}
}
