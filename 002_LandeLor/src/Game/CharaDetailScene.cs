using System.Collections;
using LanbeTix.Gfx;
using LandeLor.Core;

namespace LandeLor.Game
{
	/// <summary>
	/// The detail of one character, the card in BelratorGlobal.InfomationCard: name, type,
	/// rarity, cost, level, HP, attack and skills. For an owned character the figures come from
	/// MonsterDetail, asked for the party shown by SetShowAbilityPanel; the caption's detail
	/// button then sets or clears its favourite mark when the scene allows it.
	/// </summary>
	public class CharaDetailScene : LocalSceneBase
	{
		private class FavoriteDelegate : InputDelegate
		{
			public FavoriteDelegate(MainSceneBase parent) : base(parent) { }

			public override bool AnimeEndFunc(params object[] param)
			{
				((CharaDetailScene)ParentScene).ToggleFavorite();
				return false;
			}
		}

		private bool m_is_possession;
		private bool m_favorite_enable;
		private bool m_show_ability;
		private int m_party_no;
		private CardData m_card;
		private clQGuiMenuCaption m_caption;
		private clQGuiSummonDetail m_gui;
		private Net.MonsterDetail m_protocol;
		private IEnumerator m_async_func;
		private IEnumerator m_popup_func;

		/// <param name="is_possession">The card is one of the player's own, detailed by the server.</param>
		/// <param name="favorite_enable">Its favourite mark may be changed here.</param>
		public CharaDetailScene(LocalSceneList parent, bool is_possession, bool favorite_enable) : base(parent)
		{
			m_is_possession = is_possession;
			m_favorite_enable = favorite_enable;
		}

		/// <summary>
		/// Whether the ability is shown, and the party (1 to 5) whose supports the detail is
		/// asked for.
		/// </summary>
		public void SetShowAbilityPanel(bool show, int party_no)
		{
			m_show_ability = show;
			m_party_no = party_no;
		}

		public override void DoAwake()
		{
			m_card = GetGlobal().InfomationCard;
			m_caption = new clQGuiMenuCaption(PostRenderManager.emGuiLayer.POPUP4);
			m_caption.SetDelegate(new LeaveDelegate(this));
			m_caption.SetDetailDelegate(new FavoriteDelegate(this));
			m_gui = new clQGuiSummonDetail(PostRenderManager.emGuiLayer.DEFAULT);
			m_gui.SetDelegate(new LeaveDelegate(this));
			m_caption.Load();
			m_gui.Load();
			InitializeCommonGui();
			if (m_is_possession)
			{
				m_protocol = new Net.MonsterDetail();
				m_protocol.request_.UserId = GetGlobal().PlayerInfo.m_user_id;
				m_protocol.request_.UniqueId = m_card.UniqueID;
				m_protocol.request_.PartyNo = m_party_no;
				m_protocol.Send();
			}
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

		public override void Resume()
		{
			m_caption.In();
			m_gui.In();
			m_caption.SetEnableDetailButton(IsFavoriteEnable());
		}

		public override void PushBackKey()
		{
			if (!GameManager.Instance.LoadingInfo && PermitBtnTouch() && m_async_func == null && m_popup_func == null)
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

		private bool IsFavoriteEnable()
		{
			return m_favorite_enable && m_is_possession;
		}

		private IEnumerator AsyncDataLoad()
		{
			GameManager.Instance.LoadingInfo = true;
			if (m_protocol != null)
			{
				while (m_protocol.IsRun())
				{
					yield return null;
				}
				if (m_protocol.GetResponseCode() == 0)
				{
					Net.MonsterDetail.Response response = m_protocol.response_;
					m_card.Favorite = (int)response.Favorite;
					m_card.Lv = (int)response.NowLevel;
					m_card.MaxLv = (int)response.MaxLevel;
					m_card.HP = (int)response.Hp;
					m_card.STR = (int)response.Atk;
				}
			}
			while (!m_gui.IsReady() || !m_caption.IsReady() || !IsReady())
			{
				yield return null;
			}
			m_gui.Initialize();
			m_gui.SetName(GetMessage("Monster_name", GetStringFromBytes(GetGlobal().GetExcelMonsterData(m_card.ID).m_name_msg_id)));
			m_gui.SetType(m_card.Attribute);
			m_gui.SetRarityIcon(m_card.Rarity, m_card.ID);
			m_gui.SetCost(m_card.Cost);
			m_gui.SetLevel(m_card.Lv);
			m_gui.SetMaxLevel(m_card.MaxLv);
			m_gui.SetHpNum(m_card.HP);
			m_gui.SetAtkNum(m_card.STR);
			m_caption.ChangeText(GetMessage("T_Party", "party_detail_biglbl"));
			m_gui.In();
			// After In, which shows every skill button: a skill id of 0 is a skill the character
			// does not have, and its button is hidden.
			m_gui.SetSkillData((int)Quest.SummonData.emSummonDetailsMagicType.Quick, (m_card.QuickMagicID > 0) ? m_card.QuickMagicID : -1);
			m_gui.SetSkillData((int)Quest.SummonData.emSummonDetailsMagicType.Charge, (m_card.ChargeMagicID > 0) ? m_card.ChargeMagicID : -1);
			m_gui.SetSkillData((int)Quest.SummonData.emSummonDetailsMagicType.Ability, (m_show_ability && m_card.AbilityID > 0) ? m_card.AbilityID : -1);
			m_caption.In();
			m_caption.SetEnableDetailButton(IsFavoriteEnable());
			GameManager.Instance.LoadingInfo = false;
		}

		/// <summary>Sets the favourite mark, or clears it when set (MonsterFavoriteSet/Reset).</summary>
		public void ToggleFavorite()
		{
			if (IsFavoriteEnable() && m_async_func == null && m_popup_func == null)
			{
				m_async_func = AsyncFavorite(m_card.Favorite != 1);
			}
		}

		private IEnumerator AsyncFavorite(bool favorite)
		{
			Net.NetBase protocol;
			if (favorite)
			{
				Net.MonsterFavoriteSet set = new Net.MonsterFavoriteSet();
				set.request_.UniqueId = m_card.UniqueID;
				set.Send();
				protocol = set;
			}
			else
			{
				Net.MonsterFavoriteReset reset = new Net.MonsterFavoriteReset();
				reset.request_.UniqueId = m_card.UniqueID;
				reset.Send();
				protocol = reset;
			}
			GameManager.Instance.LoadingInfo = true;
			while (protocol.IsRun())
			{
				yield return null;
			}
			GameManager.Instance.LoadingInfo = false;
			if (protocol.GetResponseCode() != 0)
			{
				yield break;
			}
			m_card.Favorite = favorite ? 1 : 0;
			m_popup_func = PopupMessage(GetMessage("T_Party", favorite ? "party_detail_favorite_set" : "party_detail_favorite_reset"), null);
		}
	}
}
