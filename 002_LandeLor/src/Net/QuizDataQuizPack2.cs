/*
 * Downloads a pack of quiz questions for one quest_id and parses each into a QuestPack2 with Id,
 * CategoryId, Question and AnswerNo. The response code is read first, and a negative value ends
 * parsing with QuestPackList empty. Otherwise each map entry becomes a QuestPack2, and then the
 * unpacker goes to ExtraData.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class QuizDataQuizPack2 : CommandBase<QuizDataQuizPack2, QuizDataQuizPack2.Request, QuizDataQuizPack2.Response>
	{
		public QuizDataQuizPack2()
		{
			SubUrl = "/quiz/quiz_data/quiz_pack2";
		}

		public class Request : RequestBase
		{
			public long quest_id;
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
packer.Add(quest_id);
			return packer.Get();
			}
			
		}

		
		public class Response : ResponseBase
		{
			public List<LandeLor.Net.QuizDataQuizPack2.Response.QuestPack2> QuestPackList = new List<LandeLor.Net.QuizDataQuizPack2.Response.QuestPack2>();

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
				Dictionary<object, object> __QuestPackList = null;
				// Get reports whether a list was read; on false the loop is skipped and
				// QuestPackList stays empty.
				if (unpacker.Get(ref __QuestPackList))
				{
					for (long i  = 0; i < __QuestPackList.Count; i++)
					{
						LandeLor.Net.QuizDataQuizPack2.Response.QuestPack2 element = new LandeLor.Net.QuizDataQuizPack2.Response.QuestPack2();
						LandeLor.Net.ResponseBase.PostMessageUnpacker	second  = new LandeLor.Net.ResponseBase.PostMessageUnpacker (__QuestPackList[i] as Dictionary<object, object>);
						// The Gets take no keys and fill fields in turn, so Id, CategoryId,
						// Question and AnswerNo must be read in this order.
						second.Get (ref element.Id);
						second.Get (ref element.CategoryId);
						second.Get (ref element.Question);
						second.Get (ref element.AnswerNo);
						this.QuestPackList.Add(element);
					}
			    }
				this.ExtraData(unpacker);
				unpacker.Terminate();
			}
			
			public class QuestPack2
			{
				public long Id;
				public long CategoryId;
				public string Question;
				public long AnswerNo;
			}
		}
		
	}
}
