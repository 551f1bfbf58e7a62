/*
 * A fresh launch reaches the lobby with music on, and exit ends the host after saving the account
 * to PlayerPrefs.
 */
using UnityEngine;
using Xunit;

namespace Sevens.Tests
{
    public class StartTests
    {
        [Fact]
        public void LaunchReachesTheLobbyAndExitSavesTheAccount()
        {
            var play = new Play();
            play.Do("wait 3");
            var look = play.Look();
            Assert.Contains("[lobby]", look);
            Assert.Contains("<new_game>", look);
            Assert.Contains("music: Music: on", look);

            play.Click("exit");
            play.Do("wait 1");

            Assert.True(play.Host.Ended);
            Engine.DataPath = play.DataPath;
            // A new account saves all-zero counts for itself and for the 7 and 9 games.
            Assert.Equal("0_0_0|7:0_0_0_0|9:0_0_0_0", PlayerPrefs.GetString("account_data", ""));
        }
    }
}
