using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

namespace Casino.Tests
{
    /// <summary>Sign in with LOGIN (custom account, mail, phone, Facebook), binding in the settings, logging out, the settings' switches.</summary>
    public class SignInTests
    {
        const string TopBar = "Canvas/TopBarContent/TopBarPanel(Clone)";
        const string Settings = "Canvas/SettingPanel(Clone)";
        const string SignIn = "Canvas/LoginSignInPanel(Clone)";
        const string AccountInput = "Canvas/CustomAccountInputPanel(Clone)";
        const string MailInput = "Canvas/MailInputPanel(Clone)";
        const string PhoneInput = "Canvas/PhoneInputPanel(Clone)";

        /// <summary>The server's console, where the codes a mail or SMS would carry are printed.</summary>
        sealed class ServerConsole : IDisposable
        {
            readonly TextWriter _old = Console.Out;
            readonly StringWriter _log = new StringWriter();

            public ServerConsole() { Console.SetOut(_log); }

            public string LastCode()
            {
                string log;
                lock (Console.Out) log = _log.ToString();   // Console's writer locks itself while writing
                var codes = Regex.Matches(log, @"verification code is (\d+)");
                return codes.Count > 0 ? codes[codes.Count - 1].Groups[1].Value : null;
            }

            public void Dispose() => Console.SetOut(_old);
        }

        static string Coins() => UnityEngine.Object.FindObjectOfType<TopBarPanel>().UIMoney.text;

        /// <summary>The top bar's coins once its count settled on what the server holds.</summary>
        static string SettledCoins(Game game, Func<string, long> serverCoins)
        {
            game.RunUntil(() => Coins() == serverCoins(Account()).ToString("N0"));
            return Coins();
        }

        static string Account() => PlayerPrefs.GetString(PlayerPrefsName.Account);

        static void Type(Game game, string path, string text)
        {
            Assert.True(game.RunUntil(() => game.Find(path) != null && game.Find(path).activeInHierarchy), "not there: " + path);
            Assert.True(UIInput.Type(game.Find(path), text), "not typed: " + path);
        }

        /// <summary>Accepts the system messages until the lobby shows the account's coins.</summary>
        static void ToLobby(Game game) => game.AcceptMessagesUntil(() => Engine.Stage.StageManager.GetCurrentStage() is LobbyController
            && UnityEngine.Object.FindObjectOfType<TopBarPanel>() != null && Coins() != "");

        static void OpenSettings(Game game)
        {
            game.Click(TopBar + "/LobbySettingContent/BtnSettingList");
            game.Click(TopBar + "/SettingList/BtnSetting");
        }

        /// <summary>The system message's text, once it shows; OK closes it.</summary>
        static string Message(Game game)
        {
            Assert.True(game.RunUntil(() => game.Find(Game.SystemMessage) != null));
            string text = game.Text(Game.SystemMessage + "/Content");
            game.Click(Game.SystemMessage + "/Enter");
            Assert.True(game.RunUntil(() => game.Find(Game.SystemMessage) == null));
            return text;
        }

        /// <summary>Sends the mail or phone typed in an input panel, then types the code printed on the server console.</summary>
        static void SendAndVerify(Game game, string panel, string target, Func<string> code)
        {
            Type(game, panel + "/UIInputData", target);
            game.Click(panel + "/SendDataContent/BtnSend");
            Assert.True(game.RunUntil(() => game.Find(panel + "/SendVerifyContent").activeSelf));
            Type(game, panel + "/UIInputVerify", code());
            game.Click(panel + "/SendVerifyContent/BtnVerify");
        }

        [Fact]
        public void AGuestBindsACustomAccountLogsOutAndLogsInWithItToTheSameAccountAndCoins()
        {
            using (var server = new Server())
            {
                Action<string> setCoins = name => server.Accounts.Update(server.Accounts.Find(name), a => a.Coins = 123456);
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var shown = (string[])Isolated.Run(GetType(), nameof(BindLogOutLogIn), setCoins, coins);

                Assert.Equal(shown[0], shown[1]);
                Assert.Equal("123,456", shown[2]);
                Assert.Equal("player01", server.Accounts.Find(shown[0]).CustomAccount);
            }
        }

        /// <summary>The guest account, the account logged in again, the coins then shown.</summary>
        public static string[] BindLogOutLogIn(Action<string> setCoins, Func<string, long> serverCoins)
        {
            var game = new Game();
            game.LoginAsGuest();
            string guest = Account();
            OpenSettings(game);
            game.Click(Settings + "/BtnCAccountRegister");
            Type(game, AccountInput + "/UIInputAccount", "player01");
            Type(game, AccountInput + "/UIInputPassword", "secret1");
            Type(game, AccountInput + "/UIInputCheckPassword", "secret1");
            game.Click(AccountInput + "/BtnSend");
            Assert.True(game.RunUntil(() => game.Find(AccountInput) == null && !game.Find(Settings + "/BtnCAccountRegister").activeSelf));
            setCoins(guest);

            game.Click(Settings + "/BtnLogout");
            game.Click(Game.SystemMessage + "/Enter");
            game.Click("Canvas/LoginBtnsObj/BtnLogin");
            game.Click(SignIn + "/BtnAccount");
            Type(game, AccountInput + "/UIInputAccount", "player01");
            Type(game, AccountInput + "/UIInputPassword", "secret1");
            game.Click(AccountInput + "/BtnSend");
            ToLobby(game);
            return new[] { guest, Account(), SettledCoins(game, serverCoins) };
        }

        [Fact]
        public void AnEmptyFieldOrAWrongPasswordShowsTheGamesMessageAndNoLogin()
        {
            using (var server = new Server())
            {
                var account = server.Accounts.CreateGuest("", 0);
                server.Accounts.Update(account, a => a.CustomPassword = Md5("secret1<PASSWORD_SALT>"));   // as CustomAccountInputPanel hashes it
                server.Accounts.Update(account, a => a.CustomAccount = "player01");
                Isolated.Run(GetType(), nameof(RefusedAccountLogin));
            }
        }

        static string Md5(string text) =>
            Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(text))).ToLowerInvariant();

        public static void RefusedAccountLogin()
        {
            var game = new Game();
            game.Click("Canvas/LoginBtnsObj/BtnLogin");
            game.Click(SignIn + "/BtnAccount");
            Type(game, AccountInput + "/UIInputAccount", "player01");
            game.Click(AccountInput + "/BtnSend");
            Assert.Equal(DefaultString.Get(3063), Message(game));
            Type(game, AccountInput + "/UIInputPassword", "wrong12");
            game.Click(AccountInput + "/BtnSend");
            Assert.Equal(DefaultString.Get(3066), Message(game));
            Assert.IsType<LoginController>(Engine.Stage.StageManager.GetCurrentStage());
            Assert.NotNull(game.Find(AccountInput));
        }

        [Fact]
        public void MailRegistrationWithThePrintedCodeThenMailLoginReachesTheSameAccount()
        {
            using (var server = new Server())
            using (var console = new ServerConsole())
            {
                Func<string> code = console.LastCode;
                var bound = (string)Isolated.Run(GetType(), nameof(BindMail), code);
                var again = (string)Isolated.Run(GetType(), nameof(MailLogin), code);

                Assert.Equal(bound, again);
                Assert.Equal("me@example.com", server.Accounts.Find(bound).Mail);
            }
        }

        public static string BindMail(Func<string> code)
        {
            var game = new Game();
            game.LoginAsGuest();
            OpenSettings(game);
            game.Click(Settings + "/BtnMailRegister");
            SendAndVerify(game, MailInput, "me@example.com", () => "000000");
            Assert.Equal(DefaultString.Get(3012), Message(game));
            Type(game, MailInput + "/UIInputVerify", code());
            game.Click(MailInput + "/SendVerifyContent/BtnVerify");
            Assert.Equal(Common.Settings.CSSettingsV3.String.Get(269), Message(game));
            Assert.False(game.Find(Settings + "/BtnMailRegister").activeSelf);
            return Account();
        }

        public static string MailLogin(Func<string> code)
        {
            var game = new Game();
            game.Click("Canvas/LoginBtnsObj/BtnLogin");
            game.Click(SignIn + "/BtnMail");
            SendAndVerify(game, MailInput, "me@example.com", code);
            ToLobby(game);
            return Account();
        }

        [Fact]
        public void PhoneRegistrationWithThePrintedCodeGivesTheAwardThenPhoneLoginReachesTheSameAccount()
        {
            using (var server = new Server())
            using (var console = new ServerConsole())
            {
                Func<string> code = console.LastCode;
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var bound = (string[])Isolated.Run(GetType(), nameof(BindPhone), code, coins);
                var again = (string)Isolated.Run(GetType(), nameof(PhoneLogin), code);

                Assert.Equal(bound[0], again);
                Assert.Equal("+886912345678", server.Accounts.Find(again).Phone);
                Assert.Equal((GameServer.Accounts.StartCoins + 50000).ToString("N0"), bound[1]);
            }
        }

        /// <summary>The account and the coins shown once the game logged in again after binding.</summary>
        public static string[] BindPhone(Func<string> code, Func<string, long> serverCoins)
        {
            var game = new Game();
            game.LoginAsGuest();
            OpenSettings(game);
            game.Click(Settings + "/BtnPhoneRegister");
            game.Click("Canvas/PhoneRewardPanel(Clone)/BtnEnter");
            SendAndVerify(game, PhoneInput, "0912345678", code);
            Assert.Equal(Common.Settings.CSSettingsV3.String.Get(268), Message(game));
            game.RunUntil(() => Engine.Stage.StageManager.GetCurrentStage() is LoginController);
            ToLobby(game);
            return new[] { Account(), SettledCoins(game, serverCoins) };
        }

        public static string PhoneLogin(Func<string> code)
        {
            var game = new Game();
            game.Click("Canvas/LoginBtnsObj/BtnLogin");
            game.Click(SignIn + "/BtnPhone");
            Assert.True(game.RunUntil(() => game.Find(PhoneInput) != null));
            Assert.Equal("+886", game.Find(PhoneInput + "/UICode").GetComponent<UnityEngine.UI.InputField>().text);
            SendAndVerify(game, PhoneInput, "0912345678", code);
            ToLobby(game);
            return Account();
        }

        [Fact]
        public void FacebookFromTheLoginScreenOrFromLoginShowsTheGamesFailureMessage()
        {
            using (new Server()) Isolated.Run(GetType(), nameof(Facebook));
        }

        public static void Facebook()
        {
            var game = new Game();
            game.Click("Canvas/LoginBtnsObj/BtnFacebook");
            Assert.Equal(DefaultString.Get(4108), Message(game));
            game.Click("Canvas/LoginBtnsObj/BtnLogin");
            game.Click(SignIn + "/BtnFacebook");
            Assert.Equal(DefaultString.Get(4108), Message(game));
            Assert.IsType<LoginController>(Engine.Stage.StageManager.GetCurrentStage());
        }

        [Fact]
        public void SoundMusicAndLanguageSwitchesHoldAcrossARestart()
        {
            using (new Server())
            {
                Isolated.Run(GetType(), nameof(SwitchOff));
                var shown = (string[])Isolated.Run(GetType(), nameof(SwitchesAfterRestart));

                Assert.Equal(new[] { "0", "0", "False", "False" }, shown);
            }
        }

        /// <summary>Sound and music off, then 正體中文 (the game logs in again in it).</summary>
        public static void SwitchOff()
        {
            var game = new Game();
            game.LoginAsGuest();
            OpenSettings(game);
            game.Click(Settings + "/BtnMusic/CheckedButton");
            game.Click(Settings + "/BtnSound/CheckedButton");
            Assert.True(UIInput.Choose(game.Find(Settings + "/Dropdown_Language").GetComponent<UnityEngine.UI.Dropdown>(), 0));
            game.RunUntil(() => Engine.Stage.StageManager.GetCurrentStage() is LoginController);
            ToLobby(game);
        }

        /// <summary>The login screen's language, the settings' language, whether music and sound show on.</summary>
        public static string[] SwitchesAfterRestart()
        {
            var game = new Game(keepPrefs: true);
            Assert.True(game.RunUntil(() => game.Login.LoginBtnsObj.activeSelf));
            string loginLanguage = game.Login.Dropdown_Language.value.ToString();
            game.Click("Canvas/LoginBtnsObj/BtnPlayNow");
            ToLobby(game);
            OpenSettings(game);
            Assert.True(game.RunUntil(() => game.Find(Settings) != null));
            game.RunUntil(() => false, 0.5f);
            return new[] { loginLanguage, game.Find(Settings + "/Dropdown_Language").GetComponent<UnityEngine.UI.Dropdown>().value.ToString(),
                game.Find(Settings + "/BtnMusic/CheckedButton").activeSelf.ToString(), game.Find(Settings + "/BtnSound/CheckedButton").activeSelf.ToString() };
        }
    }
}
