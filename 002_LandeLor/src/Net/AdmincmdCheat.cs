/*
 * Sends one cheat-command string to the admin command endpoint and unpacks a reply that holds only
 * a response code and any extra data.
 */
namespace LandeLor.Net
{
	public class AdmincmdCheat : CommandBase<AdmincmdCheat, AdmincmdCheat.Request, AdmincmdCheat.Response>
	{
		public AdmincmdCheat()
		{
			SubUrl = "/quiz/admincmd/cheat";
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		public class Request : RequestBase
		{		
			//チートコマンド
			public string						CheatCommand		= string.Empty;
			
			
			public override System.Collections.Generic.List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);

				// The command string is the only payload after the sub-URL; it starts as
				// string.Empty, so an unset request still packs a string rather than null.
				packer.Add(CheatCommand);
				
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
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
							
				unpacker.Get<ResponseCode>(ref this.ResponseCode);
			
				// チートコマンド実行失敗
				if(this.ResponseCode < 0) {
					unpacker.Terminate();
					return;
				}
				
				//EXTRADATA処理（拡張オブジェクトのunpack）
				ExtraData(unpacker);
				
				unpacker.Terminate();
			}
		}
	}

}
