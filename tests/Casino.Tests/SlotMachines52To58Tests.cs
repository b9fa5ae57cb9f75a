using System;
using Xunit;

namespace Casino.Tests
{
    /// <summary>Machines 52 to 58: each entered from the lobby, its main feature reached by a GM board and played out, then left.</summary>
    public class SlotMachines52To58Tests
    {
        /// <summary>SlotMachines35To43Tests.Feature in a start of its own against a server stand-in: the coins before and
        /// after the GM spin, the win shown and the bet.</summary>
        static long[] Play(int machine, string board, bool feature)
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                return (long[])Isolated.Run(typeof(SlotMachines35To43Tests), nameof(SlotMachines35To43Tests.Feature), machine, board, feature, coins, 0);
            }
        }

        [Fact]
        public void Machine52AFullBoardOfOneSymbolWinsTheFullBoardPayOnTopOfItsLines()
        {
            var c = Play(52, "2,2,2,2,2,2,2,1,2,2,2,2,2,2,2", false);
            Assert.Equal(c[1] - c[0], c[2] - c[3]);
            Assert.True(c[2] >= 50 * c[3]);
        }
    
        [Fact]
        public void Machine52WildsAlongALineStartLittleMaryWhoseRoundsJoinTheSpinsWin()
        {
            var c = Play(52, "1,1,1,2,3,4,5,6,7,8,9,2,3,4,5", true);
            Assert.Equal(c[1] - c[0], c[2] - c[3]);
        }

        [Fact]
        public void Machine54PaysTheWaysOfASymbolOnItsFourRowBoard()
        {
            var c = Play(54, "4,4,4,4,4", false);
            Assert.Equal(c[1] - c[0], c[2] - c[3]);
            Assert.True(c[2] > 0);
        }

        [Fact]
        public void Machine54sWildCarriesAMultiplierOfItsWaysShownAsItsWildN()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                // SA, Wild, SA, SA, SA on the top row, nothing else paying: one way of SA (200 × total bet / 50) × the wild's multiplier
                var c = (long[])Isolated.Run(GetType(), nameof(Wild54), "4,2,4,4,4,9,10,11,12,13,5,6,7,8,14,12,13,14,10,11", coins);
                Assert.Equal(4 * c[1] * c[2], c[0]);
                Assert.Contains(c[2], new long[] { 1, 2, 3, 4, 5, 8 });
                // a plain wild (×1) shows as the Wild, ×2~×5 as Wild2~Wild5 (15~18), ×8 as Wild8 (19)
                Assert.Equal(c[2] == 1 ? 2 : c[2] == 8 ? 19 : 13 + c[2], c[3]);
            }
        }

        /// <summary>Spins the GM board to its end with the server's coins: the win shown, the total bet, the multiplier served for
        /// the wild at cell 1 and the symbol the roller shows there.</summary>
        public static long[] Wild54(string board, Func<string, long> serverCoins)
        {
            var game = new Game();
            game.LoginAsGuest();
            string account = SlotMachineTests.FirstSpin(game, 54, serverCoins);
            long before = serverCoins(account);
            SlotMachineTests.GmSpin(game, board);
            Assert.True(game.RunUntil(() => SlotController.Instance.IsSpinning));
            Assert.True(game.RunUntil(() => SlotMachineTests.Idle() && SlotMachineTests.Coins() == serverCoins(account).ToString("N0"), 60f));
            long bet = (long)SlotController.CommonData.GetTotalBet(54), times = 0;
            foreach (var pair in SlotController.CommonData.GameRunData(GameType.MAIN)["wild"])
                foreach (var at in pair.Value) if ((int)at.Value == 1) times = long.Parse(pair.Key);
            var roller = (RollerType1)((BaseMainState)SlotController.Instance.GetState(GameType.MAIN)).RollerBase;
            var symbol = (UnityEngine.GameObject)typeof(RollerType1).GetMethod("GetMcSymbol", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(roller, new object[] { 1 });
            return new[] { serverCoins(account) - before + bet, bet, times, symbol.GetComponent<SymbolType1>().NowType };
        }

        [Fact]
        public void Machine54ThreeBonusSymbolsGiveFreeSpinsAfterAPickThatPlayOut()
        {
            var c = Play(54, "1,1,1,9,10", true);
            Assert.Equal(c[1] - c[0], c[2] - c[3]);
            Assert.Equal(0, c[5]);
        }

        [Fact]
        public void Machine55PaysTheWaysOfASymbolOnFiveReels()
        {
            var c = Play(55, "2,2,2,2,2", false);
            Assert.Equal(c[1] - c[0], c[2] - c[3]);
            Assert.True(c[2] > 0);
        }
    
        [Fact]
        public void Machine55ThreeScattersSpinTheRouletteWheelWhoseMoneyJoinsTheSpinsWin()
        {
            var c = Play(55, "1,3,1,4,1", true);
            Assert.Equal(c[1] - c[0], c[2] - c[3]);
            Assert.True(c[2] >= 5 * c[3]);
        }

        [Fact]
        public void ThePokeGameFromItsLobbyBannerTakesTheBetForAPokeAndPaysTheCardTurned()
        {
            // the news lists a banner that opens the poke game (announcement type 8: Poke), as the news file can
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "casino-tests-news-poke.json"), shipped = GameServer.News.File;
            var news = System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(shipped));
            news["lobby"]["1"] = System.Text.Json.Nodes.JsonNode.Parse("[{\"id\": 3, \"url\": \"main_coins.png\", \"func\": [8, 0]}]");
            System.IO.File.WriteAllText(file, news.ToJsonString());
            try
            {
                GameServer.News.File = file;
                using (var server = new Server())
                {
                    Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                    var c = (long[])Isolated.Run(GetType(), nameof(Poke), coins);
                    // the bet: #slot_1001#fixed 1 at bet level 1; the win: the bet × the turned card's #poke#game quantity
                    Assert.Equal(c[1] - c[0], c[2] * 10 - 10);
                }
            }
            finally
            {
                GameServer.News.File = shipped;
            }
        }

        /// <summary>The coins before and after one poke, the quantity of the card it turned.</summary>
        public static long[] Poke(Func<string, long> serverCoins)
        {
            var game = new Game();
            game.LoginAsGuest();
            string account = UnityEngine.PlayerPrefs.GetString(PlayerPrefsName.Account);
            game.Click("Canvas/SelectMachineContent/LobbySelectMachinePanel(Clone)/GameGroup/_itemContainer/item [0]/ADScroller");
            const string Board = "Canvas/SlotRollerContent/SlotRoller_1001(Clone)";
            Assert.True(game.RunUntil(() => game.Find(Board + "/Cards/Card4") != null, 30f));
            long before = long.Parse(SlotMachineTests.Coins().Replace(",", ""));
            game.Click(Board + "/Cards/Card4");
            Assert.True(game.RunUntil(() => !UnityEngine.Object.FindObjectOfType<Roller_1001>().Cards[4].interactable
                && SlotMachineTests.Coins() == serverCoins(account).ToString("N0") && SlotMachineTests.Coins() != before.ToString("N0")));
            long after = long.Parse(SlotMachineTests.Coins().Replace(",", "")), quantity = long.Parse(game.Text(Board + "/Cards/Card4/Text"));

            var leave = UnityEngine.Object.FindObjectOfType<TopBarPanel>().HomeContent.transform.Find("BtnLeave").gameObject;
            game.Click(Host.Program.Path(leave));
            Assert.True(game.RunUntil(() => Engine.Stage.StageManager.GetCurrentStage() is LobbyController));
            return new[] { before, after, quantity };
        }

        [Fact]
        public void Machine55sWheelStoppingOnThePotWinsItsJackpot()
        {
            // the board, then the roulette row: 5, the pot of JP level 1 (#slot_055#fixed 2001 at the bet's rate)
            var c = Play(55, "1,3,1,4,1,2,3,4,5,6,7,8,9,2,3,5", true);
            Assert.Equal(c[1] - c[0], c[2] - c[3]);
            Assert.True(c[2] >= 5000 * c[3] / 25);
        }

        [Fact]
        public void Machine55sWheelStoppingOnTheCashGameLetsItsNotesFallAndPaysThoseTaken()
        {
            // the roulette row 4: the cash game of 5 notes, each 1 to 5 times the total bet, taken by its auto mode
            var c = Play(55, "1,3,1,4,1,2,3,4,5,6,7,8,9,2,3,4", true);
            Assert.Equal(c[1] - c[0], c[2] - c[3]);
            Assert.True(c[2] >= 5 * c[3]);
        }

        [Fact]
        public void Machine58ThreeScattersSpinThePhoenixWheelForFreeSpinsThatPlayOut()
        {
            var c = Play(58, "14,3,14,4,14", true);
            Assert.Equal(c[1] - c[0], c[2] - c[3]);
            Assert.Equal(0, c[5]);
        }

        [Fact]
        public void Machine58sFreeGameCollectsItsWildsABonusSymbolRaisesItsJpLevelAndAFree1GivesASpin()
        {
            // the main board (3 scatters), then the first free spin's board: wilds at 1 and 6, a Bonus at 3, a Free1 at 10
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var got = (string)Isolated.Run(GetType(), nameof(PhoenixFreeGame),
                    "14,3,14,4,14,5,6,7,8,9,10,11,12,13,3,4,5,6,7,8,9,2,10,15,11,12,2,13,3,4,16,6,7,8,9,10,11,12,13,3", coins);
                Assert.Equal("[1,6] [[3],1] [[10],1] 2 True 11", got);
            }
        }

        /// <summary>Plays the GM board's free game out; gives the first free spin's `wild`, `bonus` and `free`, the JP level the free
        /// game reached, whether it collected at least that spin's wilds and the free spins it played.</summary>
        public static string PhoenixFreeGame(string board, Func<string, long> serverCoins)
        {
            var game = new Game();
            game.LoginAsGuest();
            string account = SlotMachineTests.FirstSpin(game, 58, serverCoins);
            SlotMachineTests.GmSpin(game, board);
            Assert.True(game.RunUntil(() => SlotController.Instance.GetState(GameType.FREESPIN)?.GameRunData?["slot"] != null, 60f));
            var first = SlotController.Instance.GetState(GameType.FREESPIN).GameRunData;
            string served = first["wild"].ToString().Replace(" ", "") + " " + first["bonus"].ToString().Replace(" ", "") + " " + first["free"].ToString().Replace(" ", "");
            Assert.True(game.RunUntil(() => SlotMachineTests.Idle() && SlotMachineTests.Coins() == serverCoins(account).ToString("N0"), 120f));
            var roller = SlotController.Instance.GetGameUI(GameType.FREESPIN);
            var field = (string name) => (int)typeof(FreeSpinRoller_58).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(roller);
            return served + " " + field("jpLevel") + " " + (field("collectedNum") >= 2) + " " + ((BaseFreeSpinState)SlotController.Instance.GetState(GameType.FREESPIN)).SpinMaxRound;
        }

        [Fact]
        public void Machine54sSpinsCollectTheTokensOnTheirSymbolsIntoTheAccount()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                Func<string, long> tokens = name => server.Accounts.Find(name).CollectTokens.TryGetValue(1, out var n) ? n : 0;
                var got = (long[])Isolated.Run(GetType(), nameof(Tokens54), coins, tokens);
                Assert.True(got[1] > got[0]);
                Assert.Equal(got[1], got[2]);
            }
        }

        /// <summary>A GM board of symbols that may carry tokens: the server's tokens before and after, the client's after.</summary>
        public static long[] Tokens54(Func<string, long> serverCoins, Func<string, long> serverTokens)
        {
            var game = new Game();
            game.LoginAsGuest();
            string account = SlotMachineTests.FirstSpin(game, 54, serverCoins);
            long before = serverTokens(account);
            SlotMachineTests.GmSpin(game, "9,10,11,12,13,14,9,10,11,12,13,14,9,10,11,12,13,14,9,10");
            Assert.True(game.RunUntil(() => SlotController.Instance.IsSpinning));
            Assert.True(game.RunUntil(() => SlotMachineTests.Idle() && SlotMachineTests.Coins() == serverCoins(account).ToString("N0"), 60f));
            return new[] { before, serverTokens(account), Engine.GameDatas.GameDatasManager.Get<Common.Data.UserData>().GetCollectToken(1) };
        }

        [Fact]
        public void Machine54sCollectPageOpensACellForItsTokensWhoseBonusPlaysTheCollectGame()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                Func<string, long> tokens = name => server.Accounts.Find(name).CollectTokens.TryGetValue(1, out var n) ? n : 0;
                Func<string, long> cell = name => server.Accounts.Find(name).CollectPages[1][0][0];
                var got = (long[])Isolated.Run(GetType(), nameof(CollectGame54), coins, tokens, cell);
                // page 1's cell 0 (the bonus) cost its token and showed the bonus; client and server tokens agree
                Assert.Equal(got[0] - 1, got[1]);
                Assert.Equal(got[1], got[2]);
                Assert.Equal(-1, got[3]);
            }
        }

        /// <summary>Tokens by a GM spin, the roller's tokens open the collect page, its cell 0 is opened and the collect game plays
        /// out: the server's tokens before and after, the client's, page 1's cell 0 on the server.</summary>
        public static long[] CollectGame54(Func<string, long> serverCoins, Func<string, long> serverTokens, Func<string, long> serverCell)
        {
            var game = new Game();
            game.LoginAsGuest();
            string account = SlotMachineTests.FirstSpin(game, 54, serverCoins);
            SlotMachineTests.GmSpin(game, "9,10,11,12,13,14,9,10,11,12,13,14,9,10,11,12,13,14,9,10");
            Assert.True(game.RunUntil(() => SlotController.Instance.IsSpinning));
            Assert.True(game.RunUntil(() => SlotMachineTests.Idle() && SlotMachineTests.Coins() == serverCoins(account).ToString("N0"), 60f));
            long before = serverTokens(account);
            var roller = (Roller_54)SlotController.Instance.GetGameUI(GameType.MAIN);
            Assert.True(roller.ObjToken.activeInHierarchy);
            game.Click(Host.Program.Path(roller.ObjToken));
            Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<SlotCollectPanel_1>()?.Btns[0].Btn.interactable == true));
            var page = UnityEngine.Object.FindObjectOfType<SlotCollectPanel_1>();
            game.Click(Host.Program.Path(page.Btns[0].Btn.gameObject));
            var free = (FreeSpinState_54)SlotController.Instance.GetState(GameType.FREESPIN);
            Assert.True(game.RunUntil(() => free.IsCollectGame && SlotController.Instance.IsInFreeSpin, 30f));
            Assert.True(game.RunUntil(() => SlotMachineTests.Idle() && SlotMachineTests.Coins() == serverCoins(account).ToString("N0"), 120f));
            return new[] { before, serverTokens(account), Engine.GameDatas.GameDatasManager.Get<Common.Data.UserData>().GetCollectToken(1), serverCell(account) };
        }

        [Fact]
        public void Machine54sDoubleCellDoublesTheCoinsOfTheNextCellOpened()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                Func<string, long> cell = name => server.Accounts.Find(name).CollectPages[1][0][2];
                var got = (long[])Isolated.Run(GetType(), nameof(Double54), coins, cell);
                // page 1: cell 1 the double, cell 2 500 coins
                Assert.Equal(new long[] { 1000, 1000 }, got);
            }
        }

        /// <summary>Opens page 1's cells 1 (the double) and 2 after a GM spin's tokens: that cell on the server, the coins it added.</summary>
        public static long[] Double54(Func<string, long> serverCoins, Func<string, long> serverCell)
        {
            var game = new Game();
            game.LoginAsGuest();
            string account = SlotMachineTests.FirstSpin(game, 54, serverCoins);
            SlotMachineTests.GmSpin(game, "9,10,11,12,13,14,9,10,11,12,13,14,9,10,11,12,13,14,9,10");
            Assert.True(game.RunUntil(() => SlotController.Instance.IsSpinning));
            Assert.True(game.RunUntil(() => SlotMachineTests.Idle() && SlotMachineTests.Coins() == serverCoins(account).ToString("N0"), 60f));
            long before = serverCoins(account);
            game.Click(Host.Program.Path(((Roller_54)SlotController.Instance.GetGameUI(GameType.MAIN)).ObjToken));
            Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<SlotCollectPanel_1>()?.Btns[1].Btn.interactable == true));
            var page = UnityEngine.Object.FindObjectOfType<SlotCollectPanel_1>();
            var canClick = typeof(SlotCollectPanel_1).GetProperty("_canClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            game.Click(Host.Program.Path(page.Btns[1].Btn.gameObject));
            Assert.True(game.RunUntil(() => !(bool)canClick.GetValue(page)));
            Assert.True(game.RunUntil(() => (bool)canClick.GetValue(page)));
            game.Click(Host.Program.Path(page.Btns[2].Btn.gameObject));
            Assert.True(game.RunUntil(() => (bool)canClick.GetValue(page) && SlotMachineTests.Coins() == serverCoins(account).ToString("N0") && serverCoins(account) > before));
            return new[] { serverCell(account), serverCoins(account) - before };
        }

        [Fact]
        public void Machine55sCoinsFillingTheCollectionsLevelOpenItsPageWhoseGoldCashGamePaysTheNotesTimesTheMultiplier()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                Func<string, long> tokens = name => server.Accounts.Find(name).CollectTokens.TryGetValue(2, out var n) ? n : 0;
                var c = (long[])Isolated.Run(GetType(), nameof(FullCollection55), coins, tokens);
                // the page's cash game joined the spin's win: the coins changed by the win less the bet; 5 notes, each a bet or more
                Assert.Equal(c[1] - c[0], c[2] - c[3]);
                Assert.True(c[2] >= 5 * c[3]);
                // the board's 15 tokens added and the level's 15 taken, client and server alike
                Assert.Equal(new[] { c[4], c[4] }, new[] { c[5], c[6] });
            }
        }

        /// <summary>A GM board of 15 coins (symbol 10: 15 tokens, #collect_002#collect level 1) opens the full collection's page,
        /// whose gold cash game plays out: the coins before and after, the win shown, the bet, the server's tokens before, the
        /// server's and client's after.</summary>
        public static long[] FullCollection55(Func<string, long> serverCoins, Func<string, long> serverTokens)
        {
            var game = new Game();
            game.LoginAsGuest();
            string account = SlotMachineTests.FirstSpin(game, 55, serverCoins);
            long before = serverCoins(account), tokens = serverTokens(account);
            SlotMachineTests.GmSpin(game, "10,10,10,10,10,10,10,10,10,10,10,10,10,10,10");
            Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<SlotCollectPanel_2>()?.gameObject.activeInHierarchy == true, 60f));
            Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<BonusRoller_55>()?.cashMultPage.activeInHierarchy == true, 120f));
            Assert.True(game.RunUntil(() => SlotMachineTests.Idle() && UnityEngine.Object.FindObjectOfType<SlotCollectPanel_2>()?.gameObject.activeInHierarchy != true
                && SlotMachineTests.Coins() == serverCoins(account).ToString("N0"), 120f));
            long win = long.Parse(game.Text("Canvas/BottomUIContent/SlotBottomUI_Main_1(Clone)/UIWin").Replace(",", ""));
            return new[] { before, serverCoins(account), win, (long)SlotController.CommonData.GetTotalBet(55), tokens, serverTokens(account),
                Engine.GameDatas.GameDatasManager.Get<Common.Data.UserData>().GetCollectToken(2) };
        }
    }
}
