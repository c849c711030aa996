using System.Collections;

namespace LandeLor.Game
{
	/// <summary>
	/// The player's forum, opened from My Menu's forum (Forum.lua): the caption names the player
	/// (BelratorGlobal.FriendInfo) and their forum page shows in My Menu's web view. Back hides
	/// the page.
	/// </summary>
	public class UserForumScene : LocalSceneBase
	{
		private IEnumerator m_async_func;

		public UserForumScene(LocalSceneList parent) : base(parent)
		{
		}

		public override void DoAwake()
		{
			InitializeCommonGui();
			m_async_func = AsyncInit();
		}

		public override void DoUpdate()
		{
			UpdateAsync(ref m_async_func);
		}

		private IEnumerator AsyncInit()
		{
			SetPermitBtnTouch(false);
			while (!IsReady())
			{
				yield return null;
			}
			clFriendInfo friend = GetGlobal().FriendInfo;
			BelratorGlobal.Instance.Caption.SetDelegate(new ActionDelegate(this, Leave));
			BelratorGlobal.Instance.Caption.ChangeTextForum(friend.UserName);
			BelratorGlobal.Instance.Caption.In();
			GameManager.Instance.OpenWebView(AppEnvAlt.ForumBaseUrl + friend.UserId + ".html");
			SetPermitBtnTouch(true);
		}

		public override void Release()
		{
			GameManager.Instance.HideWebView();
			BelratorGlobal.Instance.Caption.Off();
		}
	}
}
