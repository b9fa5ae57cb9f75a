using System;
using System.Linq;
using Common.Data;
using UnityEngine;
using Xunit;
using static Casino.Tests.SlotMachineTests;

namespace Casino.Tests
{
    /// <summary>Machines 27 to 34: each entered from the lobby, its main feature reached by a GM board and played out, then left.</summary>
    public class SlotMachines27To34Tests
    {
        const string Bottom = "Canvas/BottomUIContent/SlotBottomUI_Main_1(Clone)";

        /// <summary>Runs Feature in a start of its own against a server stand-in; the coins the client shows must be the server's.</summary>
        void Play(int machine, string board, string feature)
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                Isolated.Run(GetType(), nameof(Feature), machine, board, feature, coins);
            }
        }

        /// <summary>
        /// Enters the machine from its place in the lobby's list, spins once (the server then knows the machine), spins the GM
        /// board, waits for the feature ("free": free spins, "jp": the jackpot, "line" / "way": a line / way win, "respin": the re-spin, "bonus": the bonus game, "lives": machine 31's little Mary with one life, "fm": the full-board win, "ji": the IamUnlucky cells, "wild": the multiplying wilds, "c": the feature wheels' symbol) to start and to end back in the main game with the
        /// server's coins, then leaves to the lobby.
        /// </summary>
        public static void Feature(int machine, string board, string feature, Func<string, long> serverCoins)
        {
            var game = new Game();
            game.LoginAsGuest();
            string account = FirstSpin(game, machine, serverCoins);
            GmSpin(game, board);
            Assert.True(game.RunUntil(() => InFeature(feature), 30f));
            game.AcceptMessagesUntil(() => feature != "free" || !InFeature(feature));
            Assert.True(game.RunUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0"), 300f));
            if (feature == "respin")
            {
                // every coin's prize was opened on its JP reel and won in the re-spin
                var main = (BaseMainState)SlotController.Instance.GetState(GameType.MAIN);
                Assert.Equal(main.GameRunData["hs"]["m"].Values.Sum(m => (double)m[1]), main.OnReSpinState.AllSpinWinMoney);
            }
            if (feature == "bonus")
                // the bonus game's win is shown once: the win shown is the server's win of the spin
                Assert.Equal(((double)SlotController.Instance.GetState(GameType.MAIN).GameRunData["get"][0][2]).ToString("N0"), game.Text(Bottom + "/UIWin"));

            var leave = UnityEngine.Object.FindObjectOfType<TopBarPanel>().HomeContent.transform.Find("BtnLeave").gameObject;
            game.Click(Host.Program.Path(leave));
            Assert.True(game.RunUntil(() => Engine.Stage.StageManager.GetCurrentStage() is LobbyController));
        }

        /// <summary>Whether the machine is in (or, for a jackpot, has been given) the feature its GM board reaches.</summary>
        static bool InFeature(string feature)
        {
            switch (feature)
            {
                case "jp": return SlotController.Instance.GetState(GameType.MAIN).GameRunData?["jp"] != null;
                case "line": return SlotController.Instance.GetState(GameType.MAIN).GameRunData?["line"] != null;
                case "way": return SlotController.Instance.GetState(GameType.MAIN).GameRunData?["way"] != null;
                case "big":
                    // machine 30: reel 3's cells beyond the board, once stopped, complete its big symbols (19 above 22, 29 below 26)
                    var big = (BaseMainState)SlotController.Instance.GetState(GameType.MAIN);
                    var reel = ((RollerType1)big.RollerBase).GetReelType(3);
                    Func<int, int> cell = i => reel.GetSymbolTypeByRollerIndex(reel.SymbolDicInReelByInRollerIndex[i]).NowType;
                    return big.GameRunData?["way"] != null && !SlotController.Instance.IsSpinning && cell(1) == 19 && cell(reel.SymbolNum) == 29;
                case "respin": return SlotController.Instance.GetState(GameType.RESPIN) != null;
                case "bonus": return SlotController.Instance.GetState(GameType.BONUS) != null;
                case "lives": return UnityEngine.Object.FindObjectOfType<SlotBonusGame_31>()?.LifeTxt.text == Common.Settings.CSSettingsV3.Slot031.Fixed[1001].BValue.ToString();
                case "ji":
                    // the IamUnlucky cells are shown as JackPots once the reels stop
                    var run = SlotController.Instance.GetState(GameType.MAIN).GameRunData;
                    return run?["ji"] != null && run["ji"].Values.All(at => run["slot"][(int)at].IntValue == 1);
                case "fm": return SlotController.Instance.GetState(GameType.MAIN).GameRunData?["fm"] != null;
                case "c":
                    // the SS symbols of the board are shown turned into the symbol drawn for the spin
                    var wheels = SlotController.Instance.GetState(GameType.MAIN).GameRunData;
                    return wheels?["c"] != null && wheels["slot"][0].IntValue == wheels["c"].IntValue;
                case "wild":
                    // each multiplying wild of the answer is marked on the roller with its multiplier
                    var spin = (BaseMainState)SlotController.Instance.GetState(GameType.MAIN);
                    return spin.GameRunData?["wild"] != null && ((Roller_33)spin.RollerBase).allMultsAniList.Count == spin.GameRunData["wild"].Values.Sum(at => at.Count);
                default: return SlotController.Instance.IsInFreeSpin;
            }
        }

        [Fact]
        public void Machine27PaysALineWin() => Play(27, "4,4,4,4,4", "line");

        [Fact]
        public void Machine27ThreeJackPotsWinTheJackpot() => Play(27, "1,1,1,4,5", "jp");

        /// <summary>Two JackPots (the strips hold none: they come as IamUnlucky cells) are shown over the symbols under them, winning nothing.</summary>
        [Fact]
        public void Machine27JackPotsComeAsIamUnluckyCells() => Play(27, "1,4,5,1,6", "ji");

        [Fact]
        public void Machine27ThreeBonusSymbolsGiveFreeSpinsThatPlayOut() => Play(27, "2,4,2,5,2", "free");

        [Fact]
        public void Machine28PaysTheWaysOfASymbolOnFiveReels() => Play(28, "4,4,4,4,4", "way");

        [Fact]
        public void Machine28ThreeScattersGiveFreeSpinsThatPlayOut() => Play(28, "2,4,2,5,2", "free");

        /// <summary>Reels 1 to 4 of the background board (the GM symbols after the main board) gold: the coin bonus.</summary>
        [Fact]
        public void Machine28FourGoldReelsOpenTheCoinBonus() =>
            Play(28, string.Join(",", Enumerable.Repeat("8,9,10,11,12", 4).Concat(Enumerable.Repeat("18,18,18,18,19", 4))), "bonus");

        [Fact]
        public void Machine29ThreeWild10WinTheJackpot() => Play(29, "0,0,0,1,1,1", "jp");

        /// <summary>Its fixed 1201 is the jackpot's count, not a multiplier reel's (machine 36's own rows): its line win stays a line win; Wild3 (symbol 2, the server's Wild) stands in on it.</summary>
        [Fact]
        public void Machine29PaysItsLineAsALineWinWithoutAMultiplierReel() => Play(29, "0,0,0,3,2,3", "line");

        [Fact]
        public void Machine30PaysTheWaysOfASymbolOnFiveReels() => Play(30, "2,2,2,2,2", "way");

        /// <summary>Big SA (rows 3, 4 on reels 1 to 3) pays as SA on reels 1 to 4; big SB's top row (26~28) on reels 3 to 5: the reels show their pieces beyond the board.</summary>
        [Fact]
        public void Machine30BigSymbolsPayAsTheirSymbolAndShowWhole() => Play(30, "20,21,22,2,7,23,24,25,8,9,4,5,26,27,28", "big");

        [Fact]
        public void Machine31PaysALineWin() => Play(31, "2,2,2,2,2", "line");

        /// <summary>One line of 3 Wilds (line 2): little Mary shows fixed 1001's one life, read along the line table's positions.</summary>
        [Fact]
        public void Machine31AWildLineStartsLittleMaryThatPlaysItsLives() => Play(31, "1,1,1,5,6,7,8,9,2,3,4,5,6,7,8", "lives");

        /// <summary>A board of Wilds: the full-board win, then little Mary's fixed 1004 lives, whose ring's Wild cells play their extra rounds.</summary>
        [Fact]
        public void Machine31ABoardOfWildsWinsTheFullBoardWinThenLittleMary() => Play(31, string.Join(",", Enumerable.Repeat(1, 15)), "fm");

        [Fact]
        public void Machine33ThreeScattersGiveFreeSpinsThatPlayOut() => Play(33, "2,4,2,5,2", "free");

        [Fact]
        public void Machine33ThreeJpSymbolsWinTheJackpotAsTheWinAlone() => Play(33, "13,13,13,4,5", "jp");

        [Fact]
        public void Machine33WildsMultiplyTheirLineWins() => Play(33, "3,4,4,4,4", "wild");

        [Fact]
        public void Machine33SsSymbolsTurnIntoTheSymbolOfTheSpin() => Play(33, "1,1,1,8,9", "c");

        [Fact]
        public void Machine34ThreeBonusSymbolsGiveFreeSpinsThatPlayOut() => Play(34, "1,4,1,5,1", "free");

        [Fact]
        public void Machine34SixCoinsHoldThroughReSpinsThenOpenTheirPrizes() => Play(34, "2,2,2,2,2,2", "respin");

        /// <summary>A board already full has no re-spin left to play: its one round opens the prizes.</summary>
        [Fact]
        public void Machine34AFullBoardOfCoinsOpensTheirPrizesAtOnce() => Play(34, string.Join(",", Enumerable.Repeat(2, 15)), "respin");

        /// <summary>A re-spin in the main game, then one in the free spins (the GM symbols beyond the board): the free one plays on the free roller.</summary>
        [Fact]
        public void Machine34sReSpinInFreeSpinsAfterOneInTheMainGamePlaysOnTheFreeRoller()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                Isolated.Run(GetType(), nameof(FreeReSpin34), coins);
            }
        }

        public static void FreeReSpin34(Func<string, long> serverCoins)
        {
            var game = new Game();
            game.LoginAsGuest();
            string account = FirstSpin(game, 34, serverCoins);
            GmSpin(game, "2,2,2,2,2,2");
            Assert.True(game.RunUntil(() => InFeature("respin"), 30f));
            Assert.True(game.RunUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0"), 300f));
            GmSpin(game, "1,4,1,5,1,6,7,8,9,10,11,12,13,4,5,2,2,2,2,2,2,4,5,6,7,8,9,10,11,12");
            Assert.True(game.RunUntil(() => SlotController.Instance.IsInFreeSpin && InFeature("respin"), 60f));
            Assert.Same(SlotController.Instance.GetGameUI(GameType.FREESPIN), ((BaseMainState)SlotController.Instance.GetState(GameType.RESPIN)).RollerBase);
            game.AcceptMessagesUntil(() => !SlotController.Instance.IsInFreeSpin);
            Assert.True(game.RunUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0"), 300f));
        }
    }
}
