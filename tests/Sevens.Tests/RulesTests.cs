/*
 * These tests run the game model with no screen: which cards the field takes, the nines deal,
 * rebuilding a game from its sync string, the first card taken from the deck, and how an online
 * state turns to this client's seat. The assembly attribute turns off parallel runs for every test
 * class, since they share static state such as Engine.DataPath, ServerHost and PlayerPrefs.
 */
using System;
using System.Linq;
using SevensConsole;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sevens.Tests
{
    public class RulesTests
    {
        /// <summary>
        /// Builds a four-seat game with the given code, deck size and first card; every seat gets
        /// 500 credits and a bet of 50 before Initialization deals.
        /// </summary>
        private static SevensManager NewGame(int code, int cards, Card first)
        {
            var manager = new SevensManager(code, first, cards, 4);
            manager.SetNames(new[] { "Me,Ann,Bob,Cid" });
            manager.SetCredits(500);
            manager.Bet = 50;
            manager.Initialization();
            return manager;
        }

        [Fact]
        public void FieldTakesOnlyCardsThatExtendARowOrOpenOne()
        {
            var deck = new CardDeck(52);
            deck.Initialization();
            var field = new FieldCollection(new Card(5, 0, 5));
            field.Initialization(deck);

            // Before the first card with Id 5 is laid, any other card is refused by an exception.
            Assert.Throws<Exception>(() => field.Run(deck.GetBone(18)));
            field.Run(deck.GetBone(5));
            // Card 7 does not touch the row that 5 opened, so it is refused; 6 and 4 extend it on
            // either side.
            Assert.Throws<Exception>(() => field.Run(deck.GetBone(7)));
            field.Run(deck.GetBone(6));
            field.Run(deck.GetBone(4));
            field.Run(deck.GetBone(18));
            // The row reads 6, 5, 4 even though the cards were laid 5, 6, 4.
            Assert.Equal(new[] { 6, 5, 4 }, field.Field[0].Select(c => c.Id));
            // The cards that can be laid next are the row ends 4 and 6 and the lone card 18, while
            // 31 and 44 could still open the empty rows.
            Assert.Equal(new[] { 4, 6, 18 }, field.GetAvailable().Select(c => c.Id).OrderBy(i => i));
            Assert.Equal(new[] { 31, 44 }, field.GetEmpty().Select(c => c.Id));
        }

        [Fact]
        public void NinesDealNineCardsEachFromSixToAce()
        {
            var manager = NewGame(9, 36, new Card(3, 0, 7));

            // Thirty-six cards over four seats gives nine each, with no card dealt twice.
            Assert.All(manager.Players.Players, p => Assert.Equal(9, p.Count));
            var all = manager.Players.Players.SelectMany(p => p.Collection).ToList();
            Assert.Equal(36, all.Select(c => c.Id).Distinct().Count());
            Assert.Equal(4, all.Min(c => c.Meaning));
            // A Card's first argument is its Id and its third is its Meaning, which is kept for
            // the first card.
            Assert.Equal(7, all.Single(c => c.Id == 3).Meaning);
            // FindFirstPlayer gives the seat whose hand holds the first card.
            Assert.True(manager.Players[manager.FindFirstPlayer()].CheckInclude(manager.FirstCard));
        }

        [Fact]
        public void SyncStringRebuildsTheSameGame()
        {
            var manager = NewGame(7, 52, new Card(5, 0, 5));
            manager.NameGame = "seven";
            manager.InitBank();
            manager.FirstRun();

            var copy = new SevensManager(manager.GetSyncString());

            // A copy built from the string must give the same string back and the same seat to
            // move.
            Assert.Equal(manager.GetSyncString(), copy.GetSyncString());
            Assert.Equal(manager.Players.Current.Id, copy.Players.Current.Id);
            // The bank is four bets of 50, that is 200, and each seat has 500 - 50 = 450 left.
            Assert.Equal(200, copy.CreditBank);
            Assert.Equal(450, copy.Players[2].Credits);
            Assert.Equal("seven", copy.NameGame);
            Assert.Equal(1, copy.Field.CountRun);
        }

        [Fact]
        public void FirstRunTakesTheFirstCardFromTheDeckWhenNoHandHoldsIt()
        {
            var manager = new SevensManager(7, new Card(5, 0, 5), 52, 3);
            // With 52 cards and three seats, 17 each leaves one card in the deck, so the deal is
            // redone up to 2000 times until card 5 is the one left.
            for (int i = 0; i < 2000 && manager.Deck.GetBone(5) == null; i++)
            {
                manager.Initialization();
            }

            // FirstRun then lays card 5 from the deck, leaving the deck empty and every hand at
            // 17.
            Assert.Equal(1, manager.FirstRun());
            Assert.Equal(new[] { 5 }, manager.Field.Field[0].Select(c => c.Id));
            Assert.Equal(0, manager.Deck.Count);
            Assert.All(manager.Players.Players, p => Assert.Equal(17, p.Count));
        }

        [Fact]
        public void OnlineScoresAndHandsTurnToThisClientsSeat()
        {
            var state = new MpStateGame(1, 4, 52);
            state.Initialization();
            // The state is built for seat 1 of four with a 52-card deck, then two state strings
            // are read in turn.
            state.Parse("30|0|05|0102|030303|0|1|1|0|1");
            state.Parse("54|-|-|100,200,300,400|,0304,,|1");

            // Scores given as 100, 200, 300, 400 are turned by one place, so this client's seat
            // comes first.
            Assert.Equal(new[] { 200, 300, 400, 100 }, state.Score);
            // The hand "0304" in the second slot reads as cards 3 and 4 and becomes this client's
            // hand, at index 0.
            Assert.Equal(new[] { 3, 4 }, state.CardsPlayer[0].Select(c => c.Id));
        }
    }
}
