using System;
using System.Reflection;
using GameServer;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

namespace Casino.Tests
{
    public class RouletteTests
    {
        const string Ui = "Canvas/SlotRollerContent/SlotRoller_3021(Clone)";

        /// <summary>The server's round clock in real seconds: long enough to place the bets, short enough for a test.</summary>
        static Server ShortRounds()
        {
            TableMethods.BetSeconds = 6;
            TableMethods.WaitSeconds = 0.5;
            TableMethods.ResultSeconds = 2;
            return new Server();
        }

        /// <summary>Guest login, roulette from the lobby, until its table is shown.</summary>
        static Game EnterRoulette()
        {
            var game = new Game();
            game.LoginAsGuest();
            game.Click(game.Machine(3021));
            // until the table's info is in: a betting time near its end is then not taken for a new one
            Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<Roulette_3021>() != null && game.Find(Ui + "/Seats/Seat7/nameText") != null
                && (RouletteState)typeof(Roulette_3021).GetField("nowState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Table()) != RouletteState.Init));
            return game;
        }

        static Roulette_3021 Table() => UnityEngine.Object.FindObjectOfType<Roulette_3021>();

        static bool Betting() =>
            (RouletteState)typeof(Roulette_3021).GetField("nowState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Table()) == RouletteState.Bet;

        static string Coins() => UnityEngine.Object.FindObjectOfType<TopBarPanel>().UIMoney.text;

        [Fact]
        public void ARoundPaysTheWinningBetsByTheirOddsAndTakesTheLosingOne()
        {
            using (var server = ShortRounds())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var shown = (string[])Isolated.Run(GetType(), nameof(WinAndLose), coins);
                // 100 on 3 (35 to 1), 100 on the first dozen (2 to 1), 100 on black: 3 is red
                Assert.Equal((long.Parse(shown[3]) + 3600).ToString("N0"), shown[0]);
                Assert.Equal("$3,900", shown[1]);
                Assert.Equal("3", shown[2]);
            }
        }

        /// <summary>The coins, the win shown and the last number of the record after a round forced to 3; the coins before.</summary>
        public static string[] WinAndLose(Func<string, long> serverCoins)
        {
            var game = EnterRoulette();
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
            long start = serverCoins(account);

            // the game's GM request: the next number is 3
            GMPanel.ShowUI(UnityEngine.Object.FindObjectOfType<Casino.Roulette.RouletteController>().gameObject);
            Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<GMPanel>() != null));
            var gm = UnityEngine.Object.FindObjectOfType<GMPanel>();
            Assert.True(UIInput.Type(gm.UIInputData, "3"));
            // sent at the start of a betting time, so that the round it forces is the one bet on
            Assert.True(game.RunUntil(() => !Betting(), 30f) && game.RunUntil(Betting, 30f));
            game.Click(Host.Program.Path(gm.transform.Find("BtnRoulette").gameObject));
            game.Click(Ui + "/Chips/Chip1");
            game.Click(Ui + "/Table/SingleBet3/Btn");
            game.Click(Ui + "/Table/Bet1st12/Btn");
            game.Click(Ui + "/Table/Black/Btn");
            Assert.True(game.RunUntil(() => Coins() == (start - 300).ToString("N0") && serverCoins(account) == start - 300));
            Assert.Equal("$300", game.Text(Ui + "/TotalBetText"));

            Assert.True(game.RunUntil(() => Coins() == serverCoins(account).ToString("N0") && serverCoins(account) != start - 300, 30f));
            Assert.True(game.RunUntil(() => game.Text(Ui + "/TotalWinText") != "$0"));
            var record = game.Find("Canvas/OtherOverlapRouletteContent/RecordPanel/Content").transform;
            return new[] { Coins(), game.Text(Ui + "/TotalWinText"), record.GetChild(0).GetComponentInChildren<Text>(true).text, start.ToString() };
        }

        [Fact]
        public void ABetAboveTheServersCoinsIsRefusedAndItsChipsGoBack()
        {
            using (var server = ShortRounds())
            {
                Action<string> poor = name => server.Accounts.Update(server.Accounts.Find(name), a => a.Coins = 50);
                var account = (string)Isolated.Run(GetType(), nameof(Refused), poor);
                Assert.Equal(50, server.Accounts.Find(account).Coins);
            }
        }

        public static string Refused(Action<string> setCoins)
        {
            var game = EnterRoulette();
            Assert.True(game.RunUntil(() => !Betting(), 30f));   // a betting time from its start
            Assert.True(game.RunUntil(Betting, 30f));
            string shown = game.Text(Ui + "/Seats/Seat7/moneyText");
            // the coins are spent elsewhere after the table has shown them
            setCoins(PlayerPrefs.GetString(PlayerPrefsName.Account));
            game.Click(Ui + "/Table/Red/Btn");

            Assert.True(game.RunUntil(() => game.Find(Game.SystemMessage) != null));
            Assert.Contains("[43]", game.Text(Game.SystemMessage + "/Content"));
            Assert.Equal("$0", game.Text(Ui + "/TotalBetText"));
            Assert.Equal(0, game.Find(Ui + "/Table/Red").GetComponent<RouletteBetPoint>().totalNum);
            Assert.Equal(shown, game.Text(Ui + "/Seats/Seat7/moneyText"));
            return PlayerPrefs.GetString(PlayerPrefsName.Account);
        }

        [Fact]
        public void ARebetAfterARefusedBetOnTheSameSpotIsPlaced()
        {
            using (var server = ShortRounds())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                Action<string, long> setCoins = (name, n) => server.Accounts.Update(server.Accounts.Find(name), a => a.Coins = n);
                Assert.Equal("$100", (string)Isolated.Run(GetType(), nameof(RebetAfterRefused), coins, setCoins));
            }
        }

        public static string RebetAfterRefused(Func<string, long> serverCoins, Action<string, long> setCoins) =>
            EnterRoulette().RebetAfterRefused(Ui, "/Chips/Chip1", "/Table/Red/Btn", 100, Betting, serverCoins, setCoins);
    }
}
