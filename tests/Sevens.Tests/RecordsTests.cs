/*
 * The records screen asks for a name first. An empty name is refused and nothing is sent to the
 * server, while a typed name is stored on the server's account for this device. The global list
 * then ranks a seeded rival with score 900 above the player, and after a restart the name is
 * known, so no prompt shows.
 */
using Server;
using Xunit;

namespace Sevens.Tests
{
    public class RecordsTests
    {
        [Fact]
        public void RecordsAskForANameThatTheServerKeepsAndListTheTop()
        {
            Play.StartServer();
            // A second account is given a name and a score of 900 so that the global list has an
            // entry above the player.
            ServerHost.GetAccount("rival").Username = "Bob";
            ServerHost.GetAccount("rival").Score = 900;
            var play = new Play();
            play.Do("wait 3");
            play.Click("records");
            play.WaitFor("prompt: Your name:");

            // Pressing ok with nothing typed leaves the prompt up and the server name empty.
            play.Click("ok");
            play.Do("wait 2");
            Assert.Contains("prompt: Your name:", play.Look());
            Assert.Equal("", ServerHost.GetAccount(AFJsonRpc.DeviceUID).Username);

            play.Do("type Alice & Co");
            play.Click("ok");
            // The games line shows that the records page has loaded after the name was sent.
            var look = play.WaitFor("games: 0");
            play.Do("wait 0.1");
            Assert.Contains("name: Alice & Co\n", look);
            Assert.DoesNotContain("prompt:", look);
            Assert.Equal("Alice & Co", ServerHost.GetAccount(AFJsonRpc.DeviceUID).Username);

            play.Click("global");
            look = play.WaitFor("1. Bob");
            // Row 0 of the list holds the top entry, with its score on the indented line that
            // follows.
            Assert.Contains("0 name: 1. Bob\n  0 score: 900\n", look);
            // The player's own entry comes second and is marked with an asterisk.
            Assert.Contains("name: 2. Alice & Co *", look);
            play.Click("close");
            play.WaitFor("[records]");

            play = play.Restart();
            play.Do("wait 3");
            play.Click("records");
            look = play.WaitFor("name: Alice & Co");
            Assert.DoesNotContain("prompt:", look);
        }
    }
}
