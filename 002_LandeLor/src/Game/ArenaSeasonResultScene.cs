using System.Collections;
using LanbeTix;
using LandeLor.Core;

namespace LandeLor.Game
{
	/// <summary>
	/// The arena season's result, over the map when its reply flags one (QuestMap's
	/// SeasonResultFlag): arena/season_result gives the season, the class the player finished in
	/// and that class's rewards. The pop-up of that class (clQGuiArenaSeason01..06) shows the
	/// heading, then the class, the rewards and the OK button in turn over a dimmed map; OK closes
	/// it. A reply with no class (or an error) shows nothing.
	/// </summary>
	public class ArenaSeasonResultScene : LocalSceneBase
	{
		private const string BANK = "T_Help";

		public const int CLASS_MIN = 1;
		public const int CLASS_MAX = 6;

		private clQGuiArenaSeasonRoot m_pop;
		private Net.ArenaSeasonRes m_res;
		private IEnumerator m_async_func;

		public ArenaSeasonResultScene(LocalSceneList parent) : base(parent)
		{
		}

		/// <summary>The pop-up of a class; classes out of range take the nearest.</summary>
		public static clQGuiArenaSeasonRoot CreatePopUp(long classNo)
		{
			switch (System.Math.Min(System.Math.Max(classNo, CLASS_MIN), CLASS_MAX))
			{
			case 1: return new clQGuiArenaSeason01();
			case 2: return new clQGuiArenaSeason02();
			case 3: return new clQGuiArenaSeason03();
			case 4: return new clQGuiArenaSeason04();
			case 5: return new clQGuiArenaSeason05();
			default: return new clQGuiArenaSeason06();
			}
		}

		public override void DoAwake()
		{
			InitializeCommonGui();
			m_res = new Net.ArenaSeasonRes();
			m_res.Send();
			m_async_func = Show();
		}

		public override void DoUpdate()
		{
			if (UpdateAsync(ref m_async_func) && m_pop.IsPushOkButton())
			{
				Leave();
			}
		}

		/// <summary>Only OK closes the result.</summary>
		public override void PushBackKey()
		{
		}

		public override void Release()
		{
			if (m_pop != null)
			{
				m_pop.Out();
				m_pop.Overlay.Out();
			}
		}

		public override void DoFinalize()
		{
			if (m_pop != null)
			{
				m_pop.Overlay.Delete();
				m_pop.Delete();
			}
		}

		private IEnumerator Show()
		{
			SetPermitBtnTouch(false);
			while (m_res.IsRun())
			{
				yield return null;
			}
			Net.ArenaSeasonRes.Response res = m_res.response_;
			if (m_res.GetResponseCode() < 0 || res.Class < CLASS_MIN)
			{
				// No result to show (the session has shown an error).
				SetPermitBtnTouch(true);
				Leave();
				yield break;
			}
			m_pop = CreatePopUp(res.Class);
			m_pop.Load();
			while (!m_pop.IsReady() || !m_pop.Overlay.IsReady())
			{
				yield return null;
			}
			m_pop.SetSeasonText(string.Format(MessageManager.Instance.GetMessage(BANK, "arena_season_title"), res.SeasonNo));
			m_pop.SetRewardText(MessageManager.Instance.GetMessage(BANK, "arena_season_reward"));
			m_pop.SetRewardInfoText(string.Format(MessageManager.Instance.GetMessage(BANK, "arena_season_info"), res.Class));
			foreach (Net.ArenaSeasonRes.Response.ClassReward reward in res.ClassRewardList)
			{
				m_pop.AddRewardItemInfo((int)reward.ItemKind, (int)reward.ItemID, (int)reward.ItemNum);
			}
			m_pop.SetRewardItemIcon();
			m_pop.Overlay.In();
			m_pop.In();
			while (!m_pop.IsOn())
			{
				yield return null;
			}
			// The class, then the rewards, then OK.
			m_pop.ClassAnimationIn();
			while (m_pop.IsClassAnimation())
			{
				yield return null;
			}
			m_pop.SeasonRewardIn();
			m_pop.OkButtonIn();
			SetPermitBtnTouch(true);
		}
	}
}
