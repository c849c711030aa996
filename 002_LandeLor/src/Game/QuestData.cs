/*
 * Holds the client state for one quest run: the party deck, the ordered battle steps with their
 * enemies or treasure, opponent answer records, daily mission counters, per-mode ranking info and
 * the result lists. Request sends one of three start calls to the server, and Wait is polled each
 * frame until it returns 1 or a negative code. On success the matching Setup turns the response
 * into CardData, BattleData and GhostData arrays. EncodeToBytes and DecodeFromBytes write that
 * state to a flat binary image and read it back so a quest can be resumed, and the decoder must
 * meet fields in exactly the order the encoder writes them. GhostData has its own Base64 format
 * for per-wave and per-answer records.
 */
using System;
using System.Collections.Generic;
using LanbeTix;
using LandeLor.Game.Common;
using LandeLor.Net;


namespace LandeLor.Game
{
	/// <summary>
	/// One instance carries a quest from its start request through setup, resume encoding and
	/// result collection, and the nested types are containers it fills. Most members are simple
	/// accessors. Those that read m_partyDeckData or m_battleData need Setup or DecodeFromBytes to
	/// have run first, because both arrays are null until then.
	/// </summary>
	public class QuestData
	{
		/// <summary>
		/// Number of daily mission counters created by every Setup overload, with content codes 1
		/// through 9 and each value 0.
		/// </summary>
		const int DAILY_MISSION_NUM = 9;	// デイリーミッションの数

		/////////////////////////////////
		//	enum quest.status
		/////////////////////////////////

		public enum eQuestStatus
		{
			/// <summary>
			/// QuestResult starts at NOT_ENTER. SetQuestStatusStart, SetQuestStatusSuccess and
			/// SetQuestStatusFailed move it on, and only SUCCESS makes IsSuccess return true.
			/// </summary>
			NOT_ENTER			= 0,
			IN_PROGRESS,
			SUCCESS,
			FAILED
		}




		/// <summary>
		/// One step of a quest: a fight (NORMAL or BOSS, with EnemyInfoData), a treasure step
		/// (TreasureInfoData) or a story event (EventId). SetupQuestInfo builds one per server
		/// quest-info entry and fills only the fields for that type, so the rest stay null or zero.
		/// The clear turn, answer count, time and success fields are not filled by the setup code
		/// here and keep their defaults until the caller sets them.
		/// </summary>
		public class BattleData
		{
			public BattleData() {}

			/////////////////////////////////
			//	enum battle.type
			/////////////////////////////////

			public enum eBattleType
			{
				/// <summary>
				/// The resume image stores these values as ints and casts them straight back, so
				/// reordering or inserting members changes the meaning of saved data.
				/// NUM_BATTLE_TYPE is only the loop bound used by SetBattleType, not a step type.
				/// </summary>
				NORMAL				= 0,
				BOSS,
				TREASURE,	/* 宝箱 */
				EVENT,

				NUM_BATTLE_TYPE = 4
			}

			/////////////////////////////////
			//	setter/getter
			/////////////////////////////////

			private eBattleType	m_battleType;
			public eBattleType BattleType
			{
				set { m_battleType = value; }
				get { return m_battleType; }
			}

			/// <summary>
			/// Maps a type name to the enum by comparing it with ToString of each of the first four
			/// values, and the first exact match wins. string.CompareTo is culture- and
			/// case-sensitive, so a name such as "boss" matches nothing and leaves NORMAL, as does
			/// any unknown name. A null name throws, because CompareTo is called on it.
			/// </summary>
			public void SetBattleType( string name )
			{
				m_battleType = eBattleType.NORMAL;
				for( int i=0; i<(int)eBattleType.NUM_BATTLE_TYPE; i++ )
				{
					if( name.CompareTo( ((eBattleType)i).ToString() )==0 ) {
						m_battleType = (eBattleType)i;
						break;
					}
				}
			}

			/// <summary>
			/// Enemies of a NORMAL or BOSS step, in server order, and each EnemyInfo.Index equals
			/// its position here when SetupQuestInfo builds it. SetupQuestInfo leaves this null for
			/// treasure and event steps, while DecodeFromBytes always creates an array, which can
			/// be empty.
			/// </summary>
			private EnemyInfo[]	m_enemyInfo;
			public EnemyInfo[] EnemyInfoData
			{
				set{ m_enemyInfo = value; }
				get{ return m_enemyInfo; }
			}

			/// <summary>
			/// Items of a TREASURE step. SetupQuestInfo fills this only for QuestStart responses.
			/// After DecodeFromBytes it is always non-null but can be empty, and EncodeToBytes
			/// treats null as zero entries.
			/// </summary>
			private TreasureInfo[]	m_treasureInfo;
			public TreasureInfo[] TreasureInfoData
			{
				set{ m_treasureInfo = value; }
				get{ return m_treasureInfo; }
			}

			/// <summary>
			/// Story id of an EVENT step, taken from the response's story id. It stays 0 for other
			/// step types because only the event branch assigns it.
			/// </summary>
			private int	m_eventId;
			public int EventId
			{
				set{ m_eventId = value; }
				get{ return m_eventId; }
			}


			/////////////////////////////////
			//	成功/失敗 判定
			/////////////////////////////////

			private int     m_clearTurn;
		    /// <summary>
		    /// Clear results of this step. RecordClearTurn writes this field and ClearAnswerNum
		    /// together. None of the clear fields go into the resume image.
		    /// </summary>
		    public int     ClearTurn
		    {
		    	set	{ m_clearTurn = value; }
		    	get	{ return m_clearTurn; }
		    }

		    private int     m_clearAnsNum;
		    public int     ClearAnswerNum
		    {
		    	set	{ m_clearAnsNum = value; }
		    	get	{ return m_clearAnsNum; }
		    }

			private float m_clearTime;
		    public float ClearTime
		    {
		    	set	{ m_clearTime = value; }
		    	get	{ return m_clearTime; }
		    }

		    private bool	m_bSuccess;
		    public bool Success
		    {
		    	set { m_bSuccess = value; }
		    	get { return m_bSuccess; }
		    }
		    /// <summary>
		    /// Stores turn count and answer count in one call. ClearTime and Success are set
		    /// separately through their properties.
		    /// </summary>
		    public void RecordClearTurn(int turn, int ansNum)
		    {
		    	m_clearTurn = turn;
		    	m_clearAnsNum = ansNum;
		    }


			/////////////////////////////////
			//	マスタデータのパラメーター
			/////////////////////////////////

			public EnemyInfo[] NewEnemyInfoArray( int numEnemy ) { return new EnemyInfo[numEnemy]; }
			public EnemyInfo NewEnemyInfo() { return new EnemyInfo(); }
		}


		/// <summary>
		/// Battle parameters of one enemy, filled field by field from a start response or from the
		/// resume image. The constructor's defaults remain only for fields the caller does not set.
		/// SetupQuestInfo and DecodeFromBytes set every field except LV and Data, so a decoded or
		/// freshly set-up enemy always has LV 1 and null Data.
		/// </summary>
		public class EnemyInfo
		{
			public EnemyInfo()
			{
				m_data		= null;
				m_index		= -1;
				m_id		= (uint)0;
				m_lv		= 1;
				m_hp		= 100;
				m_str		= 10;
				m_treasure	= -1;			// 宝箱ID無し
				m_treasureType	= 0;
				m_treasureNum	= 0;
				m_firstAttackTurn	= 1;
				m_attackInterval	= 1;
				m_chargeMagicId		= -1;	// 魔法ID無し
				m_chargeMagicFirstTurn	= 4;
				m_chargeMagicInterval	= 4;
				m_attackTargetType = 0;
				m_isAll = false;
				// Enable starts false. The setup paths set it true for each enemy they build. The
				// resume image stores it as the int 1 or 0, and the decoder reads any nonzero
				// value as true.
				m_enable = false;
			}

			//----------------
			// private member
			//----------------

			private EnemyData	m_data;
			/// <summary>
			/// Position within the step's enemy array when SetupQuestInfo builds the enemy. It is
			/// -1 until set.
			/// </summary>
			private int m_index;
			private uint m_id;
			private int m_lv;
			private int m_hp;
			private int m_str;
			private int m_treasure;
			private int m_treasureType;
			private int m_treasureNum;
			private int m_attackTargetType;
			private bool m_isAll;
			private int m_firstAttackTurn;
			private int m_attackInterval;
			private int m_chargeMagicId;
			private int m_chargeMagicFirstTurn;
			private int m_chargeMagicInterval;
			private bool m_enable;
			//--------------
			// setter/getter
			//--------------

			public uint Id
			{
				set{ m_id = value; }
				get{ return m_id; }
			}

			/// <summary>
			/// Last four decimal digits of the id. For example, an Id of 1230045 gives 1230045 %
			/// 10000 = 45, and ids below 10000 come back unchanged.
			/// </summary>
			public int MonsterNo { get { return (int)(m_id % 10000); } }

			public bool	Enable
			{
				set{ m_enable = value; }
				get{ return m_enable; }
			}

			public int Index
			{
				set{ m_index = value; }
				get{ return m_index; }
			}

			public int LV
			{
				set { m_lv = value; }
				get { return m_lv; }
			}
	
			public int HP
			{
				set{ m_hp = value; }
				get{ return m_hp; }
			}

			public int STR
			{
				set{ m_str = value; }
				get{ return m_str; }
			}

			public bool IsAll
			{
				set { m_isAll = value; }
				get { return m_isAll; }
			}

			public int AttackTargetType
			{
				set { m_attackTargetType = value; }
				get { return m_attackTargetType; }
			}

			public int FirstAttackTurn
			{
				set { m_firstAttackTurn = value; }
				get { return m_firstAttackTurn; }
			}

			public int AttackInterval
			{
				set { m_attackInterval = value; }
				get { return m_attackInterval; }
			}

			public int ChargeMagicID
			{
				set { m_chargeMagicId = value; }
				get { return m_chargeMagicId; }
			}

			public int ChargeMagicFirstTurn
			{
				set { m_chargeMagicFirstTurn = value; }
				get { return m_chargeMagicFirstTurn; }
			}

			public int ChargeMagicInterval
			{
				set { m_chargeMagicInterval = value; }
				get { return m_chargeMagicInterval; }
			}

			/// <summary>
			/// -1 means no drop. SetupQuestInfo stores -1 when the response item id is 0, which
			/// matches the constructor default.
			/// </summary>
			public int Treasure
			{
				set { m_treasure = value; }
				get { return m_treasure; }
			}

			public int TreasureType
			{
				set { m_treasureType = value; }
				get { return m_treasureType; }
			}

			public int	TreasureNum
			{
				set { m_treasureNum = value; }
				get { return m_treasureNum;	}
			}

			public EnemyData Data
			{
				set { m_data = value; }
				get { return m_data; }
			}

		}

		/// <summary>
		/// One item grant: type, id and count, with the rarity looked up on demand. The field
		/// initialisers and the parameterless constructor set the same values, so a default
		/// instance has type 3, id 3 and count 1, and its rank is not yet resolved.
		/// </summary>
		public class TreasureInfo
		{
			private int	m_treasure = 3;	// 宝箱ID
			private int	m_treasureType = 3;	// 宝箱タイプ
			private int	m_treasureNum = 1;	// 宝箱の数
			private int	m_rank = -1;

			public TreasureInfo()
			{
				m_treasureType = 3;
				m_treasure = 3;
				m_treasureNum = 1;
				m_rank = -1;
			}
			/// <summary>
			/// Builds a grant directly from its parts. num defaults to 1, and the rank always
			/// starts unresolved.
			/// </summary>
			public TreasureInfo( int type, int id, int num=1 )
			{
				m_treasureType = type;
				m_treasure = id;
				m_treasureNum = num;
				m_rank = -1;
			}
			
			public int TreasureType
			{
				set { m_treasureType = value; }
				get { return m_treasureType; }
			}

			public int Treasure
			{
				set { m_treasure = value; }
				get { return m_treasure; }
			}

			public int	TreasureNum
			{
				set { m_treasureNum = value; }
				get { return m_treasureNum;	}
			}

			/// <summary>
			/// Looks up the rarity through GetItemRarity with the current type and id on first
			/// read, then caches it. Only a positive result avoids later lookups, because a cached
			/// value of 0 or less triggers the lookup again on the next read. Changing Treasure or
			/// TreasureType after a positive rank has been read does not refresh it.
			/// </summary>
			public int Rank
			{
				get {
					if( m_rank <= 0 )
					{
						m_rank = BelratorGlobal.Instance.GetItemRarity( m_treasureType, m_treasure );
					}
					return m_rank;
				}
			}
		}

		/// <summary>
		/// Profile data plus per-wave clear values and per-question answer times for one recorded
		/// run. Setup uses the first record of a start response as MyData and the rest as
		/// GhostDatas. The arrays come either from the sized constructor or from Decode, which
		/// rebuilds them from the Base64 string that Encode produces.
		/// </summary>
		public class GhostData
		{
			private string	m_name;
			private int		m_lv;
			private string	m_profileText;
			private long 	m_charaId;
			private long 	m_charaLv;

			private int[]	m_clearWave;
			private float[]	m_answerTime;

			private int		m_rank;
			private int		m_prevRank;

			/// <summary>
			/// The answer arrays stay null until Decode succeeds. Until then GetNumWave and
			/// GetNumAnswerTime report 0, while the indexed getters and setters throw.
			/// </summary>
			public GhostData()
			{
				m_name = "ghost_name";
				m_lv = 1;
				m_profileText = "ghost_profile";
				m_charaId = 1;
				m_charaLv = 1;
				m_clearWave = null;
				m_answerTime = null;
				m_rank = 0;
				m_prevRank = 0;
			}
			/// <summary>
			/// Allocates only the two arrays. Unlike the parameterless constructor, it leaves name
			/// and profile text null and the numeric fields 0.
			/// </summary>
			public GhostData( int numWave, int numAnswer )
			{
				m_clearWave = new int[numWave];
				m_answerTime = new float[numAnswer];
			}

			public string	Name { set { m_name = value; } get { return m_name; } }
			public int	LV { set { m_lv = value; } get { return m_lv; } }
			public string	ProfileText { set { m_profileText = value; } get { return m_profileText; } }
			public long	CharaID { set { m_charaId = value; } get { return m_charaId; } }
			public long	CharaLV { set { m_charaLv = value; } get { return m_charaLv; } }
			public int	Rank { set { m_rank = value; } get { return m_rank; } }
			public int	PrevRank { set { m_prevRank = value; } get { return m_prevRank; } }

			public int GetNumWave() { return (m_clearWave!=null ? m_clearWave.Length:0); }
			/// <summary>
			/// An index at or past the end is clamped to the last slot, so with 5 waves index 7
			/// reads index 4. A negative index, an empty array or a null array makes the access
			/// throw.
			/// </summary>
			public int GetClearWave(int waveIndex)
			{
				int index = (waveIndex < m_clearWave.Length ? waveIndex : m_clearWave.Length-1);
				return m_clearWave[index];
			}
			/// <summary>
			/// Uses the same clamping as GetClearWave, so a write past the end overwrites the last
			/// wave's value.
			/// </summary>
			public void SetClearWave(int waveIndex, int numAnswer)
			{
				int index = (waveIndex < m_clearWave.Length ? waveIndex : m_clearWave.Length-1);
				m_clearWave[index] = numAnswer;
			}

			public int GetNumAnswerTime() { return (m_answerTime!=null ? m_answerTime.Length:0); }
			public float GetAnswerTime(int questionIndex)
			{
				int index = (questionIndex < m_answerTime.Length ? questionIndex : m_answerTime.Length-1);
				return m_answerTime[index];
			}
			/// <summary>
			/// Stores correctness in the sign of the time: correct answers are positive and wrong
			/// ones negative. A time of zero or less is first raised to 0.0001 so the sign still
			/// shows the outcome. A wrong answer at 0 seconds is stored as -0.0001, and a correct
			/// one at 2.5 stays 2.5. The index is clamped the same way as the wave accessors.
			/// </summary>
			public void SetAnswerTime(int questionIndex, bool isCorrect, float ansTime)
			{
				if( ansTime <= 0.0f ) { ansTime = 0.0001f; }
				ansTime = (isCorrect) ? ansTime : -ansTime;
				int index = (questionIndex < m_answerTime.Length ? questionIndex : m_answerTime.Length-1);
				m_answerTime[index] = ansTime;
			}

			/////////////////////////////////

			public string Encode()
			{
				// Builds a byte image: four marker bytes, the wave count and answer count as
				// 32-bit ints, each wave value as int and each answer time as float, all in
				// BitConverter's machine byte order. It returns the image as Base64. For 3 waves
				// and 10 answers the image is 4 + 4 + 4 + 3*4 + 10*4 = 64 bytes, which Base64
				// turns into 88 characters. Both arrays must be allocated.
				byte[] FourCC = { (byte)'G', (byte)'S', (byte)'0', (byte)'0' };
				byte[] numClearWave = BitConverter.GetBytes(m_clearWave.Length);
				byte[] numAnswerTime = BitConverter.GetBytes(m_answerTime.Length);

				// Must equal the bytes written below. Every element takes 4 bytes because int and
				// float are both 32-bit.
				int dataSize = FourCC.Length + 4 + 4 + 4*m_clearWave.Length + 4*m_answerTime.Length;
				byte[] data = new byte[dataSize];

				int offset = 0;
				FourCC.CopyTo( data, offset );		offset += FourCC.Length;
				numClearWave.CopyTo( data, offset );	offset += numClearWave.Length;
				numAnswerTime.CopyTo( data, offset );	offset += numAnswerTime.Length;
				for( int i=0; i<m_clearWave.Length; i++ )
				{
					byte[] clearWave = BitConverter.GetBytes( m_clearWave[i] );
					clearWave.CopyTo( data, offset );	offset += 4;
				}
				for( int i=0; i<m_answerTime.Length; i++ )
				{
					byte[] ansTime = BitConverter.GetBytes( m_answerTime[i] );
					ansTime.CopyTo( data, offset );	offset += 4;
				}

				string str = Convert.ToBase64String( data );
				return str;
			}
			/// <summary>
			/// Reverses Encode. It returns false and leaves the arrays unchanged when the data is
			/// shorter than the 12-byte header, does not start with the marker, or differs in
			/// length from 12 plus 4 bytes per declared element. The length check also rejects
			/// truncated or padded data. Invalid Base64 is not caught here, so FromBase64String
			/// throws in that case.
			/// </summary>
			public bool Decode( string srcData )
			{
				byte[] data = Convert.FromBase64String( srcData );
				if(data.Length < 4+4+4 ) { return false; }

				if( data[0] != (byte)'G' ) { return false; }
				if( data[1] != (byte)'S' ) { return false; }
				if( data[2] != (byte)'0' ) { return false; }
				if( data[3] != (byte)'0' ) { return false; }

				int offset= 4;
				int numClearWave = BitConverter.ToInt32( data, offset );	offset += 4;
				int numAnswerTime = BitConverter.ToInt32( data, offset );	offset += 4;
				// With counts of 3 and 10 the only accepted length is 12 + 12 + 40 = 64 bytes.
				if( data.Length != (4+4+4+4*numClearWave+4*numAnswerTime) ) { return false; }

				m_clearWave = new int[numClearWave];
				for( int i=0; i<numClearWave; i++ )
				{
					int val = BitConverter.ToInt32( data, offset );
					m_clearWave[i] = val;
					offset += 4;
				}
				m_answerTime = new float[numAnswerTime];
				for( int i=0; i<numAnswerTime; i++ )
				{
					float val = BitConverter.ToSingle( data, offset );
					m_answerTime[i] = val;
					offset += 4;
				}
				return true;
			}
		}

		/// <summary>
		/// Ranking data for the subjugation mode. Only DailyRank and TotalRank go into the resume
		/// image, under tag 2. Result is not encoded and is null after DecodeSubjugationInfo.
		/// </summary>
		public class SubjugationInfoData
		{
			public SubjugationInfoData(){}

			//	日間ランキング
			private long						m_dailyRank;
			public long						DailyRank {
				get{ return m_dailyRank;}
				set{m_dailyRank = value;}
			}

			//	総合ランキング
			private long						m_totalRank;
			public long						TotalRank {
				get{ return m_totalRank;}
				set{m_totalRank = value;}
			}

			//	リザルト情報
			private SubjugationResult				m_result;
			public SubjugationResult				Result {
				get{ return m_result; }
				set{ m_result = value; }
			}

			//	リザルト情報
			public class SubjugationResult
			{
				/// <summary>
				/// Result data for subjugation: clear count, rewards, ranking flag, ranks, and a
				/// countdown that CurrentRemainTime derives from RemainTime and the time stored
				/// through GetTime.
				/// </summary>
				public SubjugationResult()
				{
				}

				//	クリア数
				private long					m_clearNum;
				public long					ClearNum {
					get { return m_clearNum;}
					set { m_clearNum = value;}
				}

				//	リワード
				private List<TreasureInfo>		m_rewardList;
				public List<TreasureInfo>		RewardList {
					get { return m_rewardList;}
					set { m_rewardList = value;}
				}
				/// <summary>
				/// Returns 0 while RewardList is null. GetReward has no such check and needs a
				/// non-null list and an index from 0 to Count-1.
				/// </summary>
				public int						NumReward { get { return (m_rewardList!=null ? m_rewardList.Count:0); } }
				public TreasureInfo				GetReward( int index ){ return m_rewardList[ index ]; }

				//	ランキング報酬
				private long					m_rankingFlag;
				public long					RankingFlag {
					get {return m_rankingFlag;}
					set {m_rankingFlag = value;}
				}

				//	日間ランキング
				private long					m_dailyRank;
				public long					DailyRank {
					get{ return m_dailyRank; }
					set{ m_dailyRank = value; }
				}

				//	総合ランキング
				private long					m_totalRank;
				public long					TotalRank {
					get{ return m_totalRank; }
					set{ m_totalRank = value; }
				}

				//	次の討伐イベントの残り時間 Unixtime( 秒 )
				private long					m_remainTime;
				public long					RemainTime {
					get{ return m_remainTime; }
					set{ m_remainTime = value; }
				}
				/// <summary>
				/// Seconds left now, computed as the time stored through GetTime plus RemainTime
				/// minus the current Unix time. Stored at 1000 with 600 remaining and read at 1300
				/// gives 300. The value goes negative once the period has passed. If GetTime was
				/// never set, 0 is used as the stored time.
				/// </summary>
				public long					CurrentRemainTime {
					get { 
						long				current = Utility.GetCurrentUnixTime();
						long				showRemainTime = this.m_getTime + this.m_remainTime - current;
						return				showRemainTime;
					}
				}
				/// <summary>
				/// Write-only, and read only by CurrentRemainTime.
				/// </summary>
				private long					m_getTime;
				public long					GetTime {
					set { m_getTime = value; }
				}
			}
		}

		/// <summary>
		/// Arena result data: points before and after, rewards, and a countdown. GetTime is
		/// write-only and feeds only CurrentRemainTime. This object is not part of the resume
		/// image.
		/// </summary>
		public class ArenaInfoData
		{
			public ArenaInfoData(){}

			private long		m_beforeArenaPoint;
			public long		GetTime {
				set { this.m_getTime = value; }
			}
			public long		BeforePoint {
				get { return m_beforeArenaPoint;}
				set { m_beforeArenaPoint = value; }
			}
			private long		m_afterArenaPoint;
			public long		AfterPoint {
				get { return m_afterArenaPoint;}
				set { m_afterArenaPoint = value; }
			}


			private List<TreasureInfo>		m_rewardList;
			public List<TreasureInfo>		RewardList {
				get { return m_rewardList;}
				set { m_rewardList = value;}
			}
			public int						NumReward { get { return (m_rewardList!=null ? m_rewardList.Count:0); } }

			private long					m_remainTime;
			public long					RemainTime {
				get{ return m_remainTime; }
				set{ m_remainTime = value; }
			}

			private long					m_getTime;
			/// <summary>
			/// Uses the same formula as SubjugationResult: stored time plus RemainTime minus now.
			/// </summary>
			public long					CurrentRemainTime {
				get { 
					long				current = Utility.GetCurrentUnixTime();
					long				showRemainTime = this.m_getTime + this.m_remainTime - current;
					return				showRemainTime;
				}
			}
			public TreasureInfo				GetReward( int index ){ return m_rewardList[ index ]; }


		}

		/// <summary>
		/// Rank, countdown and reward tiers for the mode started through GWCStart. It is not part
		/// of the resume image.
		/// </summary>
		public class GWCInfoData
		{
			public GWCInfoData(){}
			private long					m_remainTime;
			private long					m_getTime;
			private long					m_rank;

			private List<GWCPointRewards>	m_rewardList;
			public long		GetTime {
				set { this.m_getTime = value; }
			}
			public int						NumReward { get { return (m_rewardList!=null ? m_rewardList.Count:0); } }
			/// <summary>
			/// Needs a non-null RewardList and an in-range index. NumReward is the guarded count to
			/// check first.
			/// </summary>
			public GWCPointRewards			GetReward( int index ){ return m_rewardList[ index ]; }

			public List<GWCPointRewards>		RewardList {
				get { return m_rewardList;}
				set { m_rewardList = value;}
			}
			public long						Rank
			{
				get{ return m_rank;}
				set{ m_rank = value;}
			}
			public long					RemainTime {
				get{ return m_remainTime; }
				set{ m_remainTime = value; }
			}
			public long					CurrentRemainTime {
				get { 
					long				current = Utility.GetCurrentUnixTime();
					long				showRemainTime = this.m_getTime + this.m_remainTime - current;
					return				showRemainTime;
				}
			}

			/// <summary>
			/// Pairs a point value with its item list. NumReward returns 0 while that list is null.
			/// </summary>
			public class GWCPointRewards
			{
				public GWCPointRewards(){}

				private long					m_pointNum;
				private List<TreasureInfo>		m_rewardList;

				public long					PointNum {
					get{ return m_pointNum; }
					set{ m_pointNum = value; }
				}

				public List<TreasureInfo>		RewardList {
					get{ return m_rewardList; }
					set{ m_rewardList = value; }
				}

				public int						NumReward { get { return (m_rewardList!=null ? m_rewardList.Count:0); } }
				public TreasureInfo				GetReward( int index )
				{
					return m_rewardList[ index ];
				}

			}
		}
		/// <summary>
		/// Progress and ranks for the endless dungeon. The five long fields are saved under tag 3
		/// in the order ClearWave, ClearTurn, ClearTime, DailyRank, TotalRank. Result is not saved.
		/// </summary>
		public class EndlessDungeonInfoData
		{
			public EndlessDungeonInfoData(){}

			//	到達Wave数
			private long						m_clearWave;
			public long						ClearWave {
				get{ return m_clearWave;}
				set{m_clearWave = value;}
			}

			//	到達ターン数
			private long						m_clearTurn;
			public long						ClearTurn {
				get{ return m_clearTurn;}
				set{m_clearTurn = value;}
			}

			//	到達時間
			private long						m_clearTime;
			public long						ClearTime {
				get{ return m_clearTime;}
				set{m_clearTime = value;}
			}

			//	日間ランキング
			private long						m_dailyRank;
			public long						DailyRank {
				get{ return m_dailyRank;}
				set{m_dailyRank = value;}
			}

			//	総合ランキング
			private long						m_totalRank;
			public long						TotalRank {
				get{ return m_totalRank;}
				set{m_totalRank = value;}
			}

			//	リザルト情報
			private EndlessDungeonResult		m_result;
			public EndlessDungeonResult		Result {
				get{ return m_result; }
				set{ m_result = value; }
			}

			//	リザルト情報
			public class EndlessDungeonResult
			{
				/// <summary>
				/// Same shape and countdown formula as SubjugationResult: stored time plus
				/// RemainTime minus the current Unix time.
				/// </summary>
				public EndlessDungeonResult()
				{
				}

				//	クリア数
				private long					m_clearNum;
				public long					ClearNum {
					get { return m_clearNum;}
					set { m_clearNum = value;}
				}

				//	リワード
				private List<TreasureInfo>		m_rewardList;
				public List<TreasureInfo>		RewardList {
					get { return m_rewardList;}
					set { m_rewardList = value;}
				}
				public int						NumReward { get { return (m_rewardList!=null ? m_rewardList.Count:0); } }
				public TreasureInfo				GetReward( int index ){ return m_rewardList[ index ]; }

				//	ランキング報酬
				private long					m_rankingFlag;
				public long					RankingFlag {
					get {return m_rankingFlag;}
					set {m_rankingFlag = value;}
				}

				//	日間ランキング
				private long					m_dailyRank;
				public long					DailyRank {
					get{ return m_dailyRank; }
					set{ m_dailyRank = value; }
				}

				//	総合ランキング
				private long					m_totalRank;
				public long					TotalRank {
					get{ return m_totalRank; }
					set{ m_totalRank = value; }
				}

				//	次の討伐イベントの残り時間 Unixtime( 秒 )
				private long					m_remainTime;
				public long					RemainTime {
					get{ return m_remainTime; }
					set{ m_remainTime = value; }
				}
				public long					CurrentRemainTime {
					get { 
						long				current = Utility.GetCurrentUnixTime();
						long				showRemainTime = this.m_getTime + this.m_remainTime - current;
						return				showRemainTime;
					}
				}
				private long					m_getTime;
				public long					GetTime {
					set { m_getTime = value; }
				}
			}
		}

		/// <summary>
		/// Collects the outcome of a run: status, score id, three separate TreasureInfo lists
		/// (treasure, clear rewards, rank-up rewards) and two quiz answer lists. The constructor
		/// creates every list, so a fresh result reports counts of 0 instead of failing.
		/// </summary>
		public class QuestResult
		{
			public QuestResult()
			{
				m_treasureList			= new List<TreasureInfo>();
				m_rewardList			= new List<TreasureInfo>();
				m_rankupRewardList		= new List<TreasureInfo>();
				m_quizResult4			= new List<QuizResult>();
				m_quizResult2			= new List<QuizResult>();
				m_status				= eQuestStatus.NOT_ENTER;
				m_scoreId				= 0;
			}

			private long				m_getTime;
			public long				GetTime {
				get { return m_getTime; }
				set { m_getTime = value; }
			}


			/////////////////////////////////
			//	クエストの状態
			/////////////////////////////////

			private eQuestStatus		m_status;
			public eQuestStatus		Status
			{
				set{ m_status = value; }
				get{ return m_status; }
			}

			/// <summary>
			/// These setters do not check the current status, so any transition is allowed,
			/// including a return to IN_PROGRESS.
			/// </summary>
			public void SetQuestStatusStart() { m_status = eQuestStatus.IN_PROGRESS; }
			public void SetQuestStatusSuccess() { m_status = eQuestStatus.SUCCESS; }
			public void SetQuestStatusFailed() { m_status = eQuestStatus.FAILED; }
			public bool IsSuccess() { return (m_status==eQuestStatus.SUCCESS); }


			private long m_scoreId;
			public long ScoreID
			{
				set{ m_scoreId = value; }
				get{ return m_scoreId; }
			}


			/////////////////////////////////
			//	報酬
			/////////////////////////////////

			private List<TreasureInfo>	m_treasureList;

			public int NumTreasure { get {return m_treasureList.Count;} }
			/// <summary>
			/// Returns null for an index at or past the end. A negative index is passed on to the
			/// list and throws.
			/// </summary>
			public TreasureInfo GetTreasure(int index) { return (index < m_treasureList.Count) ? m_treasureList[index]:null; }

			/// <summary>
			/// Builds a new TreasureInfo from the parts. Its rank starts unresolved and is looked
			/// up on the first read of Rank.
			/// </summary>
			public void AddTreasure( int treasureId, int type, int num )
			{
				TreasureInfo treasure = new TreasureInfo();
				treasure.Treasure = treasureId;
				treasure.TreasureType = type;
				treasure.TreasureNum = num;
				m_treasureList.Add( treasure );
			}
			/// <summary>
			/// Stores the given instance itself, so later changes by the caller show up in the
			/// list.
			/// </summary>
			public void AddTreasure( TreasureInfo treasure )
			{
				m_treasureList.Add( treasure );
			}
			public void ClearTreasure()
			{
				m_treasureList.Clear();
			}


			/////////////////////////////////
			//	クエストクリア報酬
			/////////////////////////////////

			private List<TreasureInfo>	m_rewardList;

			public int NumReward { get {return m_rewardList.Count;} }
			/// <summary>
			/// Same bounds rule as GetTreasure: null past the end, and an exception for a negative
			/// index.
			/// </summary>
			public TreasureInfo GetReward(int index) { return (index < m_rewardList.Count) ? m_rewardList[index]:null; }

			public void AddReward( int treasureId, int type, int num )
			{
				TreasureInfo treasure = new TreasureInfo();
				treasure.Treasure = treasureId;
				treasure.TreasureType = type;
				treasure.TreasureNum = num;
				m_rewardList.Add( treasure );
			}
			public void AddReward( TreasureInfo treasure )
			{
				m_rewardList.Add( treasure );
			}
			public void ClearReward()
			{
				m_rewardList.Clear();
			}


			/////////////////////////////////
			//	クエストランクアップ報酬
			/////////////////////////////////

			private List<TreasureInfo>	m_rankupRewardList;

			public int NumRankupReward { get {return m_rankupRewardList.Count;} }
			/// <summary>
			/// Same bounds rule as GetTreasure.
			/// </summary>
			public TreasureInfo GetRankupReward(int index) { return (index < m_rankupRewardList.Count) ? m_rankupRewardList[index]:null; }

			public void AddRankupReward( TreasureInfo treasure )
			{
				m_rankupRewardList.Add( treasure );
			}
			public void ClearRankupReward()
			{
				m_rankupRewardList.Clear();
			}




			/////////////////////////////////
			//	クイズイベント専用
			/////////////////////////////////
			public class QuizResult
			{
				/// <summary>
				/// One quiz answer: quiz id, genre number, correctness stored as an int, and the
				/// answer time.
				/// </summary>
				public QuizResult() {}
				private int m_quizId;
				private int m_genreNo;
				private int m_correct;
				private float m_answerTime;
				public int ID { get { return m_quizId; }set { m_quizId = value; } }
				public int GenreNo { get { return m_genreNo; }set { m_genreNo = value; } }
				public int Correct { get { return m_correct; }set { m_correct = value; } }
				public float AnswerTime { get { return m_answerTime; }set { m_answerTime = value; } }
			}
			/// <summary>
			/// The two lists are kept independently, and nothing here relates entries across them.
			/// ClearQuizResult empties both.
			/// </summary>
			private List< QuizResult > m_quizResult4;
			private List< QuizResult > m_quizResult2;

			public int NumQuizResult4() { return m_quizResult4.Count; }
			public QuizResult GetQuizResult4( int index )
			{ 
				// Unlike the treasure getters, this checks both ends, so any out-of-range index
				// gives null.
				return index >= 0 && index < m_quizResult4.Count ? m_quizResult4[index] : null;
			}
			public int NumQuizResult2() { return m_quizResult2.Count; }
			public QuizResult GetQuizResult2( int index )
			{ 
				return index >= 0 && index < m_quizResult2.Count ? m_quizResult2[index] : null;
			}

			public void AddQuizResult4( int id, int genre, int correct, float answerTime )
			{
				QuizResult item = new QuizResult();
				item.ID = id;
				item.GenreNo = genre;
				item.Correct = correct;
				item.AnswerTime = answerTime;
				m_quizResult4.Add( item );
			}
			public void AddQuizResult2( int id, int genre, int correct, float answerTime )
			{
				QuizResult item = new QuizResult();
				item.ID = id;
				item.GenreNo = genre;
				item.Correct = correct;
				item.AnswerTime = answerTime;
				m_quizResult2.Add( item );
			}
			public void ClearQuizResult()
			{
				m_quizResult4.Clear();
				m_quizResult2.Clear();
			}
		}

		///////////////////////////////////////////
		//	call quest.Start
		///////////////////////////////////////////
		private long		m_questType = 1;
		/// <summary>
		/// Defaults until Request or DecodeFromBytes sets them: quest type 1 and begin id -1. The
		/// begin id changes only through BeginID and DecodeFromBytes. DecodeQuestInfo copies it
		/// into QuestInfo.QuestId.
		/// </summary>
		private long		m_questBeginId = -1;
		private int			m_stageNo;
		private long		m_questId;
		/// <summary>
		/// Set only by the QuestStart Setup and by DecodeFromBytes for version 108 and later.
		/// </summary>
		private long 		m_nextQuestId;

		private long		m_eventType;
		/// <summary>
		/// Party in slot order, built by Setup or DecodeFromBytes. It is null until one of them
		/// runs.
		/// </summary>
		private CardData[]	m_partyDeckData;

		private long 		m_tournamentRank;
		/// <summary>
		/// True only when the quest type is 3.
		/// </summary>
		public bool IsTournament { get { return (m_questType==3); } }
		public long TournamentRank { set { m_tournamentRank = value; } get { return m_tournamentRank; } }

		private long		m_partyNo;
		public long PartyNo { set { m_partyNo = value; } get { return m_partyNo; } }

		/// <summary>
		/// The helper ids stay -1 until Request stores the caller's values unchanged.
		/// </summary>
		private long 		m_helperCharaId = -1;
		private long 		m_helperUserId	= -1;
		private long 		m_helperFollowType	= -1;

		/// <summary>
		/// Request resets this to empty, and no response path here fills it. It holds whatever the
		/// setter or DecodeFromBytes last stored.
		/// </summary>
		private string		m_helperUserName = string.Empty;

		private string		m_questName = "QuestName";
		private string		m_areaName = "AreaName";
		public string QuestName { set { m_questName = value; } get { return m_questName; } }
		public string AreaName	{ set { m_areaName = value; } get { return m_areaName; } }

		/// <summary>
		/// Quest list entry saved under tag 1. DecodeQuestInfo rebuilds it from the saved values
		/// plus this object's begin id, type, event type and name.
		/// </summary>
		private Net.QuestShow.Response.QuestInfo 		m_questInfo = null;
        public  Net.QuestShow.Response.QuestInfo	QuestInfo
        {
			set { m_questInfo = value; }
            get { return m_questInfo; }
        }


		///////////////////////////////////////////
		//	クエスト種別
		///////////////////////////////////////////
		public long QuestType { set { m_questType = value; } get { return m_questType; } }
		public long EventType { set { m_eventType = value; } get { return m_eventType; } }
		public long HelperCharaID { set { m_helperCharaId = value; }  get { return  m_helperCharaId; } }
		public long HelperUserID  { set { m_helperUserId = value; }   get { return  m_helperUserId; } }
		public long HelperFollowType  { set { m_helperFollowType = value; }   get { return  m_helperFollowType; } }
		public string HelperUserName  { set { m_helperUserName = value; }   get { return  m_helperUserName; } }

		///////////////////////////////////////////
		//	関連付けている演出データ
		///////////////////////////////////////////
		private int			m_battleNumOffset;
		/// <summary>
		/// The three offsets are stored values only, and they are not written to the resume image.
		/// </summary>
		public int BattleNumOffset { set { m_battleNumOffset = value; } get { return m_battleNumOffset; } }

		private int			m_clearTurnOffset;
		public int ClearTurnOffset { set { m_clearTurnOffset = value; } get {return m_clearTurnOffset; } }

		private int			m_clearTimeOffset;
		public int ClearTimeOffset { set { m_clearTimeOffset = value; } get {return m_clearTimeOffset; } }



		///////////////////////////////////////////
		//	processes flags
		///////////////////////////////////////////
		private bool		m_bResumed;

		private long 		m_DailyCountFlag = 0 ; // !< 日替わりミッションフラグ（デイリーミッション
		private DailyMissionData  m_dailyMissionData; // !< デイリーミッションクエスト情報
		public long NextQuestId	{ get { return m_nextQuestId; } }
		
		
		public DailyMissionData DailyData { get { return m_dailyMissionData; } }
		
		/// <summary>
		/// Returns the live list, not a copy; GetDailyCountCopy gives an independent one. It throws
		/// if the daily data has been set to null.
		/// </summary>
		public List<DailyMissionData.DailyCountResult> DailyCountList {
			get { return m_dailyMissionData.DailyCountDataList; }
		}
		public long DailyCountFlag  {
			get { return m_DailyCountFlag; }
		}
		/// <summary>
		/// The returned array holds null elements, so each slot must be filled, for example with
		/// NewBattleData, before EncodeToBytes or any step reader uses it.
		/// </summary>
		public BattleData[] NewBattleDataArray( int numBattle ) { return new BattleData[numBattle]; }
		public BattleData NewBattleData() { return new BattleData(); }

		///////////////////////////////////////////
		//	Get/Set
		///////////////////////////////////////////

		public long ID { get { return m_questId; } }
		public long BeginID {
			get 	{ return m_questBeginId; }
			set		{ m_questBeginId = value; }
		}
		/// <summary>
		/// Battlefield id from the start response. It is saved to and restored from the resume
		/// image as an int.
		/// </summary>
		public int StageNo { set { m_stageNo = value; }	get { return m_stageNo; } }

		/// <summary>
		/// Throws if read before Setup or DecodeFromBytes has created the party deck.
		/// </summary>
		public int NumPartyMember { get { return m_partyDeckData.Length; } }

		public CardData[] PartyDeckData		{
			set { m_partyDeckData = value; }
			get { return m_partyDeckData; }
		}

		/// <summary>
		/// Throws if read before Setup or DecodeFromBytes has created the battle array.
		/// </summary>
		public int NumBattle { get { return m_battleData.Length; } }

		private	BattleData[]	m_battleData;
		public BattleData[] BattleDatas	{
			set { m_battleData = value; }
			get { return m_battleData; }
		}

		/// <summary>
		/// Opponent records, without the first response record, which becomes MyData. It is null
		/// when the response had no records.
		/// </summary>
		private GhostData[]	m_ghostData;
		public GhostData[] GhostDatas	{
			set { m_ghostData = value; }
			get { return m_ghostData; }
		}

		/// <summary>
		/// Set from the first record of a start response, with only its profile fields copied. Its
		/// answer data is not decoded, so its arrays stay null and it keeps its previous value when
		/// the response has no records.
		/// </summary>
		private GhostData	m_myData;
		public GhostData MyData {
			set { m_myData = value; }
			get { return m_myData; }
		}

		/// <summary>
		/// Each per-mode info object is assigned only through its setter or a tag decoder. The
		/// New... factory methods create an empty instance but do not store it.
		/// </summary>
		private SubjugationInfoData			m_subjugationInfo;
		public SubjugationInfoData				SubjugationInfo
		{
			set { m_subjugationInfo = value; }
			get { return m_subjugationInfo; }
		}
		public SubjugationInfoData				NewSubjugationInfoData(){ return new SubjugationInfoData(); }

		private ArenaInfoData				m_arena_info;
		public ArenaInfoData		 			ArenaInfo {
			set { m_arena_info = value; }
			get { return m_arena_info; }
		}
		public ArenaInfoData					NewArenaInfoData() { return new ArenaInfoData(); }


		private GWCInfoData					m_gwcInfo;
		public GWCInfoData		 			GWCInfo
		{
			set { m_gwcInfo= value; }
			get { return m_gwcInfo; }
		}
		public GWCInfoData					NewGWCInfoData() { return new GWCInfoData(); }

		private EndlessDungeonInfoData m_endlessDungeonInfo;
		public EndlessDungeonInfoData 	EndlessDungeonInfo
		{
			set { m_endlessDungeonInfo = value; }
			get { return m_endlessDungeonInfo; }
		}
		public EndlessDungeonInfoData		NewEndlessDungeonInfoData() { return new EndlessDungeonInfoData(); }

		/// <summary>
		/// Created once in the constructor and never replaced, so a reference to it stays valid for
		/// the life of this object.
		/// </summary>
		private QuestResult		m_result;
		public QuestResult		Result { get { return m_result; } }


		//**************************
		//コンストラクタ
		//**************************

		public QuestData()
		{
			// The daily data starts empty here. Each Setup replaces it with nine zeroed entries.
			m_result = new QuestResult();
			m_dailyMissionData = new DailyMissionData();
			m_bResumed = false;
		}

		///////////////////////////////////////////
		//	Request/Wait
		///////////////////////////////////////////
		//	Request
		//		リクエスト発行
		//		コルーチンではなくゲーム側から毎フレーム Wait を実行する
		//	Wait
		//		結果状態取得
		//		結果データよりパーティ・戦闘データの設定
		///////////////////////////////////////////

		private Net.QuestStart 	m_req = null;
		private Net.GWCStart 	m_gwc_req = null;
		private Net.ArenaStart 	m_arena_req = null;

		private int 			m_status = 0;	// -(error) / 0(wait) / 1(success)
        /// <summary>
        /// Stores the launch parameters, drops any earlier request and sends one start call. A
        /// quest id of 0 sends GWCStart when the global GWC value is 1 and ArenaStart when it is 0.
        /// Every other case, including id 0 with another GWC value, sends QuestStart with all
        /// parameters. GWC and arena requests carry only the party number and helper character id.
        /// m_status is reset to 0 so the next Wait polls the new request.
        /// </summary>
        public void Request(long questId, long questType, long eventType, long partyNo, long helperCharaId, long helperUserId, long helperFollowType)
		{
			m_questType = questType;
			m_questId = questId;
			m_eventType = eventType;
			m_partyNo = partyNo;
			m_helperCharaId = helperCharaId;
			m_helperUserId	= helperUserId;
			m_helperFollowType	= helperFollowType;
			// Cleared because no response path fills it, so a name from an earlier run cannot
			// carry over.
			m_helperUserName = String.Empty;

			// クエスト開始
			m_req = null;
			m_gwc_req = null;
			m_arena_req = null;
			if (questId == 0 && BelratorGlobal.Instance.GWC == 1){
				m_gwc_req = new Net.GWCStart();
				m_gwc_req.request_.PartyNo = partyNo;
				m_gwc_req.request_.HelperUniqueId = helperCharaId;

				m_gwc_req.Send();
			}
			else if (questId == 0 && BelratorGlobal.Instance.GWC == 0){
				m_arena_req = new Net.ArenaStart();
				m_arena_req.request_.PartyNo = partyNo;
				m_arena_req.request_.SupportMonsterID = helperCharaId;

				m_arena_req.Send();
			}
			else
			{
				m_req = new Net.QuestStart();
				m_req.request_.QuestId = questId;
				m_req.request_.QuestType = questType;
				m_req.request_.EventId = eventType;
				m_req.request_.PartyNo = partyNo;
				m_req.request_.HelperUniqueId = helperCharaId;
				m_req.request_.HelperUserId	= helperUserId;
				m_req.request_.HelperFollowKind	= helperFollowType;

				//リクエスト送信
				m_req.Send();
			}
			m_status = 0;
		}

		/// <summary>
		/// Poll once per frame after Request. Once a response has been applied it returns 1, and it
		/// keeps returning 1 on later calls. It returns -1 when no request was sent. While a
		/// request is running the result is 0. When one finishes with response code 0, its Setup
		/// runs, the request is dropped and the result is 1; a nonzero code gives -1.
		/// </summary>
		public int Wait()
		{
			// Checked first because a successful poll nulls the request object. Without this order
			// the next call would fall into the no-request branch and report -1 after a success.
			if( m_status == 1 ) { return 1; }

			if( m_req == null && m_gwc_req == null && m_arena_req == null) { return -1; }	// サーバーにリクエスト送信していない
			// Reached only while a request object still exists. A failed poll leaves it in place,
			// so every later call returns the same error until Request is called again.
			if( m_status < 0 ) { return m_status; }

			// The response code is read only after IsRun reports false.
			if( m_req !=  null && !m_req.IsRun() ) 
			{
	            if( m_req.GetResponseCode() == 0)
	            {
	                //接続成功
					// レスポンスデータセットアップ
	                Setup( m_req.response_ );
	                m_req = null;
					m_status = 1;
	            }
	            else
	            {
	                //接続失敗
	                m_status = -1;	// error
	            }
			}
			if( m_gwc_req !=  null && !m_gwc_req.IsRun() ) 
			{
	            if( m_gwc_req.GetResponseCode() == 0)
	            {
	                //接続成功
					// レスポンスデータセットアップ
	                Setup( m_gwc_req.response_ );
	                m_gwc_req = null;
					m_status = 1;
	            }
	            else
	            {
	                //接続失敗
	                m_status = -1;	// error
	            }
			}
			if( m_arena_req !=  null && !m_arena_req.IsRun() ) 
			{
	            if( m_arena_req.GetResponseCode() == 0)
	            {
	                //接続成功
					// レスポンスデータセットアップ
	                Setup( m_arena_req.response_ );
	                m_arena_req = null;
					m_status = 1;
	            }
	            else
	            {
	                //接続失敗
	                m_status = -1;	// error
	            }
			}

			return m_status;
		}

		///////////////////////////////////////////
		//	callback
		///////////////////////////////////////////
		private BattleData SetupQuestInfo( Net.QuestStart.Response.QuestInfo questInfo )
		{
			// Turns one QuestStart quest-info entry into a BattleData. Type 1 becomes NORMAL, or
			// BOSS when the boss value is nonzero, with one EnemyInfo per enemy. Type 2 becomes
			// TREASURE with one TreasureInfo per entry, and type 3 becomes EVENT with the story
			// id. Any other type returns null, and Setup stores that null in the battle array as
			// it is.
			BattleData battle = new BattleData();
			/*  1:通常, 2:宝箱, 3:イベント */
			switch( questInfo.Type )
			{
				case 1:	/* 1:通常 */
					if( questInfo.Boss == 0 ) {
						battle.BattleType = BattleData.eBattleType.NORMAL;
					}
					else{
						battle.BattleType = BattleData.eBattleType.BOSS;
					}
					battle.EnemyInfoData = new EnemyInfo[questInfo.EnemyList.Count];
					for( int i=0; i<questInfo.EnemyList.Count; i++ )
					{
						// Each list element is cast to the response enemy type, and an element of
						// another type throws here.
						Net.QuestStart.Response.EnemyInfo enemy = (Net.QuestStart.Response.EnemyInfo)questInfo.EnemyList[i];

						EnemyInfo enemyInfo = new EnemyInfo();
						enemyInfo.Index = i;
						enemyInfo.Id = (uint)enemy.Id;
						enemyInfo.HP = (int)enemy.HP;
						enemyInfo.STR = (int)enemy.Atk;
						enemyInfo.IsAll = (enemy.AtkArea!=0);
						enemyInfo.AttackTargetType = (int)enemy.Target;
						enemyInfo.FirstAttackTurn = (int)enemy.ActCounter1;
						enemyInfo.AttackInterval = (int)enemy.ActCounter2;
						enemyInfo.ChargeMagicID = (int)enemy.SkilId;
						enemyInfo.ChargeMagicFirstTurn = (int)enemy.SkilCounter1;
						enemyInfo.ChargeMagicInterval = (int)enemy.SkilCounter2;
						// An item id of 0 means no drop and becomes -1, the sentinel EnemyInfo
						// uses by default. Count and kind are copied in either case.
						enemyInfo.Treasure = (enemy.ItemId!=0) ? (int)enemy.ItemId : -1;
						enemyInfo.TreasureNum = (int)enemy.ItemNum;
						enemyInfo.TreasureType = (int)enemy.ItemKind;
						enemyInfo.Enable = true;

						battle.EnemyInfoData[i] = enemyInfo;
					}

					break;

				case 2:	/* 2:宝箱 */
					battle.BattleType = BattleData.eBattleType.TREASURE;
					battle.TreasureInfoData = new TreasureInfo[questInfo.treasureList.Count];
					for( int i=0; i<questInfo.treasureList.Count; i++ )
					{
						Net.QuestStart.Response.TreasureInfo res = (Net.QuestStart.Response.TreasureInfo)questInfo.treasureList[i];
						TreasureInfo treasureInfo = new TreasureInfo();

						treasureInfo.Treasure = (int)res.Id;
						treasureInfo.TreasureNum = (int)res.Num; /* 個数 */
						treasureInfo.TreasureType = (int)res.Kind;

						battle.TreasureInfoData[i] = treasureInfo;
					}
					break;

				case 3:	/* 3:イベント */
					battle.BattleType = BattleData.eBattleType.EVENT;
					battle.EventId = (int)questInfo.StoryId;
					break;

				default:
					return null;
			}
			return battle;
		}

		/// <summary>
		/// Same mapping as the QuestStart overload for types 1 and 3. Type 2 is accepted but builds
		/// nothing: the returned BattleData keeps its default NORMAL type, and both its arrays stay
		/// null.
		/// </summary>
		private BattleData SetupQuestInfo( Net.GWCStart.Response.QuestInfo questInfo )
		{
			BattleData battle = new BattleData();
			/*  1:通常, 2:宝箱, 3:イベント */
			switch( questInfo.Type )
			{
				case 1:	/* 1:通常 */
					if( questInfo.Boss == 0 ) {
						battle.BattleType = BattleData.eBattleType.NORMAL;
					}
					else{
						battle.BattleType = BattleData.eBattleType.BOSS;
					}
					battle.EnemyInfoData = new EnemyInfo[questInfo.EnemyList.Count];
					for( int i=0; i<questInfo.EnemyList.Count; i++ )
					{
						Net.GWCStart.Response.EnemyInfo enemy = (Net.GWCStart.Response.EnemyInfo)questInfo.EnemyList[i];

						EnemyInfo enemyInfo = new EnemyInfo();
						enemyInfo.Index = i;
						enemyInfo.Id = (uint)enemy.Id;
						enemyInfo.HP = (int)enemy.HP;
						enemyInfo.STR = (int)enemy.Atk;
						enemyInfo.IsAll = (enemy.AtkArea!=0);
						enemyInfo.AttackTargetType = (int)enemy.Target;
						enemyInfo.FirstAttackTurn = (int)enemy.ActCounter1;
						enemyInfo.AttackInterval = (int)enemy.ActCounter2;
						enemyInfo.ChargeMagicID = (int)enemy.SkilId;
						enemyInfo.ChargeMagicFirstTurn = (int)enemy.SkilCounter1;
						enemyInfo.ChargeMagicInterval = (int)enemy.SkilCounter2;
						enemyInfo.Treasure = (enemy.ItemId!=0) ? (int)enemy.ItemId : -1;
						enemyInfo.TreasureNum = (int)enemy.ItemNum;
						enemyInfo.TreasureType = (int)enemy.ItemKind;
						enemyInfo.Enable = true;

						battle.EnemyInfoData[i] = enemyInfo;
					}

					break;

				case 2:	/* 2:宝箱 */
					break;

				case 3:	/* 3:イベント */
					battle.BattleType = BattleData.eBattleType.EVENT;
					battle.EventId = (int)questInfo.StoryId;
					break;

				default:
					return null;
			}
			return battle;
		}

		/// <summary>
		/// Arena version of the same mapping. The response uses other names (BossFlag,
		/// EnemyInfoList, MonsterID, AP, SkillID, DropItem fields), but each feeds the same
		/// EnemyInfo field as in the other overloads. Type 2 is handled as in the GWC overload.
		/// </summary>
		private BattleData SetupQuestInfo( Net.ArenaStart.Response.QuestInfo questInfo )
		{
			BattleData battle = new BattleData();

			switch( questInfo.Type )
			{
				case 1:	/* 1:通常 */
					if( questInfo.BossFlag == 0 ) {
						battle.BattleType = BattleData.eBattleType.NORMAL;
					}
					else{
						battle.BattleType = BattleData.eBattleType.BOSS;
					}
					battle.EnemyInfoData = new EnemyInfo[questInfo.EnemyInfoList.Count];
					for( int i=0; i<questInfo.EnemyInfoList.Count; i++ )
					{
						Net.ArenaStart.Response.EnemyInfo enemy = (Net.ArenaStart.Response.EnemyInfo)questInfo.EnemyInfoList[i];

						EnemyInfo enemyInfo = new EnemyInfo();
						enemyInfo.Index = i;
						enemyInfo.Id = (uint)enemy.MonsterID;
						enemyInfo.HP = (int)enemy.HP;
						enemyInfo.STR = (int)enemy.AP;
						enemyInfo.IsAll = (enemy.AtkArea != 0);
						enemyInfo.AttackTargetType = (int)enemy.AtkTarget;
						enemyInfo.FirstAttackTurn = (int)enemy.ActCounter1;
						enemyInfo.AttackInterval = (int)enemy.ActCounter2;
						enemyInfo.ChargeMagicID = (int)enemy.SkillID;
						enemyInfo.ChargeMagicFirstTurn = (int)enemy.SkillCounter1;
						enemyInfo.ChargeMagicInterval = (int)enemy.SkillCounter2;
						enemyInfo.Treasure = (enemy.DropItemID != 0) ? (int)enemy.DropItemID : -1;
						enemyInfo.TreasureNum = (int)enemy.DropItemNum;
						enemyInfo.TreasureType = (int)enemy.DropItemKind;
						enemyInfo.Enable = true;

						battle.EnemyInfoData[i] = enemyInfo;
					}

					break;

				case 2:	/* 2:宝箱 */
					break;

				case 3:	/* 3:イベント */
					battle.BattleType = BattleData.eBattleType.EVENT;
					battle.EventId = (int)questInfo.StoryID;
					break;

				default:
					return null;
			}
			return battle;
		}

		/// <summary>
		/// Copies the profile fields and decodes the answer data string. If Decode returns false,
		/// the wave and answer arrays stay null from the default constructor and the record is
		/// still returned. Invalid Base64 throws out through Setup.
		/// </summary>
		private GhostData SetupGhostData( Net.QuestStart.Response.GhostInfo ghostInfo )
		{
			GhostData ghost = new GhostData();
			ghost.Name = ghostInfo.Name;
			ghost.LV = (int)ghostInfo.Level;
			ghost.ProfileText = ghostInfo.ProfileText;
			ghost.CharaID = ghostInfo.CharaId;
			ghost.CharaLV = ghostInfo.CharaLevel;
            ghost.Decode( ghostInfo.Data );

			return ghost;
		}
		private GhostData SetupGhostData( Net.GWCStart.Response.GhostInfo ghostInfo )
		{
			GhostData ghost = new GhostData();
			ghost.Name = ghostInfo.Name;
			ghost.LV = (int)ghostInfo.Level;
			ghost.ProfileText = ghostInfo.ProfileText;
			ghost.CharaID = ghostInfo.CharaId;
			ghost.CharaLV = ghostInfo.CharaLevel;
            ghost.Decode( ghostInfo.Data );

			return ghost;
		}

		/// <summary>
		/// Same as the other overloads, reading the arena response's user-prefixed profile names.
		/// </summary>
		private GhostData SetupGhostData( Net.ArenaStart.Response.GhostInfo ghostInfo )
		{
			GhostData ghost = new GhostData();
			ghost.Name = ghostInfo.UserName;
			ghost.LV = (int)ghostInfo.UserLevel;
			ghost.ProfileText = ghostInfo.UserProfile;
			ghost.CharaID = ghostInfo.CharaID;
			ghost.CharaLV = ghostInfo.CharaLevel;
            ghost.Decode( ghostInfo.Data );

			return ghost;
		}

		/// <summary>
		/// Looks up a support monster's first-slot ability id in the monster master table. It
		/// returns -1 for a negative id or when the table has no entry. The Setup callers never
		/// pass 0, because they map a zero support id to -1 without calling this.
		/// </summary>
		private int GetAblityId(int monsterId)
		{
			int ret = -1;
			if( monsterId >= 0 )
			{
				ExcelDataStructure.stMonsterList	param = BelratorGlobal.Instance.GetExcelMonsterData(monsterId);
				if (param != null)
				{
					ret = (int)param.m_slot1_ability_id;
				}
			}

			return ret;
		}

		/// <summary>
		/// Builds the quest state from a GWCStart response. It places party members by their
		/// position 1 to 5, caps the level of slot 5, rebuilds battles and ghost records, and
		/// resets the daily mission counters. Unlike the QuestStart overload, it leaves the next
		/// quest id unchanged.
		/// </summary>
		private void Setup( Net.GWCStart.Response res )
		{
			//	ステージ
			m_stageNo = (int)res.Battlefield; // 戦場id

			// Maps slot number minus 1 to the index of the response entry in that slot, with -1
			// for an empty slot. The deck built below therefore comes out in slot order whatever
			// the response order.
			int[] memberOrder = new int[5];
			for( int i=0; i<memberOrder.Length; i++ ) { memberOrder[i] = -1; }

			int numMember = 0;
			int recKaiAvgLevel = 0, numKai = 0;
			for( int i=0; i<res.PartyMonsterList.Count; i++ )
			{
				Net.GWCStart.Response.PartyMonsterInfo info = res.PartyMonsterList[i];
			
				// Entries with a monster id of 0 or less, or a position outside 1 to 5, are
				// ignored. Slots 1 to 4 feed the level sum; slot 5 counts as a member but stays
				// out of it. If two entries share a position, the later index wins in memberOrder
				// while both are counted, which leaves a null at the end of the deck array.
				if( info.MonsterId > 0 && (info.Pos >= 1 && info.Pos <= 5) )
				{
					memberOrder[info.Pos-1] = i;
					if( info.Pos != 5 ){
						recKaiAvgLevel += (int)info.Lv;
						numKai++;
					}
					numMember++;
				}
			}

			// Level cap for slot 5: the average level of slots 1 to 4, rounded up. Levels 10, 11
			// and 12 give 33 / 3 = 11, and levels 10 and 11 give 10.5, rounded up to 11. With
			// nothing in slots 1 to 4 the cap stays -1 and slot 5 is not capped.
			int maxMemberLevel = -1;
			if( numKai > 0 )
			{
				double avgLevel = ((double)recKaiAvgLevel / (double)numKai);
				maxMemberLevel = (int)Math.Ceiling( avgLevel );
			}
	
			// Sized by the member count from the first pass, then filled in slot order with the
			// counter restarted at 0.
			m_partyDeckData = new CardData[numMember];
			numMember = 0;
			for( int n=0; n<memberOrder.Length; n++ )
			{
				if( memberOrder[n] >= 0 )
				{
					Net.GWCStart.Response.PartyMonsterInfo res_pm = res.PartyMonsterList[memberOrder[n]];

					CardData member = new CardData();

					int level = (int)res_pm.Lv;
					// Slot 5 gets its level capped and keeps the HP and STR that SetDefaultData
					// leaves. Every other slot uses the response's HP and attack, and so does slot
					// 5 when no cap exists. For example, slot 5 at level 20 with a cap of 11 is
					// set up at level 11.
					if( res_pm.Pos == 5 && maxMemberLevel>=0 )	/* 救済枠 */
					{
						if( level > maxMemberLevel ) { level = maxMemberLevel; }
						member.SetDefaultData( (int)res_pm.MonsterId, level );
					}
					else{
						member.SetDefaultData( (int)res_pm.MonsterId, level );
						member.HP = (int)res_pm.Hp;
						member.STR = (int)res_pm.Atc;
					}
					// A support monster id of 0 means none and is stored as -1 for both the
					// monster and ability ids. Otherwise the ability comes from GetAblityId.
					// AddAbility needs at least two entries after SetDefaultData, since indices 0
					// and 1 are written.
					int act1Id = (int)res_pm.SupMonstId1;
					if( act1Id != 0 ) {
						member.AddAbility[0].MonsterID = act1Id;
						member.AddAbility[0].AbilityID = this.GetAblityId(act1Id);
					}
					else{
						member.AddAbility[0].MonsterID = -1;
						member.AddAbility[0].AbilityID = -1;
					}
					int act2Id = (int)res_pm.SupMonstId2;
					if( act2Id != 0 ) {
						member.AddAbility[1].MonsterID = act2Id;
						member.AddAbility[1].AbilityID = this.GetAblityId(act2Id);
					}
					else{
						member.AddAbility[1].MonsterID = -1;
						member.AddAbility[1].AbilityID = -1;
					}

					m_partyDeckData[numMember] = member;
					numMember++;
				}
			}
			
			//	戦闘演出
			m_battleData = new BattleData[res.QuestInfoList.Count];
			// One BattleData per quest-info entry, in response order. An entry of an unknown type
			// leaves a null element.
			for( int i=0; i<m_battleData.Length; i++ )
			{
				m_battleData[i] = this.SetupQuestInfo( res.QuestInfoList[i] );
			}
	
			//	記録データ（ゴーストデータ）
			if( res.GhostInfoList.Count > 0 )
			{
				// Response より Data 変換
				Net.GWCStart.Response.GhostInfo info = res.GhostInfoList[0];
				// The first record becomes MyData with only its profile copied. Records 2 onward
				// are decoded into GhostDatas, so a single record gives an empty ghost array. With
				// no records the ghost array is null and MyData keeps its previous value.
				m_myData = new GhostData();
				m_myData.Name = info.Name;
				m_myData.LV = (int)info.Level;
				m_myData.CharaID = (long)info.CharaId;
				m_myData.CharaLV = info.CharaLevel;
				m_myData.ProfileText = info.ProfileText;

				m_ghostData = new GhostData[res.GhostInfoList.Count-1];
				for( int i=0; i<m_ghostData.Length; i++ ) {
					m_ghostData[i] = this.SetupGhostData( res.GhostInfoList[i+1] );
				}
			}
			else
			{
				m_ghostData = null;
			}


			//	デイリーミッションの報酬フラグの取得

			//	レスポンスを取得
			m_DailyCountFlag = res.DailyCountFlag;
			// The flag comes from the response, but the counter list does not: it is recreated
			// with content codes 1 to 9 and zero values every time.
			m_dailyMissionData = new DailyMissionData();
			for(int i = 0; i < DAILY_MISSION_NUM; i++)
				m_dailyMissionData.AddDailyMissionData( (long)i+1, 0 );
		}

		/// <summary>
		/// Public counterpart for ArenaStart responses, with the same slot, level-cap, battle,
		/// ghost and daily steps as the GWC overload. It uses the arena response names: SetNo for
		/// position, MonsterLevel, HP, AP for attack and SupportMonster01/02. The next quest id is
		/// left unchanged.
		/// </summary>
		public void Setup(Net.ArenaStart.Response res)
		{
			//	ステージ
			m_stageNo = (int)res.BattleField; // 戦場id

			int[] memberOrder = new int[5];
			for( int i=0; i<memberOrder.Length; i++ ) { memberOrder[i] = -1; }

			int numMember = 0;
			int recKaiAvgLevel = 0, numKai = 0;
			for( int i=0; i<res.PartyInfoList.Count; i++ )
			{
				Net.ArenaStart.Response.PartyInfo info = res.PartyInfoList[i];
			
				// Same filter as the GWC overload, using SetNo as the slot number.
				if( info.MonsterID > 0 && (info.SetNo >= 1 && info.SetNo <= 5) )
				{
					memberOrder[info.SetNo-1] = i;
					if( info.SetNo != 5 ){
						recKaiAvgLevel += (int)info.MonsterLevel;
						numKai++;
					}
					numMember++;
				}
			}

			int maxMemberLevel = -1;
			if( numKai > 0 )
			{
				double avgLevel = ((double)recKaiAvgLevel / (double)numKai);
				maxMemberLevel = (int)Math.Ceiling( avgLevel );
			}
	
			m_partyDeckData = new CardData[numMember];
			numMember = 0;
			for( int n=0; n<memberOrder.Length; n++ )
			{
				if( memberOrder[n] >= 0 )
				{
					Net.ArenaStart.Response.PartyInfo res_pm = res.PartyInfoList[memberOrder[n]];

					CardData member = new CardData();

					int level = (int)res_pm.MonsterLevel;
					if( res_pm.SetNo == 5 && maxMemberLevel>=0 )	/* 救済枠 */
					{
						if( level > maxMemberLevel ) { level = maxMemberLevel; }
						member.SetDefaultData( (int)res_pm.MonsterID, level );
					}
					else{
						member.SetDefaultData( (int)res_pm.MonsterID, level );
						member.HP = (int)res_pm.HP;
						member.STR = (int)res_pm.AP;
					}
					int act1Id = (int)res_pm.SupportMonster01;
					if( act1Id != 0 ) {
						member.AddAbility[0].MonsterID = act1Id;
						member.AddAbility[0].AbilityID = this.GetAblityId(act1Id);
					}
					else{
						member.AddAbility[0].MonsterID = -1;
						member.AddAbility[0].AbilityID = -1;
					}
					int act2Id = (int)res_pm.SupportMonster02;
					if( act2Id != 0 ) {
						member.AddAbility[1].MonsterID = act2Id;
						member.AddAbility[1].AbilityID = this.GetAblityId(act2Id);
					}
					else{
						member.AddAbility[1].MonsterID = -1;
						member.AddAbility[1].AbilityID = -1;
					}

					m_partyDeckData[numMember] = member;
					numMember++;
				}
			}
			
			//	戦闘演出
			m_battleData = new BattleData[res.QuestInfoList.Count];
			for( int i=0; i<m_battleData.Length; i++ )
			{
				m_battleData[i] = this.SetupQuestInfo( res.QuestInfoList[i] );
			}
	
			//	記録データ（ゴーストデータ）
			if( res.GhostInfoList.Count > 0 )
			{
				// Response より Data 変換
				Net.ArenaStart.Response.GhostInfo info = res.GhostInfoList[0];
				m_myData = new GhostData();
				m_myData.Name = info.UserName;
				m_myData.LV = (int)info.UserLevel;
				m_myData.CharaID = (long)info.CharaID;
				m_myData.CharaLV = info.CharaLevel;
				m_myData.ProfileText = info.UserProfile;

				m_ghostData = new GhostData[res.GhostInfoList.Count-1];
				for( int i=0; i<m_ghostData.Length; i++ ) {
					m_ghostData[i] = this.SetupGhostData( res.GhostInfoList[i+1] );
				}
			}
			else
			{
				m_ghostData = null;
			}

			m_DailyCountFlag = res.DailyCountFlag;
			m_dailyMissionData = new DailyMissionData();
			for(int i = 0; i < DAILY_MISSION_NUM; i++)
				m_dailyMissionData.AddDailyMissionData( (long)i+1, 0 );
		}

		/// <summary>
		/// Used for normal quests. It follows the same steps as the GWC overload and also records
		/// the next quest id from the response.
		/// </summary>
		private void Setup( Net.QuestStart.Response res )
		{
			//	ステージ
			m_stageNo = (int)res.Battlefield; // 戦場id

			int[] memberOrder = new int[5];
			for( int i=0; i<memberOrder.Length; i++ ) { memberOrder[i] = -1; }

			int numMember = 0;
			int recKaiAvgLevel = 0, numKai = 0;
			for( int i=0; i<res.PartyMonsterList.Count; i++ )
			{
				Net.QuestStart.Response.PartyMonsterInfo info = res.PartyMonsterList[i];
			
				if( info.MonsterId > 0 && (info.Pos >= 1 && info.Pos <= 5) )
				{
					memberOrder[info.Pos-1] = i;
					if( info.Pos != 5 ){
						recKaiAvgLevel += (int)info.Lv;
						numKai++;
					}
					numMember++;
				}
			}

			int maxMemberLevel = -1;
			if( numKai > 0 )
			{
				double avgLevel = ((double)recKaiAvgLevel / (double)numKai);
				maxMemberLevel = (int)Math.Ceiling( avgLevel );
			}
	
			m_partyDeckData = new CardData[numMember];
			numMember = 0;
			for( int n=0; n<memberOrder.Length; n++ )
			{
				if( memberOrder[n] >= 0 )
				{
					Net.QuestStart.Response.PartyMonsterInfo res_pm = res.PartyMonsterList[memberOrder[n]];

					CardData member = new CardData();

					int level = (int)res_pm.Lv;
					if( res_pm.Pos == 5 && maxMemberLevel>=0 )	/* 救済枠 */
					{
						if( level > maxMemberLevel ) { level = maxMemberLevel; }
						member.SetDefaultData( (int)res_pm.MonsterId, level );
					}
					else{
						member.SetDefaultData( (int)res_pm.MonsterId, level );
						member.HP = (int)res_pm.Hp;
						member.STR = (int)res_pm.Atc;
					}
					int act1Id = (int)res_pm.SupMonstId1;
					if( act1Id != 0 ) {
						member.AddAbility[0].MonsterID = act1Id;
						member.AddAbility[0].AbilityID = this.GetAblityId(act1Id);
					}
					else{
						member.AddAbility[0].MonsterID = -1;
						member.AddAbility[0].AbilityID = -1;
					}
					int act2Id = (int)res_pm.SupMonstId2;
					if( act2Id != 0 ) {
						member.AddAbility[1].MonsterID = act2Id;
						member.AddAbility[1].AbilityID = this.GetAblityId(act2Id);
					}
					else{
						member.AddAbility[1].MonsterID = -1;
						member.AddAbility[1].AbilityID = -1;
					}

					m_partyDeckData[numMember] = member;
					numMember++;
				}
			}
			
			//	戦闘演出
			m_battleData = new BattleData[res.QuestInfoList.Count];
			for( int i=0; i<m_battleData.Length; i++ )
			{
				m_battleData[i] = this.SetupQuestInfo( res.QuestInfoList[i] );
			}
	
			//	記録データ（ゴーストデータ）
			if( res.GhostInfoList.Count > 0 )
			{
				// Response より Data 変換
				Net.QuestStart.Response.GhostInfo info = res.GhostInfoList[0];
				m_myData = new GhostData();
				m_myData.Name = info.Name;
				m_myData.LV = (int)info.Level;
				m_myData.CharaID = (long)info.CharaId;
				m_myData.CharaLV = info.CharaLevel;
				m_myData.ProfileText = info.ProfileText;

				// Same split as the other overloads: index 0 went to MyData, and the rest become
				// GhostDatas.
				m_ghostData = new GhostData[res.GhostInfoList.Count-1];
				for( int i=0; i<m_ghostData.Length; i++ ) {
					m_ghostData[i] = this.SetupGhostData( res.GhostInfoList[i+1] );
				}
			}
			else
			{
				m_ghostData = null;
			}

			//	次回クエストへ
			m_nextQuestId = res.NextQuestID;

			//	デイリーミッションの報酬フラグの取得

			//	レスポンスを取得
			m_DailyCountFlag = res.DailyCountFlag;
			
			m_dailyMissionData = new DailyMissionData();
			for(int i = 0; i < DAILY_MISSION_NUM; i++)
				m_dailyMissionData.AddDailyMissionData( (long)i+1, 0 );
		}

		///////////////////////////////////////////
		//	resume
		//		Frezee
		///////////////////////////////////////////

		private QuestResumeData		m_resumeData;
		/// <summary>
		/// Holds a QuestResumeData set from outside. CreateResumeData does not store what it builds
		/// here.
		/// </summary>
		public QuestResumeData ResumeData {
			set { m_resumeData = value; }
			get { return m_resumeData; }
		}

		/// <summary>
		/// Wraps the given instance, which need not be this one, in a new QuestResumeData and
		/// returns it without keeping it.
		/// </summary>
		public QuestResumeData CreateResumeData( QuestData questData )
		{
			QuestResumeData resume = new QuestResumeData( questData );
			return resume;
		}

		///////////////////////////////////////////
		//	Encode/Decode
		//		Frezee
		///////////////////////////////////////////

		public byte[] EncodeToBytes()
		{
			// Writes the quest state for resuming in two passes. The first computes the exact byte
			// count and the second writes into an array of that size, so a field added to one pass
			// must be added to the other. Strings go out as an int byte length followed by UTF-8
			// bytes, and numbers use BitConverter in machine byte order. Optional tagged blocks (1
			// quest info, 2 subjugation, 3 endless dungeon) and an int -1 terminator end the
			// image. The party deck and battle array must exist.
			int byteSize =  0;

			byte[] bytes_name = System.Text.Encoding.UTF8.GetBytes( m_questName );
			byteSize += 4 + bytes_name.Length;

			byte[] bytes_areaName = System.Text.Encoding.UTF8.GetBytes( m_areaName );
			byteSize += 4 + bytes_areaName.Length;

			byteSize +=  8;		// m_questType
			byteSize +=  8;		// m_questId
			byteSize +=  8;		// m_questBeginId
			byteSize +=  8;		// m_eventType

			byteSize +=  8;		// m_nextQuestId
			byteSize +=  8;		// m_partyNo
			byteSize +=  8;		// m_helperCharaId
			byteSize +=  8;		// m_helperUserId
			byteSize +=  8;		// m_helperFollowType

			// m_helperUserName
			byte[] bytes_userName = System.Text.Encoding.UTF8.GetBytes( m_helperUserName );
			byteSize += 4 + bytes_userName.Length;

			byteSize +=  4;		// m_stageNo


			int numPartyDeck = m_partyDeckData.Length;

			//	m_partyDeckData
			byteSize +=  4;		// numPartyDeck
			// Each party member takes 14 ints (14 x 4 = 56 bytes): id, level, HP, STR, two support
			// monster and ability pairs, attribute, attack type, charge and quick magic ids,
			// ability id and ability level.
			byteSize +=  numPartyDeck * 56;

			int numBattle = m_battleData.Length;

			//	m_battleData
			byteSize +=  4;		// numBattle
			for( int i=0; i<numBattle; i++ )
			{
				BattleData battle = m_battleData[i];
				// A missing array counts as zero entries, so steps built without enemies or
				// treasure still encode.
				int battleNumReward = (battle.TreasureInfoData!=null) ? battle.TreasureInfoData.Length : 0;
				int battleNumEnemy = (battle.EnemyInfoData!=null) ? battle.EnemyInfoData.Length : 0;

				byteSize +=  4;		// m_battleType
				byteSize +=  4;		// m_eventId
				byteSize +=  4;		// enemy.num

				// Each enemy takes 15 ints, 60 bytes. LV and Data are not stored, so decoded
				// enemies have LV 1 and null Data. Each treasure takes id, count and type, 12
				// bytes.
				byteSize += (battleNumEnemy * 60);		// EnemyInfoData -> 60byte
				byteSize +=  4;							// reward.num
				byteSize += (battleNumReward * (4+4+4));	// TreasureInfoData -> 12byte
			}

			// 日替わりミッション
			byteSize += 8; // m_DailyCountFlag

			// Counted only when the daily data exists. Each entry is two longs, 16 bytes.
			if(m_dailyMissionData != null)
			{
				int dainum = m_dailyMissionData.NumDailyMission();
				byteSize += 4; // NumDailyMission
				byteSize += (dainum * (4+4+4+4)); // DailyCountDataList -> 16byte
			}
			
			//----------------------------
			//  quest info
			//----------------------------
			if (m_questInfo != null) {
			    // Quest info block: int tag, int size and five values counted at 8 bytes each, 48
			    // bytes in all.
			    byteSize += 4;
			    byteSize += 4;

			    byteSize += 8;
			    byteSize += 8;
			    byteSize += 8;
			    byteSize += 8;
			    byteSize += 8;
			}

			if (m_subjugationInfo != null) {
			    // Subjugation block: tag, size and two long ranks, 24 bytes.
			    byteSize += 4;
			    byteSize += 4;

			    byteSize += 8;
			    byteSize += 8;
			}

			if (m_endlessDungeonInfo != null) {
			    // Endless dungeon block: tag, size and five longs, 48 bytes.
			    byteSize += 4;
			    byteSize += 4;

			    byteSize += 8;
			    byteSize += 8;
			    byteSize += 8;
			    byteSize += 8;
			    byteSize += 8;
			}

			//----------------------------
			//  END
			//----------------------------
			byteSize += 4;


			byte[] data = new byte[byteSize];
			int offset = 0;

			// Write pass. Fields go out in the same order they were counted, and DecodeFromBytes
			// reads them back in that order.
			byte[] name_Size = System.BitConverter.GetBytes( bytes_name.Length );
			name_Size.CopyTo( data, offset );					offset += name_Size.Length;
			bytes_name.CopyTo( data, offset );					offset += bytes_name.Length;

			byte[] areaName_size = System.BitConverter.GetBytes( bytes_areaName.Length );
			areaName_size.CopyTo( data, offset );					offset += areaName_size.Length;
			bytes_areaName.CopyTo( data, offset );					offset += bytes_areaName.Length;

			// Written every time. DecodeFromBytes reads the begin id only from version 110, the
			// next quest id from 108 and the party number from 104, so an image from this method
			// reads back in step only when decoded with a version of at least 110.
			byte[] quest_type = System.BitConverter.GetBytes( m_questType );
			byte[] quest_id = System.BitConverter.GetBytes( m_questId );
			byte[] quest_begin_id = System.BitConverter.GetBytes( m_questBeginId );
			byte[] event_type = System.BitConverter.GetBytes( m_eventType );
			
			quest_type.CopyTo( data, offset );					offset += quest_type.Length;
			quest_id.CopyTo( data, offset );					offset += quest_id.Length;
			quest_begin_id.CopyTo( data, offset );				offset += quest_begin_id.Length;
			event_type.CopyTo( data, offset );					offset += event_type.Length;

			// nextNo
			byte[] next_id = System.BitConverter.GetBytes( m_nextQuestId );
			next_id.CopyTo( data, offset );						offset += next_id.Length;
			
			// PartyNo
			byte[] byte_partyNo = System.BitConverter.GetBytes( m_partyNo );
			byte_partyNo.CopyTo( data, offset );				offset += byte_partyNo.Length;
			
			// 応援ゲストデータ
			byte[] helper_chara_id    = System.BitConverter.GetBytes( m_helperCharaId );
			byte[] helper_user_id     = System.BitConverter.GetBytes( m_helperUserId );
			byte[] helper_follow_type = System.BitConverter.GetBytes( m_helperFollowType );
			
			helper_chara_id.CopyTo( data, offset );		offset += helper_chara_id.Length;
			helper_user_id.CopyTo( data, offset );		offset += helper_user_id.Length;
			helper_follow_type.CopyTo( data, offset );	offset += helper_follow_type.Length;
			
			byte[] userName_size = System.BitConverter.GetBytes( bytes_userName.Length );
			userName_size.CopyTo( data, offset );				offset += userName_size.Length;
			bytes_userName.CopyTo( data, offset );				offset += bytes_userName.Length;
			
			// ステージ
			byte[] byteStageNo = System.BitConverter.GetBytes( m_stageNo );
			byteStageNo.CopyTo( data, offset );					offset += byteStageNo.Length;

			// パーティ情報
			byte[] byteNumPartyDeck = System.BitConverter.GetBytes( numPartyDeck );
			byteNumPartyDeck.CopyTo( data, offset );			offset += byteNumPartyDeck.Length;
			for( int i=0; i<numPartyDeck; i++ )
			{
				CardData partyDeck = m_partyDeckData[i];
			
				byte[] byteCharID = System.BitConverter.GetBytes( partyDeck.ID );
				byte[] byteCharLv = System.BitConverter.GetBytes( partyDeck.Lv );
				byte[] byteCharHP = System.BitConverter.GetBytes( partyDeck.HP);
				byte[] byteCharSTR = System.BitConverter.GetBytes( partyDeck.STR );
				byte[] byteActMonsterID = System.BitConverter.GetBytes( partyDeck.AddAbility[0].MonsterID );
				byte[] byteActAbilityID = System.BitConverter.GetBytes( partyDeck.AddAbility[0].AbilityID );
				byte[] byteActMonsterID2 = System.BitConverter.GetBytes( partyDeck.AddAbility[1].MonsterID );
				byte[] byteActAbilityID2 = System.BitConverter.GetBytes( partyDeck.AddAbility[1].AbilityID );
				// Attribute and AttackType are widened to int here. DecodeFromBytes narrows them
				// through byte before casting back to the enums.
				byte[] byteCharAttribute = System.BitConverter.GetBytes( (int)partyDeck.Attribute );
				byte[] byteCharAttackType = System.BitConverter.GetBytes( (int)partyDeck.AttackType );
				byte[] byteCharChargeMagicID = System.BitConverter.GetBytes( partyDeck.ChargeMagicID );
				byte[] byteCharQuickMagicID = System.BitConverter.GetBytes( partyDeck.QuickMagicID );
				byte[] byteCharAbilityID = System.BitConverter.GetBytes( partyDeck.AbilityID );
				byte[] byteCharAbilityLv = System.BitConverter.GetBytes( partyDeck.AbilityLv );

				byteCharID.CopyTo( data, offset );				offset += byteCharID.Length;
				byteCharLv.CopyTo( data, offset );				offset += byteCharLv.Length;
				byteCharHP.CopyTo( data, offset );				offset += byteCharHP.Length;
				byteCharSTR.CopyTo( data, offset );				offset += byteCharSTR.Length;
				byteActMonsterID.CopyTo( data, offset );		offset += byteActMonsterID.Length;
				byteActAbilityID.CopyTo( data, offset );		offset += byteActAbilityID.Length;
				byteActMonsterID2.CopyTo( data, offset );		offset += byteActMonsterID2.Length;
				byteActAbilityID2.CopyTo( data, offset );		offset += byteActAbilityID2.Length;
				byteCharAttribute.CopyTo( data, offset );		offset += byteCharAttribute.Length;
				byteCharAttackType.CopyTo( data, offset );		offset += byteCharAttackType.Length;
				byteCharChargeMagicID.CopyTo( data, offset );	offset += byteCharChargeMagicID.Length;
				byteCharQuickMagicID.CopyTo( data, offset );	offset += byteCharQuickMagicID.Length;
				byteCharAbilityID.CopyTo( data, offset );		offset += byteCharAbilityID.Length;
				byteCharAbilityLv.CopyTo( data, offset );		offset += byteCharAbilityLv.Length;
			}

			byte[] byteBattleDataNum = System.BitConverter.GetBytes( numBattle );
			byteBattleDataNum.CopyTo( data, offset );			offset += byteBattleDataNum.Length;
			//	m_battleData
			for( int i=0; i<numBattle; i++ )
			{
				BattleData battle = m_battleData[i];
				int battleNumReward = (battle.TreasureInfoData!=null) ? battle.TreasureInfoData.Length : 0;
				int battleNumEnemy = (battle.EnemyInfoData!=null) ? battle.EnemyInfoData.Length : 0;
				// Per step: the battle type as its enum number, then event id and enemy count,
				// then the enemies and the treasure list.
				byte[] byteBattleType = System.BitConverter.GetBytes( (int)battle.BattleType );
				byte[] byteBattleEventId = System.BitConverter.GetBytes( battle.EventId );
				byte[] byteBattleEnemyNum = System.BitConverter.GetBytes( battleNumEnemy );

				byteBattleType.CopyTo( data, offset );		offset += byteBattleType.Length;
				byteBattleEventId.CopyTo( data, offset );	offset += byteBattleEventId.Length;
				byteBattleEnemyNum.CopyTo( data, offset );	offset += byteBattleEnemyNum.Length;
				for( int j=0; j<battleNumEnemy; j++ )
				{
					EnemyInfo eneinfo = battle.EnemyInfoData[j];
					byte[] byteEnemyIndex = System.BitConverter.GetBytes( eneinfo.Index );
					byte[] byteEnemyId = System.BitConverter.GetBytes( eneinfo.Id );
					byte[] byteEnemyHP = System.BitConverter.GetBytes( eneinfo.HP );
					byte[] byteEnemySTR = System.BitConverter.GetBytes( eneinfo.STR );
					// Booleans become the ints 1 or 0 so every enemy field takes 4 bytes.
					byte[] byteEnemyIsAll = System.BitConverter.GetBytes( ((eneinfo.IsAll) ? 1 : 0) );
					byte[] byteEnemyAttackTargetType = System.BitConverter.GetBytes( eneinfo.AttackTargetType );
					byte[] byteEnemyFirstAttackTurn = System.BitConverter.GetBytes( eneinfo.FirstAttackTurn );
					byte[] byteEnemyAttackInterval = System.BitConverter.GetBytes( eneinfo.AttackInterval );
					byte[] byteEnemyChargeMagicId = System.BitConverter.GetBytes( eneinfo.ChargeMagicID );
					byte[] byteEnemyChargeMagicFirstTurn = System.BitConverter.GetBytes( eneinfo.ChargeMagicFirstTurn );
					byte[] byteEnemyChargeMagicInterval = System.BitConverter.GetBytes( eneinfo.ChargeMagicInterval );
					byte[] byteEnemyTreasure = System.BitConverter.GetBytes( eneinfo.Treasure );
					byte[] byteEnemyTreasureNum = System.BitConverter.GetBytes( eneinfo.TreasureNum );
					byte[] byteEnemyTreasureType = System.BitConverter.GetBytes( eneinfo.TreasureType );
					byte[] byteEnemyEnable = System.BitConverter.GetBytes( ((eneinfo.Enable) ? 1 : 0) );

					byteEnemyIndex.CopyTo( data, offset );					offset += byteEnemyIndex.Length;
					byteEnemyId.CopyTo( data, offset );						offset += byteEnemyId.Length;
					byteEnemyHP.CopyTo( data, offset );						offset += byteEnemyHP.Length;
					byteEnemySTR.CopyTo( data, offset );					offset += byteEnemySTR.Length;
					byteEnemyIsAll.CopyTo( data, offset );					offset += byteEnemyIsAll.Length;
					byteEnemyAttackTargetType.CopyTo( data, offset );		offset += byteEnemyAttackTargetType.Length;
					byteEnemyFirstAttackTurn.CopyTo( data, offset );		offset += byteEnemyFirstAttackTurn.Length;
					byteEnemyAttackInterval.CopyTo( data, offset );			offset += byteEnemyAttackInterval.Length;
					byteEnemyChargeMagicId.CopyTo( data, offset );			offset += byteEnemyChargeMagicId.Length;
					byteEnemyChargeMagicFirstTurn.CopyTo( data, offset ); 	offset += byteEnemyChargeMagicFirstTurn.Length;
					byteEnemyChargeMagicInterval.CopyTo( data, offset );	offset += byteEnemyChargeMagicInterval.Length;
					byteEnemyTreasure.CopyTo( data, offset ); 				offset += byteEnemyTreasure.Length;
					byteEnemyTreasureNum.CopyTo( data, offset ); 			offset += byteEnemyTreasureNum.Length;
					byteEnemyTreasureType.CopyTo( data, offset ); 			offset += byteEnemyTreasureType.Length;
					byteEnemyEnable.CopyTo( data, offset );					offset += byteEnemyEnable.Length;
				}
				//	Treasure
				byte[] byteTreasureNum = System.BitConverter.GetBytes( battleNumReward );
				byteTreasureNum.CopyTo( data, offset );					offset += byteTreasureNum.Length;
				// Field order within each treasure is id, count, type, and DecodeFromBytes reads
				// them in the same order.
				for( int j=0; j<battleNumReward; j++ )
				{
					TreasureInfo tresinfo = battle.TreasureInfoData[j];
					byte[] byteTreasureInfo = System.BitConverter.GetBytes( tresinfo.Treasure );
					byte[] byteTreasureNumInfo = System.BitConverter.GetBytes( tresinfo.TreasureNum );
					byte[] byteTreasureTypeInfo = System.BitConverter.GetBytes( tresinfo.TreasureType );

					byteTreasureInfo.CopyTo( data, offset );			offset += byteTreasureInfo.Length;
					byteTreasureNumInfo.CopyTo( data, offset );			offset += byteTreasureNumInfo.Length;
					byteTreasureTypeInfo.CopyTo( data, offset );		offset += byteTreasureTypeInfo.Length;
				}
			}

			// 日替わりミッション
			byte[] byteDailyCountFlagDatas = System.BitConverter.GetBytes( m_DailyCountFlag ); // 報酬フラグ
			byteDailyCountFlagDatas.CopyTo( data, offset ); offset += byteDailyCountFlagDatas.Length;
			
			// The count and the entries are written only when the daily data exists, which matches
			// the size pass.
			if(m_dailyMissionData != null)
			{
				int dainum = m_dailyMissionData.NumDailyMission();
					
				byte[] byteDailyCountListCount = System.BitConverter.GetBytes( dainum );
				byteDailyCountListCount.CopyTo( data, offset ); offset += byteDailyCountListCount.Length;
			
				for(int i = 0; i < dainum; i++)
				{
					DailyMissionData.DailyCountResult dailyResult = m_dailyMissionData.DailyCountDataList[i];
			
					byte[] byteDailyContentCode   = System.BitConverter.GetBytes( dailyResult.contentCode );
					byte[] byteDailyAgglegateValue = System.BitConverter.GetBytes( dailyResult.agglegateValue );
			
					byteDailyContentCode.CopyTo( data, offset ); offset += byteDailyContentCode.Length;
					byteDailyAgglegateValue.CopyTo( data, offset ); offset += byteDailyAgglegateValue.Length;
				}
			}
			
			// Each optional block writes its own tag and size header, and the blocks always appear
			// in tag order 1, 2, 3.
			if (m_questInfo != null) {
			    offset = EncodeQuestInfo(data, offset);
			}

			if (m_subjugationInfo != null) {
			    offset = EncodeSubjugationInfo(data, offset);
			}

			if (m_endlessDungeonInfo != null) {
			    offset = EncodeEndlessDungeonInfo(data, offset);
			}

			//------------
			//  END
			//------------
			byte[] byteBeginId = System.BitConverter.GetBytes(m_questBeginId);
			// -1 ends the tag loop in DecodeFromBytes, which stops at any tag that is not
			// positive.
			int nTmp = -1;
			byte[] byteEnd = System.BitConverter.GetBytes(nTmp);
			byteEnd.CopyTo( data, offset );	    offset += byteEnd.Length;

			if( offset != byteSize ) { /* error データ格納失敗 */ }

			return data;
		}

		/// <summary>
		/// Rebuilds state from a resume image starting at offset in buf and returns the offset just
		/// past it, so the caller can keep reading the same buffer. version selects which fields
		/// exist: begin id from 110, next quest id from 108, party number from 104, daily missions
		/// from 109 and tagged blocks from 103. Fields absent for a version keep their current
		/// values. Lengths and counts are used as read, so a truncated buffer makes BitConverter or
		/// Array.Copy throw.
		/// </summary>
		public int DecodeFromBytes( int version, byte[] buf, int offset )
		{
			int st_name = 0;
			int st_areaName = 0;
			// questName
			{
				st_name = System.BitConverter.ToInt32( buf, offset );			offset += 4;
				byte[] buf_name = new byte[st_name];
				Array.Copy( buf, offset, buf_name, 0, st_name );	offset += st_name;
				m_questName = System.Text.Encoding.UTF8.GetString( buf_name );
				buf_name = null;

				st_areaName = System.BitConverter.ToInt32( buf, offset );		offset += 4;
				byte[] buf_area = new byte[st_areaName];
				Array.Copy( buf, offset, buf_area, 0, st_areaName );	offset += st_areaName;
				m_areaName = System.Text.Encoding.UTF8.GetString( buf_area );
				buf_area = null;
			}

			m_questType = System.BitConverter.ToInt64( buf, offset );		offset += 8;
			m_questId = System.BitConverter.ToInt64( buf, offset );			offset += 8;

			if( version >= 110 ) {	// m_questBeginId
				m_questBeginId = System.BitConverter.ToInt64( buf, offset );			offset += 8;
			}

			m_eventType = System.BitConverter.ToInt64( buf, offset );		offset += 8;

			if( version >= 108 ) {	// m_nextQuestId
				m_nextQuestId = System.BitConverter.ToInt64( buf, offset );	offset += 8;
			}

			if( version >= 104 ) {	// m_partyNo
				m_partyNo = System.BitConverter.ToInt64( buf, offset );	offset += 8;
			}

			m_helperCharaId = System.BitConverter.ToInt64( buf, offset );	offset += 8;
			m_helperUserId  = System.BitConverter.ToInt64( buf, offset );	offset += 8;
			m_helperFollowType = System.BitConverter.ToInt64( buf, offset );	offset += 8;
			
			int st_userName = System.BitConverter.ToInt32( buf, offset );	offset += 4; // m_helperUserName
			{
				byte[] buf_user = new byte[st_userName];
				Array.Copy( buf, offset, buf_user, 0, st_userName );	offset += st_userName;
				m_helperUserName = System.Text.Encoding.UTF8.GetString( buf_user );
				buf_user = null;
			}
			

			// ステージ
			m_stageNo = System.BitConverter.ToInt32( buf, offset );			offset += 4;

			// パーティ情報
			int numPartyDeck = System.BitConverter.ToInt32( buf, offset );	offset += 4;
			m_partyDeckData = new CardData[numPartyDeck];
			for( int i=0; i<numPartyDeck; i++ )
			{
				CardData partyDeck = new CardData();
				int cid = System.BitConverter.ToInt32( buf, offset );		offset += 4;
				int clv = System.BitConverter.ToInt32( buf, offset );		offset += 4;
				// The stored values below are assigned after SetDefaultData, so they take
				// precedence over anything it sets for those fields.
				partyDeck.SetDefaultData( cid, clv );
				partyDeck.HP = System.BitConverter.ToInt32( buf, offset );	offset += 4;
				partyDeck.STR = System.BitConverter.ToInt32( buf, offset );	offset += 4;
				partyDeck.AddAbility[0].MonsterID = System.BitConverter.ToInt32( buf, offset );		offset += 4;
				partyDeck.AddAbility[0].AbilityID = System.BitConverter.ToInt32( buf, offset );		offset += 4;
				partyDeck.AddAbility[1].MonsterID = System.BitConverter.ToInt32( buf, offset );		offset += 4;
				partyDeck.AddAbility[1].AbilityID = System.BitConverter.ToInt32( buf, offset );		offset += 4;
				// Stored as int but cast through byte, so only the low 8 bits reach the enum.
				partyDeck.Attribute = (BelratorGlobal.emElement)((byte)System.BitConverter.ToInt32( buf, offset ));	offset += 4;
				partyDeck.AttackType = (BelratorGlobal.emAttackType)((byte)System.BitConverter.ToInt32( buf, offset ));	offset += 4;
				partyDeck.ChargeMagicID = System.BitConverter.ToInt32( buf, offset );	offset += 4;
				partyDeck.QuickMagicID = System.BitConverter.ToInt32( buf, offset );	offset += 4;
				partyDeck.AbilityID = System.BitConverter.ToInt32( buf, offset );		offset += 4;
				partyDeck.AbilityLv = System.BitConverter.ToInt32( buf, offset );		offset += 4;

				m_partyDeckData[i] = partyDeck;
			}
			// 対戦数
			int numBattle = System.BitConverter.ToInt32( buf, offset ); offset += 4;
			m_battleData = new BattleData[numBattle];
			for( int i=0; i<numBattle; i++)
			{
				BattleData battle = new BattleData();
				// The enum is cast from the raw int without a range check.
				battle.BattleType = (BattleData.eBattleType)(System.BitConverter.ToInt32( buf, offset ));	offset += 4;
				battle.EventId = System.BitConverter.ToInt32( buf, offset );					offset += 4;
				int numEnemy = System.BitConverter.ToInt32( buf, offset );						offset += 4;
				battle.EnemyInfoData = new EnemyInfo[numEnemy];
				for( int j=0; j<numEnemy; j++ )
				{
					EnemyInfo enemy = new EnemyInfo();
					enemy.Index = System.BitConverter.ToInt32( buf, offset );	offset += 4;
					enemy.Id = System.BitConverter.ToUInt32( buf, offset );		offset += 4;
					enemy.HP = System.BitConverter.ToInt32( buf, offset );		offset += 4;
					enemy.STR = System.BitConverter.ToInt32( buf, offset );		offset += 4;
					// Any nonzero value reads as true.
					enemy.IsAll = (System.BitConverter.ToInt32( buf, offset ) == 0) ? false : true;		offset += 4;
					enemy.AttackTargetType = System.BitConverter.ToInt32( buf, offset );				offset += 4;
					enemy.FirstAttackTurn = System.BitConverter.ToInt32( buf, offset );					offset += 4;
					enemy.AttackInterval = System.BitConverter.ToInt32( buf, offset );					offset += 4;
					enemy.ChargeMagicID = System.BitConverter.ToInt32( buf, offset );					offset += 4;
					enemy.ChargeMagicFirstTurn = System.BitConverter.ToInt32( buf, offset );			offset += 4;
					enemy.ChargeMagicInterval = System.BitConverter.ToInt32( buf, offset );				offset += 4;
					enemy.Treasure = System.BitConverter.ToInt32( buf, offset );						offset += 4;
					enemy.TreasureNum = System.BitConverter.ToInt32( buf, offset );						offset += 4;
					enemy.TreasureType = System.BitConverter.ToInt32( buf, offset );					offset += 4;
					enemy.Enable = (System.BitConverter.ToInt32( buf, offset ) == 0) ? false : true;	offset += 4;

					battle.EnemyInfoData[j] = enemy;
				}
				int numTreasure = System.BitConverter.ToInt32( buf, offset ); offset += 4;
				// Always allocates both arrays, so a decoded step has non-null, possibly empty
				// enemy and treasure arrays, unlike a step built by SetupQuestInfo.
				battle.TreasureInfoData = new TreasureInfo[numTreasure];
				for( int j=0; j<numTreasure; j++ )
				{
					// Built with the default constructor, so its rank is unresolved and is looked
					// up on the first read of Rank.
					TreasureInfo treasure = new TreasureInfo();
					treasure.Treasure = System.BitConverter.ToInt32( buf, offset );		offset += 4;
					treasure.TreasureNum = System.BitConverter.ToInt32( buf, offset );	offset += 4;
					treasure.TreasureType = System.BitConverter.ToInt32( buf, offset );	offset += 4;
					battle.TreasureInfoData[j] = treasure;
				}
				m_battleData[i] = battle;
			}

			if( version >= 109 ) {
				m_DailyCountFlag = System.BitConverter.ToInt64( buf, offset );	offset += 8;
				int numlist = System.BitConverter.ToInt32( buf, offset );	offset += 4;
				// The daily data is replaced by exactly the stored entries, without the nine-entry
				// seeding that Setup does. Before version 109 the current list and flag are kept.
				m_dailyMissionData = null;
				
				m_dailyMissionData = new DailyMissionData();
				for( int i=0; i<numlist; i++ )
				{
					DailyMissionData.DailyCountResult dailyResult = new DailyMissionData.DailyCountResult();
					dailyResult.contentCode = System.BitConverter.ToInt64( buf, offset ); offset += 8;
					dailyResult.agglegateValue = System.BitConverter.ToInt64( buf, offset ); offset += 8;
					m_dailyMissionData.AddDailyMissionData( dailyResult.contentCode, dailyResult.agglegateValue );
				}
			}
			
			if( version >= 103 ) {
			    // Reads tags until one is not positive or not known. A known tag's decoder skips
			    // the tag and size itself and returns the offset of the next tag. The tag that
			    // ended the loop, terminator or unknown, is then skipped by the 4-byte step below,
			    // but an unknown block's payload is not. An image with only a subjugation block
			    // reads tag 2, consumes 24 bytes, reads -1 and ends 4 bytes later.
			    int tag = System.BitConverter.ToInt32( buf, offset );
			    while (tag > 0) {
			        bool bNodeEnd = false;
			        switch (tag) {
			        case 1:
			            offset = DecodeQuestInfo(buf, offset);
			            break;
			        case 2:
			            offset = DecodeSubjugationInfo(buf, offset);
			            break;
			        case 3:
			            offset = DecodeEndlessDungeonInfo(buf, offset);
			            break;
			        default:
			            bNodeEnd = true;
			            break;
			        }
			        if(! bNodeEnd) {
			            tag = System.BitConverter.ToInt32( buf, offset );
			        } else {
			            // ターミネータ
			            tag = -1;   // loop end
			        }
			    }
                offset += 4;
			}

			// Marks the instance as restored; the constructor sets this flag false.
			m_bResumed = true;

			return offset;
		}






		//----------------
		//  Encode
		//----------------
		//
		//  クエスト情報(外部データ)
		private int EncodeQuestInfo(byte[] buf, int offset)
		{
		    // Writes tag 1 and a size value of sizeof(long) * 6 = 48, then DispNo, UseMP, State,
		    // QuestRemainTime and OpenKeyType. DecodeQuestInfo ignores the size value and skips a
		    // fixed 8 header bytes, so it depends only on this field order.
		    int tag = 1;
		    int size = (sizeof(long) * 6);
		    byte[] bytes_tag = System.BitConverter.GetBytes(tag);
		    byte[] bytes_size = System.BitConverter.GetBytes(size);

		    bytes_tag.CopyTo(buf, offset);              offset += bytes_tag.Length;
		    bytes_size.CopyTo(buf, offset);             offset += bytes_size.Length;

		    byte[] bytes_DispNo   = System.BitConverter.GetBytes(m_questInfo.DispNo);
		    byte[] bytes_UseMP    = System.BitConverter.GetBytes(m_questInfo.UseMP);
		    byte[] bytes_State    = System.BitConverter.GetBytes(m_questInfo.State);
		    byte[] bytes_QuestRemainTime = System.BitConverter.GetBytes(m_questInfo.QuestRemainTime);
		    byte[] bytes_OpenKeyType = System.BitConverter.GetBytes(m_questInfo.OpenKeyType);

		    bytes_DispNo.CopyTo(buf, offset);            offset += bytes_DispNo.Length;
		    bytes_UseMP.CopyTo(buf, offset);             offset += bytes_UseMP.Length;
		    bytes_State.CopyTo(buf, offset);             offset += bytes_State.Length;
		    bytes_QuestRemainTime.CopyTo(buf, offset);   offset += bytes_QuestRemainTime.Length;
		    bytes_OpenKeyType.CopyTo(buf, offset);       offset += bytes_OpenKeyType.Length;

		    return offset;
		}

		/// <summary>
		/// Creates a fresh QuestInfo, skips the 8-byte tag and size header and reads five longs.
		/// QuestId, QuestType, EventType and QuestName are copied from this object's begin id,
		/// type, event type and name, and Text is set empty. It must therefore run after the main
		/// decode has read those fields, which is where DecodeFromBytes calls it.
		/// </summary>
		private int DecodeQuestInfo(byte[] buf, int offset)
		{

		    m_questInfo = new Net.QuestShow.Response.QuestInfo();
		    offset += 8;

		    // 機能しないデータはダミーIDを作成する。
		    m_questInfo.DispNo        = System.BitConverter.ToInt64( buf, offset ); offset += 8;
		    m_questInfo.QuestId       = m_questBeginId;
		    m_questInfo.QuestType     = m_questType;
		    m_questInfo.EventType     = m_eventType;
		    m_questInfo.QuestName     = m_questName;
		    m_questInfo.Text          = string.Empty;
		    m_questInfo.UseMP         = System.BitConverter.ToInt64( buf, offset ); offset += 8;
		    m_questInfo.State         = System.BitConverter.ToInt64( buf, offset ); offset += 8;
		    m_questInfo.QuestRemainTime = System.BitConverter.ToInt64( buf, offset ); offset += 8;
		    m_questInfo.OpenKeyType   = System.BitConverter.ToInt64( buf, offset ); offset += 8;

		    return offset;
		}

		//  討伐クエストの情報
		private int EncodeSubjugationInfo(byte[] buf, int offset)
		{
		    // Writes tag 2, a size value of 24, then the daily and total ranks. The Result object
		    // is not saved.
		    int tag = 2;
		    int size = (sizeof(long) * 3);
		    byte[] bytes_tag = System.BitConverter.GetBytes(tag);
		    byte[] bytes_size = System.BitConverter.GetBytes(size);

		    bytes_tag.CopyTo(buf, offset);              offset += bytes_tag.Length;
		    bytes_size.CopyTo(buf, offset);             offset += bytes_size.Length;

		    byte[] bytes_dailyRank  = System.BitConverter.GetBytes(m_subjugationInfo.DailyRank);
		    byte[] bytes_totalRank  = System.BitConverter.GetBytes(m_subjugationInfo.TotalRank);

		    bytes_dailyRank.CopyTo(buf, offset);        offset += bytes_dailyRank.Length;
		    bytes_totalRank.CopyTo(buf, offset);        offset += bytes_totalRank.Length;

		    return offset;
		}

		/// <summary>
		/// Replaces any existing subjugation info with a new object holding only the two ranks, so
		/// Result is null afterwards.
		/// </summary>
		private int DecodeSubjugationInfo(byte[] buf, int offset)
		{
		    m_subjugationInfo = new SubjugationInfoData();
		    offset += 8;

		    m_subjugationInfo.DailyRank = System.BitConverter.ToInt64( buf, offset ); offset += 8;
		    m_subjugationInfo.TotalRank = System.BitConverter.ToInt64( buf, offset ); offset += 8;

		    return offset;
		}

		//  エンドレスダンジョンの情報
		private int EncodeEndlessDungeonInfo(byte[] buf, int offset)
		{
		    // Writes tag 3, a size value of 48, then five longs in the order
		    // DecodeEndlessDungeonInfo reads them.
		    int tag = 3;
		    int size = (sizeof(long) * 6);
		    byte[] bytes_tag = System.BitConverter.GetBytes(tag);
		    byte[] bytes_size = System.BitConverter.GetBytes(size);

		    bytes_tag.CopyTo(buf, offset);              offset += bytes_tag.Length;
		    bytes_size.CopyTo(buf, offset);             offset += bytes_size.Length;

		    byte[] bytes_clearWave  = System.BitConverter.GetBytes(m_endlessDungeonInfo.ClearWave);
		    byte[] bytes_clearTurn  = System.BitConverter.GetBytes(m_endlessDungeonInfo.ClearTurn);
		    byte[] bytes_clearTime  = System.BitConverter.GetBytes(m_endlessDungeonInfo.ClearTime);
		    byte[] bytes_dailyRank  = System.BitConverter.GetBytes(m_endlessDungeonInfo.DailyRank);
		    byte[] bytes_totalRank  = System.BitConverter.GetBytes(m_endlessDungeonInfo.TotalRank);

		    bytes_clearWave.CopyTo(buf, offset);        offset += bytes_clearWave.Length;
		    bytes_clearTurn.CopyTo(buf, offset);        offset += bytes_clearTurn.Length;
		    bytes_clearTime.CopyTo(buf, offset);        offset += bytes_clearTime.Length;
		    bytes_dailyRank.CopyTo(buf, offset);        offset += bytes_dailyRank.Length;
		    bytes_totalRank.CopyTo(buf, offset);        offset += bytes_totalRank.Length;

		    return offset;
		}

		/// <summary>
		/// Replaces any existing endless dungeon info with a new object, so Result is null
		/// afterwards.
		/// </summary>
		private int DecodeEndlessDungeonInfo(byte[] buf, int offset)
		{
		    m_endlessDungeonInfo = new EndlessDungeonInfoData();
		    offset += 8;

		    m_endlessDungeonInfo.ClearWave = System.BitConverter.ToInt64( buf, offset ); offset += 8;
		    m_endlessDungeonInfo.ClearTurn = System.BitConverter.ToInt64( buf, offset ); offset += 8;
		    m_endlessDungeonInfo.ClearTime = System.BitConverter.ToInt64( buf, offset ); offset += 8;
		    m_endlessDungeonInfo.DailyRank = System.BitConverter.ToInt64( buf, offset ); offset += 8;
		    m_endlessDungeonInfo.TotalRank = System.BitConverter.ToInt64( buf, offset ); offset += 8;

		    return offset;
		}

		//////////////////////////////
		//	DailyMissionData

		public class DailyMissionData
		{
			/// <summary>
			/// Ordered list of daily mission counters, each a content code and an aggregated value.
			/// Setup seeds it with codes 1 to 9, and DecodeFromBytes refills it from the image.
			/// AddDailyMissionData does not look for an existing code, so duplicates can be added.
			/// </summary>
			public DailyMissionData(){
				m_dailyCountResultList = new List<DailyCountResult>();
			}
			
			public class DailyCountResult
			{
				public DailyCountResult(){}
			
				public long  contentCode; // !< 指定業務ID
				public long  agglegateValue; // !< 集計
			}
			private List<DailyCountResult> m_dailyCountResultList;
			
			public List<DailyCountResult> DailyCountDataList { get { return m_dailyCountResultList; } }
			
			public void AddDailyMissionData( long contentCode, long value ) { 
				DailyCountResult dailyData = new DailyCountResult();
				dailyData.contentCode = contentCode;
				dailyData.agglegateValue = value;
				m_dailyCountResultList.Add( dailyData ); 
			}
			
			public int NumDailyMission() { return m_dailyCountResultList.Count; }
			
			/// <summary>
			/// Linear search that returns the index of the first entry with that code, or -1 when
			/// the list is empty or has no match. After Setup's seeding, code 4 is found at index
			/// 3.
			/// </summary>
			public int GetDailyCountIndex( long contentCode )
			{
				if( m_dailyCountResultList.Count == 0 ) { return -1; }
				for( int i=0; i<m_dailyCountResultList.Count; i++ )
				{
					if( m_dailyCountResultList[i].contentCode == contentCode ) { return i; }
				}
				return -1;
			}
			
			/// <summary>
			/// Returns new entry objects with the same values, so changes to the copy do not reach
			/// the stored list. DailyCountDataList, by contrast, returns the live list.
			/// </summary>
			public List<DailyCountResult> GetDailyCountCopy()
			{
				List<DailyCountResult> copy = new List<DailyCountResult>();
				
				foreach( DailyCountResult info in m_dailyCountResultList )
				{
					DailyCountResult add = new DailyCountResult();
					add.contentCode = info.contentCode;
					add.agglegateValue = info.agglegateValue;
					copy.Add( add );
				}
				
				return copy;
			}
		}
	}
}
