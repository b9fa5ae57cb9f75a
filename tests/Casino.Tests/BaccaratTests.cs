using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameServer;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

namespace Casino.Tests
{
    public class BaccaratTests
    {
        const string Ui = "Canvas/SlotRollerContent/SlotRoller_3011(Clone)";

        /// <summary>The server's round clock in real seconds: long enough to place the bets, short enough for a test.</summary>
        static Server ShortRounds(double betSeconds = 6)
        {
            TableMethods.BetSeconds = betSeconds;
            TableMethods.WaitSeconds = 0.5;
            TableMethods.ResultSeconds = 2;
            return new Server();
        }

        /// <summary>Guest login, baccarat from the lobby, until its table is shown.</summary>
        static Game EnterBaccarat()
        {
            var game = new Game();
            game.LoginAsGuest();
            game.Click(game.Machine(3011));
            // until the table's info is in: a betting time near its end is then not taken for a new one
            Assert.True(game.RunUntil(() => Table() != null && game.Find(Ui + "/Seats/Seat8/nameText") != null && State() != BaccaratState.Default));
            return game;
        }

        static Card_3011 Table() => UnityEngine.Object.FindObjectOfType<Card_3011>();

        static BaccaratState State() => (BaccaratState)typeof(Card_3011).GetField("nowState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Table());

        static bool Betting() => State() == BaccaratState.Bet;

        static string Coins() => UnityEngine.Object.FindObjectOfType<TopBarPanel>().UIMoney.text;

        static int Beads() => Table().HistoryBar.beadRoadForm.beadPlateRoadForm.transform.childCount;

        /// <summary>The game's GM request: the next round deals these cards (player, banker, player, banker, third cards).</summary>
        static void Deal(Game game, string cards)
        {
            GMPanel.ShowUI(UnityEngine.Object.FindObjectOfType<Casino.Card.CardController>().gameObject);
            Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<GMPanel>() != null));
            var gm = UnityEngine.Object.FindObjectOfType<GMPanel>();
            Assert.True(UIInput.Type(gm.UIInputData, cards));
            game.Click(Host.Program.Path(gm.transform.Find("BtnCard").gameObject));
        }

        [Fact]
        public void TheBankersWinPaysLessItsCommissionAndAPlayersWinTakesTheBankerBet()
        {
            using (var server = ShortRounds())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var shown = (string[])Isolated.Run(GetType(), nameof(WonThenLost), coins);
                long start = long.Parse(shown[0]);
                // won: 1000 on the banker returns 1950, 1000 on the player is lost
                Assert.Equal((start - 50).ToString("N0"), shown[1]);
                Assert.Equal("$1,950", shown[2]);
                Assert.Equal("AS 4S 2S 5S 3 9", shown[3]);
                // lost: 1000 on the banker
                Assert.Equal((start - 1050).ToString("N0"), shown[4]);
                Assert.Equal("$0", shown[5]);
            }
        }

        /// <summary>
        /// The coins after login; a round dealt to the banker's natural 9 (bets on banker and player): the coins, the win,
        /// the cards and points shown; a round dealt to the player's natural 9 (a bet on the banker): the coins, the win.
        /// </summary>
        public static string[] WonThenLost(Func<string, long> serverCoins)
        {
            var game = EnterBaccarat();
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
            long start = serverCoins(account);
            var shown = new List<string> { start.ToString() };

            Assert.True(game.RunUntil(() => !Betting(), 30f));   // a betting time from its start
            Assert.True(game.RunUntil(Betting, 30f));
            Deal(game, "1,4,2,5");
            game.Click(Ui + "/Chips/Chip2");
            game.Click(Ui + "/Table/BankerWin/Btn");
            game.Click(Ui + "/Table/PlayerWin/Btn");
            Assert.True(game.RunUntil(() => Coins() == (start - 2000).ToString("N0") && serverCoins(account) == start - 2000), typeof(Card_3011).GetField("nowState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Table()) + " " + Coins() + " " + serverCoins(account) + " " + start + " " + game.Text(Ui + "/TotalBetText") + " " + Engine.GameDatas.GameDatasManager.Get<Common.Data.UserData>().Money);
            Assert.Equal("$2,000", game.Text(Ui + "/TotalBetText"));
            Assert.True(game.RunUntil(() => game.Text(Ui + "/TotalWinText") != "$0", 30f));
            Assert.True(game.RunUntil(() => Coins() == serverCoins(account).ToString("N0")));
            var cards = string.Join(" ", Table().Cards.Take(4).Select(c => c.GetComponent<Image>().sprite.name));
            shown.AddRange(new[] { Coins(), game.Text(Ui + "/TotalWinText"), cards + " " + Table().PlayerPoint.text + " " + Table().BankerPoint.text });

            Assert.True(game.RunUntil(() => !Betting(), 30f));   // a betting time from its start
            Assert.True(game.RunUntil(Betting, 30f));
            Deal(game, "4,1,5,2");
            game.Click(Ui + "/Table/BankerWin/Btn");
            Assert.True(game.RunUntil(() => serverCoins(account) == start - 1050 && Coins() == (start - 1050).ToString("N0"), 30f));
            Assert.True(game.RunUntil(() => Table().ShowResultUI.activeSelf, 30f));
            Assert.Equal("9", Table().PlayerPoint.text);
            Assert.True(game.RunUntil(() => !Betting(), 30f));   // a betting time from its start
            Assert.True(game.RunUntil(Betting, 30f));
            shown.AddRange(new[] { Coins(), game.Text(Ui + "/TotalWinText") });
            return shown.ToArray();
        }

        [Theory]
        // a natural stands both
        [InlineData("6,1,2,2", "6,2", "1,2")]
        // the player stands on 6, the banker draws on 5
        [InlineData("3,2,3,3,9", "3,3", "2,3,9")]
        // the player draws on 5; the banker stands on 3 against a third 8 and draws against a 7
        [InlineData("2,3,3,13,8,9", "2,3,8", "3,13")]
        [InlineData("2,3,3,13,7,9", "2,3,7", "3,13,9")]
        // the banker on 6 draws only against a third 6 or 7
        [InlineData("1,3,1,3,5,9", "1,1,5", "3,3")]
        [InlineData("1,3,1,3,6,9", "1,1,6", "3,3,9")]
        public void TheServerDealsByTheDrawingRules(string deal, string player, string banker)
        {
            Tables.WebRoot = GameServer.Program.FindWebFolder();
            var game = new BaccaratGame();
            var data = game.ResultData(game.Draw(deal.Split(',').Select(int.Parse).ToArray()));
            Assert.Equal(player, string.Join(",", data["p"].AsArray().Select(c => (int)c)));
            Assert.Equal(banker, string.Join(",", data["b"].AsArray().Select(c => (int)c)));
        }

        [Fact]
        public void TheRoadsShowTheRoundsPlayed()
        {
            using (ShortRounds(3))
            {
                var shown = (string[])Isolated.Run(GetType(), nameof(Roads));
                // the bead plate: one bead a round
                Assert.Equal("B B P T", shown[0]);
                // the big road: the banker's two wins down a column, the player's next to it, the tie marked on it
                Assert.Equal("red red | blue 1", shown[1]);
            }
        }

        /// <summary>Four rounds dealt to banker, banker, player, tie: the last beads; the big road's last two columns.</summary>
        public static string[] Roads()
        {
            var game = EnterBaccarat();
            Assert.True(game.RunUntil(() => !Betting(), 30f));   // a betting time from its start
            Assert.True(game.RunUntil(Betting, 30f));
            foreach (var deal in new[] { "1,4,2,5", "1,4,2,5", "4,1,5,2", "4,5,5,4" })
            {
                int beads = Beads();
                Deal(game, deal);
                Assert.True(game.RunUntil(() => Beads() == beads + 1, 30f));
            }

            var form = Table().HistoryBar.beadRoadForm;
            var beadTexts = Enumerable.Range(0, 4).Select(i => form.beadPlateRoadForm.transform.GetChild(Beads() - 4 + i).GetComponentInChildren<Text>().text);

            // the cells of the big road run down each column of six; the last written cell is the player's win with the tie
            var cells = form.bigRoadForm.GetComponentsInChildren<BigRoad>();
            int last = Array.FindLastIndex(cells, c => c.IsDirty);
            string Cell(BigRoad c) => c.winnerImg.color == ColorEx.GetColorFromHex32(0xDD2624FF) ? "red" : "blue";
            string tie = cells[last].tieCountObj.activeSelf ? cells[last].tieCountObj.GetComponent<Text>().text : "no tie";
            string column = Cell(cells[last - 6]) + " " + Cell(cells[last - 5]);
            return new[] { string.Join(" ", beadTexts), column + " | " + Cell(cells[last]) + " " + tie };
        }

        [Fact]
        public void ABetAboveTheCoinsBringsTheGetCoinsPanelAndIsNotSent()
        {
            using (var server = ShortRounds(12))
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var left = (long[])Isolated.Run(GetType(), nameof(AboveTheCoins), coins);
                // two chips of 50,000 taken, the third refused by the game before it asks the server
                Assert.Equal(left[0] - 100000, left[1]);
            }
        }

        public static long[] AboveTheCoins(Func<string, long> serverCoins)
        {
            var game = EnterBaccarat();
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);

            // the game counts its betting time (BetSeconds - 2) in frames' time: kept to the server's clock for the three chips
            game.RealTime = true;
            Assert.True(game.RunUntil(() => !Betting(), 30f));   // a betting time from its start
            Assert.True(game.RunUntil(Betting, 30f));
            long start = serverCoins(account);   // after the rounds before it are paid
            Assert.InRange(start, 100000, 149999);
            game.Click(Ui + "/Chips/Chip5");
            game.Click(Ui + "/Table/BankerWin/Btn");
            game.Click(Ui + "/Table/BankerWin/Btn");
            // the game checks a chip against its own coins: the server's update of them waited for too
            Assert.True(game.RunUntil(() => serverCoins(account) == start - 100000
                && Engine.GameDatas.GameDatasManager.Get<Common.Data.UserData>().Money < 50000), typeof(Card_3011).GetField("nowState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Table()) + " " + serverCoins(account) + " " + start + " " + game.Text(Ui + "/TotalBetText") + " " + Engine.GameDatas.GameDatasManager.Get<Common.Data.UserData>().Money);
            // the third chip, refused by the game itself (again if a click of it went unseen)
            for (int tries = 0; tries < 3 && UnityEngine.Object.FindObjectOfType<GetCoinsPanel>() == null; tries++)
            {
                game.Click(Ui + "/Table/PlayerWin/Btn");
                game.RunUntil(() => UnityEngine.Object.FindObjectOfType<GetCoinsPanel>() != null, 5f);
            }
            Assert.True(UnityEngine.Object.FindObjectOfType<GetCoinsPanel>() != null, "state, coins, panel shown, bet: " + State() + " " + Engine.GameDatas.GameDatasManager.Get<Common.Data.UserData>().Money + " " + Table().hasShowGetCoinsPanel + " " + game.Text(Ui + "/TotalBetText"));
            Assert.Equal("$100,000", game.Text(Ui + "/TotalBetText"));
            Assert.Equal(0, game.Find(Ui + "/Table/PlayerWin").GetComponent<CardBetPoint>().totalNum);
            return new[] { start, serverCoins(account) };
        }

        [Fact]
        public void ARebetAfterARefusedBetOnTheSameSpotIsPlaced()
        {
            using (var server = ShortRounds())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                Action<string, long> setCoins = (name, n) => server.Accounts.Update(server.Accounts.Find(name), a => a.Coins = n);
                Assert.Equal("$1,000", (string)Isolated.Run(GetType(), nameof(RebetAfterRefused), coins, setCoins));
            }
        }

        public static string RebetAfterRefused(Func<string, long> serverCoins, Action<string, long> setCoins) =>
            EnterBaccarat().RebetAfterRefused(Ui, "/Chips/Chip2", "/Table/BankerWin/Btn", 1000, Betting, serverCoins, setCoins);
    }
}
