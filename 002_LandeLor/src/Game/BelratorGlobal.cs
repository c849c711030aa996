/*
 * Central game-wide state and services, held as one singleton. It stores map constants,
 * master-data tables, Lua scripts, persistent UI layouts, preloaded character models and flags
 * that scenes pass to each other. Startup runs in a set order: LoadPowerOnData registers the
 * message bank and texture managers. LoadDataAfterLogin then queues Lua, texture and table
 * bundles, and IsReadyLuaScript is polled until the shared bundle request object is idle.
 * CreateStaticLayout with IsReadyStaticLayout, and the character icon methods, build reusable UI
 * in the same create-then-poll way. ToErrScene, Dispose and OnCacheClear tear the same objects
 * down.
 */
using LanbeTix;
using LanbeTix.Gfx;
using System.Collections.Generic;
using LandeLor.Core;
using System;
using LandeLor.Game.Common;
using LuaInterface;
using UnityEngine.UI;
using System.Text;
using LandeLor.Game.Menu;


namespace LandeLor.Game
{
	/// <summary>
	/// Reached through Singleton&lt;BelratorGlobal&gt;.Instance. Several methods in this class call
	/// back through Instance rather than this, which refers to the same object. Dispose releases
	/// the menu, static layouts, models, icon panel data and asset cache.
	/// </summary>
	public class BelratorGlobal : Singleton<BelratorGlobal>, System.IDisposable {

		#region CONSTANT
		/// <summary>
		/// Map IDs used as switch keys in GetNeadToDoMapAnimId and GetNeadToDoMapChange, and as the
		/// map field of each MapAnimInfo entry.
		/// </summary>
		public const int           MAP_ID_KINGDOM                = 1;
		public const int           MAP_ID_UNDER_GROUND           = 2;
		public const int           MAP_ID_FLOAT_ISLAND           = 3;
		public const int           MAP_ID_MAP04_NAME             = 0x04;
		public const int           MAP_COUNT                     = 3;
		/// <summary>
		/// Animation IDs start at 1 and follow the order of m_map_anim_info, so anim ID N describes
		/// the entry at index N-1; for example MAP_ANIM_ID_3b_00 (6) is entry 5: float island, sub
		/// 1, anim 0.
		/// </summary>
		public const int           MAP_ANIM_ID_01_00             = 1;
		public const int           MAP_ANIM_ID_01_01             = 2;
		public const int           MAP_ANIM_ID_03_00             = 3;
		public const int           MAP_ANIM_ID_03_01             = 4;
		public const int           MAP_ANIM_ID_03_02             = 5;
		public const int           MAP_ANIM_ID_3b_00             = 6;
		public const int           MAP_ANIM_ID_04_00             = 7;
		public const int           MAP_ANIM_ID_04_01             = 8;
		/// <summary>
		/// Transition codes returned by GetNeadToDoMapChange; they start at 1000 so they cannot be
		/// mistaken for the -1 "nothing to do" result or for a map ID.
		/// </summary>
		public const int           MAP_CHANGE_KINGDOM_TO_UNDER   = 1000;
		public const int           MAP_CHANGE_UNDER_TO_KINGDOM   = 1001;
		public const int           MAP_CHANGE_KINGDOM_TO_FLOAT   = 1002;
		public const int           MAP_CHANGE_FLOAT_TO_KINGDOM   = 1003;
		public const int           MAP_CHANGE_KINGDOM_TO_MAP04   = 1004;
		public const int           MAP_CHANGE_MAP04_TO_KINGDOM   = 1005;
		/// <summary>
		/// Values compared against MapAreaInfo.AreaState; only AREA_STATE_CLEAR is tested in this
		/// file.
		/// </summary>
		public const int           AREA_STATE_LOCK               = 1;
		public const int           AREA_STATE_UNLOCK             = 2;
		public const int           AREA_STATE_CLEAR              = 3;
		public enum                emElement : byte { UNKONWN = 0, FIRE, WATER, TREE, NONE, NUM_ELEMENT }
		public enum                emAttackType : byte { NORMAL = 0, SLASH, BITE, STAB, MAGIC, NUM_ATTACK_TYPE }
		public enum                emRace : int { UNKNOWN = 0, DEMIHUMAN, EIDOLON, BEAST, RICH, GOD, GEINI, ASMODIAN, DRAGON, NUM_RACE }
		public const float HOLD_TAP_TIME = 0.7f;
		public static class Layer
		{
			public const int Character     = 20;
			public const int Effect        = 21;
			public const int DemoCamera    = 22;
			public const int TopCamera     = 23;
			public const int HudEffect     = 25;
			public const int TalkCharacter = 26;
			public const int HideLayer     = 30;
		}
		/// <summary>
		/// Immutable map/sub-map/animation triple. The private parameterless constructor makes
		/// callers supply all three values.
		/// </summary>
		public class MapAnimInfo
		{
			private int m_map_id;
			private int m_map_sub_id;
			private int m_anim_idx;
			private MapAnimInfo() { }
			public MapAnimInfo( int id, int sub, int anim_idx ) {
				m_map_id = id;
				m_map_sub_id = sub;
				m_anim_idx = anim_idx;
			}
			public int MapId { get { return m_map_id; } }
			public int MapSubId { get { return m_map_sub_id; } }
			public int AnimIdx { get { return m_anim_idx; } }
		}
		#endregion

		#region Member
		/// <summary>
		/// Lookup table for map animations, indexed by anim ID minus one; reordering entries breaks
		/// that pairing with the MAP_ANIM_ID constants.
		/// </summary>
		public MapAnimInfo[]       m_map_anim_info      = new MapAnimInfo[]
		{
			new MapAnimInfo( BelratorGlobal.MAP_ID_KINGDOM,			0, 0 ),
			new MapAnimInfo( BelratorGlobal.MAP_ID_KINGDOM,			0, 1 ),
			new MapAnimInfo( BelratorGlobal.MAP_ID_FLOAT_ISLAND,	0, 0 ),
			new MapAnimInfo( BelratorGlobal.MAP_ID_FLOAT_ISLAND,	0, 1 ),
			new MapAnimInfo( BelratorGlobal.MAP_ID_FLOAT_ISLAND,	0, 2 ),
			new MapAnimInfo( BelratorGlobal.MAP_ID_FLOAT_ISLAND,	1, 0 ),
			new MapAnimInfo( BelratorGlobal.MAP_ID_MAP04_NAME,      0, 0 ),
			new MapAnimInfo( BelratorGlobal.MAP_ID_MAP04_NAME,      0, 1 ),
		};
		private bool               m_code103;
		private bool               m_code_opt_receive_btn;
		/// <summary>
		/// Version numbers start from AppEnvAlt values and can be overwritten later through AppVer,
		/// ProtocolVer and DataVer.
		/// </summary>
		private int                m_app_ver            = AppEnvAlt.AppVer;
		private int                m_protocol_ver       = AppEnvAlt.ProtoVer;
		private int                m_data_ver           = AppEnvAlt.DataVer;
		/// <summary>
		/// Language code used as a folder name in LoadPowerOnData, so it must be set before that
		/// call to affect which message bank loads.
		/// </summary>
		private string             m_setting_language   = "EN";
		/// <summary>
		/// Backing field for NetEmulation; writes go through the property so the request manager
		/// stays in step.
		/// </summary>
		private bool NetEmulation_ = false;
		public int SuspendAteamId;
		public string SuspendAteamCode;
		private CardData           m_infomation_card = null;
		public bool m_saw_info_hp_in_map = false;
		public long m_login_info_page_no;
		/// <summary>
		/// These sub-objects are created once with the singleton and exposed only through getters,
		/// so references that callers hold stay valid for the object's lifetime.
		/// </summary>
		private clDefineInfo       m_define_info        = new clDefineInfo();
		private clRuleInfo         m_rule_info          = new clRuleInfo();
		private clPlayerInfo       m_player_info        = new clPlayerInfo();
		private CardBox            m_card_box           = new CardBox();
		private clFriendInfo       m_friend_info        = new clFriendInfo();
		private clInStatusSceneInfo m_in_status_scene_info = new clInStatusSceneInfo();
		public long m_new_official_mes_num;
		public int m_laps = 0;
		public int m_dailyLoginBonusIndex = 0;
		public int m_AccumulationLoginTimes = 0;
		public List<LoginBonusScene.LoginBonusInfo> m_dailyLoginBonuslist = new List<LoginBonusScene.LoginBonusInfo>();
		public List<LoginBonusScene.LoginBonusInfo> m_accumLoginBonuslist = new List<LoginBonusScene.LoginBonusInfo>();
		/// <summary>
		/// Starts at -1 until a map ID is assigned.
		/// </summary>
		public int                 m_current_map_id     = -1;
		private clSummonInfo      m_summon_info        = new clSummonInfo();
		private BunnerAccessData   m_bunnerData = new BunnerAccessData();
		private GameSceneBase      m_current_scene;
		private clQGuiMainMenu     m_main_menu;
		/// <summary>
		/// Holds layouts that CreateStaticLayout preloads; its readiness is part of
		/// IsReadyStaticLayout.
		/// </summary>
		private PreLoadLayout      m_pre_load           = new PreLoadLayout();
		/// <summary>
		/// Shared bundle request queue, created on demand with capacity argument 150 by
		/// LoadLuaScript, LoadTableData and CreateStaticModel; IsReadyLuaScript drops it once it is
		/// idle.
		/// </summary>
		private AssetBundleRequests m_assetBundleRequests;
		/// <summary>
		/// Lua TextAssets keyed by "folder/assetName" as built in the LoadLuaScript completion
		/// callback.
		/// </summary>
		private System.Collections.Hashtable m_luaScript = new System.Collections.Hashtable();
		/// <summary>
		/// One-shot guard: once true, LoadPowerOnData returns false without reloading.
		/// </summary>
		private bool               m_powon_data_load;
		/// <summary>
		/// One-shot guard for LoadDataAfterLogin, also exposed through IsLoadDataAfterLogin.
		/// </summary>
		private bool               m_load_data_after_login;
		private clCharaModel       m_chara_model_10001;
		private clCharaModel       m_chara_model_10002;
		/// <summary>
		/// True only between a successful IsReadyStaticLayout and the next DeleteStaticLayout.
		/// </summary>
		private bool               m_init_static_layouts;
		private clQGuiPopWin01     m_qgui_pop_win_1;
		private clQGuiPopWin02     m_qgui_pop_win_2;
		private clQGuiPopWinSale   m_qgui_pop_win_sale;
		private clQGuiBackGroundOverlay m_qgui_overlay;
		private clQGuiMenuCaption  m_qgui_caption;
		private clQGuiBackGround   m_qgui_background;
		private clQGuiTalk         m_gui_talk_frame;
		private UnityEngine.GameObject m_talk_cam_01;
		public class BunnerAccessData {
			public int _type;
			public long _id;
		}
		#endregion


		#region Accessor
		/// <summary>
		/// Returns Platform.Blake() once each time MapBlake is set and clears the flag on the way
		/// out; every other read returns an empty string, so a second read without re-arming
		/// MapBlake gets nothing.
		/// </summary>
		public static string MapData
		{
			get
			{
				if (LanbeTix.Singleton<BelratorGlobal>.Instance.MapBlake)
				{
					LanbeTix.Singleton<BelratorGlobal>.Instance.MapBlake = false;
					return Platform.Blake();	
				}
				return string.Empty;
			}
		}

		/// <summary>バージョン取得</summary>
		public int AppVer {
			get {
				return m_app_ver;
			}
			set {
				m_app_ver = value;
			}
		}
		/// <summary>バージョン取得</summary>
		public int ProtocolVer 
		{
			get {
				return m_protocol_ver;
			}
			set {
				m_protocol_ver = value;
			}
		}
		/// <summary>バージョン取得</summary>
		public int DataVer {
			get {
				return m_data_ver;
			}
			set {
				m_data_ver = value;
			}
		}
		/// <summary>テスト資格か取得</summary>
		public bool Code103 {
			get {
				return m_code103;
			}
			set {
				m_code103 = value;
			}
		}
		/// <summary>コンティなどの受け取りボタン表示する?</summary>
		public bool Code_Opt_Receive {
			get {
				return m_code_opt_receive_btn;
			}
			set {
				m_code_opt_receive_btn = value;
			}
		}
		/// <summary>設定言語</summary>
		public string SettingLanguage 
		{
			get {
				return m_setting_language;
			}
			set {
				m_setting_language = value;
			}
		}

		/// <summary>
		/// Reads always give 0 and writes are discarded.
		/// </summary>
		public int DebugMode {
			get { return 0; }
			set { }
		}
		public bool NetEmulation
		{
			get { return NetEmulation_; }
			// Mirrors the value into UrlRequestManager.Emulation so both stay the same.
			set { NetEmulation_ = value; LanbeTix.Net.UrlRequestManager.Instance.Emulation = value; }
		}
		#endregion

		/// <summary>
		/// Returns the first map animation still to be played for this map, or -1. Conditions are
		/// tested in a fixed priority order and the first unmet animation wins. The area list is
		/// read at fixed positions (3, 4, 5), so it must hold at least six entries for these maps.
		/// Example for the kingdom: area 5 is clear but IsMapAnimEnd(1) is already true,
		/// IsApperIslandDrama() is true and IsMapAnimEnd(2) is false, so the result is
		/// MAP_ANIM_ID_01_01 (2). The underground map never yields an animation.
		/// </summary>
		public int GetNeadToDoMapAnimId( int mapId, int subId, List<LandeLor.Net.QuestMap.Response.MapAreaInfo> mapAreaInfoList )
		{
			switch( mapId ) {
			case MAP_ID_KINGDOM:
				// Area index 5 being clear unlocks the first kingdom animation.
				if( mapAreaInfoList[ 5 ].AreaState == AREA_STATE_CLEAR ) {
					if( LanbeTix.Singleton<clSaveData>.Instance.IsMapAnimEnd( MAP_ANIM_ID_01_00 ) == false ) {
						return MAP_ANIM_ID_01_00;
					}
				}
				// This flag is set by GetNeadToDoMapChange when leaving the underground, which
				// links the two methods.
				if ( LanbeTix.Singleton<clSaveData>.Instance.IsApperIslandDrama() == true ) {
					if( LanbeTix.Singleton<clSaveData>.Instance.IsMapAnimEnd( MAP_ANIM_ID_01_01 ) == false ) {
						return MAP_ANIM_ID_01_01;
					}
				}
				break;
			case MAP_ID_UNDER_GROUND:
				break;
			case MAP_ID_FLOAT_ISLAND:
				// Sub-map 0 checks areas 3, 4 and 5 in turn; any other sub ID only checks the
				// single 3b animation and ignores the area list.
				if( subId == 0 ) {
					if( mapAreaInfoList[ 3 ].AreaState == AREA_STATE_CLEAR ) {
						if( LanbeTix.Singleton<clSaveData>.Instance.IsMapAnimEnd( MAP_ANIM_ID_03_00 ) == false ) {
							return MAP_ANIM_ID_03_00;
						}
					}
					if( mapAreaInfoList[ 4 ].AreaState == AREA_STATE_CLEAR ) {
						if( LanbeTix.Singleton<clSaveData>.Instance.IsMapAnimEnd( MAP_ANIM_ID_03_01 ) == false ) {
							return MAP_ANIM_ID_03_01;
						}
					}
					if( mapAreaInfoList[ 5 ].AreaState == AREA_STATE_CLEAR ) {
						if( LanbeTix.Singleton<clSaveData>.Instance.IsMapAnimEnd( MAP_ANIM_ID_03_02 ) == false ) {
							return MAP_ANIM_ID_03_02;
						}
					}
				} else {
					if( LanbeTix.Singleton<clSaveData>.Instance.IsMapAnimEnd( MAP_ANIM_ID_3b_00 ) == false ) {
						return MAP_ANIM_ID_3b_00;
					}
				}
				break;
			case MAP_ID_MAP04_NAME:
				if( mapAreaInfoList[ 4 ].AreaState == AREA_STATE_CLEAR ) {
					if( LanbeTix.Singleton<clSaveData>.Instance.IsMapAnimEnd( MAP_ANIM_ID_04_00 ) == false ) {
						return MAP_ANIM_ID_04_00;
					}
				}
				if( mapAreaInfoList[ 5 ].AreaState == AREA_STATE_CLEAR ) {
					if( LanbeTix.Singleton<clSaveData>.Instance.IsMapAnimEnd( MAP_ANIM_ID_04_01 ) == false ) {
						return MAP_ANIM_ID_04_01;
					}
				}

				break;
			}
			return -1;
		}

		/// <summary>
		/// Decides whether the player must be moved to another map, returning a MAP_CHANGE code or
		/// -1. For the kingdom and underground "all areas clear" is computed over the whole list,
		/// so an empty list counts as all clear. Kingdom priorities: underground not yet entered,
		/// then float island once animation 01_01 has ended, then map 04 once tutorial 27 has
		/// ended. The float island reads index 6, so its list needs at least seven entries. Calling
		/// this can change save data.
		/// </summary>
		public int GetNeadToDoMapChange( int mapId, int subId, List<LandeLor.Net.QuestMap.Response.MapAreaInfo> mapAreaInfoList )
		{
			bool canGo = true;
			switch( mapId ) {
			case MAP_ID_KINGDOM:
				// The loop has no early exit; one non-clear area is enough to keep canGo false.
				for( int j = 0; j < mapAreaInfoList.Count; j++ ) {
					if( mapAreaInfoList[ j ].AreaState != AREA_STATE_CLEAR ) {
						canGo = false;
					}
				}
				if( canGo == true ) {
					if( LanbeTix.Singleton<clSaveData>.Instance.IsMapInEnd( MAP_ID_UNDER_GROUND ) == false ) {
						return MAP_CHANGE_KINGDOM_TO_UNDER;
					}
				}

				if( LanbeTix.Singleton<clSaveData>.Instance.IsMapAnimEnd( MAP_ANIM_ID_01_01 ) == true ) {
					if( LanbeTix.Singleton<clSaveData>.Instance.IsMapInEnd( MAP_ID_FLOAT_ISLAND ) == false ) {
						return MAP_CHANGE_KINGDOM_TO_FLOAT;
					}
				}

				if( LanbeTix.Singleton<clSaveData>.Instance.IsEndTutorial ( 27 ) == true ) {
					if( LanbeTix.Singleton<clSaveData>.Instance.IsMapInEnd( MAP_ID_MAP04_NAME ) == false ) {
						return MAP_CHANGE_KINGDOM_TO_MAP04;
					}
				}

				break;
			case MAP_ID_UNDER_GROUND:
				for( int i = 0; i < mapAreaInfoList.Count; i++ ) {
					if( mapAreaInfoList[ i ].AreaState != AREA_STATE_CLEAR ) {
						canGo = false;
					}
				}
				// First completion of the underground: the island-drama flag is set and saved
				// before returning, and GetNeadToDoMapAnimId later uses it to trigger animation
				// 01_01 on the kingdom map.
				if( canGo == true ) {
					if( LanbeTix.Singleton<clSaveData>.Instance.IsMapAnimEnd( MAP_ANIM_ID_01_01 ) == false ) {
						LanbeTix.Singleton<clSaveData>.Instance.SetApperIslandDrama( true );
						// Export runs before returning so the flag persists even if the transition
						// is interrupted.
						LanbeTix.Singleton<clSaveData>.Instance.Export();
						return MAP_CHANGE_UNDER_TO_KINGDOM;
					}
				}
				// Once the drama flag is set, every later call for the underground returns the
				// transition back to the kingdom.
				if( LanbeTix.Singleton<clSaveData>.Instance.IsApperIslandDrama() == true ) {
					return MAP_CHANGE_UNDER_TO_KINGDOM;
				}
				break;
			case MAP_ID_FLOAT_ISLAND:
				// Leaving the float island depends only on area 6 and on map 04 not having been
				// entered.
				if( mapAreaInfoList[ 6 ].AreaState == AREA_STATE_CLEAR ) {
					if( LanbeTix.Singleton<clSaveData>.Instance.IsMapInEnd( MAP_ID_MAP04_NAME ) == false ) {
						return MAP_CHANGE_FLOAT_TO_KINGDOM;
					}
				}
				break;
			}

			return -1;
		}
		public clDefineInfo Define {
			get {
				return m_define_info;
			}
		}
		public clRuleInfo Rule {
			get {
				return m_rule_info;
			}
		}
		public clPlayerInfo PlayerInfo {
			get {
				return m_player_info;
			}
		}
		public CardBox CardBox {
			get {
				return m_card_box;
			}
		}
		public clFriendInfo FriendInfo {
			get {
				return m_friend_info;
			}
		}
		public clInStatusSceneInfo InStatusSceneInfo {
			get {
				return m_in_status_scene_info;
			}
		}

		public CardData InfomationCard{
			get{
				return m_infomation_card;
			}
			set{
				m_infomation_card = value;
			}
		}

		public CardData PowerUpCard
		{
			get;
			set;
		}
		public List<CardData> PowerUpMaterials
		{
			get;
			set;
		}
		public CardData EvolCard
		{
			get;
			set;
		}
		public List<CardData> SaleCard
		{
			get;
			set;
		}

		/// <summary>
		/// Builds the notice page URL from m_login_info_page_no. With Code103 set, "/info/" is
		/// inserted after the staging base. Otherwise the number is appended straight to
		/// InformationBaseUrl with no separator added, e.g. page 12 gives InformationBaseUrl +
		/// "12.html".
		/// </summary>
		public string InformationUrl {
			get {
				string url = string.Empty;
				if ( this.Code103 == true ) {
					url = AppEnvAlt.ResBaseUrl_Staging_na + "/info/" + this.m_login_info_page_no.ToString() + ".html";
				}
				else {
					url = AppEnvAlt.InformationBaseUrl + this.m_login_info_page_no.ToString() + ".html";
				}
				return url;
			}
		}

		/// <summary>
		/// Per-monster values derived at load time, stored parallel to m_monsterDataTable by index.
		/// </summary>
		public class stMonsterListSecond{
			public int      m_max_rarity;
		}
		//--------------------------------------------------
		private ExcelDataStructure.stMonsterList[]  m_monsterDataTable;
		private stMonsterListSecond[]               m_monsterDataSecondTable;

		public ExcelDataStructure.stMonsterList[] MonsterTable{
			get{
				return m_monsterDataTable;
			}
		}

		public stMonsterListSecond[] MonsterSecondTable{
			get{
				return m_monsterDataSecondTable;
			}
		}

		/// <summary>
		/// Monster IDs map to rows by their remainder after 10000, e.g. 10023 reads row 23. Returns
		/// -1 when the table is not loaded or the row is out of range; negative IDs give negative
		/// remainders in C# and are caught by the &lt; 0 test.
		/// </summary>
		public int GetMonsterRarityMax(int monster_id)
		{
			int     table_index = monster_id % 10000;

			if(m_monsterDataSecondTable == null || table_index < 0 || table_index >= m_monsterDataSecondTable.Length){
				return -1;
			}
			return m_monsterDataSecondTable[table_index].m_max_rarity;
		}

		/// <summary>
		/// Loads the monster table and, for each row, walks its m_ahead_evolve_id chain (also taken
		/// mod 10000) to record the highest rarity along that evolution line. Example: row 5 has
		/// rarity 3 and points to 10007; row 7 has rarity 4 and points to 0, so row 5 stores 4. The
		/// walk only stops at a link whose remainder is 0, and each link must index an existing
		/// row. Returns false only when the asset is null, which leaves any earlier tables in
		/// place.
		/// </summary>
		private bool SetMonsterList( UnityEngine.TextAsset textasset )
		{
			bool ret = false;
			if( textasset != null ) {
				m_monsterDataTable = ExcelDataStructure.stMonsterList.Create(textasset.bytes);
				m_monsterDataSecondTable = new stMonsterListSecond[m_monsterDataTable.Length];
				for (int i = 0; i < m_monsterDataTable.Length; ++i){
					m_monsterDataSecondTable[i] = new stMonsterListSecond();
					int     max_rarity = m_monsterDataTable[i].m_rarity;
					uint    ahead_evol_id = m_monsterDataTable[i].m_ahead_evolve_id % 10000;

					while (ahead_evol_id != 0)
					{
						if (max_rarity < m_monsterDataTable[ahead_evol_id].m_rarity)
						{
							max_rarity = m_monsterDataTable[ahead_evol_id].m_rarity;
						}
						ahead_evol_id = m_monsterDataTable[ahead_evol_id].m_ahead_evolve_id % 10000;
					}
					m_monsterDataSecondTable[i].m_max_rarity = max_rarity;
				}
				ret = true;
			}
			return ret;
		}
		
		/// <summary>
		/// Same remainder-based row lookup as GetMonsterRarityMax; returns null instead of throwing
		/// on an unloaded table or a bad index.
		/// </summary>
		public ExcelDataStructure.stMonsterList GetExcelMonsterData(int monster_id)
		{
			int table_index = monster_id % 10000;
			if( m_monsterDataTable == null || table_index < 0 || table_index >= m_monsterDataTable.Length ){
				return null;
			}
			return m_monsterDataTable[ table_index ];
		}
		/// <summary>
		/// Reads Length directly, so the monster table must already be loaded.
		/// </summary>
		public int GetExcelMonsterDataNum()
		{
			return m_monsterDataTable.Length;
		}
		//--------------------------------------------------
		private ExcelDataStructure.stAbility[]          m_AbilityTable;

		public ExcelDataStructure.stAbility[] AbilityTable {
			get {
				return m_AbilityTable;
			}
		}
		/// <summary>
		/// Like every Set*Table method here, this returns false only for a null asset;
		/// TableDataLoadCB logs that case.
		/// </summary>
		private bool SetAbilityTable( UnityEngine.TextAsset textasset )
		{
			bool ret = false;
			if( textasset != null ) {
				m_AbilityTable = ExcelDataStructure.stAbility.Create( textasset.bytes );
				ret = true;
			}
			return ret;
		}
		/// <summary>
		/// Linear search on m_id, unlike monsters which are indexed by ID; returns the first match
		/// or null. AbilityTable must be loaded.
		/// </summary>
		public ExcelDataStructure.stAbility FindAbility(int ability_id)
		{
			for (int i = 0; i < AbilityTable.Length; ++i)
			{
				if (AbilityTable[i].m_id == ability_id)
				{
					return AbilityTable[i];
				}
			}
			return null;
		}

		//--------------------------------------------------
		private ExcelDataStructure.stQuickMagicTable[]  m_QuickMagicTable;

		public ExcelDataStructure.stQuickMagicTable[] QuickMagicTable {
			get {
				return m_QuickMagicTable;
			}
		}
		private bool SetQuickMagicTable( UnityEngine.TextAsset textasset )
		{
			bool ret = false;
			if( textasset != null ) {
				m_QuickMagicTable = ExcelDataStructure.stQuickMagicTable.Create( textasset.bytes );
				ret = true;
			}
			return ret;
		}
		/// <summary>
		/// Finds the charge magic row by m_id, looks up message "cm_com_" + its comment ID in the
		/// "Cm_comment" bank, then passes the text and the row's five parameters to
		/// TextReplace.Num. Example: comment ID 3 gives key "cm_com_3". An unknown ID returns the
		/// readable text "not found : " + id instead of null.
		/// </summary>
		public string CreateChargeMagicComment( int id )
		{
			ExcelDataStructure.stChargeMagicPcTable[] ChargeMagicTable = LanbeTix.Singleton<BelratorGlobal>.Instance.ChargeMagicTablePlayer;
			for( int i = 0; i < ChargeMagicTable.Length; i++ ) {
				if( ChargeMagicTable[ i ].m_id == id ) {
					string baseMsg = LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage ( "Cm_comment",  "cm_com_" + ChargeMagicTable[ i ].m_comment_id );
					return LanbeTix.Singleton<TextReplace>.Instance.Num ( baseMsg, ChargeMagicTable[ i ].m_param_1, ChargeMagicTable[ i ].m_param_2, ChargeMagicTable[ i ].m_param_3, ChargeMagicTable[ i ].m_param_4, ChargeMagicTable[ i ].m_param_5 );
				}
			}
			return "not found : " + id;
		}
		/// <summary>
		/// Same pattern as CreateChargeMagicComment using the "Qm_comment" bank and "qm_com_" keys.
		/// </summary>
		public string CreateQuickMagicComment( int id )
		{
			ExcelDataStructure.stQuickMagicTable[] QuickMagicTable = LanbeTix.Singleton<BelratorGlobal>.Instance.QuickMagicTable;
			for( int i = 0; i < QuickMagicTable.Length; i++ ) {
				if( QuickMagicTable[ i ].m_id == id ) {
					string baseMsg = LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage ( "Qm_comment",  "qm_com_" + QuickMagicTable[ i ].m_comment_id );
					return LanbeTix.Singleton<TextReplace>.Instance.Num ( baseMsg, QuickMagicTable[ i ].m_param_1, QuickMagicTable[ i ].m_param_2, QuickMagicTable[ i ].m_param_3, QuickMagicTable[ i ].m_param_4, QuickMagicTable[ i ].m_param_5 );
				}
			}
			return "not found : " + id;
		}
		/// <summary>
		/// Same pattern using the "Ab_comment" bank and "ab_com_" keys.
		/// </summary>
		public string CreateAbilityComment( int id )
		{
			ExcelDataStructure.stAbility[] AbilityTable = LanbeTix.Singleton<BelratorGlobal>.Instance.AbilityTable;
			for( int i = 0; i < AbilityTable.Length; i++ ) {
				if( AbilityTable[ i ].m_id == id ) {
					string baseMsg = LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage ( "Ab_comment",  "ab_com_" + AbilityTable[ i ].m_comment_id );
					return LanbeTix.Singleton<TextReplace>.Instance.Num ( baseMsg, AbilityTable[ i ].m_param_1, AbilityTable[ i ].m_param_2, AbilityTable[ i ].m_param_3, AbilityTable[ i ].m_param_4, AbilityTable[ i ].m_param_5 );
				}
			}
			return "not found : " + id;
		}

		/// <summary>
		/// Maps rarity to a frame style: 0–2 give 0, 3–4 give 1, 5–9 give 2; any value outside 0–9,
		/// including negatives, falls through to 0.
		/// </summary>
		public int Rarity2FrameType(int rality)
		{
			int frameType = 0;
			switch (rality)
			{
				case 0:
				case 1:
				case 2:
					frameType = 0;
					break;
				case 3:
				case 4:
					frameType = 1;
					break;
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
					frameType = 2;
					break;
			}
			return frameType;
		}

		/// <summary>
		/// Only monsters carry a rarity here; every other item type, and a monster ID with no row,
		/// gives 0.
		/// </summary>
		public int GetItemRarity(int itemType, int itemId)
		{
			int rarity = 0;
			switch(itemType)
			{
				case (int)ItemType.Monster:
					var data = GetExcelMonsterData(itemId);
					if (data != null)
						rarity = data.m_rarity;
					break;
				default:
					rarity = 0;
					break;
			}
			return rarity;
		}

		/// <summary>
		/// Builds a display name. Monster names are stored as fixed-width UTF-8 bytes, so trailing
		/// NUL padding is trimmed before the text is used as a key into the "Monster_name" bank.
		/// Medals and items use keys "item_2_" and "item_3_" plus the ID, e.g. medal 5 becomes
		/// "item_2_5". Unknown types or monsters get a placeholder string.
		/// </summary>
		public string GetItemName(int itemType, int itemId)
		{
			string name;
			switch (itemType)
			{
				case (int)ItemType.Monster:
					var data = GetExcelMonsterData(itemId);
					if (data != null)
					{
						name = Encoding.UTF8.GetString(data.m_name_msg_id);
						name = name.TrimEnd(new char[] { '\0' });
						name = MessageManager.Instance.GetMessage("Monster_name", name);
					}
					else
					{
						name = "(Unknown Character)";
					}
					break;
				case (int)ItemType.Medal:
					name = MessageManager.Instance.GetMessage("Item_name", "item_2_" + itemId.ToString());
					break;
				case (int)ItemType.Item:
					name = MessageManager.Instance.GetMessage("Item_name", "item_3_" + itemId.ToString());
					break;
				default:
					name = "(Unknown Item)";
					break;
			}
			return name;
		}

		//--------------------------------------------------
		private ExcelDataStructure.stChargeMagicPcTable[] m_ChargeMagicTablePlayer;
		private ExcelDataStructure.stChargeMagicEnTable[] m_ChargeMagicTableEnemy;

		public ExcelDataStructure.stChargeMagicPcTable[] ChargeMagicTablePlayer {
			get {
				return m_ChargeMagicTablePlayer;
			}
		}
		private bool SetChargeMagicPcTable( UnityEngine.TextAsset textasset )
		{
			bool ret = false;
			if( textasset != null ) {
				m_ChargeMagicTablePlayer = ExcelDataStructure.stChargeMagicPcTable.Create( textasset.bytes );
				ret = true;
			}
			return ret;
		}

		public ExcelDataStructure.stChargeMagicEnTable[] ChargeMagicTableEnemy {
			get {
				return m_ChargeMagicTableEnemy;
			}
		}
		private bool SetChargeMagicEnTable( UnityEngine.TextAsset textasset )
		{
			bool ret = false;
			if( textasset != null ) {
				m_ChargeMagicTableEnemy = ExcelDataStructure.stChargeMagicEnTable.Create( textasset.bytes );
				ret = true;
			}
			return ret;
		}
		//--------------------------------------------------
		private ExcelDataStructure.stMonstDispOffset[] m_MonstDispOffsetTable;
		private ExcelDataStructure.stCharaDispOffset[] m_CharaDispOffsetTable;

		public ExcelDataStructure.stMonstDispOffset[] MonstDispOffset {
			get {
				return m_MonstDispOffsetTable;
			}
		}
		public ExcelDataStructure.stCharaDispOffset[] CharaDispOffset {
			get {
				return m_CharaDispOffsetTable;
			}
		}
		private bool SetMonstDispOffsetTable( UnityEngine.TextAsset textasset )
		{
			bool ret = false;
			if( textasset != null ) {
				m_MonstDispOffsetTable = ExcelDataStructure.stMonstDispOffset.Create( textasset.bytes );
				ret = true;
			}
			return ret;
		}
		private bool SetCharaDispOffsetTable( UnityEngine.TextAsset textasset )
		{
			bool ret = false;
			if( textasset != null ) {
				m_CharaDispOffsetTable = ExcelDataStructure.stCharaDispOffset.Create( textasset.bytes );
				ret = true;
			}
			return ret;
		}
		//--------------------------------------------------
		private ExcelDataStructure.stgrowupList[]  m_growupListTableR1;
		private ExcelDataStructure.stgrowupList[]               m_growupListTableR2;
		private ExcelDataStructure.stgrowupList[]               m_growupListTableR3;
		private ExcelDataStructure.stgrowupList[]               m_growupListTableR4;
		private ExcelDataStructure.stgrowupList[]               m_growupListTableR5;
		private bool SetGrowupListTableR1( UnityEngine.TextAsset textasset )
		{
			bool ret = false;
			if( textasset != null ) {
				m_growupListTableR1 = ExcelDataStructure.stgrowupList.Create( textasset.bytes );
				ret = true;
			}
			return ret;
		}
		private bool SetGrowupListTableR2( UnityEngine.TextAsset textasset )
		{
			bool ret = false;
			if( textasset != null ) {
				m_growupListTableR2 = ExcelDataStructure.stgrowupList.Create( textasset.bytes );
				ret = true;
			}
			return ret;
		}
		private bool SetGrowupListTableR3( UnityEngine.TextAsset textasset )
		{
			bool ret = false;
			if( textasset != null ) {
				m_growupListTableR3 = ExcelDataStructure.stgrowupList.Create( textasset.bytes );
				ret = true;
			}
			return ret;
		}
		private bool SetGrowupListTableR4( UnityEngine.TextAsset textasset )
		{
			bool ret = false;
			if( textasset != null ) {
				m_growupListTableR4 = ExcelDataStructure.stgrowupList.Create( textasset.bytes );
				ret = true;
			}
			return ret;
		}
		private bool SetGrowupListTableR5 ( UnityEngine.TextAsset textasset )
		{
			bool ret = false;
			if( textasset != null ) {
				m_growupListTableR5 = ExcelDataStructure.stgrowupList.Create( textasset.bytes );
				ret = true;
			}
			return ret;
		}
		//--------------------------------------------------
		private ExcelDataStructure.stRarityRate[]  m_RarityRateList;
		public ExcelDataStructure.stRarityRate[] RarityList {
			get {
				return m_RarityRateList;
			}
		}
		private bool SetRarityRateList (UnityEngine.TextAsset textasset)
		{
			bool ret = false;
			if (textasset != null)
			{
				m_RarityRateList = ExcelDataStructure.stRarityRate.Create(textasset.bytes);
				ret = true;
			}
			return ret;
		}

		/// <summary>
		/// Returns HP for a monster at a level, or 0 when CheckLevel rejects the level. The rarity
		/// picks a growth table, the monster's m_grow_up_type_no picks one of three rate columns,
		/// and rate/10000 interpolates linearly between Lv1 and LvMax HP. Example: Lv1 100, LvMax
		/// 500, rate 2500 gives t 0.25 and 100*0.75 + 500*0.25 = 200. A rarity outside 1–5 or a
		/// type outside 1–3 leaves rate 0, which yields Lv1 HP. The float result is truncated
		/// toward zero.
		/// </summary>
		public int CalcMonsterHp( int monster_id, int level )
		{
			if( CheckLevel( monster_id, level ) == false ) {
				return 0;
			}
			int			table_index = monster_id % 10000;
			ExcelDataStructure.stgrowupList[] growupListTable = null;
			switch( m_monsterDataTable[table_index].m_rarity ) {
			case 1:
				growupListTable = m_growupListTableR1;
				break;
			case 2:
				growupListTable = m_growupListTableR2;
				break;
			case 3:
				growupListTable = m_growupListTableR3;
				break;
			case 4:
				growupListTable = m_growupListTableR4;
				break;
			case 5:
				growupListTable = m_growupListTableR5;
				break;
			default:
				break;
			}
			int		rate = 0;
			if (growupListTable != null && level - 1 >= growupListTable.Length){
			}
			// With no growth table the switch key is forced to 0, so the rate columns are never
			// read from a null array.
			switch( growupListTable == null ? 0 : m_monsterDataTable[ table_index ].m_grow_up_type_no ) {
			case 1:
				rate = growupListTable[ level - 1 ].m_rate_1;
				break;
			case 2:
				rate = growupListTable[ level - 1 ].m_rate_2;
				break;
			case 3:
				rate = growupListTable[ level - 1 ].m_rate_3;
				break;
			default:
				break;
			}
			float		randt = rate / 10000.0f;
			float		hp = m_monsterDataTable[ table_index ].m_Lv1_HP * ( 1.0f - randt ) + m_monsterDataTable[ table_index ].m_LvMax_HP * randt;

			return (int)hp;
		}
		
		/// <summary>
		/// Same growth-table interpolation as CalcMonsterHp, applied to the Lv1 and LvMax attack
		/// values.
		/// </summary>
		public int CalcMonsterAtk( int monster_id, int level )
		{
			if( CheckLevel( monster_id, level ) == false ) {
				return 0;
			}
			int			table_index = monster_id % 10000;
			ExcelDataStructure.stgrowupList[] growupListTable = null;
			switch( m_monsterDataTable[table_index].m_rarity ) {
			case 1:
				growupListTable = m_growupListTableR1;
				break;
			case 2:
				growupListTable = m_growupListTableR2;
				break;
			case 3:
				growupListTable = m_growupListTableR3;
				break;
			case 4:
				growupListTable = m_growupListTableR4;
				break;
			case 5:
				growupListTable = m_growupListTableR5;
				break;
			default:
				break;
			}
			int		rate = 0;
			if (growupListTable != null && level - 1 >= growupListTable.Length){
			}
			switch( growupListTable == null ? 0 : m_monsterDataTable[ table_index ].m_grow_up_type_no ) {
			case 1:
				rate = growupListTable[ level - 1 ].m_rate_1;
				break;
			case 2:
				rate = growupListTable[ level - 1 ].m_rate_2;
				break;
			case 3:
				rate = growupListTable[ level - 1 ].m_rate_3;
				break;
			default:
				break;
			}
			float		randt = rate / 10000.0f;
			float		atk = m_monsterDataTable[ table_index ].m_Lv1_Atk * ( 1.0f - randt ) + m_monsterDataTable[ table_index ].m_LvMax_Atk * randt;

			return (int)atk;
		}
		/// <summary>
		/// Accepts levels from 1 up to the row count of the growth table for the monster's rarity;
		/// for example, rarity 3 with a 30-row table rejects level 31. Rarities outside 1–5 only
		/// need level &gt; 0. The monster row is indexed without a range check, so the ID must map
		/// to a loaded row, and the growth table for that rarity must be loaded.
		/// </summary>
		public bool CheckLevel( int monster_id, int level )
		{
			bool ret = true;
			int			table_index = monster_id % 10000;
			switch( m_monsterDataTable[ table_index ].m_rarity ) {
			case 1:
				if( level > m_growupListTableR1.Length ) {
					ret = false;
				}
				break;
			case 2:
				if( level > m_growupListTableR2.Length ) {
					ret = false;
				}
				break;
			case 3:
				if( level > m_growupListTableR3.Length ) {
					ret = false;
				}
				break;
			case 4:
				if( level > m_growupListTableR4.Length ) {
					ret = false;
				}
				break;
			case 5:
				if( level > m_growupListTableR5.Length ) {
					ret = false;
				}
				break;
			default:
				break;
			}
			if( level <= 0 ) {
				ret = false;
			}
			if( !ret ) {
			}
			return ret;
		}
		/// <summary>
		/// Fixed level caps per rarity; they come from this switch, not from growth table lengths,
		/// and any unlisted rarity caps at 99.
		/// </summary>
		public int GetMaxLevel( int rarity )
		{
			switch( rarity ) {
			case 1:
				return 10;
			case 2:
				return 20;
			case 3:
				return 30;
			case 4:
				return 50;
			case 5:
				return 90;
			case 6:
				return 99;
			default:
				return 99;
			}
		}

		public IconTextureManager GetIconTextureManager()
		{
			return LanbeTix.Singleton<IconTextureManager>.Instance;
		}

		#region UI

		/// <summary>現在表示中の画面</summary>
		public GameSceneBase CurrentScene {
			get {
				return m_current_scene;
			}
			set {
				m_current_scene = value;
			}
		}

		public clSummonInfo SummonInfo
		{
			get
			{
				return m_summon_info;
			}
		}

		public clQGuiMainMenu MainMenu
		{
			get { return m_main_menu; }
		}

		public BunnerAccessData BunnerData
		{
			get { return m_bunnerData; }
		}

		/// <summary>
		/// Creates the persistent main menu once and returns true. If it already exists, it only
		/// rebinds the button callback to the current scene and returns false. CurrentScene should
		/// be set first because the callback wraps it. ManagerCanDestroy = false is set before
		/// Load.
		/// </summary>
		public bool CreateMainMenu() {
			if( m_main_menu != null ) {
				this.SetCurrentCallback( m_current_scene );
				return false;
			}
			m_main_menu = new clQGuiMainMenu(PostRenderManager.emGuiLayer.MAIN_MENU);
			m_main_menu.ManagerCanDestroy = false;
			m_main_menu.Load();
			this.SetCurrentCallback( m_current_scene );
			return true;
		}

		/// <summary>
		/// Does nothing when no menu exists.
		/// </summary>
		public void SetMainMenuEnableTouchCheck( bool flag ) 
		{
			if( m_main_menu == null ) {
				return;
			}
			m_main_menu.EnableTouchCheck( flag, true );
		}
		
		/// <summary>
		/// Each player value is written back unchanged, so any visible effect comes from the
		/// clPlayerInfo members' assignment logic, not from new data. Returns early without a menu.
		/// </summary>
		public void UpdateMainMenu() {
			if( m_main_menu == null ) {
				return;
			}
			m_player_info.Level = m_player_info.Level;
			m_player_info.Exp = m_player_info.Exp;
			m_player_info.Coin = m_player_info.Coin;
			m_player_info.MpNow = m_player_info.MpNow;
			m_player_info.MpRecvTime = m_player_info.MpRecvTime;
			m_player_info.Jems = m_player_info.Jems;
			m_player_info.FriendPoints = m_player_info.FriendPoints;
		}
		
		/// <summary>
		/// Nulls the field after Delete so CreateMainMenu will build a fresh menu next time.
		/// </summary>
		public void DeleteMainMenu() {
			if( m_main_menu != null ) {
				m_main_menu.Delete();
				m_main_menu = null;
			}
		}

		/// <summary>
		/// Needs an existing menu; a new MenuButtonCallback replaces the previous delegate each
		/// call.
		/// </summary>
		public void SetCurrentCallback( GameSceneBase current ) {
			m_main_menu.SetDelegate( new MenuButtonCallback( current ) );
		}

		/// <summary>
		/// Needs an existing menu; there is no null check here.
		/// </summary>
		public bool GetMainMenuEnableTouchCheckState() 
		{
			return m_main_menu.GetSettingEnableTouchCheck();
		}

		/// <summary>
		/// Routes main-menu button releases to the owning scene's Lua function named
		/// "MenuButtonCallback".
		/// </summary>
		protected internal class MenuButtonCallback : InputDelegate
		{
			public MenuButtonCallback( MainSceneBase parent ) : base( parent )
			{
			}

			/// <summary>
			/// The first parameter is turned into a button ID through ToString and int.Parse, so a
			/// non-numeric value throws. The enter sound plays only when the scene has the Lua
			/// function. Always returns false.
			/// </summary>
			public override bool OffEdgeFunc( params object[] param )
			{
				GameSceneBase scene = (GameSceneBase)ParentScene;
				if( scene != null && param.Length >= 1 ) {
					int buttonId = int.Parse( param[ 0 ].ToString() );
					LuaFunction func = scene.GetCommonFunction( "MenuButtonCallback" );
					if( func != null ) {
						GameManager.Instance.SoundManager.PlaySE( SoundManager.eSoundID.SE_ENTER, false );
						func.Call( new object[] { buttonId } );
					}
				}
				return false;
			}
		}

		public PreLoadLayout PreLoad
		{
			get { return m_pre_load; }
		}

		/// <summary>
		/// A group of layouts created together and polled as one for readiness.
		/// </summary>
		public class PreLoadLayout
		{
			private List< clQGuiBase > m_list;
			public PreLoadLayout()
			{

			}

			/// <summary>
			/// Replaces the list with new layout objects and starts CacheXml on each; readiness is
			/// then polled through IsReady.
			/// </summary>
			public void Create()
			{
				m_list = new List< clQGuiBase >();
				m_list.Add( new clQGuiSummonMenu() );
				m_list.Add( new clQGuiSummonMenuButton_S() );
				m_list.Add( new clQGuiSummonMenuButton_M() );
				m_list.Add( new clQGuiSummonMenuButton_L() );
				m_list.Add( new clQGuiTorophy() );
				m_list.Add( new clQGuiTorophyList() );
				m_list.Add(new clQGuiLoginBonus(PostRenderManager.emGuiLayer.POPUP4));
				m_list.Add(new clQGuiGiftBox(PostRenderManager.emGuiLayer.POPUP4));
				m_list.Add( new clQGuiListPanel_Gift() );
				m_list.Add( new clQGuiTalkSkipButton() );
				m_list.Add( new clQGuiTutorialArrowDown() );
				m_list.Add( new clQGuiTutorialArrowUp() );
				m_list.Add( new clQGuiTutorialFingerDown(false) );
				m_list.Add( new clQGuiTutorialFingerUp(false) );
				m_list.Add( new clQGuiTutorialCategory() );
				m_list.Add( new clQGuiCharacter() );

				int i;
				for ( i = 0; i < m_list.Count; i++ ) {
					m_list[ i ].CacheXml();
				}
			}
			/// <summary>
			/// A null list, before Create or after Delete, counts as ready; otherwise every layout
			/// must report ready.
			/// </summary>
			public bool IsReady()
			{
				if( m_list == null ) {
					return true;
				}
				for ( int i = 0; i < m_list.Count; i++ ) {
					if( m_list[ i ].IsReady() == false ) {
						return false;
					}
				}
				return true;
			}

			/// <summary>
			/// Must follow Create, since it walks the list without a null check; afterwards the
			/// list is null so IsReady reports true.
			/// </summary>
			public void Delete()
			{
				for ( int i = 0; i < m_list.Count; i++ ) {
					m_list[ i ].Delete();
				}
				m_list.Clear();
				m_list = null;
			}
		}
		#endregion

		#region AssetBundleFileName
		/// <summary>
		/// Queues the given Lua bundles on the shared request object and reports progress through
		/// AssetBundleProgress. In the completion callback the first dot-separated part of the
		/// bundle name becomes the folder: "Lua_common" maps to "Lua/", others have underscores
		/// turned into slashes. For example, "Lua_MyMenu_Friend.xab" stores its scripts under
		/// "Lua/MyMenu/Friend/" + asset name. Non-TextAsset objects are skipped, and a repeated key
		/// overwrites the earlier script.
		/// </summary>
		public void LoadLuaScript( string[] luaFiles )
		{
			if( m_assetBundleRequests == null ) {
				m_assetBundleRequests = new AssetBundleRequests( 150 );
			}
			LanbeTix.SingletonMonoBehaviour<AssetBundleProgress>.Instance.Add( m_assetBundleRequests.Request( luaFiles, (AssetBundleRequest req) => {
				string[] nameList = req.Request.Name.Split (new char[] { '.' });
				string folder;
				if (nameList[0] == "Lua_common") folder = "Lua/";
				else folder = nameList[0].Replace("_", "/")+"/";

				for ( int i = 0; i < req.Response.Objects.Count; i++ ) {
					UnityEngine.TextAsset luaFile = req.Response.Objects[ i ] as UnityEngine.TextAsset;
					if( luaFile != null ) {
						string name = folder + luaFile.name;
						m_luaScript[ name ] = luaFile;
					}
				}
			}, true ) );
		}
		/// <summary>
		/// Fixed set of script bundles loaded after login.
		/// </summary>
		private void LoadLuaScript()
		{
			string[] luaFiles = new string[] { 
				"Lua_common.xab",
				"Lua_Event.xab",
				"Lua_Map.xab",
				"Lua_MyMenu.xab",
				"Lua_MyMenu_Forum.xab",
				"Lua_MyMenu_Friend.xab",
				"Lua_Party.xab",
				"Lua_Quest.xab",
				"Lua_Shop.xab",
				"Lua_Summon.xab",
				"Lua_Test.xab",
				"Lua_Tournament.xab"
			};
			LoadLuaScript( luaFiles);
		}
		/// <summary>
		/// The key must match the "folder/assetName" form built when loading; a missing key gives
		/// null, since Hashtable returns null and the cast of null succeeds.
		/// </summary>
		public UnityEngine.TextAsset GetLuaScript( string abFileName )
		{
			return (UnityEngine.TextAsset)m_luaScript[ abFileName ];
		}
		#endregion
		#region AssetBundle script
		/// <summary>
		/// Returns false while the shared request object reports it is still trying. Once idle, or
		/// if nothing was queued, it drops that object so the next load starts a new one. It then
		/// marks any static models as persistent and returns true. LoadTableData and
		/// CreateStaticModel queue on the same object, so their requests are part of what this
		/// check polls.
		/// </summary>
		public bool IsReadyLuaScript()
		{
			if( m_assetBundleRequests != null && m_assetBundleRequests.IsTrying() ) {
				return false;
			}

			m_assetBundleRequests = null;
			DontDestroyOnLoadStaticModel();
			return true;
		}
		#endregion
		#region AssetBundle TableData
		/// <summary>
		/// Queues the master-data bundle; TableDataLoadCB fills the tables when it completes.
		/// </summary>
		private void LoadTableData()
		{
			if( m_assetBundleRequests == null ) {
				m_assetBundleRequests = new AssetBundleRequests( 150 );
			}
			m_assetBundleRequests.Request("Table.xab", this.TableDataLoadCB, true );
		}
		public delegate bool SetTableCallBack( UnityEngine.TextAsset textasset );
		public class TableDataInfo {
			public string Name;
			public SetTableCallBack CallBack;
			public TableDataInfo( string name, SetTableCallBack cb )
			{
				Name = name;
				CallBack = cb;
			}
		}
		/// <summary>
		/// Pairs each asset name in Table.xab with the Set* method that parses it. A missing asset,
		/// or one that is not a TextAsset, reaches the callback as null, gets logged, and loading
		/// continues with the rest. When the request itself reports an error no table is touched,
		/// so tables stay null or keep earlier data.
		/// </summary>
		public void TableDataLoadCB( AssetBundleRequest req )
		{
			TableDataInfo[] info = new TableDataInfo[] {
				new TableDataInfo( "MonsterList", SetMonsterList),
				new TableDataInfo( "Ability", SetAbilityTable),
				new TableDataInfo( "QuickMagicTable", SetQuickMagicTable),
				new TableDataInfo( "ChargeMagicPcTable", SetChargeMagicPcTable),
				new TableDataInfo( "ChargeMagicEnTable", SetChargeMagicEnTable),
				new TableDataInfo( "MonstDispOffset", SetMonstDispOffsetTable),
				new TableDataInfo( "CharaDispOffset", SetCharaDispOffsetTable),
				new TableDataInfo( "MonstGrowUpRate1", SetGrowupListTableR1),
				new TableDataInfo( "MonstGrowUpRate2", SetGrowupListTableR2),
				new TableDataInfo( "MonstGrowUpRate3", SetGrowupListTableR3),
				new TableDataInfo( "MonstGrowUpRate4", SetGrowupListTableR4),
				new TableDataInfo( "MonstGrowUpRate5", SetGrowupListTableR5),
				new TableDataInfo( "RarityRate", SetRarityRateList),
			};
			if (req.HasError() == false)
			{
				AssetObjects obj = req.Response.Objects;
				for (int i = 0; i < info.Length; i++)
				{
					UnityEngine.TextAsset ta = obj[info[i].Name] as UnityEngine.TextAsset;
					if (info[i].CallBack.Invoke (ta) == false) {
						UnityEngine.Debug.LogError ("SetTableData : ERROR.  "+info[i].Name);
					}
				}
			}
			else {
			}
		}
		#endregion
		#region AssetCache

		/// <summary>
		/// First-write-wins cache: AddCache ignores a name already present, and only ClearCache
		/// removes entries.
		/// </summary>
		private Dictionary<string, AssetObjects> AssetCache = new Dictionary<string, AssetObjects>();

		public void AddCache( string   name, AssetObjects obj ) 
		{
			AssetObjects cacheBundle = null;
			
			if( !AssetCache.TryGetValue( name, out cacheBundle ) ) {
				AssetCache[ name ] = obj;
			}
		}
		
		/// <summary>キャッシュした全データを破棄</summary>
		public void ClearCache() 
		{
			AssetCache.Clear();
		}
		#endregion
		#region Power on data load
		/// <summary>
		/// 電源ONのデータロード
		/// </summary>
		/// <returns>ロードの必要があるかどうか</returns>
		public bool LoadPowerOnData()
		{
			if( m_powon_data_load ) {
				return false;
			}
			
			// メッセージバンクのロード
			string[] bankNames = new string[]{
				"InApp",
			};
			string fileName = string.Empty;
			foreach( string bankName in bankNames ) {
				fileName = "Message/" + m_setting_language + "/msg_" + bankName;
				UnityEngine.TextAsset msgBank = ( UnityEngine.TextAsset )( UnityEngine.Resources.Load( fileName ) );
				if( null != msgBank ) {
					MessageManager.Instance.RegisterBank( bankName, msgBank.bytes );
				} else {
					
				}
			}
			Singleton<IconTextureManager>.Create();
			Singleton<DlTextureManager>.Create();
			Singleton<DlMessageManager>.Create();
			Singleton<DlTalkManager>.Create();

			
			m_powon_data_load = true;
			return true;
		}
		#endregion
		#region Loading data after login
		public bool IsLoadDataAfterLogin{
			get{
				return m_load_data_after_login;
			}
		}
		/// <summary>
		/// ログイン後にロードするデータ
		/// </summary>
		/// <returns>ロードの必要があるかどうか</returns>
		public bool LoadDataAfterLogin()
		{
			if( m_load_data_after_login ) {
				return false;
			}
			//Luaスクリプトのロード
			LoadLuaScript();

			DlTextureManager.AssetBundleFileInfo item_info = new DlTextureManager.AssetBundleFileInfo();
			item_info.bundle = "Dl_Tex_Item";
			item_info.pack_list.Add( "dl_item_pack" );
			LanbeTix.Singleton<DlTextureManager>.Instance.AddBundleFileInfo( item_info );

			DlTextureManager.AssetBundleFileInfo layout_info = new DlTextureManager.AssetBundleFileInfo();
			layout_info.bundle = "Layout_common";
			LanbeTix.Singleton<DlTextureManager>.Instance.AddBundleFileInfo( layout_info );

			LanbeTix.Singleton<DlTextureManager>.Instance.LoadAssetBundleData();

			LoadTableData();


			m_load_data_after_login = true;

			LanbeTix.InputManager.Instance.LoadEffect();

			return true;
		}
		#endregion
		#region SaveData
		/// <summary>
		/// セーブデータ
		/// </summary>
		/// <value>The save data.</value>
		public clSaveData SaveData {
			get { return LanbeTix.Singleton<clSaveData>.Instance; }
		}
		#endregion
		#region Map1Flag
		public bool IsMap1Clear {
			get;
			set;
		}
		#endregion
		#region GachaTutorial
		public bool IsGachaTutorial {
			get;
			set; }
		#endregion
		#region QuestData
		private QuestData m_questData = null;
		public QuestData QuestData {
			get{ return m_questData; }
			set{ m_questData = value; }
		}
		#endregion
		#region PartyData
		private CardData[] m_partyDeckData = null;
		public CardData[] PartyDeckData {
			get{ return m_partyDeckData; }
			set{ m_partyDeckData = value; }
		}
		#endregion
		#region ResumeData
		private string m_prevSceneName;
		public string PrevSceneName {
			get{ return m_prevSceneName; }
			set{ m_prevSceneName = value; }
		}
		private QuestResumeData m_questResumeData = null;
		public QuestResumeData QuestResumeData {
			get{ return m_questResumeData; }
			set{ m_questResumeData = value; }
		}
		int m_resume_flag;
		public int ResumeFlag {
			get{ return m_resume_flag; }
			set{ m_resume_flag = value; }
		}
		#endregion

		#region	GachaResult
		private bool m_gacha_pending = false;
		public bool GachaPending	{
			get{ return m_gacha_pending; }
			set{ m_gacha_pending = value; }
		}
		#endregion

		#region GWC
		private int m_magician_tour;
		public int GWC {
			get{ return m_magician_tour; }
			set{ m_magician_tour = value; }
		}
		private GWCInfomation m_sagelympics_info;
		public GWCInfomation GWCInfo 
	    {
			get{ return m_sagelympics_info; }
			set{ m_sagelympics_info = value; }
		}
		#endregion

		#region ToPowerUp
		bool m_to_powerup = false;
		public bool ToPowerUp {
			get{ return m_to_powerup; }
			set{ m_to_powerup = value; }
		}
		#endregion
		#region ToEvolution
		bool m_to_evolution = false;
		public bool ToEvolution {
			get{ return m_to_evolution; }
			set{ m_to_evolution = value; }
		}
        #endregion
        #region ToSell
        bool m_to_sell = false;
        public bool ToSell
        {
            get { return m_to_sell; }
            set { m_to_sell = value; }
        }
        #endregion
        #region Is48hSale
        bool m_is_48h_sale = false;
        public bool Is48hSale
        {
            get { return m_is_48h_sale; }
            set { m_is_48h_sale = value; }
        }
        #endregion

        #region Exception
		/// <summary>
		/// Only ToErrScene assigns this, so it holds the protocol from the most recent network
		/// error.
		/// </summary>
		public LandeLor.Net.NetBase LastNetErrProto {
			get;
			private set;
		}

		#region MapBlake88
		/// <summary>
		/// Set by callers and cleared by the MapData getter after one use.
		/// </summary>
		private bool mapBlake;

		public bool MapBlake
		{
			get { return mapBlake; }
			set { mapBlake = value; }
		}

        /// <summary>
        /// Write-only; forwards the value straight to Platform.BlakeLength.
        /// </summary>
        public static int BlakeLength
        {
            set
            {
                Platform.BlakeLength = value;
            }
        }
		#endregion


		/// <summary>
		/// Error path: stores the failing protocol, then tears down every QGui object, the main
		/// menu, static layouts, models and icon panel data before telling the current scene to
		/// switch. After this, CreateMainMenu, CreateStaticLayout and CreateStaticModel must run
		/// again to rebuild.
		/// </summary>
		public void ToErrScene( LandeLor.Net.NetBase proto ) 
		{
			LastNetErrProto = proto;
			GameManager.Instance.QguiManager.DeleteAll( true );
			DeleteMainMenu();
			DeleteStaticLayout();
			DeleteStaticModel();
			DisposeCharaPanelList();
			if( CurrentScene != null ) {
				CurrentScene.ToErrScene();
			}
		}
		#endregion
		#region StaticModel

		public clCharaModel Model_10001 {
			get {
				return this.m_chara_model_10001;
			}
		}
		public clCharaModel Model_10002 {
			get {
				return this.m_chara_model_10002;
			}
		}
		
		/// <summary>
		/// Skipped on cheap devices, so both model getters stay null there. Each model is created
		/// and loaded only when missing, on the shared request object. They become persistent
		/// across scene loads when IsReadyLuaScript next reports completion.
		/// </summary>
		public void CreateStaticModel()
		{
			if( GameManager.Instance.IsCheapDevice() ) {
				return;
			}
			if( m_assetBundleRequests == null ) {
				m_assetBundleRequests = new AssetBundleRequests( 150 );
			}
			if( this.m_chara_model_10001 == null ) {
				this.m_chara_model_10001 = new clCharaModel( 10001, 1 );
				this.m_chara_model_10001.LoadModel( m_assetBundleRequests );
			}
			if( this.m_chara_model_10002 == null ) {
				this.m_chara_model_10002 = new clCharaModel( 10002, 1 );
				this.m_chara_model_10002.LoadModel( m_assetBundleRequests );
			}
		}
		/// <summary>
		/// Called from IsReadyLuaScript after loading ends; missing models are skipped.
		/// </summary>
		private void DontDestroyOnLoadStaticModel()
		{
			if( this.m_chara_model_10001 != null ) {
				this.m_chara_model_10001.DontDestroyOnLoad();
			}
			if( this.m_chara_model_10002 != null ) {
				this.m_chara_model_10002.DontDestroyOnLoad();
			}
		}
		/// <summary>
		/// Releases and nulls each model so CreateStaticModel can rebuild them.
		/// </summary>
		public void DeleteStaticModel()
		{
			if( this.m_chara_model_10001 != null ) {
				this.m_chara_model_10001.Release();
				this.m_chara_model_10001 = null;
			}
			if( this.m_chara_model_10002 != null ) {
				this.m_chara_model_10002.Release();
				this.m_chara_model_10002 = null;
			}
		}
		#endregion
		#region StaticLayout
		public clQGuiPopWin01 PopWin1 {
			get {
				return this.m_qgui_pop_win_1;
			}
		}

		public clQGuiPopWin02 PopWin2 {
			get {
				return this.m_qgui_pop_win_2;
			}
		}
		
		public clQGuiPopWinSale SalePopup
		{
			get
			{
				return this.m_qgui_pop_win_sale;
			}
		}

		public clQGuiBackGroundOverlay Overlay {
			get {
				return this.m_qgui_overlay;
			}
		}

		public clQGuiMenuCaption Caption
		{
			get
			{
				return this.m_qgui_caption;
			}
		}

		public clQGuiBackGround BackGround
		{
			get
			{
				return this.m_qgui_background;
			}
		}

		public clQGuiTalk TalkFrame {
			get {
				return this.m_gui_talk_frame;
			}
		}
		
		public UnityEngine.GameObject TalkCamera {
			get {
				return this.m_talk_cam_01;
			}
		}

		/// <summary>
		/// Creates each shared UI element only if missing, so repeated calls keep existing objects.
		/// ManagerCanDestroy = false is set before each Load. Layers separate them: overlay POPUP3,
		/// caption POPUP4, popups and talk frame POPUP5, background BACKGROUND. The talk camera is
		/// built from a Resources prefab, left inactive and kept across scene loads. The preload
		/// group is created last, on every call.
		/// </summary>
		public void CreateStaticLayout()
		{
			if( this.m_qgui_overlay == null ) {
				this.m_qgui_overlay = new clQGuiBackGroundOverlay(PostRenderManager.emGuiLayer.POPUP3);
				this.m_qgui_overlay.ManagerCanDestroy = false;
				this.m_qgui_overlay.Load();
			}
			if( this.m_qgui_caption == null ) {
				this.m_qgui_caption = new clQGuiMenuCaption(PostRenderManager.emGuiLayer.POPUP4);
				this.m_qgui_caption.ManagerCanDestroy = false;
				this.m_qgui_caption.Load();
			}
			if( this.m_qgui_pop_win_1 == null ) {
				this.m_qgui_pop_win_1 = new clQGuiPopWin01(PostRenderManager.emGuiLayer.POPUP5);
				this.m_qgui_pop_win_1.SetOffsetPos( 270f, 480f );
				this.m_qgui_pop_win_1.ManagerCanDestroy = false;
				this.m_qgui_pop_win_1.Load();
			}
			if( this.m_qgui_pop_win_2 == null ) {
				this.m_qgui_pop_win_2 = new clQGuiPopWin02(PostRenderManager.emGuiLayer.POPUP5);
				this.m_qgui_pop_win_2.SetOffsetPos( 270f, 480f );
				this.m_qgui_pop_win_2.ManagerCanDestroy = false;
				this.m_qgui_pop_win_2.Load();
			}
			if (this.m_qgui_pop_win_sale == null)
			{
				this.m_qgui_pop_win_sale = new clQGuiPopWinSale(PostRenderManager.emGuiLayer.POPUP5);
				this.m_qgui_pop_win_sale.ManagerCanDestroy = false;
				this.m_qgui_pop_win_sale.Load();
			}
			if ( this.m_gui_talk_frame == null ) {
				this.m_gui_talk_frame = new clQGuiTalk(PostRenderManager.emGuiLayer.POPUP5);
				this.m_gui_talk_frame.ManagerCanDestroy = false;
				this.m_gui_talk_frame.Load();
			}
			if( this.m_talk_cam_01 == null ) {
				this.m_talk_cam_01 = (UnityEngine.GameObject)UnityEngine.Object.Instantiate( ( UnityEngine.GameObject )UnityEngine.Resources.Load("Camera/Prefabs/TalkCamera") );
				this.m_talk_cam_01.name = "TalkCamera01";
				this.m_talk_cam_01.SetActive( false );
				UnityEngine.Object.DontDestroyOnLoad( this.m_talk_cam_01 );
			}
			if( this.m_qgui_background == null ) {
				this.m_qgui_background = new clQGuiBackGround(PostRenderManager.emGuiLayer.BACKGROUND);
				this.m_qgui_background.ManagerCanDestroy = false;
				this.m_qgui_background.Load();
			}
			PreLoad.Create();
		}

		/// <summary>
		/// Polls each created layout and the preload group; a null member counts as ready and the
		/// talk camera is not checked. m_init_static_layouts is set only after every check passes.
		/// </summary>
		public bool IsReadyStaticLayout()
		{
			if( this.m_qgui_overlay != null && !this.m_qgui_overlay.IsReady() ) {
				return false;
			}
			if( this.m_qgui_caption != null && !this.m_qgui_caption.IsReady() ) {
				return false;
			}
			if( this.m_qgui_background != null && !this.m_qgui_background.IsReady() ) {
				return false;
			}
			if( this.m_qgui_pop_win_1 != null && !this.m_qgui_pop_win_1.IsReady() ) {
				return false;
			}
			if( this.m_qgui_pop_win_2 != null && !this.m_qgui_pop_win_2.IsReady() ) {
				return false;
			}
			if (this.m_qgui_pop_win_sale != null && !this.m_qgui_pop_win_sale.IsReady())
			{
				return false;
			}
			if( this.m_gui_talk_frame != null && !this.m_gui_talk_frame.IsReady() ) {
				return false;
			}
			if ( this.PreLoad.IsReady() == false ) {
				return false;
			}

			this.m_init_static_layouts = true;
			return true;
		}

		/// <summary>
		/// Deletes and nulls each layout so CreateStaticLayout rebuilds them; the preload group is
		/// left as is. The talk camera test uses UnityEngine.Object's bool conversion, which is
		/// false for both null and destroyed objects.
		/// </summary>
		public void DeleteStaticLayout()
		{
			if( this.m_qgui_overlay != null ) {
				this.m_qgui_overlay.Delete();
				this.m_qgui_overlay = null;
			}
			if( this.m_qgui_caption != null ) {
				this.m_qgui_caption.Delete();
				this.m_qgui_caption = null;
			}
			if( this.m_qgui_background != null ) {
				this.m_qgui_background.Delete();
				this.m_qgui_background = null;
			}
			if( this.m_qgui_pop_win_1 != null ) {
				this.m_qgui_pop_win_1.Delete();
				this.m_qgui_pop_win_1 = null;
			}
			if( this.m_qgui_pop_win_2 != null ) {
				this.m_qgui_pop_win_2.Delete();
				this.m_qgui_pop_win_2 = null;
			}
			if (this.m_qgui_pop_win_sale != null)
			{
				this.m_qgui_pop_win_sale.Delete();
				this.m_qgui_pop_win_sale = null;
			}
			if( this.m_gui_talk_frame != null ) {
				this.m_gui_talk_frame.Delete();
				this.m_gui_talk_frame = null;
			}
			if( this.m_talk_cam_01 ) {
				UnityEngine.Object.Destroy( this.m_talk_cam_01 );
				this.m_talk_cam_01 = null;
			}
			this.m_init_static_layouts = false;
		}

		#region Chara icon panel

		/// <summary>
		/// Parallel lists sized to Define.RULE_HOLDER_MAX; slot i of each list belongs to the same
		/// holder slot.
		/// </summary>
		private List<PossessionData>			m_possession_list;
		private List<clQGuiCharacter>			m_chara_list;
		public List<PossessionData> PossessionList {
			get {
				return m_possession_list;
			}
		}

		public List<clQGuiCharacter> CharaIconList {
			get {
				return m_chara_list;
			}
		}
		/// <summary>
		/// Skipped on cheap devices, leaving both lists null. Otherwise each slot gets a
		/// PossessionData holding an empty CardData and an unloaded clQGuiCharacter, so the list
		/// counts equal RULE_HOLDER_MAX.
		/// </summary>
		public void InitCharaPanelList()
		{
			if( GameManager.Instance.IsCheapDevice() ) {
				return;
			}
			m_possession_list = new List<PossessionData>( Singleton<BelratorGlobal>.Instance.Define.RULE_HOLDER_MAX );
			m_chara_list = new List<clQGuiCharacter>( Singleton<BelratorGlobal>.Instance.Define.RULE_HOLDER_MAX );

			for( int i = 0; i < Singleton<BelratorGlobal>.Instance.Define.RULE_HOLDER_MAX; i++ ) {
				PossessionData possessionData = new PossessionData(); possessionData._info = new CardData();
				m_possession_list.Add( possessionData );
				clQGuiCharacter c = new clQGuiCharacter(); 
				m_chara_list.Add( c );
			}
		}

		/// <summary>
		/// Needs InitCharaPanelList first; starts Load on every icon.
		/// </summary>
		public void LoadCharaIconData()
		{
			if( GameManager.Instance.IsCheapDevice() ) {
				return;
			}
			for( int i = 0; i < Singleton<BelratorGlobal>.Instance.Define.RULE_HOLDER_MAX; i++ ) {
				m_chara_list[ i ].Load();
			}
		}

		/// <summary>
		/// Stops at the first icon not yet ready, so earlier icons may already have InhibiteDelete
		/// set. When all are ready the whole set is pulled out of the QGui manager into the pool.
		/// Cheap devices always report ready.
		/// </summary>
		public bool IsReadyCharaIconData()
		{
			if( GameManager.Instance.IsCheapDevice() ) {
				return true;
			}
			for( int i = 0; i < Singleton<BelratorGlobal>.Instance.Define.RULE_HOLDER_MAX; i++ ) {
				if( !m_chara_list[ i ].IsReady() ) {
					return false;
				}
				m_chara_list[ i ].InhibiteDelete = true;
			}
			SetCharaIconDataPoolWait( true );


			return true;
		}

		/// <summary>
		/// true removes each icon from the QGui manager and resets its data; false adds them back
		/// so they are managed and drawn again.
		/// </summary>
		public void SetCharaIconDataPoolWait( bool flag )
		{
			if( GameManager.Instance.IsCheapDevice() ) {
				return;
			}
			for( int i = 0; i < Singleton<BelratorGlobal>.Instance.Define.RULE_HOLDER_MAX; i++ ) {
				if( flag ) {
					GameManager.Instance.QguiManager.Remove( m_chara_list[ i ] );
					m_chara_list[ i ].ResetIconData();
				}
				else {
					GameManager.Instance.QguiManager.Add( m_chara_list[ i ] );
				}
			}
		}
		public void BeginCharaIconData()
		{
			if( GameManager.Instance.IsCheapDevice() ) {
				return;
			}
			for( int i = 0; i < Singleton<BelratorGlobal>.Instance.Define.RULE_HOLDER_MAX; i++ ) {
				if( !m_chara_list[ i ].IsReady() ) {
					return;
				}
			}
		}

		/// <summary>
		/// Clears the possession entries and drops the list; m_chara_list is left untouched. A
		/// second call returns at once because the list is already null.
		/// </summary>
		public void DisposeCharaPanelList()
		{
			if( m_possession_list == null ) {
				return;
			}
			for( int i = 0; i < Singleton<BelratorGlobal>.Instance.Define.RULE_HOLDER_MAX; i++ ) {
				m_possession_list[ i ] = null;
			}
			m_possession_list = null;
		}
		#endregion
		
		/// <summary>
		/// Passes the text to the platform clipboard with the label "trivia".
		/// </summary>
		public void SetTextToClipboard( string text )
		{
			Platform.SetTextToClipboard( "trivia", text );
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Tears down in a fixed order: asset cache, main menu, static layouts, models, then icon
		/// panel data.
		/// </summary>
		public void Dispose()
		{
			ClearCache();
			DeleteMainMenu();
			DeleteStaticLayout();
			DeleteStaticModel();
			DisposeCharaPanelList();
		}
		/// <summary>
		/// Runs the same teardown sequence as Dispose.
		/// </summary>
		public void OnCacheClear()
		{
			ClearCache();
			DeleteMainMenu();
			DeleteStaticLayout();
			DeleteStaticModel();
			DisposeCharaPanelList();
		}
		#endregion


	}

}
