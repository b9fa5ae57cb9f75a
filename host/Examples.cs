// The start with a scene's name (dotnet run --project host -- <scene>): the scenes of the framework's examples, each a
// MonoBehaviour of its own scene, built here since scenes are not written: the example's component on the canvas, the
// objects its inspector fields and Find calls name, and its buttons wired to its methods. One builder fed by the table.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;

namespace Host
{
    public static class Examples
    {
        /// <summary>The examples' scenes: the example's component and its methods that the scene's buttons call (Btn + method; "Method(n)" called with n).</summary>
        public static readonly Dictionary<string, (Type Example, string[] Buttons)> All = new Dictionary<string, (Type, string[])>
        {
            ["NetExample"] = (typeof(NetExample), new[] { "SendRequest1", "SendRequest2", "SendRequest3", "SendRequest472(1)", "Disconnect" }),
            ["Loader_Test"] = (typeof(LoaderExample), new[] { "LoadGameSetting", "LoadTextureVer1", "LoadTextureVer2", "LoadText", "LoadAssetBundle", "DestoryTexture", "DestoryAssetBundle", "ChangeScene" }),
            ["Loader_Test2"] = (typeof(Loader_Test2), new[] { "Back" }),
            ["ChangePageRectDemo"] = (typeof(ChangePageRectDemo), new[] { "OnNext", "OnLast" }),
            ["ScrollViewPage"] = (typeof(ExampleScrollViewPage), new[] { "UpDeltaTimeFrequency", "DownDeltaTimeFrequency", "UpDeltaSide", "DownDeltaSide",
                "OnClickBtn0", "OnClickBtn1", "OnClickBtn2" }),
            ["InfiniteLayoutGroup"] = (typeof(InfiniteLayoutGroupTestPanel), new string[0]),
        };

        /// <summary>The screen the examples' canvases fill.</summary>
        static readonly Vector2 Screen = new Vector2(1280, 800);

        /// <summary>Hooks the examples' scenes into the stand-in and builds the first one.</summary>
        public static MonoBehaviour Start(string scene)
        {
            Player.SceneLoader = name => Build(name);
            return Build(scene);
        }

        /// <summary>The scene: its camera and the canvas holding the example, with what the example's scene holds.</summary>
        public static MonoBehaviour Build(string scene)
        {
            if (!All.TryGetValue(scene, out var entry)) throw new ArgumentException("no example scene " + scene + " (" + string.Join(", ", All.Keys) + ")");
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();

            var canvas = new GameObject("Canvas");
            canvas.SetActive(false);
            canvas.AddComponent<Canvas>();
            ((RectTransform)canvas.transform).sizeDelta = Screen;
            var example = (MonoBehaviour)canvas.AddComponent(entry.Example);
            if (example is NetExample) canvas.AddComponent<GatewaySetting>();
            if (example is ChangePageRectDemo demo) Pages(demo);
            if (example is ExampleScrollViewPage) ScrollViewPage(canvas);
            if (example is InfiniteLayoutGroupTestPanel panel) InfiniteList(panel);
            Placeholder.Fill(example);
            foreach (var button in entry.Buttons)
            {
                string method = button.Split('(')[0];
                int? arg = method != button ? int.Parse(button.Substring(method.Length + 1).TrimEnd(')')) : null;
                Slot3D.Click(Child(canvas, "Btn" + method, new Vector2(160, 60)), example, method, arg);
            }
            canvas.SetActive(true);
            return example;
        }

        /// <summary>ChangePageRectDemo: five pages, four in a row 350 apart (the third in the middle), the fifth waiting on the right.</summary>
        static void Pages(ChangePageRectDemo demo)
        {
            demo.item = new Transform[5];
            for (int i = 0; i < demo.item.Length; i++)
            {
                var page = Child(demo.gameObject, "Page" + (i + 1), new Vector2(300, 400));
                Child(page, "Text", new Vector2(300, 400)).AddComponent<Text>().text = (i + 1).ToString();
                page.transform.localPosition = new Vector3(i < 4 ? (i - 2) * 350 : 1050, 0, 0);
                demo.item[i] = page.transform;
            }
        }

        /// <summary>
        /// ExampleScrollViewPage's scene: the page view (ScrollRect + ScrollViewPage_SomeItem over five pages, its content and the
        /// page copied for each place, with its number), its left and right buttons, its page points, and the two setting texts.
        /// </summary>
        static void ScrollViewPage(GameObject canvas)
        {
            var view = Child(canvas, "ScrollViewPage_SomeItem", new Vector2(800, 600));
            view.SetActive(false);
            var content = Child(view, "content", new Vector2(800, 600));
            var scroll = view.AddComponent<ScrollRect>();
            scroll.content = (RectTransform)content.transform;
            scroll.vertical = false;
            var pages = view.AddComponent<ScrollViewPage_SomeItem>();
            pages.pageNum = 5;
            pages.RunStart = true;
            pages.scrollItem = Child(view, "Page", new Vector2(800, 600));
            Child(pages.scrollItem, "num", new Vector2(200, 100)).AddComponent<Text>();
            pages.RightBtn = Slot3D.Click(Child(view, "RightBtn", new Vector2(80, 80)), pages, "OnRight").gameObject;
            pages.LeftBtn = Slot3D.Click(Child(view, "LeftBtn", new Vector2(80, 80)), pages, "OnLeft").gameObject;
            pages.scrollPoint = Child(view, "scrollPoint", new Vector2(200, 20)).AddComponent<ScrollViewPagePoint>();
            pages.scrollPoint._mainPoint = Child(pages.scrollPoint.gameObject, "MainPoint", new Vector2(20, 20));
            pages.scrollPoint._subPoints = new GameObject[pages.pageNum];
            for (int i = 0; i < pages.pageNum; i++)
            {
                pages.scrollPoint._subPoints[i] = Child(pages.scrollPoint.gameObject, "Point" + (i + 1), new Vector2(20, 20));
                pages.scrollPoint._subPoints[i].transform.localPosition = new Vector3((i - 2) * 30, 0, 0);
            }
            view.SetActive(true);
            Child(canvas, "TimeFrequency", new Vector2(100, 40)).AddComponent<Text>();
            Child(canvas, "Delta", new Vector2(100, 40)).AddComponent<Text>();
        }

        /// <summary>
        /// InfiniteLayoutGroupTestPanel's scene: a vertical ScrollRect whose content is an InfiniteLayoutGroup of 100 items
        /// (InfiniteLayoutGroupTestItem with its text), its index event wired to the panel's SetItemData.
        /// </summary>
        static void InfiniteList(InfiniteLayoutGroupTestPanel panel)
        {
            var view = Child(panel.gameObject, "ScrollView", new Vector2(400, 500));
            var scroll = view.AddComponent<ScrollRect>();
            scroll.horizontal = false;
            var viewport = Child(view, "Viewport", new Vector2(400, 500));
            var content = Child(viewport, "Content", new Vector2(400, 0));
            var rect = (RectTransform)content.transform;
            rect.anchorMin = rect.anchorMax = rect.pivot = new Vector2(0.5f, 1f);
            scroll.viewport = (RectTransform)viewport.transform;
            scroll.content = rect;
            content.SetActive(false);
            content.AddComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            var list = content.AddComponent<InfiniteLayoutGroup>();
            list.ChildPerfab = Placeholder.Prefab("Examples/InfiniteLayoutGroupTestItem");
            list.ChildSize = new Vector2(400, 100);
            list.Constraint = InfiniteLayoutGroup.ConstraintEnum.FixedColumnCount;
            list.ChildCount = 100;
            list.OnChildIndexChanged.AddListener(panel.SetItemData);
            content.SetActive(true);
        }

        static GameObject Child(GameObject parent, string name, Vector2 size)
        {
            var obj = new GameObject(name);
            obj.transform.SetParent(parent.transform, false);
            ((RectTransform)obj.transform).sizeDelta = size;
            return obj;
        }

        /// <summary>
        /// Points NetExample's requests at the server stand-in on this machine: after the example has started the request layer
        /// on its gateway's address, the same path on the patch server of the ServerType that Config maps to this machine.
        /// </summary>
        public class GatewaySetting : MonoBehaviour
        {
            void Start()
            {
                var control = typeof(Engine.Net.NetManager).GetField("_netControl", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                var path = (string)typeof(NetBaseControl).GetProperty("NetPath", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
                var local = new Uri(new Uri(Config.PatchPath(Scenes.ServerType)), new Uri(path).AbsolutePath);
                Engine.Net.NetManager.Initialize(local.ToString(), Engine.Net.NetManager.CurrentNetMode);
            }
        }
    }
}
