/*
 * Loads and holds the assets and quiz data a quest battle needs, and drives the loading as a
 * per-frame state machine in Update. The states run INITIALIZE, then PRELOAD (treasure and item
 * models), then LOADING (effects, stage, party and first-wave enemy models, quiz packs), then
 * LOADED, then READY. Asset bundle callbacks fill prefab arrays and slots in the shared stage
 * table, and the polling methods report ready only when every required slot is non-null. Each
 * prefab is instantiated once and destroyed at once as a warm-up. Later waves are loaded with
 * LoadWave and polled with WaitLoadWave, quiz packs are fetched through the nested QuizDataPool,
 * and Unload releases everything and forces a garbage collection.
 */
using System.Collections.Generic;
using UnityEngine;
using LanbeTix;
using LandeLor.Game.Common;
using LandeLor.Net;

namespace LandeLor.Game
{
	public class QuestDataManager : MonoBehaviour
	{
		/// <summary>
		/// Loading phases stepped by Update; Unload, Reset and Reload also set the state from
		/// outside.
		/// </summary>
		public enum eState
		{
			INITIALIZE = 0,
			PRELOAD,
			SELECT,
			RELOAD,
			LOADING,
			LOADED,
			READY,
			UNLOAD,
			QUIT,
			FAILED,
		}

		/// <summary>
		/// Party cards for the current quest, copied from QuestData.PartyDeckData in Update before
		/// Load runs; GetPartyCardData and GetNumPartyMember index it directly, so both need it to
		/// be set.
		/// </summary>
		public CardData[] m_partyDeckData = null;
		/// <summary>
		/// Quest being loaded; StageNo indexes the shared stage table and BattleDatas drives the
		/// enemy and wave loads. It is cleared by Unload and replaced by Reload.
		/// </summary>
		private QuestData m_questData = null;
		private GameObject[] m_effectPrefab = null;
		/// <summary>
		/// Created fresh by each Load through SetupQuizData; the quiz methods below call into it
		/// without a null check, so they need a Load to have run first.
		/// </summary>
		private QuizDataPool m_quizDataPool = null;
		[SerializeField]
		GameObject[] m_enemyPositions = null;	//!< 敵表示座標
		[SerializeField]
		GameObject[] m_effectAnimationPrefab = null;
		GameObject[] m_treasurePrefab = null;
		GameObject[] m_itemPrefab = null;
		GameObject m_itemMotionPrefab = null;

		/// <summary>
		/// No bounds check: index must be within the party deck, which must already be assigned.
		/// </summary>
		public CardData GetPartyCardData( int index )
		{
			return m_partyDeckData[index];
		}
		[SerializeField]
		GameObject m_shadowPrefab = null;		//!< シャドウ用

		/// <summary>
		/// Advanced once per frame by Update; Unload sets UNLOAD, and Unload checks it to return
		/// early when called twice.
		/// </summary>
		private eState m_state;

		string m_effectResourcePath = @"Effect/";
		// リソースファイル名
		// Effect
		string[] m_effectResourceFilename =
		{
			// 登場
			"ef_battle_01/ef_appear_01",
			"ef_battle_01/ef_appear_ground_01",
			"ef_battle_01/ef_boss_appear",
			"ef_battle_01/ef_boss_appear_flash",
			"ef_battle_01/ef_appear_player_common_01",
			"ef_battle_01/ef_appear_player_fire_01",
			"ef_battle_01/ef_appear_player_tree_01",
			"ef_battle_01/ef_appear_player_water_01",
			// 攻撃
			"ef_battle_01/ef_attack_common_01",
			"ef_battle_01/ef_attack_common_multiple_01",
			"ef_battle_01/ef_attack_fire_01",
			"ef_battle_01/ef_attack_fire_multiple_01",
			"ef_battle_01/ef_attack_tree_01",
			"ef_battle_01/ef_attack_tree_multiple_01",
			"ef_battle_01/ef_attack_water_01",
			"ef_battle_01/ef_attack_water_multiple_01",
			// 死亡
			"ef_battle_01/ef_death_01",
			"ef_battle_01/ef_boss_death",
			// ヒット
			"ef_battle_01/ef_hit_bite_common_01",
			"ef_battle_01/ef_hit_bite_fire_01",
			"ef_battle_01/ef_hit_bite_tree_01",
			"ef_battle_01/ef_hit_bite_water_01",
			"ef_battle_01/ef_hit_blow_common_01",
			"ef_battle_01/ef_hit_blow_fire_01",
			"ef_battle_01/ef_hit_blow_tree_01",
			"ef_battle_01/ef_hit_blow_water_01",
			"ef_battle_01/ef_hit_slash_common_01",
			"ef_battle_01/ef_hit_slash_fire_01",
			"ef_battle_01/ef_hit_slash_tree_01",
			"ef_battle_01/ef_hit_slash_water_01",
			"ef_battle_01/ef_hit_stab_common_01",
			"ef_battle_01/ef_hit_stab_fire_01",
			"ef_battle_01/ef_hit_stab_tree_01",
			"ef_battle_01/ef_hit_stab_water_01",
			"ef_battle_01/ef_hit_magic_common_01",
			"ef_battle_01/ef_hit_magic_fire_01",
			"ef_battle_01/ef_hit_magic_tree_01",
			"ef_battle_01/ef_hit_magic_water_01",
			// 攻撃力
			"ef_battle_01/ef_apup_01",
			// 防御力
			"ef_battle_01/ef_dfup_01",
			// ターゲッティング
			"ef_battle_01/ef_target_01",
			// チェイン
			"ef_battle_01/ef_chain_glow",
			"ef_battle_01/ef_chain_WindZone",
			"ef_battle_01/ef_chain_charge",
			// 宝箱
			"ef_battle_01/ef_quiz_treasure_appear",
			"ef_battle_01/ef_quiz_treasure_disappear",
			"ef_battle_01/ef_treasure_open",
			"ef_battle_01/ef_treasure_open_l",
			"ef_battle_01/ef_treasure_open_m",
			"ef_battle_01/ef_treasure_open_s",
			"ef_battle_01/ef_treasure_glitter_loop",
			"ef_battle_01/ef_treasure_item_glitter_l",
			"ef_battle_01/ef_treasure_item_glitter_m",
			"ef_battle_01/ef_treasure_item_glitter_s",
			// 背景エフェクト
			"ef_battle_01/ef_battle_cm_back_fire_01",	//!< 背景エフェクト・炎ゾーン１
			"ef_battle_01/ef_battle_cm_back_fire_02",	//!< 背景エフェクト・炎ゾーン２
			"ef_battle_01/ef_battle_cm_back_tree_01",	//!< 背景エフェクト・木ゾーン１
			"ef_battle_01/ef_battle_cm_back_tree_02",	//!< 背景エフェクト・木ゾーン２
			"ef_battle_01/ef_battle_cm_back_water_01",	//!< 背景エフェクト・水ゾーン１
			"ef_battle_01/ef_battle_cm_back_water_02",	//!< 背景エフェクト・水ゾーン２
			"ef_battle_01/ef_battle_cm_back_enemy_01",	//!< 背景エフェクト・敵コスト用１
			"ef_battle_01/ef_battle_cm_back_enemy_02",	//!< 背景エフェクト・敵コスト用２

			// カードマスターエフェクト
			"ef_cm_01/ef_cm_apup_01",
			"ef_cm_01/ef_cm_at_delay",
			"ef_cm_01/ef_cm_enemy_charge",
			"ef_cm_01/ef_cm_magic_reflect",
			"ef_cm_01/ef_cM_magic_reflect_hit_01",
			"ef_cm_01/ef_cm_magic_reflect_activate_01",
			"ef_cm_01/ef_cm_a_damage_shell",
			"ef_cm_01/ef_cm_target_01",
			"ef_cm_01/ef_cm_resurrection",
			"ef_cm_01/ef_cm_seal",
			"ef_cm_01/ef_cm_poison",

			"ef_cm_01/ef_cm_defup_01",
			"ef_cm_01/ef_cm_defup_02",
			"ef_cm_01/ef_cm_defup_03",
			"ef_cm_01/ef_cm_defdown_01",
			"ef_cm_01/ef_cm_defdown_02",
			"ef_cm_01/ef_cm_defdown_03",

			"ef_cm_01/ef_cm_fire_L_01",
			"ef_cm_01/ef_cm_fire_M_01",
			"ef_cm_01/ef_cm_fire_S_01",
			"ef_cm_01/ef_cm_fire_L_multiple_01",
			"ef_cm_01/ef_cm_fire_M_multiple_01",
			"ef_cm_01/ef_cm_fire_S_multiple_01",

			"ef_cm_01/ef_cm_fire_L_player_01",
			"ef_cm_01/ef_cm_fire_M_player_01",
			"ef_cm_01/ef_cm_fire_S_player_01",
			"ef_cm_01/ef_cm_fire_L_multiple_player_01",
			"ef_cm_01/ef_cm_fire_M_multiple_player_01",
			"ef_cm_01/ef_cm_fire_S_multiple_player_01",

			"ef_cm_01/ef_cm_tree_L_01",
			"ef_cm_01/ef_cm_tree_M_01",
			"ef_cm_01/ef_cm_tree_S_01",
			"ef_cm_01/ef_cm_tree_L_multiple_01",
			"ef_cm_01/ef_cm_tree_M_multiple_01",
			"ef_cm_01/ef_cm_tree_S_multiple_01",

			"ef_cm_01/ef_cm_tree_L_player_01",
			"ef_cm_01/ef_cm_tree_M_player_01",
			"ef_cm_01/ef_cm_tree_S_player_01",
			"ef_cm_01/ef_cm_tree_L_multiple_player_01",
			"ef_cm_01/ef_cm_tree_M_multiple_player_01",
			"ef_cm_01/ef_cm_tree_S_multiple_player_01",

			"ef_cm_01/ef_cm_water_L_01",
			"ef_cm_01/ef_cm_water_M_01",
			"ef_cm_01/ef_cm_water_S_01",
			"ef_cm_01/ef_cm_water_L_multiple_01",
			"ef_cm_01/ef_cm_water_M_multiple_01",
			"ef_cm_01/ef_cm_water_S_multiple_01",

			"ef_cm_01/ef_cm_water_L_player_01",
			"ef_cm_01/ef_cm_water_M_player_01",
			"ef_cm_01/ef_cm_water_S_player_01",
			"ef_cm_01/ef_cm_water_L_multiple_player_01",
			"ef_cm_01/ef_cm_water_M_multiple_player_01",
			"ef_cm_01/ef_cm_water_S_multiple_player_01",

			// クエストマスターエフェクト

			"ef_qm_01/ef_qm_action_common",
			"ef_qm_01/ef_qm_action_fire",
			"ef_qm_01/ef_qm_action_tree",
			"ef_qm_01/ef_qm_action_water",
			"ef_qm_01/ef_qm_apup_default",
			"ef_qm_01/ef_qm_apup_dying",
			"ef_qm_01/ef_qm_apup_fine",
			"ef_qm_01/ef_qm_hit_eddition_fire",
			"ef_qm_01/ef_qm_hit_eddition_tree",
			"ef_qm_01/ef_qm_hit_eddition_water",
			"ef_qm_01/ef_qm_gambling",
			"ef_qm_01/ef_qm_drain",
			"ef_qm_01/ef_qm_recovery_bar",
			"ef_qm_01/ef_qm_recovery_full",
			"ef_qm_01/ef_qm_recovery_l",
			"ef_qm_01/ef_qm_recovery_s",
		};

		// Effect 合計数
		public enum eEffectID
		{
		    // 登場
		    APPEAR,
		    APPEAR_GROUND,
		    APPEAR_BOSS,
		    APPEAR_BOSS_FLASH,
		    APPEAR_PLAYER_NONE,
		    APPEAR_PLAYER_FIRE,
		    APPEAR_PLAYER_TREE,
		    APPEAR_PLAYER_WATER,

		    // 攻撃
		    ATTACK_NONE,
		    ATTACK_NONE_ALL,
		    ATTACK_FIRE,
		    ATTACK_FIRE_ALL,
		    ATTACK_TREE,
		    ATTACK_TREE_ALL,
		    ATTACK_WATER,
		    ATTACK_WATER_ALL,

		    // 死亡
		    DEATH,
		    DEATH_BOSS,
		    
		    // ヒット
		    HIT_BITE_NONE,
		    HIT_BITE_FIRE,
		    HIT_BITE_TREE,
		    HIT_BITE_WATER,
		    HIT_BLOW_NONE,
		    HIT_BLOW_FIRE,
		    HIT_BLOW_TREE,
		    HIT_BLOW_WATER,
		    HIT_SLASH_NONE,
		    HIT_SLASH_FIRE,
		    HIT_SLASH_TREE,
		    HIT_SLASH_WATER,
		    HIT_STAB_NONE,
		    HIT_STAB_FIRE,
		    HIT_STAB_TREE,
		    HIT_STAB_WATER,
		    HIT_MAGIC_NONE,
		    HIT_MAGIC_FIRE,
		    HIT_MAGIC_TREE,
		    HIT_MAGIC_WATER,

		    // 攻撃力
		    STR_UP,
		    // 防御力
		    DEF_UP,
		    
		    // ターゲッティング
		    TARGET_SELECT,
		    
		    // チェイン
		    CHAIN_GLOW,
		    CHAIN_WINDZONE,
		    CHAIN_CHARGE,

		    // 宝箱
		    TREASURE_APPEAR,
		    TREASURE_DISAPPEAR,
		    TREASURE_OPEN,
		    TREASURE_OPEN_L,
		    TREASURE_OPEN_M,
		    TREASURE_OPEN_S,
		    TREASURE_GLITTER,
		    TREASURE_ITEM_GLITTER_L,
		    TREASURE_ITEM_GLITTER_M,
		    TREASURE_ITEM_GLITTER_S,
		    
		    // 背景
		    CM_BACK_FIRE,
		    CM_BACK_FIRE_2,
		    CM_BACK_TREE,
		    CM_BACK_TREE_2,
		    CM_BACK_WATER,
		    CM_BACK_WATER_2,
		    
		    CM_BACK_ENEMY,
		    CM_BACK_ENEMY_2,
			
			// カードマスター
			CM_ATTACK_UP,
			CM_TURN_DELAY,
			CM_CHARGE,
			CM_MAGIC_REFLECT,
			CM_MAGIC_REFLECT_HIT,
			CM_MAGIC_REFLECT_ACT,
			CM_DAMAGE_SHELL,
			CM_TARGET,
			CM_RAISE,
			CM_SEAL,
			CM_POISON,

			CM_DEFENCE_UP_FIRE,
			CM_DEFENCE_UP_WATER,
			CM_DEFENCE_UP_TREE,

			CM_ATTR_DOWN_FIRE,
			CM_ATTR_DOWN_WATER,
		CM_ATTR_DOWN_TREE,

		CM_FIRE_L,
		CM_FIRE_M,
		CM_FIRE_S,

		CM_FIRE_L_ALL,
		CM_FIRE_M_ALL,
		CM_FIRE_S_ALL,

		CM_FIRE_L_PLAYER,
		CM_FIRE_M_PLAYER,
		CM_FIRE_S_PLAYER,

		CM_FIRE_L_PLAYER_ALL,
		CM_FIRE_M_PLAYER_ALL,
		CM_FIRE_S_PLAYER_ALL,

		CM_TREE_L,
		CM_TREE_M,
		CM_TREE_S,

		CM_TREE_L_ALL,
		CM_TREE_M_ALL,
		CM_TREE_S_ALL,

		CM_TREE_L_PLAYER,
		CM_TREE_M_PLAYER,
		CM_TREE_S_PLAYER,

		CM_TREE_L_PLAYER_ALL,
		CM_TREE_M_PLAYER_ALL,
		CM_TREE_S_PLAYER_ALL,

		CM_WATER_L,
		CM_WATER_M,
		CM_WATER_S,

		CM_WATER_L_ALL,
		CM_WATER_M_ALL,
		CM_WATER_S_ALL,

		CM_WATER_L_PLAYER,
		CM_WATER_M_PLAYER,
		CM_WATER_S_PLAYER,

		CM_WATER_L_PLAYER_ALL,
		CM_WATER_M_PLAYER_ALL,
		CM_WATER_S_PLAYER_ALL,

		// クエストマスター
		
		QM_ACTION_COMMON,
		QM_ACTION_FIRE,
		QM_ACTION_TREE,
		QM_ACTION_WATER,
		QM_ATTACK_UP,
		QM_ATTACK_UP_DYING,
		QM_ATTACK_UP_FINE,
		QM_HIT_ATTRIB_FIRE,
		QM_HIT_ATTRIB_TREE,
		QM_HIT_ATTRIB_WATER,
		QM_GAMBLE,
		QM_DRAIN,
		QM_RECOVERY_BAR,
		QM_RECOVERY_FULL,
		QM_RECOVERY_L,
		QM_RECOVERY_S,

		    /// <summary>
		    /// The 131 values before NUM_EFFECT follow m_effectResourceFilename entry for entry in
		    /// the same order, so value i matches filename i and slot i of m_effectPrefab, and
		    /// NUM_EFFECT equals the array length. A new effect must be added at the same position
		    /// in both.
		    /// </summary>
		    NUM_EFFECT,
		    UNKNOWN,
		};

		/// <summary>
		/// Positions matter: TreasureModelLoadCB stores indices 0 to 2 in m_treasurePrefab, 3 to 5
		/// in m_itemPrefab at index minus 3, and index 6 in m_itemMotionPrefab.
		/// </summary>
		string[] m_treasurePrefabNameTable = new string[]
		{
			"treasure_chest00",
			"treasure_chest01",
			"treasure_chest02",
			"drop_chara_01",
			"drop_material_01",
			"drop_coin_01",
			"item_motion",
		};

		/// <summary>
		/// Enemy models that LoadWave has started and that WaitLoadWave still has to confirm and
		/// warm up; Load clears it before loading wave 0.
		/// </summary>
		private List<EnemyModelResourceReq> m_resourceReqList = new List<EnemyModelResourceReq>();
		
		// Static
		static QuestDataManager m_instance = null;
		// public function
		public int GetNumPartyMember()
		{
			return m_partyDeckData.Length;
		}

		public QuestData QuestData { get { return m_questData; } }

		/// <summary>
		/// Lazily finds the scene object named "QuestDataManager" and caches its component. It
		/// returns null while no such object exists, and Dispose drops the cache so the next access
		/// searches again.
		/// </summary>
		public static QuestDataManager Instance
		{
			get
			{
				if ( m_instance == null )
				{
					GameObject obj = GameObject.Find( "QuestDataManager" );
					if ( obj )
					{
						m_instance = obj.GetComponent<QuestDataManager>();
					}
				}
				return m_instance;
			}
		}

		public static void Dispose()
		{
			m_instance = null;
		}

		public StageData[] StageDataTable { get { return LandeLor.Game.StageDataTable.data; } }
		/// <summary>
		/// Both stage properties index the shared table with the current StageNo, so they need
		/// m_questData to be set; the prefab is null until StageModelLoadCB has stored it.
		/// </summary>
		public GameObject StageModelPrefab { get { return StageDataTable[m_questData.StageNo].Prefab; } }
		public Color StageColor { get { return StageDataTable[m_questData.StageNo].EnvironmentColor; } }

		public GameObject[] TreasureModelPrefab { get { return m_treasurePrefab; } }
		public GameObject[] ItemModelPrefab { get { return m_itemPrefab; } }
		public GameObject ItemMotionPrefab { get { return m_itemMotionPrefab; } }
		public GameObject[] EffectPrefabTable { get { return m_effectPrefab; } }
		public GameObject[] EffectAnimationTable { get { return m_effectAnimationPrefab; } }

		/// <summary>
		/// Linear search over the enum's names up to NUM_EFFECT; the match must be exact text such
		/// as "CM_SEAL". It returns UNKNOWN when nothing matches, and name must be non-null because
		/// CompareTo is called on it.
		/// </summary>
		public eEffectID GetEffectIdByName ( string name )
		{
			  for ( int i = 0; i < ( int ) eEffectID.NUM_EFFECT; i++ )
			  {
			    eEffectID effectId = ( eEffectID ) i;
			    if ( name.CompareTo ( effectId.ToString () ) == 0 )
			      return effectId;
			  }
			  return eEffectID.UNKNOWN;
		}
		/// <summary>
		/// Maps element and attack type to a hit effect. An attack type not listed falls back to
		/// the BLOW variant of that element, and an element outside the four cases keeps the
		/// starting value HIT_BLOW_FIRE. Example: TREE with STAB gives HIT_STAB_TREE.
		/// </summary>
		public eEffectID GetHitEffectId ( BelratorGlobal.emElement attribute, BelratorGlobal.emAttackType attackType )
		{
		    eEffectID eid = eEffectID.HIT_BLOW_FIRE;

		    switch ( attribute )
		    {
		      case BelratorGlobal.emElement.FIRE:
		        switch ( attackType )
		        {
		          case BelratorGlobal.emAttackType.SLASH:
		            eid = eEffectID.HIT_SLASH_FIRE;
		            break;

		          case BelratorGlobal.emAttackType.BITE:
		            eid = eEffectID.HIT_BITE_FIRE;
		            break;

		          case BelratorGlobal.emAttackType.STAB:
		            eid = eEffectID.HIT_STAB_FIRE;
		            break;

		          case BelratorGlobal.emAttackType.MAGIC:
		            eid = eEffectID.HIT_MAGIC_FIRE;
		            break;

		          default:
		            eid = eEffectID.HIT_BLOW_FIRE;
		            break;
		        }
		        break;

		      case BelratorGlobal.emElement.TREE:
		        switch ( attackType )
		        {
		          case BelratorGlobal.emAttackType.SLASH:
		            eid = eEffectID.HIT_SLASH_TREE;
		            break;

		          case BelratorGlobal.emAttackType.BITE:
		            eid = eEffectID.HIT_BITE_TREE;
		            break;

		          case BelratorGlobal.emAttackType.STAB:
		            eid = eEffectID.HIT_STAB_TREE;
		            break;

		          case BelratorGlobal.emAttackType.MAGIC:
		            eid = eEffectID.HIT_MAGIC_TREE;
		            break;

		          default:
		            eid = eEffectID.HIT_BLOW_TREE;
		            break;
		        }
		        break;

		      case BelratorGlobal.emElement.WATER:
		        switch ( attackType )
		        {
		          case BelratorGlobal.emAttackType.SLASH:
		            eid = eEffectID.HIT_SLASH_WATER;
		            break;

		          case BelratorGlobal.emAttackType.BITE:
		            eid = eEffectID.HIT_BITE_WATER;
		            break;

		          case BelratorGlobal.emAttackType.STAB:
		            eid = eEffectID.HIT_STAB_WATER;
		            break;

		          case BelratorGlobal.emAttackType.MAGIC:
		            eid = eEffectID.HIT_MAGIC_WATER;
		            break;

		          default:
		            eid = eEffectID.HIT_BLOW_WATER;
		            break;
		        }
		        break;

		      case BelratorGlobal.emElement.NONE:
		        switch ( attackType )
		        {
		          case BelratorGlobal.emAttackType.SLASH:
		            eid = eEffectID.HIT_SLASH_NONE;
		            break;

		          case BelratorGlobal.emAttackType.BITE:
		            eid = eEffectID.HIT_BITE_NONE;
		            break;

		          case BelratorGlobal.emAttackType.STAB:
		            eid = eEffectID.HIT_STAB_NONE;
		            break;

		          case BelratorGlobal.emAttackType.MAGIC:
		            eid = eEffectID.HIT_MAGIC_NONE;
		            break;

		          default:
		            eid = eEffectID.HIT_BLOW_NONE;
		            break;
		        }
		        break;
		    }
		    
		    return eid;
		}

		public GameObject[] EnemyPositionTable { get { return m_enemyPositions; } }

		public GameObject ShadowPrefab { get { return m_shadowPrefab; } }

		public eState State { get { return m_state; } }

		/// <summary>
		/// The shadow prefab copy is destroyed in the same call, so only the side effects of
		/// instantiating it count. PreLoad then starts the treasure bundle load.
		/// </summary>
		private void Initialize()
		{
			// シェーダ作成頑張る部分
			if ( m_shadowPrefab != null )
			{
				GameObject obj = (GameObject) Instantiate( m_shadowPrefab );
				Destroy( obj );
			}

			PreLoad();
		}

		private void PreLoad()
		{
			if ( m_assetBundleRequests == null )
			{
				// The request queue is created lazily here and again in Load, because Unload sets
				// it to null and either path may run first.
				m_assetBundleRequests = new AssetBundleRequests( 150 );
			}

			// Three slots each, matching the three chest names and the three item names in
			// m_treasurePrefabNameTable; IsPreLoaded waits until all six are non-null.
			m_treasurePrefab = new GameObject[ 3 ];
			m_itemPrefab = new GameObject[ 3 ];

			m_assetBundleRequests.Request( "Mdl_Treasures.xab", TreasureModelLoadCB, true );

			LoadMessageText();
			// 宝箱・アイテムモデルロード
		}

		/// <summary>
		/// Each loaded object is matched by exact name against the table, and only its first
		/// matching entry counts. An empty slot always takes the object. A filled slot is replaced
		/// only when the new object passes a check: a chest needs an Animation with an "open" clip,
		/// an item needs a MeshRenderer, and the motion prefab needs an Animation. Example: if two
		/// "treasure_chest01" objects arrive, the second replaces slot 1 only when it has the
		/// "open" clip. A failed request leaves the slots as they were.
		/// </summary>
		public void TreasureModelLoadCB( AssetBundleRequest req )
		{
			// アセットバンドル配置について調べるところ
			if ( !req.HasError() )
			{
				for(int k = 0; k < req.Response.Objects.Count; k++)
				{
					GameObject obj = req.Response.Objects[k] as GameObject;
					if(obj != null)
					{
						for(int i = 0; i < m_treasurePrefabNameTable.Length;i ++)
						{
							if(obj.name == m_treasurePrefabNameTable[i])
							{
								if ( i < 3 )
								{
									bool assign = false;
									if( m_treasurePrefab[ i ] == null )
									assign = true;	// null
									else if (obj.animation!=null)
									{
									// 置き換えのプレハブはアニメーションを持っている
										AnimationClip a = obj.animation.GetClip("open");
										if(a!=null)
										assign = true;
									}
									if(assign)
									m_treasurePrefab[ i ] = obj;
									break;
								} else if ( i < 6 )
								{
									bool assign = true;
									if ( m_itemPrefab[ i - 3 ] != null )
									{
										if ( obj.GetComponent<MeshRenderer>() == null )
										assign = false;			// メッシュを持っていない
									}
									if(assign)
									m_itemPrefab[ i - 3 ] = obj;
									break;
								} else
								{
									bool assign = true;
									if ( m_itemMotionPrefab != null )
									{
									if ( obj.GetComponent<Animation>() == null )
									assign = false;			// アニメーションを持っていない
									}
									if(assign)
									m_itemMotionPrefab = obj;
									break;
								}
							}
						}
					}
				}	
			}
		}

		/// <summary>
		/// PRELOAD moves on only when the message manager has finished its bundle loads and all six
		/// treasure and item slots are filled.
		/// </summary>
		private bool IsPreLoaded { get 
		{
			if ( LanbeTix.Singleton<DlMessageManager>.Instance.IsLoadingAssetBundleData() )
				return false;

			// 宝箱アイテムモデルロード待ち
			if ( m_treasurePrefab == null )
				return false;

			for ( int i = 0; i < m_treasurePrefab.Length; i++ )
			{
				if ( m_treasurePrefab[ i ] == null )
					return false;
			}

			if ( m_itemPrefab == null )
				return false;

			for ( int i = 0; i < m_itemPrefab.Length; i++ )
			{
				if ( m_itemPrefab[ i ] == null )
					return false;
			}

		return true;
		} }

		/// <summary>
		/// Autoplay is turned off and the animation stopped on the prefab itself, so later
		/// instances start closed; each chest is then warmed up with a throwaway instance.
		/// </summary>
		private void InitializeAfterPreLoad()
		{
			// プレロード完了
			for ( int i = 0; i < m_treasurePrefab.Length; i++ )
			{
				if ( m_treasurePrefab[ i ] != null )
				{
					m_treasurePrefab[ i ].animation.playAutomatically = false;
					m_treasurePrefab[ i ].animation.Stop();
					GameObject obj = (GameObject) Instantiate( m_treasurePrefab[ i ] );
					Destroy( obj );
				}
			}
		}

		private void LoadMessageText()
		{
		}

		/// エフェクトのロード
		private void LoadEffect()
		{
			int num = m_effectResourceFilename.Length;
			// One slot per filename, 131 in all. LoadWait blocks until every slot is filled, so
			// each name must appear in one of the three bundles.
			m_effectPrefab = new GameObject[num];
			string[] complessEffectReqName = new string[] {"Effect_ef_battle_01.xab", "Effect_ef_cm_01.xab", "Effect_ef_qm_01.xab"};
			string[] lowEffectReqName = new string[] {"Effect_ef_battle_01_low.xab", "Effect_ef_cm_01_low.xab", "Effect_ef_qm_01_low.xab"};
			// Cheap devices get the "_low" versions of the same three bundles, and EffectLoadCB
			// maps those names back onto the normal table.
			if (!GameManager.Instance.IsCheapDevice()) {
				m_assetBundleRequests.Request (complessEffectReqName , AssetBundleRequest.CreateCallBack<int>( EffectLoadCB, 0 ), true );
			}
			else {
				m_assetBundleRequests.Request (lowEffectReqName , AssetBundleRequest.CreateCallBack<int>( EffectLoadCB, 0 ), true );
			}
		}
		
		// エフェクトロードコールバック
		public void EffectLoadCB( AssetBundleRequest req, int index )
		{
			// エフェクトアセットバンドル配置
			if ( !req.HasError() )
			{
				bool isCheapDevice = false;
				// Only the part of the name before the first dot is used. A "_low" bundle name is
				// turned back into its base name, and the flag makes each table entry get "_low"
				// appended before comparing.
				string[] str_split = req.Request.Name.Split (new char[]{'.'});	//エフェクト回収
				if (str_split[0].CompareTo ("Effect_ef_battle_01_low") == 0) {		// バトルエフェクト省メモリ
					str_split[0] = "Effect_ef_battle_01";
					isCheapDevice = true;
				}
				else if(str_split[0].CompareTo ("Effect_ef_cm_01_low") == 0) {		// カードマスターエフェクト省メモリ
					str_split[0] = "Effect_ef_cm_01";
					isCheapDevice = true;
				}
				else if(str_split[0].CompareTo ("Effect_ef_qm_01_low") == 0) {		// クエストマスターエフェクト省メモリ
					str_split[0] = "Effect_ef_qm_01";
					isCheapDevice = true;
				}
				// Example: "Effect_ef_cm_01_low.xab" gives "Effect_ef_cm_01", then the category
				// "ef_cm_01/". An object "ef_cm_seal_low" becomes "ef_cm_01/ef_cm_seal_low", which
				// matches "ef_cm_01/ef_cm_seal" plus "_low".
				string category = str_split[0].Substring("Effect_".Length)+"/";
				// ロードしたエフェクトをリソースパスとあっているか確認し、登録
				int effectNumber = 0;
				for ( int i = 0; i < req.Response.Objects.Count; i++ )
				{
					GameObject go = req.Response.Objects[i] as UnityEngine.GameObject;
					if(go!=null)
					{
						string go_name = category+go.name;
						for(int j = 0;j<m_effectResourceFilename.Length;j++) {
							string resource_filename = m_effectResourceFilename[j];
							if(isCheapDevice) {
								resource_filename += "_low";
							}
							// Only an empty slot is filled, so the first object loaded for a name
							// wins, and the break stops it from filling a later entry.
							if(resource_filename.CompareTo(go_name)==0 && m_effectPrefab[j] == null) {
								m_effectPrefab[j] = go;
								break;
							}
						}
						effectNumber++;
					}
				}
			}
		}

		ExcelDataStructure.stMonsterList FindMonsterData( uint id )
		{
			// The uint id is cast to int for the lookup; Load treats a null result as an unknown
			// monster.
			ExcelDataStructure.stMonsterList monsterList = LanbeTix.Singleton<BelratorGlobal>.Instance.GetExcelMonsterData( ( int ) id );
			return monsterList;
		}

		private AssetBundleRequests m_assetBundleRequests;
		
		/// <summary>
		/// With bReload true, effects and party models are not requested again, since they stay
		/// loaded from the first Load. The stage bundle is requested only while its table slot is
		/// empty, so a stage that is already loaded is reused.
		/// </summary>
		private void Load(bool bReload)
		{
			if ( m_assetBundleRequests == null )
			{
				m_assetBundleRequests = new AssetBundleRequests( 150 );
			}
			// データのロード
			// エフェクト
			if(!bReload)
			{
				LoadEffect();
			}
			// ステージモデル
			if ( this.StageDataTable[ m_questData.StageNo ].Prefab == null )
			{
				// StageNo is zero-based while bundle names are one-based and three digits wide;
				// StageNo 4 requests "MdlST005.xab".
				int stageNo = m_questData.StageNo + 1;
				// assetbundleにアクセス
				m_assetBundleRequests.Request( "MdlST" + stageNo.ToString( "D3" ) + ".xab",
				AssetBundleRequest.CreateCallBack<int>( StageModelLoadCB, m_questData.StageNo ), true
						     );
			}
			
			// プレイヤーデッキデータ
			if(!bReload)
			{
				for(int i = 0; i < m_partyDeckData.Length; ++i)
				{
					m_partyDeckData[i].LoadModel(m_assetBundleRequests);
				}
			}
			
			// 敵モデルなど
			bool req4 = false;
			bool req2 = false;
			List<string> eidList = new List<string>();
			m_resourceReqList.Clear();
			
			for(int j = 0; j < m_questData.BattleDatas.Length; j++)
			{
				QuestData.BattleData battle = m_questData.BattleDatas[j];
				// req4 becomes true if any battle is NORMAL or BOSS, and req2 if any is TREASURE;
				// they decide which quiz packs SetupQuizData asks for.
				req4 |= ( battle.BattleType == ( QuestData.BattleData.eBattleType.NORMAL ) );
				req4 |= ( battle.BattleType == ( QuestData.BattleData.eBattleType.BOSS ) );
				req2 |= ( battle.BattleType == ( QuestData.BattleData.eBattleType.TREASURE ) );
				if(battle.EnemyInfoData != null)
				{
					for(int i = 0; i < battle.EnemyInfoData.Length; ++i)
					{
						QuestData.EnemyInfo enemyInfo = battle.EnemyInfoData[i];
						if(enemyInfo.Enable)
						{
							ExcelDataStructure.stMonsterList monsterList = FindMonsterData(enemyInfo.Id);
							// An enemy with no monster data is disabled here, so LoadWave skips
							// it; the others get an EnemyData, which LoadWave then needs to be
							// non-null.
							if(monsterList == null)
							{
								enemyInfo.Enable = false;
							} else
							{
								enemyInfo.Data = new EnemyData(monsterList, enemyInfo);
							}
						}
					}
				}
			}
			
			// Load the first wave models.
			if(m_questData.BattleDatas.Length > 0)
			{
				// Only wave 0 is loaded up front; later waves go through LoadWave and
				// WaitLoadWave. The state is set to LOADING last, so the next Update starts
				// polling LoadWait.
				LoadWave(0);
			}
			SetupQuizData( req4, req2 );
			m_state = eState.LOADING;
		}
		
		/// <summary>
		/// Starts model loads for the enabled enemies of one wave whose prefab is still null, and
		/// queues each one for WaitLoadWave. waveIndex must be a valid index into BattleDatas.
		/// </summary>
		public void LoadWave(int waveIndex)
		{
			// 敵モデルなど
			QuestData.BattleData battle = m_questData.BattleDatas[waveIndex];
			
			if(battle.EnemyInfoData != null)
			{
				for(int i = 0; i < battle.EnemyInfoData.Length; ++i)
				{
					QuestData.EnemyInfo enemyInfo = battle.EnemyInfoData[i];
					if(enemyInfo.Enable && enemyInfo.Data.Prefab == null)
					{
						EnemyModelResourceReq req = new EnemyModelResourceReq();
						req.enemyId = enemyInfo.Id;
						req.wave = waveIndex;
						req.enemyIndex = i;
						req.info = enemyInfo;
						req.bInit = false;
						m_resourceReqList.Add(req);
						enemyInfo.Data.LoadModel( m_assetBundleRequests );
					}
				}
			}
		}
		
		/// <summary>
		/// Unloads every enemy of the wave that has EnemyData, enabled or not; Unload calls it for
		/// each wave.
		/// </summary>
		public void UnloadWave(int waveIndex)
		{
			// 敵モデルなど
			QuestData.BattleData battle = m_questData.BattleDatas[waveIndex];
			// 敵モデルなど
			if(battle.EnemyInfoData != null)
			{
				for(int i = 0; i < battle.EnemyInfoData.Length; ++i)
				{
					QuestData.EnemyInfo enemyInfo = battle.EnemyInfoData[i];
					if(enemyInfo.Data != null)
					{
						enemyInfo.Data.UnloadModel();
					}
				}
			}
		}
	 
		/// <summary>
		/// One pending enemy model. WaitLoadWave reads info to find the prefab and sets bInit once
		/// the model has been warmed up.
		/// </summary>
		private class EnemyModelResourceReq
		{
			public uint enemyId;
			public int wave;
			public int enemyIndex;
			public bool bInit;
			public QuestData.EnemyInfo info;
		}
		
		// ステージモデルロードコールバック
		public void StageModelLoadCB( AssetBundleRequest req, int index )
		{
			// アセットバンドル配置について調べる
			if ( !req.HasError() )
			{
				for(int k = 0; k < req.Response.Objects.Count; k++)
				{
					GameObject obj = req.Response.Objects[k] as GameObject;
					if(obj != null)
					{
						int stageNo = index + 1;
						if(obj.name == "ST" + stageNo.ToString( "D3" ))
						{
							this.StageDataTable[ index ].Prefab = obj;
							break;
						}
					}
				}
			}
		}

		// ロード待つ
		private bool LoadWait()
		{
			// エフェクト
			for ( int i = 0; i < m_effectPrefab.Length; i++ )
			{
				if ( m_effectPrefab[ i ] == null )
					return false;
			}

			// ステージモデル
			if(StageDataTable[m_questData.StageNo].Prefab == null)
				return false;

			for(int i = 0; i < m_partyDeckData.Length; ++i)
			{
				if(m_partyDeckData[i].Prefab == null)
					return false;
			}

			if(m_quizDataPool != null)
			{
				// Polling Wait is also what sends the quiz requests queued by SetupQuizData. Only
				// 0 (still running) blocks loading; -1 (error) lets loading finish.
				if(m_quizDataPool.Wait() == 0)
					return false;
			}
			
			if(!WaitLoadWave()) {
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// Returns false at the first enemy whose prefab is still missing, so entries before it may
		/// be warmed up on an earlier call; bInit keeps each warm-up to once. When all are present
		/// the list is cleared, so an empty list returns true at once.
		/// </summary>
		public bool WaitLoadWave() {
			for(int i = 0; i < m_resourceReqList.Count; ++i)
			{
				EnemyModelResourceReq req = m_resourceReqList[i];
				if(req.info.Data.Prefab == null)
				{
					return false;
				}
				if(!req.bInit)
				{
					GameObject obj = (GameObject) Instantiate( req.info.Data.Prefab );
					Destroy( obj );
					req.bInit = true;
				}
			}
			m_resourceReqList.Clear();
			
			return true;
		}
		
		/// <summary>
		/// Request only marks the pack types as wanted; nothing is sent until Wait is polled. With
		/// both flags set, Wait sends the four-choice request first.
		/// </summary>
		private void SetupQuizData(bool req4, bool req2)
		{
			m_quizDataPool = new QuizDataPool();
			if(req4)
			{
				m_quizDataPool.Request( false );
			}
			if(req2)
			{
				m_quizDataPool.Request( true );
			}
		}
		// 開放
		// === public
		public void Unload()
		{
			if(m_state == eState.UNLOAD)
			{
				 return;
			}
			if(m_quizDataPool!=null)
			{
				m_quizDataPool.Release();
				m_quizDataPool = null;
			}
			
			// プレイヤーデッキ
			if ( m_partyDeckData != null )
			{
				for ( int c = 0; c < m_partyDeckData.Length; c++ )
				{
					m_partyDeckData[ c ].Prefab = null;
				}
			}

			// ステージ
			for ( int i = 0; i < StageDataTable.Length; i++ )
			{
				this.StageDataTable[ i ].Prefab = null;
			}
			
			// 敵モデルなど
			if ( m_questData != null )
			{
				for(int i = 0; i < m_questData.BattleDatas.Length; ++i)
				{
					// 敵モデルなど
					UnloadWave(i);
				}
				m_questData = null;
			}

			// エフェクト
			if ( m_effectPrefab != null )
			{
				int effectNum = m_effectPrefab.Length;
				for ( int i = 0; i < effectNum; i++ )
				{
					m_effectPrefab[ i ] = null;
				}
				m_effectPrefab = null;
			}

			// アセットバンドルの開放
			if ( m_assetBundleRequests != null )
			{
				m_assetBundleRequests.CleanUp();
				m_assetBundleRequests = null;
			}

			// GC Collect
			System.GC.Collect();
			// 不要なリソースの解放
			Resources.UnloadUnusedAssets();
			// GC Collect
			System.GC.WaitForPendingFinalizers();
			System.GC.Collect();

			m_state = eState.UNLOAD;
		}

		// === public
		public void Reset()
		{
			Unload();
			m_state = eState.INITIALIZE;
		}
		
		/// <summary>
		/// Takes effect on the next Update: the RELOAD case calls Load(true), which reuses effects
		/// and party models and moves the state to LOADING.
		/// </summary>
		public void Reload(QuestData questData)
		{
			m_questData = questData;
			m_state = eState.RELOAD;
		}
		#region Unity Methods

		private void Update()
		{
			// Most states only poll; a state that waits stays put each frame until its check
			// passes.
			switch ( m_state )
			{
				case eState.INITIALIZE:
					{
						Initialize();
						// A fresh resume record is built from the quest data every time. The start
						// state is saved unless a global resume record exists and is not
						// provisional, meaning the quest is being re-entered.
						if ( LanbeTix.Singleton<BelratorGlobal>.Instance.QuestData != null )
						{
							m_questData = LanbeTix.Singleton<BelratorGlobal>.Instance.QuestData;
							m_questData.ResumeData = new QuestResumeData( m_questData );

							bool init_state = true;
							// クエストへの再入場時には初期化しない
							if ( LanbeTix.Singleton<BelratorGlobal>.Instance.QuestResumeData != null )
							{
								if ( !LanbeTix.Singleton<BelratorGlobal>.Instance.QuestResumeData.IsProvisional )
								{
									init_state = false;
								}
							}
							if(init_state) 
							{
								// オート戦闘の効果を受けるときに開始状態を保存したいため一旦出力
								m_questData.ResumeData.SaveBeforeWaveData();				
							}
						} else
						{
							m_questData = null;
						}
						// PRELOAD follows even with no quest data, but without quest data Load is
						// never called and the state stays PRELOAD.
						m_state = eState.PRELOAD;
					}
					break;
				case eState.PRELOAD:
					if ( IsPreLoaded )
					{
						InitializeAfterPreLoad();

						if ( m_questData != null )
						{
							m_partyDeckData = m_questData.PartyDeckData;
							Load( false );
						}
					}
					break;
				case eState.SELECT:
					break;
				case eState.RELOAD:
					m_partyDeckData = m_questData.PartyDeckData;
					Load(true);
					break;
				case eState.LOADING:
					if ( LoadWait() )
					{
						// The effects are warmed up only after every load check has passed, and
						// READY follows one frame after LOADED.
						for ( int i = 0; i < m_effectPrefab.Length; i++ )
						{
							if ( m_effectPrefab[ i ] != null )
							{
								GameObject obj = (GameObject) Instantiate( m_effectPrefab[ i ] );
								Destroy( obj );
							}
						}

						m_state = eState.LOADED;
					}
					break;
				case eState.LOADED:
					m_state = eState.READY;
					break;

				case eState.READY:
					break;

				case eState.UNLOAD:
					break;

				case eState.QUIT:
					break;

				case eState.FAILED:
					break;
			}
		}

		// = Quiz data packet handling =

		public bool QuizRequest( bool isTwoChoiceQuiz, int numQuiz )
		{
			bool have_quiz = m_quizDataPool.QuizDataNum( isTwoChoiceQuiz ) >= numQuiz;
			if ( !have_quiz )
			{
				// request but don't wait
				m_quizDataPool.Request( isTwoChoiceQuiz );
				m_quizDataPool.Wait();
			}

			return have_quiz;
		}

		/// <summary>
		/// クイズ時にクイズデータが用意できているか？
		/// 現状のデータの取得状況、不足分の取得開始も行う
		/// </summary>
		/// <returns>-1=エラー 0=待機中 1=準備OK</returns>
		public int QuizReady( bool isTwoChoiceQuiz, int numQuiz )
		{
			int ready = 0;

			bool have_quiz = m_quizDataPool.QuizDataNum( isTwoChoiceQuiz ) >= numQuiz;
			if ( have_quiz )
			{
				ready = 1;
			}
			else
			{
				ready = m_quizDataPool.Wait();
				if ( ready < 0 ) return ready;

				// request but don't wait
				m_quizDataPool.Request( isTwoChoiceQuiz );

				ready = 0;
			}

			return ready;
		}

		/// <summary>
		/// Returns null when no pack of that kind is left.
		/// </summary>
		public QuizData GetQuizData( bool isTwoChoiceQuiz )
		{
			return m_quizDataPool.GetQuizData( isTwoChoiceQuiz );
		}


		/// <summary>
		/// One quiz question, built either as a four-choice question with answers, rate, colour and
		/// four attribute flags, or as a two-choice question with none of these.
		/// </summary>
		public class QuizData
		{
			long m_id;
			long m_genre;
			string m_question;
			string[] m_answer;
			long m_correctNo;
			long m_correctRatio;
			bool[] m_attribute;
			bool m_attributeInitialized;
			long m_colorNum = 1;

			/// <summary>
			/// Private, so a QuizData can only be made through the two constructors that take its
			/// data.
			/// </summary>
			private QuizData()
			{
			}
			/// <summary>
			/// ４択クイズデータ登録関数
			/// </summary>
			public QuizData( long id, 
			                 long genre, 
			                 string question, 
			                 string ans1, 
			                 string ans2, 
			                 string ans3, 
			                 string ans4, 
			                 long correct, 
			                 long ratio,
			                 long col
			                 )
			{
				m_id = id; 
				m_genre = genre; 
				m_question = question;
				m_answer = new string[4];
				m_answer[0]= ans1;
				m_answer[1]= ans2;
				m_answer[2]= ans3;
				m_answer[3]= ans4;
				m_correctNo = correct; 
				m_correctRatio = ratio;
				m_colorNum = col;

				m_attribute = new bool[4];
				m_attribute[0] = false;
				m_attribute[1] = false;
				m_attribute[2] = false;
				m_attribute[3] = false;
				m_attributeInitialized = false;
			}
			/// <summary>
			/// ２択クイズデータ登録関数
			/// </summary>
			public QuizData( long id, 
			                 long genre, 
			                 string question, 
			                 long correct
			                 )
			{
				m_id = id; 
				m_genre = genre; 
				m_question = question;
				m_answer = null;
				m_correctNo = correct; 
				// The two-choice form has no answers or attribute array; Answer is null, and
				// SetAttribute and GetAttribute do nothing or return false.
				m_correctRatio = 50;			// データベース的には不正確な値だが初期中央にある必要があるので安全な値設定で
				m_colorNum = 0;					// 未使用状態を示すために０で
				m_attribute = null;
			}
			public long ID
			{
				get { return m_id; }
			}
			public long Genre
			{
				get { return m_genre; }
			}
			public string Question
			{
				get { return m_question; }
			}
			public long CorrectNo
			{
				get { return m_correctNo; }
			}
			public long Ratio
			{
				get { return m_correctRatio; }
			}
			public long ColorNum
			{
				get { return m_colorNum; }
			}
			public string[] Answer
			{
				get { return m_answer; }
			}
			/// <summary>
			/// For the four-choice form, i must be 0 to 3.
			/// </summary>
			public void SetAttribute( int i, bool enable )
			{
				if ( m_attribute != null )
				{
					m_attribute[i] = enable;
				}
			}
			public bool GetAttribute( int i )
			{
				if ( m_attribute != null )
				{
					return m_attribute[i];
				}
				return false;
			}
			/// <summary>
			/// A flag only stored here for callers to set and read; both constructors leave it
			/// false.
			/// </summary>
			public bool AttributeInitialized
			{
				get { return m_attributeInitialized; }
				set { m_attributeInitialized = value; }
			}
		}
	   /// <summary>
	   /// Two pack queues, four-choice and two-choice, each with its own status: Request sets
	   /// REQUEST, Wait sends and sets WAIT, and completion sets READY or ERROR. Status fields
	   /// start at their default value 0, which is QUIZ_REQ_READY. At most one network request is
	   /// in flight at a time.
	   /// </summary>
	   class QuizDataPool
	    {
			enum QUIZ_REQ
			{
				QUIZ_REQ_READY =0,
				QUIZ_REQ_REQUEST,
				QUIZ_REQ_WAIT,
				QUIZ_REQ_ERROR,
			};
			/// <summary>
			/// These counts are set to the list counts when a pack arrives and are lowered with
			/// each GetQuizData, so they follow the lists.
			/// </summary>
			int m_numQuiz4Remain;                // 残り4択クイズ数
			int m_numQuiz2Remain;                // 残り2択クイズ数	
			List<QuizDataQuizPack4.Response.QuestPack4> m_quiz4List;
			List<QuizDataQuizPack2.Response.QuestPack2> m_quiz2List;
			QuizDataQuizPack4 m_req4;
			QuizDataQuizPack2 m_req2;
			QUIZ_REQ m_req4Status;
			QUIZ_REQ m_req2Status;

	    // ========================================
	    // public function
	    public QuizDataPool()
	    {
	        m_quiz4List = new List<QuizDataQuizPack4.Response.QuestPack4>();
	        m_quiz2List = new List<QuizDataQuizPack2.Response.QuestPack2>();
	        m_numQuiz4Remain = 0;
	        m_numQuiz2Remain = 0;
	    }
	    /// <summary>
	    /// The lists are set to null, so the pool is not used after this; QuestDataManager drops
	    /// its reference right after calling it.
	    /// </summary>
	    public void Release()
	    {
			if(m_quiz4List!=null)
			{
	        	m_quiz4List.Clear();
				m_quiz4List = null;
			}
			if(m_quiz2List!=null)
			{
	        	m_quiz2List.Clear();
				m_quiz2List = null;
			}
			m_req4Status = QUIZ_REQ.QUIZ_REQ_READY;
			m_req2Status = QUIZ_REQ.QUIZ_REQ_READY;
			m_req4 = null;
			m_req2 = null;
	    }
	    public int QuizDataNum( bool isTwoChoiceQuiz )
	    {
	        return isTwoChoiceQuiz ? m_numQuiz2Remain : m_numQuiz4Remain;
	    }
	    ///
	    /// パックからランダム取得
	    public QuizData GetQuizData( bool isTwoChoiceQuiz )
	    {
	        QuizData quizData = null;
	        if ( !isTwoChoiceQuiz )
	        {
	            if ( m_numQuiz4Remain > 0 )
	            {
	                // Random.Range with int arguments excludes the upper bound, so with 5 packs
	                // the index is 0 to 4. The chosen pack is removed so it is not asked twice.
	                int rnd = UnityEngine.Random.Range( 0, m_quiz4List.Count );
	                
	                QuizDataQuizPack4.Response.QuestPack4 quizPack = m_quiz4List[rnd];
	                quizData = new QuizData(
	                    quizPack.Id,
	                    quizPack.CategoryId,
	                    quizPack.Question,
	                    quizPack.Answer1,
	                    quizPack.Answer2,
	                    quizPack.Answer3,
	                    quizPack.Answer4,
	                    quizPack.AnswerNo,
	                    quizPack.AnsRate,
	                    quizPack.ColorNum
	                );
	                m_quiz4List.Remove( quizPack );
	                --m_numQuiz4Remain;
	            }
	        }
	        else
	        {
	            if ( m_numQuiz2Remain > 0 )
	            {
	                // 2答クイズは全部送られてくるのでひとつ先頭取る
	                QuizDataQuizPack2.Response.QuestPack2 quizPack = m_quiz2List[0];
	                quizData = new QuizData(
	                    quizPack.Id,
	                    quizPack.CategoryId,
	                    quizPack.Question,
	                    quizPack.AnswerNo
	                );
	                m_quiz2List.Remove( quizPack );
	                --m_numQuiz2Remain;
	            }
	        }
	        return quizData;
	    }
	    
		// パケットリクエスト(非処理待機)
		// 引数は取得クイズ種別
		public void Request( bool isTwoChoiceQuiz )
		{
			if ( !isTwoChoiceQuiz )		// 4択
			{
				// 処理中で無ければクイズパケットを取得に行く
				if(m_req4Status != QUIZ_REQ.QUIZ_REQ_WAIT)
					m_req4Status = QUIZ_REQ.QUIZ_REQ_REQUEST;
			} else								// 2択
			{
				// 処理中で無ければ２択クイズパケットを取得
				if(m_req2Status != QUIZ_REQ.QUIZ_REQ_WAIT)
					m_req2Status = QUIZ_REQ.QUIZ_REQ_REQUEST;
			}
		}
		// パケットリクエスト送出処理
		public int Wait()
		{
			// １ 必要があれば送出する
			if ( m_req4 == null && m_req2 == null )
			{
				if(m_req4Status == QUIZ_REQ.QUIZ_REQ_REQUEST)
				{
					m_req4 = new QuizDataQuizPack4();
					// Outside a tournament the pack is tied to the quest ID with flag 0. In a
					// tournament the quest ID is 0 and the flag is 2 or 3, chosen by whether the
					// global GWC value is 1.
					if ( QuestDataManager.Instance.QuestData.IsTournament == false )
					{
						m_req4.request_.tournament_flag = 0;
						m_req4.request_.quest_id = QuestDataManager.Instance.QuestData.ID;
					}
					else
					{
						if ( LanbeTix.Singleton<BelratorGlobal>.Instance.GWC == 1 )
						{
							m_req4.request_.tournament_flag = 2;
						}
						else
						{
							m_req4.request_.tournament_flag = 3;
						}
						m_req4.request_.quest_id = 0;
					}
					m_req4.Send();
					m_req4Status = QUIZ_REQ.QUIZ_REQ_WAIT;
				} else if ( m_req2Status == QUIZ_REQ.QUIZ_REQ_REQUEST )
				{
					m_req2 = new QuizDataQuizPack2();
					m_req2.request_.quest_id = QuestDataManager.Instance.QuestData.ID;
					m_req2.Send();
					m_req2Status = QUIZ_REQ.QUIZ_REQ_WAIT;
				}
			}
			// ２ リクエストを結果待ちであればその結果を待ち処理
			if ( m_req4Status == QUIZ_REQ.QUIZ_REQ_WAIT && !m_req4.IsRun() )
			{
				// パケットの処理
				if ( m_req4.GetResponseCode() == 0 )		/// サーバでの処理結果を判定
				{
					// New packs are added to any still held, and the count is reset to the list
					// length.
					m_quiz4List.AddRange( m_req4.response_.QuestPackList );
					m_numQuiz4Remain = m_quiz4List.Count;
					m_req4Status = QUIZ_REQ.QUIZ_REQ_READY;
				}
				else
				{
					m_req4Status = QUIZ_REQ.QUIZ_REQ_ERROR;
				}
				// The request object is cleared on both success and failure, which lets the next
				// Wait call send again.
				m_req4 = null;
			}
			
			if ( m_req2Status == QUIZ_REQ.QUIZ_REQ_WAIT && !m_req2.IsRun() )
			{
				// パケットの処理
				if ( m_req2.GetResponseCode() == 0 )		/// サーバでの処理結果を判定
				{
					m_quiz2List.AddRange( m_req2.response_.QuestPackList );
					m_numQuiz2Remain = m_quiz2List.Count;
					m_req2Status = QUIZ_REQ.QUIZ_REQ_READY;
				}
				else
				{
					m_req2Status = QUIZ_REQ.QUIZ_REQ_ERROR;
				}
				m_req2 = null;
			}
			// Returns 1 only when both kinds are READY; any ERROR gives -1; anything still marked
			// or in flight gives 0.
			if ( m_req4Status == QUIZ_REQ.QUIZ_REQ_READY && m_req2Status == QUIZ_REQ.QUIZ_REQ_READY )
			{
				// REQ完了返す
				return 1;
			}
			else if ( m_req4Status == QUIZ_REQ.QUIZ_REQ_ERROR || m_req2Status == QUIZ_REQ.QUIZ_REQ_ERROR )
			{
				return -1;
			}
			
			// REQ実行中
			return 0;
		}
	}
		#endregion
	}
}
