/*
 * Holds a player's hand as a card collection, along with identity and score counters, and picks
 * out which hand cards can be played against the field's available and empty positions.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace SevensConsole
{
    public class Player : CardCollection
    {
        public Player(int idPlayer)
        {
            Id = idPlayer;
        }

        public int Id { get; set; }
        public int IsRobot { get; set; }
        public string Name { get; set; }
        public int AmountWonTimedOut { get; set; }
        public int GamesWon { get; set; }
        public int TotalGames { get; set; }
        public int Credits { get; set; }
        
        public void Initialization(List<Card> initCollection)
        {
            // Clearing first makes this replace the hand rather than add to it.
            Clear();
            Push(initCollection);
        }

        /// <summary>
        /// Tests every hand card against each available field card with CheckPairing and each empty
        /// slot with Equals; a card is added once per match, so it can appear more than once.
        /// </summary>
        public List<Card> GetAvailable(List<Card> fieldAvailable, List<Card> fieldEmpty)
        {
            List<Card> available = new List<Card>();
            foreach (Card card in Collection)
            {                
                for (int j = 0; j < fieldAvailable.Count; j++)
                {
                    if (card.CheckPairing(fieldAvailable[j]))
                    {
                        available.Add(card);
                    }
                }
                for (int i = 0; i < fieldEmpty.Count; i++)
                {
                    if (card.Equals(fieldEmpty[i]))
                    {
                        available.Add(card);
                    }
                }
               
            }
            return available;
        }

        public override string ToString()
        {
            return string.Format("Player: {0}, {1} : {2}", Id, Name, base.ToString());

        }

    }

}
