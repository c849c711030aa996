using System;
using System.Collections;
using System.Collections.Generic;
using LanbeTix.Gfx;
using LandeLor.Core;
using LandeLor.Game.Common;

namespace LandeLor.Game
{
	/// <summary>
	/// What the power-up, evolution and sale scenes share: the caption, the list of owned
	/// characters fetched a page at a time (the next page once the list is scrolled to its end),
	/// the detail view on a hold, and their pop-ups. A subclass sends its own list commands and
	/// says what a tap and the decide button do.
	/// </summary>
	public abstract class CharaBoxSceneBase : LocalSceneBase
	{
		private class CaptionButtonDelegate : InputDelegate
		{
			public CaptionButtonDelegate(MainSceneBase parent) : base(parent) { }

			public override bool AnimeEndFunc(params object[] param)
			{
				((CharaBoxSceneBase)ParentScene).OnBack();
				return false;
			}
		}

		private class ListButtonDelegate : InputDelegate
		{
			public ListButtonDelegate(MainSceneBase parent) : base(parent) { }

			public override bool AnimeEndFunc(params object[] param)
			{
				CharaBoxSceneBase scene = (CharaBoxSceneBase)ParentScene;
				if (!scene.IsBusy())
				{
					scene.OnListButton(int.Parse(param[0].ToString()));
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
				CharaBoxSceneBase scene = (CharaBoxSceneBase)ParentScene;
				m_held = true;
				if (!scene.IsBusy())
				{
					scene.ShowDetail(int.Parse(param[0].ToString()));
				}
				return false;
			}

			public override bool AnimeEndFunc(params object[] param)
			{
				CharaBoxSceneBase scene = (CharaBoxSceneBase)ParentScene;
				if (!m_held && !scene.IsBusy())
				{
					scene.OnTap(int.Parse(param[0].ToString()));
				}
				m_held = false;
				return false;
			}
		}

		protected clQGuiMenuCaption m_caption;
		protected clQGuiCharaList m_gui;
		protected List<PossessionData> m_charas = new List<PossessionData>();
		protected List<clQGuiCharaListPanel> m_panels = new List<clQGuiCharaListPanel>();

		/// <summary>Owned characters in all, as the first page's reply counts them.</summary>
		protected int m_monster_max;

		protected IEnumerator m_async_func;
		private IEnumerator m_popup_func;
		private PanelButtonDelegate m_panel_delegate;

		protected CharaBoxSceneBase(LocalSceneList parent) : base(parent)
		{
		}

		/// <summary>Key of the caption text in T_Party.</summary>
		protected abstract string CaptionKey { get; }

		/// <summary>Sends the first page's command and adds what it holds with AddChara.</summary>
		protected abstract IEnumerator SendTop();

		/// <summary>Sends the command for the page after the last character held.</summary>
		protected abstract IEnumerator SendMore();

		protected abstract void OnTap(int index);

		protected virtual void OnListButton(int index)
		{
		}

		protected virtual void OnBack()
		{
			Leave();
		}

		/// <summary>Runs each time the list has been loaded, before it comes in.</summary>
		protected virtual void OnLoaded()
		{
		}

		/// <summary>Puts the marks of a character on its panel.</summary>
		protected virtual void UpdatePanel(clQGuiCharaListPanel panel, PossessionData chara)
		{
			panel.SetInParty(chara._inParty);
		}

		public override void DoAwake()
		{
			m_caption = new clQGuiMenuCaption(PostRenderManager.emGuiLayer.POPUP4);
			m_caption.SetDelegate(new CaptionButtonDelegate(this));
			m_gui = new clQGuiCharaList(clQGuiCharaList.ListType.eParty, PostRenderManager.emGuiLayer.DEFAULT);
			m_gui.SetDelegate(new ListButtonDelegate(this));
			m_gui.SetEnableButton(clQGuiCharaList.BTN_SORT, false);
			m_panel_delegate = new PanelButtonDelegate(this);
			m_caption.Load();
			m_gui.Load();
			InitializeCommonGui();
			m_async_func = AsyncLoad();
		}

		public override void DoUpdate()
		{
			if (UpdateLoad(ref m_async_func))
			{
				Step(ref m_popup_func);
				if (m_async_func != null)
				{
					Step(ref m_async_func);
				}
				else if (m_gui.IsScrollLimit() && m_monster_max > m_charas.Count)
				{
					m_async_func = AsyncLoadMore();
				}
			}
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
			// The detail view may have changed a favourite.
			for (int i = 0; i < m_panels.Count; i++)
			{
				if (m_panels[i].IsReady())
				{
					SetPanel(i);
				}
			}
		}

		public override void PushBackKey()
		{
			if (!GameManager.Instance.LoadingInfo && PermitBtnTouch() && !IsBusy())
			{
				OnBack();
			}
		}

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
			OffPanels(m_caption, m_gui);
		}

		public override void DoFinalize()
		{
			DeletePanels(m_gui, m_caption);
		}

		/// <summary>A command or a pop-up is running; taps wait for it.</summary>
		protected bool IsBusy()
		{
			return m_async_func != null || m_popup_func != null;
		}

		/// <summary>Empties the list and loads it again from the first page.</summary>
		protected IEnumerator Reload()
		{
			m_gui.ClearPanel();
			m_panels.Clear();
			m_charas.Clear();
			return AsyncLoad();
		}

		private IEnumerator AsyncLoad()
		{
			GameManager.Instance.LoadingInfo = true;
			IEnumerator send = SendTop();
			while (send.MoveNext())
			{
				yield return null;
			}
			while (!m_gui.IsReady() || !m_caption.IsReady() || !IsReady())
			{
				yield return null;
			}
			m_caption.ChangeText(GetMessage("T_Party", CaptionKey));
			IEnumerator panels = AsyncAddPanels();
			while (panels.MoveNext())
			{
				yield return null;
			}
			m_gui.SetListNum(GetMessage("T_Party", "party_org_chara_num", m_monster_max, GetGlobal().PlayerInfo.HolderMax));
			OnLoaded();
			m_gui.In();
			m_caption.In();
			GameManager.Instance.LoadingInfo = false;
		}

		private IEnumerator AsyncLoadMore()
		{
			int count = m_charas.Count;
			IEnumerator send = SendMore();
			while (send.MoveNext())
			{
				yield return null;
			}
			if (m_charas.Count == count)
			{
				// An empty page: there is no more to ask for.
				m_monster_max = count;
				yield break;
			}
			IEnumerator panels = AsyncAddPanels();
			while (panels.MoveNext())
			{
				yield return null;
			}
		}

		// Makes the panels of the characters added since the last call and puts them in the list.
		private IEnumerator AsyncAddPanels()
		{
			int begin = m_panels.Count;
			for (int i = begin; i < m_charas.Count; i++)
			{
				clQGuiCharaListPanel panel = new clQGuiCharaListPanel(null, clQGuiCharaList.ListType.eParty, PostRenderManager.emGuiLayer.DEFAULT);
				panel.Load();
				panel.SetDelegate(m_panel_delegate);
				panel.PanelID = i;
				m_panels.Add(panel);
			}
			for (int i = begin; i < m_panels.Count; i++)
			{
				while (!m_panels[i].IsReady())
				{
					yield return null;
				}
			}
			for (int i = begin; i < m_panels.Count; i++)
			{
				m_panels[i].Icon.ClearDispStyle();
				m_panels[i].In();
				SetPanel(i);
				m_gui.AddPanel(m_panels[i]);
			}
		}

		/// <summary>Shows the character of that index on its panel.</summary>
		protected void SetPanel(int index)
		{
			CardData info = m_charas[index]._info;
			clQGuiCharaListPanel panel = m_panels[index];
			panel.SetTexture(info.ID);
			panel.SetRarity(info.Rarity);
			panel.SetFavorite(info.Favorite == 1);
			panel.SetAbilityText((info.AbilityID > 0) ? GetMessage("Ab_name", "ab_id_" + info.AbilityID) : string.Empty);
			panel.Icon.SetViewStatus(info.Rarity, info.Lv, info.HP, info.STR, info.Cost);
			panel.Icon.SetViewAnimeKind(4, 1);
			panel.SetCheckBox(m_charas[index]._use);
			UpdatePanel(panel, m_charas[index]);
		}

		/// <summary>Adds one owned character from a reply.</summary>
		protected void AddChara(long unique_id, long monster_id, long level, long hp, long atk, long favorite, bool in_party)
		{
			PossessionData pos = new PossessionData();
			pos._info = new CardData();
			pos._info.SetDefaultData((int)monster_id, (int)level);
			pos._info.ID = (int)monster_id;
			pos._info.UniqueID = (int)unique_id;
			pos._info.Lv = (int)level;
			pos._info.HP = (int)hp;
			pos._info.STR = (int)atk;
			pos._info.Favorite = (int)favorite;
			pos._inParty = in_party;
			pos._use = false;
			m_charas.Add(pos);
		}

		/// <summary>The unique id of the last character held: where the next page starts.</summary>
		protected long LastUniqueId()
		{
			return (m_charas.Count > 0) ? m_charas[m_charas.Count - 1]._info.UniqueID : 0;
		}

		/// <summary>
		/// The attributes sent as the filter: a saved refine type of 0 (all) sends every attribute,
		/// any other value sends itself.
		/// </summary>
		protected static List<long> SelectList(byte refine)
		{
			List<long> select = new List<long>();
			if (refine == (byte)clRefineMonster.RefineType.eRefine_All)
			{
				select.Add(1L);
				select.Add(2L);
				select.Add(3L);
				select.Add(8L);
			}
			else
			{
				select.Add(refine);
			}
			return select;
		}

		/// <summary>The first page of the monster box (MonsterEnhanceTop).</summary>
		protected IEnumerator SendBoxTop(byte refine, byte sort)
		{
			Net.MonsterEnhanceTop protocol = new Net.MonsterEnhanceTop();
			protocol.request_.Select = SelectList(refine);
			protocol.request_.Sort = sort;
			protocol.Send();
			while (protocol.IsRun())
			{
				yield return null;
			}
			if (protocol.GetResponseCode() != 0)
			{
				yield break;
			}
			m_monster_max = (int)protocol.response_.MonsterSum;
			foreach (Net.MonsterEnhanceTop.Response.MonsterData data in protocol.response_.MonsterDataList)
			{
				AddChara(data.UniqueId, data.MonsterId, data.Level, data.Hp, data.Atk, data.Favorite, data.InParty != 0);
			}
		}

		/// <summary>The next page of the monster box (MonsterMore).</summary>
		protected IEnumerator SendBoxMore(byte refine, byte sort)
		{
			Net.MonsterMore protocol = new Net.MonsterMore();
			protocol.request_.GetDir = 0L;
			protocol.request_.BaseUniqueId = LastUniqueId();
			protocol.request_.Select = SelectList(refine);
			protocol.request_.Sort = sort;
			protocol.Send();
			while (protocol.IsRun())
			{
				yield return null;
			}
			if (protocol.GetResponseCode() != 0)
			{
				yield break;
			}
			foreach (Net.MonsterMore.Response.MonsterData data in protocol.response_.MonsterDataList)
			{
				AddChara(data.UniqueId, data.MonsterId, data.Level, data.Hp, data.Atk, data.Favorite, data.InParty != 0);
			}
		}

		/// <summary>The name of a character from the monster table.</summary>
		protected string GetCharaName(int monster_id)
		{
			return GetMessage("Monster_name", GetStringFromBytes(GetGlobal().GetExcelMonsterData(monster_id).m_name_msg_id));
		}

		private void ShowDetail(int index)
		{
			GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER, false);
			GetGlobal().InfomationCard = m_charas[index]._info;
			CharaDetailScene scene = new CharaDetailScene(Parent, true, true);
			scene.SetShowAbilityPanel(false, GetSaveDataInstance().CurrentPartyNo);
			Parent.PushScene(scene);
		}

		/// <summary>Shows a message; on_close runs once it is closed.</summary>
		protected void OpenMessage(string text, Action on_close)
		{
			if (m_popup_func == null)
			{
				m_popup_func = PopupMessage(text, on_close);
			}
		}

		/// <summary>Asks yes or no; on_yes runs on yes.</summary>
		protected void OpenConfirm(string text, Action on_yes)
		{
			if (m_popup_func == null)
			{
				m_popup_func = PopupConfirm(text, on_yes);
			}
		}

		private IEnumerator PopupConfirm(string text, Action on_yes)
		{
			int touch_button = -1;
			GetPopupWindow2().SetText(text);
			GetPopupWindow2().In();
			while (touch_button < 0)
			{
				touch_button = GetPopupWindow2().GetTouchButton();
				yield return null;
			}
			GetPopupWindow2().Out();
			// Button 0 is yes.
			if (touch_button == 0 && on_yes != null)
			{
				on_yes();
			}
		}
	}
}
