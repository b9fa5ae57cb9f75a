using System.Linq;
using Common.Settings;
using UnityEngine;
using Xunit;

namespace Casino.Tests
{
    public class LobbyTests
    {
        [Fact]
        public void GuestLoginReachesTheLobbyWithTheServersCoinsAndTheShippedMachines()
        {
            using (var server = new Server())
            {
                var shown = (string[])Isolated.Run(GetType(), nameof(GuestToLobby));

                var account = server.Accounts.Find(shown[0]);
                Assert.Equal(account.Coins.ToString("N0"), shown[1]);
                Assert.Equal("Lv." + account.Level, shown[2]);
                Assert.Equal(shown[3], shown[4]);
            }
        }

        /// <summary>The account, the top bar's coins and level, the machines listed (the list shows those in view) and the machines shipped.</summary>
        public static string[] GuestToLobby()
        {
            var game = new Game();
            game.LoginAsGuest();
            TopBarPanel topBar = null;
            Assert.True(game.RunUntil(() => (topBar = Object.FindObjectOfType<TopBarPanel>()) != null && topBar.UIMoney.text != ""
                && Object.FindObjectsOfType<LobbySlotMachine>().Length > 0));
            // the machines of the list's items (the list shows only the items in view)
            var items = (System.Collections.IList)typeof(LobbySelectMachinePanel).GetField("_slotScollerData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .GetValue(Object.FindObjectOfType<LobbySelectMachinePanel>());
            return new[] { PlayerPrefs.GetString(PlayerPrefsName.Account), topBar.UIMoney.text, topBar.UILevel.text,
                items.OfType<MachineScrollerItem>().Sum(x => x.Datas.Length).ToString(),
                // every slotset row but the poke game's (1001), which the list leaves out
                CSSettingsV3.Slotset.Rows.Count(r => r.Id != CasinoGameType.POKE).ToString() };
        }

        [Fact]
        public void PlayNowAfterARestartLogsInToTheSameAccount()
        {
            using (var server = new Server())
            {
                var first = ((string[])Isolated.Run(GetType(), nameof(GuestToLobby)))[0];
                var again = (string)Isolated.Run(GetType(), nameof(PlayNow));

                Assert.Equal(first, again);
                Assert.Equal(1, server.Accounts.Count);
            }
        }

        public static string PlayNow()
        {
            var game = new Game(keepPrefs: true);
            game.Click("Canvas/LoginBtnsObj/BtnPlayNow");
            game.AcceptMessagesUntil(() => Engine.Stage.StageManager.GetCurrentStage() is LobbyController);
            return PlayerPrefs.GetString(PlayerPrefsName.Account);
        }

        [Fact]
        public void ALoginTheServerRefusesShowsItsMessageAndStaysOnTheLoginScreen()
        {
            using (new Server()) Isolated.Run(GetType(), nameof(RefusedLogin));
        }

        public static void RefusedLogin()
        {
            System.IO.File.WriteAllText(Game.Prefs, "");
            UnityEngine.Headless.Player.PlayerPrefsFile = Game.Prefs;
            PlayerPrefs.SetString(PlayerPrefsName.Account, "nobody");
            PlayerPrefs.SetString(PlayerPrefsName.Password, "secret");
            var game = new Game(keepPrefs: true);
            game.Click("Canvas/LoginBtnsObj/BtnPlayNow");

            Assert.True(game.RunUntil(() => game.Find(Game.SystemMessage) != null));
            Assert.Contains("unknown account", game.Text(Game.SystemMessage + "/Content"));
            game.Click(Game.SystemMessage + "/Enter");
            Assert.True(game.RunUntil(() => game.Find(Game.SystemMessage) == null));
            Assert.IsType<LoginController>(Engine.Stage.StageManager.GetCurrentStage());
        }

        [Fact]
        public void AfterALostConnectionAndALoginAgainTheNextLossShowsItsMessageOnce()
        {
            using (new Server()) Assert.Equal(1, (int)Isolated.Run(GetType(), nameof(LostTwice)));
        }

        /// <summary>The connection lost in the lobby, OK, Play Now; lost again: the lost-connection messages then shown (a request it cut short shows one of its own).</summary>
        public static int LostTwice()
        {
            var game = new Game();
            game.LoginAsGuest();
            int shown = 0;
            for (int i = 0; i < 2; i++)
            {
                if (i > 0)
                {
                    game.Click("Canvas/LoginBtnsObj/BtnPlayNow");
                    game.AcceptMessagesUntil(() => Engine.Stage.StageManager.GetCurrentStage() is LobbyController);
                }
                var connector = typeof(EngineU5.NetManagerV2.NetManager<Common.Net.Internal.CasinoConnector, Common.Net.CasinoRequest, Common.Net.CasinoResponse>)
                    .GetField("_connector", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
                ((Common.Net.Internal.RpcClient)typeof(Common.Net.Internal.CasinoConnector).GetField("_rpc", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .GetValue(connector)).Close();
                for (shown = 0; game.RunUntil(() => game.Find(Game.SystemMessage) != null, 3f); )
                {
                    if (game.Text(Game.SystemMessage + "/Content") == DefaultString.Get(4001)) shown++;
                    game.Click(Game.SystemMessage + "/Enter");
                    Assert.True(game.RunUntil(() => game.Find(Game.SystemMessage) == null));
                }
            }
            return shown;
        }
    }
}
