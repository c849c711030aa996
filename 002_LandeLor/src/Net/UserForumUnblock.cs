using System.Collections.Generic;

namespace LandeLor.Net
{
	/// <summary>
	/// Lifts the caller's forum block on the given player. The reply holds only the code and
	/// extra data.
	/// </summary>
	public class UserForumUnblock : CommandBase<UserForumUnblock, UserForumUnblock.Request, UserForumUnblock.Response>
	{
		public UserForumUnblock()
		{
			SubUrl = "/quiz/user_forum/unblock";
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
