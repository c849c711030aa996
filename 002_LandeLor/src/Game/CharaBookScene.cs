using System.Collections;
using System.Collections.Generic;
using LanbeTix.Gfx;
using LandeLor.Core;

namespace LandeLor.Game
{
	/// <summary>
	/// The character book: every character of the monster table by its number, shown when the
	/// book reply (MonsterBook) marks it as met and unknown otherwise, and how many have been met.
	/// </summary>
	public class CharaBookScene : LocalSceneBase
	{
		// Book numbers held in each word of the reply's bit list.
		private const int BITS_PER_WORD = 32;

		private clQGuiMenuCaption m_caption;
		private clQGuiCharaList m_gui;
		private List<clQGuiCharaIconButton> m_buttons = new List<clQGuiCharaIconButton>();
		private Net.MonsterBook m_protocol;
		private IEnumerator m_async_func;

		public CharaBookScene(LocalSceneList parent) : base(parent)
		{
		}

		public override void DoAwake()
		{
			m_caption = new clQGuiMenuCaption(PostRenderManager.emGuiLayer.POPUP4);
			m_caption.SetDelegate(new LeaveDelegate(this));
			m_gui = new clQGuiCharaList(clQGuiCharaList.ListType.eParty, PostRenderManager.emGuiLayer.DEFAULT);
			m_gui.SetEnableButton(clQGuiCharaList.BTN_SORT, false);
			m_caption.Load();
			m_gui.Load();
			InitializeCommonGui();
			m_protocol = new Net.MonsterBook();
			m_protocol.Send();
			m_async_func = AsyncDataLoad();
		}

		public override void DoUpdate()
		{
			UpdateLoad(ref m_async_func);
		}

		public override void Sleep()
		{
			m_caption.Off();
			m_gui.Off();
		}

		public override void Resume()
		{
			m_caption.In();
			m_gui.In();
		}

		public override void PushBackKey()
		{
			if (!GameManager.Instance.LoadingInfo && PermitBtnTouch())
			{
				Leave();
			}
		}

		public override void Release()
		{
			OffPanels(m_caption, m_gui);
		}

		public override void DoFinalize()
		{
			DeletePanels(m_gui, m_caption);
		}

		private IEnumerator AsyncDataLoad()
		{
			GameManager.Instance.LoadingInfo = true;
			while (m_protocol.IsRun())
			{
				yield return null;
			}
			while (!m_gui.IsReady() || !m_caption.IsReady() || !IsReady())
			{
				yield return null;
			}
			m_caption.ChangeText(GetMessage("T_Party", "party_menu_book"));
			if (m_protocol.GetResponseCode() != 0)
			{
				// The session has shown the error; the book closes.
				GameManager.Instance.LoadingInfo = false;
				Leave();
				yield break;
			}
			// A row of the monster table is a book number (the monster id less its prefix) and
			// holds its monster id in m_no; rows with none are gaps.
			ExcelDataStructure.stMonsterList[] table = GetGlobal().MonsterTable;
			List<int> rows = new List<int>();
			for (int row = 0; row < table.Length; row++)
			{
				if (table[row].m_no == 0)
				{
					continue;
				}
				clQGuiCharaIconButton button = new clQGuiCharaIconButton();
				button.Load();
				m_buttons.Add(button);
				rows.Add(row);
			}
			foreach (clQGuiCharaIconButton button in m_buttons)
			{
				while (!button.IsReady())
				{
					yield return null;
				}
			}
			for (int i = 0; i < m_buttons.Count; i++)
			{
				clQGuiCharaIconButton button = m_buttons[i];
				ExcelDataStructure.stMonsterList data = table[rows[i]];
				button.SetNo(rows[i]);
				if (IsMet(rows[i]))
				{
					button.SetCharacter((int)data.m_no);
					button.SetName(GetMessage("Monster_name", GetStringFromBytes(data.m_name_msg_id)));
				}
				else
				{
					button.SetUnknown();
					button.SetName(GetMessage("T_Party", "party_book_unknown"));
				}
				button.In();
				m_gui.AddButton(button);
			}
			m_gui.SetListNum(GetMessage("T_Party", "party_book_num", m_protocol.response_.GetMonsterNum, m_buttons.Count));
			m_gui.In();
			m_caption.In();
			GameManager.Instance.LoadingInfo = false;
		}

		/// <summary>
		/// Whether the book number has been met: bit (no - 1) of the bit list, counted from the low
		/// bit of the first word, BITS_PER_WORD numbers a word.
		/// </summary>
		private bool IsMet(int no)
		{
			List<long> bits = m_protocol.response_.BitList;
			int word = (no - 1) / BITS_PER_WORD;
			if (no < 1 || word >= bits.Count)
			{
				return false;
			}
			return ((bits[word] >> ((no - 1) % BITS_PER_WORD)) & 1L) != 0;
		}
	}
}
