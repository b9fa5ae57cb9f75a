using System;
using System.Linq;
using Casino.Fish;
using GameServer;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

namespace Casino.Tests
{
    public class FishTests
    {

        static string Coins() => UnityEngine.Object.FindObjectOfType<TopBarPanel>().UIMoney.text;

        static long Number(string text) => long.Parse(text.Replace(",", ""));

        /// <summary>From the lobby into the fish game: seated, and a fish in the pond; its first fish.</summary>
        static GameObject EnterFishGame(Game game)
        {
            game.Click(game.Machine(2001));
            Assert.True(game.RunUntil(() => FishController.Instance != null && FishController.CommonData != null
                && FishController.CommonData.GetTower(FishController.CommonData.IndexMine) != null
                && FishController.Instance.FishContent.transform.childCount > 0));
            return FishController.Instance.FishContent.transform.GetChild(0).gameObject;
        }

        [Fact]
        public void AShotThatKillsCostsTheBetAndPaysTheFishsMultiple()
        {
            using (var server = new Server())
            {
                // the first draw kills any fish (chance 1 / multiple, the highest multiple 50)
                FishMethods.KillRandom = new System.Random(Enumerable.Range(0, 1000).First(seed => new System.Random(seed).NextDouble() < 0.02));
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var shown = (string[])Isolated.Run(GetType(), nameof(KillAFish), coins);

                long before = Number(shown[1]), after = Number(shown[2]), bet = long.Parse(shown[3]);
                long pay = after - before + bet;
                Assert.Contains(pay / bet, Tables.Rows("#fish_001#fish").Select(row => Tables.Long(row, 7)));
                Assert.Equal(0, pay % bet);
                Assert.Equal(after, server.Accounts.Find(shown[0]).Coins);
                FishMethods.KillRandom = new System.Random();
            }
        }

        /// <summary>The account, coins before, coins after the kill, the bet.</summary>
        public static string[] KillAFish(Func<string, long> serverCoins)
        {
            var game = new Game();
            game.LoginAsGuest();
            var fish = EnterFishGame(game);
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
            Assert.True(game.RunUntil(() => Coins() == serverCoins(account).ToString("N0")));
            string before = Coins();
            long bet = (long)FishController.CommonData.GetTotalBet(FishController.CommonData.GetBetLevel(FishController.Instance.Setting.ID));

            Assert.True(UIInput.Click(fish));
            Assert.Equal(Number(before) - bet, Engine.GameDatas.GameDatasManager.Get<Common.Data.UserData>().Money);
            // a kill pays two bets or more: the coins then pass what they were before the shot
            Assert.True(game.RunUntil(() => serverCoins(account) > Number(before) && Coins() == serverCoins(account).ToString("N0")));
            return new[] { account, before, Coins(), bet.ToString() };
        }

        [Fact]
        public void AShotWithoutCoinsForTheBetOpensTheGetCoinsPanelAndSendsNothing()
        {
            using (var server = new Server())
            {
                var account = ((string[])Isolated.Run(typeof(LobbyTests), nameof(LobbyTests.GuestToLobby)))[0];
                server.Accounts.Update(server.Accounts.Find(account), a => a.Coins = 50);

                var shown = (string[])Isolated.Run(GetType(), nameof(ShootWithoutCoins));

                Assert.Equal(new[] { "50", "50", "True", "0" }, shown);
                Assert.Equal(50, server.Accounts.Find(account).Coins);
            }
        }

        /// <summary>Coins before and after the shot, whether the get-coins panel is shown, the bullets flying.</summary>
        public static string[] ShootWithoutCoins()
        {
            var game = new Game(keepPrefs: true);
            game.Click("Canvas/LoginBtnsObj/BtnPlayNow");
            game.AcceptMessagesUntil(() => Engine.Stage.StageManager.GetCurrentStage() is LobbyController);
            var fish = EnterFishGame(game);
            string before = Coins();

            Assert.True(UIInput.Click(fish));
            game.RunUntil(() => false, 1f);

            var panel = UnityEngine.Object.FindObjectOfType<GetCoinsPanel>();
            return new[] { before, Coins(), (panel != null && panel.gameObject.activeInHierarchy).ToString(),
                UnityEngine.Object.FindObjectsOfType<BaseBulletObject>().Length.ToString() };
        }
    }
}
