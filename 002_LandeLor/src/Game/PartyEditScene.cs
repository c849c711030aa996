using System;
using System.Collections;
using System.Collections.Generic;
using LanbeTix.Gfx;
using LandeLor.Core;
using LandeLor.Game.Common;

namespace LandeLor.Game
{
	/// <summary>
	/// Party edit: the parties of PartySelectList, one at a time (the list's previous and next
	/// buttons change it, and the one shown becomes the current party). Each slot shows its
	/// member and its two supports; a tap opens PartyEditCharaSelectScene for that place, a hold
	/// the detail of who is there. The first commit has no command that saves a party, so the
	/// edit stays in this scene.
	/// </summary>
	public class PartyEditScene : LocalSceneBase
	{
		// Panels a slot takes in the list: its member, then its two supports.
		private const int PANELS_PER_SLOT = 3;

		private class ListButtonDelegate : InputDelegate
		{
			public ListButtonDelegate(MainSceneBase parent) : base(parent) { }

			public override bool AnimeEndFunc(params object[] param)
			{
				PartyEditScene scene = (PartyEditScene)ParentScene;
				int index = int.Parse(param[0].ToString());
				if (index == clQGuiCharaList.BTN_PREV)
				{
					scene.ChangeDeck(-1);
				}
				else if (index == clQGuiCharaList.BTN_NEXT)
				{
					scene.ChangeDeck(1);
				}
				return false;
			}
		}

		private class PanelButtonDelegate : InputDelegate
		{
			// Set by a hold, so the end of that touch is not taken for a tap.
			private bool m_held;

			public PanelButtonDelegate(MainSceneBase parent) : base(parent) { }

			public override bool HoldFunc(params object[] param)
			{
				m_held = true;
				((PartyEditScene)ParentScene).ShowDetail(int.Parse(param[0].ToString()));
				return false;
			}

			public override bool AnimeEndFunc(params object[] param)
			{
				if (!m_held)
				{
					((PartyEditScene)ParentScene).SelectPlace(int.Parse(param[0].ToString()));
				}
				m_held = false;
				return false;
			}
		}

		private clQGuiMenuCaption m_caption;
		private clQGuiCharaList m_gui;
		private List<clQGuiCharaListPanel> m_panels = new List<clQGuiCharaListPanel>();
		private List<Deck> m_decks = new List<Deck>();
		private int m_deck_index;
		private Net.PartySelectList m_protocol;
		private IEnumerator m_async_func;
		private IEnumerator m_popup_func;

		public PartyEditScene(LocalSceneList parent) : base(parent)
		{
		}

		public override void DoAwake()
		{
			m_caption = new clQGuiMenuCaption(PostRenderManager.emGuiLayer.POPUP4);
			m_caption.SetDelegate(new LeaveDelegate(this));
			m_gui = new clQGuiCharaList(clQGuiCharaList.ListType.eParty, PostRenderManager.emGuiLayer.DEFAULT);
			m_gui.SetDelegate(new ListButtonDelegate(this));
			m_gui.SetEnableButton(clQGuiCharaList.BTN_SORT, false);
			m_gui.SetEnableButton(clQGuiCharaList.BTN_PREV, true);
			m_gui.SetEnableButton(clQGuiCharaList.BTN_NEXT, true);
			m_caption.Load();
			m_gui.Load();
			InitializeCommonGui();
			m_protocol = new Net.PartySelectList();
			m_protocol.Send();
			m_async_func = AsyncDataLoad();
		}

		public override void DoUpdate()
		{
			if (UpdateLoad(ref m_async_func))
			{
				Step(ref m_popup_func);
				Step(ref m_async_func);
			}
		}

		public override void Sleep()
		{
			m_caption.Off();
			m_gui.Off();
		}

		/// <summary>Back from the choice: the slots are shown again as the choice left them.</summary>
		public override void Resume()
		{
			m_caption.In();
			m_gui.In();
			m_async_func = AsyncShowDeck();
		}

		public override void PushBackKey()
		{
			if (!GameManager.Instance.LoadingInfo && PermitBtnTouch() && !IsBusy())
			{
				Leave();
			}
		}

		public override void Leave()
		{
			if (GetPopupWindow1() != null)
			{
				GetPopupWindow1().Out();
			}
			Release();
			Parent.PopScene();
		}

		public override void Release()
		{
			OffPanels(m_caption, m_gui);
		}

		public override void DoFinalize()
		{
			DeletePanels(m_gui, m_caption);
		}

		private bool IsBusy()
		{
			return m_async_func != null || m_popup_func != null;
		}

		private IEnumerator AsyncDataLoad()
		{
			GameManager.Instance.LoadingInfo = true;
			while (m_protocol.IsRun())
			{
				yield return null;
			}
			if (m_protocol.GetResponseCode() != 0)
			{
				GameManager.Instance.LoadingInfo = false;
				Leave();
				yield break;
			}
			foreach (Net.SelectPartyInfo party in m_protocol.response_.PartyInfoList)
			{
				m_decks.Add(CreateDeck(party));
			}
			if (m_decks.Count == 0)
			{
				m_decks.Add(new Deck());
			}
			m_deck_index = Math.Min(GetSaveDataInstance().CurrentPartyNo - 1, m_decks.Count - 1);
			while (!m_gui.IsReady() || !m_caption.IsReady() || !IsReady())
			{
				yield return null;
			}
			m_caption.ChangeText(GetMessage("T_Party", "party_menu_edit"));
			IEnumerator show = AsyncShowDeck();
			while (show.MoveNext())
			{
				yield return null;
			}
			m_gui.In();
			m_caption.In();
			GameManager.Instance.LoadingInfo = false;
		}

		/// <summary>
		/// A party of the reply as a deck: Pos is the slot from 1, SupNo 0 the member and 1 or 2
		/// its supports; an empty place has no unique id.
		/// </summary>
		private Deck CreateDeck(Net.SelectPartyInfo party)
		{
			Deck deck = new Deck();
			foreach (Net.PosInfo pos in party.PosInfoList)
			{
				int slot = (int)pos.Pos - 1;
				int sup = (int)pos.SupNo;
				if (pos.UniqueId == 0 || slot < 0 || slot >= deck.Cards.Length || sup < 0 || sup >= PANELS_PER_SLOT)
				{
					continue;
				}
				Card card = new Card();
				card.Data = new CardData();
				card.Data.SetDefaultData((int)pos.MonsterId, (int)pos.Lv);
				card.Data.ID = (int)pos.MonsterId;
				card.Data.UniqueID = (int)pos.UniqueId;
				card.Data.Lv = (int)pos.Lv;
				card.Data.HP = (int)pos.Hp;
				card.Data.STR = (int)pos.Atc;
				if (pos.ability_1 > 0)
				{
					card.Data.AbilityID = (int)pos.ability_1;
				}
				if (sup == 0)
				{
					deck.Cards[slot].MainCard = card;
				}
				else
				{
					deck.Cards[slot].SupportCard[sup - 1] = card;
				}
			}
			return deck;
		}

		// Builds the panels of the party shown.
		private IEnumerator AsyncShowDeck()
		{
			Deck deck = m_decks[m_deck_index];
			m_gui.ClearPanel();
			m_panels.Clear();
			PanelButtonDelegate input = new PanelButtonDelegate(this);
			for (int i = 0; i < deck.Cards.Length * PANELS_PER_SLOT; i++)
			{
				clQGuiCharaList.ListType type = (i % PANELS_PER_SLOT == 0) ? clQGuiCharaList.ListType.eParty : clQGuiCharaList.ListType.eAbility;
				clQGuiCharaListPanel panel = new clQGuiCharaListPanel(null, type, PostRenderManager.emGuiLayer.DEFAULT);
				panel.Load();
				panel.SetDelegate(input);
				panel.PanelID = i;
				m_panels.Add(panel);
			}
			foreach (clQGuiCharaListPanel panel in m_panels)
			{
				while (!panel.IsReady())
				{
					yield return null;
				}
			}
			for (int i = 0; i < m_panels.Count; i++)
			{
				clQGuiCharaListPanel panel = m_panels[i];
				Card card = GetPlace(deck, i);
				panel.Icon.ClearDispStyle();
				panel.In();
				if (card == null)
				{
					panel.HideIconData();
					panel.HideParamIcon();
					panel.SetAbilityText(GetMessage("T_Party", "party_org_empty"));
				}
				else
				{
					CardData info = card.Data;
					panel.SetTexture(info.ID);
					panel.SetRarity(info.Rarity);
					panel.SetFavorite(info.Favorite == 1);
					panel.Icon.SetViewStatus(info.Rarity, info.Lv, info.HP, info.STR, info.Cost);
					panel.Icon.SetViewAnimeKind(4, 1);
					int ability = GetAbilityId(info, i % PANELS_PER_SLOT);
					panel.SetAbilityText((ability > 0) ? GetMessage("Ab_name", "ab_id_" + ability) : string.Empty);
				}
				m_gui.AddPanel(panel);
			}
			m_gui.SetListNum(GetMessage("T_Party", "party_org_party_no", m_deck_index + 1, m_decks.Count));
			m_gui.SetCostNum(GetMessage("T_Party", "party_org_partycost", GetDeckCost(deck), GetMaxCost()));
		}

		// The card at a panel's place: the slot's member, or one of its supports.
		private static Card GetPlace(Deck deck, int panel_id)
		{
			int slot = panel_id / PANELS_PER_SLOT;
			int sup = panel_id % PANELS_PER_SLOT;
			return (sup == 0) ? deck.Cards[slot].MainCard : deck.Cards[slot].SupportCard[sup - 1];
		}

		// A member shows its own ability; a support the one it lends, from its slot 2 or 3
		// ability as the select scene's detail reads them.
		private int GetAbilityId(CardData info, int place)
		{
			switch (place)
			{
			case 1:
				return (int)GetGlobal().GetExcelMonsterData(info.ID).m_slot2_ability_id;
			case 2:
				return (int)GetGlobal().GetExcelMonsterData(info.ID).m_slot3_ability_id;
			default:
				return info.AbilityID;
			}
		}

		// Members count their cost, supports their support cost.
		private static int GetDeckCost(Deck deck)
		{
			int cost = 0;
			for (int i = 0; i < deck.Cards.Length; i++)
			{
				if (deck.Cards[i].MainCard != null)
				{
					cost += deck.Cards[i].MainCard.Data.Cost;
				}
				for (int j = 0; j < PANELS_PER_SLOT - 1; j++)
				{
					if (deck.Cards[i].SupportCard[j] != null)
					{
						cost += deck.Cards[i].SupportCard[j].Data.AbilityCost;
					}
				}
			}
			return cost;
		}

		private int GetMaxCost()
		{
			return GetGlobal().PlayerInfo.CostMax;
		}

		private void ChangeDeck(int dir)
		{
			if (IsBusy())
			{
				return;
			}
			m_deck_index = (m_deck_index + dir + m_decks.Count) % m_decks.Count;
			GetSaveDataInstance().CurrentPartyNo = m_deck_index + 1;
			GetSaveDataInstance().Export();
			m_async_func = AsyncShowDeck();
		}

		/// <summary>
		/// Opens the choice for a place: a member for a slot (members fill the slots from the
		/// first, so a later empty slot takes the first empty one), or a support for a slot that
		/// has a member.
		/// </summary>
		private void SelectPlace(int panel_id)
		{
			if (IsBusy())
			{
				return;
			}
			Deck deck = m_decks[m_deck_index];
			int slot = panel_id / PANELS_PER_SLOT;
			int sup = panel_id % PANELS_PER_SLOT - 1;
			PartyEditCharaSelectScene scene;
			if (sup < 0)
			{
				slot = Math.Min(slot, GetFirstEmptySlot(deck));
				Card main = deck.Cards[slot].MainCard;
				scene = new PartyEditCharaSelectScene(Parent, clQGuiCharaList.ListType.eParty);
				scene.EditCard = main;
				scene.EditCost = (main != null) ? main.Data.Cost : 0;
				// A party keeps at least one member.
				scene.IsRemove = (main != null && GetMemberNum(deck) > 1);
			}
			else
			{
				Card main = deck.Cards[slot].MainCard;
				if (main == null)
				{
					GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_CANCEL, false);
					m_popup_func = PopupMessage(GetMessage("T_Party", "party_org_cmn_slot"), null);
					return;
				}
				Card support = deck.Cards[slot].SupportCard[sup];
				scene = new PartyEditCharaSelectScene(Parent, clQGuiCharaList.ListType.eAbility);
				scene.EditCard = main;
				scene.AbilityIndex = sup;
				scene.AbilityCost = (support != null) ? support.Data.AbilityCost : 0;
				scene.IsRemove = (support != null);
			}
			GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER, false);
			scene.EditDeck = deck;
			scene.CardIndex = slot;
			scene.DeckIndex = m_deck_index;
			scene.NowSetCost = GetDeckCost(deck);
			scene.MaxCost = GetMaxCost();
			Parent.PushScene(scene);
		}

		private static int GetFirstEmptySlot(Deck deck)
		{
			for (int i = 0; i < deck.Cards.Length; i++)
			{
				if (deck.Cards[i].MainCard == null)
				{
					return i;
				}
			}
			return deck.Cards.Length - 1;
		}

		private static int GetMemberNum(Deck deck)
		{
			int num = 0;
			for (int i = 0; i < deck.Cards.Length; i++)
			{
				if (deck.Cards[i].MainCard != null)
				{
					num++;
				}
			}
			return num;
		}

		private void ShowDetail(int panel_id)
		{
			Card card = GetPlace(m_decks[m_deck_index], panel_id);
			if (card == null || IsBusy())
			{
				return;
			}
			GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER, false);
			GetGlobal().InfomationCard = card.Data;
			CharaDetailScene scene = new CharaDetailScene(Parent, true, true);
			scene.SetShowAbilityPanel(true, m_deck_index + 1);
			Parent.PushScene(scene);
		}
	}
}
