/*
 * These tests cover the rules pages and the settings screen. The rules pages are stepped forward
 * to the last one and back, stopping at both ends. Music and move mode are changed and then
 * checked again after a restart on the same data. In click mode, one click lays a card, and the
 * test checks that only one card leaves the hand in a turn.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Sevens.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// The capture runs from "text: " up to the next '[' or the end, across line breaks, so it
        /// holds the whole page text.
        /// </summary>
        private static string Text(string look)
        {
            return Regex.Match(look, "text: ([^\\[]*)").Groups[1].Value;
        }

        [Fact]
        public void RulesPageForwardAndBackAndStopAtBothEnds()
        {
            var play = new Play();
            play.Do("wait 3");
            play.Click("rules");
            var first = Text(play.WaitFor("[rules]"));
            Assert.Contains("RULES", first);

            play.Click("arrow_left");
            // Going left on the first page stays on it.
            Assert.Equal(first, Text(play.Look()));
            var pages = new[] { first }.ToList();
            // Right is clicked at most 20 times; the last page is found when a click leaves the
            // text unchanged.
            for (int i = 0; i < 20; i++)
            {
                play.Click("arrow_right");
                var page = Text(play.Look());
                if (page == pages.Last())
                {
                    break;
                }
                pages.Add(page);
            }
            // The count must be between 3 and 19, so a repeated page has to show before all 20
            // clicks are used up.
            Assert.InRange(pages.Count, 3, 19);
            play.Click("arrow_left");
            // Going left from the last page shows the page before it.
            Assert.Equal(pages[pages.Count - 2], Text(play.Look()));

            play.Click("close");
            // Closing the rules goes back to the game selection screen.
            play.WaitFor("[select_game]");
        }

        [Fact]
        public void SettingsToggleMusicAndRotateTheInputModeAndKeepThem()
        {
            var play = new Play();
            play.Do("wait 3");
            play.Click("options");
            // The move mode starts as Double click and each click turns it to the next: Double
            // click, then Drag, then Click, then back to Double click.
            Assert.Contains("<moves> Double click", play.WaitFor("[settings]"));
            play.Click("music");
            play.Click("moves");
            Assert.Contains("<moves> Drag", play.Look());
            Assert.Contains("<music> Music: off", play.Look());
            play.Click("moves");
            Assert.Contains("<moves> Click", play.Look());

            play = play.Restart();
            play.Do("wait 3");
            // After the restart the lobby still shows music off, so the setting was saved in the
            // data folder.
            Assert.Contains("music: Music: off", play.Look());
            play.Click("options");
            var look = play.WaitFor("[settings]");
            Assert.Contains("<moves> Click", look);
            Assert.Contains("<music> Music: off", look);
            play.Click("moves");
            Assert.Contains("<moves> Double click", play.Look());
            play.Click("close");
            play.WaitFor("[lobby]");
        }

        [Fact]
        public void ClickModePlaysACardWithOneClick()
        {
            var play = new Play();
            play.Do("wait 3");
            play.Click("options");
            play.WaitFor("[settings]");
            play.Click("moves");
            // Two clicks from the starting Double click mode give Click mode before the deal.
            play.Click("moves");
            play.Click("close");
            MatchTests.Deal("seven", play);

            for (int i = 0; i < 400; i++)
            {
                var look = play.Look();
                var name = Regex.Match(look, "player0: (.*)").Groups[1].Value.Trim();
                if (look.Contains("turn: " + name))
                {
                    var hand = MatchTests.Hand(look);
                    foreach (var card in hand)
                    {
                        // The other cards are clicked at once too: one card a turn is played.
                        play.Click(card);
                        foreach (var other in hand.Where(c => c != card))
                        {
                            // Do sends the click with no check that the button exists, unlike
                            // Play.Click.
                            play.Do("click " + other);
                        }
                        play.Do("wait 1");
                        var left = MatchTests.Hand(play.Look());
                        // A shorter hand means a card was laid; exactly one card must be gone, and
                        // it has to show on a row line.
                        if (left.Length < hand.Length)
                        {
                            var played = Assert.Single(hand.Except(left));
                            Assert.Matches("row[0-3]: .*" + played, play.Look());
                            return;
                        }
                    }
                }
                // On a rival's turn, or when no card could be laid, the test waits half a second
                // and looks again.
                play.Do("wait 0.5");
            }
            Assert.Fail("no card played:\n" + play.Look());
        }
    }
}
