using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

namespace Casino.Tests
{
    public class PopularizeTests
    {
        const string Community = "Canvas/BottomContent/LobbyBottomPanel(Clone)/AnnouncementGroup/AnnouncementCommunityObj(Clone)";
        const string Friends = "Canvas/FriendPanel(Clone)";
        const string Code = Friends + "/PopularizeCodePanel";
        const string Popularize = Friends + "/PopularizeSystemPanel";
        const string Album = "Canvas/BottomContent/LobbyBottomPanel(Clone)/AnnouncementGroup/AnnouncementStampAlbumObj(Clone)";

        static string Account() => PlayerPrefs.GetString(PlayerPrefsName.Account);

        /// <summary>The system message's text once it shows; OK closes it.</summary>
        static string Message(Game game)
        {
            Assert.True(game.RunUntil(() => game.Find(Game.SystemMessage) != null));
            string text = game.Text(Game.SystemMessage + "/Content");
            game.Click(Game.SystemMessage + "/Enter");
            Assert.True(game.RunUntil(() => game.Find(Game.SystemMessage) == null));
            return text;
        }

        /// <summary>The friend panel from the lobby's community object, on the tab of that SubPanelType.</summary>
        static void OpenTab(Game game, string tab)
        {
            game.AcceptMessagesUntil(() => game.Find(Community) != null);
            game.Click(Community);
            game.Click(Friends + "/Tab" + tab + "/NormalButton");
        }

        static void SendCode(Game game, string code)
        {
            Assert.True(game.RunUntil(() => game.Find(Code + "/UIInputCode/UIInputCode0") != null && game.Find(Code).activeInHierarchy));
            Assert.True(UIInput.Type(game.Find(Code + "/UIInputCode/UIInputCode0"), code));
            game.Click(Code + "/BtnSendCode");
        }

        /// <summary>A guest logged in earlier, again: its PlayerPrefs as saved in file, then PLAY.</summary>
        public static Game PlayNow(string prefs)
        {
            File.Copy(prefs, Game.Prefs, true);
            var game = new Game(keepPrefs: true);
            game.Click("Canvas/LoginBtnsObj/BtnPlayNow");
            game.AcceptMessagesUntil(() => Engine.Stage.StageManager.GetCurrentStage() is LobbyController && game.Find(Community) != null);
            return game;
        }

        static string[] Members(Game game) => UnityEngine.Object.FindObjectsOfType<PopularizeMemberListObj>()
            .Select(m => m.UINickname.text + " " + m.UIPoint.text).ToArray();

        [Fact]
        public void ASecondAccountEntersTheFirstsCodeAndTheFirstsPanelShowsItsCodeAndTheMemberWithItsPoints()
        {
            using (var server = new Server())
            {
                string prefs = Path.Combine(Path.GetTempPath(), "casino-tests-prefs-first.txt");
                var first = server.Accounts.Find((string)Isolated.Run(typeof(FriendTests), nameof(FriendTests.Guest)));
                File.Copy(Game.Prefs, prefs, true);
                var entered = (string[])Isolated.Run(GetType(), nameof(EnterCode), first.Aid.ToString());
                var shown = (string[])Isolated.Run(GetType(), nameof(ShowMembers), prefs);

                var second = server.Accounts.Find(entered[0]);
                Assert.Equal("Invitation code accepted", entered[1]);
                Assert.Equal("False", entered[2]);
                Assert.Equal(first.Aid, second.Inviter);
                Assert.Equal(first.Aid.ToString(), shown[0]);
                Assert.Equal(new[] { second.Nickname + " 1" }, shown.Skip(1));
            }
        }

        /// <summary>A new guest enters the code: its account, the game's message, whether the send button still works.</summary>
        public static string[] EnterCode(string code)
        {
            var game = new Game();
            game.LoginAsGuest();
            OpenTab(game, "PopularizeCode");
            SendCode(game, code);
            string message = Message(game);
            return new[] { Account(), message, game.Find(Code + "/BtnSendCode").GetComponent<UnityEngine.UI.Button>().interactable.ToString() };
        }

        /// <summary>The code the popularize panel shows, then its members as "nickname points".</summary>
        public static string[] ShowMembers(string prefs)
        {
            var game = PlayNow(prefs);
            OpenTab(game, "PopularizeSystem");
            Assert.True(game.RunUntil(() => Members(game).Length > 0));
            return new[] { game.Text(Popularize + "/UICode") }.Concat(Members(game)).ToArray();
        }

        [Fact]
        public void AnEmptyAnUnknownOrTheAccountsOwnCodeShowsTheGamesMessage()
        {
            using (var server = new Server())
            {
                var shown = (string[])Isolated.Run(GetType(), nameof(WrongCodes));
                Assert.Equal(new[] { "Please enter an invitation code", "No such invitation code", "You can't enter your own code" }, shown.Skip(1));
                Assert.Equal(0, server.Accounts.Find(shown[0]).Inviter);
            }
        }

        /// <summary>The account, then the messages for an empty code, an unknown one and its own.</summary>
        public static string[] WrongCodes()
        {
            var game = new Game();
            game.LoginAsGuest();
            OpenTab(game, "PopularizeCode");
            var shown = new System.Collections.Generic.List<string> { Account() };
            foreach (var code in new[] { "", "99999", null })
            {
                SendCode(game, code ?? Engine.GameDatas.GameDatasManager.Get<Common.Data.PopularizeData>().MyCode);
                shown.Add(Message(game));
            }
            return shown.ToArray();
        }

        [Fact]
        public void TakingTheMembersPointsGivesCoinsAndAStampPackageThatOpensIntoTheAlbum()
        {
            using (var server = new Server())
            {
                string prefs = Path.Combine(Path.GetTempPath(), "casino-tests-prefs-first.txt");
                var first = server.Accounts.Find((string)Isolated.Run(typeof(FriendTests), nameof(FriendTests.Guest)));
                File.Copy(Game.Prefs, prefs, true);
                var member = server.Accounts.CreateGuest("member", 0);
                server.Accounts.Update(first, a => a.Phone = "+886912345678");   // a full member, as binding a phone makes it
                server.Accounts.Update(member, m =>
                {
                    m.Inviter = first.Aid;
                    m.InvitedAt = DateTime.UtcNow;
                    return m.PopularizePoint = m.PopularizeAccumulate = 2;
                });
                long before = first.Coins;
                Func<long> coins = () => first.Coins;
                var shown = (string[])Isolated.Run(GetType(), nameof(TakePoints), prefs, coins);

                Assert.Equal(before + 2 * 5000, first.Coins);   // #fixed 11301 coins a point
                Assert.Equal(0, member.PopularizePoint);
                Assert.Equal(new[] { "Open 1 stamp package", "3 stamps won", "3 / 10", (before + 10000).ToString("N0") }, shown);
                Assert.Equal(new[] { 1, 2, 3 }, first.Stamps.Keys.OrderBy(k => k));
            }
        }

        /// <summary>The package panel's title, the stamps panel's title, the album's first page and the coins after.</summary>
        public static string[] TakePoints(string prefs, Func<long> serverCoins)
        {
            var game = PlayNow(prefs);
            OpenTab(game, "PopularizeSystem");
            game.Click(Popularize + "/BtnGetPoint");
            game.Click(Game.ObtainItemPanel + "/DefaultBtn");
            const string package = "Canvas/BonusStampsPackagePanel(Clone)", stamps = "Canvas/BonusStampsGetPanel(Clone)";
            Assert.True(game.RunUntil(() => game.Find(package + "/TitleTx") != null && game.Text(package + "/TitleTx") != ""));
            string title = game.Text(package + "/TitleTx");
            game.Click(package + "/BtnOpen");
            game.Click(stamps + "/Button");
            string won = game.Text(stamps + "/TitleTx");
            Assert.True(game.RunUntil(() => game.Find(stamps) == null));
            game.Click(Friends + "/BtnCancel");
            Assert.True(game.RunUntil(() => game.Find(Friends) == null));
            game.Click(Album);
            const string page = "Canvas/BonusStampsMainPanel(Clone)/List/_itemContainer/item [0]/AmountTx";
            Assert.True(game.RunUntil(() => game.Find(page) != null));
            Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<TopBarPanel>().UIMoney.text == serverCoins().ToString("N0")));
            return new[] { title, won, game.Text(page), UnityEngine.Object.FindObjectOfType<TopBarPanel>().UIMoney.text };
        }
    }
}
