using System.Collections;
using System.Collections.Generic;
using LandeLor.Core;
using LandeLor.Game.Common;

namespace LandeLor.Game
{
	/// <summary>
	/// Power-up: the player picks the character to raise, then up to MATERIAL_MAX characters to
	/// use up on it, and MonsterEnhance raises it. Party members and favourites cannot be used up.
	/// The back button goes from the materials back to the choice of the character to raise.
	/// </summary>
	public class PowerUpScene : CharaBoxSceneBase
	{
		private const int MATERIAL_MAX = 5;

		// The character to raise; null while it is being chosen.
		private PossessionData m_base;

		public PowerUpScene(LocalSceneList parent) : base(parent)
		{
		}

		protected override string CaptionKey
		{
			get { return "party_menu_train"; }
		}

		protected override IEnumerator SendTop()
		{
			clSaveData save = GetSaveDataInstance();
			return SendBoxTop(save.EnhanceSortSelectType, save.EnhanceSortType);
		}

		protected override IEnumerator SendMore()
		{
			clSaveData save = GetSaveDataInstance();
			return SendBoxMore(save.EnhanceSortSelectType, save.EnhanceSortType);
		}

		protected override void OnLoaded()
		{
			UpdateStep();
		}

		protected override void UpdatePanel(clQGuiCharaListPanel panel, PossessionData chara)
		{
			if (chara == m_base)
			{
				panel.SetSelectable(false);
			}
			else if (m_base != null && (chara._inParty || chara._info.Favorite == 1))
			{
				panel.SetSelectable(false);
			}
			else
			{
				base.UpdatePanel(panel, chara);
			}
		}

		protected override void OnTap(int index)
		{
			PossessionData chara = m_charas[index];
			GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER, false);
			if (m_base == null)
			{
				m_base = chara;
				UpdateStep();
			}
			else if (chara == m_base)
			{
				ClearBase();
			}
			else if (chara._inParty || chara._info.Favorite == 1)
			{
				OpenMessage(GetMessage("T_Party", "chrpow_cmn_powjudg8_msg"), null);
			}
			else if (!chara._use && GetMaterials().Count >= MATERIAL_MAX)
			{
				OpenMessage(GetMessage("T_Party", "chrpow_cmn_material_max", MATERIAL_MAX), null);
			}
			else
			{
				chara._use = !chara._use;
				SetPanel(index);
				UpdateStep();
			}
		}

		protected override void OnListButton(int index)
		{
			List<PossessionData> materials = GetMaterials();
			if (index != clQGuiCharaList.BTN_DECIDE || m_base == null || materials.Count == 0)
			{
				return;
			}
			OpenConfirm(GetMessage("T_Party", "chrpow_cmn_confirm", GetCharaName(m_base._info.ID), materials.Count), () => {
				m_async_func = AsyncEnhance(materials);
			});
		}

		protected override void OnBack()
		{
			if (m_base != null)
			{
				ClearBase();
			}
			else
			{
				Leave();
			}
		}

		private void ClearBase()
		{
			m_base = null;
			foreach (PossessionData chara in m_charas)
			{
				chara._use = false;
			}
			UpdateStep();
		}

		// Shows what is being chosen now, and the decide button while materials are.
		private void UpdateStep()
		{
			if (m_base == null)
			{
				m_gui.SetCostNum(GetMessage("T_Party", "chrpow_cmn_base"));
			}
			else
			{
				m_gui.SetCostNum(GetMessage("T_Party", "chrpow_cmn_material", GetMaterials().Count, MATERIAL_MAX));
			}
			m_gui.SetEnableButton(clQGuiCharaList.BTN_DECIDE, m_base != null);
			for (int i = 0; i < m_panels.Count; i++)
			{
				SetPanel(i);
			}
		}

		private List<PossessionData> GetMaterials()
		{
			return m_charas.FindAll(chara => chara._use);
		}

		private IEnumerator AsyncEnhance(List<PossessionData> materials)
		{
			BelratorGlobal global = GetGlobal();
			global.PowerUpCard = m_base._info;
			global.PowerUpMaterials = materials.ConvertAll(chara => chara._info);
			Net.MonsterEnhance protocol = new Net.MonsterEnhance();
			protocol.request_.BaseUniqueId = m_base._info.UniqueID;
			foreach (PossessionData chara in materials)
			{
				protocol.request_.SacrificeIds.Add(chara._info.UniqueID);
			}
			GameManager.Instance.LoadingInfo = true;
			protocol.Send();
			while (protocol.IsRun())
			{
				yield return null;
			}
			GameManager.Instance.LoadingInfo = false;
			// A refusal has been shown by the session; the choice stays as it was.
			if (protocol.GetResponseCode() != 0)
			{
				yield break;
			}
			Net.MonsterEnhance.Response response = protocol.response_;
			global.PlayerInfo.Coin = (int)response.HaveCoins;
			string key = (response.IsGreat != 0) ? "chrpow_cmn_result_great" : "chrpow_cmn_result";
			OpenMessage(GetMessage("T_Party", key, response.HpUpValue, response.AtkUpValue, response.ReturnCoins), null);
			m_base = null;
			IEnumerator reload = Reload();
			while (reload.MoveNext())
			{
				yield return null;
			}
		}
	}
}
