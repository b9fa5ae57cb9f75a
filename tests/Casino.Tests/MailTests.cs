using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Casino.Tests
{
    /// <summary>Mail, announcements and the marquee, as a new guest finds them from the server's news file.</summary>
    public class MailTests
    {
        const string TopBar = "Canvas/TopBarContent/TopBarPanel(Clone)";
        const string Bottom = "Canvas/BottomContent/LobbyBottomPanel(Clone)/AnnouncementGroup";
        const string MailCount = Bottom + "/AnnouncementMailObj(Clone)/UIMailNum";
        const string Mail = "Canvas/MailPanel(Clone)";
        const string Lobby = "Canvas/SelectMachineContent/LobbySelectMachinePanel(Clone)";

        /// <summary>A new guest in the lobby, the billing message answered.</summary>
        static Game ToLobby()
        {
            var game = new Game();
            game.LoginAsGuest();
            game.AcceptMessagesUntil(() => game.Find(MailCount) != null && game.Find(Game.SystemMessage) == null);
            return game;
        }

        static string Account() => PlayerPrefs.GetString(PlayerPrefsName.Account);

        /// <summary>The texts of the named child of each item a list shows (none while the list is not there).</summary>
        static string[] Texts(Game game, string list, string child) =>
            (game.Find(list + "/_itemContainer")?.GetComponentsInChildren<UnityEngine.UI.Text>() ?? new UnityEngine.UI.Text[0])
                .Where(t => t.name == child).Select(t => t.text).ToArray();

        /// <summary>The mails' English titles as the server keeps them for an account, newest first (as the panel lists them).</summary>
        static Func<string, string[]> Titles(Server server) => name =>
            server.Accounts.Find(name).Mails.OrderByDescending(m => m.Id).Select(m => (string)m.Title["en"]).ToArray();

        [Fact]
        public void TheMailPanelListsTheServersMailsAndReadingOneDropsTheCount()
        {
            using (var server = new Server())
            {
                var shown = (string[])Isolated.Run(GetType(), nameof(OpenMail), Titles(server));
                var account = server.Accounts.Find(shown[0]);
                Assert.Equal(account.Mails.Count, int.Parse(shown[1]));
                Assert.Equal(account.Mails.Count - 1, int.Parse(shown[2]));
                Assert.True(account.Mails.OrderByDescending(m => m.Id).First().Read);
            }
        }

        /// <summary>The account, the count before and after opening the panel (which reads the newest mail).</summary>
        public static string[] OpenMail(Func<string, string[]> serverTitles)
        {
            var game = ToLobby();
            string before = game.Text(MailCount);
            game.Click(TopBar + "/BtnMail");
            Assert.True(game.RunUntil(() => game.Find(Mail + "/MailList/_itemContainer") != null && Texts(game, Mail + "/MailList", "UITitle").Length > 0
                && game.Text(MailCount) != before));
            Assert.Equal(serverTitles(Account()), Texts(game, Mail + "/MailList", "UITitle"));
            Assert.Equal(serverTitles(Account())[0], game.Text(Mail + "/ContentInfo/UIMailTitle"));
            return new[] { Account(), before, game.Text(MailCount) };
        }

        /// <summary>Opens the mail panel and selects the mail with coins.</summary>
        static void SelectRewardMail(Game game)
        {
            game.Click(TopBar + "/BtnMail");
            game.Click(Mail + "/MailList/_itemContainer/item [1]");
            Assert.True(game.RunUntil(() => game.Find(Mail + "/ContentAward/BtnReward").activeInHierarchy && game.Text(Mail + "/ContentAward/BtnReward/Text") != ""));
        }

        [Fact]
        public void ClaimingARewardMailAddsItsCoinsInTheTopBarAndOnTheServer()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var shown = (string[])Isolated.Run(GetType(), nameof(Claim), coins);
                var award = server.Accounts.Find(shown[0]).Mails.Single(m => m.Award != null);
                Assert.True(award.Rewarded);
                Assert.Equal(long.Parse(shown[2].Replace(",", "")) + (long)award.Award[0][2], long.Parse(shown[1].Replace(",", "")));
            }
        }

        /// <summary>The account, the top bar's coins once they match the server's, and its coins before.</summary>
        public static string[] Claim(Func<string, long> serverCoins)
        {
            var game = ToLobby();
            string before = game.Text(TopBar + "/UIMoney");
            SelectRewardMail(game);
            game.Click(Mail + "/ContentAward/BtnReward");
            Assert.True(game.RunUntil(() => game.Text(TopBar + "/UIMoney") != before && game.Text(TopBar + "/UIMoney") == serverCoins(Account()).ToString("N0")));
            Assert.True(game.RunUntil(() => !game.Find(Mail + "/ContentAward/BtnReward").GetComponent<UnityEngine.UI.Button>().interactable));
            return new[] { Account(), game.Text(TopBar + "/UIMoney"), before };
        }

        [Fact]
        public void ClaimingAnExperienceMailRaisesTheTopBarsLevel()
        {
            WithNews(edit =>
            {
                edit(news => news["mail"][0]["award"] = System.Text.Json.Nodes.JsonNode.Parse("[[3, 0, 1000]]"));   // level 2's experience (#level#level_player)
                using (new Server())
                    Assert.Equal("Lv.2", (string)Isolated.Run(GetType(), nameof(ClaimExperience)));
            });
        }

        /// <summary>The top bar's level once the reward mail's experience is claimed.</summary>
        public static string ClaimExperience()
        {
            var game = ToLobby();
            var level = game.Find(TopBar).GetComponent<TopBarPanel>().UILevel;
            Assert.Equal("Lv.1", level.text);
            SelectRewardMail(game);
            game.Click(Mail + "/ContentAward/BtnReward");
            Assert.True(game.RunUntil(() => !game.Find(Mail + "/ContentAward/BtnReward").GetComponent<UnityEngine.UI.Button>().interactable));
            return level.text;
        }

        [Fact]
        public void ClaimingAgainShowsTheGamesMessageAndPaysOnce()
        {
            using (var server = new Server())
            {
                var shown = (string[])Isolated.Run(GetType(), nameof(ClaimTwice));
                var award = server.Accounts.Find(shown[0]).Mails.Single(m => m.Award != null);
                Assert.Equal(long.Parse(shown[1].Replace(",", "")) + (long)award.Award[0][2], server.Accounts.Find(shown[0]).Coins);
            }
        }

        /// <summary>Two clicks on the reward button before its coins have flown: the second claim is refused.</summary>
        public static string[] ClaimTwice()
        {
            var game = ToLobby();
            string before = game.Text(TopBar + "/UIMoney");
            SelectRewardMail(game);
            Assert.True(UnityEngine.Headless.UIInput.Click(game.Find(Mail + "/ContentAward/BtnReward")));
            Assert.True(UnityEngine.Headless.UIInput.Click(game.Find(Mail + "/ContentAward/BtnReward")));
            Assert.True(game.RunUntil(() => game.Find(Game.SystemMessage) != null));
            Assert.Equal(Common.Settings.CSSettingsV3.String.Get(1310), game.Text(Game.SystemMessage + "/Content"));
            return new[] { Account(), before };
        }

        [Fact]
        public void DeletingRemovesTheReadMailsFromThePanelAndTheServer()
        {
            using (var server = new Server())
            {
                Func<string, int> mails = name => server.Accounts.Update(server.Accounts.Find(name), a => a.Mails.Count);
                var shown = (string[])Isolated.Run(GetType(), nameof(Delete), mails);
                var account = server.Accounts.Find(shown[0]);
                Assert.DoesNotContain(account.Mails, m => m.Read);
                Assert.Equal(account.Mails.Count.ToString(), shown[1]);
            }
        }

        /// <summary>The account and the mails listed after deleting (opening the panel read the newest).</summary>
        public static string[] Delete(Func<string, int> serverMails)
        {
            var game = ToLobby();
            game.Click(TopBar + "/BtnMail");
            Assert.True(game.RunUntil(() => game.Find(Mail + "/MailList/_itemContainer") != null && Texts(game, Mail + "/MailList", "UITitle").Length > 0));
            int before = Texts(game, Mail + "/MailList", "UITitle").Length;
            game.Click(Mail + "/BtnDelete");
            game.Click(Game.SystemMessage + "/Enter");
            Assert.True(game.RunUntil(() => Texts(game, Mail + "/MailList", "UITitle").Length == before - 1 && serverMails(Account()) == before - 1));
            return new[] { Account(), Texts(game, Mail + "/MailList", "UITitle").Length.ToString() };
        }

        [Fact]
        public void TheAnnouncementListShowsTheServersActivitiesAndNotices()
        {
            using (var server = new Server())
            {
                var news = News.Current();
                string[] Titles(string type) => news["bulletin"][type].AsArray().Select(e => (string)e["title"]).ToArray();
                var shown = (string[][])Isolated.Run(GetType(), nameof(Bulletin));
                Assert.Equal(Titles("0"), shown[0]);
                Assert.Equal(Titles("1"), shown[1]);
            }
        }

        /// <summary>The titles listed under each tab.</summary>
        public static string[][] Bulletin()
        {
            const string panel = "Canvas/LobbyAnnouncementListPanel(Clone)";
            var game = ToLobby();
            game.Click(TopBar + "/BtnActivity");
            Assert.True(game.RunUntil(() => Texts(game, panel + "/List", "TitleTx").Length > 0));
            var activities = Texts(game, panel + "/List", "TitleTx");
            game.Click(panel + "/Tabs/Tab2/NormalButton");
            Assert.True(game.RunUntil(() => Texts(game, panel + "/List", "TitleTx").Length > 0 && !Texts(game, panel + "/List", "TitleTx").SequenceEqual(activities)));
            return new[] { activities, Texts(game, panel + "/List", "TitleTx") };
        }

        [Fact]
        public void TheEventPanelShowsTheServersEventsOneAfterTheOther()
        {
            using (var server = new Server())
            {
                var urls = News.Current()["event"]["4"].AsArray().Select(e => System.IO.Path.GetFileNameWithoutExtension((string)e["url"])).ToArray();
                Assert.Equal(urls, (string[])Isolated.Run(GetType(), nameof(Events)));
            }
        }

        /// <summary>The image of each event shown, Cancel going on to the next until the panel closes.</summary>
        public static string[] Events()
        {
            const string panel = "Canvas/LobbyAnnouncementPanel(Clone)";
            var game = ToLobby();
            game.Click(TopBar + "/EventContent/BtnEvent");
            var shown = new System.Collections.Generic.List<string>();
            Func<string> image = () => game.Find(panel)?.GetComponent<LobbyAnnouncementPanel>().UIImg.texture?.name;
            Assert.True(game.RunUntil(() => image() != null));
            while (game.Find(panel) != null)
            {
                shown.Add(image());
                game.Click(panel + "/BtnCancel");
                Assert.True(game.RunUntil(() => game.Find(panel) == null || image() != shown[shown.Count - 1]));
            }
            return shown.ToArray();
        }

        [Fact]
        public void TheMarqueeShowsTheServersLineInTheTopBar()
        {
            using (var server = new Server())
            {
                string line = (string)News.Current()["marquee"][0]["text"]["en"];
                Assert.Equal(line, (string)Isolated.Run(GetType(), nameof(Marquee)));
            }
        }

        /// <summary>The line the top bar's marquee is running.</summary>
        static MarqueeTextObj MarqueeLine(Game game) =>
            game.Find(TopBar + "/MarqueeContent")?.GetComponentInChildren<MarqueeTextObj>();

        public static string Marquee()
        {
            var game = new Game();
            game.LoginAsGuest();
            MarqueeTextObj shown = null;
            Assert.True(game.RunUntil(() => (shown = MarqueeLine(game)) != null && shown.UIText.text != ""));
            return shown.UIText.text;
        }

        /// <summary>Runs a test on a copy of the shipped news file; the action returned edits the copy as an operator would.</summary>
        static void WithNews(Action<Action<Action<System.Text.Json.Nodes.JsonNode>>> test)
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "casino-tests-news.json");
            string shipped = News.File;
            Action<Action<System.Text.Json.Nodes.JsonNode>> edit = change =>
            {
                var news = System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(file));
                change(news);
                System.IO.File.WriteAllText(file, news.ToJsonString());
                System.IO.File.SetLastWriteTimeUtc(file, DateTime.UtcNow.AddSeconds(5));
            };
            try
            {
                System.IO.File.Copy(shipped, file, true);
                News.File = file;
                test(edit);
            }
            finally
            {
                News.File = shipped;
            }
        }

        [Fact]
        public void EditingTheNewsFilePushesItsNewMailMarqueeLineAndBannersToThePlayersOnline()
        {
            WithNews(edit =>
            {
                using (var server = new Server())
                {
                    Action push = () => edit(news =>
                    {
                        news["mail"].AsArray().Add(System.Text.Json.Nodes.JsonNode.Parse("{\"id\": 9, \"title\": \"Bonus\", \"content\": \"\", \"award\": [[1, 0, 1000]]}"));
                        news["marquee"][0]["text"] = "A new line";
                        news["lobby"]["0"].AsArray().RemoveAt(0);
                    });
                    var shown = (string[])Isolated.Run(GetType(), nameof(Pushed), push);
                    Assert.Equal(new[] { "3", "A new line", "3" }, shown);
                }
            });
        }

        /// <summary>The mail count, the marquee line and the number of carousel banners after the news file changed.</summary>
        public static string[] Pushed(Action editNews)
        {
            var game = ToLobby();
            Func<int> banners = () => game.Find(Lobby + "/ADCarousel/Scroll").GetComponent<UnityEngine.UI.ScrollRectV2>().itemCount;   // the carousel makes the items in view
            Assert.True(game.RunUntil(() => banners() == 4));
            Assert.Equal("2", game.Text(MailCount));
            editNews();
            MarqueeTextObj line = null;
            Assert.True(game.RunUntil(() => game.Text(MailCount) == "3" && banners() == 3
                && (line = MarqueeLine(game)) != null && line.UIText.text == "A new line"));
            return new[] { game.Text(MailCount), line.UIText.text, banners().ToString() };
        }

        [Fact]
        public void TheGoldenWheelBannerOpensTheWheelWithItsPrizes()
        {
            using (new Server())
                Isolated.Run(GetType(), nameof(GoldenWheel));
        }

        /// <summary>The shipped carousel's golden wheel banner (type 14): the wheel the server offers (#shop#shop_other) shows its 16 prizes and the buys left, logging no error.</summary>
        public static void GoldenWheel()
        {
            var game = ToLobby();
            var errors = new System.Collections.Generic.List<string>();
            Application.logMessageReceived += (message, stack, type) => { if (type == LogType.Exception || type == LogType.Error) errors.Add(message); };
            game.Find(Lobby + "/ADCarousel/Scroll").GetComponent<UnityEngine.UI.ScrollRectV2>().ScrollToItem(3, false);
            game.Click(Lobby + "/ADCarousel/Scroll/_itemContainer/item [3]");
            const string Wheel = "Canvas/LobbyGoldenWheelPanel(Clone)";
            Assert.True(game.RunUntil(() => game.Find(Wheel) != null && game.Text(Wheel + "/RemainingTxt") != ""));
            Assert.Equal(string.Format(Common.Settings.CSSettingsV3.String.Get(27020), 3, 3), game.Text(Wheel + "/RemainingTxt"));
            Assert.Equal("50K", game.Text(Wheel + "/wheelMoneyGroup/Zone16"));
            Assert.Equal("$50K", game.Text(Wheel + "/BigestPrizeTxt"));
            Assert.Empty(errors);
        }

        [Fact]
        public void EachAnnouncementOfTheBottomBarAndTheLobbyBannersOpensWhatItNames()
        {
            WithNews(edit =>   // a main banner (coins) in the machine list, as the news file can list one
            {
                edit(news => news["lobby"]["1"] = System.Text.Json.Nodes.JsonNode.Parse("[{\"id\": 3, \"url\": \"main_coins.png\", \"func\": [1, 0]}]"));
                using (new Server())
                {
                    Assert.Equal(new[] { "PaymentPanel", "RankPanel", "BonusStampsMainPanel", "FriendPanel", "MailPanel", "VIPExclusiveBenefitPanel",
                        "RankPanel", "SlotBetSelectPanel", "PaymentPanel" }, (string[])Isolated.Run(GetType(), nameof(OpenEach)));
                }
            });
        }

        /// <summary>The panel each click opens: the six bottom objects, the two carousel banners, the machine list's banner.</summary>
        public static string[] OpenEach()
        {
            var game = ToLobby();
            var clicks = new[] { "Payment", "Rank", "StampAlbum", "Community", "Mail", "Vip" }.Select(t => Bottom + "/Announcement" + t + "Obj(Clone)")
                .Concat(new[] { Lobby + "/ADCarousel/Scroll/_itemContainer/item [0]", Lobby + "/ADCarousel/Scroll/_itemContainer/item [1]",
                    Lobby + "/GameGroup/_itemContainer/item [0]/ADScroller" }).ToArray();
            var opened = new System.Collections.Generic.List<string>();
            foreach (var path in clicks)
            {
                var canvas = game.Find("Canvas").transform;
                int before = canvas.childCount;
                game.Click(path);
                Assert.True(game.RunUntil(() => canvas.childCount > before), "nothing opened by " + path);
                var panel = canvas.GetChild(before);
                opened.Add(panel.name.Replace("(Clone)", "").Trim());
                if (panel.GetComponent<UIPanel>() == null) continue;
                panel.GetComponent<UIPanel>().Close();   // so that the next click on a banner naming it opens it again
                Assert.True(game.RunUntil(() => canvas.childCount == before));
            }
            return opened.ToArray();
        }
    }
}
