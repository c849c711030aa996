/*
 * Lists the players the user follows or the user's followers and opens a tapped player's profile.
 * DoAwake sends FriendMenu once and starts AsyncList, which sends only the list m_followers picks,
 * waits for it and the menu, then rebuilds the rows and sets the count from the menu's reply.
 * DoUpdate steps the coroutine itself and moves to the update state when it ends; only then, with
 * touches permitted, does it take a row tap or a switch tap. Sleep and Resume take the list out
 * and bring it back in around the profile.
 */
using System.Collections;
using System.Collections.Generic;
using LandeLor.Net;

namespace LandeLor.Game
{
	/// <summary>
	/// My Menu's friends: the players followed (FriendFollowList) or, switched with the list's
	/// button, the followers (FriendFollowerList), each with its count out of the limit
	/// (FriendMenu). A player tapped is taken as BelratorGlobal.FriendInfo and their profile
	/// opens over the list.
	/// </summary>
	public class FriendScene : LocalSceneBase
	{
		private const string BANK = "T_my_menu";

		private clQGuiFriendList m_gui;
		/// <summary>
		/// m_panels and m_users stay in the same order, so a panel's index is its player's index.
		/// </summary>
		private List<clQGuiFriendListPanel> m_panels = new List<clQGuiFriendListPanel>();
		private List<clFriendInfo> m_users = new List<clFriendInfo>();
		/// <summary>
		/// False shows the players followed, true the followers; the switch flips it before
		/// AsyncList runs again.
		/// </summary>
		private bool m_followers;
		private FriendMenu m_menu;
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
			m_async_func = AsyncList();
		}

		public override void DoUpdate()
		{
			// While the scene is still awake with nothing running, awaking again sends FriendMenu
			// and starts the list anew.
			if (SceneState == STATE.eState_Awake && m_async_func == null)
			{
				DoAwake();
			}
			else if (m_async_func != null && !m_async_func.MoveNext())
			{
				m_async_func = null;
				// The end of any list coroutine sets the update state, so the first list shown
				// ends the awake state.
				SceneState = STATE.eState_Update;
			}
			else if (SceneState == STATE.eState_Update && m_async_func == null && PermitBtnTouch())
			{
				// FindIndex takes the first panel whose GetOffEdge holds, so one frame opens at
				// most one profile.
				int index = m_panels.FindIndex(p => p.GetOffEdge());
				if (index >= 0)
				{
					OpenProfile(m_users[index]);
				}
				else if (m_gui.Switch.GetOffEdge())
				{
					m_followers = !m_followers;
					m_async_func = AsyncList();
				}
			}
		}

		// Asks for the list shown and puts its players in rows.
		private IEnumerator AsyncList()
		{
			SetPermitBtnTouch(false);
			FriendFollowList follows = new FriendFollowList();
			FriendFollowerList followers = new FriendFollowerList();
			// proto is whichever request was sent; the wait and the error check look only at it
			// and FriendMenu.
			NetBase proto = m_followers ? (NetBase)followers : follows;
			if (m_followers)
			{
				followers.Send();
			}
			else
			{
				follows.Send();
			}
			// The FriendMenu reply from DoAwake is waited on and reused for every list, including
			// after a switch.
			while (m_menu.IsRun() || proto.IsRun())
			{
				yield return null;
			}
			if (m_menu.GetResponseCode() != 0 || proto.GetResponseCode() != 0)
			{
				// A failure of either reply leaves the scene.
				Leave();
				yield break;
			}
			// The old rows leave the scroll view before new ones are added, and the scroll goes
			// back to the top.
			m_panels.ForEach(p => m_gui.RemoveFromScrollView("list", p, true));
			m_panels.Clear();
			m_gui.SetScrollPos(0f);
			m_users.Clear();
			foreach (FollowUserInfo user in follows.response_.FollowUserInfoLst)
			{
				m_users.Add(new clFriendInfo { FollowId = user.FollowId, UserId = user.UserId, UserName = user.UserName, EachFollowFlag = user.EachFollowFlag, UserLevel = user.UserLevel, LeaderMonstId = user.LeaderMonstId, SelfIntroduction = user.SelfIntroduction });
			}
			foreach (FollowerUserInfo user in followers.response_.FollowerUserInfoLst)
			{
				// A follower's FollowerId is stored as FollowId, so both lists fill the same
				// clFriendInfo shape.
				m_users.Add(new clFriendInfo { FollowId = user.FollowerId, UserId = user.UserId, UserName = user.UserName, EachFollowFlag = user.EachFollowFlag, UserLevel = user.UserLevel, LeaderMonstId = user.LeaderMonstId, SelfIntroduction = user.SelfIntroduction });
			}
			foreach (clFriendInfo user in m_users)
			{
				clQGuiFriendListPanel panel = new clQGuiFriendListPanel();
				panel.Load();
				m_gui.AddPanel(panel);
				m_panels.Add(panel);
			}
			// Texts are set only once the scene, the list and every new panel are ready.
			while (!IsReady() || !m_gui.IsReady() || !m_panels.TrueForAll(p => p.IsReady()))
			{
				yield return null;
			}
			FriendMenu.Response counts = m_menu.response_;
			m_gui.SetCount(m_followers ? GetMessage(BANK, "mm_follower_num", counts.FollowerNum, counts.FollowerMax) : GetMessage(BANK, "mm_friend_num", counts.FollowNum, counts.FollowMax));
			m_gui.Switch.ChangeTextImage(m_followers ? "user_fri_btn_a_txt_01" : "user_fri_btn_a_txt_00");
			for (int i = 0; i < m_panels.Count; i++)
			{
				m_panels[i].SetText("sw_fr_list_name", m_users[i].UserName);
				m_panels[i].SetText("sw_fr_list_txt", GetMessage(BANK, "mm_cmn_user_lv", m_users[i].UserLevel) + "  " + m_users[i].SelfIntroduction);
			}
			// Resume brings in the caption, the list and the new panels.
			Resume();
			SetPermitBtnTouch(true);
		}

		private void OpenProfile(clFriendInfo user)
		{
			// The shared FriendInfo is filled field by field, and InStatusSceneInfo gets the same
			// user id before StatusScene opens.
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
			CaptionIn(BANK, "mm_friend_lbl_biglbl");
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
