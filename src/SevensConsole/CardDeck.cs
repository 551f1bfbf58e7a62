/*
 * Builds a deck from a total card count. Initialization clears the deck and fills each of the 4
 * suits with the top CountCardSuit ranks up to 12, numbering ids from 0. PullRandom removes cards
 * at random positions, and GetBone finds a card without removing it.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SevensConsole
{
    /// <summary>
    /// Колода игральных карт.
    /// </summary>
    public class CardDeck : CardCollection
    {
        private Random random;

        public CardDeck(int countInDeck)
        {
            random = Utils.RandomValue;
            CountInDeck = countInDeck;
            // Integer division, so a count that does not divide by 4 loses the remainder.
            CountCardSuit = CountInDeck / Card.CountSuit;
        }

        public int CountInDeck { get; protected set; }
        public int CountCardSuit { get; private set; }

        public void Initialization()
        {
            Clear();

            int id = 0;
            // For 36 cards, CountCardSuit is 9 and min is 4, so each suit gets ranks 4 to 12 and
            // ids run from 0 to 35.
            int min = 13 - CountCardSuit;
            for (int i = 0; i < Card.CountSuit; i++)
            {
                for (int j = min; j <= Card.MaxMeaning; j++)
                {
                    Push(new Card(id++, i, j));
                }
            }
        }

        public Card GetBone(int cardId)
        {
            for (int i = 0; i < Collection.Count; i++)
            {
                if (Collection[i].Id == cardId) return Collection[i];
            }

            return null;
        }

        public void Reshufle()
        {
            Collection.ListShufle();
        }

        public List<Card> PullRandom(int countElements)
        {
            List<Card> cards = new List<Card>();
            for (int i = 0; i < countElements; i++)
            {
                // The upper bound is exclusive and Count shrinks after each removal, so each draw
                // picks from the cards still left.
                var index = random.Next(0, Count);
                cards.Add(Collection[index]);
                Collection.RemoveAt(index);
            }
            return cards;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            foreach (var card in Collection)
            {
                builder.AppendLine("Id: " + card.Id + ", Value: " + card.ToString());
            }
            return builder.ToString();
        }
    }
}
