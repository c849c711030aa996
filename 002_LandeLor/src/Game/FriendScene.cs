using System.Collections;
using System.Collections.Generic;
using LandeLor.Net;

namespace LandeLor.Game
{
	/// <summary>
	/// My Menu's friends: the count followed out of the limit (FriendMenu) and the players
	/// followed (FriendFollowList); a player tapped is taken as BelratorGlobal.FriendInfo and
	/// their profile opens over the list.
	/// </summary>
	public class FriendScene : LocalSceneBase
	{
		private const string BANK = "T_my_menu";

		private clQGuiFriendList m_gui;
		private List<clQGuiFriendListPanel> m_panels = new List<clQGuiFriendListPanel>();
		private FriendMenu m_menu;
		private FriendFollowList m_list;
		private IEnumerator m_async_func;

		public FriendScene(LocalSceneList parent) : base(parent)
		{
		}

		public override void DoAwake()
		{
			InitializeCommonGui();
			m_gui = new clQGuiFriendList();
			m_gui.Load();
			m_menu = new FriendMenu();
			m_menu.Send();
			m_list = new FriendFollowList();
			m_list.Send();
			m_async_func = AsyncInit();
		}

		public override void DoUpdate()
		{
			if (SceneState == STATE.eState_Awake && m_async_func == null)
			{
				DoAwake();
			}
			else if (m_async_func != null && !m_async_func.MoveNext())
			{
				m_async_func = null;
				SceneState = STATE.eState_Update;
			}
			else if (SceneState == STATE.eState_Update && PermitBtnTouch())
			{
				int index = m_panels.FindIndex(p => p.GetOffEdge());
				if (index >= 0)
				{
					OpenProfile(m_list.response_.FollowUserInfoLst[index]);
				}
			}
		}

		private IEnumerator AsyncInit()
		{
			SetPermitBtnTouch(false);
			while (m_menu.IsRun() || m_list.IsRun())
			{
				yield return null;
			}
			if (m_menu.GetResponseCode() != 0 || m_list.GetResponseCode() != 0)
			{
				Leave();
				yield break;
			}
			foreach (FollowUserInfo user in m_list.response_.FollowUserInfoLst)
			{
				clQGuiFriendListPanel panel = new clQGuiFriendListPanel();
				panel.Load();
				m_gui.AddPanel(panel);
				m_panels.Add(panel);
			}
			while (!IsReady() || !m_gui.IsReady() || !m_panels.TrueForAll(p => p.IsReady()))
			{
				yield return null;
			}
			m_gui.SetCount(GetMessage(BANK, "mm_friend_num", m_menu.response_.FollowNum, m_menu.response_.FollowMax));
			for (int i = 0; i < m_panels.Count; i++)
			{
				FollowUserInfo user = m_list.response_.FollowUserInfoLst[i];
				m_panels[i].SetText("sw_fr_list_name", user.UserName);
				m_panels[i].SetText("sw_fr_list_txt", GetMessage(BANK, "mm_cmn_user_lv", user.UserLevel) + "  " + user.SelfIntroduction);
			}
			Resume();
			SetPermitBtnTouch(true);
		}

		private void OpenProfile(FollowUserInfo user)
		{
			clFriendInfo friend = GetGlobal().FriendInfo;
			friend.FollowId = user.FollowId;
			friend.UserId = user.UserId;
			friend.UserName = user.UserName;
			friend.EachFollowFlag = user.EachFollowFlag;
			friend.UserLevel = user.UserLevel;
			friend.LeaderMonstId = user.LeaderMonstId;
			friend.SelfIntroduction = user.SelfIntroduction;
			GetGlobal().InStatusSceneInfo.UserId = user.UserId;
			CreateLocalScene("StatusScene");
		}

		public override void Sleep()
		{
			Release();
		}

		public override void Resume()
		{
			BelratorGlobal.Instance.Caption.SetDelegate(new ActionDelegate(this, Leave));
			BelratorGlobal.Instance.Caption.ChangeText(BANK, "mm_friend_lbl_biglbl");
			BelratorGlobal.Instance.Caption.In();
			m_gui.In();
			m_panels.ForEach(p => p.In());
		}

		public override void Release()
		{
			m_gui.Out();
			m_panels.ForEach(p => p.Out());
		}

		public override void DoFinalize()
		{
			m_panels.ForEach(p => p.Delete());
			m_gui.Delete();
		}
	}
}
