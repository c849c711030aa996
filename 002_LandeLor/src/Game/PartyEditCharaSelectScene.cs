/*
 * Shows the player's owned monsters so one can be picked either as the main card of a deck slot
 * (party list) or as a support card in one of that slot's two ability slots (ability list), and
 * writes the choice into the deck being edited. DoAwake builds the GUI and creates the
 * AsyncDataLoad coroutine, and DoUpdate advances it frame by frame, then runs popups, the tutorial
 * and paged loads whenever the list is scrolled to its end. Every loaded monster becomes a
 * PossessionData in Charas and ViewChara and a panel in m_panels at the same index, which is also
 * the panel's PanelID. The nested delegates turn touches into calls back on the scene: a tap
 * checks the rules, edits EditDeck and calls Leave, while a hold pushes a detail scene. The caller
 * has to set EditDeck, CardIndex, the cost properties and, for the ability list, EditCard and
 * AbilityIndex before the scene awakes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LandeLor.Core;
using LandeLor.Game.Common;

namespace LandeLor.Game
{
	/// <summary>
	/// In ability mode DoAwake reads EditCard.Data.Attribute and the tap handler reads the main
	/// card at CardIndex, so both must be non-null before this scene is pushed with the ability
	/// list type.
	/// </summary>
	public class PartyEditCharaSelectScene : LocalSceneBase
	{
		/// <summary>
		/// The order of these members is the index into the seven messages built in
		/// PopupErrorDialog, so adding or reordering a member means changing that array in step.
		/// </summary>
		public enum eErrorType
		{
			eType_Lack_Level,
			eType_Deffierence_Attr,
			eType_CostOver_Ability,
			eType_CostOver_Party,
			eType_NotOpen,
			eType_DefaultAbility,
			eType_UseParty
		}

		/// <summary>
		/// Caption button handler: when its animation ends the scene is left as it is, with no deck
		/// change.
		/// </summary>
		private class CaptionButtonDelegate : InputDelegate
		{
			public CaptionButtonDelegate(MainSceneBase parent)
				: base(parent)
			{
			}

			/// <summary>
			/// Leave both releases the GUI and pops this scene from the parent list.
			/// </summary>
			public override bool AnimeEndFunc(params object[] param)
			{
				LocalSceneBase localSceneBase = (LocalSceneBase)base.ParentScene;
				localSceneBase.Leave();
				return false;
			}
		}

		/// <summary>
		/// Handles the list's own buttons, and only button 0 (the sort button) does anything beyond
		/// playing a sound.
		/// </summary>
		private class ListButtonDelegate : InputDelegate
		{
			public ListButtonDelegate(MainSceneBase parent)
				: base(parent)
			{
			}

			/// <summary>
			/// Touch checks on the main menu are turned off while the finger leaves the button and
			/// turned back on when the animation ends, so each off call here is paired with the on
			/// call below.
			/// </summary>
			public override bool OffEdgeFunc(params object[] param)
			{
				LanbeTix.Singleton<BelratorGlobal>.Instance.SetMainMenuEnableTouchCheck(false);
				return false;
			}

			public override bool AnimeEndFunc(params object[] param)
			{
				LanbeTix.Singleton<BelratorGlobal>.Instance.SetMainMenuEnableTouchCheck(true);
				if (param.Length >= 1)
				{
					PartyEditCharaSelectScene partyEditCharaSelectScene = (PartyEditCharaSelectScene)base.ParentScene;
					// The button index comes in as a boxed value and is read from its string form,
					// so any value whose ToString is an integer works.
					int button_index = int.Parse(param[0].ToString());
					GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER, false);
					if (button_index == 0)
					{
						partyEditCharaSelectScene.SortPopupOpen();
					}
				}
				return false;
			}
		}

		/// <summary>
		/// A tap shows as AnimeEndFunc and selects a monster; a hold shows as HoldFunc and opens
		/// its details. One delegate instance is made per panel, so the is_ending flag is tracked
		/// per panel.
		/// </summary>
		private class PanelButtonDelegate : InputDelegate
		{
			private const int HOLD_TIME = 1;

			private float hold_elapsed;

			/// <summary>
			/// True by default; HoldFunc sets it false so the release that follows a hold does not
			/// also count as a tap.
			/// </summary>
			private bool is_ending = true;

			public PanelButtonDelegate(MainSceneBase parent)
				: base(parent)
			{
			}

			public override bool HoldFunc(params object[] param)
			{
				// Panel indexes match ViewChara indexes because every loader adds the list entry
				// and its panel in the same order.
				int panel_index = int.Parse(param[0].ToString());
				PartyEditCharaSelectScene partyEditCharaSelectScene = (PartyEditCharaSelectScene)base.ParentScene;
				CardData info = partyEditCharaSelectScene.ViewChara[panel_index]._info;
				// ID -1 is the remove entry, which has no details to show.
				if (info.ID == -1)
				{
					return false;
				}
				GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER, false);
				// When the held monster is the current main card of the slot being edited, the
				// abilities of its two support cards are written into info.AddAbility so the
				// detail screen can show them: support 0 gives its m_slot2_ability_id, support 1
				// its m_slot3_ability_id. This changes the shared info object in ViewChara itself.
				if (partyEditCharaSelectScene.EditDeck.Cards[partyEditCharaSelectScene.CardIndex].MainCard != null && info.UniqueID == partyEditCharaSelectScene.EditDeck.Cards[partyEditCharaSelectScene.CardIndex].MainCard.Data.UniqueID)
				{
					if (partyEditCharaSelectScene.EditDeck.Cards[partyEditCharaSelectScene.CardIndex].SupportCard[0] != null)
					{
						int id = partyEditCharaSelectScene.EditDeck.Cards[partyEditCharaSelectScene.CardIndex].SupportCard[0].Data.ID;
						info.AddAbility[0].AbilityID = (int)LanbeTix.Singleton<BelratorGlobal>.Instance.GetExcelMonsterData(id).m_slot2_ability_id;
						info.AddAbility[0].MonsterID = id;
					}
					if (partyEditCharaSelectScene.EditDeck.Cards[partyEditCharaSelectScene.CardIndex].SupportCard[1] != null)
					{
						int id = partyEditCharaSelectScene.EditDeck.Cards[partyEditCharaSelectScene.CardIndex].SupportCard[1].Data.ID;
						info.AddAbility[1].AbilityID = (int)LanbeTix.Singleton<BelratorGlobal>.Instance.GetExcelMonsterData(id).m_slot3_ability_id;
						info.AddAbility[1].MonsterID = id;
					}
				}
				// The detail scene reads the monster to show from this global; DeckIndex is passed
				// one-based.
				LanbeTix.Singleton<BelratorGlobal>.Instance.InfomationCard = info;
				CharaDetailScene charaDetailScene = new CharaDetailScene(partyEditCharaSelectScene.Parent, true, true);
				charaDetailScene.SetShowAbilityPanel(true, partyEditCharaSelectScene.DeckIndex + 1);
				partyEditCharaSelectScene.Parent.PushScene(charaDetailScene);
				hold_elapsed = 0f;
				// Swallows the AnimeEndFunc that comes after this hold; AnimeEndFunc puts the flag
				// back.
				is_ending = false;
				return false;
			}

			public override bool AnimeEndFunc(params object[] param)
			{
				// When false, this animation end belongs to a hold that already opened a detail
				// scene, so nothing is selected.
				if (is_ending)
				{
					int panel_index = int.Parse(param[0].ToString());
					PartyEditCharaSelectScene partyEditCharaSelectScene = (PartyEditCharaSelectScene)base.ParentScene;
					CardData info = partyEditCharaSelectScene.ViewChara[panel_index]._info;
					// The remove entry was tapped, so the current selection is cleared instead of
					// being set.
					if (info.ID == -1)
					{
						GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_CANCEL, false);
						if (partyEditCharaSelectScene.Type == clQGuiCharaList.ListType.eParty)
						{
							LanbeTix.Singleton<BelratorGlobal>.Instance.InfomationCard = null;
							// In the party list the slot is removed and later slots move one step
							// forward with their supports. With 5 slots and CardIndex 1, slots 2,
							// 3 and 4 move to 1, 2 and 3, and slot 4 is emptied, so the filled
							// slots stay packed at the front.
							for (int i = partyEditCharaSelectScene.CardIndex; i < partyEditCharaSelectScene.EditDeck.Cards.Length - 1; i++)
							{
								partyEditCharaSelectScene.EditDeck.Cards[i].MainCard = partyEditCharaSelectScene.EditDeck.Cards[i + 1].MainCard;
								partyEditCharaSelectScene.EditDeck.Cards[i].SupportCard[0] = partyEditCharaSelectScene.EditDeck.Cards[i + 1].SupportCard[0];
								partyEditCharaSelectScene.EditDeck.Cards[i].SupportCard[1] = partyEditCharaSelectScene.EditDeck.Cards[i + 1].SupportCard[1];
							}
							partyEditCharaSelectScene.EditDeck.Cards[partyEditCharaSelectScene.EditDeck.Cards.Length - 1].MainCard = null;
							partyEditCharaSelectScene.EditDeck.Cards[partyEditCharaSelectScene.EditDeck.Cards.Length - 1].SupportCard[0] = null;
							partyEditCharaSelectScene.EditDeck.Cards[partyEditCharaSelectScene.EditDeck.Cards.Length - 1].SupportCard[1] = null;
						}
						else
						{
							// In the ability list only the one support slot being edited is
							// cleared; the main card stays.
							partyEditCharaSelectScene.EditDeck.Cards[partyEditCharaSelectScene.CardIndex].SupportCard[partyEditCharaSelectScene.AbilityIndex] = null;
						}
						partyEditCharaSelectScene.Leave();
					}
					else
					{
						GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER, false);
						// The deck gets a new CardData filled from info instead of info itself,
						// because pooled PossessionData entries are written over by later loads.
						Card card = new Card();
						card.Data = new CardData();
						card.Data.Copy(info);
						if (partyEditCharaSelectScene.Type == clQGuiCharaList.ListType.eParty)
						{
							// Checked in this order: a monster already used as a main or support
							// card is refused before the cost is looked at.
							if (partyEditCharaSelectScene.EditDeck.IsInParty(info.UniqueID) || partyEditCharaSelectScene.EditDeck.IsInSupport(info.UniqueID))
							{
								partyEditCharaSelectScene.AwakeErrorDialog(eErrorType.eType_UseParty);
							}
							else if (partyEditCharaSelectScene.NowSetCost + card.Data.Cost - partyEditCharaSelectScene.EditCost > partyEditCharaSelectScene.MaxCost)
							{
								// The cost swaps out EditCost, the cost of the card now in the
								// slot. With NowSetCost 40, EditCost 10, a new cost of 15 and
								// MaxCost 45, the total is 45, which is not above 45, so the
								// change is allowed.
								partyEditCharaSelectScene.AwakeErrorDialog(eErrorType.eType_CostOver_Party);
							}
							else
							{
								LanbeTix.Singleton<BelratorGlobal>.Instance.InfomationCard = info;
								// A new main card starts with both support slots empty.
								partyEditCharaSelectScene.EditDeck.Cards[partyEditCharaSelectScene.CardIndex].MainCard = card;
								partyEditCharaSelectScene.EditDeck.Cards[partyEditCharaSelectScene.CardIndex].SupportCard[0] = null;
								partyEditCharaSelectScene.EditDeck.Cards[partyEditCharaSelectScene.CardIndex].SupportCard[1] = null;
								partyEditCharaSelectScene.Leave();
							}
						}
						else if (partyEditCharaSelectScene.EditDeck.IsInParty(card.Data.UniqueID))
						{
							// Ability-list checks run in order: used as a main card, attribute
							// different from the slot's main card, level below max, ability cost
							// over the limit, and then use in another slot, which asks for
							// confirmation.
							partyEditCharaSelectScene.AwakeErrorDialog(eErrorType.eType_UseParty);
						}
						else if (partyEditCharaSelectScene.EditDeck.Cards[partyEditCharaSelectScene.CardIndex].MainCard.Data.Attribute != card.Data.Attribute)
						{
							partyEditCharaSelectScene.AwakeErrorDialog(eErrorType.eType_Deffierence_Attr);
						}
						else if (card.Data.Lv < card.Data.MaxLv)
						{
							// Only a monster at its maximum level can be used as a support.
							partyEditCharaSelectScene.AwakeErrorDialog(eErrorType.eType_Lack_Level);
						}
						else
						{
							int ability_cost = card.Data.AbilityCost;
							// AbilityCost is the cost of the support now in the slot, so it is
							// swapped out the same way EditCost is for main cards.
							if (partyEditCharaSelectScene.NowSetCost + ability_cost - partyEditCharaSelectScene.AbilityCost > partyEditCharaSelectScene.MaxCost)
							{
								partyEditCharaSelectScene.AwakeErrorDialog(eErrorType.eType_CostOver_Ability);
							}
							else
							{
								bool is_in_other_slot = false;
								int index = -1;
								int slot = -1;
								// Both slots of the card being edited are skipped, so only a
								// support attached to another deck slot leads to the move
								// confirmation; the first match found is used.
								for (int j = 0; j < partyEditCharaSelectScene.EditDeck.Cards.Length; j++)
								{
									if (j != partyEditCharaSelectScene.CardIndex)
									{
										if (partyEditCharaSelectScene.EditDeck.Cards[j].SupportCard[0] != null && partyEditCharaSelectScene.EditDeck.Cards[j].SupportCard[0].Data.UniqueID == card.Data.UniqueID)
										{
											is_in_other_slot = true;
											index = j;
											slot = 0;
											break;
										}
										if (partyEditCharaSelectScene.EditDeck.Cards[j].SupportCard[1] != null && partyEditCharaSelectScene.EditDeck.Cards[j].SupportCard[1].Data.UniqueID == card.Data.UniqueID)
										{
											is_in_other_slot = true;
											index = j;
											slot = 1;
											break;
										}
									}
								}
								if (is_in_other_slot)
								{
									// Moving is left to PopupConfirmDialog, which clears the other
									// slot only if the player agrees.
									partyEditCharaSelectScene.AwakeConfirmDialog(panel_index, index, slot);
								}
								else
								{
									GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER, false);
									partyEditCharaSelectScene.EditDeck.Cards[partyEditCharaSelectScene.CardIndex].SupportCard[partyEditCharaSelectScene.AbilityIndex] = card;
									partyEditCharaSelectScene.Leave();
								}
							}
						}
					}
				}
				// Reset after every animation end, so only the one release that follows a hold is
				// skipped.
				is_ending = true;
				return false;
			}
		}

		private class SortButtonDelegate : InputDelegate
		{
			public SortButtonDelegate(MainSceneBase parent)
				: base(parent)
			{
			}

			public override bool AnimeEndFunc(params object[] param)
			{
				PartyEditCharaSelectScene partyEditCharaSelectScene = (PartyEditCharaSelectScene)base.ParentScene;
				// param[0] is the sort type and param[1] the refine type, both read from their
				// string forms and cast to the enums.
				int sort = int.Parse(param[0].ToString());
				int refine = int.Parse(param[1].ToString());
				GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER, false);
				partyEditCharaSelectScene.DoSort((clSortMonster.SortType)sort, (clRefineMonster.RefineType)refine);
				// The popup closes right after DoSort has set up the new loading coroutine, before
				// the coroutine runs.
				partyEditCharaSelectScene.SortPopupClose();
				return false;
			}
		}

		private clQGuiMenuCaption m_caption;

		private clQGuiCharaList m_gui;

		private clQGuiBackGroundOverlay m_qgui_overlay_sort;

		private clQGuiSortPopWin m_sort;

		private Deck m_deck;

		private Card m_SetCard;

		/// <summary>
		/// Every monster loaded so far, including the remove entry when there is one; the local
		/// sort filters and orders from this list.
		/// </summary>
		private List<PossessionData> m_charas;

		/// <summary>
		/// What the list shows now; index i here matches m_panels[i] and the tapped panel's
		/// PanelID.
		/// </summary>
		private List<PossessionData> m_view_charas;

		private List<clQGuiCharaListPanel> m_panels;

		private List<clQGuiCharaIconButton> m_buttons;

		/// <summary>
		/// Total the server reported for the current filter; paging goes on while the count is
		/// below this.
		/// </summary>
		private int m_monster_max;

		/// <summary>
		/// Number of server entries consumed so far, including ones skipped from display, so it can
		/// be sent back as the paging base position.
		/// </summary>
		private int m_monster_count;

		/// <summary>
		/// Total from the first load only; equal to m_monster_count once every monster has been
		/// fetched.
		/// </summary>
		private int m_all_monsters;

		/// <summary>
		/// Chooses between sorting locally (all fetched) and asking the server again in DoSort.
		/// </summary>
		private bool m_is_all_get;

		private bool m_is_except;

		/// <summary>
		/// Filter values sent to the server as Select; one value means a single refine filter.
		/// </summary>
		private List<long> m_select_type;

		private long m_sort_type;

		/// <summary>
		/// Loading coroutine that DoUpdate advances once per frame; replacing it drops the one in
		/// progress.
		/// </summary>
		private IEnumerator m_async_func;

		/// <summary>
		/// Dialog coroutine; only one runs at a time, since the Awake calls refuse to start while
		/// it is set.
		/// </summary>
		private IEnumerator m_popup_func;

		/// <summary>
		/// Shared global entries reused instead of new objects when the device is not a cheap one;
		/// they are indexed by panel index, so the pool has to be at least as long as the list.
		/// </summary>
		private List<PossessionData> DataPool;

		public List<PossessionData> Charas
		{
			get
			{
				return m_charas;
			}
		}

		public List<PossessionData> ViewChara
		{
			get
			{
				return m_view_charas;
			}
		}

		public clQGuiCharaList.ListType Type { get; set; }

		public IEnumerator AsyncFunc
		{
			get
			{
				return m_async_func;
			}
			set
			{
				m_async_func = value;
			}
		}

		public float Hold_Erapsed { get; set; }

		public int DeckIndex { get; set; }

		public int CardIndex { get; set; }

		public Deck EditDeck
		{
			get
			{
				return m_deck;
			}
			set
			{
				m_deck = value;
			}
		}

		public Card EditCard
		{
			get
			{
				return m_SetCard;
			}
			set
			{
				m_SetCard = value;
			}
		}

		/// <summary>
		/// Cost of the main card now in the edited slot, taken back out in party cost checks.
		/// </summary>
		public int EditCost { get; set; }

		public int AbilityIndex { get; set; }

		/// <summary>
		/// Cost of the support now in the edited ability slot, taken back out in ability cost
		/// checks.
		/// </summary>
		public int AbilityCost { get; set; }

		/// <summary>
		/// When set, the first entry is an ID -1 remove entry that clears the slot when tapped.
		/// </summary>
		public bool IsRemove { get; set; }

		/// <summary>
		/// Total cost of the deck as it stands, shown next to MaxCost in the cost label.
		/// </summary>
		public int NowSetCost { get; set; }

		public int MaxCost { get; set; }

		public clQGuiSortPopWin SortPopup
		{
			get
			{
				return m_sort;
			}
		}

		public PartyEditCharaSelectScene(LocalSceneList parent, clQGuiCharaList.ListType type = clQGuiCharaList.ListType.eParty)
			: base(parent)
		{
			Type = type;
			// Read once here; the loaders write into these entries in place.
			DataPool = LanbeTix.Singleton<BelratorGlobal>.Instance.PossessionList;
		}

		/// <summary>
		/// Builds and loads the GUI pieces and sets the filter. Nothing is fetched here: the
		/// AsyncDataLoad coroutine is only created, and DoUpdate advances it.
		/// </summary>
		public override void DoAwake()
		{
			m_caption = new clQGuiMenuCaption(LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP3);
			m_gui = new clQGuiCharaList(Type, LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
			m_sort = new clQGuiSortPopWin(LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP5);
			m_qgui_overlay_sort = new clQGuiBackGroundOverlay(LanbeTix.Gfx.PostRenderManager.emGuiLayer.POPUP3);
			m_caption.SetDelegate(new CaptionButtonDelegate(this));
			m_gui.SetDelegate(new ListButtonDelegate(this));
			m_sort.SetDelegate(new SortButtonDelegate(this));
			InitializeCommonGui();
			m_charas = new List<PossessionData>();
			m_view_charas = new List<PossessionData>();
			m_panels = new List<clQGuiCharaListPanel>();
			m_caption.Load();
			m_gui.Load();
			m_sort.Load();
			m_qgui_overlay_sort.Load();
			// The list delegate is set once more after Load.
			m_gui.SetDelegate(new ListButtonDelegate(this));
			m_select_type = new List<long>();
			if (Type == clQGuiCharaList.ListType.eAbility)
			{
				// In the ability list only monsters with the main card's attribute are asked for;
				// the attribute goes through byte before widening to long.
				m_select_type.Add((byte)EditCard.Data.Attribute);
			}
			else
			{
				// The party list asks for the four fixed values 1, 2, 3 and 8, the same set DoSort
				// uses for the all refine.
				m_select_type.Add(1L);
				m_select_type.Add(2L);
				m_select_type.Add(3L);
				m_select_type.Add(8L);
			}
			// Restores the sort chosen last time; DoSort writes it back to save data.
			m_sort_type = LanbeTix.Singleton<clSaveData>.Instance.EditSortType;
			m_async_func = AsyncDataLoad();
			LanbeTix.Singleton<BelratorGlobal>.Instance.BeginCharaIconData();
			if (Type == clQGuiCharaList.ListType.eParty)
			{
				// The tutorial runs only for the party list, and DoUpdate starts it only after
				// loading is done.
				CreateTutorialParam();
			}
		}

		/// <summary>
		/// Awake runs the first load until it ends, then allows touch. Update always advances a
		/// popup, and besides it runs only one of the following: a load, the tutorial, or the check
		/// for paging.
		/// </summary>
		public override void DoUpdate()
		{
			switch (SceneState)
			{
			case STATE.eState_Awake:
				// With no coroutine yet, DoAwake is called to create one.
				if (m_async_func == null)
				{
					DoAwake();
				}
				else if (!m_async_func.MoveNext())
				{
					SetPermitBtnTouch(true);
					SceneState = STATE.eState_Update;
				}
				break;
			case STATE.eState_Update:
				if (m_popup_func != null && !m_popup_func.MoveNext())
				{
					m_popup_func = null;
				}
				if (m_async_func != null)
				{
					if (!m_async_func.MoveNext())
					{
						m_async_func = null;
					}
				}
				else if (m_tuto_func != null)
				{
					if (!m_tuto_func.MoveNext())
					{
						m_tuto_func = null;
					}
				}
				else
				{
					// Recomputed only while idle, so DoSort sees the state as of the last finished
					// load.
					m_is_all_get = (m_all_monsters == m_monster_count);
					// With 120 monsters reported and 60 consumed, reaching the scroll limit asks
					// for the next page from position 60.
					if (m_gui.IsScrollLimit() && m_monster_max > m_monster_count)
					{
						m_async_func = AsyncDataLoad_More(m_monster_count);
					}
				}
				break;
			}
		}

		/// <summary>
		/// Called when another scene such as the detail view is pushed above this one.
		/// </summary>
		public override void Sleep()
		{
			m_caption.Off();
			m_gui.Off();
		}

		public override void Resume()
		{
			m_caption.In();
			m_gui.In();
			// The deck may have changed while the other scene was on top, so the panel marks are
			// worked out again; this only turns marks on and never clears one.
			UpdatePanelParam();
		}

		/// <summary>
		/// Closes any open popup window before leaving, so none stays on screen after the scene is
		/// popped.
		/// </summary>
		public override void Leave()
		{
			if (GetPopupWindow1() != null)
			{
				GetPopupWindow1().Out();
			}
			if (GetPopupWindow2() != null)
			{
				GetPopupWindow2().Out();
			}
			Release();
			Parent.PopScene();
		}

		public override void Release()
		{
			if (m_caption != null)
			{
				m_caption.Off();
			}
			if (m_gui != null)
			{
				m_gui.Off();
			}
			// Tells the shared icon pool to wait, matching BeginCharaIconData in DoAwake.
			LanbeTix.Singleton<BelratorGlobal>.Instance.SetCharaIconDataPoolWait(true);
		}

		public override void DoFinalize()
		{
			if (m_gui != null)
			{
				m_gui.Delete();
			}
			if (m_caption != null)
			{
				m_caption.Delete();
			}
		}

		/// <summary>
		/// Saves the sort type, rebuilds the filter and starts a new load. When every monster is
		/// already here the list is filtered and sorted locally; otherwise the server is asked
		/// again with the new filter and sort.
		/// </summary>
		public void DoSort(clSortMonster.SortType sort, clRefineMonster.RefineType refine)
		{
			m_select_type.Clear();
			m_sort_type = (int)sort;
			// The save field is a byte, so the sort type is narrowed to fit it.
			LanbeTix.Singleton<clSaveData>.Instance.EditSortType = (byte)m_sort_type;
			LanbeTix.Singleton<clSaveData>.Instance.Export();
			if (refine == clRefineMonster.RefineType.eRefine_All)
			{
				m_select_type.Add(1L);
				m_select_type.Add(2L);
				m_select_type.Add(3L);
				m_select_type.Add(8L);
			}
			else
			{
				m_select_type.Add((long)refine);
			}
			if (!m_is_all_get)
			{
				m_async_func = AsyncSortData_Net(sort, refine);
			}
			else
			{
				m_async_func = AsyncSortData(sort, refine);
			}
		}

		public void SortPopupOpen()
		{
			m_sort.In();
			m_qgui_overlay_sort.In();
		}

		public void SortPopupClose()
		{
			m_sort.Off();
			m_qgui_overlay_sort.Off();
		}

		/// <summary>
		/// First load: sends the request, waits for it and for the GUI, then builds one entry and
		/// one panel per monster, marks each panel by the edit rules and shows the counts. The
		/// frame rate is raised while loading and set back at the end.
		/// </summary>
		private IEnumerator AsyncDataLoad()
		{
			GameManager.Instance.LoadingInfo = true;
			Fps = 300;
			Net.PartyMonsterList protocol = new Net.PartyMonsterList();
			protocol.request_.Select = m_select_type;
			protocol.request_.Sort = m_sort_type;
			m_monster_count = 0;
			protocol.Send();
			if (!GameManager.Instance.IsCheapDevice())
			{
				// Pooled entries are reset before reuse so flags from an earlier scene do not show
				// up in this one.
				foreach (PossessionData pool_data in DataPool)
				{
					pool_data._info.ID = 0;
					pool_data._inParty = false;
					pool_data._use = false;
				}
			}
			while (protocol.IsRun())
			{
				yield return null;
			}
			// The caption, list, sort popup and this scene must all be ready before any panel is
			// built.
			while (true)
			{
					if (m_gui.IsReady() && m_caption.IsReady() && IsReady())
					{
						if (m_sort.IsReady())
						{
							break;
						}
					}
					yield return null;
			}
			while (!m_sort.IsLoadEnd())
			{
				yield return null;
			}

			m_caption.ChangeText(LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("T_Party", "party_menu_edit"));
			// A single filter value is given to the sort popup as the current refine; several
			// values mean the all refine, given as 0.
			if (m_select_type.Count == 1)
			{
				m_sort.Initialize((int)m_sort_type, (int)m_select_type[0]);
			}
			else
			{
				m_sort.Initialize((int)m_sort_type, 0);
			}
			int panel_index = 0;
			if (IsRemove)
			{
				PossessionData pos;
				if (GameManager.Instance.IsCheapDevice())
				{
					pos = new PossessionData();
					pos._info = new CardData();
				}
				else
				{
					// The remove entry takes pool slot 0, so monster entries start from slot 1.
					pos = DataPool[panel_index];
				}
				pos._info.ID = -1;
				Charas.Add(pos);
				ViewChara.Add(pos);
				clQGuiCharaListPanel panel;
				if (GameManager.Instance.IsCheapDevice())
				{
					panel = new clQGuiCharaListPanel(null, Type, LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
				}
				else
				{
					panel = new clQGuiCharaListPanel(LanbeTix.Singleton<BelratorGlobal>.Instance.CharaIconList[panel_index], Type, LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
				}
				panel.Load();
				panel.SetDelegate(new PanelButtonDelegate(this));
				panel.PanelID = panel_index;
				panel_index++;
				m_panels.Add(panel);
			}
			// Both totals come from the same server count; only m_monster_max changes on later
			// server sorts.
			m_all_monsters = (m_monster_max = (int)protocol.response_.MonsterSum);
			List<Net.PartyMonsterList.Response.MonsterData> monster_list = protocol.response_.MonsterDataList;
			foreach (Net.PartyMonsterList.Response.MonsterData monster_data in monster_list)
			{
				// The card being edited is left out of its own list but still counted, so paging
				// positions stay the same as the server's.
				if (EditCard != null && monster_data.UniqueId == EditCard.Data.UniqueID)
				{
					m_monster_count++;
					continue;
				}
				PossessionData pos;
				if (GameManager.Instance.IsCheapDevice())
				{
					pos = new PossessionData();
					pos._info = new CardData();
				}
				else
				{
					// Pool entries and icons are taken by panel index, so entry i always pairs
					// with icon i.
					pos = DataPool[panel_index];
				}
				CardData info = pos._info;
				// Defaults come from the monster ID first, then the server values for level, HP,
				// attack and favorite are written over them.
				info.SetDefaultData((int)monster_data.MonsterId, 1);
				info.ID = (int)monster_data.MonsterId;
				info.UniqueID = (int)monster_data.UniqueId;
				info.Lv = (int)monster_data.Level;
				info.HP = (int)monster_data.Hp;
				info.STR = (int)monster_data.Atk;
				info.Favorite = (int)monster_data.Favorite;
				Charas.Add(pos);
				ViewChara.Add(pos);
				clQGuiCharaListPanel panel;
				if (GameManager.Instance.IsCheapDevice())
				{
					panel = new clQGuiCharaListPanel(null, Type, LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
				}
				else
				{
					panel = new clQGuiCharaListPanel(LanbeTix.Singleton<BelratorGlobal>.Instance.CharaIconList[panel_index], Type, LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
				}
				panel.Load();
				panel.SetDelegate(new PanelButtonDelegate(this));
				panel.PanelID = panel_index;
				panel_index++;
				m_panels.Add(panel);
				m_monster_count++;
			}
			if (m_panels.Count > 0)
			{
				// Panels load in order, so the last one being ready is taken to mean all of them
				// are.
				while (!m_panels[m_panels.Count - 1].IsReady())
				{
					yield return null;
				}
				for (int i = 0; i < m_panels.Count; i++)
				{
					CardData info = ViewChara[i]._info;
					clQGuiCharaListPanel panel = m_panels[i];
					panel.Icon.ClearDispStyle();
					panel.In();
					panel.Icon.SetFixedAnimation(false);
					if (info.ID == -1)
					{
						panel.HideIconData();
						panel.SetDropButton();
						panel.HideParamIcon();
						panel.SetEnableAbilityText(false);
					}
					else
					{
						// A monster with no ability (AbilityID 0 or less) shows empty text instead
						// of looking up a message.
						string ability_name = (info.AbilityID > 0) ? GetMessage("Ab_name", "ab_id_" + info.AbilityID) : string.Empty;
						panel.SetAbilityText(ability_name);
						panel.SetRarity(info.Rarity);
						panel.SetFavorite(info.Favorite == 1);
						panel.SetCheckBox(ViewChara[i]._use);
						panel.SetTexture(info.ID);
						panel.Icon.SetViewStatus(info.Rarity, info.Lv, info.HP, info.STR, info.Cost);
						SetViewParamType(panel.Icon, (clSortMonster.SortType)m_sort_type, info);
						// Party marks: used as a main card, else used as a support, else over
						// cost. Ability marks add the max-level rule and use AbilityCost. Only the
						// first matching mark is set.
						if (Type == clQGuiCharaList.ListType.eParty)
						{
							if (EditDeck.IsInParty(info.UniqueID))
							{
								panel.SetInParty(true);
							}
							else if (EditDeck.IsInSupport(info.UniqueID))
							{
								panel.SetAbilityUse(true);
							}
							else if (NowSetCost + info.Cost - EditCost > MaxCost)
							{
								panel.SetCostOver(true);
							}
						}
						else if (EditDeck.IsInParty(info.UniqueID))
						{
							panel.SetInParty(true);
						}
						else if (EditDeck.IsInSupport(info.UniqueID))
						{
							panel.SetAbilityUse(true);
						}
						else if (info.Lv < info.MaxLv)
						{
							panel.SetSelectable(false);
						}
						else if (NowSetCost + info.AbilityCost - AbilityCost > MaxCost)
						{
							panel.SetCostOver(true);
						}
					}
					m_gui.AddPanel(panel);
				}
			}
			// The remove entry is not a monster, so it is left out of the held count shown against
			// HolderMax.
			int chara_count = m_panels.Count;
			if (IsRemove)
			{
				chara_count--;
			}
			m_gui.SetListNum(GetMessage("T_Party", "party_org_chara_num", chara_count, GetGlobal().PlayerInfo.HolderMax));
			m_gui.SetCostNum(GetMessage("T_Party", "party_org_partycost", NowSetCost, MaxCost));
			m_gui.In();
			m_caption.In();
			Fps = DefaultFps;
			GameManager.Instance.LoadingInfo = false;
		}

		/// <summary>
		/// Loads the next page starting at server position id and adds its monsters after the ones
		/// already shown, with pool and icon indexes going on from ViewChara.Count.
		/// </summary>
		private IEnumerator AsyncDataLoad_More(long id)
		{
			Net.PartyMonsterMore protocol = new Net.PartyMonsterMore();
			protocol.request_.GetDir = 0L;
			protocol.request_.BasePos = id;
			protocol.request_.Select = m_select_type;
			protocol.request_.Sort = m_sort_type;
			protocol.Send();
			while (protocol.IsRun())
			{
				yield return null;
			}
			int panel_index = ViewChara.Count;
			List<Net.PartyMonsterMore.Response.MonsterData> monster_list = protocol.response_.MonsterDataList;
			int begin_index = panel_index;
			foreach (Net.PartyMonsterMore.Response.MonsterData monster_data in monster_list)
			{
				// When EditCard is set, this page also leaves out monsters already in the deck;
				// they are still counted so the next base position stays right.
				if (EditCard != null)
				{
					if (monster_data.UniqueId == EditCard.Data.UniqueID)
					{
						m_monster_count++;
						continue;
					}
					if (EditDeck.IsInParty(monster_data.UniqueId) || EditDeck.IsInSupport(monster_data.UniqueId))
					{
						m_monster_count++;
						continue;
					}
				}
				PossessionData pos;
				if (GameManager.Instance.IsCheapDevice())
				{
					pos = new PossessionData();
					pos._info = new CardData();
				}
				else
				{
					pos = DataPool[panel_index];
				}
				CardData info = pos._info;
				info.SetDefaultData((int)monster_data.MonsterId, 1);
				info.ID = (int)monster_data.MonsterId;
				info.UniqueID = (int)monster_data.UniqueId;
				info.Lv = (int)monster_data.Level;
				info.HP = (int)monster_data.Hp;
				info.STR = (int)monster_data.Atk;
				info.Favorite = (int)monster_data.Favorite;
				Charas.Add(pos);
				ViewChara.Add(pos);
				clQGuiCharaListPanel panel;
				if (GameManager.Instance.IsCheapDevice())
				{
					panel = new clQGuiCharaListPanel(null, Type, LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
				}
				else
				{
					panel = new clQGuiCharaListPanel(LanbeTix.Singleton<BelratorGlobal>.Instance.CharaIconList[panel_index], Type, LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
				}
				panel.Load();
				panel.SetDelegate(new PanelButtonDelegate(this));
				panel.PanelID = panel_index;
				panel_index++;
				m_panels.Add(panel);
				m_monster_count++;
			}
			// Ends only when there are no panels at all; a page with nothing new still waits for
			// the last panel, and the loop below then runs zero times.
			if (m_panels.Count <= 0)
			{
				yield break;
			}
			while (!m_panels[m_panels.Count - 1].IsReady())
			{
				yield return null;
			}
			// Only the new panels from begin_index are set up; earlier panels keep their state.
			for (int i = begin_index; i < m_panels.Count; i++)
			{
				CardData info = ViewChara[i]._info;
				clQGuiCharaListPanel panel = m_panels[i];
				panel.Icon.ClearDispStyle();
				panel.In();
				if (info.ID == -1)
				{
					panel.HideIconData();
					panel.SetDropButton();
					panel.HideParamIcon();
					panel.SetEnableAbilityText(false);
				}
				else
				{
					string ability_name = (info.AbilityID > 0) ? GetMessage("Ab_name", "ab_id_" + info.AbilityID) : string.Empty;
					panel.SetAbilityText(ability_name);
					panel.SetRarity(info.Rarity);
					panel.SetFavorite(info.Favorite == 1);
					panel.SetCheckBox(ViewChara[i]._use);
					panel.SetTexture(info.ID);
					panel.Icon.SetViewStatus(info.Rarity, info.Lv, info.HP, info.STR, info.Cost);
					SetViewParamType(panel.Icon, (clSortMonster.SortType)m_sort_type, info);
					if (Type == clQGuiCharaList.ListType.eParty)
					{
						if (EditDeck.IsInParty(info.UniqueID))
						{
							panel.SetInParty(true);
						}
						else if (EditDeck.IsInSupport(info.UniqueID))
						{
							panel.SetAbilityUse(true);
						}
						else if (NowSetCost + info.Cost - EditCost > MaxCost)
						{
							panel.SetCostOver(true);
						}
					}
					else if (EditDeck.IsInParty(info.UniqueID))
					{
						panel.SetInParty(true);
					}
					else if (EditDeck.IsInSupport(info.UniqueID))
					{
						panel.SetAbilityUse(true);
					}
					else if (info.Lv < info.MaxLv)
					{
						panel.SetSelectable(false);
					}
					else if (NowSetCost + info.AbilityCost - AbilityCost > MaxCost)
					{
						panel.SetCostOver(true);
					}
				}
				m_gui.AddPanel(panel);
				panel.In();
			}
		}

		/// <summary>
		/// Local sort: keeps Charas, rebuilds ViewChara and all panels from the refined and sorted
		/// list, putting the remove entry back at the top when there is one.
		/// </summary>
		private IEnumerator AsyncSortData(clSortMonster.SortType sort, clRefineMonster.RefineType refine)
		{
			m_panels.Clear();
			m_gui.ClearPanel();
			ViewChara.Clear();
			List<PossessionData> sort_data = clRefineMonster.Refine(Charas, refine);
			int panel_index = 0;
			// Sort changes the order of sort_data, the refined list, not Charas.
			clSortMonster.Sort(sort_data, sort);
			if (IsRemove)
			{
				PossessionData pos;
				if (GameManager.Instance.IsCheapDevice())
				{
					pos = new PossessionData();
					pos._info = new CardData();
				}
				else
				{
					pos = DataPool[panel_index];
				}
				pos._info.ID = -1;
				ViewChara.Add(pos);
				clQGuiCharaListPanel panel;
				if (GameManager.Instance.IsCheapDevice())
				{
					panel = new clQGuiCharaListPanel(null, Type, LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
				}
				else
				{
					panel = new clQGuiCharaListPanel(LanbeTix.Singleton<BelratorGlobal>.Instance.CharaIconList[panel_index], Type, LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
				}
				panel.Load();
				panel.SetDelegate(new PanelButtonDelegate(this));
				panel.PanelID = panel_index;
				panel_index++;
				m_panels.Add(panel);
			}
			foreach (PossessionData pos in sort_data)
			{
				clQGuiCharaListPanel panel;
				if (GameManager.Instance.IsCheapDevice())
				{
					panel = new clQGuiCharaListPanel(null, Type, LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
				}
				else
				{
					panel = new clQGuiCharaListPanel(LanbeTix.Singleton<BelratorGlobal>.Instance.CharaIconList[panel_index], Type, LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
				}
				panel.Load();
				// ViewChara now holds the same PossessionData objects as Charas, in sorted order.
				ViewChara.Add(pos);
				panel.SetDelegate(new PanelButtonDelegate(this));
				panel.PanelID = panel_index;
				panel_index++;
				m_panels.Add(panel);
			}
			if (m_panels.Count <= 0)
			{
				yield break;
			}
			while (!m_panels[m_panels.Count - 1].IsReady())
			{
				yield return null;
			}
			for (int i = 0; i < m_panels.Count; i++)
			{
				CardData info = ViewChara[i]._info;
				clQGuiCharaListPanel panel = m_panels[i];
				panel.Icon.ClearDispStyle();
				panel.In();
				if (info.ID == -1)
				{
					panel.HideIconData();
					panel.SetDropButton();
					panel.HideParamIcon();
					panel.SetEnableAbilityText(false);
				}
				else
				{
					string ability_name = (info.AbilityID > 0) ? GetMessage("Ab_name", "ab_id_" + info.AbilityID) : string.Empty;
					panel.SetAbilityText(ability_name);
					panel.SetRarity(info.Rarity);
					panel.SetFavorite(info.Favorite == 1);
					panel.SetCheckBox(ViewChara[i]._use);
					panel.SetTexture(info.ID);
					panel.Icon.SetViewStatus(info.Rarity, info.Lv, info.HP, info.STR, info.Cost);
					SetViewParamType(panel.Icon, (clSortMonster.SortType)m_sort_type, info);
					if (Type == clQGuiCharaList.ListType.eParty)
					{
						if (EditDeck.IsInParty(info.UniqueID))
						{
							panel.SetInParty(true);
						}
						else if (EditDeck.IsInSupport(info.UniqueID))
						{
							panel.SetAbilityUse(true);
						}
						else if (NowSetCost + info.Cost - EditCost > MaxCost)
						{
							panel.SetCostOver(true);
						}
					}
					else if (EditDeck.IsInParty(info.UniqueID))
					{
						panel.SetInParty(true);
					}
					else if (EditDeck.IsInSupport(info.UniqueID))
					{
						panel.SetAbilityUse(true);
					}
					else if (info.Lv < info.MaxLv)
					{
						panel.SetSelectable(false);
					}
					else if (NowSetCost + info.AbilityCost - AbilityCost > MaxCost)
					{
						panel.SetCostOver(true);
					}
				}
				m_gui.AddPanel(panel);
				panel.In();
			}
		}

		/// <summary>
		/// Server sort: throws away everything loaded and fetches the first page again with the new
		/// filter and sort, resetting the count so later paging starts from zero.
		/// </summary>
		private IEnumerator AsyncSortData_Net(clSortMonster.SortType sort, clRefineMonster.RefineType refine)
		{
			Charas.Clear();
			ViewChara.Clear();
			m_panels.Clear();
			m_gui.ClearPanel();
			m_monster_count = 0;
			Net.PartyMonsterList protocol = new Net.PartyMonsterList();
			protocol.request_.Select = m_select_type;
			protocol.request_.Sort = m_sort_type;
			GameManager.Instance.LoadingInfo = true;
			protocol.Send();
			while (protocol.IsRun())
			{
				yield return null;
			}
			GameManager.Instance.LoadingInfo = false;
			int panel_index = 0;
			// Only the reported total is updated; m_all_monsters keeps the first load's value.
			m_monster_max = (int)protocol.response_.MonsterSum;
			if (IsRemove)
			{
				PossessionData pos;
				if (GameManager.Instance.IsCheapDevice())
				{
					pos = new PossessionData();
					pos._info = new CardData();
				}
				else
				{
					pos = DataPool[panel_index];
				}
				pos._info.ID = -1;
				Charas.Add(pos);
				ViewChara.Add(pos);
				clQGuiCharaListPanel panel;
				if (GameManager.Instance.IsCheapDevice())
				{
					panel = new clQGuiCharaListPanel(null, Type, LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
				}
				else
				{
					panel = new clQGuiCharaListPanel(LanbeTix.Singleton<BelratorGlobal>.Instance.CharaIconList[panel_index], Type, LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
				}
				panel.Load();
				panel.SetDelegate(new PanelButtonDelegate(this));
				panel.PanelID = panel_index;
				panel_index++;
				m_panels.Add(panel);
			}
			List<Net.PartyMonsterList.Response.MonsterData> monster_list = protocol.response_.MonsterDataList;
			// Unlike the first load, the card being edited is not left out here.
			foreach (Net.PartyMonsterList.Response.MonsterData monster_data in monster_list)
			{
				PossessionData pos;
				if (GameManager.Instance.IsCheapDevice())
				{
					pos = new PossessionData();
					pos._info = new CardData();
				}
				else
				{
					pos = DataPool[panel_index];
				}
				CardData info = pos._info;
				info.SetDefaultData((int)monster_data.MonsterId, 1);
				info.ID = (int)monster_data.MonsterId;
				info.UniqueID = (int)monster_data.UniqueId;
				info.Lv = (int)monster_data.Level;
				info.HP = (int)monster_data.Hp;
				info.STR = (int)monster_data.Atk;
				info.Favorite = (int)monster_data.Favorite;
				Charas.Add(pos);
				ViewChara.Add(pos);
				clQGuiCharaListPanel panel;
				if (GameManager.Instance.IsCheapDevice())
				{
					panel = new clQGuiCharaListPanel(null, Type, LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
				}
				else
				{
					panel = new clQGuiCharaListPanel(LanbeTix.Singleton<BelratorGlobal>.Instance.CharaIconList[panel_index], Type, LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
				}
				panel.Load();
				panel.SetDelegate(new PanelButtonDelegate(this));
				panel.PanelID = panel_index;
				panel_index++;
				m_panels.Add(panel);
				m_monster_count++;
			}
			if (m_panels.Count <= 0)
			{
				yield break;
			}
			while (!m_panels[m_panels.Count - 1].IsReady())
			{
				yield return null;
			}
			for (int i = 0; i < m_panels.Count; i++)
			{
				CardData info = ViewChara[i]._info;
				clQGuiCharaListPanel panel = m_panels[i];
				panel.Icon.ClearDispStyle();
				panel.In();
				if (info.ID == -1)
				{
					panel.HideIconData();
					panel.SetDropButton();
					panel.HideParamIcon();
					panel.SetEnableAbilityText(false);
				}
				else
				{
					string ability_name = (info.AbilityID > 0) ? GetMessage("Ab_name", "ab_id_" + info.AbilityID) : string.Empty;
					panel.SetAbilityText(ability_name);
					panel.SetRarity(info.Rarity);
					panel.SetFavorite(info.Favorite == 1);
					panel.SetCheckBox(ViewChara[i]._use);
					panel.SetTexture(info.ID);
					panel.Icon.SetViewStatus(info.Rarity, info.Lv, info.HP, info.STR, info.Cost);
					SetViewParamType(panel.Icon, (clSortMonster.SortType)m_sort_type, info);
					if (Type == clQGuiCharaList.ListType.eParty)
					{
						if (EditDeck.IsInParty(info.UniqueID))
						{
							panel.SetInParty(true);
						}
						else if (EditDeck.IsInSupport(info.UniqueID))
						{
							panel.SetAbilityUse(true);
						}
						else if (NowSetCost + info.Cost - EditCost > MaxCost)
						{
							panel.SetCostOver(true);
						}
					}
					else if (EditDeck.IsInParty(info.UniqueID))
					{
						panel.SetInParty(true);
					}
					else if (EditDeck.IsInSupport(info.UniqueID))
					{
						panel.SetAbilityUse(true);
					}
					else if (info.Lv < info.MaxLv)
					{
						panel.SetSelectable(false);
					}
					else if (NowSetCost + info.AbilityCost - AbilityCost > MaxCost)
					{
						panel.SetCostOver(true);
					}
				}
				m_gui.AddPanel(panel);
				panel.In();
			}
		}

		/// <summary>
		/// A request made while another dialog is running is dropped, not queued.
		/// </summary>
		public void AwakeErrorDialog(eErrorType type)
		{
			if (m_popup_func == null)
			{
				m_popup_func = PopupErrorDialog(type);
			}
		}

		protected override void CreateTutorialParam()
		{
			// Only at tutorial step 0 is the tutorial coroutine created.
			if (m_tutorial_step == 0)
			{
				m_tuto_func = AsyncTutorial(26, 0, true);
			}
		}

		/// <summary>
		/// Does nothing if the tutorial is already marked done in save data; otherwise it starts
		/// the talk scene and waits until no local scene runs on the parent. When last is true it
		/// then marks the tutorial finished and waits for that save to complete.
		/// </summary>
		private IEnumerator AsyncTutorial(int id, int sub, bool last)
		{
			if (GetSaveDataInstance().IsEndTutorial(id))
			{
				yield break;
			}
			CreateTalkSubScene(id, sub, Parent);
			while (true)
			{
				if (!IsRunLocalScene(Parent))
				{
					if (last)
					{
						TutorialFnish(id);
						while (IsRunTutorialSaveProto())
						{
							yield return null;
						}
					}
					yield break;
				}
				yield return null;
			}
		}

		private IEnumerator PopupErrorDialog(eErrorType type)
		{
			string[] Message = new string[7]
			{
				GetMessage("T_Party", "party_org_cmn_lv"),
				GetMessage("T_Party", "party_org_cmn_att"),
				GetMessage("T_Party", "party_org_cmn_cost"),
				GetMessage("T_Party", "party_org_btn_ctn1"),
				GetMessage("T_Party", "party_org_cmn_slot"),
				GetMessage("T_Party", "party_org_cmn_ability"),
				GetMessage("T_Party", "chrpow_cmn_powjudg8_msg")
			};
			int touch_button = -1;
			// The enum value picks the message by position; any button the player touches closes
			// the dialog.
			GetPopupWindow1().SetText(Message[(uint)type]);
			GetPopupWindow1().In();
			while (touch_button < 0)
			{
				// GetTouchButton stays negative until a button is touched.
				touch_button = GetPopupWindow1().GetTouchButton();
				yield return null;
			}
			GetPopupWindow1().Out();
		}

		public void AwakeConfirmDialog(int touch, int same, int slot)
		{
			if (m_popup_func == null && m_popup_func == null)
			{
				m_popup_func = PopupConfirmDialog(touch, same, slot);
			}
		}

		/// <summary>
		/// Confirms moving a support that another deck slot already uses. Button 0 clears that
		/// other slot, puts a fresh copy of the tapped monster in the edited slot and leaves; any
		/// other button only closes the dialog and the scene stays.
		/// </summary>
		private IEnumerator PopupConfirmDialog(int touch_idx, int same_idx, int slot)
		{
			string Message = GetMessage("T_Party", "party_org_cmn_set");
			int touch_button = -1;
			GetPopupWindow2().SetText(Message);
			GetPopupWindow2().In();
			while (touch_button < 0)
			{
				touch_button = GetPopupWindow2().GetTouchButton();
				yield return null;
			}
			GetPopupWindow2().Out();
			if (touch_button == 0)
			{
				CardData touch_data = ViewChara[touch_idx]._info;
				Card card = new Card();
				card.Data = new CardData();
				card.Data.Copy(touch_data);
				EditDeck.Cards[same_idx].SupportCard[slot] = null;
				EditDeck.Cards[CardIndex].SupportCard[AbilityIndex] = card;
				Leave();
			}
		}

		/// <summary>
		/// Picks which stat the icon shows from the sort type; cost sorts fix the animation. Sort
		/// types not listed here leave the icon as it was.
		/// </summary>
		private void SetViewParamType(clQGuiCharacter button, clSortMonster.SortType sort, CardData info)
		{
			switch (sort)
			{
			case clSortMonster.SortType.eSort_New:
				button.SetFixedAnimation(false);
				button.SetViewAnimeKind(4, 0);
				break;
			case clSortMonster.SortType.eSort_Rarity_H:
			case clSortMonster.SortType.eSort_Rarity_L:
				button.SetFixedAnimation(false);
				button.SetViewAnimeKind(0, 4);
				break;
			case clSortMonster.SortType.eSort_Lv_H:
			case clSortMonster.SortType.eSort_Lv_L:
				button.SetFixedAnimation(false);
				button.SetViewAnimeKind(4, 1);
				break;
			case clSortMonster.SortType.eSort_Cost_H:
			case clSortMonster.SortType.eSort_Cost_L:
				button.SetFixedAnimation(true);
				button.SetViewAnimeKind(4, 4);
				break;
			case clSortMonster.SortType.eSort_Hp:
				button.SetFixedAnimation(false);
				button.SetViewAnimeKind(4, 2);
				break;
			case clSortMonster.SortType.eSort_Atk:
				button.SetFixedAnimation(false);
				button.SetViewAnimeKind(4, 3);
				break;
			}
		}

		/// <summary>
		/// Stops at the shorter of the panel and view lists and skips the remove entry; rarity and
		/// ability text are not set again here.
		/// </summary>
		private void UpdatePanelParam()
		{
			for (int i = 0; i < m_panels.Count; i++)
			{
				if (i >= ViewChara.Count)
				{
					break;
				}
				CardData info = ViewChara[i]._info;
				clQGuiCharaListPanel panel = m_panels[i];
				if (info.ID != -1)
				{
					panel.SetFavorite(info.Favorite == 1);
					panel.SetCheckBox(ViewChara[i]._use);
					panel.SetTexture(info.ID);
					if (Type == clQGuiCharaList.ListType.eParty)
					{
						if (EditDeck.IsInParty(info.UniqueID))
						{
							panel.SetInParty(true);
						}
						else if (EditDeck.IsInSupport(info.UniqueID))
						{
							panel.SetAbilityUse(true);
						}
						else if (NowSetCost + info.Cost - EditCost > MaxCost)
						{
							panel.SetCostOver(true);
						}
					}
					else if (EditDeck.IsInParty(info.UniqueID))
					{
						panel.SetInParty(true);
					}
					else if (EditDeck.IsInSupport(info.UniqueID))
					{
						panel.SetAbilityUse(true);
					}
					else if (info.Lv < info.MaxLv)
					{
						panel.SetSelectable(false);
					}
					else if (NowSetCost + info.AbilityCost - AbilityCost > MaxCost)
					{
						panel.SetCostOver(true);
					}
				}
			}
		}
	}
}
