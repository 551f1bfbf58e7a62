/*
 * Runs one local round of the game and can save its entire state to a '#'-separated sync string
 * and rebuild from it. Sections in order are game data, first card, field rows, hands, active
 * seat, credits with names, NameGame and the field's CountRun. GetSyncString writes them, and the
 * string constructor reads them in the same positions. Play runs in this order: Initialization
 * deals, FirstRun opens with FirstCard, then Run or AutoRun each place one card and pass the turn,
 * with CheckGameOver and CheckAvailable queried in between. The bank helpers report credits in a
 * four-slot array indexed by player Id.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

namespace SevensConsole
{
	public class SevensManager
    {
        public readonly int CodeGame;

        public int CountPlayer { get; set; }
		
		public int CountInDeck { get; set; }
		
		public int CountRound { get; set; }

        public int IndexPlayerWin { get; set; }

        public int IndexPlayer { get; set; }

        public int CreditBank { get; set; }

        public int IsGameOver { get; set; }

        public int Bet { get; set; }
		
		public string NameGame { get; set; }

        public Card FirstCard { get; set; }

        public PlayerCollection Players { get; set; }

        public Player MainPlayer
        {
            get { return Players[IndexPlayer]; }
        }

        public CardDeck Deck { get; set; }

        public FieldCollection Field { get; set; }

        public AlgorithmController Algorithm { get; set; }

        /// <summary>
        /// The deck is only created here; Initialization must run before play so the deck, field
        /// and hands are filled.
        /// </summary>
        public SevensManager(int codeGame, Card firstCard, int countInDeck, int countPlayers)
        {
            this.CodeGame = codeGame;
            this.CountInDeck = countInDeck;
            this.CountPlayer = countPlayers;
            this.FirstCard = firstCard;
            this.Algorithm = new AlgorithmController();

            Deck = new CardDeck(countInDeck);
            Field = new FieldCollection(FirstCard);
            Players = new PlayerCollection(countPlayers);
        }

        public SevensManager(string syncString)
        {   
            Algorithm = new AlgorithmController();    
            string[] dataSync = syncString.Split(new char[] { '#' });

            //DADOS DO JOGO            
            string[] dataGame = dataSync[0].Split(new char[]{','});
            // The string lists CountPlayer before CountInDeck; indexes here follow GetSyncString's
            // order, not the order of these assignments.
            CountInDeck = int.Parse(dataGame[1]);
            CountPlayer = int.Parse(dataGame[0]);
			CountRound = int.Parse(dataGame[2]);
            IndexPlayerWin = int.Parse(dataGame[3]);
            IndexPlayer = int.Parse(dataGame[4]);
            CreditBank = int.Parse(dataGame[5]);
            Bet = int.Parse(dataGame[6]);
            CodeGame = int.Parse(dataGame[7]);

            Deck = new CardDeck(CountInDeck);
            // The deck is filled first so that field and hand cards can be taken from it by id
            // below.
            Deck.Initialization();

            //CARTA DE SAIDA
            string[] dataFirstCard = dataSync[1].Split(new char[]{','});
            FirstCard = new Card(int.Parse(dataFirstCard[0]), int.Parse(dataFirstCard[1]), int.Parse(dataFirstCard[2]));  
            
            //BAIXO
            string[] dataField = dataSync[2].Split(new char[]{'|'});
            Field = new FieldCollection(FirstCard);
            // Initialization clears the rows and sets CountRun to 0, which is why CountRun is
            // restored last, from section 7.
            Field.Initialization(Deck);
            for (int i = 0; i < Field.Field.Length; i++)
            {
                // RemoveEmptyEntries drops the empty piece after each trailing comma: "3,4,5,"
                // yields three ids, and an empty row yields none.
                string[] dataBones = dataField[i].Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
                for (int j = 0; j < dataBones.Length; j++)
                {
                    // Ids were written front to back, so AddLast rebuilds each row in its saved
                    // order.
                    Field.Field[i].AddLast(Deck.Pull(int.Parse(dataBones[j])));
                }
            }

            //JOGADORES
            string[] dataPlayers = dataSync[3].Split(new char[] { '|' });
            Players = new PlayerCollection(CountPlayer);
            for (int i = 0; i < Players.Count; i++)
            {
                string[] dataBones = dataPlayers[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                for (int j = 0; j < dataBones.Length; j++)
                {
                    Players[i].Push(Deck.Pull(int.Parse(dataBones[j])));
                }
            }

            //JOGADOR ATIVO
            Players.SetCurrentId(int.Parse(dataSync[4]));
            
            string[] dataNames = dataSync[5].Split(new char[] { '|' });

            for (int i = 0; i < Players.Count; i++)
            {
                string[] dataName = dataNames[i].Split(new char[] { ',' });
                for (int j = 0; j < Players.Players.Length; j++)
                {
                    Players.Players[i].Credits = int.Parse(dataName[0]);
                    // The name is saved escaped, as ',', '|' and '#' are separators.
                    Players.Players[i].Name = Uri.UnescapeDataString(dataName[1]);
                }
            }
			
			// NameGame is stored and read as raw text, without escaping.
			NameGame = dataSync[6];
			
			Field.CountRun = int.Parse(dataSync[7]);
        }

        public string GetSyncString()
        {
            StringBuilder syncString = new StringBuilder();

            //DADOS DO JOGO
            syncString.Append(string.Format("{0},{1},{2},{3},{4},{5},{6},{7}#", CountPlayer, CountInDeck, 
				CountRound, IndexPlayerWin, IndexPlayer, CreditBank, Bet, CodeGame));

            //CARTA DE SAIDA
            syncString.Append(string.Format("{0},{1},{2}#", FirstCard.Id, FirstCard.Suit, FirstCard.Meaning));
            
            //BAIXO
            for (int i = 0; i < Field.Field.Length; i++)
            {
                // The separator is written even for empty rows, so row i always stays at position
                // i.
                if (i > 0)
                {
                    syncString.Append("|");
                }
                
                LinkedList<Card> list = Field.Field[i];
                LinkedListNode<Card> nodeParse = list.First;
                while (nodeParse != null)
                {
                    syncString.Append(nodeParse.Value.Id.ToString() + ",");
                    nodeParse = nodeParse.Next;
                }
            }
            syncString.Append("#");

            //JOGADORES
            for (int i = 0; i < Players.Players.Length; i++)
            {
                if (i > 0)
                {
                    syncString.Append("|");
                }

                // Each id is followed by a comma, which the parser removes with
                // RemoveEmptyEntries.
                for (int j = 0; j < Players.Players[i].Collection.Count; j++)
                {
                    syncString.Append(Players.Players[i].Collection[j].Id.ToString() + ",");
                }
            }

            //JOGADOR ATIVO
            syncString.Append("#" + Players.Index + "#");			
			
			//PLAYER INFO			
			for (int i = 0; i < Players.Players.Length; i++)
            {
                if (i > 0)
                {
                    syncString.Append("|");
                }
				
                syncString.Append(Players.Players[i].Credits + "," + Uri.EscapeDataString(Players.Players[i].Name));
            }
			
			// Appends sections 6 and 7, NameGame and CountRun, with no trailing '#'.
			syncString.Append("#" + NameGame + "#" + Field.CountRun);
			
            return syncString.ToString();
        }

        public void Initialization()
        {
            Deck.Initialization();
            Field.Initialization(Deck);
            Players.Initialization(Deck);
			
			// -1 means no winner yet; CheckGameOver treats any value above -1 as game over.
			IndexPlayerWin = -1;
			CountRound++;
        }
        
        public void SetNames(string[] names)
        {
            // Utils.SelectRandom returns one string from names, which is split on commas into
            // per-player names.
            Players.SetNames(Utils.SelectRandom(names).Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries));
        }

        public void SetCredits (int startCredits)
        {   
            for (int i = 0; i < Players.Count; i++)
            {
                Players[i].Credits = startCredits;
            }
            // The bank is emptied along with resetting credits.
            CreditBank = 0;
        }

        public void SetMyName(string name)
        {
            Players.Players[IndexPlayer].Name = name;
        }
		
		public void Run (Card card)
		{
			// Run does not remove the card from any hand. Callers must do that first, as AutoRun
			// and FirstRun do.
			Field.Run(card);
			Players.NextPlayer();
        }

        public void AutoRun ()
        {
            // The algorithm picks the current player's card; it is removed from the hand, placed,
            // and then the turn passes.
            Card card = Algorithm.GetOptimalChoice(Field, Players.Current);
            Players.Current.Pull(card);
            Field.Run(card);
            Players.NextPlayer();
        }

        public int[] InitBank()
        {
            // Slots belong to player Ids; slots with no player stay int.MinValue. With 3 players
            // holding 500 credits and Bet 50, each drops to 450 and the bank becomes 150.
            int[] output = new []{int.MinValue, int.MinValue, int.MinValue, int.MinValue};

            for (int i = 0; i < Players.Count; i++)
            {
                Players[i].Credits -= Bet;
                output[Players[i].Id] = Players[i].Credits;
            }
            CreditBank = Bet * Players.Count;

            return output;
        }

        public int[] GetInitBankEmpty()
        {
            int[] output = new[] { int.MinValue, int.MinValue, int.MinValue, int.MinValue };

            for (int i = 0; i < Players.Count; i++)
            {                
                output[Players[i].Id] = Players[i].Credits;
            }
            // Sets the bank as if bets were taken, but leaves player credits unchanged.
            CreditBank = Bet * Players.Count;

            return output;
        }

        public int[] GetBankWin (int index)
		{
			// Reports current credits per Id without changing credits or the bank.
			int[] output = new []{int.MinValue, int.MinValue, int.MinValue, int.MinValue};
			
			for (int i = 0; i < Players.Count; i++)
            {
                output[Players[i].Id] = Players[i].Credits;
            }
			
            return output;
        }
		
		public int FindFirstPlayer()
		{	
			foreach (Player item in Players)
			{
				if (item.CheckInclude(FirstCard))
				{
					return item.Id;
				}
			}
			// If no hand holds FirstCard, seat 0 is returned.
			return 0;
		}

        public int FirstRun()
        {
            // If FirstCard is in no hand (a card left in the deck), it is taken from the deck.
            Card foundCard = null;
            // The opener becomes current first. Run then advances the turn, so the returned Id is
            // the next player's: with 4 players and opener 3, player 0's Id is returned.
            Players.SetCurrentId(FindFirstPlayer());
            foreach (Card item in Players.Current.Collection)
            {
                // The loop does not stop at a match; the last equal card is used.
                if (item.Equals(FirstCard))
                {
                    foundCard = item;
                }
            }
            Run(foundCard != null ? Players.Current.Pull(foundCard) : Deck.Pull(FirstCard));

            return Players.Current.Id;
        }
		
        public bool CheckGameOver()
        {
            // Every player is checked, so if several hands are empty the last one wins. A winner
            // already set is never cleared.
            foreach (Player item in Players)
            {
                if (item.Collection.Count == 0)
                {
                    IndexPlayerWin = item.Id;
                }
            }
            return IndexPlayerWin > -1;
        }	
			
		public bool CheckAvailable()
		{
			// True when Player.GetAvailable, given the row ends and starting cards of unopened
			// suits, returns at least one card.
			return Players.Current.GetAvailable(Field.GetAvailable(), Field.GetEmpty()).Count > 0;
		}
		
		public bool CheckInclude(List<Card> Collection, Card card)
        {
            for (int i = 0; i < Collection.Count; i++)
            {
                // Matching uses Equals, not reference identity.
                if (Collection[i].Equals(card))
                {
                    return true;
                }
            }
            return false;
        }
		
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			
			sb.AppendLine(Deck.ToString());
			sb.AppendLine(Field.ToString());
			sb.AppendLine(Players.ToString());
			
			return sb.ToString();
		}
    }
}
