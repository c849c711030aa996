/*
 * Downloads a quiz pack for a quest and parses each entry into a QuestPack4 with four answer
 * texts, AnswerNo, AnsRate and ColorNum. The request packs tournament_flag and then quest_id. The
 * response reads the code and returns on a negative value. Otherwise it converts each index-keyed
 * map entry, then hands the unpacker to ExtraData.
 */
using System.Collections.Generic;

namespace LandeLor.Net
{
	public class QuizDataQuizPack4 : CommandBase<QuizDataQuizPack4, QuizDataQuizPack4.Request, QuizDataQuizPack4.Response>
	{
		public QuizDataQuizPack4()
		{
			SubUrl = "/quiz/quiz_data/quiz_pack4";
		}

		public class Request : RequestBase
		{
			public long tournament_flag;
			public long quest_id;
			public Request()
			{
			}
			
			public override List<object> GetPreMessagePack(string SubUrl)
			{
				RequestBase.PreMessagePacker packer = new RequestBase.PreMessagePacker(SubUrl);
// Add is called in sequence without keys, so tournament_flag comes before quest_id in the packed
// request.
packer.Add(tournament_flag);
packer.Add(quest_id);
			return packer.Get();
			}
			
		}

		
		public class Response : ResponseBase
		{
			public List<LandeLor.Net.QuizDataQuizPack4.Response.QuestPack4> QuestPackList = new List<LandeLor.Net.QuizDataQuizPack4.Response.QuestPack4>();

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
				if (unpacker.Get(ref __QuestPackList))
				{
					// Keys are boxed long indexes from 0 to Count-1; with Count 4 the loop reads
					// keys 0 through 3.
					for (long i  = 0; i < __QuestPackList.Count; i++)
					{
						LandeLor.Net.QuizDataQuizPack4.Response.QuestPack4 element = new LandeLor.Net.QuizDataQuizPack4.Response.QuestPack4();
						LandeLor.Net.ResponseBase.PostMessageUnpacker	second  = new LandeLor.Net.ResponseBase.PostMessageUnpacker (__QuestPackList[i] as Dictionary<object, object>);
						// The ten Gets fill fields one after another; inserting or reordering one
						// shifts every field read after it.
						second.Get (ref element.Id);
						second.Get (ref element.CategoryId);
						second.Get (ref element.Question);
						second.Get (ref element.Answer1);
						second.Get (ref element.Answer2);
						second.Get (ref element.Answer3);
						second.Get (ref element.Answer4);
						second.Get (ref element.AnswerNo);
						second.Get (ref element.AnsRate);
						second.Get (ref element.ColorNum);
						this.QuestPackList.Add(element);
					}
			    }
				this.ExtraData(unpacker);
				unpacker.Terminate();
			}
			
			public class QuestPack4
			{
				public long Id;
				public long CategoryId;
				public string Question;
				public string Answer1;
				public string Answer2;
				public string Answer3;
				public string Answer4;
				public long AnswerNo;
				public long AnsRate;
				public long ColorNum;
			}
		}
		
	}
}
