using System.Linq;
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
            Assert.Contains("<music> Music: off", play.Look());
            play.Click("close");
            play.Do("wait 1");
            Assert.DoesNotContain("[game_menu]", play.Look());

            play.Do("key Escape");
            play.WaitFor("[game_menu]");
            var hand = MatchTests.Hand(play.Look());
            play.Click("restart");
            play.Do("wait 2");
            Assert.DoesNotContain("[game_menu]", play.Look());
            play.WaitFor("bank: 200");
            Assert.NotEqual(hand, MatchTests.Hand(play.Look()));

            play.Do("key Escape");
            play.WaitFor("[game_menu]");
            play.Click("exit");
            var lobby = play.WaitFor("[lobby]");
            Assert.DoesNotContain("[table]", lobby);
            Assert.Contains("music: Music: off", lobby);
        }

        [Fact]
        public void MatchLeftByQuittingIsResumedAtTheNextStart()
        {
            var play = new Play();
            PlayerPrefs.SetString("my_name", "Tom, Jr");
            MatchTests.Deal("seven", play);
            for (int i = 0; i < 200 && !MatchTests.PlayTurn(play); i++)
            {
                play.Do("wait 0.5");
            }
            play.Do("wait 3");
            var look = play.Look();
            var hand = MatchTests.Hand(look);

            var next = play.Restart();
            next.Do("wait 3");
            next.Click("new_game");
            var resumed = next.WaitFor("hand0:");
            Assert.Equal(hand.OrderBy(c => c), MatchTests.Hand(resumed).OrderBy(c => c));
            Assert.Contains("row0: ", resumed);
            Assert.Contains("player0: Tom, Jr\n", resumed);
            Assert.DoesNotContain("[select_game]", resumed);
        }
    }
}
