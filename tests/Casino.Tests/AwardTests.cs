using System;
using System.IO;
using System.Text.Json.Nodes;
using Common.Settings;
using GameServer;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

namespace Casino.Tests
{
    public class AwardTests
    {
        const string Awards = "Canvas/BottomContent/LobbyBottomPanel(Clone)/AwardGroup";
        const string WheelPanel = "Canvas/LobbyWheelAwardPanel(Clone)";

        /// <summary>Waits for the top bar's coins to move from an amount and settle (its count runs half a second).</summary>
        static long Changed(Game game, long from)
        {
            Assert.True(game.RunUntil(() => Coins() != from && Coins() != -1));
            Player.Run(1f);
            return Coins();
        }

        /// <summary>The top bar's coins (-1 while its count runs between two amounts).</summary>
        static long Coins()
        {
            long coins;
            return long.TryParse(UnityEngine.Object.FindObjectOfType<TopBarPanel>().UIMoney.text.Replace(",", ""), out coins) ? coins : -1;
        }

        static string Account() => PlayerPrefs.GetString(PlayerPrefsName.Account);

        /// <summary>Closes the reward panel and waits for its coins to reach the top bar.</summary>
        static long TakeObtained(Game game, long before)
        {
            game.Click(Game.ObtainItemPanel + "/DefaultBtn");
            Assert.True(game.RunUntil(() => game.Find(Game.ObtainItemPanel) == null));
            return Changed(game, before);
        }

        static void Change(Server server, string name, Action<Account> change) => server.Accounts.Update(server.Accounts.Find(name), a => { change(a); return 0; });

        [Fact]
        public void ANewAccountGetsTheDailyAwardOnceAndASecondClaimTheSameDayIsRefused()
        {
            using (var server = new Server())
            {
                var shown = (string[])Isolated.Run(GetType(), nameof(DailyAward));

                var account = server.Accounts.Find(shown[0]);
                Assert.Equal(Accounts.StartCoins + 1000, account.Coins);          // #fixed 10201: day 1
                Assert.Equal(account.Coins.ToString(), shown[1]);
                Assert.NotEqual("00:00:00", shown[2]);                           // the panel again: the time to the next, no claim
                var again = Assert.Throws<RpcError>(() => AwardMethods.DailyGet(new Session(Stream.Null) { Account = account }, null));
                Assert.Equal(AwardMethods.StatusNotNow, again.Status);
                Assert.Equal(Accounts.StartCoins + 1000, account.Coins);
            }
        }

        /// <summary>The account, the coins once the award is taken, the time the panel shows when opened again.</summary>
        public static string[] DailyAward()
        {
            var game = new Game();
            game.LoginAsGuest(takeDailyAward: false);
            game.AcceptMessagesUntil(() => game.Find(Game.ObtainItemPanel) != null);
            long coins = TakeObtained(game, Coins());
            game.Click(Game.DailyAwardPanel + "/BtnCancel");
            Assert.True(game.RunUntil(() => game.Find(Game.DailyAwardPanel) == null));

            game.Click(Awards + "/AnnouncementDailyAwardObj/Btn");
            Assert.True(game.RunUntil(() => game.Find(Game.DailyAwardPanel + "/UITime") != null));
            Player.Run(2f);
            Assert.Null(game.Find(Game.ObtainItemPanel));
            Assert.True(game.Find(Game.DailyAwardPanel + "/AwardContent/SourceAwardObj(Clone)/CheckedObj").activeSelf);   // day 1, taken, shown checked
            return new[] { Account(), coins.ToString(), game.Text(Game.DailyAwardPanel + "/UITime"), };
        }

        [Fact]
        public void TheDailyAwardsRunGoesOnAfterYesterdaysAndStartsAgainAfterADayMissed()
        {
            using (var server = new Server())
            {
                var account = server.Accounts.CreateGuest("", 0);
                var session = new Session(Stream.Null) { Account = account };
                Func<DateTime, int, int> claim = (last, days) =>
                {
                    Change(server, account.Name, a => { a.DailyAwardTime = last; a.DailyAwardDays = days; });
                    return (int)AwardMethods.DailyGet(session, null)["d"];
                };
                Assert.Equal(3, claim(DateTime.UtcNow.AddDays(-1), 2));
                Assert.Equal(1, claim(DateTime.UtcNow.AddDays(-2), 2));
                Assert.Equal(1, claim(DateTime.UtcNow.AddDays(-1), 7));   // a run is seven days
                Assert.Equal(Accounts.StartCoins + 3000 + 1000 + 1000, account.Coins);
            }
        }

        [Fact]
        public void TheWheelStopsOnTheZoneTheServerPaysAndAddsIt()
        {
            using (var server = new Server())
            {
                var shown = (long[])Isolated.Run(GetType(), nameof(Wheel));
                Assert.Equal(shown[1], shown[2]);                                // the zone's coins of the shipped table: the prize added
                Assert.Equal(shown[0] + shown[2], shown[3]);
                Assert.Equal(server.Accounts.Find("guest10001").Coins, shown[3]);
            }
        }

        /// <summary>Coins before, the coins of the zone under the pointer, the prize shown, coins after.</summary>
        public static long[] Wheel()
        {
            var game = new Game();
            game.LoginAsGuest();
            long before = Coins();
            game.Click(Awards + "/AnnouncementWheelAwardObj/Btn");
            LobbyWheelAwardPanel panel = null;
            Assert.True(game.RunUntil(() => (panel = UnityEngine.Object.FindObjectOfType<LobbyWheelAwardPanel>()) != null && panel.getMoneyBtn.enabled, 30f));
            float angle = panel.wheel.transform.eulerAngles.z;
            int zone = (int)Math.Round(((360f - angle) % 360f) / (360f / panel.areaCount)) % 16;   // turned back by zone × 22.5°
            Assert.Equal(panel.targetZone, zone);
            long quantity = Convert.ToInt64(CSSettingsV3.ProbabilityForm[1]["quantity_" + (zone + 1)]);
            long prize = long.Parse(panel.moneyText.text.Replace(",", ""));
            game.Click(Host.Program.Path(panel.getMoneyBtn.gameObject));
            Assert.True(game.RunUntil(() => game.Find(WheelPanel) == null));
            return new[] { before, quantity, prize, Changed(game, before) };
        }

        [Fact]
        public void TheOnlineAwardCountsDownAndIsTakenWhenDue()
        {
            using (var server = new Server())
            {
                Action<string> online = name => Change(server, name, a => a.LastLogin = a.OnlineAwardTime = DateTime.UtcNow.AddSeconds(-GameDataMethods.OnlineAwardSeconds));
                var coins = (long[])Isolated.Run(GetType(), nameof(OnlineAward), online);
                Assert.Equal(coins[0], coins[1]);                                // not due: the click takes nothing
                Assert.Equal(coins[0] + 4000, coins[2]);                         // #level#level_money money101 of level 1
            }
        }

        /// <summary>Coins before, after a click while counting down, after the count and a click.</summary>
        public static long[] OnlineAward(Action<string> tenMinutesOnline)
        {
            var game = new Game();
            game.LoginAsGuest();
            string timer = Awards + "/AnnouncementOnlineAwardObj/UITime/TextTimer";
            long before = Coins();
            string first = game.Text(timer);
            Player.Run(3f, 1f);
            Assert.True(string.CompareOrdinal(game.Text(timer), first) < 0, first + " → " + game.Text(timer));   // counts down
            game.Click(Awards + "/AnnouncementOnlineAwardObj/Btn");
            Player.Run(2f);
            Assert.Null(game.Find(Game.ObtainItemPanel));
            long notDue = Coins();

            tenMinutesOnline(Account());
            Player.Run(GameDataMethods.OnlineAwardSeconds, 1f);
            Assert.True(game.RunUntil(() => Common.Data.OnlineAwardData.OnlineAwardStateType.Take == Engine.GameDatas.GameDatasManager.Get<Common.Data.OnlineAwardData>().State));
            game.Click(Awards + "/AnnouncementOnlineAwardObj/Btn");
            Assert.True(game.RunUntil(() => game.Find(Game.ObtainItemPanel) != null));
            return new[] { before, notDue, TakeObtained(game, notDue) };
        }

        [Fact]
        public void TheHourAwardIsTakenThenCountsDownAnHourAndIsTakenAgain()
        {
            using (var server = new Server())
            {
                Action<string> hourLater = name => Change(server, name, a => a.HourAwardTime = a.HourAwardTime.AddSeconds(-AwardMethods.HourAwardSeconds));
                var coins = (long[])Isolated.Run(GetType(), nameof(HourAward), hourLater);
                Assert.Equal(coins[0] + 2000, coins[1]);                         // money102 of level 1 × VIP 0's set15 (1)
                Assert.Equal(coins[1], coins[2]);
                Assert.Equal(coins[1] + 2000, coins[3]);
            }
        }

        /// <summary>Coins before, after the first click, after a click while counting down, after the hour and a click.</summary>
        public static long[] HourAward(Action<string> hourLater)
        {
            var game = new Game();
            game.LoginAsGuest();
            string button = Awards + "/LobbyBottomPanel_HourAward/Btn";
            long before = Coins();
            game.Click(button);
            long first = Changed(game, before);
            Assert.True(game.RunUntil(() => game.Find(Awards + "/LobbyBottomPanel_HourAward/UITime/TextTimer") != null));
            Assert.Matches(@"^(00:59:\d\d|01:00:00)$", game.Text(Awards + "/LobbyBottomPanel_HourAward/UITime/TextTimer"));
            game.Click(button);
            Player.Run(2f);
            long counting = Coins();

            hourLater(Account());
            Player.Run(AwardMethods.HourAwardSeconds, 1f);
            Assert.True(game.RunUntil(() => !game.Find(Awards + "/LobbyBottomPanel_HourAward/UITime").activeInHierarchy));
            game.Click(button);
            return new[] { before, first, counting, Changed(game, counting) };
        }

        [Fact]
        public void TheWatchAdButtonTellsThatNoVideoIsAvailable()
        {
            using (new Server())
            {
                Assert.Equal("No video is available now", (string)Isolated.Run(GetType(), nameof(WatchAd)));
            }
        }

        public static string WatchAd()
        {
            var game = new Game();
            game.LoginAsGuest();
            game.Click(Awards + "/AnnouncementWatchAdObj/BtnAd");
            Assert.True(game.RunUntil(() => game.Find(Game.SystemMessage) != null));
            return game.Text(Game.SystemMessage + "/Content");
        }

        [Fact]
        public void WithTheCoinsSpentTheResurrectOfferGivesItsCoinsOnce()
        {
            using (var server = new Server())
            {
                string name = ((string[])Isolated.Run(typeof(LobbyTests), nameof(LobbyTests.GuestToLobby)))[0];
                Change(server, name, a => a.Coins = 10);
                Assert.Equal(5010L, (long)Isolated.Run(GetType(), nameof(Resurrect)));   // VIP 0's set8
                Assert.Equal(5010L, server.Accounts.Find(name).Coins);

                Change(server, name, a => a.Coins = 10);
                Assert.Equal("GetCoinsPanel", (string)Isolated.Run(GetType(), nameof(NoResurrect)));
                Assert.Equal(10L, server.Accounts.Find(name).Coins);
            }
        }

        /// <summary>Play-now into machine 1 with fewer coins than the bet, spin: the coins after the resurrect offer is taken.</summary>
        static SlotController SpinWithoutCoins(Game game)
        {
            game.Click("Canvas/LoginBtnsObj/BtnPlayNow");
            game.AcceptMessagesUntil(() => Engine.Stage.StageManager.GetCurrentStage() is LobbyController);
            game.Click(game.Machine(1));
            game.Click("Canvas/SlotBetSelectPanel(Clone)/BetObj/BetType_1(Clone)/BtnBet1");
            Assert.True(game.RunUntil(() => Engine.Stage.StageManager.GetCurrentStage() is SlotController && game.Find("Canvas/BottomUIContent/SlotBottomUI_Main_1(Clone)/UISpinButton") != null));
            game.Click("Canvas/BottomUIContent/SlotBottomUI_Main_1(Clone)/UISpinButton");
            return SlotController.Instance;
        }

        public static long Resurrect()
        {
            var game = new Game(keepPrefs: true);
            SpinWithoutCoins(game);
            const string panel = "Canvas/ResurrectRewardPanel(Clone)";
            Assert.True(game.RunUntil(() => game.Find(panel) != null));
            Assert.False(SlotController.Instance.IsSpinning);
            game.Click(panel + "/BtnEnter");
            Assert.True(game.RunUntil(() => game.Find(Game.ObtainItemPanel) != null));
            return TakeObtained(game, Coins());
        }

        public static string NoResurrect()
        {
            var game = new Game(keepPrefs: true);
            SpinWithoutCoins(game);
            GetCoinsPanel coins = null;
            Assert.True(game.RunUntil(() => (coins = UnityEngine.Object.FindObjectOfType<GetCoinsPanel>()) != null));
            Assert.Null(game.Find("Canvas/ResurrectRewardPanel(Clone)"));
            return coins.GetType().Name;
        }
    }
}
