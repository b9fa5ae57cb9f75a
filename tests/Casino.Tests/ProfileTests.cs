using System;
using System.IO;
using System.Text.Json.Nodes;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Casino.Tests
{
    public class ProfileTests
    {
        const string TopBar = "Canvas/TopBarContent/TopBarPanel(Clone)";
        const string Profile = "Canvas/ProfilePanel(Clone)";
        const string Bottom = "Canvas/BottomUIContent/SlotBottomUI_Main_1(Clone)";
        const string Missions = "Canvas/LobbyDailyAwardPanel_N(Clone)";

        static Game Lobby()
        {
            var game = new Game();
            game.LoginAsGuest();
            Assert.True(game.RunUntil(() => game.Find(TopBar + "/BtnProfile") != null));
            return game;
        }

        static string Text(Game game, string path) => game.Find(path).GetComponent<Text>().text;

        static bool Shown(Game game, string path) => game.Find(path) != null && game.Find(path).activeInHierarchy;

        /// <summary>Machine 1 at the first bet, then spins with the symbols typed into the GM panel until the server has paid them.</summary>
        static void SpinOnMachine1(Game game, Func<long> spins, params string[] symbols)
        {
            game.Click(game.Machine(1));
            game.Click("Canvas/SlotBetSelectPanel(Clone)/BetObj/BetType_1(Clone)/BtnBet1");
            Assert.True(game.RunUntil(() => Engine.Stage.StageManager.GetCurrentStage() is SlotController && game.Find(Bottom + "/UISpinButton") != null));
            for (int i = 0; i < symbols.Length; i++)
            {
                long before = spins();
                game.Click(Bottom + "/UIGMButton");
                Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<GMPanel>() != null));
                var gm = UnityEngine.Object.FindObjectOfType<GMPanel>();
                Assert.True(UnityEngine.Headless.UIInput.Type(gm.UIInputData, symbols[i]));
                game.Click(Host.Program.Path(gm.transform.Find("BtnSpin").gameObject));
                game.AcceptMessagesUntil(() => spins() > before && !SlotController.Instance.IsSpinning);
            }
        }

        [Fact]
        public void TheProfileShowsTheAccountAndARenameReachesTheServer()
        {
            using (var server = new Server())
            {
                Func<string, string> nickname = name => server.Accounts.Find(name).Nickname;
                var shown = (string[])Isolated.Run(GetType(), nameof(Rename), nickname);

                var account = server.Accounts.Find(shown[0]);
                Assert.Equal(new[] { "Guest" + account.Aid, "1", account.Coins.ToString("N0"), "Casino" }, shown[1..5]);
                Assert.Equal("Please enter a nickname", shown[5]);
                Assert.Equal("Lucky Star", account.Nickname);
                Assert.Equal("Lucky Star", shown[6]);
            }
        }

        /// <summary>The account; the profile's name, level, coins and flag; the message for an empty name; the name shown after renaming.</summary>
        public static string[] Rename(Func<string, string> serverNickname)
        {
            var game = Lobby();
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
            game.Click(TopBar + "/BtnProfile");
            Assert.True(game.RunUntil(() => Shown(game, Profile + "/UINickname") && Text(game, Profile + "/UINickname") != ""));
            var shown = new[] { account, Text(game, Profile + "/UINickname"), Text(game, Profile + "/UILevel"), Text(game, Profile + "/UIMoneyNum"), Text(game, Profile + "/UICountryName") };

            game.Click(Profile + "/RenameBtn");
            game.Click("Canvas/RenamePanel(Clone)/BtnYes");
            Assert.True(game.RunUntil(() => game.Find(Game.SystemMessage) != null));
            string empty = game.Text(Game.SystemMessage + "/Content");
            game.Click(Game.SystemMessage + "/Enter");

            game.Click(TopBar + "/BtnProfile");
            game.Click(Profile + "/RenameBtn");
            Assert.True(game.RunUntil(() => Shown(game, "Canvas/RenamePanel(Clone)/UINickname")));
            Assert.True(UnityEngine.Headless.UIInput.Type(game.Find("Canvas/RenamePanel(Clone)/UINickname"), "Lucky Star"));
            game.Click("Canvas/RenamePanel(Clone)/BtnYes");
            Assert.True(game.RunUntil(() => serverNickname(account) == "Lucky Star" && game.Find("Canvas/RenamePanel(Clone)") == null));
            game.Click(TopBar + "/BtnProfile");
            Assert.True(game.RunUntil(() => Shown(game, Profile + "/UINickname") && Text(game, Profile + "/UINickname") == "Lucky Star"));
            Assert.False(Shown(game, Profile + "/RenameBtn"));   // the free rename is used up
            return new[] { shown[0], shown[1], shown[2], shown[3], shown[4], empty, Engine.GameDatas.GameDatasManager.Get<Common.Data.UserData>().NickName };
        }

        [Fact]
        public void ANameAnotherPlayerHoldsIsRefusedWithTheGamesMessage()
        {
            using (var server = new Server())
            {
                var other = server.Accounts.CreateGuest("other", 0);
                server.Accounts.Update(other, a => a.Nickname = "Lucky Star");
                var shown = (string[])Isolated.Run(GetType(), nameof(RenameTaken));
                Assert.Equal("This nickname is taken", shown[1]);
                Assert.Equal("Guest" + (other.Aid + 1), server.Accounts.Find(shown[0]).Nickname);
                Assert.False(server.Accounts.Find(shown[0]).Renamed);
            }
        }

        /// <summary>The account and the message shown for a name already held.</summary>
        public static string[] RenameTaken()
        {
            var game = Lobby();
            game.Click(TopBar + "/BtnProfile");
            game.Click(Profile + "/RenameBtn");
            Assert.True(game.RunUntil(() => Shown(game, "Canvas/RenamePanel(Clone)/UINickname")));
            Assert.True(UnityEngine.Headless.UIInput.Type(game.Find("Canvas/RenamePanel(Clone)/UINickname"), "Lucky Star"));
            game.Click("Canvas/RenamePanel(Clone)/BtnYes");
            Assert.True(game.RunUntil(() => game.Find(Game.SystemMessage) != null));
            return new[] { PlayerPrefs.GetString(PlayerPrefsName.Account), game.Text(Game.SystemMessage + "/Content") };
        }

        [Fact]
        public void TheRankListsTheAccountsByCoinsAndOpensAPlayersProfile()
        {
            using (var server = new Server())
            {
                var rich = server.Accounts.CreateGuest("other", 0);
                server.Accounts.Update(rich, a => { a.Nickname = "Rich"; a.Exp = 3000; return a.Coins = 5000000; });   // level 3's exp
                var shown = (string[])Isolated.Run(GetType(), nameof(RankByCoins));
                var player = server.Accounts.Find(a => a.Aid == rich.Aid + 1);
                Assert.Equal(new[] { "Rich", "5,000,000", "3", player.Nickname, player.Coins.ToString("N0"), "Rich", rich.Aid.ToString() }, shown);
            }
        }

        /// <summary>The coins tab's first two names and scores (the first's level too); the name and id on the profile opened from the first.</summary>
        public static string[] RankByCoins()
        {
            var game = Lobby();
            game.Click(TopBar + "/BtnRank");
            game.Click("Canvas/RankPanel(Clone)/TabButtons/Button_3/NormalButton");
            const string List = "Canvas/RankPanel(Clone)/OtherRankLists/_itemContainer/";
            Assert.True(game.RunUntil(() => Shown(game, List + "item [1]")));
            var shown = new[] { Text(game, List + "item [0]/TxName"), Text(game, List + "item [0]/TxCoinScore"), Text(game, List + "item [0]/TxLv"), Text(game, List + "item [1]/TxName"), Text(game, List + "item [1]/TxCoinScore"), "", "" };
            game.Click(List + "item [0]/BtnHead");
            Assert.True(game.RunUntil(() => Shown(game, Profile + "/UINickname") && Text(game, Profile + "/UINickname") == "Rich"));
            shown[5] = Text(game, Profile + "/UINickname");
            shown[6] = Text(game, Profile + "/UIUserID");
            return shown;
        }

        [Fact]
        public void SpinsOnMachine1FulfilTheDailyMissionWhoseRewardIsClaimedOnce()
        {
            using (var server = new Server())
            {
                string name = null;
                Func<long> spins = () => name == null ? 0 : server.Accounts.Find(name).Play?.Spins ?? 0;
                Action<string> account = n => name = n;
                Func<long> coins = () => server.Accounts.Find(name).Coins;
                var shown = (string[])Isolated.Run(GetType(), nameof(DailyMission), account, spins, coins);

                Assert.Equal("Spin 5 times", shown[0]);
                Assert.Equal("5,000", shown[1]);
                Assert.Equal(long.Parse(shown[2]) + 5000, long.Parse(shown[3]));
                Assert.Equal("Win 50,000 coins", shown[4]);
                var session = new Session(Stream.Null) { Account = server.Accounts.Find(name) };
                var again = Assert.Throws<RpcError>(() => ProfileMethods.DailyReward(session, JsonValue.Create(1)));
                Assert.Equal(ProfileMethods.StatusRefused, again.Status);
                Assert.Equal(long.Parse(shown[3]), server.Accounts.Find(name).Coins);
            }
        }

        /// <summary>The open mission's title, the reward shown, the server's coins before and after claiming it, the next mission's title.</summary>
        public static string[] DailyMission(Action<string> setAccount, Func<long> spins, Func<long> serverCoins)
        {
            var game = Lobby();
            setAccount(PlayerPrefs.GetString(PlayerPrefsName.Account));
            const string First = Missions + "/scrollRect/_itemContainer/item [0]";
            game.Click("Canvas/BottomContent/LobbyBottomPanel(Clone)/DailyMission");
            Assert.True(game.RunUntil(() => Shown(game, First + "/MissionBarTxet")));
            Assert.Equal("0 / 5", Text(game, First + "/MissionBarTxet"));
            string title = Text(game, First + "/MissionTitleTxet");
            game.Click(Missions + "/BtnClose");

            SpinOnMachine1(game, spins, "5,6,7,8,9,10,11,12,13,14,5,6,7,8,9", "5,6,7,8,9,10,11,12,13,14,5,6,7,8,9",
                "5,6,7,8,9,10,11,12,13,14,5,6,7,8,9", "5,6,7,8,9,10,11,12,13,14,5,6,7,8,9", "5,6,7,8,9,10,11,12,13,14,5,6,7,8,9");
            game.Click(Bottom + "/UIDailyMissionGift");
            Assert.True(game.RunUntil(() => Shown(game, First + "/WaitToGetResObj")));
            string before = serverCoins().ToString();
            game.Click(First + "/WaitToGetResObj");
            Assert.True(game.RunUntil(() => Shown(game, Missions + "/ReceivePanel")));
            string reward = Text(game, Missions + "/RewardItemTexts/RewardItemTexts0");
            game.Click(Missions + "/RewardButton");
            Assert.True(game.RunUntil(() => Shown(game, First + "/DoneObj") && Shown(game, Missions + "/scrollRect/_itemContainer/item [1]/MissionTitleTxet")));
            return new[] { title, reward, before, serverCoins().ToString(), Text(game, Missions + "/scrollRect/_itemContainer/item [1]/MissionTitleTxet") };
        }

        [Fact]
        public void TheStarterMissionShowsItsSteps()
        {
            using (new Server())
            {
                var shown = (string[])Isolated.Run(GetType(), nameof(StarterMission));
                Assert.Equal(new[] { "Spin 5 times", "0 / 5", "Win 10,000 coins", "0 / 10000", "Spin any machine 5 times" }, shown);
            }
        }

        /// <summary>The two missions' first steps and progress, and the first one's tip.</summary>
        public static string[] StarterMission()
        {
            var game = Lobby();
            game.Click("Canvas/BottomContent/LobbyBottomPanel(Clone)/AwardGroup/AnnouncementStarterMissionObj/Btn");   // the lobby's starter missions button
            const string Items = "Canvas/StarterMissionPanel(Clone)/UIContainer/";
            Assert.True(game.RunUntil(() => Shown(game, Items + "StarterMissionItem(Clone)")));
            var items = game.Find("Canvas/StarterMissionPanel(Clone)/UIContainer").transform;
            Assert.Equal(2, items.childCount);
            var first = items.GetChild(0).GetComponent<StarterMissionItem>();
            var second = items.GetChild(1).GetComponent<StarterMissionItem>();
            var shown = new[] { first.UITitle.text, first.UIProgress.text, second.UITitle.text, second.UIProgress.text, "" };
            game.Click(Host.Program.Path(first.transform.Find("BtnInfo").gameObject));
            Assert.True(game.RunUntil(() => Shown(game, "Canvas/StarterMissionInfoPanel(Clone)/Content")));
            shown[4] = Text(game, "Canvas/StarterMissionInfoPanel(Clone)/Content");
            return shown;
        }

        [Fact]
        public void AStarterStepDoneBySpinsIsClaimedAndTheNextStepShows()
        {
            using (var server = new Server())
            {
                string name = null;
                Func<long> spins = () => name == null ? 0 : server.Accounts.Find(name).Play?.Spins ?? 0;
                Action<string> account = n => name = n;
                Func<long> coins = () => server.Accounts.Find(name).Coins;
                var shown = (string[])Isolated.Run(GetType(), nameof(StarterStep), account, spins, coins);
                Assert.Equal(new[] { "True", "5 / 5", "Spin 20 times", "5 / 20" }, shown[0..4]);
                Assert.Equal(long.Parse(shown[4]) + 2000, long.Parse(shown[5]));
            }
        }

        /// <summary>Whether the game was told a step is done; the step's progress; the next step and its progress; the server's coins before and after.</summary>
        public static string[] StarterStep(Action<string> setAccount, Func<long> spins, Func<long> serverCoins)
        {
            var game = Lobby();
            setAccount(PlayerPrefs.GetString(PlayerPrefsName.Account));
            const string NoWin = "5,6,7,8,9,10,11,12,13,14,5,6,7,8,9";
            SpinOnMachine1(game, spins, NoWin, NoWin, NoWin, NoWin, NoWin);
            var missions = Engine.GameDatas.GameDatasManager.Get<Common.Data.MissionData>();
            Assert.True(game.RunUntil(() => missions.CanReceive));
            StarterMissionPanel.ShowUI(MainControl.NowCanvas);
            Assert.True(game.RunUntil(() => Shown(game, "Canvas/StarterMissionPanel(Clone)/UIContainer/StarterMissionItem(Clone)/UIReceive")));
            var first = game.Find("Canvas/StarterMissionPanel(Clone)/UIContainer").transform.GetChild(0).GetComponent<StarterMissionItem>();
            var shown = new[] { missions.CanReceive.ToString(), first.UIProgress.text, "", "", serverCoins().ToString(), "" };
            game.Click(Host.Program.Path(first.UIReceive));
            game.AcceptMessagesUntil(() => first.UITitle.text != "Spin 5 times");
            shown[2] = first.UITitle.text;
            shown[3] = first.UIProgress.text;
            shown[5] = serverCoins().ToString();
            return shown;
        }

        [Fact]
        public void TheWinRecordOfMachine1ListsTheWinJustMadeAndItsPlayersAchievements()
        {
            using (var server = new Server())
            {
                string name = null;
                Func<long> spins = () => name == null ? 0 : server.Accounts.Find(name).Play?.Spins ?? 0;
                Action<string> account = n => name = n;
                var shown = (string[])Isolated.Run(GetType(), nameof(WinRecord), account, spins);
                var a = server.Accounts.Find(name);
                Assert.Equal(new[] { a.Nickname, a.Play.Slots[1].BestWin.ToString("N0"), "2" }, shown);
            }
        }

        /// <summary>The first record's name and win; the achievements counted on the profile opened from it.</summary>
        public static string[] WinRecord(Action<string> setAccount, Func<long> spins)
        {
            var game = Lobby();
            setAccount(PlayerPrefs.GetString(PlayerPrefsName.Account));
            SpinOnMachine1(game, spins, "4,4,4,4,4,4,4,4,4,4,4,4,4,4,4");
            game.Click(TopBar + "/HomeContent/BtnLeave");
            game.AcceptMessagesUntil(() => Engine.Stage.StageManager.GetCurrentStage() is LobbyController && UnityEngine.Object.FindObjectOfType<LobbySelectMachinePanel>() != null);
            game.Click(game.Machine(1).Replace("/BtnInGame", "/BtnRecording"));
            const string First = "Canvas/SlotWinRecordPanel(Clone)/Lists/_itemContainer/item [0]";
            Assert.True(game.RunUntil(() => Shown(game, First + "/TxScore")));
            var shown = new[] { Text(game, First + "/TxName"), Text(game, First + "/TxScore"), "" };
            game.Click(First + "/BtnHead");
            game.Click(Profile + "/TabButtons/Button3/NormalButton");
            Assert.True(game.RunUntil(() => Shown(game, Profile + "/UIAchievementBadgeNum") && Text(game, Profile + "/UIAchievementBadgeNum") != ""));
            shown[2] = Text(game, Profile + "/UIAchievementBadgeNum");
            return shown;
        }
    }
}
