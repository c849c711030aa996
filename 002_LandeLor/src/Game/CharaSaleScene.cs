/*
 * Sale scene on the shared box base: pages are fetched with the saved sell filter and sort, a tap
 * checks or unchecks a character, and the decide button asks for confirmation before sending
 * MonsterSell. Party members and favourites refuse the check with a message. After a successful
 * sale the coin total is stored, the result message opens and the list reloads from the first
 * page.
 */
using System.Collections;
using System.Collections.Generic;
using LandeLor.Core;
using LandeLor.Game.Common;

namespace LandeLor.Game
{
	/// <summary>
	/// Sale: the player checks the characters to sell and MonsterSell turns them into coins.
	/// Party members and favourites cannot be sold.
	/// </summary>
	public class CharaSaleScene : CharaBoxSceneBase
	{
		public CharaSaleScene(LocalSceneList parent) : base(parent)
		{
		}

		protected override string CaptionKey
		{
			get { return "party_menu_sell"; }
		}

		protected override IEnumerator SendTop()
		{
			clSaveData save = GetSaveDataInstance();
			return SendBoxTop(save.SellSortSelectType, save.SellSortType);
		}

		protected override IEnumerator SendMore()
		{
			clSaveData save = GetSaveDataInstance();
			return SendBoxMore(save.SellSortSelectType, save.SellSortType);
		}

		protected override void OnLoaded()
		{
			m_gui.SetEnableButton(clQGuiCharaList.BTN_DECIDE, true);
			UpdateCount();
		}

		protected override void UpdatePanel(clQGuiCharaListPanel panel, PossessionData chara)
		{
			base.UpdatePanel(panel, chara);
			// Only a favourite outside the party is made unselectable here; party members keep the
			// in-party mark the base puts on.
			if (!chara._inParty && chara._info.Favorite == 1)
			{
				panel.SetSelectable(false);
			}
		}

		protected override void OnTap(int index)
		{
			PossessionData chara = m_charas[index];
			if (chara._inParty || chara._info.Favorite == 1)
			{
				GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_CANCEL, false);
				OpenMessage(GetMessage("T_Party", "chrsel_cmn_cannot"), null);
				return;
			}
			GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER, false);
			// SetPanel redraws the check box from _use, and UpdateCount recounts the checked
			// characters, so both follow the toggle.
			chara._use = !chara._use;
			SetPanel(index);
			UpdateCount();
		}

		protected override void OnListButton(int index)
		{
			// The checked list is taken when the button is pressed; taps wait while the confirm is
			// open, so with three checked the confirm and the sale both use those three.
			List<PossessionData> sales = m_charas.FindAll(chara => chara._use);
			if (index != clQGuiCharaList.BTN_DECIDE || sales.Count == 0)
			{
				return;
			}
			OpenConfirm(GetMessage("T_Party", "chrsel_cmn_confirm", sales.Count), () => {
				m_async_func = AsyncSell(sales);
			});
		}

		private void UpdateCount()
		{
			m_gui.SetCostNum(GetMessage("T_Party", "chrsel_cmn_num", m_charas.FindAll(chara => chara._use).Count));
		}

		private IEnumerator AsyncSell(List<PossessionData> sales)
		{
			BelratorGlobal global = GetGlobal();
			// SaleCard is set before the command is sent, so it is set even when the reply is an
			// error.
			global.SaleCard = sales.ConvertAll(chara => chara._info);
			Net.MonsterSell protocol = new Net.MonsterSell();
			foreach (PossessionData chara in sales)
			{
				protocol.request_.UniqueIds.Add(chara._info.UniqueID);
			}
			GameManager.Instance.LoadingInfo = true;
			protocol.Send();
			while (protocol.IsRun())
			{
				yield return null;
			}
			GameManager.Instance.LoadingInfo = false;
			if (protocol.GetResponseCode() != 0)
			{
				yield break;
			}
			global.PlayerInfo.Coin = (int)protocol.response_.UserCoins;
			OpenMessage(GetMessage("T_Party", "chrsel_cmn_result", protocol.response_.SellCoins), null);
			// Reload empties the list and reruns the first-page load while the result message
			// stays open, since DoUpdate steps both.
			IEnumerator reload = Reload();
			while (reload.MoveNext())
			{
				yield return null;
			}
		}
	}
}
