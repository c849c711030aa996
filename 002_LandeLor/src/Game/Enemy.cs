/*
 * Drives one enemy in a turn-based battle, from spawning its prefab to its death, on top of
 * ModelBase. Create instantiates the prefab, attaches this component and runs Initialize, which
 * loads stats from EnemyData and builds the info panel, a pool of damage numbers, a shadow and the
 * motion names; Unity's Start then finds the attachment nodes, builds the attack effect and starts
 * the idle motion. The scene polls AttackCheck, then calls AttackToPlayer, which applies damage at
 * once and hands the visuals to AttackPlay and LaunchAttackEffect. Incoming hits lower m_hp first,
 * while m_hpView, which the bar shows, catches up in DamageEffect, and that step triggers death.
 * Buff statuses reapply ratios, shield and seal each time UpdateStatus rebuilds them from
 * defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LandeLor;
using LandeLor.Game;
using LanbeTix;
using LanbeTix.Gfx;
using LuaInterface;

namespace LandeLor.Game
{
	/// <summary>
	/// 敵
	/// </summary>
	public class Enemy : ModelBase
	{
		/// <summary>
		/// モーション
		/// </summary>
		enum eMotion : int
		{
			/// <summary>
			/// 待機
			/// </summary>
			WAIT = 0,

			/// <summary>
			/// 攻撃
			/// </summary>
			ATTACK,

			/// <summary>
			/// 番兵
			/// </summary>
			NUM_MOTION
		};

		#region 構造情報

		/// <summary>
		/// 敵データ
		/// </summary>
		EnemyData	m_enemyData;

		/// <summary>
		/// 個体識別用ID
		/// </summary>
		int			m_no;

		/// <summary>
		/// 無敵
		/// </summary>
		bool		m_invincible;

		/// <summary>
		/// Luaスクリプト
		/// </summary>
		Lua					m_lua;

		/// <summary>
		/// Luaダメージ計算
		/// </summary>
		LuaFunction			m_luaCalcDamageFunc;

		#endregion

		#region 属性

		/// <summary>
		/// ダメージ軽減盾
		/// </summary>
		float		m_antiDamageShell;

		/// <summary>
		/// 現在HP
		/// </summary>
		int			m_hp;

		/// <summary>
		/// 満タンHP
		/// </summary>
		int			m_hpMax;

		/// <summary>
		/// 表示HP
		/// </summary>
		int			m_hpView;

		/// <summary>
		/// 攻撃力
		/// </summary>
		int			m_str;

		/// <summary>
		/// 能力
		/// </summary>
		Ability[]	m_ability = new Ability[3];

		/// <summary>
		/// 攻撃倍率ベース
		/// </summary>
		float		m_attackRatioBase = 1f;

		/// <summary>
		/// ダメージ倍率ベース
		/// </summary>
		float		m_damageRatioBase = 1f;

		/// <summary>
		/// 攻撃倍率
		/// </summary>
		float		m_attackRatio = 1f;

		/// <summary>
		/// ダメージ倍率
		/// </summary>
		float		m_damageRatio = 1f;

		/// <summary>
		/// 属性別攻撃力倍率
		/// </summary>
		float[]	m_attributeAttackRatio = new float[5];

		/// <summary>
		/// 属性別ダメージ倍率
		/// </summary>
		float[]	m_attributeDamageRatio = new float[5];

		/// <summary>
		/// 影表示
		/// </summary>
		bool		m_bShadowEnable = true;

		/// <summary>
		/// カスタムダメージ強制指定
		/// </summary>
		float		m_customDamage = -1;

		/// <summary>
		/// カスタムヒットエフェクト指定
		/// </summary>
		string		m_customHitEffect;

		#endregion

		#region 行動

		/// <summary>
		/// Rest position captured in Initialize. Update adds the shake offset to it and snaps the
		/// model back to it when shaking ends, so a model moved elsewhere is pulled back unless
		/// this is updated too.
		/// </summary>
		Vector3		m_position = Vector3.zero;
		/// <summary>
		/// Sign of the next shake step: true gives a positive X offset, then it flips so the model
		/// jitters left and right.
		/// </summary>
		bool		m_rumbleDir = true;

		/// <summary>
		/// モーション名テーブル
		/// </summary>
		private string[] m_motionNameTable;

		/// <summary>
		/// エフェクトノード
		/// </summary>
		Transform	m_effNode;

		/// <summary>
		/// スキルノード
		/// </summary>
		Transform	m_skillNode;

		/// <summary>
		/// 情報表示ノード
		/// </summary>
		Transform	m_infoNode;

		#endregion

		#region 情報

		/// <summary>
		/// 影モデル
		/// </summary>
		GameObject	m_shadowModel;

		/// <summary>
		/// 影オフセット位置
		/// </summary>
		Vector3		m_shadowOffset;

		/// <summary>
		/// Set in Start by looking up the object named Main Camera.
		/// </summary>
		GameObject	m_camera;

		/// <summary>
		/// ダメージ震え時間
		/// </summary>
		float		m_damageRumbleCounter;

		/// <summary>
		/// ダメージ震え時間
		/// </summary>
		float		m_damageRumbleCounter2;

		/// <summary>
		/// 情報表示オフセット位置
		/// </summary>
		Vector3		m_infoUIOffset = Vector3.zero;

		/// <summary>
		/// 情報表示UI
		/// </summary>
		clQGuiBtlEnemyInfoBase m_infoUI = null;

		/// <summary>
		/// ダメージ表示
		/// </summary>
		clQGuiBtlDmgNum[]	m_damageUI;

		/// <summary>
		/// ダメージ表示カウンタ
		/// </summary>
		int		m_damageUICounter;

		/// <summary>
		/// 情報表示ON/OFF
		/// </summary>
		bool		m_infoUIEnable;

		/// <summary>
		/// 情報表示ON/OFF2
		/// </summary>
		bool		m_infoUIEnable2;

		#endregion

		#region 攻撃

		/// <summary>
		/// モーションコールバック
		/// </summary>
		AnimationCallback	m_callbackScript;
		
		/// <summary>
		/// 攻撃エフェクト
		/// </summary>
		AttackEffect[]		m_attackEffect;
		
		/// <summary>
		/// 攻撃目標
		/// </summary>
		PartyMember			m_attackTarget;
		
		/// <summary>
		/// 目標No
		/// </summary>
		int			m_attackTargetNo = -1;
		
		/// <summary>
		/// 攻撃までのターン数
		/// </summary>
		int			m_attackTurnCount;
		
		/// <summary>
		/// カスタム攻撃までのターン数
		/// </summary>
		int			m_customAttackTurnCount = -1;
		
		/// <summary>
		/// 封印値
		/// </summary>
		int			m_seal;
		
		/// <summary>
		/// 攻撃可能数
		/// </summary>
		int			m_attackNum = 1;

		/// <summary>
		/// 全体攻撃対象か
		/// </summary>
		bool		m_bAttackAll;

		/// <summary>
		/// 初回攻撃
		/// </summary>
		bool		m_bAttackFirst = true;

		/// <summary>
		/// 攻撃をスキップするか
		/// </summary>
		bool		m_bAttackSkip;

		/// <summary>
		/// 攻撃中
		/// </summary>
		bool		m_bInAttack;

		/// <summary>
		/// 攻撃速度
		/// </summary>
		float		m_attackSpeed = 1;

		/// <summary>
		/// 封印されているか
		/// </summary>
		public bool IsSeal { get { return m_bSeal; } set { m_bSeal = value; } }
		/// <summary>
		/// UpdateStatus resets this to false on every rebuild, so the seal stays on only if a
		/// status sets it again during that rebuild.
		/// </summary>
		bool		m_bSeal;

		/// <summary>
		/// ボスか
		/// </summary>
		private bool m_isBoss;

		/// <summary>
		/// 無敵
		/// </summary>
		public bool Invincible
		{
			get { return m_invincible; }
			set { m_invincible = value; }
		}

		/// <summary>
		/// チャージマジック型ボスの強制攻撃
		/// </summary>
		bool		m_bAttackByChargeMagic;

		/// <summary>
		/// カスタムヒットエフェクト指定
		/// </summary>
		public string CustomHitEffect
		{
			get { return m_customHitEffect; }
			set { m_customHitEffect = value; }
		}

		/// <summary>
		/// カスタムダメージ強制指定
		/// </summary>
		public float CustomDamage
		{
			get { return m_customDamage; }
			set { m_customDamage = value; }
		}

		#endregion

		#region ボス専用

		/// <summary>
		/// 能力
		/// </summary>
		public Ability[] Ability
		{
			get { return m_ability; }
		}

		/// <summary>
		/// チャージ魔法
		/// </summary>
		ChargeMagic m_chargeMagic;

		/// <summary>
		/// チャージ魔法
		/// </summary>
		public ChargeMagic ChargeMagic { get { return m_chargeMagic; } }
		
		#endregion

		/// <summary>
		/// 付加状態異常情報
		/// </summary>
		List<BuffStatus>	m_statusList;

		/// <summary>
		/// 番号
		/// </summary>
		public int No { get { return m_no; } set { m_no = value; } }

		/// <summary>
		/// ダメージ軽減盾
		/// </summary>
		public float AntiDamageShell
		{
			get { return m_antiDamageShell;	}
			set { m_antiDamageShell = value; }
		}

		/// <summary>
		/// 最大HP
		/// </summary>
		public int HPMAX
		{
			get { return m_hpMax; }
			set { m_hpMax = value; }
		}

		/// <summary>
		/// HP
		/// </summary>
		public int HP
		{
			get { return m_hp; }
			set
			{
				// Setting HP also moves the displayed HP, so the bar jumps straight to the value;
				// Damage instead leaves m_hpView for DamageEffect to lower.
				m_hp		= value;
				m_hpView	= m_hp;
			}
		}

		/// <summary>
		/// STR
		/// </summary>
		public int STR
		{
			get { return m_str; }
			set { m_str = value; }
		}

		/// <summary>
		/// 攻撃倍率
		/// </summary>
		public float AttackRatio
		{
			get { return m_attackRatio; }
			set { m_attackRatio = value; }
		}

		/// <summary>
		/// 攻撃倍率ベース
		/// </summary>
		public float AttackRatioBase
		{
			get { return m_attackRatioBase; }
			set { m_attackRatioBase = value; }
		}

		/// <summary>
		/// 属性別攻撃力倍率
		/// </summary>
		public float GetAttributeAttackRatio( BelratorGlobal.emElement attribute )
		{
			// The element value is used directly as an index into a five-slot array, so it must be
			// 0 to 4 or an IndexOutOfRangeException is thrown.
			return m_attributeAttackRatio[ (int)attribute ];
		}

		/// <summary>
		/// 属性別攻撃力倍率
		/// </summary>
		public void SetAttributeAttackRatio( BelratorGlobal.emElement attribute, float ratio )
		{
			m_attributeAttackRatio[ (int)attribute ] = ratio;
		}

		/// <summary>
		/// ダメージ倍率
		/// </summary>
		public float DamageRatio
		{
			get { return m_damageRatio; }
			set { m_damageRatio = value; }
		}

		/// <summary>
		/// ダメージ倍率ベース
		/// </summary>
		public float DamageRatioBase
		{
			get { return m_damageRatioBase; }
			set { m_damageRatioBase = value; }
		}

		/// <summary>
		/// 属性別ダメージ倍率
		/// </summary>
		public float GetAttributeDamageRatio( BelratorGlobal.emElement attribute )
		{
			return m_attributeDamageRatio[ (int)attribute ];
		}

		/// <summary>
		/// 属性別ダメージ倍率
		/// </summary>
		public void SetAttributeDamageRatio( BelratorGlobal.emElement attribute, float ratio )
		{
			m_attributeDamageRatio[ (int)attribute ] = ratio;
		}
		
		/// <summary>
		/// 敵データを取得
		/// </summary>
		public EnemyData EnemyData
		{
			get { return m_enemyData; }
		}

		/// <summary>
		/// サイズ指定
		/// </summary>
		public EnemyData.eEnemySize Size
		{
			get { return m_enemyData.Size; }
		}

		/// <summary>
		/// 属性を取得
		/// </summary>
		public BelratorGlobal.emElement Attribute
		{
			get { return m_enemyData.Attribute; }
		}

		/// <summary>
		/// 攻撃タイプ
		/// </summary>
		public BelratorGlobal.emAttackType AttackType
		{
			get { return m_enemyData.AttackType; }
		}

		/// <summary>
		/// 攻撃対象
		/// </summary>
		public int AttackTargetType
		{
			get { return m_enemyData.AttackTargetType; }
		}

		/// <summary>
		/// ボスかどうか
		/// </summary>
		public bool IsBoss
		{
			get { return m_isBoss; }
			set {
				m_isBoss = value;
				// m_infoUI is created in Initialize and must exist here. The flag is pushed to the
				// panel only once it is ready; SetActive passes it again whenever the panel is
				// shown.
				if (m_infoUI.IsReady()) {
					m_infoUI.SetBoss( m_isBoss );
				}
			}
		}

		/// <summary>
		/// 攻撃までのターン
		/// </summary>
		public int AttackTurnRemain
		{
			get { return m_attackTurnCount; }
			set { m_attackTurnCount = value; }
		}

		/// <summary>
		/// チャージ魔法による強制攻撃
		/// </summary>
		public bool IsAttackByChargeMagic
		{
			get { return m_bAttackByChargeMagic; }
			set { m_bAttackByChargeMagic = value; }
		}

		/// <summary>
		/// カスタム攻撃までのターン数
		/// </summary>
		public int CustomAttackTurnCount
		{
			get { return m_customAttackTurnCount; }
			set { m_customAttackTurnCount = value; }
		}

		/// <summary>
		/// 攻撃目標を指定
		/// </summary>
		public int AttackTargetNo
		{
			get { return m_attackTargetNo; }
			set { m_attackTargetNo = value; }
		}

		/// <summary>
		///  全体攻撃か
		/// </summary>
		public bool IsAttackAll
		{
			get { return m_bAttackAll; }
			set { m_bAttackAll = value; }
		}

		/// <summary>
		///  攻撃できる回数
		/// </summary>
		public int AttackNum
		{
			get { return m_attackNum; }
			set { m_attackNum = value; }
		}

		/// <summary>
		///  初回攻撃か
		/// </summary>
		public bool IsAttackFirst
		{
			get { return m_bAttackFirst; }
			set { m_bAttackFirst = false; }
		}

		/// <summary>
		///  攻撃をスキップするか
		/// </summary>
		public bool IsAttackSkip
		{
			get { return m_bAttackSkip; }
			set { m_bAttackSkip = value; }
		}

		/// <summary>
		/// 封印値
		/// </summary>
		public int Seal
		{
			get { return m_seal; }
			set { m_seal = value; }
		}

		/// <summary>
		/// 生存チェック
		/// </summary>
		public bool IsAlive
		{
			// Tests the real HP, not the displayed one, so the enemy counts as dead as soon as
			// Damage subtracts, before any hit or death effect has played.
			get { return m_hp > 0; }
		}

		/// <summary>
		/// 敵の表示フラグを設定
		/// </summary>
		/// <param name="enable"></param>
		public override void SetActive( bool enable )
		{
			// Nothing happens without a model. Hiding clears m_infoUIEnable2, so after showing
			// again UpdateInfoUI needs one frame to set positions before the panel fades in;
			// showing calls In here only when that flag is already set.
			if (m_model) {
				m_model.SetActive( enable );
				m_infoUIEnable = enable;
				if (m_infoUI != null && m_infoUI.IsReady()) {
					if (enable) {
						if (m_infoUIEnable2) {
							m_infoUI.SetBoss( m_isBoss );
							m_infoUI.In();
						}
					} else {
						m_infoUIEnable2 = false;
						m_infoUI.Out();
					}
				}

				if (m_shadowModel != null) {
					// The shadow is visible only when shadows are enabled and the enemy is shown;
					// & on bools is a plain logical AND.
					m_shadowModel.SetActive( m_bShadowEnable & enable );
				}
			}
		}

		/// <summary>
		/// 情報表示ON/OFF
		/// </summary>
		public bool InfoUIEnable
		{
			get { return m_infoUIEnable; }
			set { m_infoUIEnable = value; }
		}

		/// <summary>
		/// 情報表示オフセット
		/// </summary>
		public void SetInfoUIOffset(float x, float y, float z)
		{
			m_infoUIOffset.x	 = x;
			m_infoUIOffset.y	 = y;
			m_infoUIOffset.z	 = z;
		}

		/// <summary>
		/// 影表示
		/// </summary>
		public void SetShadowEnable( bool enable )
		{
			m_bShadowEnable = enable;
			if (m_shadowModel != null) {
				// Uses the model's own active state, so enabling shadows while the enemy is hidden
				// keeps the shadow hidden.
				m_shadowModel.SetActive( m_bShadowEnable & m_model.activeSelf );
			}
		}

		/// <summary>
		/// 生成
		/// </summary>
		static public Enemy	Create( int no, EnemyData data, Vector3 pos, Quaternion rot )
		{
			// Returns null when the instantiated object is not a GameObject. Start has not run yet
			// when this returns, so the nodes, attack effect and first attack turn are only ready
			// after Unity calls Start.
			GameObject obj	= UnityEngine.Object.Instantiate( data.Prefab, pos, rot ) as GameObject;

			if (obj != null) {
				Enemy enemy		= obj.AddComponent<Enemy>();

				enemy.Initialize( no, data );
				return enemy;
			}

			return null;
		}

		/// <summary>
		/// シェーダーカラー変更
		/// </summary>
		private void SetShaderColor( GameObject obj, string name, Color color, int nest = 0 )
		{
			// Walks the object and its children, setting the named color on every material of
			// skinned and plain mesh renderers.
			SkinnedMeshRenderer skinnedMeshRenderer	= obj.GetComponent<SkinnedMeshRenderer>();

			if (skinnedMeshRenderer)
			{
				for (int i = 0; i < skinnedMeshRenderer.materials.Length; i++)
				{
					skinnedMeshRenderer.materials[i].SetColor( name, color );
				}
			}

			MeshRenderer meshRenderer	= obj.GetComponent<MeshRenderer>();

			if (meshRenderer) {
				for (int i = 0; i < meshRenderer.materials.Length; i++) {
					meshRenderer.materials[i].SetColor( name, color );
				}
			}

			// Recursion stops 128 levels deep; children below that keep their color.
			if (nest < 128) {
				for (int i = 0; i < obj.transform.childCount; i++) {
					if (obj.transform.GetChild( i ).gameObject) {
						SetShaderColor( obj.transform.GetChild( i ).gameObject, name, color, (nest + 1) );
					}
				}
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		private void Initialize( int no, EnemyData data )
		{
			// The position at spawn becomes the rest position that the shake in Update works
			// around.
			m_position					= transform.position;
			m_enemyData					= data;
			m_model						= gameObject;
			m_no						= no;
			m_callbackScript			= m_model.GetComponent<AnimationCallback>();

			SetLayer( 20 );

			// LL-size enemies get their own info panel class; every other size shares the standard
			// one.
			if (data.Size == EnemyData.eEnemySize.LL) {
				m_infoUI				= new clQGuiBtlEnemyInfoLL( PostRenderManager.emGuiLayer.BACKGROUND );
			} else {
				m_infoUI				= new clQGuiBtlEnemyInfo( PostRenderManager.emGuiLayer.BACKGROUND );
			}
			m_infoUI.Load();
			m_damageUICounter			= 0;
			// Five damage-number widgets used as a ring: DamageEffect moves to the next slot after
			// each shown number, so the sixth hit reuses the first slot.
			m_damageUI					= new clQGuiBtlDmgNum[5];
			for (int i = 0; i < m_damageUI.Length; i++) {
				m_damageUI[i]			= new clQGuiBtlDmgNum();
				m_damageUI[i].Load();
			}

			m_damageRumbleCounter		= 0.0f;
			m_damageRumbleCounter2		= 0.0f;

			m_shadowOffset				= Vector3.zero;
			// The shadow sits at the bn_shadow node's offset from the model root, or directly
			// under the root when that node is absent.
			Transform node				= FindNode( "bn_shadow" );
			if (node != null) {
				m_shadowOffset			= node.position - m_model.transform.position;
			}

			GameObject shadowObj		= UnityEngine.Object.Instantiate( QuestDataManager.Instance.ShadowPrefab, m_model.transform.position + m_shadowOffset, m_model.transform.rotation ) as GameObject;
			if (shadowObj != null) {
				m_shadowModel			= shadowObj;
				float scale;
				// Uniform shadow scale by size: S 3, M 4, L 6, LL 8, any other size 2.
				switch (data.Size)
				{
				case EnemyData.eEnemySize.S:	scale = 3; break;
				case EnemyData.eEnemySize.M:	scale = 4; break;
				case EnemyData.eEnemySize.L:	scale = 6; break;
				case EnemyData.eEnemySize.LL:	scale = 8; break;
				default:						scale = 2; break;
				}
				shadowObj.transform.localScale		= new Vector3( scale, scale, scale );
			}

			// Motion names are built once and indexed by eMotion, so SetMotion and AttackCheck
			// read clips by name from this table.
			m_motionNameTable			= new string[(int)eMotion.NUM_MOTION];
			for (int i = 0; i < (int)eMotion.NUM_MOTION; i++) {
				m_motionNameTable[i]	= CreateMotionName( (eMotion)i );
			}

			// A fresh enemy starts at full HP, with real and displayed HP equal.
			m_hpMax						= data.HP;
			m_hp						= m_hpMax;
			m_hpView					= m_hpMax;
			m_str						= data.STR;
			m_bAttackAll				= data.IsAttackAll;
			m_antiDamageShell			= 0;
			m_invincible				= false;

			// 能力リセット
			for (int i = 0; i < m_ability.Length; i++) {
				m_ability[i]			= null;
			}

			// チャージ魔法
			if (data.ChargeMagicID > 0) {
				m_chargeMagic			= ChargeMagic.CreateChargeMagic( data.ChargeMagicID, data.ChargeMagicFirstTurn, data.ChargeMagicInterval, this );
			} else {
				m_chargeMagic			= null;
			}

			// Per-turn attack flags and per-turn overrides start from the same values IncreaseTurn
			// and TurnStart reset them to.
			m_isBoss					= false;
			m_attackNum					= 1;
			m_bAttackFirst				= true;
			m_bAttackSkip				= false;
			m_bInAttack					= false;
			m_attackSpeed				= 1;
			m_customHitEffect			= null;
			m_customDamage				= -1;
		}

		#region Lua

		/// <summary>
		/// Luaを設定
		/// </summary>
		/// <param name="lua"></param>
		public void SetupLua( Lua lua )
		{
			// Caches the Lua function CalcDamage; until this is called with a Lua instance,
			// CalcDamage returns 0.
			m_lua = lua;
			if (m_lua != null) {
				// テーブル設定
				m_luaCalcDamageFunc	= m_lua.GetFunction( "CalcDamage" );
			}
		}

		#endregion

		/// <summary>
		/// シーンから消去
		/// </summary>
		public static void DestroyFromScene( Enemy obj )
		{
			// Unity's bool check on the component is false for a destroyed object. The info panel,
			// damage numbers, shadow and model are each deleted and their fields nulled, so a
			// repeated call skips them.
			if (obj) {
				// 攻撃エフェクト削除
				if (obj.m_attackEffect != null) {		
					for (int i = 0; i < obj.m_attackEffect.Length; i++) {
						// Each attack effect is released before its GameObject is destroyed.
						obj.m_attackEffect[i].Release();
						UnityEngine.Object.Destroy( obj.m_attackEffect[i].gameObject );
					}
				}

				// 敵情報表示削除
				if (obj.m_infoUI != null) {
					obj.m_infoUI.Delete();
					obj.m_infoUI = null;
				}

				// ダメージ数表示削除
				if (obj.m_damageUI != null) {
					for (int i = 0; i < obj.m_damageUI.Length; i++) {
						if (obj.m_damageUI[i] != null) {
							obj.m_damageUI[i].Delete();
							obj.m_damageUI[i] = null;
						}
					}
				}

				// 敵の影削除
				if (obj.m_shadowModel != null) {
					UnityEngine.Object.Destroy( obj.m_shadowModel );
					obj.m_shadowModel		= null;
				}


				// 参照を破棄
				Debug.Log( "Destroy Enemy(" + obj.name + ")" );
				if (obj.m_model != null) {
					UnityEngine.Object.Destroy( obj.m_model );
					obj.m_model		= null;
				}
			}
		}

		/// <summary>
		/// 起動時処理
		/// </summary>
		void Awake()
		{
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		void Start()
		{
			m_camera	= GameObject.Find("Main Camera");

			// Any of these nodes may be missing; GetEffectPosition, GetSkilPosition and
			// GetInfoUIPos then fall back to the model root.
			m_effNode					= FindNode( "eff_00" );
			m_skillNode					= FindNode( "skill_00" );
			m_infoNode					= FindNode( "hpbar_pos00" );

			// 攻撃エフェクト生成
			m_attackEffect				= new AttackEffect[1];
			for (int i = 0; i < m_attackEffect.Length; i++) {
				m_attackEffect[i]		= AttackEffect.Create( m_model, m_enemyData.Attribute, m_enemyData.AttackType );
			}

			// ターンリセット
			m_attackTurnCount			= m_enemyData.FirstAttackTurn;

			// 待機モーション再生
			bool		motion			= SetMotion( eMotion.WAIT );

			if (motion) {
				// ランダムに開始時間をずらす
				AnimationState state	= m_model.animation[ m_motionNameTable[ 0 ] ];
				if (state != null) {
					state.time			= UnityEngine.Random.Range( 0f, state.length );
				}
			}
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		void Update()
		{
			if (m_model == null) {
				return;
			}

			// ダメージ中なら振動
			if (m_damageRumbleCounter > 0.0f) {
				m_damageRumbleCounter		   -= Time.deltaTime;
				m_damageRumbleCounter2		   += Time.deltaTime;

				if (m_damageRumbleCounter2 >= (2.0f / 60.0f)) {
					float rumbleX				= m_damageRumbleCounter * 0.03f;

					if (rumbleX > 0.01f) {
						rumbleX					 = 0.01f;
					}

					if (m_rumbleDir) {
						m_rumbleDir				= false;
					}
					else {
						rumbleX					*= -1;
						m_rumbleDir				= true;
					}

					m_model.transform.position	= m_position + new Vector3( rumbleX, 0.0f, 0.0f );

					m_damageRumbleCounter2		= 0.0f;
				}
			}
			else {
				// When the shake time is used up, both counters and the direction reset and the
				// model returns to its rest position.
				m_damageRumbleCounter		= 0.0f;
				m_damageRumbleCounter2		= 0.0f;

				m_rumbleDir					= true;
				m_model.transform.position	= m_position;
			}

			UpdateInfoUI();

			// The shadow follows the model, including the shake, and its rotation is reset to
			// identity every frame.
			if (m_shadowModel) {
				m_shadowModel.transform.position	= m_model.transform.position + m_shadowOffset;
				m_shadowModel.transform.rotation	= Quaternion.identity;
			}

			// While displayed HP is above zero and no clip is playing, the idle motion is started
			// again.
			if (m_hpView > 0 && m_model.animation && m_model.animation.isPlaying == false) {
				WaitNormal();
			}
		}

		/// <summary>
		/// 情報UI位置を取得
		/// </summary>
		public Vector3 GetInfoUIPos()
		{
			// The hpbar_pos00 node wins when present; otherwise the root plus the offset from
			// SetInfoUIOffset is used.
			Vector3 pos = m_model.transform.position;
			if (m_infoNode != null) {
				pos = m_infoNode.position;
			} else {
				pos = m_model.transform.position + m_infoUIOffset;
			}

			return pos;
		}
		
		/// <summary>
		/// 情報UI更新
		/// </summary>
		private void UpdateInfoUI()
		{
			// Each frame the panel is placed by projecting GetInfoUIPos to the screen and scaling
			// to the base resolution. The first enabled frame only sets m_infoUIEnable2, and In is
			// called from the next frame on; when disabled or when the main camera is off, the
			// panel is faded out.
			if (m_infoUI != null && m_infoUI.IsReady()) {
				if (m_infoUIEnable
				&&  QuestScene.Instance.MainCamera.enabled)
				{
					Camera camera		= QuestScene.Instance.MainCamera;
					Vector3 pos			= GetInfoUIPos();
					Vector3 scr			= camera.WorldToScreenPoint( pos );
					Vector2 dispScr		= QuestScene.BaseScalePos( scr.x, scr.y, SystemManager.BaseScreenSize.x, SystemManager.BaseScreenSize.y, SystemManager.ScreenSize.x, SystemManager.ScreenSize.y );

					m_infoUI.SetOffsetPos( dispScr.x, dispScr.y );
					// Uses displayed HP, and 100f forces float division: 250 of 1000 shows 25
					// percent.
					m_infoUI.SetHpPercent( 100f * m_hpView / m_hpMax, 0 );
					m_infoUI.SetElement( m_enemyData.Attribute );

					// 行動ターン数
					if (m_customAttackTurnCount < 0) {
						m_infoUI.SetTurnNum( m_attackTurnCount );
					} else {
						m_infoUI.SetTurnNum( m_customAttackTurnCount );
					}

					if (m_infoUIEnable2) {
						m_infoUI.In();
					} else {
						m_infoUIEnable2 = true;
					}
				} else {
					m_infoUI.Out();
				}
			}
		}

		/// <summary>
		/// 攻撃動作チェック
		/// </summary>
		public int AttackCheck()
		{
			// Returns 2 while the attack clip plays or any attack effect is still in flight, 1
			// when ready to attack, else 0. Ready needs the enemy alive, not sealed, not skipped,
			// with attacks left, and either the countdown at zero or less or a forced charge-magic
			// attack. A dead enemy always returns 0.
			int ret = 0;

			if (IsAlive) {
				// 攻撃中
				if (m_model.animation != null && m_model.animation.IsPlaying( m_motionNameTable[ (int)eMotion.ATTACK ] )) {
					ret = 2;
				} else {
					for (int i = 0; i < m_attackEffect.Length; i++) {
						if (m_attackEffect[i] != null && m_attackEffect[i].IsLaunch()) {
							ret = 2;
						}
					}
				}

				if (ret != 2) {
					if (!m_bSeal && !m_bAttackSkip) {
						if (m_attackNum > 0) {
							if (m_attackTurnCount <= 0) {
								ret = 1;
							}
							else if (m_bAttackByChargeMagic) {
								ret = 1;
							}
						}
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// プレイヤーを攻撃
		/// </summary>
		public void AttackToPlayer( PartyMember target, float speed )
		{
			// Speeds below 0.1 are raised to 0.1 before they are passed to the effect launch.
			if (speed < 0.1f) {
				speed = 0.1f;
			}

			m_attackSpeed		= speed;
			m_bInAttack			= true;
			m_attackTarget		= target;
			int		damage      = 0;

			// A null target hits every party member: each member takes its damage now and the
			// value is stored in DamageArray by member index. A single target's damage goes to the
			// effect's Damage field. In both cases HP changes before any visuals play.
			if (target == null) {
				for (int i = 0; i < QuestScene.Instance.GetNumPartyMembers(); i++) {
					PartyMember	target2	= QuestScene.Instance.GetPartyMember(i);

					damage					= target2.Damage( this, false );
					m_attackEffect[0].DamageArray[i] = damage;
				}
			} else {
				damage						= target.Damage( this, false );
				m_attackEffect[0].Damage	= damage;
			}

			AttackPlay();
		}

		/// <summary>
		/// 攻撃カウンタをリセット
		/// </summary>
		public void AttackCounterReset()
		{
			// Restarts the countdown from AttackInterval and clears the forced charge-magic
			// attack, so AttackCheck stops returning 1 for either reason.
			m_attackTurnCount		  = m_enemyData.AttackInterval;
			m_bAttackByChargeMagic	  = false;
		}
		
		/// <summary>
		/// 攻撃実行
		/// </summary>
		private void AttackPlay()
		{
			// Plays the attack clip and sound. When the clip could not start or there is no
			// AnimationCallback, the effect launches at once; otherwise this method does not
			// launch it, and LaunchAttackEffect has to be called separately.
			bool motion  = SetMotion( eMotion.ATTACK );
			GameManager.Instance.SoundManager.PlaySE( global::SoundManager.eSoundID.SE_ATTACK_ENEMY, false );
			
			// コールバックスクリプトがなかったらすぐいつも想定の攻撃を発動
			if (!motion || m_callbackScript == null) {
				LaunchAttackEffect();
			}
		}

		/// <summary>
		/// 攻撃エフェクトを発射
		/// </summary>
		public void LaunchAttackEffect()
		{
			// m_bInAttack is set by AttackToPlayer and cleared by IncreaseTurn, so a call outside
			// an attack does nothing; it is not cleared on launch.
			if (!m_bInAttack) {
				return;
			}

			// No target means the all-members launch overload, matching the per-member damage
			// stored in AttackToPlayer.
			if (m_attackTarget == null) {
				m_attackEffect[0].Launch( GetEffectPosition(), 0.5f, m_attackSpeed, false );
			} else {
				m_attackEffect[0].Launch( GetEffectPosition(), m_attackTarget, 0.5f, m_attackSpeed );
			}
		}

		/// <summary>
		/// ダメージ
		/// </summary>
		public int Damage( PartyMember owner, bool effectEnable, float ratio )
		{
			int		damage = 0;
			// A non-negative CustomDamage on the attacker replaces the Lua result and is scaled by
			// ratio and truncated: 120 at ratio 1.5 gives 180. A negative value means use
			// CalcDamage.
			if (owner.CustomDamage < 0) {
				damage = CalcDamage( owner, ratio );
			} else {
				damage = ( int )(owner.CustomDamage * ratio);
			}

			// Damage at or below the shield is blocked completely, with the reflect sound: with a
			// shield of 50 a hit of 50 does nothing and 51 lands in full. With no shield, a
			// zero-damage hit also plays the sound.
			if (damage <= m_antiDamageShell) {
				GameManager.Instance.SoundManager.PlaySE( global::SoundManager.eSoundID.SE_COUNTER_REFLECT, false );
				damage = 0;
			}

			if (m_invincible) {
				damage = 0;
			}

			// Only real HP is lowered and clamped at 0; m_hpView waits for DamageEffect. The
			// returned value is the damage before clamping, so it can exceed the HP that was left.
			m_hp		-= damage;
			if (m_hp < 0) {
				m_hp	 = 0;
			}

			// ダメージエフェクト生成
			if (effectEnable) {
				DamageEffect( owner, damage );
			}

			return damage;
		}

		/// <summary>
		/// ダメージを直接指定
		/// 0を返すときは、盾消去もしくは無敵状態。それ以外は0～damageまで
		/// </summary>
		public int DirectDamage( int damage, PartyMember owner, bool effectEnable, bool noHitEffect = false )
		{
			// Returns the HP actually lost, not the damage asked for: 100 damage against 30 HP
			// returns 30, and a blocked hit returns 0.
			int tmp = m_hp;

			if (damage <= m_antiDamageShell) {
				GameManager.Instance.SoundManager.PlaySE( global::SoundManager.eSoundID.SE_COUNTER_REFLECT, false );
				damage					= 0;
			}

			if (m_invincible) {
				damage = 0;
			}

			m_hp		-= damage;
			if (m_hp < 0) {
				m_hp	 = 0;
			}

			// ダメージエフェクト生成
			if (effectEnable) {
				DamageEffect( owner, damage, noHitEffect );
			} else {
				// Without effects the displayed HP is synced at once and Dead runs directly, with
				// no death effect or hiding.
				m_hpView	= m_hp;
				if (m_hpView <= 0) {
					Dead( owner );
				}
			}

			return tmp - m_hp;
		}

		/// <summary>
		/// 回復
		/// </summary>
		public int Heal( int hp, bool effectEnable = true )
		{
			// HP is clamped to the maximum and the displayed HP synced; the return value is the
			// amount actually gained, so healing 50 at 980 of 1000 returns 20.
			int tmp = m_hp;

			m_hp	+= hp;
			if (m_hp > m_hpMax)
			{
				m_hp = m_hpMax;
			}

			tmp		= m_hp - tmp;

			m_hpView	= m_hp;

			return tmp;
		}

		/// <summary>
		/// ダメージエフェクト
		/// </summary>
		public void DamageEffect( PartyMember owner, int damage, bool noHitEffect = false )
		{
			// Returns early once displayed HP is already zero, so the drain, hit effect and death
			// handling run only once per death.
			if (m_hpView <= 0)
			{
				return;
			}

			int hitDamage  = 0;

			// 表示ダメージ計算
			hitDamage  = m_hpView;
			// hitDamage is the drop in displayed HP, limited by what was left: displayed 40 taking
			// 100 gives 40.
			m_hpView  -= damage;
			if (m_hpView < 0) {
				m_hpView  = 0;
			}

			hitDamage -= m_hpView;

			// 与えるダメージに合わせてHP回復
			if (owner.HPSuctionRatio > 0.0f)
			{
				// The drain is truncated but never below 1: 40 damage at 0.1 heals 4, and 5 damage
				// at 0.1 heals 1 instead of 0.
				int val  = (int)(hitDamage * owner.HPSuctionRatio);
				if (val <= 0) {
					val	 = 1;
				}

				owner.Heal( val );
				owner.CreateEffect( QuestDataManager.Instance.EffectPrefabTable[(int)QuestDataManager.eEffectID.QM_RECOVERY_S], 1.0f, true );
				CreateEffect( QuestDataManager.Instance.EffectPrefabTable[(int)QuestDataManager.eEffectID.QM_DRAIN], 1.0f, true );
			}

			// ヒットエフェクト生成
			if (!noHitEffect)
			{
				BelratorGlobal.emElement attribute	= owner.Attribute;
				BelratorGlobal.emAttackType attrType	= owner.AttackType;
				Vector3 pos		= GetEffectPosition();

				// The hit sound follows the attacker's attack type; magic hits also move the
				// effect from the effect node to the model root.
				SoundManager.eSoundID seID		= global::SoundManager.eSoundID.SE_HIT_BLOW;

				switch (attrType) {
						case BelratorGlobal.emAttackType.NORMAL:
								seID				= global::SoundManager.eSoundID.SE_HIT_BLOW;
								break;

						case BelratorGlobal.emAttackType.SLASH:
								seID				= global::SoundManager.eSoundID.SE_HIT_SLASH;
								break;

						case BelratorGlobal.emAttackType.BITE:
								seID				= global::SoundManager.eSoundID.SE_HIT_BITE;
								break;

						case BelratorGlobal.emAttackType.STAB:
								seID				= global::SoundManager.eSoundID.SE_HIT_STAB;
								break;

						case BelratorGlobal.emAttackType.MAGIC:
								seID				= global::SoundManager.eSoundID.SE_HIT_MAGIC;
								pos					= m_model.transform.position;
								break;

						default:
								seID				= global::SoundManager.eSoundID.SE_HIT_BREATH;
								break;
				}

				// ヒットエフェクトの自動選択
				QuestDataManager.eEffectID nEffectId = QuestDataManager.eEffectID.UNKNOWN;
				// A named custom hit effect is tried first, and the attribute and type lookup is
				// used when no name is set or the name maps to UNKNOWN.
				if (owner.CustomHitEffect != null) {
					nEffectId = QuestDataManager.Instance.GetEffectIdByName( owner.CustomHitEffect );
				}
				
				if (nEffectId == QuestDataManager.eEffectID.UNKNOWN) {
					nEffectId = QuestDataManager.Instance.GetHitEffectId(attribute, attrType);
				}
				EffectManager.Instance.CreateEffect(QuestDataManager.Instance.EffectPrefabTable[(int)nEffectId],
													pos, Quaternion.identity, 1.0f, true);

				GameManager.Instance.SoundManager.PlaySE( seID, false );
			}
			
			// 表示されているダメージの震える時間の延長
			m_damageRumbleCounter					 = 0.5f;
			m_damageRumbleCounter2					 = 0.5f;

			// 表示されているダメージ表示を更新
			if (m_damageUI != null) {
				clQGuiBtlDmgNum dispNum				 = m_damageUI[ m_damageUICounter ];

				// If the current slot is not ready, the number is not shown and the ring counter
				// does not advance.
				if (dispNum.IsReady()) {
					Camera camera					 = QuestScene.Instance.MainCamera;
					Vector3		pos					 = GetEffectPosition();
					pos								 = camera.WorldToScreenPoint( pos );
					Vector2 baseSize				 = SystemManager.BaseScreenSize;
					// Screen pixels are scaled to the base screen size, and Y is flipped because
					// Unity screen coordinates start at the bottom.
					pos.x							 = pos.x * baseSize.x / Screen.width;
					pos.y							 = pos.y * baseSize.y / Screen.height;
					
					dispNum.SetOffsetPos( pos.x, baseSize.y - pos.y );
					dispNum.SetDmgNum( damage, false );
					dispNum.PlayDamage();

					m_damageUICounter				 = (m_damageUICounter + 1) % m_damageUI.Length;
				}
			}

			// 死亡エフェクト
			if (m_hpView <= 0) {
				Dead( owner );
				DeadEffect( owner );
			}
		}

		/// <summary>
		/// ダメージを計算
		/// </summary>
		public int CalcDamage( PartyMember owner, float ratio = 1.0f )
		{
			int	damage = 0;

			if (m_luaCalcDamageFunc != null) {
				// The Lua function gets the enemy, the attacker and the ratio, and its first
				// return value is converted; Convert.ToInt32 rounds a fractional value to the
				// nearest integer, ties to even, instead of truncating.
				damage  = Convert.ToInt32(m_luaCalcDamageFunc.Call(this, owner, ratio)[0]);
			}

			return damage;
		}

		/// <summary>
		/// 死亡時処理
		/// </summary>
		public void Dead( PartyMember owner )
		{
			// Clears every status, which also resets ratios, shield and seal, before the scene is
			// told of the death.
			ClearStatus( false );

			QuestScene.Instance.Dead( this );
		}

		/// <summary>
		/// 死亡時処理
		/// </summary>
		public void DeadEffect( PartyMember owner )
		{
			// Hiding through SetActive also fades out the info panel and hides the shadow; bosses
			// get their own death effect and sound.
			if (m_model.animation) {
				m_model.animation.Stop();
			}
			SetActive( false );
			
			QuestDataManager.eEffectID nEffectId = QuestDataManager.eEffectID.DEATH;
			if (m_isBoss) {
				nEffectId = QuestDataManager.eEffectID.DEATH_BOSS;
			}
			EffectManager.Instance.CreateEffect(QuestDataManager.Instance.EffectPrefabTable[(int)nEffectId], 
											    GetEffectPosition(), Quaternion.identity, 1.0f, true);

			if (m_isBoss) {
				GameManager.Instance.SoundManager.PlaySE( global::SoundManager.eSoundID.SE_BOSS_DISAPPEAR, false );
			} else {
				GameManager.Instance.SoundManager.PlaySE( global::SoundManager.eSoundID.SE_ENEMY_DISAPPEAR, false );
			}
		}

		/// <summary>
		/// 待機モーション
		/// </summary>
		public void WaitNormal()
		{
			SetMotion(eMotion.WAIT);
		}

		/// <summary>
		/// モーション設定
		/// </summary>
		private bool SetMotion(eMotion motion)
		{
			// Returns false without a model, an Animation component or a clip of that name;
			// otherwise it returns the result of Animation.Play.
			if (m_model == null)
			{
				return false;
			}

			Animation anim				= m_model.animation;

			if (anim == null)
			{
				return false;
			}

			AnimationClip clip			= anim.GetClip( m_motionNameTable[(int)motion] );
			if (clip != null)
			{
				return anim.Play( m_motionNameTable[(int)motion] );
			}

			return false;
		}

		/// <summary>
		/// 揺れイベントを有効にするかどうか
		/// </summary>
		public bool IsRumblingMotionEventEnabled
		{
			// Without a callback script the getter reports true and the setter does nothing.
			get {
				if (m_callbackScript != null) {
					return m_callbackScript.IsRumblingEventEnabled;
				}

				return true;
			}

			set {
				if (m_callbackScript != null) {
					m_callbackScript.IsRumblingEventEnabled = value;
				}
			}
		}

		/// <summary>
		/// モーション名生成
		/// </summary>
		private string CreateMotionName(eMotion motion)
		{
			// Clip names are the prefab name plus _00 for wait and _01 for attack: a prefab named
			// Slime uses Slime_00 and Slime_01.
			string name			= m_enemyData.Prefab.name;

			switch (motion)
			{
			case eMotion.WAIT:		name = m_enemyData.Prefab.name + "_00";	break;
			case eMotion.ATTACK:	name = m_enemyData.Prefab.name + "_01";	break;
			}

			return name;
		}

		/// <summary>
		/// ターン開始
		/// </summary>
		public void TurnStart()
		{
			// Clears the base ratios and the custom damage and hit effect, so these overrides last
			// at most one turn.
			m_attackRatioBase			= 1;
			m_damageRatioBase			= 1;
			m_customDamage				= -1;
			m_customHitEffect			= null;
		}

		/// <summary>
		/// ターン進行
		/// </summary>
		public void IncreaseTurn()
		{
			// The countdown stops at zero. The per-turn attack flags reset, the attack state ends,
			// and charge gains one point, capped at the magic's cost.
			if (m_attackTurnCount > 0) {
				--m_attackTurnCount;
			}
			
			m_attackNum					= 1;
			m_bAttackFirst				= true;
			m_bAttackSkip				= false;
			m_bInAttack					= false;

			// チャージ
			if (m_chargeMagic != null) {
				m_chargeMagic.Charge	 = m_chargeMagic.Charge + 1;
				if (m_chargeMagic.Charge > m_chargeMagic.Cost) {
					m_chargeMagic.Charge = m_chargeMagic.Cost;
				}
			}
		}

		/// <summary>
		/// 攻撃ターン遅延
		/// </summary>
		public void TurnDelay( int turn )
		{
			// Adds to the countdown; a negative value brings the attack closer, and AttackCheck
			// treats zero or less as ready.
			m_attackTurnCount	 += turn;
		}

		/// <summary>
		/// チャージ魔法チェック
		/// </summary>
		public int CheckChargeMagic()
		{
			// Checked in this order: -100 with no charge magic, -5 when dead, -4 when sealed;
			// otherwise the magic's own Check result.
			if (m_chargeMagic == null) {
				return -100;
			}

			if (!IsAlive) {
				return -5;
			}

			if (IsSeal) {
				return -4;
			}

			return m_chargeMagic.Check();
		}

		/// <summary>
		/// チャージ魔法強制攻撃
		/// </summary>
		public ChargeMagic ExecuteChargeMagic()
		{
			// Returns null when there is no charge magic or Execute returns true, and returns the
			// instance only when Execute returns false.
			bool		ans = true;

			if (m_chargeMagic != null) {
				ans = m_chargeMagic.Execute();
			}

			return ans ? null : m_chargeMagic;
		}

		/// <summary>
		/// 状態異常一覧の長さを取得
		/// </summary>
		public int GetNumStatus()
		{
			return (m_statusList != null) ? m_statusList.Count : 0;
		}

		/// <summary>
		/// 状態異常取得
		/// </summary>
		public BuffStatus GetStatus( int index )
		{
			if (m_statusList == null) {
				return null;
			}

			if (index < 0 || index >= m_statusList.Count) {
				return null;
			}

			return m_statusList[ index ];
		}

		/// <summary>
		/// 状態異常取得（CMSタイプ指定）
		/// </summary>
		public BuffStatus FindStatusByCmType( int cmType )
		{
			if (m_statusList == null) {
				return null;
			}

			// Returns the first status whose CMInstance has the given type, or null when none
			// matches.
			BuffStatus st = m_statusList.Find(
				delegate(BuffStatus st2) {
					return st2.CMInstance != null && st2.CMInstance.Type == cmType;
				} );

			return st;
		}

		/// <summary>
		/// 状態異常ステータスを付加
		/// </summary>
		public BuffStatus AddStatus( int id, bool forceSingle )
		{
			// A null list means no statuses; it is created on first use, and DelStatus and
			// ClearStatus set it back to null.
			if (m_statusList == null) {
				m_statusList	= new List<BuffStatus>();
			}

			if (m_statusList != null) {
				// With forceSingle, an existing status with the same ID is returned instead of
				// adding a second one; without it duplicates stack.
				if (forceSingle) {
					// 既に付与されているものであれば、それを返す
					BuffStatus find = (from st1 in m_statusList where id == st1.ID select st1).FirstOrDefault();
					if (find != null) {
						return find;
					}
				}

				BuffStatus bs = new BuffStatus(id, this);
				if (bs != null) {
					// Each new status uses the scene's shared status Lua. Ratios are not rebuilt
					// here, so the new status takes effect at the next UpdateStatus.
					bs.SetupLua( QuestScene.Instance.StatusBuffLua );

					m_statusList.Add( bs );
					return bs;
				}
			}

			return null;
		}

		/// <summary>
		/// 状態異常ステータスを削除
		/// </summary>
		public void DelStatus( BuffStatus status )
		{
			// Releases the status, drops the list when it becomes empty, then rebuilds the derived
			// values.
			if (m_statusList != null) {
				status.Release();

				m_statusList.Remove( status );
				if (m_statusList.Count <= 0) {
					m_statusList = null;
				}

				UpdateStatus();
			}
		}

		/// <summary>
		/// 状態異常ステータスを全消去
		/// </summary>
		public void ClearStatus( bool forBattle )
		{
			// Releases every status and drops the list; UpdateStatus then restores all ratios,
			// shield, seal and custom turn count to defaults.
			if (m_statusList != null) {
				for (int i = 0; i < m_statusList.Count; i++) {
					m_statusList[i].Release();
				}

				m_statusList.Clear();
				m_statusList	= null;
			}

			UpdateStatus();
		}
		
		/// <summary>
		/// リフレクションによるエフェクト
		/// </summary>
		public bool CheckReflect( PartyMember owner )
		{
			// The result is the AND of every status's reflect result, so it is true with no
			// statuses; the loop stops if a status cleared the list.
			bool ret = true;

			if (m_statusList != null) {
				for (int i = 0; i < m_statusList.Count; i++) {
					ret &= m_statusList[i].ExecuteReflect( owner );
					if (m_statusList == null) {
						break;
					}
				}
			}

			UpdateStatus();
			return ret;
		}

		/// <summary>
		/// ステータス更新（内部）
		/// </summary>
		private void UpdateStatus()
		{
			// 攻撃力を通常の値にセットしておく
			m_attackRatio				 = 1;
			// Every derived value is reset first, then each remaining status applies its effect
			// again, so values never pile up across rebuilds.
			m_damageRatio				 = 1;
			m_antiDamageShell			 = 0;
			m_customAttackTurnCount		 = -1;
			m_bSeal						 = false;
			for (int i = 0; i < m_attributeAttackRatio.Length; i++) {
				m_attributeAttackRatio[i] = 1;
				m_attributeDamageRatio[i] = 1;
			}

			if (m_statusList != null) {
				// 状態異常の結果、攻撃力を倍率に加算する形で再設定
				for (int i = m_statusList.Count - 1; i >= 0; i--) {
					if (m_statusList[i].RemainTurn == 0) {
						m_statusList[i].Release();
						m_statusList.Remove( m_statusList[i] );
					} else {
						m_statusList[i].UpdateStatus();
					}
				}
			}
		}

		/// <summary>
		/// ターン開始時の事件
		/// </summary>
		public void StatusOnTurnStart()
		{
			// The loop stops if a hook cleared the whole list, since m_statusList is then null.
			if (m_statusList != null) {
				for (int i = 0; i < m_statusList.Count; i++) {
					m_statusList[i].ExecuteTurnStart();
					if (m_statusList == null) {
						break;
					}
				}
			}

			UpdateStatus();
		}

		/// <summary>
		/// ターン終了時の事件
		/// </summary>
		public void StatusOnTurnEnd()
		{
			if (m_statusList != null) {
				// Hooks may remove statuses, so a snapshot is walked. Statuses already removed are
				// skipped, turns advance only for those still present, and UpdateStatus then
				// removes those whose turns reach zero.
				BuffStatus[] statusArray = m_statusList.ToArray();
				for (int i = 0; i < statusArray.Length; i++) {
					if (!m_statusList.Contains( statusArray[i] )) {
						continue;
					}
					statusArray[i].ExecuteTurnEnd();
					if (m_statusList != null) {
						if (m_statusList.Contains( statusArray[i] )) {
							statusArray[i].IncreaseTurn();
						}
					} else {
						break;
					}
				}
			}

			UpdateStatus();
		}

		/// <summary>
		/// こちらが攻撃時にエフェクトを発動
		/// </summary>
		public void StatusOnAttack()
		{
			if (m_statusList != null) {
				for (int i = 0; i < m_statusList.Count; i++) {
					// Each status's attack hook runs in order; the loop stops if one clears the
					// list.
					m_statusList[i].ExecuteAttack();
					if (m_statusList == null) {
						break;
					}
				}
			}

			UpdateStatus();
		}

		/// <summary>
		/// こちらがダメージを受けたときのエフェクトを発動
		/// </summary>
		public void StatusOnDamage()
		{
			if (m_statusList != null) {
				for (int i = 0; i < m_statusList.Count; i++) {
					// Same pattern for the damage hook, followed by a full rebuild of derived
					// values.
					m_statusList[i].ExecuteDamage();
					if (m_statusList == null) {
						break;
					}
				}
			}

			UpdateStatus();
		}
		

		/// <summary>
		/// エフェクト発動位置
		/// </summary>
		public Vector3 GetEffectPosition()
		{
			// The eff_00 node when found in Start, otherwise the model root.
			if (m_effNode != null) {
				return m_effNode.position;
			} else {
				return m_model.transform.position;
			}
		}

		/// <summary>
		/// スキル発動位置
		/// </summary>
		public Vector3 GetSkilPosition()
		{
			if (m_skillNode != null) {
				return m_skillNode.position;
			} else {
				return m_model.transform.position;
			}
		}

		/// <summary>
		/// 色設定
		/// </summary>
		public void SetColor( UnityEngine.Color color )
		{
			if (m_model) {
				// Tints every mesh in the enemy's hierarchy through the shader color _MainColor.
				SetShaderColor( m_model, "_MainColor", color, 0 );
			}
		}

		/// <summary>
		/// エフェクト作成
		/// </summary>
		/// <param name="prefab"></param>
		/// <param name="scale"></param>
		/// <param name="autoDestruct"></param>
		/// <returns></returns>
		public EffectModel CreateEffect(GameObject prefab, float scale = 1.0f, bool autoDestruct = true)
		{
			// Spawns at the effect position with identity rotation, through the shared
			// EffectManager.
			EffectModel model = EffectManager.Instance.CreateEffect(prefab, GetEffectPosition(), Quaternion.identity, scale, autoDestruct);
			
			return model;
		}
	}
}
