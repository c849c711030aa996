namespace LandeLor.Game.Common
{
	/// <summary>
	/// A party: its slots in order, each a main card with up to two support cards that lend it
	/// their abilities. Filled slots stay together from slot 0.
	/// </summary>
	public class Deck
	{
		public const int CARD_NUM = 5;
		public const int SUPPORT_NUM = CardData.ADD_ABILITY_NUM;

		/// <summary>
		/// One party slot; a null card is an empty place.
		/// </summary>
		public class DeckCard
		{
			public Card MainCard;
			public Card[] SupportCard = new Card[SUPPORT_NUM];
		}

		private DeckCard[] m_cards;

		public Deck() : this(CARD_NUM)
		{
		}

		public Deck(int cardNum)
		{
			m_cards = new DeckCard[cardNum];
			for (int i = 0; i < m_cards.Length; i++)
			{
				m_cards[i] = new DeckCard();
			}
		}

		public DeckCard[] Cards
		{
			get { return m_cards; }
		}

		/// <summary>
		/// Whether the owned monster with that unique id is a main card of any slot.
		/// </summary>
		public bool IsInParty(long uniqueId)
		{
			for (int i = 0; i < m_cards.Length; i++)
			{
				if (IsCard(m_cards[i].MainCard, uniqueId))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Whether the owned monster with that unique id is a support card of any slot.
		/// </summary>
		public bool IsInSupport(long uniqueId)
		{
			for (int i = 0; i < m_cards.Length; i++)
			{
				for (int j = 0; j < m_cards[i].SupportCard.Length; j++)
				{
					if (IsCard(m_cards[i].SupportCard[j], uniqueId))
					{
						return true;
					}
				}
			}
			return false;
		}

		private static bool IsCard(Card card, long uniqueId)
		{
			return card != null && card.Data != null && card.Data.UniqueID == uniqueId;
		}
	}
}
