using System;
using System.IO;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Casino.Tests
{
    /// <summary>One start of the game the way host/ does it (run it through Isolated for a fresh process).</summary>
    public sealed class Game
    {
        public const string SystemMessage = "MainCanvas/SystemMsgLayer/MessagePanel(Clone)";

        /// <summary>The PlayerPrefs file the tests' starts share, emptied by a test's first start.</summary>
        public static readonly string Prefs = Path.Combine(Path.GetTempPath(), "casino-tests-prefs.txt");

        public Game(bool keepPrefs = false)
        {
            if (!keepPrefs) File.Delete(Prefs);
            Player.PlayerPrefsFile = Prefs;
            Player.PrintLogs = false;
            Login = Host.Program.Start();
        }

        public LoginController Login { get; }

        public GameObject Find(string path) => Host.Program.Find(path);

        public string Text(string path) => Find(path).GetComponent<Text>().text;

        /// <summary>Waits for the object at path to be there and active, then clicks it.</summary>
        public void Click(string path)
        {
            Assert.True(RunUntil(() => Find(path) != null && Find(path).activeInHierarchy), "not there: " + path);
            Player.Run(0.5f);
            Assert.True(UIInput.Click(Find(path)), "not clickable: " + path);
        }

        /// <summary>Frames that last their time in real time too (else they run as fast as they can, ahead of the server's clock).</summary>
        public bool RealTime { get; set; }

        /// <summary>Runs frames until the condition holds, for at most some seconds of real time (the server answers in real time).</summary>
        public bool RunUntil(Func<bool> condition, float seconds = 15f)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds) return false;
                Player.Frame(1f / 30f);
                System.Threading.Thread.Sleep(RealTime ? 33 : 1);
            }
            return true;
        }

        /// <summary>At a table: a bet on a spot in a round; in the next, a bet on that spot the server refuses (the account's
        /// coins set to 50 for it), then the rebet: the total bet shown.</summary>
        public string RebetAfterRefused(string ui, string chip, string spot, long bet, Func<bool> betting,
            Func<string, long> serverCoins, Action<string, long> setCoins)
        {
            string account = PlayerPrefs.GetString(PlayerPrefsName.Account);
            RealTime = true;   // the game counts its betting time in frames' time: kept to the server's clock
            Assert.True(RunUntil(() => !betting(), 30f));   // a betting time from its start
            Assert.True(RunUntil(betting, 30f));
            Click(ui + chip);
            Click(ui + spot);
            Assert.True(RunUntil(() => Text(ui + "/TotalBetText") == "$" + bet.ToString("N0")));

            Assert.True(RunUntil(() => !betting(), 30f));
            Assert.True(RunUntil(betting, 30f));
            long coins = serverCoins(account);
            setCoins(account, 50);
            Click(ui + spot);
            Assert.True(RunUntil(() => Find(SystemMessage) != null));
            setCoins(account, coins);
            Click(ui + "/BtnReBet");
            Assert.True(RunUntil(() => serverCoins(account) == coins - bet));
            RunUntil(() => Text(ui + "/TotalBetText") != "$0", 2f);
            return Text(ui + "/TotalBetText");
        }

        public const string DailyAwardPanel = "Canvas/LobbyDailyAwardPanel(Clone)";
        public const string ObtainItemPanel = "Canvas/ObtainItemPanel(Clone)";

        /// <summary>Guest button, agree to the two panels, then on to the lobby; the day's award (a new account's first) taken and its panel closed.</summary>
        public void LoginAsGuest(bool takeDailyAward = true)
        {
            Click("Canvas/LoginBtnsObj/BtnGuest");
            Click("Canvas/MessagePanel(Clone)/Enter");
            Click("Canvas/LoginRulePanel(Clone)/Enter");
            AcceptMessagesUntil(() => Engine.Stage.StageManager.GetCurrentStage() is LobbyController);
            if (!takeDailyAward) return;
            AcceptMessagesUntil(() => Find(ObtainItemPanel) != null);
            Click(ObtainItemPanel + "/DefaultBtn");
            Click(DailyAwardPanel + "/BtnCancel");
            Assert.True(RunUntil(() => Find(DailyAwardPanel) == null && Find(ObtainItemPanel) == null));
        }

        /// <summary>The path of a machine's play button in the lobby's list (by the machine's id), the list scrolled to it.</summary>
        public string Machine(int id)
        {
            var data = typeof(LobbySlotMachine).GetField("_data", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            LobbySlotMachine found = null;
            int item = 0;
            Assert.True(RunUntil(() =>
            {
                foreach (var m in UnityEngine.Object.FindObjectsOfType<LobbySlotMachine>())
                    if (m.gameObject.activeInHierarchy && data.GetValue(m) is Common.Data.SlotMachineData d && d.ID == id) found = m;
                if (found != null) return true;
                var list = UnityEngine.Object.FindObjectOfType<LobbySelectMachinePanel>()?.GameGroup;
                if (list != null && list.itemCount > 0) list.ScrollToItem(item++ % list.itemCount, false);
                return false;
            }), "not in the lobby: machine " + id);
            return Host.Program.Path(found.BtnInGame.gameObject);
        }

        /// <summary>Clicks OK on system messages (billing is unsupported here) until the condition holds.</summary>
        public void AcceptMessagesUntil(Func<bool> condition)
        {
            Assert.True(RunUntil(() =>
            {
                var ok = Find(SystemMessage + "/Enter");
                if (ok != null && ok.activeInHierarchy) UIInput.Click(ok);
                return condition();
            }, 30f));
        }
    }
}
