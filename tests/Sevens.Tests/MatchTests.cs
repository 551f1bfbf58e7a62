/*
 * Helpers here drive a Play session from the lobby into a deal, read the player's hand out of the
 * text look, and play the player's turns until the game-over table shows. Deal, Hand and PlayTurn
 * are also used by the menu, online and settings tests. The one test here plays a nines match
 * against the local server, then ends the host and checks what the match left in the saved account
 * and on the server.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Sevens.Tests
{
    public class MatchTests
    {
        /// <summary>
        /// Goes from the lobby to a deal of that game.
        /// </summary>
        public static Play Deal(string game, Play play = null)
        {
            // A caller may pass a Play it has already set up, such as one with changed settings or
            // a chosen name, so that the deal runs in that session and its data folder.
            play = play ?? new Play();
            play.Do("wait 3");
            play.Click("new_game");
            // Buttons show in the look as <name>, so this waits until the game's button is on
            // screen before clicking it.
            play.WaitFor("<" + game + ">");
            play.Click(game);
            play.WaitFor("hand0:");
            return play;
        }

        /// <summary>
        /// Takes the text after "hand0: " up to the end of that line, drops the square brackets
        /// that mark a selected card, and splits on spaces, so "hand0: a [b] c" gives a, b, c.
        /// </summary>
        public static string[] Hand(string look)
        {
            var hand = Regex.Match(look, "hand0: (.*)").Groups[1].Value.Trim();
            // Without the length check an empty hand would split into one empty string instead of
            // no cards.
            return hand.Length == 0 ? new string[0] : hand.Replace("[", "").Replace("]", "").Split(' ');
        }

        /// <summary>
        /// On the player's turn, lays the first card that the field takes (a click selects it, a
        /// click on the field plays it); true when a card was played.
        /// </summary>
        public static bool PlayTurn(Play play)
        {
            var look = play.Look();
            // The turn line names the player whose move it is, so the name on the seat 0 line
            // tells whether it is this player's turn.
            var name = Regex.Match(look, "player0: (.*)").Groups[1].Value.Trim();
            if (!look.Contains("turn: " + name))
            {
                return false;
            }
            foreach (var card in Hand(look))
            {
                play.Click(card);
                // The look shows the card in brackets only once the click has selected it;
                // otherwise the loop goes on to the next card in the hand.
                if (play.Look().Contains("[" + card + "]"))
                {
                    play.Click("field");
                    return true;
                }
            }
            // False here means no card could be laid, and callers wait before trying again.
            return false;
        }

        /// <summary>
        /// Plays rounds, closing each round's message, until the game-over table shows.
        /// </summary>
        public static int PlayToGameOver(Play play)
        {
            int played = 0;
            // The loop is capped at 4000 passes of half a second of game time each, after which
            // the test fails with the last look.
            for (int i = 0; i < 4000; i++)
            {
                var look = play.Look();
                if (look.Contains("[game_over]"))
                {
                    return played;
                }
                // A round's message has to be closed before the player can move again.
                if (look.Contains("[message]"))
                {
                    play.Click("close");
                }
                else if (PlayTurn(play))
                {
                    played++;
                }
                play.Do("wait 0.5");
            }
            Assert.Fail("no game over:\n" + play.Look());
            return played;
        }

        [Fact]
        public void NinesMatchIsPlayedToTheGameOverTableAndCounted()
        {
            Play.StartServer();
            var play = Deal("nine");
            var look = play.Look();
            Assert.Equal(9, Hand(look).Length);
            Assert.Contains("bank: 200", play.WaitFor("bank: 200"));

            Assert.True(PlayToGameOver(play) > 0);
            // Each seat line ends in a signed whole-number score once the table is shown.
            Assert.Matches("seat0: .*: -?[0-9]+", play.Look());
            play.Click("lobby");
            play.WaitFor("[lobby]");

            // The host is ended before the saved data is read, and Engine.DataPath is pointed back
            // at this session's folder so that PlayerPrefs reads what it saved.
            play.Host.End();
            Engine.DataPath = play.DataPath;
            var account = new PlayerAccount(PlayerPrefs.GetString("account_data", ""));
            // Index 9 is the nines record, and exactly one finished game should be counted as a
            // win or a loss.
            Assert.Equal(1, account[9].nGameWin + account[9].nGameLoss);
            Assert.True(account[9].nTournamentWin + account[9].nTournamentLoss > 0);
            // Once the match is over, no game string is left behind to resume.
            Assert.Equal("", PlayerPrefs.GetString("sync_game", ""));
            // The credit total kept on the device has to match the score the server holds for this
            // device's account.
            Assert.Equal(account.CreditTotal, Server.ServerHost.GetAccount(AFJsonRpc.DeviceUID).Score);
        }
    }
}
