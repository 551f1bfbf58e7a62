/*
 * Holds a fixed array of players plus a current-turn Index that wraps to 0 after the last seat.
 * Initialization deals deck.Count / Count cards to each player through PullRandom. The division
 * remainder is never dealt: 52 cards for 3 players gives 17 each and leaves 1.
 */
using System;
using System.Collections;
using System.Text;

using UnityEngine;

namespace SevensConsole
{
	public class PlayerCollection : System.Collections.IEnumerable
	{
		public Player[] Players { get; set; }
		
		/// <summary>
		/// Not range-checked; Current and the indexer throw if it is outside 0..Count-1.
		/// </summary>
		public int Index { get; set; }
		
		public int Count { get { return Players.Length; } }
        
        public int Bet { get; set; }

        public Player Current
		{
			get
			{
				return Players[Index];
			}
			set
			{
				Players[Index] = value;
			}
		}
		
		public Player this[int index] 
		{
			get
			{
				return Players[index];
			}
			set
			{
				Players[index] = value;
			}
		}
		
		public PlayerCollection (int countPlayers)
		{
			this.Index = 0;
			this.Players = new Player[countPlayers];
			for (int i = 0; i < countPlayers; i++)
			{
				Players[i] = new Player(i);
			}
		}
		
		public void Initialization(CardDeck deck)
		{
			// The hand size is computed once, before any card is pulled.
			int countForPlayer = deck.Count / Count;
			for (int i = 0; i < Count; i++)
			{
				this[i].Initialization(deck.PullRandom(countForPlayer));
			}
		}

        public void SetNames(string[] names)
        {
            // Stops at the shorter array, so extra names are ignored and players without a name
            // keep their old one.
            for (int i = 0; i < Players.Length && i < names.Length; i++)
            {
                Players[i].Name = names[i];
            }
        }

        public void SetCurrentId (int idPlayer)
        {
            this.Index = idPlayer;
        }
        
		public void NextPlayer ()
		{
			if (++Index >= Count)
			{
				Index = 0;
			}
		}
        
        /// <summary>
        /// Returns the seat after Index using the same wraparound as NextPlayer, without changing
        /// Index.
        /// </summary>
        public int GetNextIndex()
        {
            int nextIndex = Index;
            if (++nextIndex >= Count)
            {
                nextIndex = 0;
            }
            return nextIndex;
        }

		public IEnumerator GetEnumerator ()
		{
			return Players.GetEnumerator();
		}
		
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < Players.Length; i++)
			{
				sb.AppendLine(Players[i].ToString());
			}
			
			return sb.ToString();
		}
	}
}
