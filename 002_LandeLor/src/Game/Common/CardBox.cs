using System.Collections.Generic;

namespace LandeLor.Game.Common
{
	/// <summary>
	/// The player's monster box: the owned cards, found by their unique id.
	/// </summary>
	public class CardBox
	{
		private List<Card> m_cards = new List<Card>();

		private int IndexOf(long uniqueId)
		{
			for (int i = 0; i < m_cards.Count; i++)
			{
				if (m_cards[i].Data != null && m_cards[i].Data.UniqueID == uniqueId)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
