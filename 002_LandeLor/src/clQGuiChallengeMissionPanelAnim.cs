/*
 * Holds two mission panels, the current one at list1 and the next one at list2, and slides from
 * the first to the second. Setters route to either panel by isNextMission, and only the
 * next-mission values are also cached here. ChangeNextMission starts the slide. When it ends,
 * DoUpdate copies the cache into the current panel, resets its cleared state, enables its exchange
 * button if exchanges remain, and returns to ON_00.
 */
namespace LandeLor
{
	public class clQGuiChallengeMissionPanelAnim : clQGuiBase
	{
		private const int REWARD_NUM = 3;

		private clQGuiChallengeMissionPanel m_Panel;
		private clQGuiChallengeMissionPanel m_Next;

		private int m_RewardNum;
		private stItemInfo[] m_Info = new stItemInfo[REWARD_NUM];

		private string m_TargetText = string.Empty;
		private string m_ProgressText = string.Empty;

		//--------------------------------------------------------------------------------
		/// <summary>コンストラクタ</summary>
		//--------------------------------------------------------------------------------
		public clQGuiChallengeMissionPanelAnim() : base(LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT) { }

		protected override void Awake()
		{
			AssetBundleFileInfo file_info = new AssetBundleFileInfo();
			file_info.bundle = "Layout_challenge";
			file_info.layout = "challenge_sw_list_anim_layout";
			file_info.anim_list.Add("challenge_sw_list_anim_anim");
			file_info.pack_list.Add("challenge_pack");
			AddBundleFileInfo(file_info);

			m_Panel = new clQGuiChallengeMissionPanel();
			AddChild("list1", m_Panel);

			m_Next = new clQGuiChallengeMissionPanel();
			AddChild("list2", m_Next);
		}

		protected override void DoUpdate()
		{
			base.DoUpdate();
			switch(m_phase)
			{
				case emPhase.ANIM_01:
					if(layout.Root.CheckAnimation() == false)
					{
						m_phase = emPhase.ON_01;
					}
					break;
				
				// Runs for one update right after the slide, so the current panel is refilled
				// before touches are accepted again.
				case emPhase.ON_01:
					m_Panel.SetRewardNum(m_RewardNum);
					for(int i = 0; i < m_RewardNum; i++)
					{
						m_Panel.SetReward(i, m_Info[i].Type, m_Info[i].ID, m_Info[i].Num);
					}
					m_Panel.SetTargetText(m_TargetText);
					m_Panel.SetProgressText(m_ProgressText);
					m_Panel.SetClear(false);
					// sm_remain is static, so the count set through SetMissionExchangeNum applies
					// to every slot.
					m_Panel.SetExchangeButtonEnable((sm_remain > 0));

					layout.Root.StartAllAnimGoStop("lo_");
					m_phase = emPhase.ON_00;
					break;
			}
		}

		public void ChangeNextMission()
		{
			layout.Root.StartAllAnimGoStop("go_00_01");
			m_phase = emPhase.ANIM_01;
		}

		public void PlayClear()
		{
			m_Panel.PlayClear();
		}

		public void DisableExchangeButton()
		{
			m_Panel.DisableExchangeButton();
			m_Next.DisableExchangeButton();
		}

		public int GetTouchState()
		{
			// Touches are ignored while sliding, because the phase is not ON_00 then.
			if (m_phase != emPhase.ON_00) return 0;
			return m_Panel.GetTouchState();
		}

		public void SetTargetText(string text, bool isNextMission)
		{
			clQGuiChallengeMissionPanel target = isNextMission ? m_Next : m_Panel;
			target.SetTargetText(text);
			// Cached only for the next panel, for use in the refill after the slide.
			if (isNextMission) m_TargetText = text;
		}

		public void SetProgressText(string text, bool isNextMission)
		{
			clQGuiChallengeMissionPanel target = isNextMission ? m_Next : m_Panel;
			target.SetProgressText(text);
			if (isNextMission) m_ProgressText = text;
		}

		public void SetClear(bool is_clear, bool isNextMission)
		{
			clQGuiChallengeMissionPanel target = isNextMission ? m_Next : m_Panel;
			target.SetClear(is_clear);
		}

		public void SetRewardNum(int num, bool isNextMission)
		{
			clQGuiChallengeMissionPanel target = isNextMission ? m_Next : m_Panel;
			target.SetRewardNum(num);
			if (isNextMission) m_RewardNum = num;
		}

		public void SetReward(int index, int type, int id, int num, bool isNextMission)
		{
			clQGuiChallengeMissionPanel target = isNextMission ? m_Next : m_Panel;
			target.SetReward(index, type, id, num);
			if (isNextMission)
			{
				m_Info[index].ID = id;
				m_Info[index].Type = type;
				m_Info[index].Num = num;
			}
		}

		private static int sm_remain = 0;
		public static void SetMissionExchangeNum(int num)
		{
			sm_remain = num;
		}

		public void SetExchangeButtonEnable(bool is_enable, bool isNextMission)
		{
			if (isNextMission) m_Next.SetExchangeButtonEnable(is_enable);
			else m_Panel.SetExchangeButtonEnable(is_enable);
		}
	}
}
