using System.Collections.Generic;

namespace LandeLor.Game.Common
{
	/// <summary>
	/// The player's monster box: the owned cards, found by their unique id.
	/// </summary>
	public class CardBox
	{
		private List<Card> m_cards = new List<Card>();

		public List<Card> Cards
		{
			get { return m_cards; }
		}

		public int Count
		{
			get { return m_cards.Count; }
		}

		/// <summary>
		/// Adds a card, or replaces the card that has its unique id.
		/// </summary>
		public void Add(Card card)
		{
			int index = IndexOf(card.Data.UniqueID);
			if (index >= 0)
			{
				m_cards[index] = card;
			}
			else
			{
				m_cards.Add(card);
			}
		}

		/// <summary>The card with that unique id; null when the box has none.</summary>
		public Card Find(long uniqueId)
		{
			int index = IndexOf(uniqueId);
			return (index >= 0) ? m_cards[index] : null;
		}

		/// <summary>Takes out the card with that unique id; false when the box has none.</summary>
		public bool Remove(long uniqueId)
		{
			int index = IndexOf(uniqueId);
			if (index < 0)
			{
				return false;
			}
			m_cards.RemoveAt(index);
			return true;
		}

		public void Clear()
		{
			m_cards.Clear();
		}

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
