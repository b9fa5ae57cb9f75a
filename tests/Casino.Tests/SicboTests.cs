using System;
using System.Reflection;
using GameServer;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

namespace Casino.Tests
{
    public class SicboTests
    {
        const string Ui = "Canvas/SlotRollerContent/SlotRoller_3001(Clone)";

        /// <summary>The server's round clock in real seconds: long enough to place the bets, short enough for a test.</summary>
        static Server ShortRounds()
        {
            TableMethods.BetSeconds = 8;
            TableMethods.WaitSeconds = 0.5;
            TableMethods.ResultSeconds = 2;
            return new Server();
        }

        /// <summary>Guest login, sic bo from the lobby, until its table is shown.</summary>
        static Game EnterSicbo()
        {
            var game = new Game();
            game.LoginAsGuest();
            game.Click(game.Machine(3001));
            Assert.True(game.RunUntil(() => Table() != null && game.Find(Ui + "/Seats/Seat8/nameText") != null && game.Text(Ui + "/Seats/Seat8/nameText") != ""));
            return game;
        }

        static Dice_3001 Table() => UnityEngine.Object.FindObjectOfType<Dice_3001>();

        static bool Betting() =>
            (sicboState)typeof(Dice_3001).GetField("nowState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Table()) == sicboState.Bat;

        static string Coins() => UnityEngine.Object.FindObjectOfType<TopBarPanel>().UIMoney.text;

        [Fact]
        public void ARoundPaysTheWinningBetsByTheirOddsAndTakesTheLosingOnes()
        {
            using (var server = ShortRounds())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var shown = (string[])Isolated.Run(GetType(), nameof(WinAndLose), coins);
                // 100 each on big (1 to 1), a total of 11 (6 to 1), small, the triple of 3 and single 3 (two dice: 1 to 2): 5, 3, 3 make 11
                Assert.Equal((long.Parse(shown[3]) - 500 + 200 + 700 + 300).ToString("N0"), shown[0]);
                Assert.Equal("$1,200", shown[1]);
                Assert.Equal("11", shown[2]);
            }
        }

        /// <summary>The coins, the win shown and the total of the record's last roll after a round forced to 5, 3, 3; the coins before.</summary>
        public static string[] WinAndLose(Func<string, long> serverCoins)
        {
            var game = EnterSicbo();
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
            long start = serverCoins(account);

            // at the start of a round's betting time, the game's GM request: this round's roll is 5, 3, 3
            Assert.True(game.RunUntil(() => !Betting(), 30f));
            Assert.True(game.RunUntil(Betting, 30f));
            GMPanel.ShowUI(Table().gameObject);
            Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<GMPanel>() != null));
            var gm = UnityEngine.Object.FindObjectOfType<GMPanel>();
            Assert.True(UIInput.Type(gm.UIInputData, "5,3,3"));
            game.Click(Host.Program.Path(gm.transform.Find("BtnDice").gameObject));

            game.Click(Ui + "/Chips/Chip1");
            game.Click(Ui + "/Table/Big/Btn");
            game.Click(Ui + "/Table/Small/Btn");
            game.Click(Ui + "/Table/Sum11/Btn");
            game.Click(Ui + "/Table/Triple3/Btn");
            game.Click(Ui + "/Table/One3/Btn");
            Assert.True(game.RunUntil(() => Coins() == (start - 500).ToString("N0") && serverCoins(account) == start - 500));
            Assert.Equal("$500", game.Text(Ui + "/TotalBetText"));

            Assert.True(game.RunUntil(() => Coins() == serverCoins(account).ToString("N0") && serverCoins(account) != start - 500, 30f));
            Assert.True(game.RunUntil(() => game.Text(Ui + "/WinText") != "$0"));
            return new[] { Coins(), game.Text(Ui + "/WinText"), game.Text(Ui + "/RecordPage/Record0/SumText"), start.ToString() };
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
            var game = EnterSicbo();
            Assert.True(game.RunUntil(() => !Betting(), 30f));   // a betting time from its start
            Assert.True(game.RunUntil(Betting, 30f));
            string shown = game.Text(Ui + "/Seats/Seat8/moneyText");
            // the coins are spent elsewhere after the table has shown them
            setCoins(PlayerPrefs.GetString(PlayerPrefsName.Account));
            game.Click(Ui + "/Table/Big/Btn");

            Assert.True(game.RunUntil(() => game.Find(Game.SystemMessage) != null));
            Assert.Contains("[43]", game.Text(Game.SystemMessage + "/Content"));
            Assert.Equal("$0", game.Text(Ui + "/TotalBetText"));
            Assert.Equal(0, game.Find(Ui + "/Table/Big").GetComponent<DiceBetButton>().playerNum);
            Assert.Equal(shown, game.Text(Ui + "/Seats/Seat8/moneyText"));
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
            EnterSicbo().RebetAfterRefused(Ui, "/Chips/Chip1", "/Table/Big/Btn", 100, Betting, serverCoins, setCoins);
    }
}
