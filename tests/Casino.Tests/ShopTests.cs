using System;
using System.Text.Json.Nodes;
using Common.Settings;
using GameServer;
using UnityEngine;
using Xunit;

namespace Casino.Tests
{
    public class ShopTests
    {
        const string TopBar = "Canvas/TopBarContent/TopBarPanel(Clone)";
        const string CoinList = "Canvas/PaymentPanel(Clone)/CoinPanel/List/_itemContainer/";

        [Fact]
        public void AnUnpaidPurchaseShowsTheGamesMessageAndTheCoinsStay()
        {
            using (var server = new Server())
            {
                var shown = (string[])Isolated.Run(GetType(), nameof(UnpaidPurchase));

                var account = server.Accounts.Find(shown[0]);
                Assert.Equal(long.Parse(shown[1].Replace(",", "")), account.Coins);
                Assert.Equal(0, account.VipPoint);
                Assert.Empty(account.Orders);
            }
        }

        /// <summary>The account, then the shop's first item, the message of its purchase and the top bar's coins before and after.</summary>
        public static string[] UnpaidPurchase()
        {
            var game = new Game();
            game.LoginAsGuest();
            string coins = CoinsShown(game);
            game.Click(TopBar + "/BtnPayCoin");
            game.Click("Canvas/PaymentPanel(Clone)/TabMonthCard/NormalButton");
            game.Click("Canvas/PaymentPanel(Clone)/TabCoin/NormalButton");    // the tabs of one group: the coin tab chosen again
            game.Click(CoinList + "item [0]/BtnBuy");

            Assert.True(game.RunUntil(() => game.Find(Game.SystemMessage) != null));
            Assert.Equal(string.Format(CSSettingsV3.String.Get(1532), ShopMethods.StatusNotPaid), game.Text(Game.SystemMessage + "/Content"));
            game.Click(Game.SystemMessage + "/Enter");
            UnityEngine.Headless.Player.Run(2f);
            Assert.Equal(coins, game.Text(TopBar + "/UIMoney"));
            Assert.Null(UnityEngine.Object.FindObjectOfType<ObtainItemPanel>());
            return new[] { PlayerPrefs.GetString(PlayerPrefsName.Account), coins };
        }

        [Fact]
        public void APaidReceiptAddsTheProductsCoinsAndVipPointsOnTheServerAndInTheTopBar()
        {
            using (var server = new Server())
            {
                var shown = (string[])Isolated.Run(GetType(), nameof(PaidPurchase));

                var account = server.Accounts.Find(shown[0]);
                var row = Tables.Rows("#shop#shop_money")[1];
                long coins = Tables.Long(row, 3) * (100 + Tables.Long(row, 6)) / 100;
                Assert.Equal(Tables.Long(Tables.Rows("#fixed").Find(r => Tables.Long(r, 0) == 10354), 1) + coins, account.Coins);   // a guest's first purchase makes a member
                Assert.Equal(Tables.Long(row, 4), account.VipPoint);
                Assert.Equal(account.Coins.ToString("N0"), shown[1]);
            }
        }

        /// <summary>The test's own call makes the billing stand-in pay for the shop's second item; the account and the top bar's coins then.</summary>
        public static string[] PaidPurchase()
        {
            var game = new Game();
            game.LoginAsGuest();
            string before = CoinsShown(game);
            game.Click(TopBar + "/BtnPayCoin");
            Assert.True(game.RunUntil(() => game.Find(CoinList + "item [1]/BtnBuy") != null));
            Prime31.GoogleIABManager.PayNextPurchase();
            game.Click(CoinList + "item [1]/BtnBuy");

            ObtainItemPanel obtained = null;
            Assert.True(game.RunUntil(() => (obtained = UnityEngine.Object.FindObjectOfType<ObtainItemPanel>()) != null));
            UnityEngine.Headless.Player.Run(1f);
            obtained.OnClick_Enter_Default();      // the panel's OK: the items go to the player
            Assert.True(game.RunUntil(() => game.Text(TopBar + "/UIMoney") != before));
            UnityEngine.Headless.Player.Run(1f);
            return new[] { PlayerPrefs.GetString(PlayerPrefsName.Account), game.Text(TopBar + "/UIMoney") };
        }

        [Fact]
        public void TheCoinTabChosenWhileThePackagesLoadKeepsThePackagePageClosed()
        {
            using (new Server()) Isolated.Run(GetType(), nameof(QuickTabs));
        }

        /// <summary>The package tab, then at once the coin tab: the packages' answer, when it comes, opens their page no more.</summary>
        public static void QuickTabs()
        {
            var game = new Game();
            game.LoginAsGuest();
            game.Click(TopBar + "/BtnPayCoin");
            game.Click("Canvas/PaymentPanel(Clone)/TabMonthCard/NormalButton");
            Assert.True(UnityEngine.Headless.UIInput.Click(game.Find("Canvas/PaymentPanel(Clone)/TabCoin/NormalButton")));
            var coins = UnityEngine.Object.FindObjectOfType<PaymentCoinPanel>().List;
            Assert.True(game.RunUntil(() => coins.itemCount > 0));   // the server answers in turn: the packages came before
            UnityEngine.Headless.Player.Run(1f);
            Assert.False(game.Find("Canvas/PaymentPanel(Clone)/MonthCardPanel").activeSelf);
        }

        static string CoinsShown(Game game)
        {
            Assert.True(game.RunUntil(() => game.Find(TopBar + "/UIMoney") != null && game.Text(TopBar + "/UIMoney") != ""));
            return game.Text(TopBar + "/UIMoney");
        }

        [Fact]
        public void AReceiptIsDeliveredOnlyWhenPaidAndOnlyOnce()
        {
            using (var server = new Server())
            {
                var account = server.Accounts.CreateGuest("device", 1);
                var session = new Session(System.IO.Stream.Null) { Account = account };
                Func<int, JsonNode> receipt = state => JsonNode.Parse(
                    "{\"pf\": 1, \"r\": {\"data\": {\"orderId\": \"GPA.1\", \"productId\": \"coin_30\", \"purchaseState\": " + state + "}, \"signature\": \"\"}}");

                Assert.Equal(ShopMethods.StatusNotPaid, Assert.Throws<RpcError>(() => ShopMethods.Receipt(session, receipt(4))).Status);
                Assert.Equal(Accounts.StartCoins, account.Coins);
                ShopMethods.Receipt(session, receipt(0));
                long paid = account.Coins;
                Assert.True(paid > Accounts.StartCoins);
                Assert.Equal(ShopMethods.StatusDelivered, Assert.Throws<RpcError>(() => ShopMethods.Receipt(session, receipt(0))).Status);
                Assert.Equal(paid, account.Coins);
            }
        }
    }
}
