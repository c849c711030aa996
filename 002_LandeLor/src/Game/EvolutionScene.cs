/*
 * Fills the character box list from the server in pages and evolves a chosen character. SendTop
 * asks for the first page with the saved filter and sort, keeps the total count in m_monster_max
 * and sums the materials held; SendMore asks for the characters after the last one held. OnLoaded
 * writes the material sum into the header. A tap opens a confirm whose callback sets m_async_func
 * to AsyncEvolve, which sends the evolution, shows the result message and then reloads the list.
 */
using System.Collections;
using LandeLor.Core;

namespace LandeLor.Game
{
	/// <summary>
	/// Evolution: the list holds the characters that can evolve (MonsterEvolutionTop); a tap asks
	/// whether to evolve one and MonsterEvolution does it. The header counts the evolution
	/// materials held.
	/// </summary>
	public class EvolutionScene : CharaBoxSceneBase
	{
		/// <summary>
		/// The sum of Num over the last top reply's HaveSacrificeList, for example entries of 3 and
		/// 5 give 8.
		/// </summary>
		private long m_material_num;

		public EvolutionScene(LocalSceneList parent) : base(parent)
		{
		}

		protected override string CaptionKey
		{
			get { return "party_menu_evolve"; }
		}

		protected override IEnumerator SendTop()
		{
			clSaveData save = GetSaveDataInstance();
			Net.MonsterEvolutionTop protocol = new Net.MonsterEvolutionTop();
			protocol.request_.Select = SelectList(save.AdvanceSortSelectType);
			protocol.request_.Sort = save.AdvanceSortType;
			protocol.Send();
			while (protocol.IsRun())
			{
				yield return null;
			}
			// A nonzero response code ends the request before any character is added or the
			// materials are recounted, so m_material_num keeps its earlier value.
			if (protocol.GetResponseCode() != 0)
			{
				yield break;
			}
			m_monster_max = (int)protocol.response_.MonsterSum;
			foreach (Net.MonsterEvolutionTop.Response.MonsterEvoData data in protocol.response_.MonsterEvoList)
			{
				AddChara(data.UniqueId, data.MonsterId, data.Level, data.Hp, data.Atk, data.Favorite, false);
			}
			// Reset before summing, so a reload replaces the count rather than adding to it.
			m_material_num = 0;
			foreach (Net.MonsterEvolutionTop.Response.SacrificeData data in protocol.response_.HaveSacrificeList)
			{
				m_material_num += data.Num;
			}
		}

		protected override IEnumerator SendMore()
		{
			clSaveData save = GetSaveDataInstance();
			Net.MonsterEvolutionMore protocol = new Net.MonsterEvolutionMore();
			protocol.request_.GetDir = 0L;
			// The next page starts after the last character held and uses the same select and sort
			// as the top request, so the pages line up.
			protocol.request_.BaseUniqueId = LastUniqueId();
			protocol.request_.Select = SelectList(save.AdvanceSortSelectType);
			protocol.request_.Sort = save.AdvanceSortType;
			protocol.Send();
			while (protocol.IsRun())
			{
				yield return null;
			}
			if (protocol.GetResponseCode() != 0)
			{
				yield break;
			}
			foreach (Net.MonsterEvolutionMore.Response.MonsterEvoData data in protocol.response_.MonsterEvoList)
			{
				AddChara(data.UniqueId, data.MonsterId, data.Level, data.Hp, data.Atk, data.Favorite, false);
			}
		}

		protected override void OnLoaded()
		{
			m_gui.SetCostNum(GetMessage("T_Party", "chrevo_cmn_material", m_material_num));
		}

		protected override void OnTap(int index)
		{
			GameManager.Instance.SoundManager.PlaySE(SoundManager.eSoundID.SE_ENTER, false);
			// The card is captured by the confirm's callback, so the evolution goes to the
			// character tapped.
			CardData card = m_charas[index]._info;
			OpenConfirm(GetMessage("T_Party", "chrevo_cmn_confirm", GetCharaName(card.ID)), () => {
				m_async_func = AsyncEvolve(card);
			});
		}

		private IEnumerator AsyncEvolve(CardData card)
		{
			GetGlobal().EvolCard = card;
			Net.MonsterEvolution protocol = new Net.MonsterEvolution();
			protocol.request_.UniqueId = card.UniqueID;
			// LoadingInfo is on only while the request runs and goes off before the response code
			// is checked, so a failed request does not leave it on.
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
			OpenMessage(GetMessage("T_Party", "chrevo_cmn_result", GetCharaName(card.ID)), null);
			// The reload is stepped inside this coroutine, so m_async_func stays busy until the
			// refreshed list is in.
			IEnumerator reload = Reload();
			while (reload.MoveNext())
			{
				yield return null;
			}
		}
	}
}
