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
                return (long[])Isolated.Run(typeof(SlotMachines35To43Tests), nameof(SlotMachines35To43Tests.Feature), machine, board, true, coins, 0);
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

        #region wild multipliers (machines 47, 48, 51)

        /// <summary>
        /// Machine 47: the free game's first board (the GM symbols beyond the main board) shows a Wild: its red envelope
        /// multiplies the board's SA way (30 × total bet / 25) by one of the free game's j_wild_multi and adds fixed 1011 spins.
        /// </summary>
        [Fact]
        public void Machine47AFreeSpinsWildIsARedEnvelopeThatMultipliesItsWinsAndAddsSpins()
        {
            var got = Wild("47", "1,3,1,4,1,5,6,7,8,9,10,11,12,13,5,3,2,3,6,7,8,9,10,11,12,13,8,9,10,11");
            Assert.InRange(got[0], 2, 30);
            Assert.Equal(30 * got[2] / 25 * got[0], got[1]);
            Assert.Equal(5, got[3]);
        }

        /// <summary>Machine 48: a free spin's Wild multiplies its SA way (50 × total bet / 25), adding no spins.</summary>
        [Fact]
        public void Machine48AFreeSpinsWildMultipliesItsWins()
        {
            var got = Wild("48", "1,1,1,4,5,6,7,3,4,3,2,3,6,7,4,5,6,7");
            Assert.InRange(got[0], 2, 10);
            Assert.Equal(50 * got[2] / 25 * got[0], got[1]);
            Assert.Equal(0, got[3]);
        }

        /// <summary>Machine 51: a free spin's Wild multiplies its line wins (SA along the middle row: 30 × total bet / 25).</summary>
        [Fact]
        public void Machine51AFreeSpinsWildMultipliesItsLineWins()
        {
            var got = Wild("51", "1,3,1,4,1,5,6,7,8,9,10,11,12,13,5,8,9,10,11,12,3,2,3,6,7,13,12,11,10,9");
            Assert.InRange(got[0], 2, 10);
            Assert.Equal(30 * got[2] / 25 * got[0], got[1]);
            Assert.Equal(0, got[3]);
        }

        /// <summary>Machine 48: a main spin's Wild multiplies its SA way (50 × total bet / 25) by one of #main_info row 1's
        /// j_wild_multi ("w"); the win shown is that way's and the coins change by it less the bet.</summary>
        [Fact]
        public void Machine48AMainSpinsWildMultipliesItsWinsAndShowsTheMultiplier()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var got = (string[])Isolated.Run(GetType(), nameof(MainWild48), coins);
                long w = long.Parse(got[0]), win = long.Parse(got[1]), bet = long.Parse(got[2]);
                Assert.InRange(w, 2, 3);
                Assert.Equal(50 * bet / 25 * w, win);
                Assert.Equal(win - bet, long.Parse(got[3]));
                Assert.Equal(win, long.Parse(got[4]));
                // beside the bowl "*w", and the Wild's treasure flown into the bowl
                Assert.Equal("*" + w + " 1", got[5]);
            }
        }

        /// <summary>Spins machine 48's GM board (a Wild between two SA on the top row) in the main game; its "w", its way's win,
        /// the total bet, the coins' change, the win shown, and the multiplier shown with the treasures the bowl gained.</summary>
        public static string[] MainWild48(Func<string, long> serverCoins)
        {
            var game = new Game();
            game.LoginAsGuest();
            string account = FirstSpin(game, 48, serverCoins);
            long before = serverCoins(account);
            var roller = UnityEngine.Object.FindObjectOfType<Roller_48>();
            var setting = (Setting48)typeof(BaseGameUI).GetProperty("_setting", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(roller);
            int treasures = setting.CurTreasureCount;
            GmSpin(game, "3,2,3,6,7,4,5,6,7");
            var main = (BaseMainState)SlotController.Instance.GetState(GameType.MAIN);
            Assert.True(game.RunUntil(() => main.GameRunData?["w"] != null, 30f));
            Assert.True(game.RunUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0"), 60f));
            var data = main.GameRunData;
            var got = new[] { data["w"].IntValue.ToString(), ((long)data["way"][0][1].DoubleValue).ToString(), ((long)SlotController.CommonData.GetTotalBet(48)).ToString(), (serverCoins(account) - before).ToString(), game.Text(Bottom + "/UIWin").Replace(",", ""),
                roller.ShowWild.GetComponentInChildren<UnityEngine.UI.Text>()?.text + " " + (setting.CurTreasureCount - treasures) };
            Leave(game);
            return got;
        }

        static long[] Wild(string machine, string board)
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                return (long[])Isolated.Run(typeof(SlotMachines47To51Tests), nameof(WildSpin), int.Parse(machine), board, coins);
            }
        }

        /// <summary>Spins the GM board, waits for the free game's first spin answering "w", plays the free game out with the
        /// server's coins (48) and leaves; the multiplier, the spin's first way win, the total bet and the spins the "w" added.</summary>
        public static long[] WildSpin(int machine, string board, Func<string, long> serverCoins)
        {
            var game = new Game();
            game.LoginAsGuest();
            string account = FirstSpin(game, machine, serverCoins);
            GmSpin(game, board);
            var free = (BaseFreeSpinState)SlotController.Instance.GetState(GameType.FREESPIN);
            Assert.True(game.RunUntil(() => SlotController.Instance.IsInFreeSpin && free.SpinMaxRound > 0, 90f));
            int spins = free.SpinMaxRound;
            Func<Json> data = () => SlotController.CommonData.GameRunData(GameType.FREESPIN);
            Assert.True(game.RunUntil(() => data()?["w"] != null, 30f));
            // the first way's win, or the first line's (machine 51)
            var first = data()["way"] != null ? data()["way"][0] : data()["line"][0];
            long w = data()["w"].IntValue, win = (long)first[first.Count - 1].DoubleValue;
            int added = free.SpinMaxRound - spins;
            // machine 47's free games (up to 25 spins and their picks) take minutes: only 48's is played out
            if (machine == 47) return new[] { w, win, (long)SlotController.CommonData.GetTotalBet(machine), added };
            Assert.True(game.RunUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0"), 120f));
            Leave(game);
            return new[] { w, win, (long)SlotController.CommonData.GetTotalBet(machine), added };
        }

        #endregion

        #region machine 50

        /// <summary>
        /// Machine 50: the GM board's three bonus symbols open the choice page, whose pick (BTN3: 5 rows, 5 spins) is clicked;
        /// gives the coins before the GM spin and after the free game, the bet, the free board's rows and its last board.
        /// </summary>
        public static object[] PickRows50(string board, int pick, Func<string, long> serverCoins)
        {
            const string page = "Canvas/SlotBonusGameContent/SlotChoicePage_50(Clone)/BTN";
            var game = EnterMachine(50);
            string account = UnityEngine.PlayerPrefs.GetString(PlayerPrefsName.Account);
            game.Click("Canvas/BottomUIContent/SlotBottomUI_Main_1(Clone)/UISpinButton");
            game.AcceptMessagesUntil(Idle);
            Assert.True(game.RunUntil(() => Coins() == serverCoins(account).ToString("N0")));
            long before = long.Parse(Coins().Replace(",", ""));
            GmSpin(game, board);
            Assert.True(game.RunUntil(() => game.Find(page + pick) != null, 30f));
            game.Click(page + pick);
            Func<int> rows = () => ((FreeSpinRoller_50)SlotController.Instance.GetGameUI(GameType.FREESPIN)).Rows;
            Assert.True(game.RunUntil(() => SlotController.Instance.IsInFreeSpin && rows() > 0, 30f));
            int shown = rows();
            Assert.True(game.RunUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0"), 120f));
            string last = SlotController.CommonData.GameRunData(GameType.FREESPIN)["slot"].ToString();
            long after = long.Parse(Coins().Replace(",", ""));

            var leave = UnityEngine.Object.FindObjectOfType<TopBarPanel>().HomeContent.transform.Find("BtnLeave").gameObject;
            game.Click(Host.Program.Path(leave));
            Assert.True(game.RunUntil(() => Engine.Stage.StageManager.GetCurrentStage() is LobbyController));
            return new object[] { before, after, (long)SlotController.CommonData.GetTotalBet(50), shown, last };
        }

        [Fact]
        public void Machine50ThreeBonusSymbolsOpenTheChoicePageWhosePickedFreeGamePlaysOnItsRows()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var got = (object[])Isolated.Run(GetType(), nameof(PickRows50), "1,3,1,4,1", 3, coins);
                Assert.True((long)got[1] > (long)got[0] - (long)got[2]);
                Assert.Equal(5, got[3]);
                // the server's free board has 5 rows: the client fills the 6th (top) row with blanks
                var last = Json.Parse((string)got[4]);
                Assert.Equal(30, last.Count);
                for (int i = 0; i < 30; i++) Assert.True(i < 5 ? last[i].IntValue == 0 : last[i].IntValue > 0, (string)got[4]);
            }
        }

        /// <summary>Machine 50: its choice page left alone picks a free game after 20 s.</summary>
        [Fact]
        public void Machine50sChoicePageLeftAlonePicksAFreeGameThatPlaysOut()
        {
            var coins = Play(50, "1,3,1,4,1");
            Assert.True(coins[1] > coins[0] - coins[3]);
        }

        #endregion

        [Fact]
        public void Machine51ThreeBonusSymbolsOpenTheChoicePageWhosePickedFreeGamePlaysOut()
        {
            var coins = Play(51, "1,3,1,4,1");
            Assert.True(coins[1] > coins[0] - coins[3]);
        }

        #region Machine 49

        [Fact]
        public void Machine49SixSSStartTheHoldSpinThatPaysTheirValues()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var played = (long[])Isolated.Run(typeof(SlotMachines35To43Tests), nameof(SlotMachines35To43Tests.Feature), 49, "2,2,2,4,5,2,2,2,6,7,8,9,10,11,12", false, coins, 0);
                // six held SS at least, worth fixed 1200 ~ 1211 (x1 to x250 the total bet) each, less the bet; the board pays no line
                Assert.InRange(played[1] - played[0], 6 * played[3] - played[3], 15 * 250 * played[3]);
            }
        }

        [Fact]
        public void Machine49ThreeBonusSymbolsGiveFreeSpinsWhoseSixSSHoldForAHoldSpinBeforeTheyPlayOut()
        {
            // the main board's 3 Bonus give free spins, the first free spin's board (the symbols beyond the main board) 6 SS
            var coins = Play(49, "1,4,1,5,1,6,7,8,9,10,11,12,13,4,5,2,2,2,4,5,2,2,2,6,7,8,9,10,11,12");
            Assert.True(coins[1] - coins[0] >= 6 * coins[3] - coins[3]);
        }

        /// <summary>Machine 49: a JP SS (SS_big, 26) held with five SS; the client values it by the JP that slot.data brought
        /// (#slot_049#fixed 2001 at bet rate 1: 100 × the total bet 50), and the hold spin pays it.</summary>
        [Fact]
        public void Machine49HeldJpSsIsValuedByItsJackpotAndPaid()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var got = (long[])Isolated.Run(GetType(), nameof(Jackpot49), coins);
                Assert.Equal(100 * got[3], got[0]);
                Assert.True(got[1] >= got[0] + 5 * got[3], string.Join(",", got));
                Assert.True(got[2] >= got[0] + 5 * got[3] - got[3], string.Join(",", got));
            }
        }

        /// <summary>Enters machine 49, spins, spins a board holding the JP SS and five SS and plays the hold spin out; the client's
        /// JP 1, the hold money its main game counted, the coins' change and the bet.</summary>
        public static long[] Jackpot49(Func<string, long> serverCoins)
        {
            var game = new Game();
            game.LoginAsGuest();
            string account = FirstSpin(game, 49, serverCoins);
            long before = serverCoins(account), bet = (long)SlotController.CommonData.GetTotalBet(49);
            var jp = Engine.GameDatas.GameDatasManager.Get<Common.Data.SlotData>().GetJP(SlotJackpotType.BIG, 49, SlotController.CommonData.GetBetLevel(49));
            GmSpin(game, "26,2,2,4,5,2,2,2,6,7,8,9,10,11,12");
            var main = SlotController.Instance.GetState(GameType.MAIN);
            Assert.True(game.RunUntil(() => main.GameRunData?["hiGetMoney"] != null, 30f));
            long held = (long)(double)main.GameRunData["hiGetMoney"];
            Assert.True(game.RunUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0"), 120f));
            Leave(game);
            return new[] { (long)jp, held, serverCoins(account) - before, bet };
        }

        #endregion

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
