/*
 * Calls the shop spfree confirm endpoint, whose reply carries GemsLimit and LeftGettingCount after
 * the response code, and wraps it in ShopSpfreeCfmWrapper. The wrapper sends the command in its
 * constructor. It exposes IsRun plus read-only properties that read from the command's response_.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class ShopSpfreeCfm : CommandBase<ShopSpfreeCfm, ShopSpfreeCfm.Request, ShopSpfreeCfm.Response>
	{
		public ShopSpfreeCfm()
		{
			SubUrl = "/quiz/shop/spfree_cfm";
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
			public long GemsLimit;
			public long LeftGettingCount;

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
				// Both values are read only on a non-negative code; after a negative one they stay
				// 0.
				unpacker.Get (ref this.GemsLimit);
				unpacker.Get (ref this.LeftGettingCount);
				this.ExtraData(unpacker);
				unpacker.Terminate();
			}
		}
		
	}
	
	
	//-------------------------------------------
	//shop.spfree_cfmの返答を利用しやすくしたラッパー
	//-------------------------------------------
	public class ShopSpfreeCfmWrapper 
	{
		ShopSpfreeCfm req_ = null;
		
		public ShopSpfreeCfmWrapper()
		{
			req_ = new ShopSpfreeCfm();
			// Building the wrapper sends the request at once; there is no separate start call.
			req_.Send();
		}
		
		public bool IsRun()
		{
			return req_.IsRun();
		}
		
		public long ResponseCode
		{
			get {return (long)req_.response_.ResponseCode;}
		}
		
		/// <summary>
		/// Each property reads response_ on every access rather than keeping a copy.
		/// </summary>
		public long GemsLimit
		{
			get {return (long)req_.response_.GemsLimit;}
		}
		
		public long LeftGettingCount
		{
			get {return (long)req_.response_.LeftGettingCount;}
		}
	}
}
