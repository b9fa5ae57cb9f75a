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
        public void Machine20ThreeScattersStartTheBirdHuntThatPlaysOutToItsBomb() =>
            Play(20, "1,5,1,6,1");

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
            game.Click(SlotMachines10To16Tests.MachineButton(18));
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
    }
}
