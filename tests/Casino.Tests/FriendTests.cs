using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

namespace Casino.Tests
{
    public class FriendTests
    {
        const string Community = "Canvas/BottomContent/LobbyBottomPanel(Clone)/AnnouncementGroup/AnnouncementCommunityObj(Clone)";
        const string Friends = "Canvas/FriendPanel(Clone)";
        const string List = Friends + "/FriendListPanel";
        const string Info = "Canvas/FriendInfoPanel(Clone)";
        const string Gifts = "Canvas/GiftPanel(Clone)";

        /// <summary>Guest login, then the friend panel from the lobby's community announcement, on the friend list tab.</summary>
        static Game FriendList()
        {
            var game = new Game();
            game.LoginAsGuest();
            game.AcceptMessagesUntil(() => game.Find(Community) != null);
            game.Click(Community);
            game.Click(Friends + "/TabList/NormalButton");
            Assert.True(game.RunUntil(() => game.Find(List + "/UIInputUID") != null && game.Find(List + "/UIInputUID").activeInHierarchy));
            return game;
        }

        static void Search(Game game, string aid)
        {
            Assert.True(UIInput.Type(game.Find(List + "/UIInputUID"), aid));
            game.Click(List + "/BtnSearch");
        }

        static string[] Items(Game game, string list) =>
            UnityEngine.Object.FindObjectsOfType<FriendListObj>().Where(o => Host.Program.Path(o.gameObject).StartsWith(list))
                .Select(o => o.UIUserID.text + " " + o.UINickname.text).ToArray();

        static string Message(Game game) =>
            game.RunUntil(() => game.Find(Game.SystemMessage) != null) ? game.Text(Game.SystemMessage + "/Content") : null;

        public static string Guest()
        {
            new Game().LoginAsGuest();
            return PlayerPrefs.GetString(PlayerPrefsName.Account);
        }

        [Fact]
        public void TheFirstFindsTheSecondByIdAddsItSeesItInTheListAndRemovesIt()
        {
            using (var server = new Server())
            {
                var second = server.Accounts.Find((string)Isolated.Run(GetType(), nameof(Guest)));
                server.Accounts.Update(second, a => a.Exp = 3000);   // level 3's exp (#level#level_player)
                var shown = (string[])Isolated.Run(GetType(), nameof(AddAndRemove), second.Aid.ToString());

                var first = server.Accounts.Find(shown[0]);
                Assert.Equal(second.Aid + " " + second.Nickname + " 3", shown[1]);
                Assert.Equal(second.Aid + " " + second.Nickname, shown[2]);
                Assert.Equal("", shown[3]);
                Assert.Empty(first.Friends);
                Assert.Equal(new[] { first.Aid }, second.FriendChecks);
            }
        }

        /// <summary>The account; the searched player's info (id, name, level); the list after adding; the list after removing.</summary>
        public static string[] AddAndRemove(string aid)
        {
            var game = FriendList();
            Search(game, aid);
            game.Click(Info + "/BtnAdd");
            string info = game.Text(Info + "/UIUserID") + " " + game.Text(Info + "/UINickname") + " " + game.Text(Info + "/UILevel");
            Assert.True(game.RunUntil(() => game.Find(Info) == null));
            Player.Run(11f);                                          // FriendData asks the server again after 10 s
            game.Click(Friends + "/TabCheck/NormalButton");
            game.Click(Friends + "/TabList/NormalButton");
            Assert.True(game.RunUntil(() => Items(game, List).Length == 1));
            string added = Items(game, List)[0];

            game.Click(List + "/List/_itemContainer/item [0]/BtnMain");
            game.Click(Info + "/BtnRemove");
            Assert.True(game.RunUntil(() => Items(game, List).Length == 0 && game.Find(List + "/UINoFriend").activeInHierarchy));
            return new[] { PlayerPrefs.GetString(PlayerPrefsName.Account), info, added, string.Join(",", Items(game, List)) };
        }

        [Fact]
        public void SearchingAnUnknownIdShowsTheGamesMessage()
        {
            using (new Server())
            {
                Assert.Equal("No such player", (string)Isolated.Run(GetType(), nameof(SearchUnknown)));
            }
        }

        public static string SearchUnknown()
        {
            var game = FriendList();
            Search(game, "99999");
            return Message(game);
        }

        [Fact]
        public void AFriendRequestAnsweredYesAddsTheAskerAndOneAnsweredNoDoesNot()
        {
            using (var server = new Server())
            {
                Action<string> twoAsk = name => server.Accounts.Update(server.Accounts.Find(name), a =>
                {
                    a.FriendChecks.Add(server.Accounts.CreateGuest("yes", 0).Aid);
                    a.FriendChecks.Add(server.Accounts.CreateGuest("no", 0).Aid);
                    return 0;
                });
                var shown = (string[])Isolated.Run(GetType(), nameof(AnswerChecks), twoAsk);

                var account = server.Accounts.Find(shown[0]);
                var yes = server.Accounts.Where(a => a.Uuid == "yes").Single();
                Assert.Equal(2, int.Parse(shown[1]));
                Assert.Equal(yes.Aid + " " + yes.Nickname, shown[2]);
                Assert.Equal(new[] { yes.Aid }, account.Friends);
                Assert.Empty(account.FriendChecks);
            }
        }

        /// <summary>The account, the requests listed, the friend list once the first is answered yes and the second no.</summary>
        public static string[] AnswerChecks(Action<string> twoAsk)
        {
            var game = new Game();
            game.LoginAsGuest();
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
            twoAsk(account);
            game.AcceptMessagesUntil(() => game.Find(Community) != null);
            game.Click(Community);
            const string checks = Friends + "/FriendCheckPanel";
            game.Click(Friends + "/TabCheck/NormalButton");
            Assert.True(game.RunUntil(() => Items(game, checks).Length == 2));
            string listed = Items(game, checks).Length.ToString();
            game.Click(checks + "/List/_itemContainer/item [0]/BtnOK");
            Assert.True(game.RunUntil(() => Items(game, checks).Length == 1));
            game.Click(checks + "/List/_itemContainer/item [0]/BtnNO");
            Assert.True(game.RunUntil(() => Items(game, checks).Length == 0));
            game.Click(Friends + "/TabList/NormalButton");
            Assert.True(game.RunUntil(() => Items(game, List).Length == 1));
            return new[] { account, listed, Items(game, List)[0] };
        }

        [Fact]
        public void ExchangingAGiftTakesItsPriceFromTheCoinsAndShowsInTheRecordAndWithoutEnoughCoinsShowsTheMessage()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var shown = (string[])Isolated.Run(GetType(), nameof(Exchange), coins);

                Assert.Equal((long.Parse(shown[4].Replace(",", "")) - 20000).ToString("N0"), shown[0]);
                Assert.Equal("Teddy bear 20,000", shown[1]);
                Assert.Contains("not enough coins", shown[2]);
                Assert.Equal(shown[0], shown[3]);
            }
        }

        /// <summary>The coins after the teddy bear, its record, the message for the headphones, the coins after it, the coins before.</summary>
        public static string[] Exchange(Func<string, long> serverCoins)
        {
            var game = new Game();
            game.LoginAsGuest();
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
            game.Click("Canvas/BottomContent/LobbyBottomPanel(Clone)/BtnGift");
            Func<string> coins = () => UnityEngine.Object.FindObjectOfType<TopBarPanel>().UIMoney.text;
            Func<GiftItemListSubObj[]> items = () => UnityEngine.Object.FindObjectsOfType<GiftItemListSubObj>()
                .Where(o => Host.Program.Path(o.gameObject).StartsWith(Gifts)).ToArray();
            Func<string, string> item = name => Host.Program.Path(items().Single(o => o.UIName.text == name).gameObject);

            Assert.True(game.RunUntil(() => items().Length == 3));
            string before = coins();
            game.Click(item("Teddy bear") + "/BtnExchange");
            Assert.True(game.RunUntil(() => coins() == serverCoins(account).ToString("N0") && coins() != before));
            string after = coins();
            game.Click(Gifts + "/TabRecord/NormalButton");
            Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<GiftRecordListObj>() != null));
            var record = UnityEngine.Object.FindObjectOfType<GiftRecordListObj>();
            string row = record.UIName.text + " " + record.UIPay.text;

            game.Click(Gifts + "/TabItem/NormalButton");
            Assert.True(game.RunUntil(() => items().Length == 3));
            game.Click(item("Wireless headphones") + "/BtnExchange");
            string message = Message(game);
            return new[] { after, row, message, coins(), before };
        }
    }
}
