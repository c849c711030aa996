/*
 * A single mission card that works as a button and lays out up to three reward icons, with an
 * exchange button and a cleared overlay as children. DoUpdate runs a touch phase machine fed by
 * UpdateTouchWindowStat, which rebuilds the button state from the first touch every frame.
 * GetTouchState then tells a push on the exchange button apart from a press on the card body.
 * Reward and clear setters store their data and redraw only once the layout is ready, and In
 * replays the stored data so that values set earlier still appear.
 */
namespace LandeLor
{
	public class clQGuiChallengeMissionPanel : clQGuiButton
	{
		public const int REWARD_NUM = 3;
		private const int REWARD_POS_NUM = 5;

		private int m_RewardNum;
		private stItemInfo[] m_Info = new stItemInfo[REWARD_NUM];
		private bool m_isCleared;

		private clQGuiChallengeMissionPanelButton m_ExchangeButton;
		private clQGuiChallengeMissionPanelMonster[] m_Chara = new clQGuiChallengeMissionPanelMonster[REWARD_POS_NUM];
		private clQGuiChallengeMissionPanelItem[] m_Item = new clQGuiChallengeMissionPanelItem[REWARD_POS_NUM];
		private clQGuiChallengeMissionPanelClear m_Clear;

		//--------------------------------------------------------------------------------
		/// <summary>コンストラクタ</summary>
		//--------------------------------------------------------------------------------
		public clQGuiChallengeMissionPanel() : base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT) { }

		protected override void Awake()
		{
			AssetBundleFileInfo file_info = new AssetBundleFileInfo();
			file_info.bundle = "Layout_challenge";
			file_info.layout = "challenge_sw_list_layout";
			file_info.pack_list.Add("challenge_pack");
			AddBundleFileInfo(file_info);

			m_Clear = new clQGuiChallengeMissionPanelClear();
			AddChild("clear", m_Clear);

			m_ExchangeButton = new clQGuiChallengeMissionPanelButton();
			AddChild("btn", m_ExchangeButton);

			// Slots 0 and 1 form a two-wide row, and slots 2 to 4 form a three-wide row.
			// ReplaceReward picks the row from the reward count.
			string[] chara_pos = { "2_1", "2_2", "3_1", "3_2", "3_3" };

			for (int i = 0; i < REWARD_POS_NUM; i++)
			{
				m_Chara[i] = new clQGuiChallengeMissionPanelMonster();
				AddChild("ch" + chara_pos[i], m_Chara[i]);

				m_Item[i] = new clQGuiChallengeMissionPanelItem();
				AddChild("ic" + chara_pos[i], m_Item[i]);
			}
		}

		protected override void DoUpdate()
		{
			LanbeTix.TouchInfo obj = LanbeTix.InputManager.Instance.GetTouchInfo(0);

			UpdateTouchWindowStat();

			switch (m_phase)
			{
				case emPhase.ANIM_IN:
					if (layout.Root.CheckAnimation() == false)
					{
						layout.Root.StartAllAnimLoop("lo_");
						EnableTouchCheck(true, true);
						m_phase = emPhase.ON_00;
					}
					break;

				case emPhase.ON_00:
					// A press on the card advances only while the exchange button is idle, so
					// touching the button does not also arm the card.
					if (GetOnEdge() || m_bTrigger)
					{
						if (m_ExchangeButton.IsNone())
						{
							m_phase = emPhase.ON_01;
						}
					}
					break;

				case emPhase.ON_01:
					// Falls back as soon as the exchange button starts reacting during the hold.
					if (!m_ExchangeButton.IsNone()) {
						m_phase = emPhase.ON_00;
						break;
					}

					if (GetOffEdge() || m_bTrigger)
					{
						// A programmatic trigger is recorded as an off edge here, and the global
						// touch cut-off is lifted.
						if (m_bTrigger)
						{
							m_stat = BUTTON_STAT.eOffEdge;
							m_bTrigger = false;
							LanbeTix.InputManager.Instance.TouchCutOff = false;
						}

						m_phase = emPhase.ON_02;
					}

					if (IsRelease())
					{
						m_phase = emPhase.ON_03;
					}

					if (IsNone())
					{
						m_phase = emPhase.ON_00;
					}
					break;
				
				// This phase lasts a single update before returning to ON_00.
				case emPhase.ON_02:
					if (m_bTrigger)
					{
						m_bTrigger = false;
						LanbeTix.InputManager.Instance.TouchCutOff = false;
					}
					m_phase = emPhase.ON_00;
					break;

				case emPhase.ON_03:
					if (IsHold())
					{
						m_phase = emPhase.ON_01;
					}

					if (IsNone())
					{
						layout.Root.StartAllAnimLoop("lo_");
						m_phase = emPhase.ON_00;
					}
					break;

				case emPhase.ANIM_EN:
					if (layout.Root.CheckAnimation() == false)
					{
						EnableTouchCheck(false, true);
						Off();
					}
					break;

				case emPhase.OFF_00:
					// 非表示
					layout.Root.enabled = false;
					break;
			}
		}

		#region タッチ正常化

		/// <summary>タッチウィンドウ</summary>
		private void UpdateTouchWindowStat()
		{
			BUTTON_STAT prv_stat = m_stat;
			m_stat = BUTTON_STAT.eNone;
			if (m_ParentScroller != null && m_ParentScroller.Movement) return;
			bool be = true;
			if (Layer != LanbeTix.Gfx.PostRenderManager.emGuiLayer.SYSTEM)
			{
				// Loading/LoadingTips 時は、タッチを受け付けない
				if (LandeLor.Game.GameManager.Instance.LoadingInfo) return;
				// ユーザータッチを受け付けない状況
				if (LanbeTix.Singleton<LandeLor.Game.BelratorGlobal>.Instance.CurrentScene != null && !LanbeTix.Singleton<LandeLor.Game.BelratorGlobal>.Instance.CurrentScene.PermitBtnTouch()) {
					be = false;
				} else {
					be = true;
				}
			}
			if (be && Enable && LandeLor.Game.GameManager.Instance.QguiManager.LayerTouchEnable((int)Layer))
			{
				LanbeTix.TouchInfo info = LanbeTix.InputManager.Instance.GetTouchInfo(0);
				if (info == null) return;

				string id = layout.TouchUpdate(info);
				if (id != string.Empty)
				{
					if (layout.Root.IsTouchCheck && !info.used)
					{
						LanbeTix.Gfx.ViewBase view = layout.Root.FindViewById(id);
						if (info.state == LanbeTix.TouchState.BEGAN && !info.used)
						{
							m_stat = BUTTON_STAT.eOnEdge;
						}
						else if (info.state == LanbeTix.TouchState.MOVED && !info.used)
						{
							// A move counts as a hold only if the previous frame already had a
							// state, so a drag that begins outside the card never arms it.
							if (prv_stat != BUTTON_STAT.eNone) m_stat = BUTTON_STAT.eHold;
						}
						else if (info.state == LanbeTix.TouchState.ENDED && !info.used)
						{
							// The button sound plays only for an end that follows a tracked touch.
							if (prv_stat != BUTTON_STAT.eNone) {
								m_stat = BUTTON_STAT.eOffEdge;
								PlayButtonSE();
							}
						}
					}
				}
				else
				{
					if (info.state == LanbeTix.TouchState.MOVED)
					{
						// Dragging off the card after a hold turns the state into eRelease, and it
						// stays eRelease while the drag continues outside.
						if (prv_stat == BUTTON_STAT.eHold || prv_stat == BUTTON_STAT.eRelease)
						{
							m_stat = BUTTON_STAT.eRelease;
						}
					}
				}
			}
		}

		#endregion

		public override void In()
		{
			// SetClear and ReplaceReward draw nothing before the layout is ready, so the stored
			// values are applied again here before the card is shown.
			SetClear(m_isCleared);
			ReplaceReward();
			base.In();
		}

		public int GetTouchState()
		{
			if (m_ExchangeButton.IsPushed()) {
				return 1;
			}

			if (GetOffEdge() && m_ExchangeButton.IsNone()) {
				return 2;
			}

			return 0;
		}

		public void SetClear(bool is_clear)
		{
			m_isCleared = is_clear;
			// When cleared, the overlay is shown directly without its in animation and the
			// exchange button is greyed out. Otherwise nouse is set before Off so that a later On
			// cannot bring the overlay back.
			if (IsReady()) {
				if (m_isCleared) {
					m_Clear.nouse = false;
					m_Clear.On(false);
					m_ExchangeButton.SetEnable(false); // 交換ボタンを非押下状態にする
				} else {
					// 幕がすれて,再度表示された時に描画が戻るのを抑制
					m_Clear.nouse = true;
					m_Clear.Off();
				}
			}
		}

		public void PlayClear()
		{
			m_Clear.nouse = false;
			m_Clear.In();
			m_ExchangeButton.SetEnable(false); // 交換ボタンを非押下状態にする
		}

		public void SkipClear()
		{
			m_Clear.nouse = false;
			m_Clear.On(true);
		}

		public void SetExchangeButtonEnable(bool is_active)
		{
			m_ExchangeButton.SetEnable(is_active);
		}

		public void DisableExchangeButton()
		{
			m_ExchangeButton.SetEnable(false);
		}

		public void SetTargetText(string text)
		{
			SetText("sw_list_txt", text, true, false);
		}

		public void SetTargetText(int id)
		{
			SetText("sw_list_txt", "T_Mission", "mission_list_" + id.ToString(), true, false);
		}

		public void SetProgressText(string text)
		{
			LanbeTix.Gfx.TextView text_view;
			text_view = (LanbeTix.Gfx.TextView)layout.Root.FindViewById("num");
			text_view.Text = text;
		}

		public void SetRewardNum(int num)
		{
			// Counts below zero or above REWARD_NUM are ignored, and the previous count stays in
			// effect.
			if (num < 0 || num > REWARD_NUM) return;
			m_RewardNum = num;

			ReplaceReward();
		}

		public void SetReward(int index, int type, int id, int num)
		{
			if (index < 0 || index >= REWARD_NUM) return;
			m_Info[index].Type = type;
			m_Info[index].ID   = id;
			m_Info[index].Num  = num;

			ReplaceReward();
		}

		private void ReplaceReward()
		{
			if (IsReady() == false) return;

			for(int i = 0; i < REWARD_POS_NUM; i++)
			{
				m_Chara[i].SetEnable(false);
				m_Chara[i].Off();
				m_Item[i].SetEnable(false);
				m_Item[i].Off();
			}

			int pos_start_idx;
			switch(m_RewardNum)
			{
				// One reward goes to slot 3, the middle of the three-wide row. Two rewards go to
				// slots 0 and 1, and three go to slots 2, 3 and 4. With zero rewards every slot
				// stays hidden.
				case 1: pos_start_idx = 3; break; // 真ん中
				case 2: pos_start_idx = 0; break;
				case 3: pos_start_idx = 2; break;
				default: pos_start_idx = 0; break;
			}

			for (int i = 0; i < m_RewardNum; i++)
			{
				int pos_idx = i + pos_start_idx;
				// Type 1 is drawn as a character, using ID as the monster id. Any other type goes
				// to the item icon, which also receives the type.
				if (m_Info[i].Type == 1)
				{
					m_Chara[pos_idx].SetEnable(true);
					m_Chara[pos_idx].In();
					m_Chara[pos_idx].SetCharacter(m_Info[i].ID);
					m_Chara[pos_idx].SetItemNum(m_Info[i].Num);
				}
				else
				{
					m_Item[pos_idx].SetEnable(true);
					m_Item[pos_idx].In();
					m_Item[pos_idx].SetItemById(m_Info[i].Type, m_Info[i].ID);
					m_Item[pos_idx].SetItemNum(m_Info[i].Num);
				}
			}
		}
	}
}
