using System.Collections.Generic;

namespace LandeLor.Net
{
	/// <summary>
	/// Reads a player's status page: name, level, comment and invite code, whether the caller
	/// follows or blocks them, their leader monster, and their correct-answer rate per genre.
	/// </summary>
	public class StatusShow : CommandBase<StatusShow, StatusShow.Request, StatusShow.Response>
	{
		public StatusShow()
		{
			SubUrl = "/quiz/status/show";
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
			/// <summary>
			/// 成績: the correct-answer rate, in percent, of one genre; the list is in genre order.
			/// </summary>
			public class QuizResult
			{
				public long Percentage;

				public QuizResult()
				{
				}
			}

			public string Name;
			public long Level;
			public string Comment;
			/// <summary>The player's invite code.</summary>
			public string Code;
			/// <summary>1 when the caller follows this player.</summary>
			public long Follow;
			/// <summary>1 when the caller blocks this player.</summary>
			public long Block;
			public long MonsterId;
			public long MonsterLevel;
			public long MonsterHp;
			public long MonsterAtk;
			public List<QuizResult> QuizResultList = new List<QuizResult>();

			public override void SetPostMessageUnpack(Dictionary<object, object> objs)
			{
				ResponseBase.PostMessageUnpacker unpacker = new ResponseBase.PostMessageUnpacker(objs);
				unpacker.Get<ResponseCode>(ref this.ResponseCode);
				if (this.ResponseCode < 0)
				{
					unpacker.Terminate();
					return;
				}
				unpacker.Get<string>(ref Name);
				unpacker.Get<long>(ref Level);
				unpacker.Get<string>(ref Comment);
				unpacker.Get<string>(ref Code);
				unpacker.Get<long>(ref Follow);
				unpacker.Get<long>(ref Block);
				unpacker.Get<long>(ref MonsterId);
				unpacker.Get<long>(ref MonsterLevel);
				unpacker.Get<long>(ref MonsterHp);
				unpacker.Get<long>(ref MonsterAtk);
				Dictionary<object, object> resultList = null;
				if (unpacker.Get<Dictionary<object, object>>(ref resultList))
				{
					for (long i = 0; i < resultList.Count; i++)
					{
						QuizResult result = new QuizResult();
						ResponseBase.PostMessageUnpacker resultUnpacker = new ResponseBase.PostMessageUnpacker(resultList[i] as Dictionary<object, object>);
						resultUnpacker.Get<long>(ref result.Percentage);
						QuizResultList.Add(result);
					}
				}
				this.ExtraData(unpacker);

				unpacker.Terminate();
			}
		}
	}
}
