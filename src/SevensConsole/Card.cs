/*
 * Represents a playing card with an id, a suit and a rank, and the checks used to decide what can
 * be played. Two cards pair when they share a suit and their ranks differ by exactly one. Equality
 * between cards is decided by Id alone.
 */
using System;
using System.Collections.Generic;

namespace SevensConsole
{
    /// <summary>
    /// Игральная карта.
    /// </summary>
    public class Card
    {
        public const int CountSuit = 4;
        public const int MaxMeaning = 12;

        public Card(int idCard, int suit, int meaning)
        {
            Id = idCard;
            Suit = suit;
            Meaning = meaning;
        }

        public int Id { get; private set; }

        /// <summary>
        /// Идентификатор масти карты (0-3.
        ///</summary>
        public int Suit { get; private set; }

        /// <summary>
        /// Достоинство карты (6-Й, 7-Й, 8-Й, 9-Й, 10-Й, В, Д, К, Т).
        /// </summary>
        public int Meaning { get; private set; }

        public bool CompareSuit(Card card)
        {
            return Suit == card.Suit;
        }

        public bool CompareMeaning(Card card)
        {
            return Meaning == card.Meaning;
        }

        public bool CheckPairing(Card card)
        {
            // For example, a suit 2 rank 7 card pairs with suit 2 rank 6 or rank 8, but not with
            // suit 1 rank 8.
            return Suit == card.Suit && Math.Abs(Difference(card)) == 1;
        }

		public bool CheckPairing(List<Card> cards)
		{
			// Stops at the first match and is false for an empty list.
			for (int i = 0; i < cards.Count; i++)
			{
				if (CheckPairing(cards[i])) return true;
			}

			return false;
		}

        public int Difference(Card card)
        {
            return Meaning - card.Meaning;
        }

        /// <summary>
        /// This overload compares Id only; it is a separate method and does not override
        /// object.Equals.
        /// </summary>
        public bool Equals(Card card)
        {
            return Id == card.Id;
        }

        public override string ToString()
        {
            // The rank is padded to two digits, so suit 2 rank 7 prints as "2-07".
            return string.Format("{0}-{1}", Suit, Meaning.ToString("00"));
        }
    }
}
