/*
 * Calls the achievement top endpoint with a request that holds nothing beyond the sub-URL, and
 * unpacks the reply into a list of achievement entries plus three player counts. CommandBase is
 * parameterised with this class and its nested Request and Response, and the constructor sets the
 * SubUrl that Request.GetPreMessagePack receives. Response.SetPostMessageUnpack passes no field
 * names to its unpacker, so the order of its Get calls is the order of the values in the reply.
 */
namespace LandeLor.Net
{
	public class AchievementTop : CommandBase<AchievementTop, AchievementTop.Request, AchievementTop.Response>
	{
		public AchievementTop()
		{
			SubUrl = "/quiz/achievement/top";
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		public class Request : RequestBase
		{
			public override System.Collections.Generic.List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				return packer.Get();
			}
		}

		/// <summary>
		/// レスポンスパラメータ
		/// </summary>
		public class Response : ResponseBase
		{
			/// <summary>
			/// 勲章紹介取得用
			/// </summary>
			public class AchievementInfo
			{
				public string		Name;
				public long			Proviso_1;
				public long			Proviso_2;
				public long			Achieve;
				public long			ItemType;
				public long			ItemId;
				public long			ItemNum;
			}
			public System.Collections.Generic.List<AchievementInfo> AchievementInfoList = new  System.Collections.Generic.List<AchievementInfo>();
			public long HaveMonstNum;
			public long FollowNum;
			public long FollowerNum;

			/// <summary>
			/// A negative response code stops reading right after the code, so on failure the list
			/// stays empty and the three counts stay zero; both exit paths end with Terminate.
			/// </summary>
			public override void SetPostMessageUnpack(System.Collections.Generic.Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);

				// レスポンスコード
				unpacker.Get<ResponseCode>(ref this.ResponseCode );
				if(this.ResponseCode < 0) {
					unpacker.Terminate();
					return;
				}
				System.Collections.Generic.Dictionary<object, object> info = null;
				// The list arrives as a dictionary keyed by index; i is a long, so the keys must
				// be boxed long values 0 to Count-1 or the lookup throws. When this Get returns
				// false the loop is skipped and AchievementInfoList stays empty.
				if( unpacker.Get<System.Collections.Generic.Dictionary<object, object>>(ref info) ) {
					for (long i = 0; i < info.Count; i++) {
						AchievementInfo AchievementInfo = new AchievementInfo();
						ResponseBase.PostMessageUnpacker unpackerinfo = new ResponseBase.PostMessageUnpacker(info[i] as System.Collections.Generic.Dictionary<object, object>);
						unpackerinfo.Get<string>(ref AchievementInfo.Name );
						unpackerinfo.Get<long>(ref AchievementInfo.Proviso_1 );
						unpackerinfo.Get<long>(ref AchievementInfo.Proviso_2 );
						unpackerinfo.Get<long>(ref AchievementInfo.Achieve );
						unpackerinfo.Get<long>(ref AchievementInfo.ItemType );
						unpackerinfo.Get<long>(ref AchievementInfo.ItemId );
						unpackerinfo.Get<long>(ref AchievementInfo.ItemNum );
						AchievementInfoList.Add(AchievementInfo);
					}
				}
				// These counts are read after the list because the unpacker advances in call
				// order; ExtraData then receives whatever follows them.
				unpacker.Get<long>(ref HaveMonstNum );
				unpacker.Get<long>(ref FollowNum );
				unpacker.Get<long>(ref FollowerNum );
				this.ExtraData(unpacker);

				unpacker.Terminate();
			}
		}
	}
}
