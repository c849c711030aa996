/*
 * Sends a campaign review request with no payload beyond the sub-URL and reads back only a
 * response code and any extra data. The Response declares no fields of its own.
 */
namespace LandeLor.Net
{
	public class CampaignReview : CommandBase<CampaignReview, CampaignReview.Request, CampaignReview.Response>
	{
		public CampaignReview()
		{
			SubUrl = "/quiz/campaign/review";
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		public class Request : RequestBase
		{
			public override System.Collections.Generic.List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
				
				// パラメータの格納に利用したpackerを渡します
				return packer.Get();
			}
		}

		/// <summary>
		/// レスポンスパラメータ
		/// </summary>
		public class Response : ResponseBase
		{
			public override void SetPostMessageUnpack(System.Collections.Generic.Dictionary<object, object> objs)
			{
				// ExtraData is skipped on failure, because the early return comes before it.
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				
				// レスポンスコード
				unpacker.Get<ResponseCode>(ref this.ResponseCode );
				
				// エラーが返ってきた場合は、以下の処理は行わずにここで処理を抜けること
				if(this.ResponseCode < 0) {
					unpacker.Terminate();
					return;
				}
				
				//EXTRADATA処理（拡張オブジェクトのunpack）
				this.ExtraData(unpacker);

				unpacker.Terminate();
			}
		}
	}
}
