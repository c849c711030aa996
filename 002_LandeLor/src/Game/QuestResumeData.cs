/*
 * Serializes the state of a quest in progress into one byte buffer, encrypts it, stores it as
 * base64 in the keychain, and reads it back to rebuild the quest. Saving a wave runs SaveBegin,
 * then SavePartyMember and SaveEnemy for each slot, then SaveEnd. SaveEnd lays out the header,
 * encoded QuestData, wave results, quiz stats, party HP, enemy HP and daily counts in that order.
 * SaveProvisionalDataToProfile writes a header alone. Loading constructs from the saved string,
 * which parses the header, then calls GetQuestData and then ResumeWave, since both advance
 * m_bufReadOffset through the same buffer. The version stored in the header decides which fields
 * the readers expect.
 */
using System;
using NativePlugin;
using UnityEngine;
using LanbeTix;

namespace LandeLor.Game
{
	public class QuestResumeData
	{
		private const string resumeDataKey = "/xoiena/gjy8ruy";

		/// <summary>
		/// Written into every header by CreateHeader; readers compare the stored value against 102,
		/// 105, 106, 107, 109 and 110 to decide which fields exist.
		/// </summary>
		private static int m_resumeDataVersion = 110;

		/// <summary>
		/// Version read from a loaded header, or the current one for freshly built instances;
		/// GetQuestData, ResumeWaveData, ResumeWave and ResumeDailyInfo branch on it.
		/// </summary>
		private int m_version;

		private long m_questId = -1L;

		private long m_questType = -1L;

		private long m_eventType = -1L;

		/// <summary>
		/// Written as the header's last field by SaveEnd; SaveProvisionalData writes m_questId in
		/// its place.
		/// </summary>
		private long m_questBeginId = -1L;

		/// <summary>
		/// -1 marks a save made before any wave, which makes ResumeWave stop early; 1 counts a
		/// continue and makes ResumePartyMember restore full HP; 0 restores the saved HP.
		/// </summary>
		private int m_continueFlag;

		private int m_continueNum;

		private int m_battleNumOffset;

		private int m_clearTurnOffset;

		private float m_clearTimeOffset;

		/// <summary>
		/// Set from SaveBegin's waveIndex; it is the number of BattleDatas entries written and read
		/// as wave results.
		/// </summary>
		private int m_numWave = -1;

		private bool m_isProvisional = true;

		private bool m_enable;

		private bool m_saveFlag = true;

		/// <summary>
		/// Non-null only between SaveBegin and SaveEnd when saving, or after ResumeWave when
		/// loading; the per-member save and resume methods do nothing while it is null.
		/// </summary>
		private QuestResumeData.PartyMemberResumeData[] m_partyData;

		private QuestResumeData.EnemyResumeData[] m_enemyData;

		/// <summary>
		/// QuestData bytes captured once at construction and copied unchanged into every SaveEnd
		/// buffer; null for the other constructors.
		/// </summary>
		private byte[] m_questData;

		/// <summary>
		/// Start of the QuestData bytes in m_buf after a load; reset to -1 once GetQuestData
		/// consumes them.
		/// </summary>
		private int m_questDataOffset = -1;

		private byte[] m_buf;

		/// <summary>
		/// Read cursor shared by all Resume steps; each returns the new position, so the calls must
		/// run in the same order the sections were written.
		/// </summary>
		private int m_bufReadOffset;

		public bool SaveFlag
		{
			get
			{
				return this.m_saveFlag;
			}
			set
			{
				this.m_saveFlag = value;
			}
		}

		public bool IsProvisional
		{
			get
			{
				return this.m_isProvisional;
			}
		}

		public long QuestId
		{
			get
			{
				return this.m_questId;
			}
		}

		public long QuestType
		{
			get
			{
				return this.m_questType;
			}
		}

		public long EventType
		{
			get
			{
				return this.m_eventType;
			}
		}

		private QuestResumeData()
		{
		}

		/// <summary>
		/// Instance used only for header-only provisional saves; it carries no QuestData bytes.
		/// </summary>
		private QuestResumeData(long questId, long questType, long eventType)
		{
			this.m_version = QuestResumeData.m_resumeDataVersion;
			this.m_questId = questId;
			this.m_questBeginId = -1L;
			this.m_questType = questType;
			this.m_eventType = eventType;
			this.m_isProvisional = true;
			this.m_continueNum = 0;
			this.m_battleNumOffset = 0;
			this.m_clearTurnOffset = 0;
			this.m_clearTimeOffset = 0f;
			this.m_questData = null;
			this.m_questDataOffset = -1;
			this.m_enable = false;
			this.m_saveFlag = true;
		}

		/// <summary>
		/// Captures the quest at its start. The begin id comes from QuestInfo when present,
		/// otherwise from the quest's own ID.
		/// </summary>
		public QuestResumeData(QuestData questData)
		{
			this.m_version = QuestResumeData.m_resumeDataVersion;
			this.m_questId = questData.ID;
			if (questData.QuestInfo != null)
			{
				this.m_questBeginId = questData.QuestInfo.QuestId;
			}
			else
			{
				this.m_questBeginId = questData.ID;
			}
			this.m_questType = questData.QuestType;
			this.m_eventType = questData.EventType;
			this.m_isProvisional = false;
			this.m_continueNum = 0;
			this.m_battleNumOffset = questData.BattleNumOffset;
			this.m_clearTurnOffset = questData.ClearTurnOffset;
			this.m_clearTimeOffset = questData.ClearTimeOffset;
			this.m_questData = questData.EncodeToBytes();
			this.m_questDataOffset = -1;
			this.m_enable = false;
			this.m_saveFlag = true;
		}

		/// <summary>
		/// On a bad header both m_bufReadOffset and m_questDataOffset become -1 and IsEnable is
		/// false, so GetQuestData then returns null.
		/// </summary>
		public QuestResumeData(string saveString)
		{
			this.Decode(saveString);
			this.m_bufReadOffset = 0;
			this.m_bufReadOffset = this.ResumeHeader(this.m_buf, this.m_bufReadOffset);
			this.m_questDataOffset = this.m_bufReadOffset;
			this.m_enable = (this.m_bufReadOffset > 0);
			this.m_saveFlag = true;
		}

		public int GetContinueNum()
		{
			return this.m_continueNum;
		}

		public void SetContinueNum(int num)
		{
			this.m_continueNum = num;
		}

		public int GetBattleNumOffset()
		{
			return this.m_battleNumOffset;
		}

		public void SetBattleNumOffset(int num)
		{
			this.m_battleNumOffset = num;
		}

		public int GetClearTurnOffset()
		{
			return this.m_clearTurnOffset;
		}

		public void SetClearTurnOffset(int turn)
		{
			this.m_clearTurnOffset = turn;
		}

		public float GetClearTimeOffset()
		{
			return this.m_clearTimeOffset;
		}

		public void SetClearTimeOffset(float clearTime)
		{
			this.m_clearTimeOffset = clearTime;
		}

		public bool IsEnable()
		{
			return this.m_enable;
		}

		/// <summary>
		/// Packs four marker bytes, then the version, quest id, type and event type (Int64 each),
		/// then continue count, battle offset, clear turn offset and clear time (4 bytes each),
		/// then the provisional flag and begin id. By BitConverter sizes that is 4+4+24+16+4+8 = 60
		/// bytes. The field order must match ResumeHeader.
		/// </summary>
		private byte[] CreateHeader(long questId, long beginId, long questType, long eventType, int continueNum, int battleNumOffset, int clearTurnOffset, float clearTimeOffset, bool isProvisional)
		{
			// Stored as an Int32, of which ResumeHeader reads only bit 0.
			int num = (!isProvisional) ? 0 : 1;
			byte[] array = new byte[]
			{
				82,
				83,
				48,
				48
			};
			byte[] bytes = BitConverter.GetBytes(QuestResumeData.m_resumeDataVersion);
			byte[] questIdBytes = BitConverter.GetBytes(questId);
			byte[] questTypeBytes = BitConverter.GetBytes(questType);
			byte[] eventTypeBytes = BitConverter.GetBytes(eventType);
			byte[] continueNumBytes = BitConverter.GetBytes(continueNum);
			byte[] battleNumOffsetBytes = BitConverter.GetBytes(battleNumOffset);
			byte[] clearTurnOffsetBytes = BitConverter.GetBytes(clearTurnOffset);
			byte[] clearTimeOffsetBytes = BitConverter.GetBytes(clearTimeOffset);
			byte[] provisionalBytes = BitConverter.GetBytes(num);
			byte[] beginIdBytes = BitConverter.GetBytes(beginId);
			int headerSize = array.Length + bytes.Length + questIdBytes.Length + questTypeBytes.Length + eventTypeBytes.Length + continueNumBytes.Length + battleNumOffsetBytes.Length + clearTurnOffsetBytes.Length + clearTimeOffsetBytes.Length + provisionalBytes.Length + beginIdBytes.Length;
			byte[] header = new byte[headerSize];
			int writeOffset = 0;
			array.CopyTo(header, writeOffset);
			writeOffset += array.Length;
			bytes.CopyTo(header, writeOffset);
			writeOffset += bytes.Length;
			questIdBytes.CopyTo(header, writeOffset);
			writeOffset += questIdBytes.Length;
			questTypeBytes.CopyTo(header, writeOffset);
			writeOffset += questTypeBytes.Length;
			eventTypeBytes.CopyTo(header, writeOffset);
			writeOffset += eventTypeBytes.Length;
			continueNumBytes.CopyTo(header, writeOffset);
			writeOffset += continueNumBytes.Length;
			battleNumOffsetBytes.CopyTo(header, writeOffset);
			writeOffset += battleNumOffsetBytes.Length;
			clearTurnOffsetBytes.CopyTo(header, writeOffset);
			writeOffset += clearTurnOffsetBytes.Length;
			clearTimeOffsetBytes.CopyTo(header, writeOffset);
			writeOffset += clearTimeOffsetBytes.Length;
			provisionalBytes.CopyTo(header, writeOffset);
			writeOffset += provisionalBytes.Length;
			beginIdBytes.CopyTo(header, writeOffset);
			writeOffset += beginIdBytes.Length;
			return header;
		}

		/// <summary>
		/// Returns the offset just past the header, or -1 when the buffer is short or the marker
		/// bytes differ. 36 is the smallest layout: 4 markers, 4 version, 24 for three Int64 and a
		/// 4-byte flag. From version 102 the continue count adds 4, hence 40. Later fields are read
		/// only when the version has them, so a version 105 header ends at 44 and a version 110
		/// header ends at 60.
		/// </summary>
		private int ResumeHeader(byte[] buf, int offset)
		{
			if (buf.Length < 36)
			{
				return -1;
			}
			int result = -1;
			if (buf[offset++] == 82)
			{
				if (buf[offset++] == 83)
				{
					if (buf[offset++] == 48)
					{
						if (buf[offset++] == 48)
						{
							int num = BitConverter.ToInt32(buf, offset);
							offset += 4;
							this.m_version = num;
							if (num >= 102 && buf.Length < 40)
							{
								return -1;
							}
							this.m_questId = BitConverter.ToInt64(buf, offset);
							offset += 8;
							this.m_questType = BitConverter.ToInt64(buf, offset);
							offset += 8;
							this.m_eventType = BitConverter.ToInt64(buf, offset);
							offset += 8;
							if (num >= 102)
							{
								this.m_continueNum = BitConverter.ToInt32(buf, offset);
								offset += 4;
							}
							if (num >= 105)
							{
								this.m_battleNumOffset = BitConverter.ToInt32(buf, offset);
								offset += 4;
							}
							if (num >= 106)
							{
								this.m_clearTurnOffset = BitConverter.ToInt32(buf, offset);
								offset += 4;
								this.m_clearTimeOffset = BitConverter.ToSingle(buf, offset);
								offset += 4;
							}
							int provisionalFlag = BitConverter.ToInt32(buf, offset);
							offset += 4;
							this.m_isProvisional = ((provisionalFlag & 1) != 0);
							// Before version 110 the header ends after the flag.
							result = offset;
							if (num >= 110)
							{
								this.m_questBeginId = BitConverter.ToInt64(buf, offset);
								offset += 8;
								Debug.Log("-------------------------------- Get QuestBeginId [ " + this.m_questBeginId + " ]--------------------------------");
								result = offset;
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Decodes the QuestData that follows the header and moves m_bufReadOffset past it, so
		/// ResumeWave and ResumeDailyInfo must come after this call. Only the first call returns
		/// data; later calls and failed loads return null.
		/// </summary>
		public QuestData GetQuestData()
		{
			if (this.m_questDataOffset >= 0)
			{
				QuestData questData = new QuestData();
				this.m_bufReadOffset = questData.DecodeFromBytes(this.m_version, this.m_buf, this.m_questDataOffset);
				this.m_questDataOffset = -1;
				return questData;
			}
			return null;
		}

		/// <summary>
		/// Layout is the wave count, the continue flag, then 12 bytes per wave (clear turn, clear
		/// time, success as 0 or 1) taken from the live quest's BattleDatas. For example, 3 waves
		/// make 8 + 36 = 44 bytes.
		/// </summary>
		private byte[] CreateWaveData()
		{
			int numWave = this.m_numWave;
			QuestData questData = QuestDataManager.Instance.QuestData;
			int num = 8 + 12 * numWave;
			byte[] array = new byte[num];
			int writeOffset = 0;
			byte[] bytes = BitConverter.GetBytes(this.m_numWave);
			byte[] continueFlagBytes = BitConverter.GetBytes(this.m_continueFlag);
			bytes.CopyTo(array, writeOffset);
			writeOffset += bytes.Length;
			continueFlagBytes.CopyTo(array, writeOffset);
			writeOffset += continueFlagBytes.Length;
			for (int i = 0; i < numWave; i++)
			{
				QuestData.BattleData battleData = questData.BattleDatas[i];
				byte[] clearTurnBytes = BitConverter.GetBytes(battleData.ClearTurn);
				byte[] clearTimeBytes = BitConverter.GetBytes(battleData.ClearTime);
				byte[] successBytes = BitConverter.GetBytes((!battleData.Success) ? 0 : 1);
				clearTurnBytes.CopyTo(array, writeOffset);
				writeOffset += clearTurnBytes.Length;
				clearTimeBytes.CopyTo(array, writeOffset);
				writeOffset += clearTimeBytes.Length;
				successBytes.CopyTo(array, writeOffset);
				writeOffset += successBytes.Length;
			}
			return array;
		}

		/// <summary>
		/// Writes the saved wave results back into the live quest's BattleDatas. With no
		/// QuestDataManager instance it fills a throwaway QuestData, so the cursor still advances.
		/// </summary>
		private int ResumeWaveData(byte[] buf, int offset)
		{
			QuestData questData = null;
			if (QuestDataManager.Instance != null)
			{
				questData = QuestDataManager.Instance.QuestData;
			}
			else
			{
				questData = new QuestData();
			}
			this.m_numWave = BitConverter.ToInt32(buf, offset);
			offset += 4;
			this.m_continueFlag = BitConverter.ToInt32(buf, offset);
			offset += 4;
			int numWave = this.m_numWave;
			int i = 0;
			while (i < numWave)
			{
				QuestData.BattleData battleData = questData.BattleDatas[i];
				battleData.ClearTurn = BitConverter.ToInt32(buf, offset);
				offset += 4;
				battleData.ClearTime = BitConverter.ToSingle(buf, offset);
				offset += 4;
				battleData.Success = ((BitConverter.ToInt32(buf, offset) == 0) ? false : true);
				offset += 4;
				i++;
			}
			// Older layouts carry 8 more bytes after the wave entries, which are skipped unread.
			if (this.m_version < 107)
			{
				offset += 8;
			}
			return offset;
		}

		/// <summary>
		/// Writes two counted lists, QuizResult4 then QuizResult2, each entry 16 bytes: ID, genre,
		/// correct and answer time. With 2 and 1 entries the size is 4 + 32 + 4 + 16 = 56.
		/// </summary>
		private byte[] CreateQuizStatData()
		{
			QuestData questData = QuestDataManager.Instance.QuestData;
			int num = questData.Result.NumQuizResult4();
			int numQuizResult2 = questData.Result.NumQuizResult2();
			int dataSize = 4 + num * 16 + 4 + numQuizResult2 * 16;
			byte[] array = new byte[dataSize];
			int writeOffset = 0;
			byte[] bytes = BitConverter.GetBytes(num);
			bytes.CopyTo(array, writeOffset);
			writeOffset += bytes.Length;
			for (int i = 0; i < num; i++)
			{
				byte[] idBytes = BitConverter.GetBytes(questData.Result.GetQuizResult4(i).ID);
				byte[] genreNoBytes = BitConverter.GetBytes(questData.Result.GetQuizResult4(i).GenreNo);
				byte[] correctBytes = BitConverter.GetBytes(questData.Result.GetQuizResult4(i).Correct);
				byte[] answerTimeBytes = BitConverter.GetBytes(questData.Result.GetQuizResult4(i).AnswerTime);
				idBytes.CopyTo(array, writeOffset);
				writeOffset += idBytes.Length;
				genreNoBytes.CopyTo(array, writeOffset);
				writeOffset += genreNoBytes.Length;
				correctBytes.CopyTo(array, writeOffset);
				writeOffset += correctBytes.Length;
				answerTimeBytes.CopyTo(array, writeOffset);
				writeOffset += answerTimeBytes.Length;
			}
			byte[] numQuizResult2Bytes = BitConverter.GetBytes(numQuizResult2);
			numQuizResult2Bytes.CopyTo(array, writeOffset);
			writeOffset += numQuizResult2Bytes.Length;
			for (int j = 0; j < numQuizResult2; j++)
			{
				byte[] idBytes = BitConverter.GetBytes(questData.Result.GetQuizResult2(j).ID);
				byte[] genreNoBytes = BitConverter.GetBytes(questData.Result.GetQuizResult2(j).GenreNo);
				byte[] correctBytes = BitConverter.GetBytes(questData.Result.GetQuizResult2(j).Correct);
				byte[] answerTimeBytes = BitConverter.GetBytes(questData.Result.GetQuizResult2(j).AnswerTime);
				idBytes.CopyTo(array, writeOffset);
				writeOffset += idBytes.Length;
				genreNoBytes.CopyTo(array, writeOffset);
				writeOffset += genreNoBytes.Length;
				correctBytes.CopyTo(array, writeOffset);
				writeOffset += correctBytes.Length;
				answerTimeBytes.CopyTo(array, writeOffset);
				writeOffset += answerTimeBytes.Length;
			}
			return array;
		}

		/// <summary>
		/// Passes each entry to AddQuizResult4 or AddQuizResult2 rather than assigning whole lists,
		/// and reads fields in the order CreateQuizStatData wrote them.
		/// </summary>
		private int ResumeQuizStat(byte[] buf, int offset)
		{
			QuestData questData = null;
			if (QuestDataManager.Instance != null)
			{
				questData = QuestDataManager.Instance.QuestData;
			}
			else
			{
				questData = new QuestData();
			}
			int num = BitConverter.ToInt32(buf, offset);
			offset += 4;
			for (int i = 0; i < num; i++)
			{
				int iD = BitConverter.ToInt32(buf, offset);
				offset += 4;
				int genreNo = BitConverter.ToInt32(buf, offset);
				offset += 4;
				int correct = BitConverter.ToInt32(buf, offset);
				offset += 4;
				float answerTime = BitConverter.ToSingle(buf, offset);
				offset += 4;
				questData.Result.AddQuizResult4(iD, genreNo, correct, answerTime);
			}
			int numQuizResult2 = BitConverter.ToInt32(buf, offset);
			offset += 4;
			for (int j = 0; j < numQuizResult2; j++)
			{
				int iD = BitConverter.ToInt32(buf, offset);
				offset += 4;
				int genreNo = BitConverter.ToInt32(buf, offset);
				offset += 4;
				int correct = BitConverter.ToInt32(buf, offset);
				offset += 4;
				float answerTime = BitConverter.ToSingle(buf, offset);
				offset += 4;
				questData.Result.AddQuizResult2(iD, genreNo, correct, answerTime);
			}
			return offset;
		}

		/// <summary>
		/// Stores only current HP per member: a count plus 4 bytes each, as filled by
		/// SavePartyMember.
		/// </summary>
		private byte[] CreatePartyData()
		{
			int num = this.m_partyData.Length;
			int dataSize = 4 + num * 4;
			byte[] array = new byte[dataSize];
			int writeOffset = 0;
			byte[] bytes = BitConverter.GetBytes(num);
			bytes.CopyTo(array, writeOffset);
			writeOffset += bytes.Length;
			for (int i = 0; i < num; i++)
			{
				QuestResumeData.PartyMemberResumeData partyMemberResumeData = this.m_partyData[i];
				byte[] hpBytes = BitConverter.GetBytes(partyMemberResumeData.m_currentHp);
				hpBytes.CopyTo(array, writeOffset);
				writeOffset += hpBytes.Length;
			}
			return array;
		}

		/// <summary>
		/// Replaces m_partyData with fresh entries sized by the saved count, ready for
		/// ResumePartyMember.
		/// </summary>
		private int ResumePartyData(byte[] buf, int offset)
		{
			int num = BitConverter.ToInt32(buf, offset);
			offset += 4;
			this.m_partyData = new QuestResumeData.PartyMemberResumeData[num];
			for (int i = 0; i < num; i++)
			{
				this.m_partyData[i] = new QuestResumeData.PartyMemberResumeData();
				this.m_partyData[i].m_currentHp = BitConverter.ToInt32(buf, offset);
				offset += 4;
			}
			return offset;
		}

		/// <summary>
		/// Same count-plus-HP layout as the party section.
		/// </summary>
		private byte[] CreateEnemyData()
		{
			int num = this.m_enemyData.Length;
			int dataSize = 4 + num * 4;
			byte[] array = new byte[dataSize];
			int writeOffset = 0;
			byte[] bytes = BitConverter.GetBytes(num);
			bytes.CopyTo(array, writeOffset);
			writeOffset += bytes.Length;
			for (int i = 0; i < num; i++)
			{
				QuestResumeData.EnemyResumeData enemyResumeData = this.m_enemyData[i];
				byte[] hpBytes = BitConverter.GetBytes(enemyResumeData.m_currentHp);
				hpBytes.CopyTo(array, writeOffset);
				writeOffset += hpBytes.Length;
			}
			return array;
		}

		/// <summary>
		/// Replaces m_enemyData with entries sized by the saved count, ready for ResumeEnemy.
		/// </summary>
		private int ResumeEnemyData(byte[] buf, int offset)
		{
			int num = BitConverter.ToInt32(buf, offset);
			offset += 4;
			this.m_enemyData = new QuestResumeData.EnemyResumeData[num];
			for (int i = 0; i < num; i++)
			{
				this.m_enemyData[i] = new QuestResumeData.EnemyResumeData();
				this.m_enemyData[i].m_currentHp = BitConverter.ToInt32(buf, offset);
				offset += 4;
			}
			return offset;
		}

		/// <summary>
		/// Writes a count plus 16 bytes per daily entry (content code and aggregate value), which
		/// ResumeDailyData reads back as two Int64 values.
		/// </summary>
		private byte[] CreateDailyData()
		{
			QuestData questData = QuestDataManager.Instance.QuestData;
			int num = questData.DailyData.NumDailyMission();
			int dataSize = 4 + 16 * num;
			byte[] array = new byte[dataSize];
			int writeOffset = 0;
			byte[] bytes = BitConverter.GetBytes(num);
			bytes.CopyTo(array, writeOffset);
			writeOffset += bytes.Length;
			for (int i = 0; i < num; i++)
			{
				QuestData.DailyMissionData.DailyCountResult dailyCountResult = questData.DailyCountList[i];
				byte[] contentCodeBytes = BitConverter.GetBytes(dailyCountResult.contentCode);
				byte[] agglegateValueBytes = BitConverter.GetBytes(dailyCountResult.agglegateValue);
				contentCodeBytes.CopyTo(array, writeOffset);
				writeOffset += contentCodeBytes.Length;
				agglegateValueBytes.CopyTo(array, writeOffset);
				writeOffset += agglegateValueBytes.Length;
			}
			return array;
		}

		/// <summary>
		/// Unlike the other readers, this one needs QuestDataManager.Instance and overwrites the
		/// first count entries of DailyCountDataList in place.
		/// </summary>
		private int ResumeDailyData(byte[] buf, int offset)
		{
			QuestData questData = QuestDataManager.Instance.QuestData;
			int num = BitConverter.ToInt32(buf, offset);
			offset += 4;
			for (int i = 0; i < num; i++)
			{
				long contentCode = BitConverter.ToInt64(buf, offset);
				offset += 8;
				long agglegateValue = BitConverter.ToInt64(buf, offset);
				offset += 8;
				questData.DailyData.DailyCountDataList[i].contentCode = contentCode;
				questData.DailyData.DailyCountDataList[i].agglegateValue = agglegateValue;
			}
			return offset;
		}

		/// <summary>
		/// Encrypts a copy so m_buf keeps the plain bytes, then base64-encodes the result for the
		/// keychain. The constant passed here must equal the one Decode uses.
		/// </summary>
		private string Encode()
		{
			byte[] array = new byte[this.m_buf.Length];
			this.m_buf.CopyTo(array, 0);
			DataObfuscation.Encrypt(4400333, ref array, 0, 0);
			string result = Convert.ToBase64String(array);
			return result;
		}

		/// <summary>
		/// Reverses Encode: base64 to bytes, then decryption in place in m_buf. Invalid base64
		/// throws FormatException from Convert.
		/// </summary>
		private void Decode(string saveString)
		{
			this.m_buf = Convert.FromBase64String(saveString);
			DataObfuscation.Decrypt(4400333, ref this.m_buf, 0, 0);
		}

		private static void SaveToProfile(string saveString)
		{
			Singleton<clKeyChain>.Instance.Write(saveString, "/xoiena/gjy8ruy");
		}

		/// <summary>
		/// A missing entry comes back as string.Empty rather than null.
		/// </summary>
		public static string LoadFromProfile()
		{
			string text = Singleton<clKeyChain>.Instance.Read("/xoiena/gjy8ruy");
			if (text == null)
			{
				text = string.Empty;
			}
			return text;
		}

		public static void DeleteFromProfile()
		{
			Singleton<clKeyChain>.Instance.Delete("/xoiena/gjy8ruy");
		}

		/// <summary>
		/// Writes a header-only save marked provisional, with a continue count of 0, for a quest
		/// whose QuestData is not captured.
		/// </summary>
		public static void SaveProvisionalDataToProfile(long questId, long questType, long eventType, int battleNumOffset, int clearTurnOffset, float clearTimeOffset)
		{
			QuestResumeData questResumeData = new QuestResumeData(questId, questType, eventType);
			questResumeData.m_battleNumOffset = battleNumOffset;
			questResumeData.m_clearTurnOffset = clearTurnOffset;
			questResumeData.m_clearTimeOffset = clearTimeOffset;
			questResumeData.SaveProvisionalData();
		}

		/// <summary>
		/// m_questId fills both id slots, so a loaded provisional save reports the quest as its own
		/// begin id.
		/// </summary>
		private void SaveProvisionalData()
		{
			if (!this.m_saveFlag)
			{
				return;
			}
			this.m_isProvisional = true;
			this.m_buf = this.CreateHeader(this.m_questId, this.m_questId, this.m_questType, this.m_eventType, 0, this.m_battleNumOffset, this.m_clearTurnOffset, this.m_clearTimeOffset, this.m_isProvisional);
			string saveString = this.Encode();
			QuestResumeData.SaveToProfile(saveString);
		}

		/// <summary>
		/// Saves wave index 0 with continue flag -1 and no party or enemy entries; ResumeWave
		/// returns -1 for such a save.
		/// </summary>
		public void SaveBeforeWaveData()
		{
			this.SaveBegin(0, -1, 0, 0);
			this.SaveEnd();
		}

		/// <summary>
		/// First half of a wave save. It records the wave and continue flag, counts a continue when
		/// the flag is 1, and allocates empty HP slots that SavePartyMember and SaveEnemy fill
		/// before SaveEnd.
		/// </summary>
		public void SaveBegin(int waveIndex, int continueFlag, int numPartyMember, int numEnemy)
		{
			if (!this.m_saveFlag)
			{
				return;
			}
			this.m_numWave = waveIndex;
			this.m_continueFlag = continueFlag;
			if (continueFlag == 1)
			{
				this.m_continueNum++;
			}
			this.m_partyData = new QuestResumeData.PartyMemberResumeData[numPartyMember];
			for (int i = 0; i < numPartyMember; i++)
			{
				this.m_partyData[i] = new QuestResumeData.PartyMemberResumeData();
			}
			this.m_enemyData = new QuestResumeData.EnemyResumeData[numEnemy];
			for (int j = 0; j < numEnemy; j++)
			{
				this.m_enemyData[j] = new QuestResumeData.EnemyResumeData();
			}
		}

		/// <summary>
		/// Serializes every section and writes the result to the keychain, then drops the HP arrays
		/// so later SavePartyMember or SaveEnemy calls do nothing until the next SaveBegin. Needs
		/// QuestDataManager.Instance and the QuestData bytes set by the QuestData constructor.
		/// Returns false only when saving is turned off.
		/// </summary>
		public bool SaveEnd()
		{
			if (!this.m_saveFlag)
			{
				return false;
			}
			QuestData questData = QuestDataManager.Instance.QuestData;
			this.m_isProvisional = false;
			byte[] array = this.CreateHeader(this.m_questId, this.m_questBeginId, this.m_questType, this.m_eventType, this.m_continueNum, this.m_battleNumOffset, this.m_clearTurnOffset, this.m_clearTimeOffset, this.m_isProvisional);
			byte[] waveData = this.CreateWaveData();
			byte[] quizStatData = this.CreateQuizStatData();
			byte[] partyData = this.CreatePartyData();
			byte[] enemyData = this.CreateEnemyData();
			byte[] dailyData = this.CreateDailyData();
			int num = 0;
			// The sections are joined in the order that ResumeHeader, GetQuestData and ResumeWave
			// read them back.
			int bufSize = array.Length + this.m_questData.Length + waveData.Length + quizStatData.Length + partyData.Length + enemyData.Length + dailyData.Length;
			this.m_buf = new byte[bufSize];
			array.CopyTo(this.m_buf, num);
			num += array.Length;
			this.m_questData.CopyTo(this.m_buf, num);
			num += this.m_questData.Length;
			waveData.CopyTo(this.m_buf, num);
			num += waveData.Length;
			quizStatData.CopyTo(this.m_buf, num);
			num += quizStatData.Length;
			partyData.CopyTo(this.m_buf, num);
			num += partyData.Length;
			enemyData.CopyTo(this.m_buf, num);
			num += enemyData.Length;
			dailyData.CopyTo(this.m_buf, num);
			num += dailyData.Length;
			string saveString = this.Encode();
			QuestResumeData.SaveToProfile(saveString);
			this.m_partyData = null;
			this.m_enemyData = null;
			return true;
		}

		/// <summary>
		/// Indexes past the slots allocated in SaveBegin are ignored.
		/// </summary>
		public void SavePartyMember(int index, PartyMember member)
		{
			if (this.m_partyData == null)
			{
				return;
			}
			if (index >= this.m_partyData.Length)
			{
				return;
			}
			QuestResumeData.PartyMemberResumeData partyMemberResumeData = this.m_partyData[index];
			partyMemberResumeData.m_currentHp = member.HP;
		}

		/// <summary>
		/// After a continue (flag not 0) the member comes back at HPMAX instead of the saved HP.
		/// </summary>
		public void ResumePartyMember(int index, PartyMember member)
		{
			if (this.m_partyData == null)
			{
				return;
			}
			if (index >= this.m_partyData.Length)
			{
				return;
			}
			if (this.m_continueFlag == 0)
			{
				member.HP = this.m_partyData[index].m_currentHp;
			}
			else
			{
				member.HP = member.HPMAX;
			}
		}

		public void SaveEnemy(int index, Enemy enemy)
		{
			if (this.m_enemyData == null)
			{
				return;
			}
			if (index >= this.m_enemyData.Length)
			{
				return;
			}
			this.m_enemyData[index].m_currentHp = enemy.HP;
		}

		/// <summary>
		/// Enemies whose restored HP leaves them not alive are reported to QuestScene as dead.
		/// </summary>
		public void ResumeEnemy(int index, Enemy enemy)
		{
			if (this.m_enemyData == null)
			{
				return;
			}
			if (index >= this.m_enemyData.Length)
			{
				return;
			}
			enemy.HP = this.m_enemyData[index].m_currentHp;
			if (!enemy.IsAlive)
			{
				QuestScene.Instance.Dead(enemy);
			}
		}

		/// <summary>
		/// Reads the sections after the QuestData and returns the wave index to resume from. It
		/// returns -1 for a before-wave save or when a read raises ArgumentOutOfRangeException. It
		/// must follow GetQuestData, which positions m_bufReadOffset.
		/// </summary>
		public int ResumeWave()
		{
			try
			{
				this.m_bufReadOffset = this.ResumeWaveData(this.m_buf, this.m_bufReadOffset);
				if (this.m_continueFlag < 0)
				{
					return -1;
				}
				this.m_bufReadOffset = this.ResumeQuizStat(this.m_buf, this.m_bufReadOffset);
				this.m_bufReadOffset = this.ResumePartyData(this.m_buf, this.m_bufReadOffset);
				this.m_bufReadOffset = this.ResumeEnemyData(this.m_buf, this.m_bufReadOffset);
				if (this.m_version >= 109)
				{
					this.m_bufReadOffset = this.ResumeDailyData(this.m_buf, this.m_bufReadOffset);
				}
				// Treasure is not stored in the buffer, so it is rebuilt from every successful
				// wave before the saved index: enemy drops with Treasure >= 0 plus the wave's own
				// treasure entries.
				QuestData questData = QuestDataManager.Instance.QuestData;
				int numWave = this.m_numWave;
				for (int i = 0; i < numWave; i++)
				{
					QuestData.BattleData battleData = questData.BattleDatas[i];
					if (battleData.Success)
					{
						if (battleData.EnemyInfoData != null)
						{
							for (int j = 0; j < battleData.EnemyInfoData.Length; j++)
							{
								QuestData.EnemyInfo enemyInfo = battleData.EnemyInfoData[j];
								if (enemyInfo.Treasure >= 0)
								{
									questData.Result.AddTreasure(enemyInfo.Treasure, enemyInfo.TreasureType, enemyInfo.TreasureNum);
								}
							}
						}
						if (battleData.TreasureInfoData != null)
						{
							for (int k = 0; k < battleData.TreasureInfoData.Length; k++)
							{
								questData.Result.AddTreasure(battleData.TreasureInfoData[k]);
							}
						}
					}
				}
				return this.m_numWave;
			}
			catch (ArgumentOutOfRangeException)
			{
			}
			return -1;
		}

		public void ResumeWaveState()
		{
		}

		/// <summary>
		/// Reads only the daily counts into the given QuestData by stepping over the wave, quiz,
		/// party and enemy sections. The cursor must sit at the wave section, right after
		/// GetQuestData, and it ends past the daily section; versions below 109 have no daily
		/// section.
		/// </summary>
		public void ResumeDailyInfo(QuestData questData)
		{
			if (this.m_version < 109)
			{
				return;
			}
			int num = BitConverter.ToInt32(this.m_buf, this.m_bufReadOffset);
			this.m_bufReadOffset += 4;
			// Skips the continue flag; the loop below skips 12 bytes per wave entry.
			this.m_bufReadOffset += 4;
			for (int i = 0; i < num; i++)
			{
				this.m_bufReadOffset += 4;
				this.m_bufReadOffset += 4;
				this.m_bufReadOffset += 4;
			}
			int numQuizResult4 = BitConverter.ToInt32(this.m_buf, this.m_bufReadOffset);
			this.m_bufReadOffset += 4;
			for (int j = 0; j < numQuizResult4; j++)
			{
				this.m_bufReadOffset += 4;
				this.m_bufReadOffset += 4;
				this.m_bufReadOffset += 4;
				this.m_bufReadOffset += 4;
			}
			int numQuizResult2 = BitConverter.ToInt32(this.m_buf, this.m_bufReadOffset);
			this.m_bufReadOffset += 4;
			for (int k = 0; k < numQuizResult2; k++)
			{
				this.m_bufReadOffset += 4;
				this.m_bufReadOffset += 4;
				this.m_bufReadOffset += 4;
				this.m_bufReadOffset += 4;
			}
			int numPartyMember = BitConverter.ToInt32(this.m_buf, this.m_bufReadOffset);
			this.m_bufReadOffset += 4;
			for (int l = 0; l < numPartyMember; l++)
			{
				this.m_bufReadOffset += 4;
			}
			int numEnemy = BitConverter.ToInt32(this.m_buf, this.m_bufReadOffset);
			this.m_bufReadOffset += 4;
			for (int m = 0; m < numEnemy; m++)
			{
				this.m_bufReadOffset += 4;
			}
			int numDailyCount = BitConverter.ToInt32(this.m_buf, this.m_bufReadOffset);
			this.m_bufReadOffset += 4;
			for (int n = 0; n < numDailyCount; n++)
			{
				long contentCode = BitConverter.ToInt64(this.m_buf, this.m_bufReadOffset);
				this.m_bufReadOffset += 8;
				long agglegateValue = BitConverter.ToInt64(this.m_buf, this.m_bufReadOffset);
				this.m_bufReadOffset += 8;
				questData.DailyData.DailyCountDataList[n].contentCode = contentCode;
				questData.DailyData.DailyCountDataList[n].agglegateValue = agglegateValue;
			}
		}

		/// <summary>
		/// Per-slot holder; only current HP is saved for each party member or enemy.
		/// </summary>
		private class PartyMemberResumeData
		{
			public int m_currentHp;
		}

		private class EnemyResumeData
		{
			public int m_currentHp;
		}
	}
}
