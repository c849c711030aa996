/*
 * Tracks three kinds of asynchronous work for a quest: a follow request to another user, the
 * loading progress shown on a download popup, and the submission of a finished quest's result to
 * the server. Each request class sends once and is then polled with Wait, which turns the network
 * object's run state and response code into a small status number. The progress class merges
 * asset-bundle progress and the quest data manager's load state on a 0–200 scale and redraws the
 * popup on each Update. QuestResultRequest chooses one of three request kinds from the quest data,
 * and when that request succeeds it writes the server's rewards and rankings back into the same
 * QuestData.
 */
using System.Collections.Generic;
using LandeLor.Net;
using LanbeTix;
using LanbeTix.Gfx;
namespace LandeLor.Game
{
	/// <summary>
	/// Sends one follow request for a user ID and lets the caller poll it until it succeeds or
	/// fails.
	/// </summary>
	public class QuestFollowRequest
	{
		/// <summary>
		/// Set to null after a successful response, so the success state is kept only in m_status.
		/// </summary>
		private FriendFollow m_req;

		/// <summary>
		/// 0 while the request is pending, 1 after success, otherwise the server's nonzero response
		/// code.
		/// </summary>
		private long m_status;

		public QuestFollowRequest()
		{
		}

		/// <summary>
		/// Replaces any earlier request and sends the new one at once, so only the most recent user
		/// ID is tracked.
		/// </summary>
		public void Request(long userId)
		{
			this.m_req = new FriendFollow();
			if (this.m_req != null)
			{
				this.m_req.request_.UserId = userId;
				this.m_req.Send();
				this.m_status = 0L;
			}
		}

		/// <summary>
		/// Poll this after Request until it stops returning 0; a return of 1 means success, and any
		/// other nonzero value is a failure code.
		/// </summary>
		public long Wait()
		{
			// This check has to come before the null check, because a success clears m_req and
			// would otherwise be reported as -1.
			if (this.m_status == 1L)
			{
				return 1L;
			}
			// Reached only when Request was never called, which is reported as -1.
			if (this.m_req == null)
			{
				return -1L;
			}
			if (this.m_status < 0L)
			{
				return this.m_status;
			}
			// While the request is still running, the stored 0 is returned unchanged.
			if (!this.m_req.IsRun())
			{
				if (this.m_req.GetResponseCode() == 0L)
				{
					this.m_req = null;
					this.m_status = 1L;
				}
				else
				{
					// A positive error code is not cached as final, so later calls read the
					// response code again from the finished request.
					this.m_status = this.m_req.GetResponseCode();
				}
			}
			return this.m_status;
		}
	}
	/// <summary>
	/// Drives the download popup's progress bar by adding asset-bundle progress (0–100) to a stage
	/// value for the quest data manager (0–100), then scaling the sum to a displayed 0–100%.
	/// </summary>
	public class QuestLoadPercent
	{
		public enum eStep
		{
			NONE,
			START,
			WATCH
		}

		/// <summary>
		/// Upper bound of the combined scale: 100 for assets plus 100 for data loading.
		/// </summary>
		private const int MAX_PERCENT = 200;

		private clQGuiDataDownload m_qgui_data_download;

		private int m_total_percent;

		private int m_asset_percent;

		/// <summary>
		/// The last value read from the progress singleton, used to add only the change since the
		/// previous frame to m_asset_percent.
		/// </summary>
		private int m_prev_asset_percent;

		private int m_data_mgr_percent;

		private string m_title_text = string.Empty;

		private string m_desc_text = string.Empty;

		private QuestLoadPercent.eStep m_step;

		public QuestLoadPercent()
		{
		}

		/// <summary>
		/// Call this before In, Out or Update; the popup is created on the POPUP5 layer and starts
		/// loading, and the shared progress singleton is swapped the same way it is when watching
		/// starts.
		/// </summary>
		public void Initialize()
		{
			this.m_qgui_data_download = new clQGuiDataDownload(0, PostRenderManager.emGuiLayer.POPUP5);
			this.m_qgui_data_download.Load();
			SingletonMonoBehaviour<AssetBundleProgress>.Instance.Swap();
		}

		/// <summary>
		/// Reads the progress singleton directly, without the data-manager share or the 200
		/// scaling.
		/// </summary>
		public int GetInitPercent()
		{
			return SingletonMonoBehaviour<AssetBundleProgress>.Instance.Per;
		}

		/// <summary>
		/// Returns true when no popup exists, so callers waiting on readiness are not blocked after
		/// Delete.
		/// </summary>
		public bool IsReady()
		{
			return this.m_qgui_data_download == null || this.m_qgui_data_download.IsReady();
		}

		/// <summary>
		/// Releases the popup and stops watching; Update does nothing until Initialize is called
		/// again.
		/// </summary>
		public void Delete()
		{
			if (this.m_qgui_data_download != null)
			{
				this.m_qgui_data_download.Delete();
				this.m_qgui_data_download = null;
			}
			this.m_step = QuestLoadPercent.eStep.NONE;
		}

		/// <summary>
		/// Unlike WatchStart, this leaves the step and the data-manager share as they are.
		/// </summary>
		public void Reset()
		{
			this.m_asset_percent = 0;
			this.m_prev_asset_percent = 0;
			this.m_total_percent = 0;
		}

		public void WatchStart()
		{
			this.m_asset_percent = 0;
			this.m_prev_asset_percent = 0;
			this.m_total_percent = 0;
			this.m_step = QuestLoadPercent.eStep.START;
		}

		/// <summary>
		/// The asset share is forced to full, but m_prev_asset_percent is kept, so a later WATCH
		/// frame would still add the change from that earlier reading.
		/// </summary>
		public void WatchEnd()
		{
			this.m_asset_percent = 100;
			this.m_step = QuestLoadPercent.eStep.NONE;
		}

		/// <summary>
		/// Call this once per frame. It returns early until the popup exists and has finished
		/// loading, then advances the watch step, recomputes the total and pushes the bar, percent
		/// text and both labels to the popup.
		/// </summary>
		public void Update()
		{
			if (this.m_qgui_data_download == null)
			{
				return;
			}
			if (!this.m_qgui_data_download.IsReady())
			{
				return;
			}
			// Each loader state is mapped to a fixed share of the data half of the bar. States not
			// listed keep the previous share, and nothing changes while the manager instance is
			// null.
			if (QuestDataManager.Instance != null)
			{
				switch (QuestDataManager.Instance.State)
				{
				case QuestDataManager.eState.INITIALIZE:
					this.m_data_mgr_percent = 20;
					break;
				case QuestDataManager.eState.PRELOAD:
					this.m_data_mgr_percent = 50;
					break;
				case QuestDataManager.eState.LOADING:
					this.m_data_mgr_percent = 90;
					break;
				case QuestDataManager.eState.LOADED:
					this.m_data_mgr_percent = 100;
					break;
				case QuestDataManager.eState.READY:
					this.m_data_mgr_percent = 100;
					break;
				}
			}
			int percent = 0;
			int frames = 0;
			switch (this.m_step)
			{
			// The popup's readiness was already checked above, so START always moves to WATCH on
			// the first Update after WatchStart, swapping the progress source and clearing the
			// asset counters.
			case QuestLoadPercent.eStep.START:
			{
				if (this.m_qgui_data_download.IsReady())
				{
					SingletonMonoBehaviour<AssetBundleProgress>.Instance.Swap();
					this.m_asset_percent = 0;
					this.m_prev_asset_percent = 0;
					this.m_step = QuestLoadPercent.eStep.WATCH;
				}
				break;
			}
			case QuestLoadPercent.eStep.WATCH:
			{
				percent = SingletonMonoBehaviour<AssetBundleProgress>.Instance.Per;
				// Adds only the difference since the last reading. With prev 30 and a new reading
				// of 55, 25 is added, so starting from 0 the asset share follows the reading.
				this.m_asset_percent += percent - this.m_prev_asset_percent;
				this.m_prev_asset_percent = percent;
				// Watching stops once the reading reaches 100, which leaves the asset share at its
				// final value.
				if (percent == 100)
				{
					this.m_step = QuestLoadPercent.eStep.NONE;
				}
				break;
			}
			}
			// After the total reaches 200, either from the sum or from Complete, it is no longer
			// recomputed, and frames stays 0 for the remaining updates.
			if (this.m_total_percent != MAX_PERCENT)
			{
				this.m_total_percent = UnityEngine.Mathf.Clamp(this.m_asset_percent + this.m_data_mgr_percent, 0, MAX_PERCENT);
				// The bar gets 3 as its frame argument while the combined total is under 100
				// (below 50% shown) and 2 after that.
				frames = 2;
				if (this.m_total_percent < 100)
				{
					frames = 3;
				}
			}
			percent = this.GetPercent();
			this.m_qgui_data_download.SetProgressBar(percent, frames);
			this.m_qgui_data_download.SetProgressText(percent.ToString() + "%");
			// The cached labels are sent again every frame, which is why SetTitleText and
			// SetDescText also store their text and don't only push it once.
			this.m_qgui_data_download.SetText00(this.m_title_text);
			this.m_qgui_data_download.SetText01(this.m_desc_text);
		}

		/// <summary>
		/// Pins the bar at 100% and freezes it there until WatchStart or Reset sets the total back
		/// to 0.
		/// </summary>
		public void Complete()
		{
			this.m_total_percent = MAX_PERCENT;
		}

		/// <summary>
		/// There is no null check here or in Out, so Initialize must already have created the
		/// popup.
		/// </summary>
		public void In()
		{
			this.m_qgui_data_download.In();
			this.m_qgui_data_download.SetProgressText("0%");
		}

		public void Out()
		{
			this.m_qgui_data_download.Out();
			this.m_qgui_data_download.SetProgressText("0%");
		}

		/// <summary>
		/// Scales the 0–200 total to a percentage with truncation: asset 40 plus data 50 gives 90,
		/// which shows as 45.
		/// </summary>
		public int GetPercent()
		{
			return (int)((float)this.m_total_percent / 200f * 100f);
		}

		/// <summary>
		/// The text is stored even when no popup exists yet, so the next Update after Initialize
		/// will display it.
		/// </summary>
		public void SetTitleText(string text)
		{
			if (this.m_qgui_data_download != null)
			{
				this.m_qgui_data_download.SetText00(text);
			}
			this.m_title_text = text;
		}

		public void SetDescText(string text)
		{
			if (this.m_qgui_data_download != null)
			{
				this.m_qgui_data_download.SetText01(text);
			}
			this.m_desc_text = text;
		}
	}
	/// <summary>
	/// Builds and sends the end-of-quest result as a normal quest, GWC or arena request, then on
	/// success copies the server's rewards, ranks and times into the QuestData; the accessors below
	/// read whichever response was used.
	/// </summary>
	public class QuestResultRequest
	{
		private QuestResult m_reqResult;

		private GWCResult m_reqGWCResult;

		private ArenaResult m_reqArenaResult;

		/// <summary>
		/// 0 before any send, 1 while a request is in flight, 2 after success, -1 after a failed
		/// response.
		/// </summary>
		private int m_status;

		private QuestData m_questData;

		public QuestResultRequest()
		{
		}

		/// <summary>
		/// Sends the result for the quest currently held by the quest data manager.
		/// </summary>
		public void SendQuestResult()
		{
			this.SendQuestResult(QuestDataManager.Instance.QuestData);
		}

		/// <summary>
		/// A quest ID of 0 picks the GWC request when the global GWC flag is 1 and the arena
		/// request when it is 0. Any other ID or flag value, or null data, goes to the normal quest
		/// request.
		/// </summary>
		public void SendQuestResult(QuestData questData)
		{
			if (questData != null && questData.ID == 0L && Singleton<BelratorGlobal>.Instance.GWC == 1)
			{
				this.SendGWCResult(questData);
				return;
			}
			if (questData != null && questData.ID == 0L && Singleton<BelratorGlobal>.Instance.GWC == 0)
			{
				this.SendArenaResult(questData);
				return;
			}
			this.m_questData = questData;
			this.m_reqResult = new QuestResult();
			// With null quest data nothing is sent and m_status is unchanged, so Wait keeps
			// returning the previous state.
			if (this.m_questData != null && this.m_reqResult != null)
			{
				this.m_reqResult.request_.QuestId = questData.ID;
				this.m_reqResult.request_.QuestType = questData.QuestType;
				this.m_reqResult.request_.EventType = questData.EventType;
				int turnNum = 0;
				float clearTime = 0f;
				long resultBit = 0L;
				// Each successful battle sets the bit at its index; with battles 0 and 2 cleared
				// the value is 1 + 4 = 5.
				for (int i = 0; i < questData.BattleDatas.Length; i++)
				{
					if (questData.BattleDatas[i].Success)
					{
						resultBit += 1 << i;
						// Later successes overwrite earlier ones, so the turn count and time come
						// from the last successful battle in index order, or 0 when none
						// succeeded.
						turnNum = questData.BattleDatas[i].ClearTurn;
						clearTime = questData.BattleDatas[i].ClearTime;
					}
				}
				this.m_reqResult.request_.ResultBit = resultBit;
				this.m_reqResult.request_.TurnNum = (long)turnNum + (long)questData.ClearTurnOffset;
				// Time plus its offset is scaled by 100 and truncated, so 12.345 is sent as 1234.
				this.m_reqResult.request_.TotalTime = (long)((clearTime + questData.ClearTimeOffset) * 100f);
				for (int j = 0; j < questData.Result.NumQuizResult4(); j++)
				{
					QuestData.QuestResult.QuizResult quizResult = questData.Result.GetQuizResult4(j);
					if (quizResult != null)
					{
						// A stored Correct of 0 is sent as correct = 1 and any nonzero value as 0;
						// the ghost data below uses the same Correct == 0 test.
						this.m_reqResult.request_.Result_4.Add(new QuestResult.Request.QuizResult
						{
							ID = quizResult.ID,
							Category = quizResult.GenreNo,
							correct = ((quizResult.Correct != 0) ? 0 : 1)
						});
					}
				}
				for (int k = 0; k < questData.Result.NumQuizResult2(); k++)
				{
					QuestData.QuestResult.QuizResult twoChoiceQuizResult = questData.Result.GetQuizResult2(k);
					if (twoChoiceQuizResult != null)
					{
						this.m_reqResult.request_.Result_2.Add(new QuestResult.Request.QuizResult
						{
							ID = twoChoiceQuizResult.ID,
							Category = twoChoiceQuizResult.GenreNo,
							correct = ((twoChoiceQuizResult.Correct != 0) ? 0 : 1)
						});
					}
				}
				// Tournament runs also upload a ghost record of each battle's clear turn and a
				// per-turn answer time, with the player's rank taken from the quest scene. The
				// last battle is read here, so BattleDatas must not be empty.
				if (questData.IsTournament && QuestScene.Instance != null)
				{
					int battleNum = questData.BattleDatas.Length;
					int lastTurnNum = questData.BattleDatas[questData.BattleDatas.Length - 1].ClearTurn;
					QuestData.GhostData ghostData = new QuestData.GhostData(battleNum, lastTurnNum);
					for (int l = 0; l < battleNum; l++)
					{
						ghostData.SetClearWave(l, questData.BattleDatas[l].ClearTurn);
					}
					int quizNum = questData.Result.NumQuizResult4();
					for (int m = 0; m < lastTurnNum; m++)
					{
						// When there are more turns than four-choice answers, the remaining turns
						// reuse the last answer; with 5 turns and 3 answers, turns 3 and 4 use
						// answer 2.
						int quizIndex = (m < quizNum) ? m : (quizNum - 1);
						QuestData.QuestResult.QuizResult turnQuizResult = questData.Result.GetQuizResult4(quizIndex);
						if (turnQuizResult != null)
						{
							ghostData.SetAnswerTime(m, turnQuizResult.Correct == 0, turnQuizResult.AnswerTime);
						}
						else
						{
							// A missing answer is recorded with the flag true and a time of 0.
							ghostData.SetAnswerTime(m, true, 0f);
						}
					}
					this.m_reqResult.request_.GhostList.Add(new QuestResult.Request.GhostData
					{
						rank = QuestScene.Instance.Rank,
						ghostData = ghostData.Encode()
					});
				}
				// Copies nine daily counters by fixed position: entries 0–2 are magic and chain
				// counts and 3–8 are the six genre correct counts.
				if (questData.DailyData != null && questData.DailyData.DailyCountDataList.Count > 0)
				{
					this.m_reqResult.request_.QuickMagicCnt = questData.DailyCountList[0].agglegateValue;
					this.m_reqResult.request_.ChargeMagicCnt = questData.DailyCountList[1].agglegateValue;
					this.m_reqResult.request_.MaxChainCnt = questData.DailyCountList[2].agglegateValue;
					this.m_reqResult.request_.Genre01CorrectCnt = questData.DailyCountList[3].agglegateValue;
					this.m_reqResult.request_.Genre02CorrectCnt = questData.DailyCountList[4].agglegateValue;
					this.m_reqResult.request_.Genre03CorrectCnt = questData.DailyCountList[5].agglegateValue;
					this.m_reqResult.request_.Genre04CorrectCnt = questData.DailyCountList[6].agglegateValue;
					this.m_reqResult.request_.Genre05CorrectCnt = questData.DailyCountList[7].agglegateValue;
					this.m_reqResult.request_.Genre06CorrectCnt = questData.DailyCountList[8].agglegateValue;
				}
				// Status 1 tells Wait that a response is expected; this normal path stores the
				// request in m_reqResult.
				this.m_reqResult.Send();
				this.m_status = 1;
			}
		}

		/// <summary>
		/// Same encoding as the normal path, but with no two-choice quiz list. Turn count and time
		/// come from the last battle whether it succeeded or not, so BattleDatas must be non-empty.
		/// </summary>
		public void SendGWCResult(QuestData questData)
		{
			this.m_questData = questData;
			this.m_reqGWCResult = new GWCResult();
			if (this.m_questData != null && this.m_reqGWCResult != null)
			{
				long resultBit = 0L;
				for (int i = 0; i < questData.BattleDatas.Length; i++)
				{
					if (questData.BattleDatas[i].Success)
					{
						resultBit += 1 << i;
					}
				}
				this.m_reqGWCResult.request_.ResultBit = resultBit;
				this.m_reqGWCResult.request_.TurnNum = (long)(questData.BattleDatas[questData.BattleDatas.Length - 1].ClearTurn + questData.ClearTurnOffset);
				this.m_reqGWCResult.request_.TotalTime = (long)((questData.BattleDatas[questData.BattleDatas.Length - 1].ClearTime + questData.ClearTimeOffset) * 100f);
				for (int j = 0; j < questData.Result.NumQuizResult4(); j++)
				{
					QuestData.QuestResult.QuizResult quizResult = questData.Result.GetQuizResult4(j);
					if (quizResult != null)
					{
						this.m_reqGWCResult.request_.Result_4.Add(new GWCResult.Request.QuizResult
						{
							ID = quizResult.ID,
							Category = quizResult.GenreNo,
							correct = ((quizResult.Correct != 0) ? 0 : 1)
						});
					}
				}
				if (questData.IsTournament && QuestScene.Instance != null)
				{
					int battleNum = questData.BattleDatas.Length;
					int turnNum = questData.BattleDatas[questData.BattleDatas.Length - 1].ClearTurn;
					QuestData.GhostData ghostData = new QuestData.GhostData(battleNum, turnNum);
					for (int k = 0; k < battleNum; k++)
					{
						ghostData.SetClearWave(k, questData.BattleDatas[k].ClearTurn);
					}
					int quizNum = questData.Result.NumQuizResult4();
					for (int l = 0; l < turnNum; l++)
					{
						int quizIndex = (l < quizNum) ? l : (quizNum - 1);
						QuestData.QuestResult.QuizResult turnQuizResult = questData.Result.GetQuizResult4(quizIndex);
						if (turnQuizResult != null)
						{
							ghostData.SetAnswerTime(l, turnQuizResult.Correct == 0, turnQuizResult.AnswerTime);
						}
						else
						{
							ghostData.SetAnswerTime(l, true, 0f);
						}
					}
					this.m_reqGWCResult.request_.GhostList.Add(new GWCResult.Request.GhostData
					{
						rank = QuestScene.Instance.Rank,
						ghostData = ghostData.Encode()
					});
				}
				if (questData.DailyData != null && questData.DailyData.DailyCountDataList.Count > 0)
				{
					this.m_reqGWCResult.request_.QuickMagicCnt = questData.DailyCountList[0].agglegateValue;
					this.m_reqGWCResult.request_.ChargeMagicCnt = questData.DailyCountList[1].agglegateValue;
					this.m_reqGWCResult.request_.MaxChainCnt = questData.DailyCountList[2].agglegateValue;
					this.m_reqGWCResult.request_.Genre01CorrectCnt = questData.DailyCountList[3].agglegateValue;
					this.m_reqGWCResult.request_.Genre02CorrectCnt = questData.DailyCountList[4].agglegateValue;
					this.m_reqGWCResult.request_.Genre03CorrectCnt = questData.DailyCountList[5].agglegateValue;
					this.m_reqGWCResult.request_.Genre04CorrectCnt = questData.DailyCountList[6].agglegateValue;
					this.m_reqGWCResult.request_.Genre05CorrectCnt = questData.DailyCountList[7].agglegateValue;
					this.m_reqGWCResult.request_.Genre06CorrectCnt = questData.DailyCountList[8].agglegateValue;
				}
				this.m_reqGWCResult.Send();
				this.m_status = 1;
			}
		}

		/// <summary>
		/// Arena variant, with the same last-battle turn and time rule as GWC. Quiz results and the
		/// ghost go into request lists named for the arena, and the ghost is sent as an arena
		/// result entry.
		/// </summary>
		public void SendArenaResult(QuestData questData)
		{
			this.m_questData = questData;
			this.m_reqArenaResult = new ArenaResult();
			if (this.m_questData != null && this.m_reqArenaResult != null)
			{
				long resultBit = 0L;
				for (int i = 0; i < questData.BattleDatas.Length; i++)
				{
					if (questData.BattleDatas[i].Success)
					{
						resultBit += 1 << i;
					}
				}
				this.m_reqArenaResult.request_.ResultBit = resultBit;
				this.m_reqArenaResult.request_.TurnNum = (long)(questData.BattleDatas[questData.BattleDatas.Length - 1].ClearTurn + questData.ClearTurnOffset);
				long totalTime = (long)((questData.BattleDatas[questData.BattleDatas.Length - 1].ClearTime + questData.ClearTimeOffset) * 100f);
				this.m_reqArenaResult.request_.TotalTime = totalTime;
				for (int j = 0; j < questData.Result.NumQuizResult4(); j++)
				{
					QuestData.QuestResult.QuizResult quizResult = questData.Result.GetQuizResult4(j);
					if (quizResult != null)
					{
						this.m_reqArenaResult.request_.QuizResultList.Add(new ArenaResult.Request.QuizResult
						{
							QuizID = quizResult.ID,
							GenreNo = quizResult.GenreNo,
							CorrectFlag = ((quizResult.Correct != 0) ? 0 : 1)
						});
					}
				}
				if (questData.IsTournament && QuestScene.Instance != null)
				{
					int battleNum = questData.BattleDatas.Length;
					int turnNum = questData.BattleDatas[questData.BattleDatas.Length - 1].ClearTurn;
					QuestData.GhostData ghostData = new QuestData.GhostData(battleNum, turnNum);
					for (int k = 0; k < battleNum; k++)
					{
						ghostData.SetClearWave(k, questData.BattleDatas[k].ClearTurn);
					}
					int quizNum = questData.Result.NumQuizResult4();
					for (int l = 0; l < turnNum; l++)
					{
						int quizIndex = (l < quizNum) ? l : (quizNum - 1);
						QuestData.QuestResult.QuizResult turnQuizResult = questData.Result.GetQuizResult4(quizIndex);
						if (turnQuizResult != null)
						{
							ghostData.SetAnswerTime(l, turnQuizResult.Correct == 0, turnQuizResult.AnswerTime);
						}
						else
						{
							ghostData.SetAnswerTime(l, true, 0f);
						}
					}
					this.m_reqArenaResult.request_.ArenaResultList.Add(new ArenaResult.Request.ArenaResult
					{
						Rank = QuestScene.Instance.Rank,
						Data = ghostData.Encode()
					});
				}
				if (questData.DailyData != null && questData.DailyData.DailyCountDataList.Count > 0)
				{
					this.m_reqArenaResult.request_.QuickMagicCnt = questData.DailyCountList[0].agglegateValue;
					this.m_reqArenaResult.request_.ChargeMagicCnt = questData.DailyCountList[1].agglegateValue;
					this.m_reqArenaResult.request_.MaxChain = questData.DailyCountList[2].agglegateValue;
					this.m_reqArenaResult.request_.Genre01Cnt = questData.DailyCountList[3].agglegateValue;
					this.m_reqArenaResult.request_.Genre02Cnt = questData.DailyCountList[4].agglegateValue;
					this.m_reqArenaResult.request_.Genre03Cnt = questData.DailyCountList[5].agglegateValue;
					this.m_reqArenaResult.request_.Genre04Cnt = questData.DailyCountList[6].agglegateValue;
					this.m_reqArenaResult.request_.Genre05Cnt = questData.DailyCountList[7].agglegateValue;
					this.m_reqArenaResult.request_.Genre06Cnt = questData.DailyCountList[8].agglegateValue;
				}
				this.m_reqArenaResult.Send();
				this.m_status = 1;
			}
		}

		/// <summary>
		/// Sends an empty result (no battles, turns, time or quizzes) for the given quest
		/// identifiers. m_questData is not set here, so Wait writes rewards into whatever quest
		/// data an earlier send stored, or skips that step when none was stored.
		/// </summary>
		public void SendQuestResult(long questId, long questType, long eventType)
		{
			this.m_reqResult = new QuestResult();
			if (this.m_reqResult != null)
			{
				this.m_reqResult.request_.QuestId = questId;
				this.m_reqResult.request_.QuestType = questType;
				this.m_reqResult.request_.EventType = eventType;
				this.m_reqResult.request_.ResultBit = 0L;
				this.m_reqResult.request_.TurnNum = 0L;
				this.m_reqResult.request_.TotalTime = 0L;
				this.m_reqResult.Send();
				this.m_status = 1;
			}
		}

		/// <summary>
		/// Poll after a send; returns 0 while pending, 1 on success and a negative value on
		/// failure. Each request field that is set and has finished is handled on its own, and once
		/// m_status leaves 1 the result is cached and returned without further checks.
		/// </summary>
		public int Wait()
		{
			if (this.m_status == 1)
			{
				if (this.m_reqResult != null && !this.m_reqResult.IsRun())
				{
					// On success, the saved resume data is deleted and the resume flag cleared, so
					// the finished quest cannot be resumed.
					if (this.m_reqResult.GetResponseCode() == 0L)
					{
						QuestResumeData.DeleteFromProfile();
						Singleton<BelratorGlobal>.Instance.ResumeFlag = 0;
						if (this.m_questData != null)
						{
							QuestData.QuestResult result = this.m_questData.Result;
							result.GetTime = Utility.GetCurrentUnixTime();
							// The clear and rankup reward lists are emptied before the response
							// lists are added, so the result holds only this response's items.
							result.ClearReward();
							for (int i = 0; i < this.m_reqResult.response_.ClearRewardList.Count; i++)
							{
								QuestData.TreasureInfo treasureInfo = new QuestData.TreasureInfo();
								treasureInfo.Treasure = (int)this.m_reqResult.response_.ClearRewardList[i].ItemID;
								treasureInfo.TreasureType = (int)this.m_reqResult.response_.ClearRewardList[i].ItemKind;
								treasureInfo.TreasureNum = (int)this.m_reqResult.response_.ClearRewardList[i].ItemNum;
								result.AddReward(treasureInfo);
							}
							result.ClearRankupReward();
							for (int j = 0; j < this.m_reqResult.response_.RankupRewardList.Count; j++)
							{
								QuestData.TreasureInfo rankupTreasureInfo = new QuestData.TreasureInfo();
								rankupTreasureInfo.Treasure = (int)this.m_reqResult.response_.RankupRewardList[j].ItemID;
								rankupTreasureInfo.TreasureType = (int)this.m_reqResult.response_.RankupRewardList[j].ItemKind;
								rankupTreasureInfo.TreasureNum = (int)this.m_reqResult.response_.RankupRewardList[j].ItemNum;
								result.AddRankupReward(rankupTreasureInfo);
							}
							// Only the first suppression entry is used. It fills the subjugation
							// result when that info exists, otherwise the endless dungeon result,
							// and neither when both are null.
							if (this.m_reqResult.response_.SuppressionInfoList.Count > 0)
							{
								QuestResult.Response.SuppressionInfo suppressionInfo = this.m_reqResult.response_.SuppressionInfoList[0];
								if (this.m_questData.SubjugationInfo != null)
								{
									this.m_questData.SubjugationInfo.Result = new QuestData.SubjugationInfoData.SubjugationResult
									{
										GetTime = result.GetTime,
										ClearNum = suppressionInfo.ClearNum,
										DailyRank = suppressionInfo.DailyRank,
										TotalRank = suppressionInfo.AllRank,
										RankingFlag = suppressionInfo.RankFlag,
										RemainTime = suppressionInfo.EventRemainTime
									};
									// The reward list is replaced only when the response has
									// rewards; otherwise it is left as the new result object sets
									// it.
									if (suppressionInfo.RewardList.Count > 0)
									{
										this.m_questData.SubjugationInfo.Result.RewardList = new List<QuestData.TreasureInfo>();
										for (int k = 0; k < suppressionInfo.RewardList.Count; k++)
										{
											this.m_questData.SubjugationInfo.Result.RewardList.Add(new QuestData.TreasureInfo
											{
												Treasure = (int)suppressionInfo.RewardList[k].ItemID,
												TreasureType = (int)suppressionInfo.RewardList[k].ItemKind,
												TreasureNum = (int)suppressionInfo.RewardList[k].ItemNum
											});
										}
									}
								}
								else if (this.m_questData.EndlessDungeonInfo != null)
								{
									this.m_questData.EndlessDungeonInfo.Result = new QuestData.EndlessDungeonInfoData.EndlessDungeonResult
									{
										GetTime = result.GetTime,
										ClearNum = suppressionInfo.ClearNum,
										DailyRank = suppressionInfo.DailyRank,
										TotalRank = suppressionInfo.AllRank,
										RankingFlag = suppressionInfo.RankFlag,
										RemainTime = suppressionInfo.EventRemainTime
									};
									if (suppressionInfo.RewardList.Count > 0)
									{
										this.m_questData.EndlessDungeonInfo.Result.RewardList = new List<QuestData.TreasureInfo>();
										for (int l = 0; l < suppressionInfo.RewardList.Count; l++)
										{
											this.m_questData.EndlessDungeonInfo.Result.RewardList.Add(new QuestData.TreasureInfo
											{
												Treasure = (int)suppressionInfo.RewardList[l].ItemID,
												TreasureType = (int)suppressionInfo.RewardList[l].ItemKind,
												TreasureNum = (int)suppressionInfo.RewardList[l].ItemNum
											});
										}
									}
								}
							}
							// The first successful tournament clear sets the tour-play flag and
							// saves it; later clears skip the save because the flag is already
							// set.
							if (this.m_questData.IsTournament && this.m_questData.Result.IsSuccess() && !Singleton<clSaveData>.Instance.IsTourPlay())
							{
								Singleton<clSaveData>.Instance.SetTourPlay(true);
								Singleton<clSaveData>.Instance.Export();
							}
							result.ScoreID = this.m_reqResult.response_.ScoreId;
						}
						this.m_status = 2;
					}
					else
					{
						this.m_status = -1;
					}
				}
				if (this.m_reqGWCResult != null && !this.m_reqGWCResult.IsRun())
				{
					if (this.m_reqGWCResult.GetResponseCode() == 0L)
					{
						QuestResumeData.DeleteFromProfile();
						Singleton<BelratorGlobal>.Instance.ResumeFlag = 0;
						if (this.m_questData != null)
						{
							QuestData.QuestResult result = this.m_questData.Result;
							result.GetTime = Utility.GetCurrentUnixTime();
							result.ClearReward();
							// GWC clear rewards come from the tour reward list and not from a
							// clear reward list.
							for (int m = 0; m < this.m_reqGWCResult.response_.TourRewardList.Count; m++)
							{
								QuestData.TreasureInfo treasureInfo = new QuestData.TreasureInfo();
								treasureInfo.Treasure = (int)this.m_reqGWCResult.response_.TourRewardList[m].ItemID;
								treasureInfo.TreasureType = (int)this.m_reqGWCResult.response_.TourRewardList[m].ItemKind;
								treasureInfo.TreasureNum = (int)this.m_reqGWCResult.response_.TourRewardList[m].ItemNum;
								result.AddReward(treasureInfo);
							}
							result.ClearRankupReward();
							for (int n = 0; n < this.m_reqGWCResult.response_.RankupRewardList.Count; n++)
							{
								QuestData.TreasureInfo rankupTreasureInfo = new QuestData.TreasureInfo();
								rankupTreasureInfo.Treasure = (int)this.m_reqGWCResult.response_.RankupRewardList[n].ItemID;
								rankupTreasureInfo.TreasureType = (int)this.m_reqGWCResult.response_.RankupRewardList[n].ItemKind;
								rankupTreasureInfo.TreasureNum = (int)this.m_reqGWCResult.response_.RankupRewardList[n].ItemNum;
								result.AddRankupReward(rankupTreasureInfo);
							}
							// A new GWC info object is filled from the response and then assigned
							// to the quest data, replacing any previous one.
							QuestData.GWCInfoData gWCInfoData = this.m_questData.NewGWCInfoData();
							gWCInfoData.GetTime = result.GetTime;
							gWCInfoData.RewardList = new List<QuestData.GWCInfoData.GWCPointRewards>();
							for (int pointRewardIndex = 0; pointRewardIndex < this.m_reqGWCResult.response_.PointRewardList.Count; pointRewardIndex++)
							{
								QuestData.GWCInfoData.GWCPointRewards gWCPointRewards = new QuestData.GWCInfoData.GWCPointRewards();
								GWCResult.Response.PointRewardInfo pointRewardInfo = this.m_reqGWCResult.response_.PointRewardList[pointRewardIndex];
								// A point entry without rewards is still added, with its point
								// count and reward list left at their defaults.
								if (pointRewardInfo.RewardList.Count > 0)
								{
									gWCPointRewards.PointNum = pointRewardInfo.Point;
									gWCPointRewards.RewardList = new List<QuestData.TreasureInfo>();
									for (int rewardIndex = 0; rewardIndex < pointRewardInfo.RewardList.Count; rewardIndex++)
									{
										gWCPointRewards.RewardList.Add(new QuestData.TreasureInfo
										{
											Treasure = (int)pointRewardInfo.RewardList[rewardIndex].ItemID,
											TreasureType = (int)pointRewardInfo.RewardList[rewardIndex].ItemKind,
											TreasureNum = (int)pointRewardInfo.RewardList[rewardIndex].ItemNum
										});
									}
								}
								gWCInfoData.RewardList.Add(gWCPointRewards);
							}
							gWCInfoData.Rank = this.m_reqGWCResult.response_.Rank;
							gWCInfoData.RemainTime = this.m_reqGWCResult.response_.Time;
							this.m_questData.GWCInfo = gWCInfoData;
							if (this.m_questData.IsTournament && this.m_questData.Result.IsSuccess() && !Singleton<clSaveData>.Instance.IsTourPlay())
							{
								Singleton<clSaveData>.Instance.SetTourPlay(true);
								Singleton<clSaveData>.Instance.Export();
							}
						}
						this.m_status = 2;
					}
					else
					{
						this.m_status = -1;
					}
				}
				if (this.m_reqArenaResult != null && !this.m_reqArenaResult.IsRun())
				{
					if (this.m_reqArenaResult.GetResponseCode() == 0L)
					{
						QuestResumeData.DeleteFromProfile();
						Singleton<BelratorGlobal>.Instance.ResumeFlag = 0;
						if (this.m_questData != null)
						{
							// The arena path does not clear the result's reward lists; its rewards
							// go only into the new arena info.
							QuestData.QuestResult result = this.m_questData.Result;
							result.GetTime = Utility.GetCurrentUnixTime();
							QuestData.ArenaInfoData arenaInfoData = this.m_questData.NewArenaInfoData();
							arenaInfoData.GetTime = result.GetTime;
							arenaInfoData.RemainTime = (int)this.m_reqArenaResult.response_.TimeLeft;
							arenaInfoData.BeforePoint = (int)this.m_reqArenaResult.response_.BeforeArenaPoint;
							arenaInfoData.AfterPoint = (int)this.m_reqArenaResult.response_.AfterArenaPoint;
							// The reward list is created only when the response has rewards, so
							// callers must allow it to be unset.
							if (this.m_reqArenaResult.response_.RewardInfoList.Count > 0)
							{
								arenaInfoData.RewardList = new List<QuestData.TreasureInfo>();
								for (int rewardIndex = 0; rewardIndex < this.m_reqArenaResult.response_.RewardInfoList.Count; rewardIndex++)
								{
									arenaInfoData.RewardList.Add(new QuestData.TreasureInfo
									{
										Treasure = (int)this.m_reqArenaResult.response_.RewardInfoList[rewardIndex].ItemID,
										TreasureType = (int)this.m_reqArenaResult.response_.RewardInfoList[rewardIndex].ItemKind,
										TreasureNum = (int)this.m_reqArenaResult.response_.RewardInfoList[rewardIndex].ItemNum
									});
								}
							}
							this.m_questData.ArenaInfo = arenaInfoData;
							if (this.m_questData.IsTournament && this.m_questData.Result.IsSuccess() && !Singleton<clSaveData>.Instance.IsTourPlay())
							{
								Singleton<clSaveData>.Instance.SetTourPlay(true);
								Singleton<clSaveData>.Instance.Export();
							}
						}
						this.m_status = 2;
					}
					else
					{
						this.m_status = -1;
					}
				}
			}
			// Maps the internal state to the caller's view: 2 becomes 1, negative values pass
			// through, and 0 or 1 read as still pending.
			return (this.m_status == 2) ? 1 : ((this.m_status < 0) ? this.m_status : 0);
		}

		/// <summary>
		/// Only a GWC request changes the source, to its point value; otherwise the value is read
		/// from the normal result response.
		/// </summary>
		public long Exp()
		{
			if (this.m_reqGWCResult != null)
			{
				return this.m_reqGWCResult.response_.Point;
			}
			return this.m_reqResult.response_.Exp;
		}

		public int NumExpInfo()
		{
			if (this.m_reqGWCResult != null)
			{
				return this.m_reqGWCResult.response_.PointInfoList.Count;
			}
			return this.m_reqResult.response_.ExpInfoList.Count;
		}

		/// <summary>
		/// Copies GWC point info into the normal ExpInfo shape so callers can handle both with one
		/// type; the index must be below NumExpInfo.
		/// </summary>
		public QuestResult.Response.ExpInfo ExpInfo(int index)
		{
			if (this.m_reqGWCResult != null)
			{
				QuestResult.Response.ExpInfo expInfo = new QuestResult.Response.ExpInfo();
				GWCResult.Response.GWCPointInfo gWCPointInfo = this.m_reqGWCResult.response_.PointInfoList[index];
				expInfo.BeforeLv = gWCPointInfo.BeforeLv;
				expInfo.Before = gWCPointInfo.Before;
				expInfo.Result = gWCPointInfo.Result;
				expInfo.Need = gWCPointInfo.Need;
				return expInfo;
			}
			return this.m_reqResult.response_.ExpInfoList[index];
		}

		/// <summary>
		/// GWC and arena results report no MP gain, and this accessor and the two below return 0
		/// for them.
		/// </summary>
		public long MPUp()
		{
			if (this.m_reqGWCResult != null || this.m_reqArenaResult != null)
			{
				return 0L;
			}
			return this.m_reqResult.response_.MpUp;
		}

		public long DeckUp()
		{
			if (this.m_reqGWCResult != null || this.m_reqArenaResult != null)
			{
				return 0L;
			}
			return this.m_reqResult.response_.DeckUp;
		}

		public long FollowUp()
		{
			if (this.m_reqGWCResult != null || this.m_reqArenaResult != null)
			{
				return 0L;
			}
			return this.m_reqResult.response_.FollowUp;
		}

		/// <summary>
		/// Holds data only after Wait has handled a successful arena response.
		/// </summary>
		public QuestData.ArenaInfoData GetArenaInfo()
		{
			return this.m_questData.ArenaInfo;
		}
	}
}
