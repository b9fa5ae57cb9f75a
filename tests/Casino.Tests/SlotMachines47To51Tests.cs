using System;
using UnityEngine;
using Xunit;
using static Casino.Tests.SlotMachineTests;

namespace Casino.Tests
{
    /// <summary>Machines 47 to 51: each entered from the lobby, its main feature reached by a GM board and played out, then left.</summary>
    public class SlotMachines47To51Tests
    {
        /// <summary>Runs SlotMachines35To43Tests.Feature in a start of its own against a server stand-in: the coins before and after the GM spin, the win shown, the bet.</summary>
        static long[] Play(int machine, string board)
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                return (long[])Isolated.Run(typeof(SlotMachines35To43Tests), nameof(SlotMachines35To43Tests.Feature), machine, board, true, coins);
            }
        }

        [Fact]
        public void Machine47ThreeBonusSymbolsOpenTheChoicePageWhosePickedFreeGamePlaysOut()
        {
            var coins = Play(47, "1,3,1,4,1");
            Assert.True(coins[1] > coins[0] - coins[3]);
        }

        [Fact]
        public void Machine48ThreeScattersOpenTheDragonsPageWhosePickedFreeGamePlaysOut()
        {
            var coins = Play(48, "1,1,1");
            Assert.True(coins[1] > coins[0] - coins[3]);
        }

        [Fact]
        public void Machine51ThreeBonusSymbolsOpenTheChoicePageWhosePickedFreeGamePlaysOut()
        {
            var coins = Play(51, "1,3,1,4,1");
            Assert.True(coins[1] > coins[0] - coins[3]);
        }

        #region machine 48's coin pick, machine 51's dice climb

        const string Bottom = "Canvas/BottomUIContent/SlotBottomUI_Main_1(Clone)";

        [Fact]
        public void Machine48AScatterAndWildsOnTheThreeReelsOpenTheCoinsThatWinAJackpot()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var change = (long)Isolated.Run(GetType(), nameof(CoinPick48), coins);
                // a JP of #slot_048#fixed 2001, 2002 or 2004 at bet rate 1 (total bet 25 = fixed 1) and the board's ways, less the bet
                Assert.True(change >= 200 - 25);
            }
        }

        /// <summary>Enters machine 48, spins, spins a Scatter and two Wilds along its top row, clicks the coins one by one until
        /// the poke bonus closes, waits for the server's coins and leaves; the coins' change.</summary>
        public static long CoinPick48(Func<string, long> serverCoins)
        {
            var game = EnterMachine(48);
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
            game.Click(Bottom + "/UISpinButton");
            game.AcceptMessagesUntil(Idle);
            long before = serverCoins(account);
            GmSpin(game, "1,2,2,3,4,5,6,7,3");
            Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<SlotBonusPoke_48>()?.CoinButtons[0].activeInHierarchy == true, 30f));
            var poke = UnityEngine.Object.FindObjectOfType<SlotBonusPoke_48>();
            // the coins still to turn can be clicked until three of a JP show
            for (int i = 0; i < 12 && poke.CoinButtons[i].GetComponent<PokeCoinButton>().interactable; i++)
            {
                game.Click(Host.Program.Path(poke.CoinButtons[i]));
                UnityEngine.Headless.Player.Run(1f);
            }
            Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<SlotBonusGame_48>() == null, 30f));
            Assert.True(game.RunUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0"), 30f));
            Leave(game);
            return serverCoins(account) - before;
        }

        [Fact]
        public void Machine51TheChoicePagesDiceClimbPlaysItsRoundsOut()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var change = (long)Isolated.Run(GetType(), nameof(DiceClimb51), coins);
                // three rounds of #slot_051#dice_info n_pay (1 to 50) × total bet 25, less the bet
                Assert.InRange(change, 3 * 25 - 25, 3 * 50 * 25);
            }
        }

        /// <summary>Enters machine 51, spins, spins three bonus symbols, picks the dice climb (BTN6) on the choice page, starts
        /// each round by its button until the climb closes, waits for the server's coins and leaves; the coins' change.</summary>
        public static long DiceClimb51(Func<string, long> serverCoins)
        {
            var game = EnterMachine(51);
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
            game.Click(Bottom + "/UISpinButton");
            game.AcceptMessagesUntil(Idle);
            long before = serverCoins(account);
            GmSpin(game, "1,3,1,4,1");
            const string Page = "Canvas/SlotBonusGameContent/SlotChoicePage_51(Clone)";
            Assert.True(game.RunUntil(() => game.Find(Page + "/BTN6") != null, 30f));
            game.Click(Page + "/BTN6");
            Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<SlotBonusGame_51>() != null, 30f));
            var climb = UnityEngine.Object.FindObjectOfType<SlotBonusGame_51>();
            Func<bool> open = () => UnityEngine.Object.FindObjectOfType<SlotBonusGame_51>() != null;
            // each round waits for its start button
            int rounds = 0;
            while (game.RunUntil(() => !open() || climb.CLICK_BTN.activeInHierarchy, 60f) && open())
            {
                game.Click(Host.Program.Path(climb.CLICK_BTN));
                Assert.True(game.RunUntil(() => !climb.CLICK_BTN.activeInHierarchy));
                rounds++;
            }
            Assert.Equal(3, rounds);
            Assert.True(game.RunUntil(() => Idle() && UnityEngine.Object.FindObjectOfType<ChoicePage_51>() == null && Coins() == serverCoins(account).ToString("N0"), 60f));
            Leave(game);
            return serverCoins(account) - before;
        }

        static void Leave(Game game)
        {
            var leave = UnityEngine.Object.FindObjectOfType<TopBarPanel>().HomeContent.transform.Find("BtnLeave").gameObject;
            game.Click(Host.Program.Path(leave));
            Assert.True(game.RunUntil(() => Engine.Stage.StageManager.GetCurrentStage() is LobbyController));
        }

        #endregion
    }
}
