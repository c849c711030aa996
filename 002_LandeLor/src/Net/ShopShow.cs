/*
 * Fetches the shop's item list and parses each entry into an ItemData with ID, Jems, Status, Kind,
 * Remain and RelationID. The request has no parameters. The response reads the code and returns on
 * a negative value. Otherwise it converts each index-keyed entry and then calls ExtraData.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class ShopShow : CommandBase<ShopShow, ShopShow.Request, ShopShow.Response>
	{
		public ShopShow()
		{
			SubUrl = "/quiz/shop/show";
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
			public List<LandeLor.Net.ItemData> ItemDataList = new List<LandeLor.Net.ItemData>();

			public Response()
			{
			}
			
			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				LandeLor.Net.ResponseBase.PostMessageUnpacker unpacker = new LandeLor.Net.ResponseBase.PostMessageUnpacker (objs);
				unpacker.Get (ref this.ResponseCode);
				if (this.ResponseCode < 0) {
					unpacker.Terminate();
					return;
				}
				Dictionary<object, object> __ItemDataList = null;
				// A false return means no list was read, and ItemDataList stays empty.
				if (unpacker.Get(ref __ItemDataList))
				{
					for (long i  = 0; i < __ItemDataList.Count; i++)
					{
						LandeLor.Net.ItemData element = new LandeLor.Net.ItemData();
						LandeLor.Net.ResponseBase.PostMessageUnpacker	second  = new LandeLor.Net.ResponseBase.PostMessageUnpacker (__ItemDataList[i] as Dictionary<object, object>);
						// Fields are filled one after another, so this order must match the packed
						// entry.
						second.Get (ref element.ID);
						second.Get (ref element.Jems);
						second.Get (ref element.Status);
						second.Get (ref element.Kind);
						second.Get (ref element.Remain);
						second.Get (ref element.RelationID);
						this.ItemDataList.Add(element);
					}
			    }
				this.ExtraData(unpacker);
				unpacker.Terminate();
			}
		}
		
	}
}
