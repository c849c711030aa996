using System.Collections;
using System.Collections.Generic;
using LanbeTix;
using LandeLor.Core;

namespace LandeLor.Game
{
	/// <summary>
	/// The gift box, opened from the map's gift button: present_box/show gives a page of the gifts
	/// (newest first) and how many the box holds; a row a gift with what it is, its message and
	/// the time left before it expires. A gift tapped is taken (present_box/get with its id), the
	/// "all" button takes every gift shown (id 0, up to the last shown); the reply is the box as
	/// it is then. Scrolled to the end of what is shown, the next page is asked for (direction 1
	/// after the last id). An empty box says so; the back key leaves.
	/// </summary>
	public class GiftBoxScene : LocalSceneBase
	{
		public const string BANK = "T_Present";

		/// <summary>Direction of the page asked for: the gifts older than the base id.</summary>
		public const long DIR_OLDER = 1;

		/// <summary>The id present_box/get takes for every gift up to the last id.</summary>
		public const long GET_ALL = 0;

		/// <summary>Result of present_box/get when the gifts were taken.</summary>
		public const long RESULT_TAKEN = 1;

		/// <summary>Rows the list shows at once; scrolled past the rest, the next page comes.</summary>
		private const float ROWS_SHOWN = 5f;

		private clQGuiGiftBox m_box;
		private Net.PresentBoxShow m_show;
		private readonly List<Net.PresentInfo> m_gifts = new List<Net.PresentInfo>();
		private long m_total;
		private bool m_take_all;
		private int m_pressed = -1;
		private bool m_dragged;
		private float m_second;
		private IEnumerator m_async_func;

		public GiftBoxScene(LocalSceneList parent) : base(parent)
		{
		}

		public override void DoAwake()
		{
			InitializeCommonGui();
			m_box = new clQGuiGiftBox();
			m_box.SetDelegate(new AllDelegate(this));
			m_box.Load();
			m_show = new Net.PresentBoxShow();
			m_show.Send();
			m_async_func = AsyncInit();
		}

		public override void DoUpdate()
		{
			if (UpdateAsync(ref m_async_func))
			{
				CountDown();
				int pushing = m_box.GetPushingButtonNo();
				if (pushing >= 0)
				{
					m_dragged &= m_pressed >= 0;
					m_pressed = pushing;
					// As the rows themselves decide: a finger that dragged the list is no tap.
					m_dragged |= m_box.m_panels[pushing].m_ParentScroller.Movement;
				}
				else if (m_pressed >= 0)
				{
					// A row let go: its gift is taken, unless the finger dragged the list.
					int row = m_pressed;
					m_pressed = -1;
					if (row < m_gifts.Count && !m_dragged)
					{
						m_async_func = Take(m_gifts[row].PresentId);
					}
				}
				else if (m_take_all)
				{
					m_take_all = false;
					if (m_gifts.Count > 0)
					{
						m_async_func = Take(GET_ALL);
					}
				}
				else if (m_gifts.Count < m_total && m_box.GetScrollPos() + ROWS_SHOWN >= m_gifts.Count)
				{
					m_async_func = NextPage();
				}
			}
		}

		public override void Release()
		{
			m_box.Out();
		}

		public override void DoFinalize()
		{
			m_box.Delete();
		}

		// A second gone: each gift's time left counts down, expired ones leave the list.
		private void CountDown()
		{
			m_second += UnityEngine.Time.deltaTime;
			if (m_second < 1f)
			{
				return;
			}
			int seconds = (int)m_second;
			m_second -= seconds;
			for (int i = m_gifts.Count - 1; i >= 0; i--)
			{
				if (m_gifts[i].RemainingTime > 0 && (m_gifts[i].RemainingTime -= seconds) <= 0)
				{
					m_gifts.RemoveAt(i);
					m_total--;
				}
			}
			if (m_box.SetDeltaTime(seconds))
			{
				ShowCount();
			}
		}

		private IEnumerator AsyncInit()
		{
			SetPermitBtnTouch(false);
			while (m_show.IsRun() || !m_box.IsReady())
			{
				yield return null;
			}
			if (m_show.GetResponseCode() < 0)
			{
				// The session has shown the error; no box to show.
				Leave();
				yield break;
			}
			m_box.In();
			IEnumerator add = AddRows(m_show.response_.PresentInfoList, m_show.response_.PresentNum);
			while (add.MoveNext())
			{
				yield return null;
			}
			SetPermitBtnTouch(true);
		}

		// The gifts of a reply under those shown, the count and the empty state after them.
		private IEnumerator AddRows(List<Net.PresentInfo> gifts, long total)
		{
			List<clQGuiListPanel_Gift> rows = new List<clQGuiListPanel_Gift>();
			BelratorGlobal global = Singleton<BelratorGlobal>.Instance;
			foreach (Net.PresentInfo gift in gifts)
			{
				clQGuiListPanel_Gift row = new clQGuiListPanel_Gift();
				m_box.AddPanel(row);
				rows.Add(row);
				m_gifts.Add(gift);
			}
			m_total = total;
			while (rows.Exists(r => !r.IsReady()))
			{
				yield return null;
			}
			for (int i = 0; i < rows.Count; i++)
			{
				Net.PresentInfo gift = gifts[i];
				rows[i].SetText("sw_gift_list_name", string.Format(MessageManager.Instance.GetMessage(BANK, "gift_item"),
					global.GetItemName((int)gift.PresentKind, (int)gift.ItemId), gift.ItemNum));
				rows[i].SetText("sw_gift_list_txt", gift.Text);
				rows[i].SetLimitTime((gift.RemainingTime > 0) ? (int)gift.RemainingTime : clQGuiListPanel_Gift.NO_LIMIT);
				rows[i].In();
			}
			ShowCount();
		}

		// "shown/held", the all button only with gifts to take, and the empty box's words.
		private void ShowCount()
		{
			m_box.ChangeNumber(true, m_gifts.Count, (int)m_total);
			m_box.m_allButton.Enable = m_gifts.Count > 0;
			m_box.SetText("root_fr_pos_empty", (m_gifts.Count == 0) ? MessageManager.Instance.GetMessage(BANK, "gift_empty") : string.Empty);
		}

		private IEnumerator NextPage()
		{
			Net.PresentBoxShow page = new Net.PresentBoxShow();
			page.request_.SetData(DIR_OLDER, m_gifts[m_gifts.Count - 1].PresentId);
			page.Send();
			while (page.IsRun())
			{
				yield return null;
			}
			if (page.GetResponseCode() < 0 || page.response_.PresentInfoList.Count == 0)
			{
				// Nothing more to show: no more asking.
				m_total = m_gifts.Count;
				yield break;
			}
			IEnumerator add = AddRows(page.response_.PresentInfoList, page.response_.PresentNum);
			while (add.MoveNext())
			{
				yield return null;
			}
		}

		// Takes a gift (or all shown); the box is shown again as the reply has it.
		private IEnumerator Take(long presentId)
		{
			SetPermitBtnTouch(false);
			Net.PresentBoxGet get = new Net.PresentBoxGet();
			get.request_.GetId = presentId;
			get.request_.LastId = m_gifts[m_gifts.Count - 1].PresentId;
			get.Send();
			while (get.IsRun())
			{
				yield return null;
			}
			if (get.GetResponseCode() >= 0)
			{
				m_box.ClearPanel();
				m_gifts.Clear();
				IEnumerator add = AddRows(get.response_.PresentInfoList, get.response_.PresentNum);
				while (add.MoveNext())
				{
					yield return null;
				}
				IEnumerator tell = Tell(MessageManager.Instance.GetMessage(BANK, (get.response_.Result == RESULT_TAKEN) ? "gift_taken" : "gift_not_taken"));
				while (tell.MoveNext())
				{
					yield return null;
				}
			}
			SetPermitBtnTouch(true);
		}

		/// <summary>The all button's press has played: every gift shown is to be taken.</summary>
		private class AllDelegate : InputDelegate
		{
			public AllDelegate(GiftBoxScene parent) : base(parent)
			{
			}

			public override bool OffEdgeFunc(params object[] p)
			{
				return true;
			}

			public override bool AnimeEndFunc(params object[] p)
			{
				((GiftBoxScene)ParentScene).m_take_all = true;
				return true;
			}
		}
	}
}
