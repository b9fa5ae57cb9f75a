using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Casino.Tests.SlotMachineTests;

namespace Casino.Tests
{
    /// <summary>Machines 17 to 25: each entered from the lobby, its main feature reached by a GM board and played out, then left.</summary>
    public class SlotMachines17To25Tests
    {
        const string Bottom = "Canvas/BottomUIContent/SlotBottomUI_Main_1(Clone)";

        /// <summary>Runs SlotMachines10To16Tests.Feature (enter, spin, GM board, free game to its end with the server's coins, leave) in a start of its own.</summary>
        static void Play(int machine, string board)
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                Isolated.Run(typeof(SlotMachines10To16Tests), nameof(SlotMachines10To16Tests.Feature), machine, board, coins);
            }
        }

        [Fact]
        public void Machine17ThreeScattersGiveFreeSpinsOnTheFourRowBoardWithItsStars() =>
            Play(17, "2,7,2,8,2");

        [Fact]
        public void Machine20ThreeScattersStartTheBirdHuntThatPlaysOutToItsBomb() =>
            Play(20, "1,5,1,6,1");

        [Fact]
        public void Machine21ThreeScattersGiveFreeSpinsOnTheSevenRowBoard() =>
            Play(21, "2,8,2,9,2");

        [Fact]
        public void Machine18ThreeJackPotsWinTheJackpotAfterItsRankIsAsked()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var change = (long)Isolated.Run(GetType(), nameof(Jackpot), coins);
                // #slot_018#fixed 2001 at bet rate 1 (total bet 25 = fixed 1), less the bet; the board pays no line
                Assert.Equal(5000 - 25, change);
            }
        }

        /// <summary>Enters machine 18 at the first bet (its rank is asked), spins, spins a board of 3 JackPots and no line; the coins' change.</summary>
        public static long Jackpot(Func<string, long> serverCoins)
        {
            var game = new Game();
            game.LoginAsGuest();
            game.Click(game.Machine(18));
            game.Click("Canvas/SlotBetSelectPanel(Clone)/BetObj/BetType_1(Clone)/BtnBet1");
            Assert.True(game.RunUntil(() => Engine.Stage.StageManager.GetCurrentStage() is SlotController && game.Find(Bottom + "/UISpinButton") != null));
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
            game.Click(Bottom + "/UISpinButton");
            game.AcceptMessagesUntil(Idle);
            var states = (Dictionary<GameType, BaseState>)typeof(SlotController).GetField("_states", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(SlotController.Instance);
            Assert.True(game.RunUntil(() => ((MainState_18)states[GameType.MAIN]).GameRankData != null));

            long before = serverCoins(account);
            GmSpin(game, "13,13,13,3,4,5,6,7,8,9,10,11,12,3,4");
            Assert.True(game.RunUntil(() => serverCoins(account) != before));
            Assert.True(game.RunUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0"), 30f));

            var leave = UnityEngine.Object.FindObjectOfType<TopBarPanel>().HomeContent.transform.Find("BtnLeave").gameObject;
            game.Click(Host.Program.Path(leave));
            Assert.True(game.RunUntil(() => Engine.Stage.StageManager.GetCurrentStage() is LobbyController));
            return serverCoins(account) - before;
        }
    

        [Fact]
        public void Machine24GemsOnTheFirstThreeReelsOpenTheCoinsThatWinAJackpot()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var change = (long)Isolated.Run(GetType(), nameof(CoinPick), coins);
                // a JP of #slot_024#fixed 2001, 2002 or 2004 at bet rate 1 (total bet 25 = fixed 1), less the bet; the board pays no way
                Assert.Contains(change, new long[] { 5000 - 25, 1000 - 25, 200 - 25 });
            }
        }

        [Fact]
        public void Machine24WildsOnTheFirstThreeReelsWithoutAGemOpenNoCoins()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                // wilds stand in for gems, but one gem at least must show
                Isolated.Run(GetType(), nameof(NoCoinPick), coins);
            }
        }

        /// <summary>Enters machine 24, spins, spins wilds on reels 1 to 3 and no gem: their way wins are paid, no bonus game opens.</summary>
        public static void NoCoinPick(Func<string, long> serverCoins)
        {
            var game = EnterMachine(24);
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
            game.Click(Bottom + "/UISpinButton");
            game.AcceptMessagesUntil(Idle);
            long before = serverCoins(account);
            GmSpin(game, "1,1,1,5,6,7,8,9,10,11,12,3,4,5,6");
            Assert.True(game.RunUntil(() => serverCoins(account) != before));
            Assert.True(game.RunUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0"), 30f));
            Assert.Null(UnityEngine.Object.FindObjectOfType<SlotBonusGame_24>());
        }

        /// <summary>Enters machine 24, spins, spins gems (and a wild) on reels 1 to 3, turns coins one by one until the bonus game
        /// closes, waits for the server's coins and leaves; the coins' change.</summary>
        public static long CoinPick(Func<string, long> serverCoins)
        {
            var game = EnterMachine(24);
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
            game.Click(Bottom + "/UISpinButton");
            game.AcceptMessagesUntil(Idle);
            long before = serverCoins(account);
            GmSpin(game, "2,2,1,5,6,7,8,9,10,11,12,3,4,5,6");
            const string Coin = "Canvas/SlotBonusGameContent/SlotBonusGamePanel_24(Clone)/Coins/Coin";
            Assert.True(game.RunUntil(() => game.Find(Coin + "0") != null && game.Find(Coin + "0").activeInHierarchy, 30f));
            // the coins still to turn can be clicked until three of a JP show
            for (int i = 0; i < 12 && game.Find(Coin + i).GetComponent<PokeCoinButton>().interactable; i++)
            {
                game.Click(Coin + i);
                UnityEngine.Headless.Player.Run(1f);
            }
            Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<SlotBonusGame_24>() == null, 30f));
            Assert.True(game.RunUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0"), 30f));

            var leave = UnityEngine.Object.FindObjectOfType<TopBarPanel>().HomeContent.transform.Find("BtnLeave").gameObject;
            game.Click(Host.Program.Path(leave));
            Assert.True(game.RunUntil(() => Engine.Stage.StageManager.GetCurrentStage() is LobbyController));
            return serverCoins(account) - before;
        }
    }
}
