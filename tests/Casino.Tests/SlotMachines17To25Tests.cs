using System;
using System.Collections.Generic;
using System.Linq;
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

        /// <summary>Machine 19: two BonusA start mini game A, whose first free spin shows three SC: its re-spins play out, then the free spins.</summary>
        [Fact]
        public void Machine19TwoBonusAStartTheMiniGameWhoseThreeSCGiveReSpins() =>
            Play(19, "1,1,8,9,10,11,12,13,9,5,5,5,8,9,10,11,12,13");

        /// <summary>
        /// Machine 19's mini game B: its free spin's three SC give re-spins, the first of which collects three more (level 1 at least,
        /// and two re-spins more); the last re-spin pays the level's award (cm: fixed 1221 × bet), the coins equal the server's.
        /// </summary>
        [Fact]
        public void Machine19MiniGameBCollectsTheSCOfItsReSpinsForItsLevelAward()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var level = (int)Isolated.Run(GetType(), nameof(MiniGameB), coins);
                Assert.True(level >= 1, "level " + level);
            }
        }

        /// <summary>Plays machine 19's GM board of two BonusB, its free spin and first re-spin of three SC; the level of mini game B reached.</summary>
        public static int MiniGameB(Func<string, long> serverCoins)
        {
            int level = -1;
            var game = EnterMachine(19);
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
            game.Click(Bottom + "/UISpinButton");
            game.AcceptMessagesUntil(Idle);
            long before = serverCoins(account);
            GmSpin(game, "4,4,8,9,10,11,12,13,9,5,5,5,8,9,10,11,12,13,5,5,5,8,9,10,11,12,13");
            Assert.True(game.RunUntil(() => SlotController.Instance.IsInFreeSpin, 30f));
            game.AcceptMessagesUntil(() =>
            {
                var roller = UnityEngine.Object.FindObjectOfType<FreeSpinRoller_19>();
                if (roller != null) level = Math.Max(level, roller.BonusBNowLevel);
                return Idle();
            });
            Assert.True(game.RunUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0"), 60f));
            // the win shown: the server's pay of the spin and its mini game, the level award with it
            Assert.Equal((serverCoins(account) - before + long.Parse(game.Text(Bottom + "/UITotalBet").Replace(",", ""))).ToString("N0"), game.Text(Bottom + "/UIWin"));
            return level;
        }

        [Fact]
        public void Machine20ThreeScattersStartTheBirdHuntThatPlaysOutToItsBomb() =>
            Play(20, "1,5,1,6,1");

        [Fact]
        public void Machine21ThreeScattersGiveFreeSpinsOnTheSevenRowBoard() =>
            Play(21, "2,8,2,9,2");

        /// <summary>Machine 21: the first free spin's board shows a Wild on reel 2, which turns all Wild_F (conv {"7": [1]});
        /// it and the next show a Bonus_A (symbol 4) at reel 6's top: the second bonus collected puts the dragon in stage 2.</summary>
        [Fact]
        public void Machine21FreeSpinWildTurnsItsReelWildF()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                string free = "8,9,10,11,12,4,9,10,11,12,13,14,10,11,12,13,14,15,8,6,10,11,12,13,9,10,11,12,13,14,10,11,12,13,14,15,8,9,10,11,12,13";
                var shown = (string[])Isolated.Run(GetType(), nameof(WildReel21), "2,8,2,9,2,10,11,12,13,14,15,16,8,9,10,11,12,13," + free + "," + free, coins);
                Assert.Equal(new[] { "7,7,7,7,7,7,7", "2" }, shown);
            }
        }

        /// <summary>Plays machine 21's GM board into its free game to its end; the second reel of the first free spin that turned one,
        /// as shown; the dragon's first stage.</summary>
        public static string[] WildReel21(string board, Func<string, long> serverCoins)
        {
            var game = new Game();
            game.LoginAsGuest();
            string account = FirstSpin(game, 21, serverCoins);
            GmSpin(game, board);
            Assert.True(game.RunUntil(() => SlotController.Instance.IsInFreeSpin, 30f));
            string reel = null;
            int stage = 0;
            game.AcceptMessagesUntil(() =>
            {
                var data = SlotController.Instance.GetState(GameType.FREESPIN)?.GameRunData;
                if (reel == null && data?["conv"]?[7] != null && (int)data["slot"][1] == 7)
                    reel = string.Join(",", Enumerable.Range(0, 7).Select(i => data["slot"][1 + 6 * i].ToString()));
                var dragon = UnityEngine.Object.FindObjectOfType<FreeSpinRoller_21>()?.Dragon;
                if (stage == 0 && dragon != null && dragon.transform.childCount > 0)
                    stage = dragon.transform.GetChild(0).GetComponent<Animator>().GetInteger("status");
                return !SlotController.Instance.IsInFreeSpin && Idle();
            });
            Assert.True(game.RunUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0"), 60f));
            return new[] { reel, stage.ToString() };
        }

        [Fact]
        public void Machine18ThreeJackPotsWinTheJackpotAfterItsRankIsAsked()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var change = (long)Isolated.Run(GetType(), nameof(Board18), "13,13,13,3,4,5,6,7,8,9,10,11,12,3,4", coins);
                // #slot_018#fixed 2001 at bet rate 1 (total bet 25 = fixed 1), less the bet; the board pays no line
                Assert.Equal(5000 - 25, change);
            }
        }

        [Fact]
        public void Machine18WildOfThreeTimesTriplesItsLineWin()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                // line 1 alone pays: SA, Wild_3X (17), SA: #slot_018#pay 25 × 1 per line × 3, less the bet
                var change = (long)Isolated.Run(GetType(), nameof(Board18), "8,10,12,5,8,3,17,3,6,9,9,11,4,7,10", coins);
                Assert.Equal(25 * 3 - 25, change);
            }
        }

        /// <summary>Enters machine 18 at the first bet (its rank is asked), spins, spins a GM board; the coins' change.</summary>
        public static long Board18(string board, Func<string, long> serverCoins)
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
            GmSpin(game, board);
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
        [Fact]
        public void Machine25ThreeScattersGiveFreeSpinsWithTheBigSS() =>
            Play(25, "1,4,1,5,1");

        [Fact]
        public void Machine25PaysItsWaysUnmultipliedThoughItsFixedTableHoldsSSValues()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var change = (long)Isolated.Run(GetType(), nameof(WayWin), coins);
                // SA (symbol 4) on reels 1 to 3, one way: #slot_025#basepay x3 = 30 at total bet 25 (fixed 1), less the bet
                Assert.Equal(30 - 25, change);
            }
        }

        /// <summary>Enters machine 25, spins, spins a board whose only win is one way of SA; the coins' change.</summary>
        public static long WayWin(Func<string, long> serverCoins)
        {
            var game = EnterMachine(25);
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
            game.Click(Bottom + "/UISpinButton");
            game.AcceptMessagesUntil(Idle);
            long before = serverCoins(account);
            GmSpin(game, "4,4,4,5,6,7,8,9,10,11,12,5,6,7,8");
            Assert.True(game.RunUntil(() => serverCoins(account) != before));
            Assert.True(game.RunUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0"), 30f));
            return serverCoins(account) - before;
        }

        [Fact]
        public void Machine25SixSSStartTheHoldSpinThatPaysTheirValues()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var change = (long)Isolated.Run(GetType(), nameof(HoldSpin), "2,2,2,4,5,2,2,2,6,7,8,9,10,11,12", coins);
                // the held SS are worth fixed 1200 ~ 1206 (x1 to x50 the total bet 25), or a JP; less the bet; the board pays no way
                Assert.InRange(change, 6 * 25 - 25, 15 * 25000);
            }
        }

        /// <summary>Machine 25: a JP symbol (SS_big, 20) held with five SS; the hold spin pays the big JP (#slot_025#fixed 2001 at
        /// bet rate 1) beside the SS values.</summary>
        [Fact]
        public void Machine25HeldJpSymbolPaysItsJackpot()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var change = (long)Isolated.Run(GetType(), nameof(HoldSpin), "20,2,2,4,5,2,2,2,6,7,8,9,10,11,12", coins);
                Assert.InRange(change, 2500 + 5 * 25 - 25, 2500 + 14 * 25000);
            }
        }

        /// <summary>Machine 25: free spins whose first board shows the big SS (SS_F_6) and three SS beside it start the hold spin
        /// on the free game's board; it plays out, then the free spins, back to the main game with the server's coins.</summary>
        [Fact]
        public void Machine25BigSSAndThreeSSStartTheHoldSpinInFreeSpins()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var change = (long)Isolated.Run(GetType(), nameof(HoldSpin), "1,4,1,5,1,6,7,8,9,10,11,12,3,4,5,2,23,0,0,2,2,0,0,0,6,7,0,0,0,8,6,0,0,0,7,8,0,0,0,9,10,0,0,0,2", coins);
                // the big SS_F_6 (fixed 1210: x6) and three SS (x1 at least) held, less the bet
                Assert.True(change >= 9 * 25 - 25, "change " + change);
            }
        }

        /// <summary>Enters machine 25, spins, spins the GM board, plays the hold spin it starts (in the main game or its free
        /// spins) and the rest to the main game, waits for the server's coins and leaves; the coins' change.</summary>
        public static long HoldSpin(string board, Func<string, long> serverCoins)
        {
            var game = EnterMachine(25);
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
            game.Click(Bottom + "/UISpinButton");
            game.AcceptMessagesUntil(Idle);
            long before = serverCoins(account);
            GmSpin(game, board);
            var states = (Dictionary<GameType, BaseState>)typeof(SlotController).GetField("_states", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(SlotController.Instance);
            Assert.True(game.RunUntil(() => states.ContainsKey(GameType.RESPIN), 30f));
            // its rounds (and the free spins after them) take longer than one wait for messages
            Assert.True(game.RunUntil(() =>
            {
                var ok = game.Find(Game.SystemMessage + "/Enter");
                if (ok != null && ok.activeInHierarchy) UnityEngine.Headless.UIInput.Click(ok);
                return !states.ContainsKey(GameType.RESPIN) && Idle();
            }, 240f));
            Assert.True(game.RunUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0"), 60f));

            var leave = UnityEngine.Object.FindObjectOfType<TopBarPanel>().HomeContent.transform.Find("BtnLeave").gameObject;
            game.Click(Host.Program.Path(leave));
            Assert.True(game.RunUntil(() => Engine.Stage.StageManager.GetCurrentStage() is LobbyController));
            return serverCoins(account) - before;
        }

        /// <summary>Machine 19 (3 reels, 3 rows, ways): three A across the top row pay; the coins change by the win less the bet.</summary>
        [Fact]
        public void Machine19AWayWinPaysTheWinLessTheBet()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var shown = (string[])Isolated.Run(typeof(SlotMachines3To9Tests), nameof(SlotMachines3To9Tests.LineWin), 19, "8,8,8", coins);
                Func<string, long> number = text => long.Parse(text.Replace(",", ""));
                Assert.NotEqual(0, number(shown[2]));
                Assert.Equal(number(shown[0]) - 25 + number(shown[2]), number(shown[1]));
            }
        }

        /// <summary>Machine 18: FS_1, FS_2 and FS_3 (20~22) on one board give its free spins (FreeSpinState_18), played out to the main game.</summary>
        [Fact]
        public void Machine18ThreeFreeSpinSymbolsGiveFreeSpins() =>
            Play(18, "20,7,21,8,22");

        /// <summary>Machine 25: a board all SS (its special JP board) holds every cell: the hold spin pays the 15 values at once.</summary>
        [Fact]
        public void Machine25AllSSBoardPaysEveryValue()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var change = (long)Isolated.Run(GetType(), nameof(HoldSpin), "2,2,2,2,2,2,2,2,2,2,2,2,2,2,2", coins);
                Assert.InRange(change, 15 * 25 - 25, 15 * 25000);
            }
        }

        /// <summary>Machine 17: one of each of SA~SE on a board of no line win is its combination, won as shown (2 × total bet 20).</summary>
        [Fact]
        public void Machine17OneOfEachOfSAToSEIsACombinationWon()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var shown = (string[])Isolated.Run(GetType(), nameof(Combination), coins);
                Assert.Equal(new[] { "40", (long.Parse(shown[0].Replace(",", "")) + 20).ToString("N0") }, shown.Skip(1));
            }
        }

        /// <summary>
        /// Enters machine 17, spins SA~SE on a board of no line win; coins before and after, the win shown. Its win show (started
        /// with no owner) stops with the next spin and with the machine: that spin and the lobby after it log no exception.
        /// </summary>
        public static string[] Combination(Func<string, long> serverCoins)
        {
            var exceptions = new List<string>();
            UnityEngine.Headless.Player.LogMessage += (type, message) => { if (message.Contains("Exception")) exceptions.Add(message); };
            var game = new Game();
            game.LoginAsGuest();
            string account = FirstSpin(game, 17, serverCoins);
            string before = Coins();
            GmSpin(game, "7,12,13,14,15,16,8,17,12,13,14,15,9,10,11");
            game.AcceptMessagesUntil(() => Idle() && Coins() != before && Coins() == serverCoins(account).ToString("N0"));
            var shown = new[] { before, game.Text(Bottom + "/UIWin"), Coins() };
            UnityEngine.Headless.Player.Run(3f);
            game.Click(Bottom + "/UISpinButton");
            game.AcceptMessagesUntil(() => Idle() && SlotController.Instance.GetState(GameType.BONUS) == null);
            game.Click(Host.Program.Path(UnityEngine.Object.FindObjectOfType<TopBarPanel>().HomeContent.transform.Find("BtnLeave").gameObject));
            Assert.True(game.RunUntil(() => Engine.Stage.StageManager.GetCurrentStage() is LobbyController));
            UnityEngine.Headless.Player.Run(10f);
            Assert.Empty(exceptions);
            return shown;
        }

        /// <summary>Machine 17: three BIG open the poke bonus; its hats poked one by one, the bonus's win shown is the server's.</summary>
        [Fact]
        public void Machine17ThreeBigOpenThePokeBonusWhoseHatsWinTheServersMoney()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var shown = (string[])Isolated.Run(GetType(), nameof(PokeBonus), coins);
                Func<string, long> number = text => long.Parse(text.Replace(",", ""));
                // no line wins on the board: the win is the hats' (total bet 20)
                Assert.Equal(number(shown[0]) - 20 + number(shown[2]), number(shown[1]));
                Assert.True(int.Parse(shown[3]) >= 5, "pokes " + shown[3]);
            }
        }

        /// <summary>Enters machine 17, spins (SlotMachineTests.FirstSpin), spins three BIG, pokes the hats one by one until the bonus closes; coins before and
        /// after, the win shown, the hats poked; the money hats' shows (their money counted up in MoneyAniContent) log no exception.</summary>
        public static string[] PokeBonus(Func<string, long> serverCoins)
        {
            var exceptions = new List<string>();
            UnityEngine.Headless.Player.LogMessage += (type, message) => { if (message.Contains("Exception")) exceptions.Add(message); };
            var game = new Game();
            game.LoginAsGuest();
            string account = FirstSpin(game, 17, serverCoins);
            string before = Coins();
            GmSpin(game, "3,3,3,7,12,9,10,11,12,13,14,15,16,17,7");
            Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<BonusPoke_17>() != null, 30f));
            var poke = UnityEngine.Object.FindObjectOfType<BonusPoke_17>();
            int poked = 0;
            for (int i = 1; i <= 20 && UnityEngine.Object.FindObjectOfType<BonusPoke_17>() != null; i++)
            {
                // a hat can be poked when the last one's show is over (its mask down)
                if (!game.RunUntil(() => UnityEngine.Object.FindObjectOfType<BonusPoke_17>() == null || !poke.MaskContent.activeSelf, 30f)) break;
                if (UnityEngine.Object.FindObjectOfType<BonusPoke_17>() == null) break;
                game.Click(Host.Program.Path(poke.HatContent[i - 1].gameObject));
                poked++;
            }
            Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<SlotBonusGame_17>() == null, 60f));
            game.AcceptMessagesUntil(() => Idle() && Coins() != before && Coins() == serverCoins(account).ToString("N0"));
            Assert.Empty(exceptions);
            return new[] { before, Coins(), game.Text(Bottom + "/UIWin"), poked.ToString() };
        }

        /// <summary>Machine 17: three BONUS open the hat roller; the money its hats add up to is the win the server paid.</summary>
        [Fact]
        public void Machine17ThreeBonusOpenTheHatRollerWhoseHatsWinTheServersMoney()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var shown = (string[])Isolated.Run(GetType(), nameof(HatRoller), coins);
                Func<string, long> number = text => long.Parse(text.Replace(",", ""));
                // no line wins on the board: the win is the hats' (total bet 20), as the roller summed it
                Assert.Equal(number(shown[0]) - 20 + number(shown[2]), number(shown[1]));
                Assert.Equal(number(shown[2]), number(shown[3]));
            }
        }

        /// <summary>Enters machine 17, spins, spins three BONUS, waits for the hat roller to close; coins before and after, the
        /// win shown, the roller's total.</summary>
        public static string[] HatRoller(Func<string, long> serverCoins)
        {
            var game = EnterMachine(17);
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
            game.Click(Bottom + "/UISpinButton");
            game.AcceptMessagesUntil(() => Idle() && Coins() == serverCoins(account).ToString("N0"));
            string before = Coins();
            GmSpin(game, "4,4,4,7,12,9,10,11,12,13,14,15,16,17,7");
            Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<BonusRoller_17>() != null, 30f));
            var roller = UnityEngine.Object.FindObjectOfType<BonusRoller_17>();
            Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<SlotBonusGame_17>() == null, 60f));
            game.AcceptMessagesUntil(() => Idle() && Coins() != before && Coins() == serverCoins(account).ToString("N0"));
            return new[] { before, Coins(), game.Text(Bottom + "/UIWin"), roller.MoneyText.text };
        }
    }
}
