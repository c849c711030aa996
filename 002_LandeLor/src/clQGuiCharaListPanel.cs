using LanbeTix.Gfx;

namespace LandeLor
{
	/// <summary>
	/// One row of the character list: a character icon (one of the shared pooled icons, or its
	/// own) with the name of its ability. A tap on the icon gives the delegate OffEdgeFunc(PanelID)
	/// and, when the press has played, AnimeEndFunc(PanelID); a long hold gives HoldFunc(PanelID)
	/// and then AnimeEndFunc(PanelID) once the finger is gone, so the delegate can tell the two
	/// apart.
	/// </summary>
	public class clQGuiCharaListPanel : clQGuiBase
	{
		private clQGuiCharacter m_icon;
		private clQGuiCharaList.ListType m_type;
		private InputDelegate m_delegate;
		private ImageView m_param;
		private TextView m_ability;
		// Set from the hold until the finger leaves; it survives the panel going off.
		private bool m_hold;

		public int PanelID { get; set; }

		public clQGuiCharacter Icon
		{
			get { return m_icon; }
		}

		/// <summary>With no icon given the panel makes its own.</summary>
		public clQGuiCharaListPanel(clQGuiCharacter icon, clQGuiCharaList.ListType type, PostRenderManager.emGuiLayer layer) : base(layer)
		{
			m_type = type;
			m_icon = (icon != null) ? icon : new clQGuiCharacter();
			AddChild("ch", m_icon);
		}

		protected override void Awake()
		{
			AssetBundleFileInfo info = new AssetBundleFileInfo();
			info.bundle = "Layout_party";
			info.layout = "party_sw_chara_panel_layout";
			info.anim_list.Add("party_sw_chara_panel_anim");
			info.pack_list.Add("party_pack");
			AddBundleFileInfo(info);
		}

		protected override void Initialize()
		{
			m_param = layout.Root.FindViewById("ic_param") as ImageView;
			m_ability = layout.Root.FindViewByExId("sw_chara_ability_txt") as TextView;
			// A party member's row names its own ability, a support's the ability it lends.
			ChengeTexture("ic_param", "party_pack", (m_type == clQGuiCharaList.ListType.eParty) ? "party_ic_ability_own" : "party_ic_ability_sup");
		}

		protected override void DoUpdate()
		{
			if (m_hold && !m_icon.IsHold())
			{
				m_hold = false;
				if (m_phase == emPhase.ON_01)
				{
					m_phase = emPhase.ON_00;
				}
				if (m_delegate != null)
				{
					m_delegate.AnimeEndFunc(PanelID);
				}
			}
			switch (m_phase)
			{
			case emPhase.ON_00:
				if (m_icon.IsLongTap())
				{
					m_hold = true;
					m_phase = emPhase.ON_01;
					if (m_delegate != null)
					{
						m_delegate.HoldFunc(PanelID);
					}
				}
				else if (m_icon.GetOffEdge())
				{
					m_phase = emPhase.ANIM_TOUCH;
					if (m_delegate != null)
					{
						m_delegate.OffEdgeFunc(PanelID);
					}
				}
				break;
			case emPhase.ON_01:
				// Held: waits for the finger to leave (above).
				break;
			case emPhase.ANIM_TOUCH:
				if (m_icon.IsWaiting())
				{
					m_phase = emPhase.ON_00;
					if (m_delegate != null)
					{
						m_delegate.AnimeEndFunc(PanelID);
					}
				}
				break;
			default:
				base.DoUpdate();
				break;
			}
		}

		public void SetDelegate(InputDelegate input)
		{
			m_delegate = input;
		}

		public void SetTexture(int monster_id)
		{
			m_icon.SetCharacter(monster_id);
		}

		public void SetRarity(int rarity)
		{
			m_icon.SetRarity(rarity);
		}

		public void SetFavorite(bool is_favorite)
		{
			m_icon.SetDispFavorite(is_favorite);
		}

		public void SetCheckBox(bool is_check)
		{
			m_icon.SetDispCheckbox(is_check);
		}

		public void SetInParty(bool is_inparty)
		{
			m_icon.SetInParty(is_inparty);
		}

		public void SetAbilityUse(bool is_use)
		{
			m_icon.SetAbilityUse(is_use);
		}

		public void SetCostOver(bool is_costover)
		{
			m_icon.SetCostOver(is_costover);
		}

		public void SetSelectable(bool is_selectable)
		{
			m_icon.SetSelectable(is_selectable);
		}

		/// <summary>Hides the portrait, rarity, favourite mark and figures of the icon.</summary>
		public void HideIconData()
		{
			m_icon.HideIconData();
		}

		/// <summary>Makes the icon the "remove" entry.</summary>
		public void SetDropButton()
		{
			m_icon.SetDropButton();
		}

		/// <summary>Hides the ability mark in front of the ability name.</summary>
		public void HideParamIcon()
		{
			m_param.Show = false;
		}

		public void SetEnableAbilityText(bool enable)
		{
			m_ability.Show = enable;
		}

		public void SetAbilityText(string text)
		{
			m_ability.Text = text;
		}
	}
}
