using System;
using System.Collections.Generic;
using UnityEngine;
using LanbeTix;
using NativePlugin;
namespace LandeLor.Game
{
	/// <summary>
	/// The Singleton base supplies one shared instance. The IDisposable implementation is an empty
	/// Dispose, so disposing releases nothing.
	/// </summary>
	public class clSaveData : LanbeTix.Singleton<clSaveData> ,IDisposable
	{
		//データサイズ
		// 0	: 4byte SV00
		// 4	: 4byte param
		// 8	: 40byte authID
		// 48	: 4byte tutorial progress
		// 52	: 1byte BGM Volume 0~4
		// 53	: 1byte SE Volume 0~4
		// 54	: 2byte Agreement ver
		// 56	: 4byte param
		// 60	: 150byte push token
		// 210	: 4byte param
		// 214	: 4byte param
		// 218	: 4byte param
		// 222	: 4byte param
		// 226	: 4byte param
		// 230  : 4byte achievement
		// 234  : 4byte achievement
		// 238  : 4byte achievement
		// 242  : 40byte invite_code
		// 282	: 4byte currentPartyNo
		// 286	: 4byte map_in_end
		// 290	: 10byte sortType byte[10]
		// 300	: 4byte data_ver
		// 304	: 4byte arena_class
		// 308	: 4byte tutorial progress_02

		const string SavePath = "Save";										// セーブデータ保持Key

		const string keyPath = "/.xoiena/nopgpain-en";						// Keychain用Keyパス

		/// <summary>
		/// Each mask is a distinct bit of m_param_00, so several can be combined. The bit positions
		/// are persisted, so changing a value makes existing saves read differently.
		/// </summary>
		const uint FIRST_BOOT_END_BIT			= 0x00000001;				// initial boot終了bit
		const uint INVITE_CODE_INPUT_BIT		= 0x00000002;				// 招待コード入力bit
		const uint ZALTEVIK_ID_REGIST_BIT			= 0x00000004;				// Zaltevik ID登録bit
		const uint ATTR_DISP_BIT					= 0x00000008;				// オート属性表示bit
		const uint PUSH_NOTIFICATION_BIT			= 0x00000010;				// Push通知設定bit
		const uint TOUR_PLAY_BIT				= 0x00000020;				// ツアーの遊び方表示bit

		const uint PROLOGUE_END_BIT 		= 0x00000040;				// プロローグ終了bit
		const uint REVIEW_END_BIT 		= 0x00000080;					// 評価促し終了bit

		const uint SUB_TUTO_END_1200_BIT = 0x00000100;					// サブチュートリアル「クエストマップの移動」終了bit
		const uint SUB_TUTO_END_1201_BIT = 0x00000200;					// サブチュートリアル「マップ名/ステージチャレンジ数（Lv.1）」終了bit
		const uint SUB_TUTO_END_1600_BIT = 0x00000400;					// サブチュートリアル「依頼掲示板の開放」終了bit
		const uint SUB_TUTO_END_1601_BIT = 0x00000800;					// サブチュートリアル「依頼掲示板サブクエスト受諾」終了bit
		const uint SUB_TUTO_END_1700_BIT = 0x00001000;					// サブチュートリアル「育成チュートリアル：訓練」終了bit
		const uint SUB_TUTO_END_1701_BIT = 0x00002000;					// サブチュートリアル「育成チュートリアル：昇格」終了bit
		const uint ADJUST_TAKE_OVER_BIT 		= 0x00004000;					// ADJUST引き継がせBit
		const uint GAME_CENTER_LOGIN_BIT	= 0x00008000;				// GameCenterログイン必要

		const uint APPER_ISLAND_DRAMA_BIT	= 0x00010000;				// 離島演出再生済み

		const uint LOGIN_WHEN_103_BIT			= 0x00020000;				// 103までロールバックしたユーザーが103移行後に初回ログイン時に施設引き継ぎを促す
		const uint LOGIN_WHEN_NOT_103_BIT	= 0x00040000;				// 103引き継がずに101/102からのロールバックをしたユーザーが移行後初回ログイン時に施設引き継ぎを促す

		const uint MISSION_POPUP_AWAKING			=0x00080000;			// ラントノアでガチャ引けなくなったユーザーにお知らせするフラグ

		const uint APPER_ARENA_BIT = 0x00100000;						// アリーナ登場演出済み

		//保存データ項目
		uint	m_param_00;																						//Bit
		/// <summary>
		/// Saved in a fixed 40-byte slot. A value longer than 40 characters makes Encode throw from
		/// SaveDataElement.
		/// </summary>
		string	m_auth_id;																						//Zaltevik_id
		uint	m_tutorial;
		/// <summary>
		/// Holds tutorial ids 33 and above, offset so that id 33 is bit 0.
		/// </summary>
		uint	m_tutorial_02;																					// 32以上
		int		m_BGM_Volume;
		int		m_SE_Volume;
		short	m_agreement_ver;
		/// <summary>
		/// One bit per map animation id, with id 1 at bit 0 (see SetMapAnimEnd).
		/// </summary>
		uint	m_param_01;																						//Bit
		string	m_push_token;
		/// <summary>
		/// Param02 to Param05 hold message-news flags in blocks of 32 ids. m_param_06 is saved and
		/// loaded but has no accessor here.
		/// </summary>
		uint	m_param_02;																						//Bit
		uint	m_param_03;																						//Bit
		uint	m_param_04;																						//Bit
		uint	m_param_05;																						//Bit
		uint	m_param_06;																						//Bit
		/// <summary>
		/// Three achievement groups, chosen by the hundreds digit of an achievement id.
		/// </summary>
		uint	m_achievement_01;																				//Bit
		uint	m_achievement_02;																				//Bit
		uint	m_achievement_03;																				//Bit
		string	m_invite_code;

		int		m_current_party_no;

		uint	m_map_in_end;

		/// <summary>
		/// Ten sort settings of one byte each, indexed by the Sort properties. Decode copies
		/// exactly this array's length into it, so it must stay 10 bytes.
		/// </summary>
		byte[]	m_sort_type;

		/// <summary>
		/// Starts at AppEnvAlt.DataVer and is overwritten by Decode when the save contains this
		/// field.
		/// </summary>
		int m_data_ver = AppEnvAlt.DataVer;

		int m_arena_class = 6;	// デフォルトはレベル６＝７の☆

		public clSaveData()
		{
			// A new save starts with attribute display and push notifications on and every other
			// flag off.
			m_param_00 = ATTR_DISP_BIT | PUSH_NOTIFICATION_BIT;
			m_auth_id = string.Empty;
			m_BGM_Volume = 1;
			m_SE_Volume = 1;
			m_push_token = string.Empty;
			m_invite_code = string.Empty;
			m_current_party_no = 1;
			// Allocated here because Decode copies into this existing array instead of replacing
			// it.
			m_sort_type = new byte[10];
		}

		// アリーナクラス
		public int ArenaClass
		{
			get { return m_arena_class; }
			// Clamps into 1..6, so 9 becomes 6 and 0 becomes 1.
			set
			{
				// 最大値処理
				if (value > 6) m_arena_class = 6;
				else if(value < 1) m_arena_class = 1;
				else m_arena_class = value;
			}
		}

		// ZaltevikIdの設定
		public string AuthId
		{
			get { return m_auth_id; }
			set { m_auth_id = value; }
		}

		// BGM
		public int BgmVolume
		{
			get { return m_BGM_Volume; }
			// Clamped into 0..4 because Encode writes it as a single byte; 7 becomes 4 and -2
			// becomes 0.
			set
			{
				// 最大値処理
				if (value < 0) m_BGM_Volume = 0;
				else if (value > 4) m_BGM_Volume = 4;
				else m_BGM_Volume = value;
			}
		}

		// Se
		public int SeVolume
		{
			get { return m_SE_Volume; }
			set
			{
				// 最大値処理
				if (value < 0) m_SE_Volume = 0;
				else if (value > 4) m_SE_Volume = 4;
				else m_SE_Volume = value;
			}
		}

		// Agreement_ver
		public short AgreementVersion
		{
			get { return m_agreement_ver; }
			set { m_agreement_ver = value; }
		}

		// Push_token
		public string PushToken
		{
			get { return m_push_token; }
			set { m_push_token = value; }
		}

		public uint Param02
		{
			get{ return m_param_02; }
			set{ m_param_02 = value; }
		}

		public uint Param03
		{
			get{ return m_param_03; }
			set{ m_param_03 = value; }
		}

		public uint Param04
		{
			get{ return m_param_04; }
			set{ m_param_04 = value; }
		}
		
		public uint Param05
		{
			get{ return m_param_05; }
			set{ m_param_05 = value; }
		}

		// アチーブメントの獲得処理
		public void SetAchievementID(int id)
		{
			// The hundreds digit picks the group and the last two digits pick the bit. For
			// example, 205 gives group 2, pos 5, and bit 0x10 in m_achievement_02.
			int group = id / 100;
			int pos = id % 100;

			// Positions 0 and 33..99 have no bit and are ignored. Negative ids also stop here,
			// because % keeps the sign.
			if (pos < 1) return;
			if (pos > 32) return;

			uint bit = (1u << (pos - 1));

			// A group outside 1..3 falls through the switch and nothing changes.
			switch(group){
				case 1:
					m_achievement_01 |= bit;
					break;
				case 2:
					m_achievement_02 |= bit;
					break;
				case 3:
					m_achievement_03 |= bit;
					break;
			}
		}

		// アチーブメントのクリア処理
		public void ClearAchievementID(int id)
		{
			int group = id / 100;
			int pos = id % 100;

			if (pos < 1) return;
			if (pos > 32) return;

			uint bit = (1u << (pos - 1));

			// Uses the same mapping as SetAchievementID but clears the bit instead of setting it.
			switch(group){
				case 1:
					m_achievement_01 &= ~bit;
					break;
				case 2:
					m_achievement_02 &= ~bit;
					break;
				case 3:
					m_achievement_03 &= ~bit;
					break;
			}
		}

		// 達成しているアチーブメントを取得する処理
		public int GetAchievementID()
		{
			// Scans from group 1, bit 0 upward and returns the first set bit as an id, so only the
			// lowest earned achievement is reported. For example, if only bit 2 of
			// m_achievement_02 is set, the result is 203. The value stays -1 when no bit is set.
			int id = -1;

			uint[] targets = { m_achievement_01, m_achievement_02, m_achievement_03 };

			for (int i = 0; i < targets.Length; ++i)
			{
				for (int j = 0; j < 32; ++j)
				{
					uint bit = (1u << j);
					if ((targets[i] & bit) != 0u)
					{
						id = (i + 1) * 100 + (j + 1);
						return id;
					}
				}
			}

			return id;
		}

		// メッセージニュースの登録済みチェック処理
		public bool CheckMessageFlag(uint id)
		{
			// An id of 100 or more keeps only its last two digits, so 105 and 5 share one flag.
			if(id >= 100)
			{
				id = id % 100;
			}

			//対象ビートフラグの作成
			uint target_bit = 0u;
			//対象ビートフラグのパラメータ
			uint target_bit_param = 0u;

			// The flag constants serve here only as the numeric bounds 32 and 64. Ids 0..31 map to
			// Param02, 32..63 to Param03, 64..95 to Param04 and 96..99 to Param05, each minus its
			// block start; for example, 70 becomes bit 6 of Param04.
			if (id < TOUR_PLAY_BIT)
			{
				//対象フラグから指定のビットを作成する
				target_bit = (1u << (int)id);
				// Reads the SaveData held by BelratorGlobal rather than this instance's own fields.
				target_bit_param = LanbeTix.Singleton<BelratorGlobal>.Instance.SaveData.Param02 & target_bit;
			}
			else if (id > 31 && id < PROLOGUE_END_BIT)
			{
				id -= TOUR_PLAY_BIT;	//ズレを修正する
				//対象フラグから指定のビットを作成する
				target_bit = (1u << (int)id);
				target_bit_param = LanbeTix.Singleton<BelratorGlobal>.Instance.SaveData.Param03 & target_bit;
			}
			else if (id > 63 && id < 96)
			{
				id -= PROLOGUE_END_BIT;	//ズレを修正する
				//対象フラグから指定のビットを作成する
				target_bit = (1u << (int)id);
				target_bit_param = LanbeTix.Singleton<BelratorGlobal>.Instance.SaveData.Param04 & target_bit;
			}
			else if (id > 95 && id < 100)
			{
				id -= 96;	//ズレを修正する
				//対象フラグから指定のビットを作成する
				target_bit = (1u << (int)id);
				target_bit_param = LanbeTix.Singleton<BelratorGlobal>.Instance.SaveData.Param05 & target_bit;
			}

			//確認して登録してなければ
			if (target_bit_param == 0)
			{
				//未登録
				return false;
			}
			else
			{
				//登録済み
				return true;
			}
		}

		// メッセージニュースの登録処理
		public void SaveMessageFlag(uint id, bool flag)
		{
			// Uses the same id-to-block mapping as CheckMessageFlag, so a flag set here is the one
			// CheckMessageFlag tests.
			if (id >= 100)
			{
				id = id % 100;
			}

			//対象ビートフラグの作成
			uint target_bit = 0u;

			if (id < TOUR_PLAY_BIT)
			{
				//対象フラグから指定のビットを作成する
				target_bit = (1u << (int)id);

				//フラグをセットする
				if (flag == true)
				{
					LanbeTix.Singleton<BelratorGlobal>.Instance.SaveData.Param02 |= target_bit;
				}
				else
				{
					LanbeTix.Singleton<BelratorGlobal>.Instance.SaveData.Param02 &= ~target_bit;
				}
			}
			else if (id > 31 && id < PROLOGUE_END_BIT)
			{
				id -= TOUR_PLAY_BIT;	//ズレを修正する
				//対象フラグから指定のビットを作成する
				target_bit = (1u << (int)id);

				//フラグをセットする
				if (flag == true)
				{
					LanbeTix.Singleton<BelratorGlobal>.Instance.SaveData.Param03 |= target_bit;
				}
				else
				{
					LanbeTix.Singleton<BelratorGlobal>.Instance.SaveData.Param03 &= ~target_bit;
				}
			}
			else if (id > 63 && id < 96)
			{
				id -= PROLOGUE_END_BIT;	//ズレを修正する
				//対象フラグから指定のビットを作成する
				target_bit = (1u << (int)id);

				//フラグをセットする
				if (flag == true)
				{
					LanbeTix.Singleton<BelratorGlobal>.Instance.SaveData.Param04 |= target_bit;
				}
				else
				{
					LanbeTix.Singleton<BelratorGlobal>.Instance.SaveData.Param04 &= ~target_bit;
				}
			}
			else if (id > 95 && id < 100)
			{
				id -= 96;	//ズレを修正する
				//対象フラグから指定のビットを作成する
				target_bit = (1u << (int)id);

				//フラグをセットする
				if (flag == true)
				{
					LanbeTix.Singleton<BelratorGlobal>.Instance.SaveData.Param05 |= target_bit;
				}
				else
				{
					LanbeTix.Singleton<BelratorGlobal>.Instance.SaveData.Param05 &= ~target_bit;
				}
			}

			//データの保存
			LanbeTix.Singleton<BelratorGlobal>.Instance.SaveData.Export();
		}

		// 招待コードの設定
		public string InviteCode
		{
			get { return m_invite_code; }
			set { m_invite_code = value; }
		}

		// 今選択中のパーティ番号
		public int CurrentPartyNo
		{
			get { return m_current_party_no; }
			// Values outside 1..5 reset to 1 instead of clamping to the nearest end, so both 0 and
			// 6 become 1.
			set
			{
				// 最大値処理
				if (value < 1) m_current_party_no = 1;
				else if (value > 5) m_current_party_no = 1;
				else m_current_party_no = value;
			}
		}

		// データのバージョン	受け取ったデータのバージョンを一時記憶しておく
		public int DataVer
		{
			get { return m_data_ver; }
			set { m_data_ver = value; }
		}

		#region Param00関連処理追加
		/// <summary>
		/// Mask helpers used by the later Set/Is pairs; the earlier pairs inline the same
		/// operations.
		/// </summary>
		void OnParam00(uint param)
		{
			m_param_00 |= param;
		}

		void OffParam00(uint param)
		{
			m_param_00 &= ~param;
		}

		bool CheckParam00(uint param)
		{
			bool flag = false;
			if ((m_param_00 & param) != 0)
			{
				flag = true;
			}

			return flag;
		}
		#endregion

		// 初回立ち上げ終了
		public void SetEndFirstBoot(bool flag)
		{
			// This bit, read from the keychain copy, is what CanTakeOver tests.
			if (flag == true)
			{
				m_param_00 |= FIRST_BOOT_END_BIT;
			}
			else
			{
				m_param_00 &= (~FIRST_BOOT_END_BIT);
			}
		}

		public bool IsEndFirstBoot()
		{
			bool flag = false;
			if ((m_param_00 & FIRST_BOOT_END_BIT) != 0)
			{
				flag = true;
			}
			return flag;
		}

		// 招待コードの入力状態を保存
		public void SetInviteCodeInput(bool flag)
		{
			if (flag == true)
			{
				m_param_00 |= INVITE_CODE_INPUT_BIT;
			}
			else
			{
				m_param_00 &= (~INVITE_CODE_INPUT_BIT);
			}
		}

		public bool IsInviteCodeInput()
		{
			bool flag = false;
			if ((m_param_00 & INVITE_CODE_INPUT_BIT) != 0)
			{
				flag = true;
			}
			return flag;
		}

		// Zaltevik IDの登録状態を保存
		public void SetZaltevikIdRegist(bool flag)
		{
			if (flag == true)
			{
				m_param_00 |= ZALTEVIK_ID_REGIST_BIT;
			}
			else
			{
				m_param_00 &= (~ZALTEVIK_ID_REGIST_BIT);
			}
		}

		public bool IsZaltevikIdRegist()
		{
			bool flag = false;
			if ((m_param_00 & ZALTEVIK_ID_REGIST_BIT) != 0)
			{
				flag = true;
			}
			return flag;
		}

		//属性強さ表示
		public void SetAttrDisp(bool flag)
		{
			if (flag == true)
			{
				m_param_00 |= ATTR_DISP_BIT;
			}
			else
			{
				m_param_00 &= (~ATTR_DISP_BIT);
			}
		}

		public bool IsAttrDisp()
		{
			bool flag = false;
			if ((m_param_00 & ATTR_DISP_BIT) != 0)
			{
				flag = true;
			}
			return flag;
		}

		//Push通知設定
		public void SetPushNotification(bool flag)
		{
			if(flag == true)
			{
				m_param_00 |= PUSH_NOTIFICATION_BIT;
			}
			else
			{
				m_param_00 &= (~PUSH_NOTIFICATION_BIT);
			}
		}

		public bool IsPushNotification()
		{
			bool flag = false;
			if ((m_param_00 & PUSH_NOTIFICATION_BIT) != 0)
			{
				flag = true;
			}
			return flag;
		}

		//ツアーの遊び方表示
		public void SetTourPlay(bool flag)
		{
			if(flag == true)
			{
				m_param_00 |= TOUR_PLAY_BIT;
			}
			else
			{
				m_param_00 &= (~TOUR_PLAY_BIT);
			}
		}

		public bool IsTourPlay()
		{
			bool flag = false;
			if ((m_param_00 & TOUR_PLAY_BIT) != 0)
			{
				flag = true;
			}
			return flag;
		}

		//離島演出は再生済みか
		public void SetApperIslandDrama(bool flag)
		{
			if(flag == true)
			{
				m_param_00 |= APPER_ISLAND_DRAMA_BIT;
			}
			else
			{
				m_param_00 &= (~APPER_ISLAND_DRAMA_BIT);
			}
		}

		public bool IsApperIslandDrama()
		{
			bool flag = false;
			if ((m_param_00 & APPER_ISLAND_DRAMA_BIT) != 0)
			{
				flag = true;
			}
			return flag;
		}

		// 101/102からのロールバック移行した場合にメッセージ表示する
		public void SetLoginWhen103(bool flag )
		{
			// In CanDispTakeOverFromZaltevikId this bit overrides LOGIN_WHEN_NOT_103_BIT. Both are
			// read from the keychain copy, so a change only counts there after Export.
			if( flag == true )
			{
				m_param_00 |= LOGIN_WHEN_103_BIT;
			}
			else
			{
				m_param_00 &= ~LOGIN_WHEN_103_BIT;
			}
		}

		public bool IsLoginWhen103()
		{
			bool flag = false;
			if( ( m_param_00 & LOGIN_WHEN_103_BIT ) != 0 ) flag = true;
			return flag;
		}

		public void SetLoginWhenNot103(bool flag )
		{
			if( flag == true )
			{
				m_param_00 |= LOGIN_WHEN_NOT_103_BIT;
			}
			else
			{
				m_param_00 &= ~LOGIN_WHEN_NOT_103_BIT;
			}
		}

		public bool IsLoginWhenNot103()
		{
			bool flag = false;
			if( ( m_param_00 & LOGIN_WHEN_NOT_103_BIT ) != 0 ) flag = true;
			return flag;
		}

		#region 関数追加
		// プロローグの再生状態を保存
		public void SetPrologueEnd(bool flag)
		{
			if (flag == true)
			{
				OnParam00(PROLOGUE_END_BIT);
			}
			else
			{
				OffParam00(PROLOGUE_END_BIT);
			}
		}

		// プロローグの再生状態を取得
		public bool IsPrologueEnd()
		{
			return CheckParam00(PROLOGUE_END_BIT);
		}

		// 評価促し終了状態を保存
		public void SetReviewEnd(bool flag)
		{
			if (flag == true)
			{
				OnParam00(REVIEW_END_BIT);
			}
			else
			{
				OffParam00(REVIEW_END_BIT);
			}
		}

		// 評価促し終了状態を取得
		public bool IsReviewEnd()
		{
			return CheckParam00(REVIEW_END_BIT);
		}

		// サブチュート状態を保存 1200
		public void SetSubTutoEnd1200(bool flag)
		{
			if (flag == true)
			{
				OnParam00(SUB_TUTO_END_1200_BIT);
			}
			else
			{
				OffParam00(SUB_TUTO_END_1200_BIT);
			}
		}

		// サブチュート状態を取得 1200
		public bool IsSubTutoEnd1200()
		{
			return CheckParam00(SUB_TUTO_END_1200_BIT);
		}

		// サブチュート状態を保存 1201
		public void SetSubTutoEnd1201(bool flag)
		{
			if (flag == true)
			{
				OnParam00(SUB_TUTO_END_1201_BIT);
			}
			else
			{
				OffParam00(SUB_TUTO_END_1201_BIT);
			}
		}

		// サブチュート状態を取得 1201
		public bool IsSubTutoEnd1201()
		{
			return CheckParam00(SUB_TUTO_END_1201_BIT);
		}

		// サブチュート状態を保存 1600
		public void SetSubTutoEnd1600(bool flag)
		{
			if (flag == true)
			{
				OnParam00(SUB_TUTO_END_1600_BIT);
			}
			else
			{
				OffParam00(SUB_TUTO_END_1600_BIT);
			}
		}

		// サブチュート状態を取得 1600
		public bool IsSubTutoEnd1600()
		{
			return CheckParam00(SUB_TUTO_END_1600_BIT);
		}

		// サブチュート状態を保存 1601
		public void SetSubTutoEnd1601(bool flag)
		{
			if (flag == true)
			{
				OnParam00(SUB_TUTO_END_1601_BIT);
			}
			else
			{
				OffParam00(SUB_TUTO_END_1601_BIT);
			}
		}

		// サブチュート状態を取得 1601
		public bool IsSubTutoEnd1601()
		{
			return CheckParam00(SUB_TUTO_END_1601_BIT);
		}

		// サブチュート状態を保存 1700
		public void SetSubTutoEnd1700(bool flag)
		{
			if (flag == true)
			{
				OnParam00(SUB_TUTO_END_1700_BIT);
			}
			else
			{
				OffParam00(SUB_TUTO_END_1700_BIT);
			}
		}

		// サブチュート状態を取得 1700
		public bool IsSubTutoEnd1700()
		{
			return CheckParam00(SUB_TUTO_END_1700_BIT);
		}
		// サブチュート状態を保存 1701
		public void SetSubTutoEnd1701(bool flag)
		{
			if (flag == true)
			{
				OnParam00(SUB_TUTO_END_1701_BIT);
			}
			else
			{
				OffParam00(SUB_TUTO_END_1701_BIT);
			}
		}

		// サブチュート状態を取得 1701
		public bool IsSubTutoEnd1701()
		{
			return CheckParam00(SUB_TUTO_END_1701_BIT);
		}


		public void SetAdjustTakeOver(bool flag)
		{
			if (flag == true)
			{
				OnParam00(ADJUST_TAKE_OVER_BIT);
			}
			else
			{
				OffParam00(ADJUST_TAKE_OVER_BIT);
			}
		}

		public bool IsAdjustTakeOver()
		{
			return CheckParam00(ADJUST_TAKE_OVER_BIT);
		}

		public void SetOptGameCenterLogin(bool flag)
		{
			if (flag == true)
			{
				OnParam00(GAME_CENTER_LOGIN_BIT);
			}
			else
			{
				OffParam00(GAME_CENTER_LOGIN_BIT);
			}
		}
		public bool IsOptGameCenterLogin()
		{
			return CheckParam00(GAME_CENTER_LOGIN_BIT);
		}

		// MISSION_POPUP_AWAKING_BIT設定
		public void SetStartAreaEnd()
		{
			// Only sets the bit; no method here clears it.
			OnParam00(MISSION_POPUP_AWAKING);
		}

		public bool CheckStartAreaEnd()
		{
			return CheckParam00(MISSION_POPUP_AWAKING);
		}

		// アリーナ登場演出したか
		public void SetAppearArena(bool flag)
		{
			if (flag == true)
			{
				OnParam00(APPER_ARENA_BIT);
			}
			else
			{
				OffParam00(APPER_ARENA_BIT);
			}
		}

		// アリーナ登場演出したか
		public bool IsAppearArena()
		{
			return CheckParam00(APPER_ARENA_BIT);
		}

		#endregion


		//チュートリアル終了関数
		public void SetEndTutorial(int id)
		{
			// 1未満なら終了
			if( id < 1 ) return;

			// 32以下
			if( id < 33 )
			{
				// Ids 1..32 map to bit id-1 of m_tutorial, so 3 sets 0x4. Ids of 33 and up map to
				// bit id-33 of m_tutorial_02, so 35 sets 0x4 there.
				m_tutorial |= ( (uint)1 << ( id - 1 ) );
			}
			// 33以上
			else
			{
				m_tutorial_02 |= ( (uint)1 << ( id - 33 ) );
			}

		}

		//チュートリアル確認
		public bool IsEndTutorial(int id)
		{
			bool flag = false;
			
			// 1未満なら終了
			if( id < 1 ) return flag;

			// 32以下
			if( id < 33 )
			{
				// Uses the same mapping as SetEndTutorial; an id below 1 reports false.
				if( ( m_tutorial & ( (uint)1 << ( id - 1 ) ) ) != 0 )
				{
					flag = true;
				}
			}
			// 33以上
			else
			{
				if( ( m_tutorial_02 & ( (uint)1 << ( id - 33 ) ) ) != 0 )
				{
					flag = true;
				}
			}

			return flag;
		}

		//チュートリアルデータの取得
		public uint GetTutorial()
		{
			// Gives raw access to the whole bitfield so callers can copy all tutorial state in or
			// out at once.
			return m_tutorial;
		}

		//チュートリアルデータの取得
		public uint GetTutorial02()
		{
			return m_tutorial_02;
		}

		//チュートリアルデータの設定
		public void SetTutorial(uint param)
		{
			m_tutorial = param;
		}

		//チュートリアルデータの設定
		public void SetTutorial02(uint param)
		{
			m_tutorial_02 = param;
		}

		// アニメ再生終了
		public void SetMapAnimEnd( int id )
		{
			// 1未満なら終了
			if( id < 1 ) return;
			
			// 32を超えたら終了
			if( id > 32 ) return;
			
			// Ids 1..32 map to bit id-1 and other ids are ignored; for example, 32 sets the top
			// bit, 0x80000000.
			m_param_01 |= ( (uint)1 << ( id - 1 ) );
		}
		
		// アニメ再生終了チェック
		public bool IsMapAnimEnd( int id )
		{
			bool flag = false;
			
			// 1未満なら終了
			if( id < 1 ) return flag;
			
			// 32を超えたら終了
			if( id > 32 ) return flag;
			
			if( ( m_param_01 & ( (uint)1 << ( id - 1 ) ) ) != 0 )
			{
				flag = true;
			}
			
			return flag;
		}

		// イン演出終了
		public void SetMapInEnd( int id )
		{
			// 1未満なら終了
			if( id < 1 ) return;
			
			// 32を超えたら終了
			if( id > 32 ) return;
			
			// m_map_in_end uses the same 1..32 mapping in its own field.
			m_map_in_end |= ( (uint)1 << ( id - 1 ) );
		}
		
		// イン演出済みチェック
		public bool IsMapInEnd( int id )
		{
			bool flag = false;
			
			// 1未満なら終了
			if( id < 1 ) return flag;
			
			// 32を超えたら終了
			if( id > 32 ) return flag;
			
			if( ( m_map_in_end & ( (uint)1 << ( id - 1 ) ) ) != 0 )
			{
				flag = true;
			}
			
			return flag;
		}

		/// <summary>
		/// Each Sort property owns one fixed index of m_sort_type. These indexes are the saved
		/// layout, so reusing or reordering them changes the meaning of old saves.
		/// </summary>
		public byte SupportSortSelectType
		{
			set{ m_sort_type[0] = value; }
			get{ return m_sort_type[0]; }
		}

		public byte SupportSortType
		{
			set{ m_sort_type[1] = value; }
			get{ return m_sort_type[1]; }
		}
		
		public byte EditSortSelectType
		{
			set{ m_sort_type[2] = value; }
			get{ return m_sort_type[2]; }
		}
		
		public byte EditSortType
		{
			set{ m_sort_type[3] = value; }
			get{ return m_sort_type[3]; }
		}
		
		public byte EnhanceSortSelectType
		{
			set{ m_sort_type[4] = value; }
			get{ return m_sort_type[4]; }
		}
		
		public byte EnhanceSortType
		{
			set{ m_sort_type[5] = value; }
			get{ return m_sort_type[5]; }
		}

		public byte AdvanceSortSelectType
		{
			set{ m_sort_type[6] = value; }
			get{ return m_sort_type[6]; }
		}

		public byte AdvanceSortType
		{
			set{ m_sort_type[7] = value; }
			get{ return m_sort_type[7]; }
		}

		public byte SellSortSelectType
		{
			set{ m_sort_type[8] = value; }
			get{ return m_sort_type[8]; }
		}

		public byte SellSortType
		{
			set{ m_sort_type[9] = value; }
			get{ return m_sort_type[9]; }
		}

		// フォーマットに従い復号
		private bool Decode( string srcData )
		{
			// The constructor Base64-decodes and decrypts the string, so a malformed Base64 string
			// throws here, before Start runs.
			SaveDataDecoder dec = new SaveDataDecoder(srcData);

			// Start fails when the header is missing or wrong, and then no field is touched.
			if (!dec.Start())
				return false;

			// ver.01
			dec.Load(ref m_param_00);
			// Reads must follow Encode's order and sizes exactly. Once the buffer runs out, each
			// Load leaves its field as it was, so a shorter save keeps the defaults for trailing
			// fields such as data version, arena class and tutorial_02.
			dec.Load(ref m_auth_id, 40);
			dec.Load(ref m_tutorial);

			// Volumes are stored as one byte. The current value is passed in so it survives when
			// the data ends before this field, and the returned byte is widened back to int.
			byte by_tmp = (byte)m_BGM_Volume;
			m_BGM_Volume = dec.Load(ref by_tmp);

			by_tmp = (byte)m_SE_Volume;
			m_SE_Volume = dec.Load(ref by_tmp);

			dec.Load(ref m_agreement_ver);
			dec.Load(ref m_param_01);
			dec.Load(ref m_push_token, 150);
			dec.Load(ref m_param_02);

			dec.Load(ref m_param_03);

			dec.Load(ref m_param_04);

			dec.Load(ref m_param_05);

			dec.Load(ref m_param_06);

			dec.Load(ref m_achievement_01);

			dec.Load(ref m_achievement_02);

			dec.Load(ref m_achievement_03);

			dec.Load(ref m_invite_code, 40);

			dec.Load(ref m_current_party_no);

			dec.Load(ref m_map_in_end);

			// Copies 10 bytes into the existing array.
			dec.Load(ref m_sort_type);

			//---------
			dec.Load(ref m_data_ver);

			//---------
			dec.Load(ref m_arena_class);

			//---------
			dec.Load(ref m_tutorial_02);


			// Fields are assigned directly, bypassing the setters, so out-of-range values such as
			// a party number of 9 come back unclamped.
			return true;	// 成功
		}

		// フォーマットに従い暗号化
		private string Encode()
		{
			// The header is the ASCII text "SV00". Start, CanTakeOver and
			// CanDispTakeOverFromZaltevikId reject any buffer whose first four bytes differ.
			byte[] header = new byte[]{0x53, 0x56, 0x30, 0x30 };	// SV00

			// The order of elements here defines the byte layout listed at the top of the class,
			// and it must match Decode.
			List<SaveDataElement> valueList = new List<SaveDataElement>();
			valueList.Add(new SaveDataElement( header ));	// header
			valueList.Add(new SaveDataElement( m_param_00 ));
			// A string longer than its slot (40 here, 150 for the push token) throws
			// ArgumentException, which aborts Encode and Export.
			valueList.Add(new SaveDataElement( m_auth_id, 40 ));
			valueList.Add(new SaveDataElement( m_tutorial ));
			valueList.Add(new SaveDataElement( (byte)m_BGM_Volume ));
			valueList.Add(new SaveDataElement( (byte)m_SE_Volume ));
			valueList.Add(new SaveDataElement( m_agreement_ver ));
			valueList.Add(new SaveDataElement( m_param_01 ));
			valueList.Add(new SaveDataElement( m_push_token, 150 ));						//ver.00
			valueList.Add(new SaveDataElement( m_param_02 ));
			valueList.Add(new SaveDataElement( m_param_03 ));
			valueList.Add(new SaveDataElement( m_param_04 ));
			valueList.Add(new SaveDataElement( m_param_05 ));
			valueList.Add(new SaveDataElement( m_param_06 ));
			valueList.Add(new SaveDataElement( m_achievement_01 ));
			valueList.Add(new SaveDataElement( m_achievement_02 ));
			valueList.Add(new SaveDataElement( m_achievement_03));
			valueList.Add(new SaveDataElement( m_invite_code, 40));

			valueList.Add(new SaveDataElement( m_current_party_no));

			valueList.Add(new SaveDataElement( m_map_in_end));

			valueList.Add(new SaveDataElement( m_sort_type));

			//---------
			valueList.Add(new SaveDataElement( m_data_ver ));

			//---------
			valueList.Add(new SaveDataElement( m_arena_class ));

			//---------
			valueList.Add(new SaveDataElement( m_tutorial_02 ));

			// Works in two passes: it first sums every element's size, then copies each element at
			// the running offset returned by CopyTo, so the buffer is filled with no gaps.
			int totalSize = 0;
			valueList.ForEach(x => { totalSize += x.Size; });

			byte[] outBuf = new byte[totalSize];
			int pos = 0;
			valueList.ForEach(x => { pos = x.CopyTo(outBuf, pos); });

			// This key constant appears in every Decrypt call in this class, so changing one
			// without the others makes saved data unreadable.
			DataObfuscation.Encrypt( 57848, ref outBuf, 0 );
			// base64エンコード
			string outData = System.Convert.ToBase64String( outBuf );
			return outData;
		}

		//保存
		public void Export()
		{
			// エンコード
			string outData = Encode();

			// Keychainに書き込み
			WriteToKeychain(outData);

			//保存
			PlayerPrefs.SetString( SavePath, outData );
			// Flushes PlayerPrefs to disk now. The keychain already holds the same string, and
			// that copy is the one CanTakeOver, CanDispTakeOverFromZaltevikId and CopyFromKeychain
			// read.
			PlayerPrefs.Save();
		}

		//読み込み
		public void Import()
		{
			//未保存時の初期設定はここ以外で実施する
			string str = PlayerPrefs.GetString( SavePath, string.Empty );
			// An absent or empty entry leaves every field at its constructor value, and a failed
			// Decode leaves the fields as they were.
			if( str != string.Empty )
			{
				// データロード成功
				if( Decode( str ) )
				{
				}
			}
		}

		void WriteToKeychain(string str)
		{
			clKeyChain.Instance.Write(str,keyPath);
		}

		string ReadFromKeychain()
		{
			string data = clKeyChain.Instance.Read(keyPath);
			// A missing keychain entry becomes an empty string, so callers only need to test one
			// value.
			if(data == null) data = string.Empty;
			return data;
		}

		public void DeleteInKeychain()
		{
			clKeyChain.Instance.Delete(keyPath);
		}

		public bool CanTakeOver()
		{
			// The result is true only when the keychain copy decodes, starts with the header, and
			// has FIRST_BOOT_END_BIT set in the m_param_00 value stored in the four bytes right
			// after the header.
			bool flag = false;

			string str = ReadFromKeychain();
			if(str != string.Empty)
			{
				// Any Base64 or BitConverter error, for example from a buffer of only 4 to 7
				// bytes, is caught and reported as false.
				try {
					// base64デコード
					byte[] srcBuffer = System.Convert.FromBase64String( str );
					DataObfuscation.Decrypt( 57848, ref srcBuffer, 0 );

					if( srcBuffer.Length < 4 ) return false;
					if( srcBuffer[ 0 ] != 0x53 || srcBuffer[ 1 ] != 0x56 || srcBuffer[ 2 ] != 0x30 || srcBuffer[ 3 ] != 0x30 )
						return false;

					int index = 4;
					uint param = System.BitConverter.ToUInt32( srcBuffer, index );
					if( ( param & FIRST_BOOT_END_BIT ) != 0 )
					{
						flag = true;
					}
				}
				catch
				{
					return false;
				}
			}
			return flag;
		}

		/// <summary>
		/// 103引き継ぎ後か否かでの施設引き継ぎ有無を判定する
		/// </summary>
		public bool CanDispTakeOverFromZaltevikId()
		{
			bool flag = false;

			string str = ReadFromKeychain();
			if ( str != string.Empty )
			{
				try{
					// base64デコード
					byte[] srcBuffer = System.Convert.FromBase64String( str );
					DataObfuscation.Decrypt( 57848, ref srcBuffer, 0 );

					if( srcBuffer.Length < 4 ) return false;
					if( srcBuffer[ 0 ] != 0x53 || srcBuffer[ 1 ] != 0x56 || srcBuffer[ 2 ] != 0x30 || srcBuffer[ 3 ] != 0x30 )
						return false;

					int index = 4;
					uint param = System.BitConverter.ToUInt32( srcBuffer, index );
					// 101/102状態から103移行後に施設引き継ぎ示唆フラグがONになっていたら
					if( ( param & LOGIN_WHEN_NOT_103_BIT ) != 0 )
					{
						flag = true;
					}

					// The 103 bit wins. If both 0x40000 and 0x20000 are set the result is false,
					// only 0x40000 gives true, and neither gives false.
					if( ( param & LOGIN_WHEN_103_BIT ) != 0 )
					{
						flag = false;
					}
				}
				catch
				{
					return false;
				}
			}
			return flag;
		}

		public void CopyFromKeychain()
		{
			// Overwrites the PlayerPrefs save with the keychain copy, even when that copy is
			// empty, then reloads. Fields missing from that copy keep their current values.
			PlayerPrefs.SetString( SavePath, ReadFromKeychain() );
			PlayerPrefs.Save();
			this.Import();
		}

		public void Dispose()
		{

		}

		#region class.SaveDataElement
		/// <summary>
		/// 内部でデータ保持しているクラス
		/// </summary>
		class SaveDataElement
		{
			/// <summary>
			/// Holds one field's bytes in saved form. BitConverter writes in the machine's byte
			/// order, which matches the decoder's BitConverter reads.
			/// </summary>
			byte[]	data = null;

			public SaveDataElement( uint v ) { data = System.BitConverter.GetBytes( v ); }
			public SaveDataElement( int v ) { data = System.BitConverter.GetBytes( v ); }
			public SaveDataElement( ushort v ) { data = System.BitConverter.GetBytes( v ); }
			public SaveDataElement( short v ) { data = System.BitConverter.GetBytes( v ); }
			public SaveDataElement( byte v ) { data = new byte[]{ v }; }
			/// <summary>
			/// Keeps the array by reference rather than copying it.
			/// </summary>
			public SaveDataElement( byte[] b) {data = b;}

			public SaveDataElement( string s, int length )
			{	// strはascii文字、指定のサイズを超えたら例外
				// The length is checked in characters before ASCII conversion. A shorter string is
				// zero-padded to the full length, and the decoder trims that padding.
				if( s.Length > length ) throw new System.ArgumentException();
				
				data = new byte[length];
				System.Text.ASCIIEncoding.ASCII.GetBytes(s).CopyTo(data, 0);
			}

			public int Size { get { return data == null ? 0 : data.Length; } }
			/// <summary>
			/// Returns the index just past the copied bytes, so calls can be chained.
			/// </summary>
			public int CopyTo( byte[] buf, int index )
			{
				data.CopyTo( buf, index );
				return index + this.Size;
			}
		}
		#endregion
		
		#region class.SaveDataDecoder
		/// <summary>
		/// セーブデータの取り出し
		/// </summary>
		class SaveDataDecoder
		{
			byte[] data = null;
			/// <summary>
			/// Read cursor, placed just past the header by Start; each Load advances it by the size
			/// it read.
			/// </summary>
			int		pos;

			/// <summary>
			/// Base64エンコードした文字列を復号化する
			/// </summary>
			public SaveDataDecoder( string src )
			{
				data = System.Convert.FromBase64String( src );
				DataObfuscation.Decrypt( 57848, ref data, 0 );
			}
			/// <summary>
			/// 復号開始
			/// </summary>
			public bool Start()
			{
				if (data == null || data.Length < 4)
					return false;

				if (data[0] != 0x53 || data[1] != 0x56 ||
					data[2] != 0x30 || data[3] != 0x30)
					return false;

				pos = 4;
				return true;
			}
			
			/// <summary>
			/// Each Load reads only while the cursor is before the end and otherwise returns the
			/// current value, so missing trailing fields keep their earlier contents.
			/// </summary>
			public int Load( ref int v ) { if( pos < data.Length ) { v = System.BitConverter.ToInt32( data, pos ); pos += 4; } return v; }
			public uint Load( ref uint v ) { if( pos < data.Length ) { v = System.BitConverter.ToUInt32( data, pos ); pos += 4; } return v; }
			public short Load( ref short v ) { if( pos < data.Length ) { v = System.BitConverter.ToInt16( data, pos ); pos += 2; } return v; }
			public ushort Load( ref ushort v ) { if( pos < data.Length ) { v = System.BitConverter.ToUInt16( data, pos ); pos += 2; } return v; }
			public byte Load( ref byte v ) { if( pos < data.Length ) { v = data[ pos ]; pos++; } return v; }
			public byte[] Load( ref byte[] v ) { if( pos < data.Length ) { System.Array.Copy( data, pos, v, 0, v.Length ); pos += v.Length; } return v; }
			public string Load( ref string v, int length )
			{
				// Reads a fixed-width slot and drops trailing zero chars, so "abc" saved in a
				// 40-byte slot comes back as "abc". The text is written as ASCII and read as
				// UTF-8, which give the same result for ASCII text.
				if( pos < data.Length ) { v = (System.Text.Encoding.UTF8.GetString( data, pos, length ) ).TrimEnd( (char)0 ); pos += length; }
				return v;
			}
		}
		#endregion
	}

}
