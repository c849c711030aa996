/*
 * Asks the server for the popup state: seconds left and two enable flags. Creating
 * Auth48PopupShowWrapper sends the request immediately. After the result code passes,
 * SetPostMessageUnpack reads the three Int64 fields in order, then ExtraData. The wrapper getters
 * read straight from the request's response object, turning each flag into a bool.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using MiniMessagePack;
using LandeLor.Game;
using LandeLor.Net;

namespace LandeLor.Net
{
	public class Auth48PopupShow : CommandBase<Auth48PopupShow, Auth48PopupShow.Request, Auth48PopupShow.Response>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Auth48PopupShow"/> class.
		/// </summary>
		public Auth48PopupShow()
		{
			SubUrl = "/quiz/auth/48popup_show";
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
			public Int64	LeftSeconds;
			public Int64	IsEnableShop;
			public Int64	IsEnableSummon;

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
					pm.Terminate();
					return;
				}

				// These reads are skipped when the code is negative, so on failure the three
				// fields keep their previous or default values.
				pm.Get<Int64>(ref LeftSeconds);
				pm.Get<Int64>(ref IsEnableShop);
				pm.Get<Int64>(ref IsEnableSummon);
				ExtraData(pm);

				pm.Terminate();
			}
		}
	}

	public class Auth48PopupShowWrapper
	{
		private Auth48PopupShow req;

		public Auth48PopupShowWrapper()
		{
			req = new Auth48PopupShow();
			req.Send();
		}

		public bool IsRun(){ return req.IsRun(); }
		public Int64 LeftSeconds(){ return req.response_.LeftSeconds; }
		/// <summary>
		/// Any nonzero value counts as enabled, e.g. IsEnableShop 2 gives true and 0 gives false.
		/// </summary>
		public bool IsEnableShop(){ return (req.response_.IsEnableShop != 0); }
		public bool IsEnableSummon(){ return (req.response_.IsEnableSummon != 0); }
	};
}
