/*
 * Starts a server command that sends no request fields and whose response carries only a result
 * code plus whatever ExtraData unpacks. Creating Auth48SaleWrapper sends the command at once, and
 * the wrapper afterwards only reports IsRun from that request.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using MiniMessagePack;
using LandeLor.Game;
using LandeLor.Net;

namespace LandeLor.Net
{
	public class Auth48Sale : CommandBase<Auth48Sale, Auth48Sale.Request, Auth48Sale.Response>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Auth48Sale"/> class.
		/// </summary>
		public Auth48Sale()
		{
			SubUrl = "/quiz/auth/48sale_start";
		}

		/// <summary>
		/// リクエスト設定クラス
		/// </summary>
		public class Request : RequestBase
		{
			public Request() { }
		}

		/// <summary>
		/// Response.
		/// </summary>
		public class Response : ResponseBase
		{
			public Response() { }

			/// <summary>
			/// POSTのField情報をセットする。
			/// </summary>
			/// <param name="objs">オブジェクト配列</param>
			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				PostMessageUnpacker pm = new PostMessageUnpacker(objs);

				pm.Get<ResponseCode>(ref ResponseCode);

				//@attention コードが不正な場合は後続の展開を行わない。
				if ((Int64)ResponseCode < 0)
				{
					// Terminate is called on the early-return path as well as the normal one, so
					// the unpacker is finished either way.
					pm.Terminate();
					return;
				}

				ExtraData(pm);

				pm.Terminate();
			}
		}
	}

	public class Auth48SaleWrapper
	{
		private Auth48Sale req = new Auth48Sale();

		public Auth48SaleWrapper()
		{
			req = new Auth48Sale();
			// Send is called inside the constructor, so merely creating a wrapper issues the
			// network request.
			req.Send();
		}

		public bool IsRun(){ return req.IsRun(); }
	};
}
