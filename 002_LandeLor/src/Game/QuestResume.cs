using System;
using LanbeTix;

namespace LandeLor.Game
{
	/// <summary>
	/// The resume after login (game1 J4): when the login reply's QuestResumeFlag says a quest is
	/// under way and the device holds its save (QuestResumeData, written at each wave's start),
	/// the saved quest goes to BelratorGlobal for the quest scene, whose script goes on at the
	/// saved wave. The flag is taken once; a save that cannot be read, or a provisional one (a
	/// quest asked for but never entered), is dropped and nothing resumes.
	/// </summary>
	public static class QuestResume
	{
		/// <summary>True when the saved quest is set up and the quest scene is to open.</summary>
		public static bool Prepare()
		{
			BelratorGlobal global = Singleton<BelratorGlobal>.Instance;
			if (global.ResumeFlag == 0)
			{
				return false;
			}
			global.ResumeFlag = 0;
			QuestResumeData resume = null;
			QuestData quest = null;
			try
			{
				resume = new QuestResumeData(QuestResumeData.LoadFromProfile());
				if (resume.IsEnable() && !resume.IsProvisional)
				{
					quest = resume.GetQuestData();
				}
			}
			catch (FormatException)
			{
			}
			catch (ArgumentException)
			{
			}
			if (quest == null)
			{
				QuestResumeData.DeleteFromProfile();
				return false;
			}
			global.QuestData = quest;
			global.QuestResumeData = resume;
			return true;
		}
	}
}
