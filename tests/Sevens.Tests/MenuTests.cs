/*
 * These tests cover the in-game menu and leaving a match. The menu opens by its button or by
 * Escape; music can be turned off, restart deals a new hand, and exit goes back to the lobby with
 * the music setting kept. One test opens and closes the menu over and over while rivals move, then
 * checks that no turn is played twice. Another quits mid-match and checks that the next start
 * resumes the same hand and name.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Sevens.Tests
{
    public class MenuTests
    {
        [Fact]
        public void MenuOpensByButtonAndEscapeTogglesMusicRestartsAndExits()
        {
            var play = MatchTests.Deal("seven");
            play.WaitFor("bank: 200");

            play.Click("menu");
            Assert.Contains("<music> Music: on", play.WaitFor("[game_menu]"));
            play.Click("music");
            // The label changes on the click itself, so the look is read without waiting.
            Assert.Contains("<music> Music: off", play.Look());
            play.Click("close");
            // A second of game time passes before checking, so that the menu is gone from the
            // look.
            play.Do("wait 1");
            Assert.DoesNotContain("[game_menu]", play.Look());

            play.Do("key Escape");
            play.WaitFor("[game_menu]");
            var hand = MatchTests.Hand(play.Look());
            play.Click("restart");
            play.Do("wait 2");
            Assert.DoesNotContain("[game_menu]", play.Look());
            play.WaitFor("bank: 200");
            // A restart must deal again, so the hand read before it should differ from the new
            // one.
            Assert.NotEqual(hand, MatchTests.Hand(play.Look()));

            play.Do("key Escape");
            play.WaitFor("[game_menu]");
            play.Click("exit");
            var lobby = play.WaitFor("[lobby]");
            Assert.DoesNotContain("[table]", lobby);
            // Music turned off in the game menu still shows as off on the lobby screen.
            Assert.Contains("music: Music: off", lobby);
        }

        /// <summary>
        /// A menu opened and closed at once in rivals' turns: each rival's card lands once, and the
        /// player's turn stays until the player moves.
        /// </summary>
        [Fact]
        public void MenuClosedInRivalsTurnsHandsEachTurnOnOnce()
        {
            var play = MatchTests.Deal("seven");
            play.WaitFor("turn: ");
            // Ten of the player's turns are checked, each after the rivals have moved with the
            // menu being toggled.
            for (int turn = 0; turn < 10; turn++)
            {
                // While a rival moves, the menu is opened and closed up to 30 times, a second
                // apart.
                for (int i = 0; i < 30 && !play.Look().Contains("turn: You"); i++)
                {
                    play.Click("menu");
                    play.WaitFor("[game_menu]");
                    play.Click("close");
                    play.Do("wait 1");
                }
                var hand = MatchTests.Hand(play.WaitFor("turn: You"));
                // After 0.8 seconds the turn has to still be the player's and the hand unchanged,
                // so nothing moved on for the player.
                play.Do("wait 0.8");
                var look = play.Look();
                Assert.Contains("turn: You", look);
                Assert.Equal(hand, MatchTests.Hand(look));
                // All the cards on the row lines are gathered; if "row0: a b" and "row1: c" show,
                // the list is a, b, c, and a repeated card would mean a rival's card was laid
                // twice.
                var field = Regex.Matches(look, "row[0-9]: (.*)").SelectMany(m => m.Groups[1].Value.Trim().Split(' ')).ToList();
                Assert.Equal(field.Distinct(), field);
                // With no card to lay, the test waits for the turn to pass instead of failing.
                if (!MatchTests.PlayTurn(play))
                {
                    play.Do("wait 2");
                }
            }
        }

        [Fact]
        public void MatchLeftByQuittingIsResumedAtTheNextStart()
        {
            var play = new Play();
            // A name with a comma and a space is saved before the deal, to check that it comes
            // back whole after the resume.
            PlayerPrefs.SetString("my_name", "Tom, Jr");
            MatchTests.Deal("seven", play);
            // Up to 200 tries, half a second apart, are made until the player lays a card, so the
            // match has moved past the deal.
            for (int i = 0; i < 200 && !MatchTests.PlayTurn(play); i++)
            {
                play.Do("wait 0.5");
            }
            play.Do("wait 3");
            var look = play.Look();
            var hand = MatchTests.Hand(look);

            // Restart ends the host and starts a new Play on the same data folder, so the saved
            // match is all that carries over.
            var next = play.Restart();
            next.Do("wait 3");
            next.Click("new_game");
            var resumed = next.WaitFor("hand0:");
            // Both hands are sorted first, since the resumed hand may list the same cards in a
            // different order.
            Assert.Equal(hand.OrderBy(c => c), MatchTests.Hand(resumed).OrderBy(c => c));
            Assert.Contains("row0: ", resumed);
            Assert.Contains("player0: Tom, Jr\n", resumed);
            // New game goes straight back to the match without the game selection screen.
            Assert.DoesNotContain("[select_game]", resumed);
        }
    }
}
