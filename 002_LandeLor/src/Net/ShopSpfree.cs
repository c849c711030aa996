/*
 * Calls the shop spfree endpoint and offers ShopSpfreeWrapper, which sends the command as soon as
 * it is built. The response reader takes the response code and then passes the unpacker straight
 * to ExtraData. The wrapper forwards IsRun to the command and reads ResponseCode from its
 * response_.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class ShopSpfree : CommandBase<ShopSpfree, ShopSpfree.Request, ShopSpfree.Response>
	{
		public ShopSpfree()
		{
			SubUrl = "/quiz/shop/spfree";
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
				// Unlike the other commands here, there is no early return, so ExtraData runs for
				// every response code.
				unpacker.Get (ref this.ResponseCode);
				this.ExtraData(unpacker);
				unpacker.Terminate();
			}
		}
		
	}
	
	
	//-------------------------------------------
	//shop.spfreeの返答を利用しやすくしたラッパー
	//-------------------------------------------
	public class ShopSpfreeWrapper 
	{
		ShopSpfree req_ = null;
		
		public ShopSpfreeWrapper()
		{
			req_ = new ShopSpfree();
			// Send is issued in the constructor, so creating a wrapper starts the request.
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
	}
}
