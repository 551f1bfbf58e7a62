/*
 * Keeps a client's view of a multiplayer round, rebuilt from pipe-separated server messages whose
 * first field is a command code. Codes 30–34 update the turn indexes, the last played card, this
 * client's hand and every player's card count. Code 50 gives the winner and loser, and code 54
 * gives end-of-round scores and all hands. Deck maps two-digit card ids to Card objects. GetRealId
 * rotates server seat indexes so that this client's own seat, IndexPlayer, becomes 0. Any other
 * code is ignored.
 */
using System;
using System.Collections.Generic;

namespace SevensConsole
{
    public class MpStateGame
    {
        public const float TimeWaitPlayer = 35;

        private int cardRunId;

        private int countPlayer;

        public string[] PlayersName { get; set; }

        public string NumberGame { get; set; }

        public int CountPlayer { get { return countPlayer; } }

        public int IndexActive { get; set; }

        public int IndexRun { get; set; }

        public int IndexPlayer { get; set; }

        public CardDeck Deck { get; set; }

        public int CountDeck { get; set; }

        public int Command { get; set; }

        public int CommandId { get; set; }

        public int[] Players { get; set; }

        public int[] CardsId { get; set; }

        public FieldCollection Field { get; set; }

        public List<Card> Cards { get; set; }

        public List<Card>[] CardsPlayer { get; private set; }

        public Card CardRun { get; set; }

        public int IndexPlayerWin { get; set; }

        public int IndexPlayerLoss { get; set; }

        public int[] Score { get; private set; }

        public MpStateGame(int numberGame, int countPlayer, int countInDeck)
        {
            this.countPlayer = countPlayer;
            // Formatted with two digits, so game 7 is stored as "07".
            this.NumberGame = numberGame.ToString("00");
            
            Deck = new CardDeck(countInDeck);
            Players = new int[countPlayer];
            Cards = new List<Card>();
            CardsPlayer = new List<Card>[countPlayer];
            for (int i = 0; i < countPlayer; i++)
            {
                CardsPlayer[i] = new List<Card>();
            }
        }

        public void Initialization()
        {
            Deck.Initialization();
        }
			
		public void Parse(string response)
		{	
			string[] args = response.Split( new char[] { '|' } );
			switch (args[0])
			{
				case "30":
				case "31":
				case "32":
				case "33":
				case "34":
                    SetData3X(args);
                    break;
                
                case "50":
                    SetData50(args);
                    break;

                case "54":                    
                    SetData54(args);
                    break;
            }
		}
        
        private void SetData50(string[] args)
        {
            IndexPlayerWin = int.Parse(args[3]);
            IndexPlayerLoss = int.Parse(args[4]);
        }

        private void SetData54(string[] args)
        {
            // Scores arrive as one comma-separated field, one entry per seat.
            int[] score = new int[countPlayer];
            string[] arrayScore = args[3].Split(new char[] { ',' });
            for (int i = 0; i < countPlayer; i++)
            {   
                // Per-player fields in message 54 are in server seat order, so each seat is rotated
                // through GetRealId to this client's view, as the cards below are.
                score[GetRealId(i)] = int.Parse(arrayScore[i]);
            }


            // Each comma entry is a run of two-digit card ids for one seat; an empty entry leaves
            // that hand empty.
            string[] arrayCards = args[4].Split(new char[] { ',' });
            for (int i = 0; i < countPlayer; i++)
            {
                int[] cardsId = ConvertToArray(arrayCards[i]);
                int idPlayer = GetRealId(i);

                // Hands are replaced, not merged, so a repeated 54 message gives the same result.
                CardsPlayer[idPlayer].Clear();
                if (cardsId.Length > 0)
                {
                    for (int j = 0; j < cardsId.Length; j++)
                    {
                        CardsPlayer[idPlayer].Add(Deck.GetBone(cardsId[j]));
                    }
                }
            }

            IndexPlayerWin = int.Parse(args[5]);
            // Score is assigned only after every entry parsed, so a parse failure leaves the
            // previous scores in place.
            Score = score;
        }

        //command|idPlayer|idCard|Cards|Players|CountDeck|IndexPlayer|IndexActive|IndexRun|CommandId
        private void SetData3X(string[] args)
        {
            Command = int.Parse(args[0]);
            // An empty idCard field leaves CardRun at the card from the previous message.
            if (args[2].Length > 0)
            {
                cardRunId = int.Parse(args[2]);
                CardRun = Deck.GetBone(cardRunId);
            }
            CountDeck = int.Parse(args[5]);
            IndexPlayer = int.Parse(args[6]);
			IndexActive = int.Parse(args[7]);
			IndexRun = int.Parse(args[8]);
            CommandId = int.Parse(args[9]);
            // CardsId must be parsed before SetPlayers, which inserts this client's card count
            // using CardsId.Length.
            CardsId = ConvertToArray(args[3]);
            CreateBonesPlayer(CardsId);
			SetPlayers(args[4]);
		}
		
        public int GetRealId(int indexFind)
        {
            return GetRealId(indexFind, IndexPlayer);
        }

        /// <summary>
        /// Subtracts the client's seat and wraps negatives. With 4 players and indexPlayer 2, seat
        /// 1 gives -1 + 4 = 3, and seat 2 gives 0.
        /// </summary>
        public int GetRealId(int indexFind, int indexPlayer)
        {
            int realId = indexFind - indexPlayer;
            if (realId < 0)
            {
                realId += countPlayer;
            }
            return realId;
        }

		private void SetPlayers(string inputString)
		{
            // The server omits this client's own count. Inserting it at IndexPlayer*2 fills the
            // gap: with IndexPlayer 1, "0912" and 10 cards in hand, the string becomes "091012",
            // so Players is [9,10,12] in server seat order.
            inputString = inputString.Insert(IndexPlayer * 2, CardsId.Length.ToString("00"));
            for (int i = 0; i < Players.Length; i++)
			{   
				Players[i] = int.Parse(inputString.Substring(i * 2, 2));
			}
		}
		
		protected int[] ConvertToArray(string input)
		{
			// Integer division drops a trailing odd character: "0512" gives [5,12], and "" gives
			// an empty array.
			int[] output = new int[input.Length / 2];
			for (int i = 0; i < output.Length; i++)
			{
				output[i] = int.Parse(input.Substring(i * 2, 2));
			}			
			return output;
		}
		
		private void CreateBonesPlayer(int[] bonesId)
		{
			// The hand is rebuilt from scratch on each 3X message.
			Cards.Clear();
			for (int i = 0; i < bonesId.Length; i++)
			{
				Cards.Add(Deck.GetBone(bonesId[i]));
			}
		}

		public List<Card> GetEmptyCollection(int countCards)
		{
			List<Card> emptyCollection = new List<Card>();
            for (int i = 0; i < countCards; i++)
            {
                // Each entry is a separate new Card(0,0,0), so callers get countCards distinct
                // objects.
                emptyCollection.Add(new Card(0,0,0));
            }
            
			return emptyCollection;
		}
    }
}
