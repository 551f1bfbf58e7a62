// The game's server stand-in: one online room, Nines (36 cards) between the player (seat 0) and a
// computer opponent (seat 1), played by the game's own rules (SevensConsole).
using System.Collections.Generic;
using System.Linq;
using SevensConsole;

namespace Server
{
    internal sealed class Room
    {
        public const int Human = 0, Robot = 1, Seats = 2, DeckSize = 36, StartCredits = 500;
        public const string RobotName = "Robot";

        public readonly string Id;
        public string Uid;
        public readonly int Bet;
        public bool Started;   // a client connected (the first deal is coming or done)
        public bool Live;      // a game is being played
        public bool Closed;
        public int Games;      // games dealt
        public int Active;     // seat to move
        public int CommandId;

        private readonly Player[] hands = new Player[Seats];
        private readonly int[] credits = new int[Seats];
        private int bank;
        private FieldCollection field;

        public Room(string id, string uid, int bet)
        {
            Id = id;
            Uid = uid;
            Bet = bet;
            for (int i = 0; i < Seats; i++) credits[i] = StartCredits - bet;
        }

        private void Send(string line)
        {
            Account acc = ServerHost.Get(Uid);
            if (acc.Conn != null) acc.Conn.Send(line);
        }

        /// <summary>get_name_ok: names and total,won,timedOut,credits in seat order.</summary>
        public void SendNames()
        {
            Account acc = ServerHost.Get(Uid);
            string name = acc.Name.Length > 0 ? acc.Name : "Player";
            Send("get_name_ok|" + Uid + "|" + name + ":" + RobotName + "|" + Human + "|-|"
                + acc.OnlineGames + "," + acc.PvpScore + ",0," + (StartCredits - Bet) + ":"
                + "0,0,0," + (StartCredits - Bet));
        }

        /// <summary>A new game: 18 cards a seat, each seat pays the bet into the bank, the holder of 03 starts.</summary>
        public void Deal()
        {
            var deck = new CardDeck(DeckSize);
            deck.Initialization();
            field = new FieldCollection(new Card(3, 0, 7));
            field.Initialization(deck);
            List<Card> cards = deck.Collection.OrderBy(c => ServerHost.Random.Next()).ToList();
            int each = DeckSize / Seats;
            for (int i = 0; i < Seats; i++)
            {
                hands[i] = new Player(i);
                hands[i].Initialization(cards.GetRange(i * each, each).OrderBy(c => c.Id).ToList());
                credits[i] = StartCredits - Bet;
                if (hands[i].Collection.Any(c => c.Id == 3)) Active = i;
            }
            bank = Bet * Seats;
            Games++;
            Live = true;
            ServerHost.Log("room " + Id + ": game " + Games + " dealt, seat " + Active + " starts");
            SendState("30", "-", string.Empty, Active);
        }

        /// <summary>The legal cards of a seat: the starting card first, later what extends a row or opens one.</summary>
        public List<Card> Legal(int seat)
        {
            Player hand = hands[seat];
            if (field.CountRun == 0)
                return hand.Collection.Where(c => c.Id == field.FirstCard.Id).ToList();
            return hand.GetAvailable(field.GetAvailable(), field.GetEmpty())
                .GroupBy(c => c.Id).Select(g => g.First()).ToList();
        }

        public bool Place(int seat, int cardId)
        {
            if (!Live || Closed || Active != seat) return false;
            Card card = Legal(seat).FirstOrDefault(c => c.Id == cardId);
            if (card == null) return false;
            hands[seat].Pull(card);
            field.Run(card);
            Active = (seat + 1) % Seats;
            SendState("31", seat.ToString(), cardId.ToString("00"), seat);
            if (hands[seat].Count == 0) End(seat);
            return true;
        }

        public bool Skip(int seat)
        {
            if (!Live || Closed || Active != seat || Legal(seat).Count > 0) return false;
            credits[seat] -= Bet;
            bank += Bet;
            Active = (seat + 1) % Seats;
            SendState("33", seat.ToString(), string.Empty, seat);
            return true;
        }

        /// <summary>
        /// `3X|seat that acted|card|own cards|others' counts|deck|this seat|seat to move|seat that moved|command id`,
        /// always from the player's seat; the computer's turn follows after a short delay.
        /// </summary>
        public void SendState(string code, string acted, string card, int moved)
        {
            CommandId++;
            string own = string.Concat(hands[Human].Collection.Select(c => c.Id.ToString("00")));
            string others = string.Concat(Enumerable.Range(0, Seats).Where(i => i != Human).Select(i => hands[i].Count.ToString("00")));
            Send(code + "|" + acted + "|" + card + "|" + own + "|" + others + "|0|" + Human + "|" + Active + "|" + moved + "|" + CommandId);
            if (Live && Active == Robot)
            {
                int expected = CommandId;
                ServerHost.Later(ServerHost.MoveDelayMs, () =>
                {
                    if (Closed || !Live || Active != Robot || CommandId != expected) return;
                    List<Card> legal = Legal(Robot);
                    if (legal.Count == 0) Skip(Robot);
                    else Place(Robot, legal[ServerHost.Random.Next(legal.Count)].Id);
                });
            }
        }

        /// <summary>The winner takes the bank; then 54 and 50; the player's balance and pvp score follow.</summary>
        private void End(int winner)
        {
            Live = false;
            credits[winner] += bank;
            bank = 0;
            int loser = (winner + 1) % Seats;
            Send("54|-|-|" + string.Join(",", credits) + "|"
                + string.Join(",", hands.Select(h => string.Concat(h.Collection.Select(c => c.Id.ToString("00"))))) + "|" + winner);
            Send("50|-|-|" + winner + "|" + loser);
            Account acc = ServerHost.Get(Uid);
            acc.OnlineGames++;
            if (winner == Human) acc.PvpScore++;
            acc.Balance += credits[Human] - StartCredits;
            ServerHost.Log("room " + Id + ": seat " + winner + " won, credits " + string.Join(",", credits) + ", balance " + acc.Balance);
        }
    }
}
