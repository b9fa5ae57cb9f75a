using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Casino.Tests.SlotMachineTests;

namespace Casino.Tests
{
    /// <summary>Machines 35 to 43: each entered from the lobby, its main feature reached by a GM board and played out, then left.</summary>
    public class SlotMachines35To43Tests
    {
        const string Bottom = "Canvas/BottomUIContent/SlotBottomUI_Main_1(Clone)";

        /// <summary>Runs Feature in a start of its own against a server stand-in; the coins the client shows must be the server's.</summary>
        static long[] Play(int machine, string board, bool feature, int upBets = 0)
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                return (long[])Isolated.Run(typeof(SlotMachines35To43Tests), nameof(Feature), machine, board, feature, coins, upBets);
            }
        }

        /// <summary>
        /// Enters the machine, raises the bet upBets times, spins once (the server then knows the machine), spins the GM board, waits for its feature (if
        /// any) to start and to end back in the main game with the server's coins, then leaves to the lobby.
        /// Gives the coins before and after the GM spin, the win it showed, the bet, whether the board shown is the server's and the exceptions logged.
        /// </summary>
        public static long[] Feature(int machine, string board, bool feature, Func<string, long> serverCoins, int upBets)
        {
            var game = EnterMachine(machine);
            long exceptions = 0;
            UnityEngine.Headless.Player.LogMessage += (type, message) => { if (message.Contains("Exception")) exceptions++; };
            for (int i = 0; i < upBets; i++) game.Click(Bottom + "/BtnUpBet");
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
            game.Click(Bottom + "/UISpinButton");
            game.AcceptMessagesUntil(Idle);
            Assert.True(game.RunUntil(() => Coins() == serverCoins(account).ToString("N0")));
            long before = Number(Coins());
            GmSpin(game, board);
            Assert.True(game.RunUntil(() => SlotController.Instance.IsSpinning));
            if (feature) Assert.True(game.RunUntil(InFeature, 30f));
            Assert.True(game.RunUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0"), 120f));
            long after = Number(Coins()), win = Number(game.Text(Bottom + "/UIWin"));
            long shown = ShowsServerBoard() ? 1 : 0;

            var leave = UnityEngine.Object.FindObjectOfType<TopBarPanel>().HomeContent.transform.Find("BtnLeave").gameObject;
            game.Click(Host.Program.Path(leave));
            Assert.True(game.RunUntil(() => Engine.Stage.StageManager.GetCurrentStage() is LobbyController));
            return new[] { before, after, win, (long)SlotController.CommonData.GetTotalBet(machine), shown, exceptions };
        }

        /// <summary>Whether the board shown (each symbol of a RollerType1, row by row from the top left) is the main game's last "slot".</summary>
        static bool ShowsServerBoard()
        {
            var roller = (RollerType1)((BaseMainState)SlotController.Instance.GetState(GameType.MAIN)).RollerBase;
            var slot = SlotController.CommonData.GameRunData(GameType.MAIN)["slot"];
            var get = typeof(RollerType1).GetMethod("GetMcSymbol", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            for (int i = 0; i < slot.Count; i++)
                if (((GameObject)get.Invoke(roller, new object[] { i })).GetComponent<SymbolType1>().NowType != (int)slot[i]) return false;
            return true;
        }

        /// <summary>Whether the machine is in a feature: free spins or a bonus game.</summary>
        static bool InFeature() => SlotController.Instance.IsInFreeSpin || UnityEngine.Object.FindObjectOfType<BaseSlotBonusGame>()?.gameObject.activeInHierarchy == true;

        static long Number(string text) => long.Parse(text.Replace(",", ""));

        [Fact]
        public void Machine35ThreeScattersLetAGlassBePickedForFreeSpinsThatPlayOut()
        {
            var coins = Play(35, "1,3,1,4,1", true);
            Assert.True(coins[1] > coins[0] - coins[3]);
        }

        [Fact]
        public void Machine36WinsAreMultipliedByTheReelBesideTheBoard()
        {
            var coins = Play(36, "5,5,5,5,5,5,5,5,5", false);
            Assert.Equal(coins[0] - coins[3] + coins[2], coins[1]);
            Assert.True(coins[2] >= 2 * 5 * 100 * coins[3] / 5);
            // the multiplier reel (the roller's 4th, fixed 9006) turned to the answer's multiplier
            Assert.Equal(1, coins[4]);
        }

        [Fact]
        public void Machine37ScattersFillingTheReelsWinTheJackpot()
        {
            // at bet 10: JP 1 as SlotData.GetJP shows it, 5,000 × the bet rate 2
            var coins = Play(37, "1,1,1,1,1,1,1,1,1", false, 1);
            Assert.Equal(coins[0] - coins[3] + coins[2], coins[1]);
            Assert.Equal(new long[] { 10, 10000 }, new[] { coins[3], coins[2] });
        }

        [Fact]
        public void Machine37AWild5InTheMiddleReelStandsInAndMultipliesEachLineItIsOn()
        {
            // SA, Wild5, SA on every row: 5 lines of SA × 3 (100 × line bet, 5 lines) × 5
            var coins = Play(37, "5,2,5,5,2,5,5,2,5", false);
            Assert.Equal(500 * coins[3], coins[2]);
            Assert.Equal(coins[0] - coins[3] + coins[2], coins[1]);
        }

        [Fact]
        public void Machine39AScatterOnTheMiddleLineRewindsTheReelsToANewBoardThatPays()
        {
            var coins = Play(39, "3,3,3,4,1,5,6,7,8", false);
            Assert.Equal(coins[0] - coins[3] + coins[2], coins[1]);
            Assert.Equal(1, coins[4]);
        }

        // machine 40: its board (3 rows), then its background board: 19 (Sea) keeps a reel from gold
        [Fact]
        public void Machine40ThreeGoldReelsBesideItsBoardWinTenTimesTheBet()
        {
            var coins = Play(40, "4,4,4,4,4,6,7,8,9,10,11,12,3,5,6, 18,18,18,19,19,18,18,18,18,18,18,18,18,18,18", false);
            Assert.Equal(coins[0] - coins[3] + coins[2], coins[1]);
            Assert.True(coins[2] >= 10 * coins[3], string.Join(",", coins));
        }

        [Fact]
        public void Machine40FourGoldReelsOpenTheCoinPick()
        {
            var coins = Play(40, "6,7,8,9,10,11,12,3,5,6,7,8,9,10,11, 18,18,18,18,19,18,18,18,18,18,18,18,18,18,18", true);
            Assert.True(coins[1] > coins[0] - coins[3], string.Join(",", coins));
            // the coin pick's JP shown once
            Assert.Equal(coins[0] - coins[3] + coins[2], coins[1]);
        }

        [Fact]
        public void Machine40ThreeScattersGiveFreeSpinsThatPlayOut()
        {
            // the 8 free spins' boards given too, each with scatters on reels 1 and 2: the ready hand of the free roller and of
            // its background roller, whose drawn boards bring gold reels and re-spun ones (gr) now and then
            var free = string.Concat(System.Linq.Enumerable.Repeat(",2,2,6,8,8,4,7,12,4,12,10,3,4,8,8", 8));
            var coins = Play(40, "2,4,2,5,2,10,3,10,8,7,4,8,9,6,12,18,19,18,19,18,18,18,18,18,18,18,18,18,18,18" + free, true);
            Assert.True(coins[1] >= coins[0] - coins[3], string.Join(",", coins));
        }

        [Fact]
        public void Machine42SixSsHoldTheBoardForReSpinsThatPayTheirValues()
        {
            var coins = Play(42, "2,2,2,4,5,2,2,2,6,7,8,9,10,11,12", false);
            Assert.Equal(coins[0] - coins[3] + coins[2], coins[1]);
            Assert.True(coins[2] >= 6 * coins[3], string.Join(",", coins));
        }

        [Fact]
        public void Machine42AJackpotSsInTheHoldSpinWinsItsJackpot()
        {
            // 25: an SS showing SS_big (JP 1: fixed 2001 2500 × bet / 25)
            var coins = Play(42, "25,2,2,4,5,2,2,2,6,7,8,9,10,11,12", false);
            Assert.True(coins[1] - coins[0] + coins[3] >= 100 * coins[3], string.Join(",", coins));
        }

        [Fact]
        public void Machine42ThreeBonusSymbolsOpenTheChoicePageBeforeFreeSpins()
        {
            var coins = Play(42, "1,4,1,5,1", true);
            Assert.True(coins[1] >= coins[0] - coins[3]);
        }

        [Fact]
        public void Machine42SixSsOfAFreeSpinStartItsHoldSpinThatPaysTheirValues()
        {
            // the symbols beyond the main board: the first free spin's board
            var coins = Play(42, "1,4,1,5,1,6,7,8,9,10,11,12,6,7,8, 2,2,2,4,5,2,2,2,6,7,8,9,10,11,12", true);
            Assert.True(coins[1] - coins[0] + coins[3] >= 6 * coins[3], string.Join(",", coins));
        }

        [Fact]
        public void Machine43ThreeBonusSymbolsGiveFreeSpinsOnReelsOneToFiveThatPlayOut()
        {
            var coins = Play(43, "1,11,1,12,1,0,0,0,0", true);
            Assert.True(coins[1] >= coins[0] - coins[3], string.Join(",", coins));
        }

        // machine 43: the wilds of wild reel 6 (over reel 2) on the board of 3 Bonus symbols stay in each free spin
        [Fact]
        public void Machine43WildsOfTheWildReelsAreLockedIntoTheFreeSpins()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var seen = (int[])Isolated.Run(typeof(SlotMachines35To43Tests), nameof(LockedWilds), coins);
                Assert.Equal(new[] { 2, 2, 2, 2 }, seen);
            }
        }

        /// <summary>The first free spin's symbols on the locked cells (1, 6), the wilds copied locked and the W3 the free game's roller shows.</summary>
        public static int[] LockedWilds(Func<string, long> serverCoins)
        {
            var game = EnterMachine(43);
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
            game.Click(Bottom + "/UISpinButton");
            Assert.True(game.RunUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0")));
            GmSpin(game, "1,11,1,12,1,2,0,0,0, 13,14,15,16,12,2,0,0,0");
            Assert.True(game.RunUntil(() => SlotController.CommonData.GameRunData(GameType.FREESPIN)?.ContainsKey("slot") == true, 60f));
            var slot = SlotController.CommonData.GameRunData(GameType.FREESPIN)["slot"];
            var locked = ((Roller_43)((BaseMainState)SlotController.Instance.GetState(GameType.MAIN)).RollerBase).FreespinRoller.LockedWildContent.transform.childCount;
            // on the roller the free game plays on, seen: W3 (symbol 29)
            var shown = ((FreeSpinRoller_43)SlotController.Instance.GetGameUI(GameType.FREESPIN)).LockedWildContent.GetComponentsInChildren<SymbolType1>()
                .Count(s => s.Mg.activeInHierarchy && s.Mg.GetComponent<UnityEngine.UI.Image>().sprite.name == "Symbol29");
            Assert.True(game.RunUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0"), 120f));
            return new[] { (int)slot[1], (int)slot[6], locked, shown };
        }

        // machine 43: a Bonus symbol beside a win multiplies it (bm, 2 to fixed 1261)
        [Fact]
        public void Machine43ABonusSymbolMultipliesTheWin()
        {
            var coins = Play(43, "11,11,11,11,11,0,0,0,0, 1", false);
            Assert.Equal(coins[0] - coins[3] + coins[2], coins[1]);
            Assert.True(coins[2] >= 12 * coins[3], string.Join(",", coins));
        }

        [Fact]
        public void Machine43ShowsItsNineReelBoardAndPaysAWin()
        {
            var coins = Play(43, "11,11,11,11,11,0,0,0,0", false);
            Assert.Equal(coins[0] - coins[3] + coins[2], coins[1]);
            Assert.True(coins[2] > 0, string.Join(",", coins));
            Assert.Equal(1, coins[4]);
        }
    }
}
