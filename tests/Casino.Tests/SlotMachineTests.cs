using System;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

namespace Casino.Tests
{
    public class SlotMachineTests
    {
        const string Bottom = "Canvas/BottomUIContent/SlotBottomUI_Main_1(Clone)";

        static Game EnterMachine1() => EnterMachine(1);

        /// <summary>Guest login, the machine from the lobby's list, the first bet.</summary>
        internal static Game EnterMachine(int id)
        {
            var game = new Game();
            game.LoginAsGuest();
            game.Click(game.Machine(id));
            game.Click("Canvas/SlotBetSelectPanel(Clone)/BetObj/BetType_1(Clone)/BtnBet1");
            Assert.True(game.RunUntil(() => Engine.Stage.StageManager.GetCurrentStage() is SlotController && game.Find(Bottom + "/UISpinButton") != null));
            return game;
        }

        /// <summary>
        /// Enters the machine from the lobby, spins once (the server then knows the machine) and waits for that spin to end with
        /// the server's coins; a first spin that started a bonus game is left and the machine entered again (machine 13's
        /// little Mary takes its multiple sign into its panel, which its close destroys: a second one in a visit lacks it).
        /// </summary>
        internal static string FirstSpin(Game game, int machine, Func<string, long> serverCoins)
        {
            while (true)
            {
                game.Click(game.Machine(machine));
                game.Click("Canvas/SlotBetSelectPanel(Clone)/BetObj/BetType_1(Clone)/BtnBet1");
                Assert.True(game.RunUntil(() => Engine.Stage.StageManager.GetCurrentStage() is SlotController && game.Find(Bottom + "/UISpinButton") != null));
                string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
                game.Click(Bottom + "/UISpinButton");
                bool bonus = false;
                game.AcceptMessagesUntil(() =>
                {
                    bonus |= SlotController.Instance.GetState(GameType.BONUS) != null;
                    return Idle() && SlotController.Instance.GetState(GameType.BONUS) == null && (bonus || Coins() == serverCoins(account).ToString("N0"));
                });
                if (!bonus) return account;
                var leave = UnityEngine.Object.FindObjectOfType<TopBarPanel>().HomeContent.transform.Find("BtnLeave").gameObject;
                game.Click(Host.Program.Path(leave));
                Assert.True(game.RunUntil(() => Engine.Stage.StageManager.GetCurrentStage() is LobbyController));
            }
        }

        internal static string Coins() => UnityEngine.Object.FindObjectOfType<TopBarPanel>().UIMoney.text;

        /// <summary>Spins with the symbols forced through the GM panel, as a tester types them.</summary>
        internal static void GmSpin(Game game, string symbols)
        {
            game.Click(Bottom + "/UIGMButton");
            Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<GMPanel>() != null));
            var gm = UnityEngine.Object.FindObjectOfType<GMPanel>();
            Assert.True(UIInput.Type(gm.UIInputData, symbols));
            game.Click(Host.Program.Path(gm.transform.Find("BtnSpin").gameObject));
        }

        internal static bool Idle() => !SlotController.Instance.IsSpinning && !SlotController.Instance.IsInFreeSpin;

        [Fact]
        public void ASpinWithALineWinPaysItAndTheCoinsChangeByWinLessBet()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var shown = (string[])Isolated.Run(GetType(), nameof(LineWin), coins);
                Assert.Equal(long.Parse(shown[1].Replace(",", "")) - 25 + long.Parse(shown[3].Replace(",", "")), long.Parse(shown[2].Replace(",", "")));
            }
        }

        /// <summary>The account, coins before, coins after, the win shown.</summary>
        public static string[] LineWin(Func<string, long> serverCoins)
        {
            var game = EnterMachine1();
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
            string before = Coins();
            GmSpin(game, "4,4,4,4,4,4,4,4,4,4,4,4,4,4,4");
            game.AcceptMessagesUntil(() => Idle() && Coins() != before && Coins() == serverCoins(account).ToString("N0"));
            var win = game.Text(Bottom + "/UIWin");
            Assert.NotEqual("0", win);
            return new[] { PlayerPrefs.GetString(PlayerPrefsName.Account), before, Coins(), win };
        }

        [Fact]
        public void ThreeScattersGiveFreeSpinsThatPlayOutAndReturnToTheMainGame()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                Isolated.Run(GetType(), nameof(FreeSpins), coins);
            }
        }

        public static void FreeSpins(Func<string, long> serverCoins)
        {
            var game = EnterMachine1();
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
            GmSpin(game, "5,6,3,7,8,9,3,10,11,12,3,5,6,7,8");
            Assert.True(game.RunUntil(() => SlotController.Instance.IsInFreeSpin, 30f));
            game.AcceptMessagesUntil(() => !SlotController.Instance.IsInFreeSpin);
            Assert.True(game.RunUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0")));
            Assert.True(game.Find(Bottom + "/UISpinButton").activeInHierarchy);
        }

        [Fact]
        public void ASpinWithFewerCoinsThanTheBetIsRefusedAndTheCoinsStay()
        {
            using (var server = new Server())
            {
                Action<string> poor = name => server.Accounts.Update(server.Accounts.Find(name), a => a.Coins = 10);
                var account = (string)Isolated.Run(GetType(), nameof(TooPoor), poor);
                Assert.Equal(10, server.Accounts.Find(account).Coins);
            }
        }

        public static string TooPoor(Action<string> setCoins)
        {
            var game = EnterMachine1();
            setCoins(PlayerPrefs.GetString(PlayerPrefsName.Account));
            game.Click(Bottom + "/UISpinButton");

            Assert.True(game.RunUntil(() => game.Find(Game.SystemMessage) != null));
            Assert.Contains("not enough coins", game.Text(Game.SystemMessage + "/Content"));
            game.Click(Game.SystemMessage + "/Enter");
            Assert.True(game.RunUntil(Idle));
            return PlayerPrefs.GetString(PlayerPrefsName.Account);
        }
    }
}
