/*
 * Requests a page of the present box and parses the PresentInfo entries and the count it returns.
 * Callers set GetDir and BaseId, directly or through SetData, before the request is packed. The
 * response path matches the present box get command except that it has no Result field.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class PresentBoxShow : CommandBase<PresentBoxShow, PresentBoxShow.Request, PresentBoxShow.Response>
	{
		public PresentBoxShow()
		{
			SubUrl = "/quiz/present_box/show";
		}

		public class Request : RequestBase
		{
			public long GetDir;
			public long BaseId;
			public Request()
			{
			}
			
			/// <summary>
			/// The casts truncate toward zero, so SetData(1.9, -2.7) stores GetDir 1 and BaseId -2.
			/// </summary>
			public void SetData(double dir, double id) 
			{
				GetDir = (long)dir;
				BaseId = (long)id;
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
packer.Add(GetDir);
packer.Add(BaseId);
			return packer.Get();
			}
			
		}

		
		public class Response : ResponseBase
		{
			public List<LandeLor.Net.PresentInfo> PresentInfoList = new List<LandeLor.Net.PresentInfo>();
			public long PresentNum;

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
				Dictionary<object, object> __PresentInfoList = null;
				// When Get returns false the loop is skipped and PresentInfoList stays empty.
				if (unpacker.Get(ref __PresentInfoList))
				{
					for (long i  = 0; i < __PresentInfoList.Count; i++)
					{
						LandeLor.Net.PresentInfo element = new LandeLor.Net.PresentInfo();
						LandeLor.Net.ResponseBase.PostMessageUnpacker	second  = new LandeLor.Net.ResponseBase.PostMessageUnpacker (__PresentInfoList[i] as Dictionary<object, object>);
						second.Get (ref element.PresentId);
						second.Get (ref element.PresentKind);
						second.Get (ref element.ItemId);
						second.Get (ref element.ItemNum);
						second.Get (ref element.Text);
						second.Get (ref element.RemainingTime);
						this.PresentInfoList.Add(element);
					}
			    }
				// PresentNum follows the list in the packed reply and stays 0 when the response
				// code is negative.
				unpacker.Get (ref this.PresentNum);
				this.ExtraData(unpacker);
				unpacker.Terminate();
			}
		}
		
	}
}
