using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The framework's examples, each started from its scene as `dotnet run --project host -- scene` does.</summary>
    public class ExampleTests
    {
        static void Start(string scene)
        {
            Player.PrintLogs = false;
            Host.Examples.Start(scene);
            Player.Run(0.5f);
        }

        static void Click(string path)
        {
            Assert.True(UIInput.Click(Host.Program.Find(path)), "not clicked: " + path);
            Player.Run(0.5f);
        }

        static string Text(string path) => Host.Program.Find(path).GetComponent<Text>().text;

        [Fact]
        public void TheNetExampleLogsInThroughTheGatewayAndItsRequestsAreAnswered()
        {
            using (new Server()) Isolated.Run(GetType(), nameof(NetExampleRequests));
        }

        public static void NetExampleRequests()
        {
            var logs = new List<string>();
            Player.LogMessage += (type, message) => logs.Add(message);
            Start("NetExample");
            Click("Canvas/BtnSendRequest3");
            Assert.Contains("rid72 is NULL", logs);              // not logged in yet

            Click("Canvas/BtnSendRequest1");
            Assert.True(Player.RunUntil(() => Engine.Net.NetManager.IsConnectToServer(), 10f));
            Click("Canvas/BtnSendRequest3");
            Assert.True(Player.RunUntil(() => logs.Exists(l => l.StartsWith("收到rid72回傳資料")), 10f));
            Assert.Contains("\"season\":1", logs.Find(l => l.StartsWith("收到rid72回傳資料")));
            Click("Canvas/BtnSendRequest472");                   // the scene's button: SendRequest472(1)
            Assert.True(Player.RunUntil(() => logs.Exists(l => l.StartsWith("收到rid472回傳資料")), 10f));
            Assert.Contains("\"id\":1", logs.Find(l => l.StartsWith("收到rid472回傳資料")));

            Click("Canvas/BtnDisconnect");
            Assert.False(Engine.Net.NetManager.IsConnectToServer());
        }

        [Fact]
        public void TheNetExampleLogsInAnAccountTheServerAlreadyHolds()
        {
            using (var server = new Server()) Isolated.Run(GetType(), nameof(NetExampleReturningLogin), server.Accounts.CreateGuest("", 0).Name);
        }

        public static void NetExampleReturningLogin(string account)
        {
            Start("NetExample");
            UnityEngine.Object.FindObjectOfType<NetExample>().account = account;   // not a newbie: the gateway answers newbie 0
            Click("Canvas/BtnSendRequest1");
            Assert.True(Player.RunUntil(() => Engine.Net.NetManager.IsConnectToServer(), 10f));
        }

        [Fact]
        public void TheLoaderExampleSwitchesToItsSecondSceneAndBack()
        {
            Isolated.Run(GetType(), nameof(LoaderScenes));
        }

        public static void LoaderScenes()
        {
            Start("Loader_Test");
            Click("Canvas/BtnChangeScene");
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<Loader_Test2>());
            Assert.Null(UnityEngine.Object.FindObjectOfType<LoaderExample>());
            Click("Canvas/BtnBack");
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<LoaderExample>());
        }

        [Fact]
        public void TheChangePageDemoMovesEveryPageOneStepLeftAndEnlargesTheNextOne()
        {
            Isolated.Run(GetType(), nameof(ChangePage));
        }

        public static void ChangePage()
        {
            Start("ChangePageRectDemo");
            var page3 = Host.Program.Find("Canvas/Page3").transform;
            var page4 = Host.Program.Find("Canvas/Page4").transform;
            Click("Canvas/BtnOnNext");
            Player.Run(3f);
            Assert.Equal(-350, page3.localPosition.x, 1);
            Assert.Equal(Vector3.one, page3.localScale);
            Assert.Equal(0, page4.localPosition.x, 1);
            Assert.Equal(1.2f, page4.localScale.x, 2);
            Assert.Equal(700, Host.Program.Find("Canvas/Page5").transform.localPosition.x, 1);
        }

        [Fact]
        public void TheScrollViewPageTurnsAPageOnAFastSwipeAndNumbersTheNextOne()
        {
            Isolated.Run(GetType(), nameof(ScrollViewPage));
        }

        public static void ScrollViewPage()
        {
            var logs = new List<string>();
            Player.LogMessage += (type, message) => logs.Add(message);
            Start("ScrollViewPage");
            var pages = UnityEngine.Object.FindObjectOfType<ScrollViewPage_SomeItem>();
            Assert.Equal(0, pages.CurrentPage);
            UIInput.Swipe(Host.Program.Find("Canvas/ScrollViewPage_SomeItem"), new Vector2(-300, 0));
            Player.Run(2f);
            Assert.Equal(1, pages.CurrentPage);
            Assert.Equal("2", Text("Canvas/ScrollViewPage_SomeItem/content/Page/num"));
            Click("Canvas/BtnOnClickBtn1");
            Assert.Contains("按下Btn 1, 目前頁面 : 1", logs);     // a page's button logs the page
            UIInput.Swipe(Host.Program.Find("Canvas/ScrollViewPage_SomeItem"), new Vector2(300, 0));
            Player.Run(2f);
            Assert.Equal(0, pages.CurrentPage);
        }

        [Fact]
        public void TheInfiniteListShowsItsFirstItemsAndTheNextOnesAfterAScroll()
        {
            Isolated.Run(GetType(), nameof(InfiniteList));
        }

        public static void InfiniteList()
        {
            Start("InfiniteLayoutGroup");
            var content = Host.Program.Find("Canvas/ScrollView/Viewport/Content").transform;
            var shown = new Func<List<string>>(() =>
            {
                var texts = new List<string>();
                foreach (var t in content.GetComponentsInChildren<InfiniteLayoutGroupTestItem>()) texts.Add(t.text.text);
                return texts;
            });
            Assert.Contains("1", shown());
            Assert.DoesNotContain("9", shown());
            UIInput.Swipe(Host.Program.Find("Canvas/ScrollView"), new Vector2(0, 450));
            Player.Run(2f);
            Assert.Contains("9", shown());
            Assert.DoesNotContain("1", shown());
        }
    }
}
