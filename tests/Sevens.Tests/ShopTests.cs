/*
 * The shop opens with a server balance of 500. Buying a deck with that balance takes its price
 * from the server, makes the deck chosen and deals it in the next game, while a deck that costs
 * more than the balance left is refused. A money purchase goes through Billing and is refused
 * until the store is set to pay, which the test turns off again after.
 */
using Server;
using UnityEngine;
using Xunit;

namespace Sevens.Tests
{
    public class ShopTests
    {
        private static Play OpenShop()
        {
            Play.StartServer();
            var play = new Play();
            play.Do("wait 3");
            play.Click("shop");
            play.WaitFor("balance: 500");
            return play;
        }

        [Fact]
        public void DeckBoughtWithTheBalanceIsChosenAndDealtNext()
        {
            var play = OpenShop();
            play.Click("ru.evrevex.sevens.rococo");
            var look = play.WaitFor("<ru.evrevex.sevens.rococo> owned chosen");
            // The rococo deck costs 200, so 500 leaves 300, and the atlasnaya deck stays owned but
            // is no longer chosen.
            Assert.Contains("balance: 300", look);
            Assert.Contains("<ru.evrevex.sevens.atlasnaya> owned\n", look);

            play.Click("ru.evrevex.sevens.russian");
            play.WaitFor(GameTextManager.textNotEnoughMoney);
            play.Click("close");
            play.Do("wait 1");
            // Russian costs 400, more than the 300 left, so it stays priced and unbought.
            Assert.Contains("<ru.evrevex.sevens.russian> 400", play.Look());
            // The refused purchase takes nothing from the balance held on the server.
            Assert.Equal(300, ServerHost.GetBalance(AFJsonRpc.DeviceUID));

            play.Click("close");
            play.WaitFor("[lobby]");
            Assert.Contains("deck: rococo", MatchTests.Deal("seven", play).Look());
        }

        [Fact]
        public void MoneyPurchaseIsRefusedByBillingUnlessItPays()
        {
            var play = OpenShop();
            play.Click("ru.evrevex.sevens.noads");
            play.WaitFor("Failed, try again later!");
            play.Click("close");
            play.Do("wait 1");
            Assert.Contains("<ru.evrevex.sevens.noads> 99", play.Look());
            // A refused payment leaves no receipt on the server account.
            Assert.Empty(ServerHost.GetAccount(AFJsonRpc.DeviceUID).Receipts);

            Billing.Store.PayForTests(true);
            try
            {
                play.Click("ru.evrevex.sevens.noads");
                play.WaitFor("<ru.evrevex.sevens.noads> bought");
                // A paid no-ads purchase sets purchase_adt to 1 and puts its receipt on the
                // server.
                Assert.Equal(1, PlayerPrefs.GetInt("purchase_adt", 0));
                Assert.Contains("ru.evrevex.sevens.noads", ServerHost.GetAccount(AFJsonRpc.DeviceUID).Receipts);
            }
            finally
            {
                // Billing.Store is shared by every test, so paying is turned off again even when
                // the test fails.
                Billing.Store.PayForTests(false);
            }
        }
    }
}
