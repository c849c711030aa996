/*
 * Drives a three-slot challenge mission screen in which each slot is a
 * clQGuiChallengeMissionPanelAnim child holding a current and a next mission panel. Callers
 * address slots with a 1-based index, and every public method that takes one silently ignores
 * values outside 1 to 3. Text, progress and rewards are stored in m_info so that reward rows can
 * be redrawn after each change and the next mission can be promoted by ChangeNextMission. Touches
 * are read in DoOnGUI and latched into m_push_btn_no, which callers poll with GetPushingButtonNo
 * and clear with ResetPushedButton.
 */
namespace LandeLor
{
	/// <summary>チャレンジミッション</summary>
	public class clQGuiChallengeMission : clQGuiBase
	{
		// ミッション数
		private const int MISSION_NUM = 3;

		private InputDelegate m_delegate;

        /// <summary>
        /// Per-slot mission record. NextQuest holds the mission queued behind the current one and
        /// is created on demand by SetMissionInfo.
        /// </summary>
        public class QuestInfo
        {
                        public int Index;
                        public string ListText;
                        public int Now;
                        public int Target;
                        public string Goto;
                        public int Clear;
                        public System.Collections.Generic.List<stItemInfo> Reward = new System.Collections.Generic.List<stItemInfo>();
                        public clQGuiChallengeMission.QuestInfo NextQuest;
        }

		//--------------------------------------------------------------------------------
		/// <summary>コンストラクタ</summary>
		//--------------------------------------------------------------------------------
		public clQGuiChallengeMission(LanbeTix.Gfx.PostRenderManager.emGuiLayer layer = LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP3) : base(layer) { }

		//--------------------------------------------------------------------------------
		/// <summary>押されたボタンの移動先を取得</summary>
		//--------------------------------------------------------------------------------
		public int GetPushingButtonNo()
		{
			// Keeps the last latched value until ResetPushedButton is called. The value -1 means
			// nothing is pushed, and values 0 to 5 are set by DoOnGUI.
			return m_push_btn_no;
		}

		//--------------------------------------------------------------------------------
		/// <summary>押されたボタンの移動先をリセット</summary>
		//--------------------------------------------------------------------------------
		public void ResetPushedButton()
		{
			m_push_btn_no = -1;
		}

		clQGuiChallengeMissionPanelAnim[] m_Panel = new clQGuiChallengeMissionPanelAnim[MISSION_NUM];
		public int m_push_btn_no = -1;

		protected override void Awake()
		{
			AssetBundleFileInfo file_info = new AssetBundleFileInfo();
			file_info.bundle = "Layout_challenge";
			file_info.layout = "challenge_root_challenge_layout";
			file_info.pack_list.Add("challenge_pack");
			AddBundleFileInfo(file_info);

			for (int i = 0; i < MISSION_NUM; i++)
			{
				m_Panel[i] = new clQGuiChallengeMissionPanelAnim();
				AddChild("list0" + i.ToString(), m_Panel[i]);
			}
			m_push_btn_no = -1;
		}

		protected override void DoUpdate()
		{
			base.DoUpdate();
		}

		public void SetDelegate(InputDelegate clDelegate)
		{
			m_delegate = clDelegate;
		}

		public void SetMissionExchangeNum(int num)
		{
			// Stores the count in a static that all panels share, so it applies to all three slots
			// at once.
			clQGuiChallengeMissionPanelAnim.SetMissionExchangeNum(num);
		}

		public void PlayClear(int index)
		{
			if (index < 1 || index > MISSION_NUM) return;
			int idx = index - 1;

			m_Panel[idx].PlayClear();
		}

		public void SetExchangeButtonEnable(int index, bool is_enable, bool is_next)
		{
			if (index < 1 || index > MISSION_NUM) return;
			int idx = index - 1;

			m_Panel[idx].SetExchangeButtonEnable(is_enable, is_next);
		}

		public void DisableExchangeButton()
		{
            for (int i = 0; i < MISSION_NUM; i++) { m_Panel[i].DisableExchangeButton(); }
		}

		private QuestInfo[] m_info = new QuestInfo[MISSION_NUM];
		private bool[] m_is_disp_next = new bool[MISSION_NUM];

		/// <summary>
		/// Only a clear value of 2 shows the cleared overlay. Next-mission data is saved with Now
		/// and Clear forced to 0, so a promoted mission starts unstarted whatever was passed,
		/// although the progress text shown still uses the passed now.
		/// </summary>
		public void SetMissionInfo(int index, string text, int now, int target, string gotoscene, int clear, bool isNextMission)
		{
			if (index < 1 || index > MISSION_NUM) return;
			int idx = index - 1;

			if (m_info[idx] == null) m_info[idx] = new QuestInfo();

			// テキストを表示
			m_Panel[idx].SetTargetText(text, isNextMission);
			m_Panel[idx].SetProgressText(now.ToString()+"/"+target.ToString(), isNextMission);
			if (clear == 2) {
				m_Panel[idx].SetClear(true, isNextMission);
			}

			// 情報を保存
			if (!isNextMission)
			{
				m_info[idx].ListText = text;
				m_info[idx].Now      = now;
				m_info[idx].Target   = target;
				m_info[idx].Goto     = gotoscene;
				m_info[idx].Clear    = clear;
			}
			else
			{
				if (m_info[idx].NextQuest == null) m_info[idx].NextQuest = new QuestInfo();
				m_info[idx].NextQuest.ListText = text;
				m_info[idx].NextQuest.Now      = 0;
				m_info[idx].NextQuest.Target   = target;
				m_info[idx].NextQuest.Goto     = gotoscene;
				m_info[idx].NextQuest.Clear    = 0;
			}
		}

		/// <summary>
		/// Appends rather than replaces, so call ClearReward first when reloading a slot. Each call
		/// redraws both reward rows through ChangeReward.
		/// </summary>
		public void AddRewardItem(int index, int type, int id, int num, bool isNextMissionReward)
		{
			if (index < 1 || index > MISSION_NUM) return;
			int idx = index - 1;

			if (m_info[idx] == null) m_info[idx] = new QuestInfo();

			stItemInfo info;
			info.ID   = id;
			info.Type = type;
			info.Num  = num;

			if (isNextMissionReward) m_info[idx].NextQuest.Reward.Add(info);
			else m_info[idx].Reward.Add(info);

			ChangeReward(idx);
		}

		public void AddRewardItemArray(int index, LandeLor.Game.ChallengeMissionData.RewardInfo[] info, bool isNextMissionReward)
		{
			for (int i = 0; i < info.Length; i++)
			{
				AddRewardItem(index, (int)info[i].Type, (int)info[i].Id, (int)info[i].Num, isNextMissionReward);
			}
		}

		public void ClearReward(int index, bool isNextMissionReward)
		{
			if (index < 1 || index > MISSION_NUM) return;
			int idx = index - 1;

			if (isNextMissionReward) m_info[idx].NextQuest.Reward.Clear();
			else m_info[idx].Reward.Clear();

			ChangeReward(idx);
		}

		/// <summary>
		/// Resends the slot's whole reward list, sending the count first and then each entry by
		/// position. The next-mission row is redrawn only while a next mission record exists.
		/// </summary>
		private void ChangeReward(int idx)
		{
			bool isNextMissionReward = false;

			// 今のミッションの報酬を変更
			m_Panel[idx].SetRewardNum(m_info[idx].Reward.Count, isNextMissionReward);
			for (int i = 0; i < m_info[idx].Reward.Count; i++)
			{
				stItemInfo item = m_info[idx].Reward[i];
				m_Panel[idx].SetReward(i, item.Type, item.ID, item.Num, isNextMissionReward);
			}

			if (m_info[idx].NextQuest == null) return;
			
			isNextMissionReward = true;

			// 新しいミッションの報酬を変更
			m_Panel[idx].SetRewardNum(m_info[idx].NextQuest.Reward.Count, isNextMissionReward);
			for (int i = 0; i < m_info[idx].NextQuest.Reward.Count; i++)
			{
				stItemInfo item = m_info[idx].NextQuest.Reward[i];
				m_Panel[idx].SetReward(i, item.Type, item.ID, item.Num, isNextMissionReward);
			}
		}

		/// <summary>
		/// Does nothing when no next mission is queued. The promoted record keeps the slot's Index
		/// and has no NextQuest of its own, so ChangeReward skips the next row until SetMissionInfo
		/// is called again with isNextMission.
		/// </summary>
		public void ChangeNextMission(int index)
		{
			if (index < 1 || index > MISSION_NUM) return;
			int idx = index - 1;

			if (m_info[idx].NextQuest == null) return;

			// 次のミッションと今のミッションを切り替え
			m_info[idx].NextQuest.Index = m_info[idx].Index;
			m_info[idx] = m_info[idx].NextQuest;
			m_Panel[idx].ChangeNextMission();
		}

		/// <summary>更新（オーバーライド用）</summary>
		protected override void DoOnGUI()
		{
			base.DoOnGUI();

			// Input is polled only while this screen is in ON_00. Touch state 1 (the slot's
			// exchange button child was pushed) gives 3+i, and state 2 (the card body was released
			// while that button was idle) gives i. For the second slot these are 4 and 1. A later
			// slot overwrites an earlier one in the same pass.
			if (m_phase == emPhase.ON_00) {
                for (int i = 0; i < MISSION_NUM; i++)
                {
                    switch (m_Panel[i].GetTouchState())
                    {
                        case 1:
                            m_push_btn_no = 3 + i; // 遷移先
                            break;

                        case 2:
                            m_push_btn_no = i; // 交換ボタン
                            break;
                    }
                }
			}
		}
	}
}
