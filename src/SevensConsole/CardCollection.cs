/*
 * Holds cards in a list with add, remove and lookup operations. Pull removes and returns the first
 * card whose Id matches, or null when there is none. Push appends without checking for duplicates.
 * GetAvailable keeps the cards of a hand that pair with at least one field card.
 */
using System.Collections.Generic;

namespace SevensConsole
{
    /// <summary>
    /// Множество игральных карт.
    /// </summary>
    public class CardCollection
    {
        public CardCollection()
        {
            Collection = new List<Card>();
        }

        public CardCollection(params Card[] args)
        {
            // The params array is copied into a new list, so later changes to the array do not
            // reach the collection.
            Collection = new List<Card>(args);
        }

        public List<Card> Collection { get; set; }

        public int Count
        {
            get
            {
                return Collection.Count;
            }
        }

        /// <summary>
        /// Keeps the hand's order; for example, with field card 0-07, hand cards 0-06 and 0-08 are
        /// kept and 1-08 is dropped.
        /// </summary>
        public static List<Card> GetAvailable(List<Card> playerCollection, List<Card> fieldAvailable)
        {
            List<Card> collection = new List<Card>();
            {
                foreach (var card in playerCollection)
                {
                    if (card.CheckPairing(fieldAvailable)) collection.Add(card);
                }
            }

            return collection;
        }

        /// <summary>
        /// Only the first matching card is removed; any duplicates stay in the list.
        /// </summary>
        public Card Pull(Card findCard)
        {
            Card card = null;

            for (int i = 0; i < Collection.Count; i++)
            {
                if (Collection[i].Equals(findCard))
                {
                    card = Collection[i];
                    Collection.RemoveAt(i);
                    return card;
                }
            }

            return card;
        }

        public Card Pull(int idCard)
        {
            Card card = null;

            for (int i = 0; i < Collection.Count; i++)
            {
                if (Collection[i].Id == idCard)
                {
                    card = Collection[i];
                    Collection.RemoveAt(i);
                    return card;
                }
            }

            return card;
        }

        public void Push(Card newCard)
        {
            Collection.Add(newCard);
        }

        public void Push(IEnumerable<Card> newCards)
        {
            Collection.AddRange(newCards);
        }

        public void Clear()
        {
            Collection.Clear();
        }

        /// <summary>
        /// Matches by Id through Card.Equals, not by reference.
        /// </summary>
        public bool CheckInclude(Card card)
        {
            for (int i = 0; i < Collection.Count; i++)
            {
                if (Collection[i].Equals(card)) return true;
            }
            return false;
        }

        public override string ToString()
        {
            return Utils.ToString<Card>(Collection);
        }
    }
}
