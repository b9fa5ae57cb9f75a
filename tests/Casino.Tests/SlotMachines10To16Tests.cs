using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Casino.Tests.SlotMachineTests;

namespace Casino.Tests
{
    /// <summary>Machines 10 to 16: each entered from the lobby, its main feature reached by a GM board and played out, then left.</summary>
    public class SlotMachines10To16Tests
    {
        const string Bottom = "Canvas/BottomUIContent/SlotBottomUI_Main_1(Clone)";

        /// <summary>Runs Feature in a start of its own against a server stand-in; the coins the client shows must be the server's.</summary>
        void Play(int machine, string board)
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                Isolated.Run(GetType(), nameof(Feature), machine, board, coins);
            }
        }

        /// <summary>
        /// Enters the machine from its place in the lobby's list, spins once (the server then knows the machine), spins the GM
        /// board, waits for the feature to start and to end back in the main game with the server's coins, then leaves to the lobby.
        /// </summary>
        public static void Feature(int machine, string board, Func<string, long> serverCoins)
        {
            var game = new Game();
            game.LoginAsGuest();
            string account = FirstSpin(game, machine, serverCoins);
            GmSpin(game, board);
            Assert.True(game.RunUntil(() => InFeature(machine), 30f));
            game.AcceptMessagesUntil(() => !InFeature(machine));
            Assert.True(game.RunUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0"), 60f));

            var leave = UnityEngine.Object.FindObjectOfType<TopBarPanel>().HomeContent.transform.Find("BtnLeave").gameObject;
            game.Click(Host.Program.Path(leave));
            Assert.True(game.RunUntil(() => Engine.Stage.StageManager.GetCurrentStage() is LobbyController));
        }

        /// <summary>
        /// Enters the machine, spins once, spins the GM board, waits for the main game's answer to hold `key` ("jp": the jackpot,
        /// "conv": the symbol change) and for the spin to end with the server's coins, `times` times; returns the last answer's `key` as text.
        /// </summary>
        public static string Won(int machine, string board, string key, Func<string, long> serverCoins, int times)
        {
            var game = new Game();
            game.LoginAsGuest();
            string account = FirstSpin(game, machine, serverCoins);
            var main = SlotController.Instance.GetState(GameType.MAIN);
            string won = null;
            for (int i = 0; i < times; i++)
            {
                var before = main.GameRunData;
                GmSpin(game, board);
                Assert.True(game.RunUntil(() => main.GameRunData != before && main.GameRunData?[key] != null, 30f));
                won = main.GameRunData[key].ToString();
                game.AcceptMessagesUntil(() => Idle() && SlotController.Instance.GetState(GameType.BONUS) == null);
                Assert.True(game.RunUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0"), 60f));
            }
            return won;
        }

        string Play(int machine, string board, string key)
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                return (string)Isolated.Run(GetType(), nameof(Won), machine, board, key, coins, 1);
            }
        }

        /// <summary>Whether the machine is in the feature its GM board reaches.</summary>
        static bool InFeature(int machine) => SlotController.Instance.IsInFreeSpin || UnityEngine.Object.FindObjectOfType<BaseSlotBonusGame>() != null
            || UnityEngine.Object.FindObjectOfType<SlotBonusGame_10>() != null || SlotController.Instance.GetState(GameType.RESPIN) != null;

        [Fact]
        public void Machine10ThreeBonusSymbolsStartTheBeadGameThatPlaysOut()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                Isolated.Run(GetType(), nameof(Bead10), "1,1,1", coins);
            }
        }

        /// <summary>Machine 10's bead reel stops on the bead at the server's stop (`bonus`: [.., [wheel, stop], win]), then plays out.</summary>
        public static void Bead10(string board, Func<string, long> serverCoins)
        {
            var game = new Game();
            game.LoginAsGuest();
            string account = FirstSpin(game, 10, serverCoins);
            GmSpin(game, board);
            SlotBonusGame_10 bead = null;
            Assert.True(game.RunUntil(() => (bead = UnityEngine.Object.FindObjectOfType<SlotBonusGame_10>()) != null && bead.AllSymbolAniObj.transform.childCount > 0, 30f));
            var stop = (int)SlotController.Instance.GetState(GameType.MAIN).GameRunData["bonus"][1][1];
            Assert.Equal((int)bead.RollerData[stop], bead.GetReelType(1).GetSymbolTypeByRollerIndex(0).NowType);
            game.AcceptMessagesUntil(() => !InFeature(10));
            Assert.True(game.RunUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0"), 60f));
        }

        /// <summary>Machine 10: two Wilds stacked on a reel stay Wilds on the board shown (its one continuous picture, the Wild).</summary>
        [Fact]
        public void Machine10StackedWildsStayWilds()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                Assert.StartsWith("[2,3,4,2,", ((string)Isolated.Run(GetType(), nameof(Board10), "2,3,4,2,5,6,7,8,9", coins)).Replace(" ", ""));
            }
        }

        /// <summary>Machine 10's GM board spun and played out; the board the reels stopped on.</summary>
        public static string Board10(string board, Func<string, long> serverCoins)
        {
            Won(10, board, "slot", serverCoins, 1);
            return SlotController.Instance.GetState(GameType.MAIN).GameRunData["slot"].ToString();
        }

        [Fact]
        public void Machine11ThreeScattersGiveFreeSpinsThatPlayOut() => Play(11, "1,3,1,4,1");

        [Fact]
        public void Machine12ThreeFreeSymbolsGiveFreeSpinsThatPlayOut() => Play(12, "2,4,2,5,2");

        [Fact]
        public void Machine12ThreeJackPotsWinTheJackpot() => Assert.StartsWith("[[0,2,4],5,5000]", Play(12, "1,4,1,5,1,6,7,8,9,10,11,12,13,14,4", "jp").Replace(" ", ""));

        [Fact]
        public void Machine13TwoBonusSymbolsLockTheirReelsAndTheOthersSpinAgain()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var shown = (string[])Isolated.Run(GetType(), nameof(ReSpin13), "2,2,3,4,5,3,4,5,6,7,4,5,6,7,8,5,6,7,8,9", coins);
                Assert.Equal(shown[0], shown[1]);
            }
        }

        /// <summary>Machine 13's re-spin (its board drawn): the server's pay of the spin and the win shown once it played out.</summary>
        public static string[] ReSpin13(string board, Func<string, long> serverCoins)
        {
            Won(13, board, "bonus", serverCoins, 1);
            var run = SlotController.Instance.GetState(GameType.MAIN).GameRunData;
            Assert.NotNull(run["bonus"]["r"]);
            return new[] { run["get"].Count > 0 ? ((double)run["get"][0][2]).ToString("N0") : "0", Host.Program.Find(Bottom + "/UIWin").GetComponent<UnityEngine.UI.Text>().text };
        }

        [Fact]
        public void Machine13ThreeBonusReelsStartLittleMaryThatPlaysItsLivesOut()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                Isolated.Run(GetType(), nameof(LittleMary13), "2,2,2,4,5,3,4,5,6,7,4,5,6,7,8,5,6,7,8,9", coins);
            }
        }

        /// <summary>Machine 13's board re-spins its unlocked reels, then its little Mary plays the server's rounds back to the main game.</summary>
        public static void LittleMary13(string board, Func<string, long> serverCoins)
        {
            Feature(13, board, serverCoins);
            Assert.NotNull(SlotBonusGame_13.Self);
        }

        /// <summary>
        /// Machine 13: the GM symbol beyond the board (3) makes little Mary's first round light the Nian block: the light comes
        /// back to it, then stops on a block of the roller's symbols, whose win its multiple raises; played out back to the main game.
        /// </summary>
        [Fact]
        public void Machine13LittleMarysNianBlockPlaysOut()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var shown = (string[])Isolated.Run(GetType(), nameof(Nian13), "2,2,2,4,5,3,4,5,6,7,4,5,6,7,8,5,6,7,8,9,3", coins);
                var rounds = System.Text.Json.Nodes.JsonNode.Parse(shown[0])["m"].AsArray();
                Assert.Equal(3, (int)rounds[0]["mary"][0]);
                // the little Mary's total: each round's line win and block win (the Nian's after its multiple, the bonus block's extra blocks)
                double total = rounds.Sum(r => (double?)r["line"]?[1] ?? 0) + rounds.Where(r => r["mary"] != null).Sum(r =>
                    (int)r["mary"][0] == 3 ? (double)r["mary"][1][3] : (int)r["mary"][0] == 2 ? r["mary"][1][1].AsArray().Sum(e => e.AsArray().Count > 2 ? (double)e[2] : 0) : (double)r["mary"][1][1]);
                Assert.Equal(total.ToString("N0"), shown[1]);
            }
        }

        /// <summary>Machine 13's little Mary lighting the Nian first, twice in one visit: the server's second bonus and the total the
        /// bonus game shows (its reels' cover and the second's multiple sign played without an error).</summary>
        public static string[] Nian13(string board, Func<string, long> serverCoins)
        {
            var errors = new System.Collections.Generic.List<string>();
            UnityEngine.Headless.Player.LogMessage += (type, message) => { if (type == "Error" || type == "Exception") errors.Add(message); };
            var shown = new[] { Won(13, board, "bonus", serverCoins, 2), SlotBonusGame_13.Self.TotalWin.text };
            Assert.Empty(errors);
            return shown;
        }

        [Fact]
        public void Machine14ScattersOnReelsOneAndFiveStartTheKnightsWheelThatPlaysOut()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                Isolated.Run(GetType(), nameof(KnightsWheel14), "2,3,4,5,2", coins);
            }
        }

        /// <summary>
        /// Machine 14's knight's wheel: its BtnSpin starts the first turn at once (else it starts after 5 s); the wheel plays out back
        /// to the main game with the server's coins, and its end (which stops its own routine) logs no exception.
        /// </summary>
        public static void KnightsWheel14(string board, Func<string, long> serverCoins)
        {
            var exceptions = new System.Collections.Generic.List<string>();
            UnityEngine.Headless.Player.LogMessage += (type, message) => { if (message.Contains("Exception")) exceptions.Add(message); };
            var game = new Game();
            game.LoginAsGuest();
            string account = FirstSpin(game, 14, serverCoins);
            GmSpin(game, board);
            Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<SlotBonusGame_14>()?.RemainSpinTxt.text.Length > 0, 30f));
            var wheel = UnityEngine.Object.FindObjectOfType<SlotBonusGame_14>();
            string turns = wheel.RemainSpinTxt.text;
            game.Click(Host.Program.Path(wheel.BtnSpin.gameObject));
            float clicked = Time.time;
            Assert.True(game.RunUntil(() => wheel.RemainSpinTxt.text != turns) && Time.time - clicked < 1f);
            game.AcceptMessagesUntil(() => !InFeature(14));
            Assert.True(game.RunUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0"), 60f));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void Machine15ThreeBonusSymbolsStartTheThreeLevelWheelThatPlaysOut() => Play(15, "3,3,3,4,5");

        /// <summary>Machine 15: its MS symbols all turn into one symbol drawn by the server (a pay symbol or a JackPot).</summary>
        [Fact]
        public void Machine15MsSymbolsTurnIntoOneSymbol()
        {
            string conv = Play(15, "1,4,1,5,1,6,7,8,9,10,11,12,13,4,5", "conv").Replace(" ", "");
            Assert.Matches(@"^\{""([2-9]|1[0-3])"":\[0,2,4\]\}$", conv);
        }

        [Fact]
        public void Machine15ThreeJackPotsWinTheJackpot() => Assert.StartsWith("[[0,2,4],5,5000]", Play(15, "2,4,2,5,2,6,7,8,9,10,11,12,13,4,5", "jp").Replace(" ", ""));

        [Fact]
        public void Machine16ThreeScattersGiveFreeSpinsThatPlayOut() => Play(16, "1,3,1,4,1");

        /// <summary>
        /// Machine 16: four SA on reel 1 start its re-spin on its own roller; the first round's JP_BP (symbol 13) turns the JP
        /// wheel (JpRoller_16) to jackpot 1, the second round's JP_SP (the wheel made again: it closes itself) to jackpot 2, whose
        /// money the server pays; back in the main game the coins are the server's.
        /// </summary>
        [Fact]
        public void Machine16SaOnReelOneStartTheReSpinWhoseJpSymbolPaysTheJackpot()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                Assert.True((bool)Isolated.Run(GetType(), nameof(Jackpot16), coins));
            }
        }

        public static bool Jackpot16(Func<string, long> serverCoins)
        {
            var game = new Game();
            game.LoginAsGuest();
            game.Click(game.Machine(16));
            game.Click("Canvas/SlotBetSelectPanel(Clone)/BetObj/BetType_1(Clone)/BtnBet1");
            Assert.True(game.RunUntil(() => Engine.Stage.StageManager.GetCurrentStage() is SlotController && game.Find(Bottom + "/UISpinButton") != null));
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
            game.Click(Bottom + "/UISpinButton");
            game.AcceptMessagesUntil(Idle);
            long before = serverCoins(account);
            GmSpin(game, "3,4,5,6,7,3,8,9,10,11,3,4,5,6,7,3,8,9,10,11," + "13,4,5,6,7,8,9,10,11,4,5,6,7,8,9,10,11,4,5,6," + "4,5,6,7,8,9,10,14,4,5,6,7,8,9,10,11,4,5,6,7," + "4,5,6,7,8,9,10,11,4,5,6,7,8,9,10,11,4,5,6,7");
            var roller = (Roller_16)SlotController.Instance.GetGameUI(GameType.MAIN);
            Assert.True(game.RunUntil(() => roller.JpRoller.gameObject.activeSelf, 30f));
            Assert.True(game.RunUntil(() => roller.JpRoller == null || !roller.JpRoller.gameObject.activeSelf, 30f));
            Assert.True(game.RunUntil(() => Idle() && SlotController.Instance.GetState(GameType.RESPIN) == null && Coins() == serverCoins(account).ToString("N0"), 60f));
            return serverCoins(account) >= before - 20 + 5 * 20 + 10 * 20;
        }
    }
}
