/*
 * Drives one character icon button built from a shared item layout: it shows a monster portrait,
 * rarity frame and badge, favorite and lock marks, and a small numeric readout. If the portrait
 * texture is not ready yet, the button hides the portrait and retries the load each frame. Display
 * states such as lock, party, check, dead and greyed out are shown by switching which looping
 * layout animation plays. m_now_label records that choice, and every Is* query reads it. Each
 * state exists in a Fixed family and a Status family; only Status labels make the readout
 * alternate between two chosen parameters during each loop. Awake registers the assets, Initialize
 * resolves the child views, and only then may the setters run, since they dereference those views.
 * DoUpdate runs every frame in a fixed order: touch state, phase machine, hold timer, then the
 * pending portrait texture.
 */
using System;
using LanbeTix;
using LanbeTix.Gfx;
using LandeLor.Game;

namespace LandeLor
{
	public class clQGuiCharacter : clQGuiButton
	{
		/// <summary>
		/// Hit area of the button; when deletion is inhibited, Delete zeroes its matrix instead of
		/// tearing the layout down.
		/// </summary>
		private LanbeTix.Gfx.AbsoluteLayout m_HitCheck;

		private LanbeTix.Gfx.ImageView m_chara;

		private LanbeTix.Gfx.ImageView m_rarity;
		
		private LanbeTix.Gfx.ImageView m_rarity_param;

		private LanbeTix.Gfx.ImageView m_Favorite;

		private LanbeTix.Gfx.ImageView m_Lock;
		private LanbeTix.Gfx.TextView m_LockLevel;

		/// <summary>
		/// Monster id whose icon texture is still pending, or CHARATEXWAIT_NOACTION when none;
		/// UpdateCharaTexSet polls it every frame.
		/// </summary>
		private int m_CharaTexWait = -1;

		private const int HOLDCOUNT_BORDER = 30;
		private const int CHARATEXWAIT_NOACTION = -1;
		private const float ANIM_TIME_HIDE = 1019.99994f;
		/// <summary>
		/// The Fixed values (0 to 6) come before the Status values (7 to 13). UpdateViewParam
		/// relies on this order by comparing against eLabel_Status, and each value also indexes
		/// Labels.
		/// </summary>
		private enum IconLabel
		{
			eLabel_Fixed = 0,
			eLabel_Fixed_Lock,
			eLabel_Fixed_LockLv,
			eLabel_Fixed_Dead,
			eLabel_Fixed_Party,
			eLabel_Fixed_NotPoss,
			eLabel_Fixed_Check,
			eLabel_Status,
			eLabel_Status_Dead,
			eLabel_Status_Party,
			eLabel_Status_Lock,
			eLabel_Status_LockLv,
			eLabel_Status_NotPoss,
			eLabel_Status_Check,
		}

		/// <summary>
		/// Logical state asked for by the public setters; ChangeFixedAnime and ChangeStatusAnime
		/// turn it into the matching label of whichever family is current.
		/// </summary>
		private enum ShowState
		{
			eState_Normal = 0,
			eState_Lock,
			eState_LockLevel,
			eState_NotPoss,
			eState_InParty,
			eState_Check,
			eState_Dead,
		}

		/// <summary>
		/// Animation label names indexed by (int)IconLabel, so the 14 entries must stay in the same
		/// order as the 14 enum values.
		/// </summary>
		private string[] Labels = {
			"lo_", 
			"lo_01", 
			"lo_02", 
			"lo_03", 
			"lo_04", 
			"lo_05", 
			"lo_06", 
			"lo_07", 
			"lo_08", 
			"lo_09", 
			"lo_10", 
			"lo_11", 
			"lo_12",
			"lo_13", };
		
		/// <summary>
		/// Defaults to eLabel_Fixed (value 0); it is the only record of the display state, read by
		/// IsCheck, IsInParty, IsNotSelectable and GetDispCheckbox.
		/// </summary>
		private IconLabel m_now_label;
		
		/// <summary>
		/// Gate read whenever rarity views are shown; changing it does not update views already
		/// visible until the next show call.
		/// </summary>
		private bool m_enable_rarity = true;
		public bool EnableRarity
		{
			get { return m_enable_rarity; }
			set { m_enable_rarity = value; }
		}
		
		/// <summary>
		/// Gate read whenever status digits and their label are shown; like the rarity flag, it
		/// only takes effect on the next show or set call.
		/// </summary>
		private bool m_enable_status = true;
		public bool EnableStatus
		{
			get { return m_enable_status; }
			set { m_enable_status = value; }
		}
		
		public clQGuiCharacter() : base(PostRenderManager.emGuiLayer.DEFAULT)
		{ }

		/// <summary>
		/// The setters below look up every texture under "common_ch_item_pack", the same pack name
		/// listed here.
		/// </summary>
		protected override void Awake()
		{
			clQGuiBase.AssetBundleFileInfo bundle = new clQGuiBase.AssetBundleFileInfo();
			bundle.bundle = "Layout_common_ch_item";
			bundle.layout = "common_ch_item_sw_ch_layout";
			bundle.anim_list.Add("common_ch_item_sw_ch_anim");
			bundle.pack_list.Add("common_ch_item_pack");
			AddBundleFileInfo(bundle);
		}

		bool mInitialize = false;
		public bool IsInitialize
		{
			get { return mInitialize; }
		}

		/// <summary>
		/// Favorite and rarity start hidden and drawn in group 1; mInitialize is set last, so
		/// IsInitialize turns true only after all lookups have run.
		/// </summary>
		protected override void Initialize()
		{
			m_Favorite = layout.Root.FindViewByExId("favorite_favorite") as LanbeTix.Gfx.ImageView;
			m_chara = layout.Root.FindViewByExId("ch_ch") as LanbeTix.Gfx.ImageView;
			m_rarity = layout.Root.FindViewByExId("sw_ch2_rare") as LanbeTix.Gfx.ImageView;
			m_rarity_param = layout.Root.FindViewByExId("sw_ch2_prm_rare") as LanbeTix.Gfx.ImageView;
			m_HitCheck = layout.Root.FindViewById("hit_check") as LanbeTix.Gfx.AbsoluteLayout;
			m_Lock = layout.Root.FindViewByExId("swtex_lock_lock") as LanbeTix.Gfx.ImageView;
			m_LockLevel = layout.Root.FindViewByExId("sw_lock_lv_lock_text") as LanbeTix.Gfx.TextView;

			m_Favorite.DrawGroup = 1;
			m_rarity.DrawGroup = 1;
			m_Favorite.Show = false;
			m_rarity.Show = false;
			
			mInitialize = true;
		}
		
		public UnityEngine.Rect GetRect()
		{
			return layout.Root.GUIRect;
		}
		
		public bool IsLoading
		{
			get;set;
		}
		
		/// <summary>
		/// 削除
		/// </summary>
		public override void Delete()
		{
			// When deletion is allowed, children are deleted too. Only a top-level instance
			// (beChild false) clears its layout and unregisters from the manager, presumably
			// leaving that to its parent otherwise.
			if(m_inhibite_delete == false)
			{
				layout.RemoveGameObject();
				for(int i=0; i<child_list.Count; i++)
				{
					child_list[i].Delete();
				}
				
				if(beChild == false)
				{
					layout.Clear();
					GameManager.Instance.QguiManager.Remove(this);
				}
			}
			else
			{
				// Deletion is inhibited, so the object stays alive but its hit-check matrix is
				// rebuilt from 0.0f, collapsing the hit area.
				m_HitCheck.CurrentMtx = new Matrix23(0.0f);
			}
		}

		public override void Out()
		{
			// Stops every looping state animation before the base class runs its out transition.
			layout.Root.StopAllAnim();
			IsChangeDispStyle = true;
			
			base.Out();
		}

		public override void In()
		{
			base.In();
			IsChangeDispStyle = true;
		}
		
		public override void Off()
		{
			base.Off();
			IsChangeDispStyle = true;
		}

		bool m_IsSetMonster = false;
		/// <summary>
		/// Returns false both for an unknown monster id and when the portrait texture is still
		/// loading, so false alone does not mean failure. Element and rarity are applied before the
		/// portrait is resolved.
		/// </summary>
		public bool SetCharacter(int monster_id)
		{
			bool ret = false;
			m_IsSetMonster = true;
			ExcelDataStructure.stMonsterList mons = BelratorGlobal.Instance.GetExcelMonsterData(monster_id);
			if (null == mons) { return false; }

			// 属性の表示
			SetCharaElement((int)mons.m_element_no);
					
			/// レアリティの表示
			SetCharaRarity(mons.m_rarity);

			// キャラクタ画像の切り替え
			TexUVList list = BelratorGlobal.Instance.GetIconTextureManager().GetIconTexList(monster_id);
			TexUVData uvd = BelratorGlobal.Instance.GetIconTextureManager().GetIconTexData(monster_id);
			// Texture already available: the portrait is shown at once and any earlier pending id
			// is cleared, so a later poll cannot overwrite it.
			if (null != list)
			{
				SetDispLoading(false);
				m_chara.SetTexture(list, uvd);
				m_CharaTexWait = CHARATEXWAIT_NOACTION;
				ret = true;
			}
			else
			{
				// Portrait is hidden and the id stored; DoUpdate then calls UpdateCharaTexSet
				// every frame until the texture appears, with no limit on retries.
				SetDispLoading(true);
				m_CharaTexWait = monster_id;
			}
			return ret;
		}

		/// <summary>
		/// キャラのテクスチャ設定
		/// </summary>
		void UpdateCharaTexSet()
		{
			// 読込できない可能性を考慮してキャラは
			if (m_CharaTexWait != CHARATEXWAIT_NOACTION)
			{
				// Same lookup as SetCharacter, repeated each frame for the stored id; once the
				// list is non-null the portrait is shown and the wait cleared, otherwise nothing
				// changes this frame.
				TexUVList list = BelratorGlobal.Instance.GetIconTextureManager().GetIconTexList(m_CharaTexWait);
				TexUVData uvd = BelratorGlobal.Instance.GetIconTextureManager().GetIconTexData(m_CharaTexWait);
				if (null != list)
				{
					SetDispLoading(false);
					m_chara.SetTexture(list, uvd);
					m_CharaTexWait = CHARATEXWAIT_NOACTION;
				}
			}
		}
		
		/// <summary>
		/// ステータス表示反転の設定
		/// </summary>
		/// <param name="isFixed">反転する場合はtrue、しない場合はfalse</param>
		public void SetFixedAnimation(bool isFixed)
		{
			// Moves the current state into the other family while keeping the state itself, for
			// example eLabel_Status_Lock becomes eLabel_Fixed_Lock. A label already in the target
			// family matches no case and stays as it is.
			if (isFixed)
			{
				switch (m_now_label)
				{
				case IconLabel.eLabel_Status:
					m_now_label = IconLabel.eLabel_Fixed;
					break;
				case IconLabel.eLabel_Status_Check:
					m_now_label = IconLabel.eLabel_Fixed_Check;
					break;
				case IconLabel.eLabel_Status_Dead:
					m_now_label = IconLabel.eLabel_Fixed_Dead;
					break;
				case IconLabel.eLabel_Status_Lock:
					m_now_label = IconLabel.eLabel_Fixed_Lock;
					break;
				case IconLabel.eLabel_Status_LockLv:
					m_now_label = IconLabel.eLabel_Fixed_LockLv;
					break;
				case IconLabel.eLabel_Status_NotPoss:
					m_now_label = IconLabel.eLabel_Fixed_NotPoss;
					break;
				case IconLabel.eLabel_Status_Party:
					m_now_label = IconLabel.eLabel_Fixed_Party;
					break;
				}
			}
			else
			{
				switch (m_now_label)
				{
				case IconLabel.eLabel_Fixed:
					m_now_label = IconLabel.eLabel_Status;
					break;
				case IconLabel.eLabel_Fixed_Check:
					m_now_label = IconLabel.eLabel_Status_Check;
					break;
				case IconLabel.eLabel_Fixed_Dead:
					m_now_label = IconLabel.eLabel_Status_Dead;
					break;
				case IconLabel.eLabel_Fixed_Lock:
					m_now_label = IconLabel.eLabel_Status_Lock;
					break;
				case IconLabel.eLabel_Fixed_LockLv:
					m_now_label = IconLabel.eLabel_Status_LockLv;
					break;
				case IconLabel.eLabel_Fixed_NotPoss:
					m_now_label = IconLabel.eLabel_Status_NotPoss;
					break;
				case IconLabel.eLabel_Fixed_Party:
					m_now_label = IconLabel.eLabel_Status_Party;
					break;
				}
			}
			
			// Restarts the readout cycle so the first flip again waits for the quarter mark of the
			// restarted loop; m_is_first is not reset here.
			view_step = 0;
			
			// アニメ時間が戻らずにアニメが動いていたので変更
			layout.Root.StartAllAnimLoop(Labels[(int)m_now_label]);
		}
		
		private bool IsChangeDispStyle;
		/// <summary>
		/// Set by every state change; while a Fixed label is active, UpdateViewParam reapplies the
		/// first view each frame once this is true.
		/// </summary>
		private bool m_view_change;
		/// <summary>
		/// Keeps the current family (Fixed or Status) and picks the label for the requested state.
		/// It then resets the readout cycle so the first view is shown again from the start.
		/// </summary>
		private void ChangeAnimeLabel(ShowState state)
		{
			switch (m_now_label)
			{
			case IconLabel.eLabel_Fixed:
			case IconLabel.eLabel_Fixed_Lock:
			case IconLabel.eLabel_Fixed_LockLv:
			case IconLabel.eLabel_Fixed_Dead:
			case IconLabel.eLabel_Fixed_Party:
			case IconLabel.eLabel_Fixed_NotPoss:
			case IconLabel.eLabel_Fixed_Check:
				ChangeFixedAnime(state);
				break;
			case IconLabel.eLabel_Status:
			case IconLabel.eLabel_Status_Dead:
			case IconLabel.eLabel_Status_Party:
			case IconLabel.eLabel_Status_Lock:
			case IconLabel.eLabel_Status_LockLv:
			case IconLabel.eLabel_Status_NotPoss:
			case IconLabel.eLabel_Status_Check:
				ChangeStatusAnime(state);
				break;
			}
			m_view_change = true;
			m_is_first = true;
			view_step = 0;
		}
		
		/// <summary>
		/// The loop is started before m_now_label is updated; any state not listed falls back to
		/// eLabel_Fixed.
		/// </summary>
		private void ChangeFixedAnime(ShowState state)
		{
			IconLabel next = IconLabel.eLabel_Fixed;
			switch (state)
			{
			case ShowState.eState_Normal:
				next = IconLabel.eLabel_Fixed;
				break;
			case ShowState.eState_Lock:
				next = IconLabel.eLabel_Fixed_Lock;
				break;
			case ShowState.eState_LockLevel:
				next = IconLabel.eLabel_Fixed_LockLv;
				break;
			case ShowState.eState_NotPoss:
				next = IconLabel.eLabel_Fixed_NotPoss;
				break;
			case ShowState.eState_InParty:
				next = IconLabel.eLabel_Fixed_Party;
				break;
			case ShowState.eState_Check:
				next = IconLabel.eLabel_Fixed_Check;
				break;
			case ShowState.eState_Dead:
				next = IconLabel.eLabel_Fixed_Dead;
				break;
			}
			
			layout.Root.StartAllAnimLoop(Labels[(int)next]);
			
			m_now_label = next;
		}
		
		/// <summary>
		/// Status-family twin of ChangeFixedAnime; any state not listed falls back to
		/// eLabel_Status.
		/// </summary>
		private void ChangeStatusAnime(ShowState state)
		{
			IconLabel next = IconLabel.eLabel_Status;
			switch (state)
			{
			case ShowState.eState_Normal:
				next = IconLabel.eLabel_Status;
				break;
			case ShowState.eState_Lock:
				next = IconLabel.eLabel_Status_Lock;
				break;
			case ShowState.eState_LockLevel:
				next = IconLabel.eLabel_Status_LockLv;
				break;
			case ShowState.eState_NotPoss:
				next = IconLabel.eLabel_Status_NotPoss;
				break;
			case ShowState.eState_InParty:
				next = IconLabel.eLabel_Status_Party;
				break;
			case ShowState.eState_Check:
				next = IconLabel.eLabel_Status_Check;
				break;
			case ShowState.eState_Dead:
				next = IconLabel.eLabel_Status_Dead;
				break;
			}
			
			layout.Root.StartAllAnimLoop(Labels[(int)next]);
			m_now_label = next;
		}
		
		/// <summary>
		/// Indexed by view kind: 0 rarity, 1 level, 2 HP, 3 attack, 4 cost. SetViewParam reads
		/// m_params[view], so SetViewStatus should be called before the view kinds are applied.
		/// </summary>
		private int[] m_params = new int[5];
		public void SetViewStatus(int rarity, int lv, int hp, int atk, int cost)
		{
			m_params[0] = rarity;
			m_params[1] = lv;
			m_params[2] = hp;
			m_params[3] = atk;
			m_params[4] = cost;
		}
		
		private int m_first_view = -1;
		private int m_second_view = -1;
		private bool m_is_first = true;
		/// <summary>
		/// Stores the two kinds to alternate between and shows the one for the current phase
		/// straight away; for example (0, 2) shows the rarity badge first and HP after the first
		/// flip.
		/// </summary>
		public void SetViewAnimeKind(int first, int second)
		{
			m_first_view = first;
			m_second_view = second;
			
			if (m_is_first)
			{
				SetViewParam(m_first_view);
			}
			else
			{
				SetViewParam(m_second_view);
			}
		}
		
		/// <summary>
		/// Kind 0 hides the digits and shows the rarity badge if enabled; kinds 1 to 4 show the
		/// digits, hide the badge and draw the stored number; any other value changes nothing.
		/// </summary>
		private void SetViewParam(int view)
		{
			switch (view)
			{
			case 0:
				HideStatus();
				m_rarity_param.Show = m_enable_rarity;
				break;
			case 1:
				ShowStatus();
				m_rarity_param.Show = false;
				SetLv(m_params[view]);
				break;
			case 2:
				ShowStatus();
				m_rarity_param.Show = false;
				SetHp(m_params[view]);
				break;
			case 3:
				ShowStatus();
				m_rarity_param.Show = false;
				SetAtk(m_params[view]);
				break;
			case 4:
				ShowStatus();
				m_rarity_param.Show = false;
				SetCost(m_params[view]);
				break;
			}
		}
		
		private void UpdateViewParam()
		{
			// The cycle stays idle until both kinds are set; ResetIconData puts them back to -1 to
			// stop it.
			if (m_first_view < 0 || m_second_view < 0)
			{
				return;
			}
			
			// ステータスを表示できていない間はレアリティ
			if (m_now_label < IconLabel.eLabel_Status)
			{
				// Fixed family: no alternation, only the first view is shown.
				if (m_view_change)
				{
					SetViewParam(m_first_view);
				}
			}
			else
			{
				// Worked example: if GetNowAnimationTime is 2.0, anim_four is 0.5 and
				// anim_three_four is 1.5. Step 0 flips to the other view once progress reaches
				// 0.5, step 1 flips back at 1.5, and step 2 waits until progress drops below 0.5
				// again (the loop restarted). That gives two flips per loop.
				float now_time = layout.Root.GetProgressAnimeTime();
				float anim_four = layout.Root.GetNowAnimationTime() / 4f;
				float anim_three_four = (layout.Root.GetNowAnimationTime() / 4f) * 3f;
				switch (view_step)
				{
				case 0:		// 初回時間を超えたときにステータス表示反転
					if (now_time >= anim_four)
					{
						m_is_first = !m_is_first;
						
						// 状態に応じて表示を変える
						if (m_is_first)
						{
							SetViewParam(m_first_view);
						}
						else
						{
							SetViewParam(m_second_view);
						}
						
						view_step = 1;
					}
					break;
				case 1:		// 4/3以上の時間を超えたときにステータス表示反転
					if (now_time >= anim_three_four)
					{
						m_is_first = !m_is_first;
						
						// 状態に応じて表示を変える
						if (m_is_first)
						{
							SetViewParam(m_first_view);
						}
						else
						{
							SetViewParam(m_second_view);
						}
						
						view_step = 2;
					}
					break;
				case 2:		// 4/1以下にステータス表示が戻っているかチェック
					if (now_time < anim_four)
					{
						view_step = 0;
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// Readout cycle position: 0 waits for the quarter mark, 1 for the three-quarter mark, 2
		/// for progress to fall back below the quarter.
		/// </summary>
		private int view_step;
		private int m_view_step;
		private float m_anime_count;
		
		public void HideRarity()
		{
			m_rarity.Show = false;
			m_rarity_param.Show = false;
		}
		
		/// <summary>
		/// Both views follow m_enable_rarity, so with the gate off this behaves like HideRarity.
		/// </summary>
		public void ShowRarity()
		{
			m_rarity.Show = m_enable_rarity;
			m_rarity_param.Show = m_enable_rarity;
		}
		
		/// <summary>
		/// Unlike ShowRarity, this ignores m_enable_rarity and leaves the rarity badge unchanged.
		/// </summary>
		public void ShowBookRarity()
		{
			// 1ページ目以外はレアリティを隠さない
			m_rarity.Show = true;
		}
		
		public void HideBookRarity()
		{
			// 1ページ目以外はレアリティを隠さない
			m_rarity.Show = false;
		}
		
		/// <summary>
		/// Hides all five digit slots and the label view by id; the hard casts assume these views
		/// exist as ImageView in the layout.
		/// </summary>
		public void HideStatus()
		{
			string[] num_set = { "st_num00001", "st_num00010", 
				"st_num00100", "st_num01000", "st_num10000" };
			for (int i = 0; i < num_set.Length; i++)
			{
				LanbeTix.Gfx.ImageView img = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById(num_set[i]);
				img.Show = false;
			}
			LanbeTix.Gfx.ImageView txt = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("st_txt");
			txt.Show = false;
		}
		
		/// <summary>
		/// Shows all five slots; the number setters then hide the ones a shorter value does not
		/// use.
		/// </summary>
		public void ShowStatus()
		{
			string[] num_set = { "st_num00001", "st_num00010", 
				"st_num00100", "st_num01000", "st_num10000" };
			for (int i = 0; i < num_set.Length; i++)
			{
				LanbeTix.Gfx.ImageView img = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById(num_set[i]);
				img.Show = m_enable_status;
			}
			LanbeTix.Gfx.ImageView txt = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("st_txt");
			txt.Show = m_enable_status;
		}

		public void SetRarity(int rarity)
		{
			// Frame and badge get the same texture, keyed by the rarity number appended to the
			// prefix, for example rarity 3 looks up "com_edit_ch_rare_3".
			m_rarity.SetTexture(
				uvMan.GetTexUVList("common_ch_item_pack"),
				uvMan.GetUVData("com_edit_ch_rare_" + rarity)
			);
			m_rarity_param.SetTexture(
				uvMan.GetTexUVList("common_ch_item_pack"),
				uvMan.GetUVData("com_edit_ch_rare_" + rarity)
			);
		}
		
		public void SetHp(int hp)
		{
			string[] num_set = { "st_num00001", "st_num00010", 
				"st_num00100", "st_num01000", "st_num10000" };
			// Digit count comes from the decimal text, so 0 gives one digit. A value with more
			// than five digits makes the start index below negative and the array access throws
			// IndexOutOfRangeException.
			int max = hp.ToString().Length;
			for (int i = 0; i < num_set.Length; i++)
			{
				LanbeTix.Gfx.ImageView img = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById(num_set[i]);
				img.Show = false;
			}
			
			// Digits are written lowest first, starting at slot 5 - max. For hp 123, slot 2 gets
			// 3, slot 3 gets 2 and slot 4 gets 1, and slots 0 and 1 stay hidden.
			for (int i = num_set.Length - max; i < num_set.Length; i++)
			{
				int val = hp % 10;
				LanbeTix.Gfx.ImageView img = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById(num_set[i]);
				img.Show = m_enable_status;
				img.SetTexture(
					uvMan.GetTexUVList("common_ch_item_pack"),
					uvMan.GetUVData("com_ch_item_status_num" + val)
				);
				hp /= 10;
			}
			
			// The label view shows a texture specific to each setter; SetLv, SetHp, SetAtk and
			// SetCost each use a different one.
			LanbeTix.Gfx.ImageView txt = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("st_txt");
			txt.Show = m_enable_status;
			txt.SetTexture(
				uvMan.GetTexUVList("common_ch_item_pack"),
				uvMan.GetUVData("com_ch_item_status_txt2")
			);
		}
		
		/// <summary>
		/// Same digit placement as SetHp; for example atk 45 puts 5 in slot 3 and 4 in slot 4.
		/// </summary>
		public void SetAtk(int atk)
		{
			string[] num_set = { "st_num00001", "st_num00010", 
				"st_num00100", "st_num01000", "st_num10000" };
			int max = atk.ToString().Length;
			for (int i = 0; i < num_set.Length; i++)
			{
				LanbeTix.Gfx.ImageView img = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById(num_set[i]);
				img.Show = false;
			}
			
			for (int i = num_set.Length - max; i < num_set.Length; i++)
			{
				int val = atk % 10;
				LanbeTix.Gfx.ImageView img = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById(num_set[i]);
				img.Show = m_enable_status;
				img.SetTexture(
					uvMan.GetTexUVList("common_ch_item_pack"),
					uvMan.GetUVData("com_ch_item_status_num" + val)
				);
				atk /= 10;
			}
			
			LanbeTix.Gfx.ImageView txt = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("st_txt");
			txt.Show = m_enable_status;
			txt.SetTexture(
				uvMan.GetTexUVList("common_ch_item_pack"),
				uvMan.GetUVData("com_ch_item_status_txt3")
			);
		}
		
		public void SetLv(int lv)
		{
			// Level uses only two slots; HideStatus first hides all five so leftovers from another
			// kind disappear. A level of 100 or more gives a start index of -1 and throws.
			string[] num_set = { "st_num00100", "st_num01000" };
			HideStatus();
			int max = lv.ToString().Length;
			for (int i = 0; i < num_set.Length; i++)
			{
				LanbeTix.Gfx.ImageView img = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById(num_set[i]);
				img.Show = false;
			}
			
			// For lv 45, slot 0 (st_num00100) gets 5 and slot 1 (st_num01000) gets 4.
			for (int i = num_set.Length - max; i < num_set.Length; i++)
			{
				int val = lv % 10;
				LanbeTix.Gfx.ImageView img = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById(num_set[i]);
				img.Show = m_enable_status;
				img.SetTexture(
					uvMan.GetTexUVList("common_ch_item_pack"),
					uvMan.GetUVData("com_ch_item_status_num" + val)
				);
				lv /= 10;
			}
			
			LanbeTix.Gfx.ImageView txt = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("st_txt");
			txt.Show = m_enable_status;
			txt.SetTexture(
				uvMan.GetTexUVList("common_ch_item_pack"),
				uvMan.GetUVData("com_ch_item_status_txt1")
			);
		}
		
		/// <summary>
		/// Same five-slot digit placement as SetHp, ending with the cost-specific label texture.
		/// </summary>
		public void SetCost(int cost)
		{
			string[] num_set = { "st_num00001", "st_num00010", 
				"st_num00100", "st_num01000", "st_num10000" };
			int max = cost.ToString().Length;
			for (int i = 0; i < num_set.Length; i++)
			{
				LanbeTix.Gfx.ImageView img = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById(num_set[i]);
				img.Show = false;
			}
			
			for (int i = num_set.Length - max; i < num_set.Length; i++)
			{
				int val = cost % 10;
				LanbeTix.Gfx.ImageView img = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById(num_set[i]);
				img.Show = m_enable_status;
				img.SetTexture(
					uvMan.GetTexUVList("common_ch_item_pack"),
					uvMan.GetUVData("com_ch_item_status_num" + val)
				);
				cost /= 10;
			}
			
			LanbeTix.Gfx.ImageView txt = (LanbeTix.Gfx.ImageView)layout.Root.FindViewById("st_txt");
			txt.Show = m_enable_status;
			txt.SetTexture(
				uvMan.GetTexUVList("common_ch_item_pack"),
				uvMan.GetUVData("com_ch_item_status_txt4")
			);
		}

		public void SetDispCheckbox(bool is_disp)
		{
			// Clearing always returns to the normal state, which also drops any lock, party, dead
			// or greyed-out state currently shown.
			if (is_disp)
			{
				ChangeAnimeLabel(ShowState.eState_Check);
			}
			else
			{
				ChangeAnimeLabel(ShowState.eState_Normal);
			}
		}

		public bool GetDispCheckbox()
		{
			return (m_now_label == IconLabel.eLabel_Fixed_Check || m_now_label == IconLabel.eLabel_Status_Check);
		}

		public void SetDispFavorite(bool is_disp)
		{
			m_Favorite.Show = is_disp;
		}

		public void SetInParty(bool is_inparty)
		{
			// Unlike the checkbox, clearing only resets when the party state is active, so other
			// states survive a false call.
			if (is_inparty)
			{
				ChangeAnimeLabel(ShowState.eState_InParty);
			}
			else if (IsInParty)
			{
				ChangeAnimeLabel(ShowState.eState_Normal);
			}
		}

		public void SetSelectable(bool is_selectable)
		{
			// SetSelectable, SetCostOver and SetAbilityUse share the single Lock state and differ
			// only in the lock texture. The texture is swapped even on a false call, and clearing
			// resets any active Lock state no matter which setter set it.
			m_Lock.SetTexture(
				uvMan.GetTexUVList("common_ch_item_pack"),
				uvMan.GetUVData("com_lock3")
			);
			if (is_selectable)
			{
				if (IsNotSelectable)
				{
					ChangeAnimeLabel(ShowState.eState_Normal);
				}
			}
			else
			{
				ChangeAnimeLabel(ShowState.eState_Lock);
			}
		}

		public void SetCostOver(bool is_costover)
		{
			m_Lock.SetTexture(
				uvMan.GetTexUVList("common_ch_item_pack"),
				uvMan.GetUVData("com_lock1")
			);
			if (is_costover)
			{
				ChangeAnimeLabel(ShowState.eState_Lock);
			}
			else if (IsNotSelectable)
			{
				ChangeAnimeLabel(ShowState.eState_Normal);
			}
		}

		public void SetAbilityUse(bool is_use)
		{
			m_Lock.SetTexture(
				uvMan.GetTexUVList("common_ch_item_pack"),
				uvMan.GetUVData("com_lock2")
			);
			if (is_use)
			{
				ChangeAnimeLabel(ShowState.eState_Lock);
			}
			else if (IsNotSelectable)
			{
				ChangeAnimeLabel(ShowState.eState_Normal);
			}
		}

		public void SetLocked(bool is_lock, string lock_lv)
		{
			// The lock level text is updated even when unlocking; a false call always resets to
			// normal.
			m_LockLevel.Text = lock_lv;
			if (is_lock)
			{
				ChangeAnimeLabel(ShowState.eState_LockLevel);
			}
			else
			{
				ChangeAnimeLabel(ShowState.eState_Normal);
			}
		}

		public void SetGrayOut(bool is_out)
		{
			if (is_out)
			{
				// Unconditional: a false call resets to normal even if this was not the active
				// state.
				ChangeAnimeLabel(ShowState.eState_NotPoss);
			}
			else
			{
				ChangeAnimeLabel(ShowState.eState_Normal);
			}
		}

		public void SetDead(bool is_dead)
		{
			if (is_dead)
			{
				ChangeAnimeLabel(ShowState.eState_Dead);
			}
			else
			{
				ChangeAnimeLabel(ShowState.eState_Normal);
			}
		}

		public void SetDropButton()
		{
			// Replaces the portrait with the drop texture and forces it visible; if a SetCharacter
			// load is still pending, UpdateCharaTexSet will later overwrite this texture.
			m_chara.SetTexture(
				uvMan.GetTexUVList("common_ch_item_pack"),
				uvMan.GetUVData("com_ch_list_drop")
			);
			m_chara.Show = true;
		}

		public void ClearDispStyle()
		{
			ChangeAnimeLabel(ShowState.eState_Normal);
		}

		public bool IsNotSelectable
		{
			// Covers only the plain Lock labels of both families; the LockLv labels do not count
			// as not selectable.
			get
			{
				return (m_now_label == IconLabel.eLabel_Fixed_Lock || m_now_label == IconLabel.eLabel_Status_Lock);
			}
		}

		public bool IsInParty
		{
			get
			{
				return (m_now_label == IconLabel.eLabel_Fixed_Party || m_now_label == IconLabel.eLabel_Status_Party);
			}
		}

		public bool IsCheck
		{
			get
			{
				return (m_now_label == IconLabel.eLabel_Fixed_Check || m_now_label == IconLabel.eLabel_Status_Check);
			}
		}

		/// <summary>
		/// Marked obsolete with error set to true, so any call fails to compile; SetGrayOut is the
		/// replacement.
		/// </summary>
		[System.Obsolete("use method SetGrayOut", true)]
		public void SetAlive(bool is_alive) { }

		/// <summary>
		/// Always false, so callers never wait on this button's animation through IsAnim.
		/// </summary>
		public override bool IsAnim()
		{
			return false;
		}

		protected override void DoUpdate()
		{
			UpdateTouchStat();

			switch(m_phase)
			{
			case clQGuiBase.emPhase.ANIM_IN:
				// The in phase does not wait for an animation: touch is enabled, the phase jumps
				// to ON_00 and the loop for the current label starts.
				EnableTouchCheck(true,true);

				m_phase = clQGuiBase.emPhase.ON_00;

				layout.Root.StartAllAnimLoop(Labels[(int)m_now_label]);
				break;
				
			case clQGuiBase.emPhase.ON_00:
				// The readout cycle advances only while idle in ON_00; a press edge moves on
				// through Go(1).
				UpdateViewParam();
				if(GetOnEdge())
					Go(1);
				break;
				
			case clQGuiBase.emPhase.ON_01:
				if(IsNone() || GetOffEdge())
					Go(2);
				if(IsRelease())
					m_phase = clQGuiBase.emPhase.ON_03;
				break;
				
			case clQGuiBase.emPhase.ON_02:
				m_phase = clQGuiBase.emPhase.ON_00;
				break;

			case clQGuiBase.emPhase.ON_03:
				if(IsHold())
					m_phase = clQGuiBase.emPhase.ON_01;
				if(IsNone())
					m_phase = clQGuiBase.emPhase.ON_00;
				break;

			case clQGuiBase.emPhase.ANIM_GO:
				if(!layout.Root.CheckAnimation())
					m_phase = (clQGuiBase.emPhase)(9+m_go_target);
				break;
				
			case clQGuiBase.emPhase.ANIM_EN:
				if(!layout.Root.CheckAnimation())
				{
					EnableTouchCheck(false,true);
					Off();
				}
				break;
				
			case clQGuiBase.emPhase.OFF_00:
				layout.Root.enabled = false;
				break;
			}

			// Runs after the phase switch so the hold timer reflects this frame's touch state; the
			// pending portrait poll comes last.
			UpdateTouchButton();

			UpdateCharaTexSet();
		}

		private bool m_IsEnable = true;

		/// <summary>
		/// キャラクター非表示状態
		/// </summary>
		public void SetDispLoading(bool is_disp)
		{
			// Inverted meaning: true hides the portrait while loading, false shows it.
			m_chara.Show = !is_disp;
		}

		public void SetEnable(bool is_disp)
		{
			// Turns off the whole layout root as well as the portrait and sets the base nouse
			// flag; SetCharaEnable touches only the portrait.
			layout.Root.enabled = is_disp;
			m_chara.Show = is_disp;
			m_IsEnable = is_disp;
			nouse = !is_disp;
		}

		public void SetCharaEnable(bool is_disp)
		{
			m_chara.Show = is_disp;
			m_IsEnable = is_disp;
		}

		public void NoUseLoading()
		{
		}

		private float m_HoldCount;

		protected void UpdateTouchButton()
		{
			if (m_stat == clQGuiButton.BUTTON_STAT.eHold)
			{
				// Accumulates real seconds while held and drops to zero on any other state, so a
				// long tap needs one unbroken hold.
				m_HoldCount += UnityEngine.Time.deltaTime;
			}
			else
			{
				m_HoldCount = 0f;
			}
		}

		public bool IsPress()
		{
			// A press counts on the release edge, not on touch down.
			return GetOffEdge();
		}

		public bool IsLongTap()
		{
			// At 60 frames per second, deltaTime is about 1/60, so 0.7 seconds is about 42 frames
			// of holding.
			return (IsHold() && m_HoldCount >= 0.7f);
		}

		public void SetCharaTexture(LanbeTix.Gfx.TexUVList list, LanbeTix.Gfx.TexUVData data)
		{
			// Sets the portrait directly without clearing m_CharaTexWait, so a pending
			// SetCharacter load can still replace it.
			m_chara.SetTexture(list,data);
		}
		
		public void SetCharaElement(LandeLor.Game.BelratorGlobal.emElement element)
		{
		}
		
		public void SetCharaElement(int element)
		{
			// Only 1 to 4 are forwarded; 0, negatives and values of 5 or more are ignored.
			// Accepted values are cast through byte to the element enum.
			if (element <= 0 || element >= 5)
			{
				return;
			}

			LandeLor.Game.BelratorGlobal.emElement tmp_elem = (LandeLor.Game.BelratorGlobal.emElement)((byte)(element));
			SetCharaElement(tmp_elem);
		}
		
		public void SetCharaRarity(int rarity)
		{
			// Rarity is first converted by Rarity2FrameType, and that result goes to
			// SetCharaFrame.
			int type = BelratorGlobal.Instance.Rarity2FrameType(rarity);
			SetCharaFrame(type);
		}
		
		public void SetCharaFrame(int type)
		{
		}
		
		/// <summary>
		/// アイコン表示
		/// </summary>
		/// <param name="isShow">true:アクティブ false:非アクティブ</param>
		public void SetShowIcon(bool isShow)
		{
			//材料アイコンの描画状態を設定
			m_chara.Show = isShow;
		}
		
		/// <summary>
		/// モンスターアイコン表示非表示
		/// </summary>
		public void HideIconData()
		{
			// Hides the visible parts only; m_now_label and the view kinds are kept, so a later
			// readout flip can show the digits again.
			m_chara.Show = false;
			m_Favorite.Show = false;
			HideRarity();
			HideStatus();
		}
		
		/// <summary>
		/// レアリティなどの演出の表示非表示を初期化
		/// </summary>
		public void ResetIconData()
		{
			// Setting both kinds to -1 stops UpdateViewParam; views already shown keep their
			// current visibility.
			EnableRarity = true;
			EnableStatus = true;
			m_first_view = -1;
			m_second_view = -1;
		}
		
		/// <summary>
		/// 丸ボタンアイコン取得
		/// </summary>
		public LanbeTix.Gfx.ImageView GetIconClone()
		{
			// Returns a new ImageView filled from the portrait by CopyTo; the caller gets a
			// separate object, not m_chara itself.
			LanbeTix.Gfx.ImageView clone = new LanbeTix.Gfx.ImageView();
			m_chara.CopyTo(clone);
			return clone;
		}
		
		/// <summary>
		/// アタックする動き
		/// </summary>
		public void PlayAttack()
		{
		}
		
		public void PlayAppear()
		{
		}
	}
}
