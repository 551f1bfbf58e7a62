/*
 * Online play goes through the multiplayer button to the local server, which deals an 18-card hand
 * against a Robot seat. The tests play a whole game and then a revenge deal, let the move timer
 * run out to get the timeout disconnect, and stop the server to get the no-connection message;
 * each ends back in the lobby.
 */
using Server;
using Xunit;

namespace Sevens.Tests
{
    public class OnlineTests
    {
        /// <summary>
        /// Starts the server, launches, and waits up to 30 seconds of game time for the deal before
        /// checking the hand size and the rival's name.
        /// </summary>
        private static Play Connect()
        {
            Play.StartServer();
            var play = new Play();
            play.Do("wait 3");
            play.Click("multiplayer");
            var look = play.WaitFor("hand0:", 30f);
            Assert.Equal(18, MatchTests.Hand(look).Length);
            Assert.Contains("player1: Robot", look);
            return play;
        }

        [Fact]
        public void OnlineGameIsPlayedToTheGameOverTableAndRevengeDealsAgain()
        {
            var play = Connect();
            Assert.True(MatchTests.PlayToGameOver(play) > 0);
            var look = play.Look();
            Assert.Contains("<revenge>", look);
            // The server counts one finished online game for this device's account.
            Assert.Equal(1, ServerHost.GetAccount(AFJsonRpc.DeviceUID).OnlineGames);

            play.Click("revenge");
            look = play.WaitFor("hand0:", 30f);
            Assert.Equal(18, MatchTests.Hand(look).Length);
            // The revenge deal has to clear the game-over table from the look.
            Assert.DoesNotContain("[game_over]", look);

            MatchTests.PlayToGameOver(play);
            play.Click("lobby");
            play.WaitFor("[lobby]", 30f);
        }

        [Fact]
        public void TimerRunningOutDisconnectsWithTheTimeoutMessage()
        {
            var play = Connect();
            play.WaitFor("seconds: ", 30f);
            // The test waits 36 seconds with no move once the timer shows, so that the turn times
            // out.
            play.Do("wait 36");
            play.WaitFor(GameTextManager.textDisconnectTimeout);
            play.Click("close");
            play.WaitFor("[lobby]");
        }

        [Fact]
        public void WithTheServerStoppedNoConnectionShowsAndCloseReturns()
        {
            Play.StartServer();
            // The server is started and then stopped, so the multiplayer request finds nothing to
            // connect to.
            ServerHost.Stop();
            var play = new Play();
            play.Do("wait 3");
            play.Click("multiplayer");
            play.WaitFor(GameTextManager.textNoConnection, 30f);
            play.Click("close");
            play.WaitFor("[lobby]");
        }
    }
}
