/*
 * Models the shared table of a Sevens-style layout, with one linked list per suit that grows
 * outward from a starting rank. Initialization records the deck's starting-rank card for each
 * suit, clears the rows and resets CountRun. Run places cards: the first placement must be exactly
 * FirstCard, and later ones must extend a suit row at either end. GetAvailable and GetEmpty report
 * the legal targets, which are the row ends plus the starting cards of suits not yet opened.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace SevensConsole
{
	public class FieldCollection : CardCollection
	{
		public LinkedList<Card>[] Field { get; set; }
		
		public Card FirstCard { get; set; }

        public int CountRun { get; set; }
		
		/// <summary>
		/// Indexed by suit. An entry stays null until Initialization finds a deck card of the
		/// starting rank in that suit.
		/// </summary>
		protected Card[] initCardField;

		public FieldCollection (Card firstCard)
		{
			this.FirstCard = firstCard;
			this.Field = new LinkedList<Card>[Card.CountSuit];
			this.initCardField = new Card[Card.CountSuit];
			
			for (int i = 0; i < Card.CountSuit; i++)
			{
				Field[i] = new LinkedList<Card>();
			}
		}
		
		public void Initialization(CardDeck deck)
        {
            CountRun = 0;

            // Only the last starting-rank card of a suit is kept if the deck holds several.
            foreach (Card item in deck.Collection)
            {
				if (item.Meaning == FirstCard.Meaning)
				{
					initCardField[item.Suit] = item;
				}
            }
			
			for (int i = 0; i < Card.CountSuit; i++)
			{
				Field[i].Clear();
			}
        }
		
		public bool Run (Card card)
        {
            if (CountRun > 0)
            {
                // Only the row of the card's own suit is tried.
                if (!AddCardFieldItem(Field[card.Suit], card))
                {
                    Debug.LogError(Utils.ToString(GetAvailable()));
                    throw new Exception("Error: Unable to move this card: " + card);
                }
            }
            else
            {
                // Before anything is on the table, only FirstCard is accepted, and it opens its
                // suit row.
                if (!FirstCard.Equals(card))
                {
                    throw new Exception("Error: Invalid first card: " + card);
                }
                Field[card.Suit].AddFirst(card);
            }
            CountRun++;
			return true;
        }
		
		private bool AddCardFieldItem(LinkedList<Card> list, Card card)
        {
            if (list.Count > 0)
            {
				// A card goes in front of the row when the front card's Difference to it is -1, or
				// behind when the back card's Difference is 1. The front is tested first.
				if (list.First.Value.Difference(card) == -1)
                {
                    list.AddFirst(card);
                    return true;
                }			
				
				if (list.Last.Value.Difference(card) == 1)
                {
                    list.AddLast(card);
                    return true;
                }			
            }                   
            else
            {
                // An empty suit row accepts only a card of the starting rank.
                if (card.Meaning == FirstCard.Meaning)
                {
                    list.AddFirst(card);
                    return true;
                }

            }
            return false;
        }
		
		public List<Card> GetAvailable()
        {
            List<Card> available = new List<Card>();
            for (int i = 0; i < Field.Length; i++)
            {
				if (Field[i].Count > 0)
				{
	                available.Add(Field[i].First.Value);
	                // A row with a single card reports it once, not as both ends.
	                if (Field[i].Count > 1)
	                {
	                    available.Add(Field[i].Last.Value);
	                }
				}
            }
            return available;
        }
		
		public List<Card> GetEmpty()
        {
            List<Card> empty = new List<Card>();
            for (int i = 0; i < Field.Length; i++)
            {
                if (Field[i].Count == 0)
                {
                    // For each unopened suit, the starting card is offered as the card that would
                    // open it.
                    empty.Add(initCardField[i]);
                }
            }
            return empty;
        }
	}
}
