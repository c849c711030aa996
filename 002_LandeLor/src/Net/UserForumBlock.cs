using System.Collections.Generic;

namespace LandeLor.Net
{
	/// <summary>
	/// Blocks the given player on the forum: their posts are hidden from the caller. The reply
	/// holds only the code and extra data.
	/// </summary>
	public class UserForumBlock : CommandBase<UserForumBlock, UserForumBlock.Request, UserForumBlock.Response>
	{
		public UserForumBlock()
		{
			SubUrl = "/quiz/user_forum/block";
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		public class Request : RequestBase
		{
			public long UserId;

			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				packer.Add(UserId);
				return packer.Get();
			}
		}

		/// <summary>
		/// レスポンスパラメータ
		/// </summary>
		public class Response : ResponseBase
		{
			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				unpacker.Get<ResponseCode>(ref this.ResponseCode);
				if (this.ResponseCode < 0)
				{
					unpacker.Terminate();
					return;
				}
				this.ExtraData(unpacker);

				unpacker.Terminate();
			}
		}
	}
}
