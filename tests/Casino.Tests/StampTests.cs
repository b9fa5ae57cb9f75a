using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

namespace Casino.Tests
{
    public class StampTests
    {
        const string Album = "Canvas/BottomContent/LobbyBottomPanel(Clone)/AnnouncementGroup/AnnouncementStampAlbumObj(Clone)";
        const string Main = "Canvas/BonusStampsMainPanel(Clone)";
        const string Complete = "Canvas/BonusStampsCompletePanel(Clone)";
        const string Bottom = "Canvas/BottomUIContent/SlotBottomUI_Main_1(Clone)";
        const string Machine1 = "Canvas/SelectMachineContent/LobbySelectMachinePanel(Clone)/GameGroup/_itemContainer/item [0]/SlotMachineHalf1/BtnInGame";

        static string Coins() => UnityEngine.Object.FindObjectOfType<TopBarPanel>().UIMoney.text;

        static string Page(Game game, int i) => game.Text(Main + "/List/_itemContainer/item [" + i + "]/AmountTx");

        static void OpenAlbum(Game game)
        {
            game.Click(Album);
            Assert.True(game.RunUntil(() => game.Find(Main + "/List/_itemContainer/item [1]") != null));
        }

        /// <summary>The game started again with the account of the last start (its PlayerPrefs kept), in the lobby.</summary>
        static Game PlayNow()
        {
            var game = new Game(keepPrefs: true);
            game.Click("Canvas/LoginBtnsObj/BtnPlayNow");
            game.AcceptMessagesUntil(() => Engine.Stage.StageManager.GetCurrentStage() is LobbyController && game.Find(Album) != null);
            return game;
        }

        [Fact]
        public void SpinningFillsTheAlbumsFirstPageAStampASpin()
        {
            using (var server = new Server())
            {
                var shown = (string[])Isolated.Run(GetType(), nameof(SpinAndOpenAlbum));
                Assert.Equal(new[] { "10 / 10", "0 / 10", "10 / 20" }, shown.Skip(1));
                Assert.Equal(Enumerable.Range(1, 10), server.Accounts.Find(shown[0]).Stamps.Keys.OrderBy(k => k));
            }
        }

        /// <summary>The account, then its album's two pages and its total after ten spins of machine 1.</summary>
        public static string[] SpinAndOpenAlbum()
        {
            var game = new Game();
            game.LoginAsGuest();
            game.Click(Machine1);
            game.Click("Canvas/SlotBetSelectPanel(Clone)/BetObj/BetType_1(Clone)/BtnBet1");
            Assert.True(game.RunUntil(() => Engine.Stage.StageManager.GetCurrentStage() is SlotController && game.Find(Bottom + "/UISpinButton") != null));
            for (int i = 0; i < 10; i++)
            {
                game.Click(Bottom + "/UIGMButton");
                Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<GMPanel>() != null));
                var gm = UnityEngine.Object.FindObjectOfType<GMPanel>();
                Assert.True(UIInput.Type(gm.UIInputData, "5,6,7,8,9,10,11,12,13,14,5,6,7,8,9"));   // no win, no scatter
                game.Click(Host.Program.Path(gm.transform.Find("BtnSpin").gameObject));
                Assert.True(game.RunUntil(() => SlotController.Instance.IsSpinning));
                Assert.True(game.RunUntil(() => !SlotController.Instance.IsSpinning, 30f));
            }
            game.Click("Canvas/TopBarContent/TopBarPanel(Clone)/HomeContent/BtnLeave");
            game.AcceptMessagesUntil(() => Engine.Stage.StageManager.GetCurrentStage() is LobbyController && game.Find(Album) != null);
            OpenAlbum(game);
            Assert.True(game.RunUntil(() => Page(game, 0) == "10 / 10"));
            return new[] { PlayerPrefs.GetString(PlayerPrefsName.Account), Page(game, 0), Page(game, 1), game.Text(Main + "/TotalStampsTx") };
        }

        [Fact]
        public void AFullPagesRewardIsPaidOnceFromTheAlbumAndASecondClaimIsRefused()
        {
            using (var server = new Server())
            {
                var account = server.Accounts.Find((string)Isolated.Run(typeof(FriendTests), nameof(FriendTests.Guest)));
                server.Accounts.Update(account, a => { foreach (int sid in Enumerable.Range(1, 10)) a.Stamps[sid] = 1; return 0; });
                long before = account.Coins;
                Func<long> coins = () => account.Coins;
                var shown = (string[])Isolated.Run(GetType(), nameof(ClaimPage), coins);

                long reward = long.Parse(shown[0].Replace(",", ""));
                Assert.True(reward > 0);
                Assert.Equal(before + reward, account.Coins);
                Assert.Equal((before + reward).ToString("N0"), shown[1]);
                Assert.Equal("no panel", shown[2]);
                Assert.Equal(new[] { 1 }, account.StampCollectionsClaimed);
                var session = new GameServer.Session(Stream.Null) { Account = account };
                var refused = Assert.Throws<GameServer.RpcError>(() => GameServer.StampMethods.CollectionClaim(session, 1));
                Assert.Equal(GameServer.StampMethods.StatusClaimed, refused.Status);
                Assert.Equal(before + reward, account.Coins);
            }
        }

        /// <summary>The reward the complete panel shows, the coins once it is taken, whether the album shows the panel again.</summary>
        public static string[] ClaimPage(Func<long> serverCoins)
        {
            var game = PlayNow();
            OpenAlbum(game);
            Assert.True(game.RunUntil(() => game.Find(Complete + "/MoneyTx") != null && game.Text(Complete + "/MoneyTx") != ""));
            string reward = game.Text(Complete + "/MoneyTx");
            game.Click(Complete + "/BtnOK");
            Assert.True(game.RunUntil(() => game.Find(Complete) == null && Coins() == serverCoins().ToString("N0")));
            string coins = Coins();
            game.Click(Main + "/BtnCancel");
            Assert.True(game.RunUntil(() => game.Find(Main) == null));
            OpenAlbum(game);
            return new[] { reward, coins, game.RunUntil(() => game.Find(Complete) != null, 3f) ? "panel again" : "no panel" };
        }

        [Fact]
        public void AGuestTakingItsMembersPointsGetsTheStampPackageToo()
        {
            using (var server = new Server())
            {
                string prefs = Path.Combine(Path.GetTempPath(), "casino-tests-prefs-guest.txt");
                var guest = server.Accounts.Find((string)Isolated.Run(typeof(FriendTests), nameof(FriendTests.Guest)));
                File.Copy(Game.Prefs, prefs, true);
                var member = server.Accounts.CreateGuest("member", 0);
                server.Accounts.Update(member, m => { m.Inviter = guest.Aid; m.InvitedAt = DateTime.UtcNow; return m.PopularizePoint = 1; });
                Func<long> coins = () => guest.Coins;
                var shown = (string[])Isolated.Run(typeof(PopularizeTests), nameof(PopularizeTests.TakePoints), prefs, coins);
                Assert.Equal(new[] { "Open 1 stamp package", "3 stamps won", "3 / 10" }, shown.Take(3));
            }
        }
    }
}
