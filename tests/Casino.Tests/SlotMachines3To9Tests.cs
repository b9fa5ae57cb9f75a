using System;
using UnityEngine;
using Xunit;
using static Casino.Tests.SlotMachineTests;

namespace Casino.Tests
{
    /// <summary>Machines 3 to 9: each entered from the lobby, its main feature reached by a GM board and played out, then left.</summary>
    public class SlotMachines3To9Tests
    {
        const string Bottom = "Canvas/BottomUIContent/SlotBottomUI_Main_1(Clone)";

        /// <summary>Runs Feature in a start of its own against a server stand-in; the coins the client shows must be the server's.</summary>
        void Play(int machine, string board, string reach = null)
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                Isolated.Run(GetType(), nameof(Feature), machine, board, coins, reach);
            }
        }

        /// <summary>
        /// Enters the machine, spins once (the server then knows the machine), spins the GM board, waits for the feature to
        /// start (and the state of GameType reach in it, when named) and to end back in the main game with the server's coins,
        /// then leaves to the lobby.
        /// </summary>
        public static void Feature(int machine, string board, Func<string, long> serverCoins, string reach)
        {
            var game = EnterMachine(machine);
            Assert.Equal(machine, Engine.GameDatas.GameDatasManager.Get<Common.Data.SlotData>().SlotID);
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
            game.Click(Bottom + "/UISpinButton");
            game.AcceptMessagesUntil(Idle);
            GmSpin(game, board);
            Assert.True(game.RunUntil(() => SlotController.Instance.IsInFreeSpin, 30f));
            if (reach != null) Assert.True(game.RunUntil(() => SlotController.Instance.GetState((GameType)Enum.Parse(typeof(GameType), reach)) != null, 60f));
            game.AcceptMessagesUntil(() => !SlotController.Instance.IsInFreeSpin);
            Assert.True(game.RunUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0")));

            var leave = UnityEngine.Object.FindObjectOfType<TopBarPanel>().HomeContent.transform.Find("BtnLeave").gameObject;
            game.Click(Host.Program.Path(leave));
            Assert.True(game.RunUntil(() => Engine.Stage.StageManager.GetCurrentStage() is LobbyController));
        }

        [Fact]
        public void Machine6ThreeScattersSpinTheGoddessWheelAndItsFreeGamePlaysOut() =>
            Play(6, "2,4,2,5,2");

        /// <summary>The whole main board given: a wild drawn under a scatter would expand over its reel.</summary>
        [Fact]
        public void Machine7ThreeScattersGiveFreeSpinsThatPlayOut() =>
            Play(7, "1,3,1,4,1,5,6,7,8,9,10,11,12,5,6");

        /// <summary>The first free spin's board (GM symbols beyond the main board) holds a wild: its re-spin plays out.</summary>
        [Fact]
        public void Machine7AWildInTheFreeGameGivesAReSpinThatPlaysOut() =>
            Play(7, "1,3,1,4,1,5,6,7,8,9,10,11,12,5,6,3,2,3,4,5", "RESPIN");

        [Fact]
        public void Machine8ThreeScattersGiveFreeSpinsThatPlayOut() =>
            Play(8, "5,6,5,7,5");

        [Fact]
        public void Machine9ThreeScattersGiveFreeSpinsThatPlayOut() =>
            Play(9, "2,4,2,5,2");

        /// <summary>Machine 3's bonus game plays its rounds out: the win shown after it is the server's (scatter and bonus wins).</summary>
        [Fact]
        public void Machine3ThreeScattersStartTheBonusGameThatPlaysOut()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var shown = (string[])Isolated.Run(GetType(), nameof(BonusGame), 3, "4,5,3,3,3", coins);
                Func<string, long> number = text => long.Parse(text.Replace(",", ""));
                Assert.Equal(number(shown[0]) - 25 + number(shown[2]), number(shown[1]));
            }
        }

        /// <summary>The coins before the GM spin, after its bonus game, the win shown; the game back in the main game, then left.</summary>
        public static string[] BonusGame(int machine, string board, Func<string, long> serverCoins)
        {
            var game = EnterMachine(machine);
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
            game.Click(Bottom + "/UISpinButton");
            game.AcceptMessagesUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0"));
            string before = Coins();
            GmSpin(game, board);
            Func<bool> inBonus = () => SlotController.Instance.SlotBonusGameContent.GetComponentInChildren<BaseSlotBonusGame>(true) != null;
            Assert.True(game.RunUntil(inBonus, 30f));
            Assert.True(game.RunUntil(() => !inBonus() && Idle() && Coins() == serverCoins(account).ToString("N0"), 600f));
            var shown = new[] { before, Coins(), game.Text(Bottom + "/UIWin") };

            var leave = UnityEngine.Object.FindObjectOfType<TopBarPanel>().HomeContent.transform.Find("BtnLeave").gameObject;
            game.Click(Host.Program.Path(leave));
            Assert.True(game.RunUntil(() => Engine.Stage.StageManager.GetCurrentStage() is LobbyController));
            return shown;
        }

        /// <summary>Machine 3's GM line win, before any spin: machine 3's pays (25 lines of five M1, x600 each), the win less the bet.</summary>
        [Fact]
        public void Machine3ALineWinPaysTheWinLessTheBet()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var shown = (string[])Isolated.Run(GetType(), nameof(LineWin), 3, "4,4,4,4,4,4,4,4,4,4,4,4,4,4,4", coins);
                Func<string, long> number = text => long.Parse(text.Replace(",", ""));
                Assert.Equal(25 * 600, number(shown[2]));
                Assert.Equal(number(shown[0]) - 25 + number(shown[2]), number(shown[1]));
            }
        }

        /// <summary>The coins before the GM spin (the machine's first), after it, the win shown.</summary>
        public static string[] LineWin(int machine, string board, Func<string, long> serverCoins)
        {
            var game = EnterMachine(machine);
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
            string before = Coins();
            GmSpin(game, board);
            game.AcceptMessagesUntil(() => Idle() && Coins() != before && Coins() == serverCoins(account).ToString("N0"));
            return new[] { before, Coins(), game.Text(Bottom + "/UIWin") };
        }

        /// <summary>Machine 7's main-game wild expands over its reel: the shown board's 9 lines of SA, Wild, SA pay (25 each at bet 25).</summary>
        [Fact]
        public void Machine7AWildExpandsOverItsReelAndTheExpandedBoardsLinesPay()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var shown = (string[])Isolated.Run(GetType(), nameof(LineWin), 7, "3,2,3,4,5,3,6,7,8,9,3,10,11,12,4", coins);
                Func<string, long> number = text => long.Parse(text.Replace(",", ""));
                Assert.Equal(225, number(shown[2]));
                Assert.Equal(number(shown[0]) - 25 + number(shown[2]), number(shown[1]));
            }
        }

        /// <summary>Machine 8's star on the last reel turns cells wild: the turned board's wins pay, the coins change by them less the bet.</summary>
        [Fact]
        public void Machine8TheStarOnTheLastReelTurnsCellsWildAndTheirWinsPay()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var shown = (string[])Isolated.Run(GetType(), nameof(LineWin), 8, "6,6,6,8,4,6,6,6,9,10,6,6,6,11,12,6,6,6,13,14", coins);
                Func<string, long> number = text => long.Parse(text.Replace(",", ""));
                Assert.NotEqual(0, number(shown[2]));
                Assert.Equal(number(shown[0]) - 20 + number(shown[2]), number(shown[1]));
            }
        }

        [Fact]
        public void Machine4ThreeBonusSymbolsGiveFreeSpinsThatPlayOut() =>
            Play(4, "2,3,2,4,2");

        [Fact]
        public void Machine5ThreeScattersGiveFreeSpinsThatPlayOut() =>
            Play(5, "5,2,2,2,6");
    }
}
