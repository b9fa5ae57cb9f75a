// The start: what the lobby's prefabs would hold beyond their inspector fields (the placeholders fill those with blank
// objects): the top bar's buttons, the machine list's item and the wiring their inspectors would hold. No game logic.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;

namespace Host
{
    public static class LobbyPrefabs
    {
        public const string TopBarPanel = "prefabs/UI/TopBar/TopBarPanel";
        public const string SelectMachinePanel = "Lobby/UI/LobbySelectMachine/LobbySelectMachinePanel";
        const string SlotSource = "Lobby/UI/LobbySelectMachine/LobbySlotSource";

        /// <summary>
        /// The panels whose prefab holds only buttons wired to the panel's own methods: prefab path → pairs of a button's
        /// path under the panel (parents made as needed) and the method its inspector's OnClick list names.
        /// </summary>
        static readonly System.Collections.Generic.Dictionary<string, string[]> PanelButtons = new System.Collections.Generic.Dictionary<string, string[]>
        {
            // profile, rank, missions, achievements and win records
            ["prefabs/UI/Profile/ProfilePanel"] = new[] { "BtnClose", "OnClick_Cancel", "RenameBtn", "OnClick_Rename", "BtnFlag", "OnClick_SelectFlag",
                "BtnVip", "OnClick_VipInfo", "TabButtons/Button1/NormalButton", "OnClick_ChangeType(TabButtons/Button1)",
                "TabButtons/Button2/NormalButton", "OnClick_ChangeType(TabButtons/Button2)", "TabButtons/Button3/NormalButton", "OnClick_ChangeType(TabButtons/Button3)" },
            ["prefabs/UI/Profile/RenamePanel"] = new[] { "BtnYes", "OnClick_Yes", "BtnNo", "OnClick_No" },
            ["prefabs/UI/Profile/FlagListObj"] = new[] { "", "OnClick" },
            ["prefabs/UI/Profile/ProfileSlotInfoObj"] = new[] { "", "OnClick_Select" },
            ["prefabs/UI/Profile/InfoInputPanel"] = new[] { "BtnEnter", "OnClick_Enter", "BtnFlag", "OnClick_SelectFlag", "BtnRandom", "OnClick_RandomNam" },
            ["prefabs/UI/Rank/RankPanel"] = new[] { "BtnClose", "OnClick_Cancel", "BtnAward", "OnClick_RankAward",
                "TabButtons/Button_1/NormalButton", "OnClick_ChangeType(TabButtons/Button_1)", "TabButtons/Button_2/NormalButton", "OnClick_ChangeType(TabButtons/Button_2)",
                "TabButtons/Button_3/NormalButton", "OnClick_ChangeType(TabButtons/Button_3)", "TabButtons/Button_4/NormalButton", "OnClick_ChangeType(TabButtons/Button_4)" },
            ["prefabs/UI/Rank/RankListObj"] = new[] { "BtnHead", "OnClick_HeadPic" },
            ["prefabs/UI/Rank/RankListObj2"] = new[] { "BtnHead", "OnClick_HeadPic" },
            ["prefabs/UI/Rank/RankAwardPanel"] = new[] { "BtnClose", "OnClick_Close" },
            ["prefabs/Mission/LobbyDailyAwardPanel_N"] = new[] { "BtnClose", "OnClick_Cancel", "RewardButton", "GetRewardAniButton" },
            ["prefabs/Mission/LobbyDailyAwardPanel_Portrait_N"] = new[] { "BtnClose", "OnClick_Cancel", "RewardButton", "GetRewardAniButton" },
            ["prefabs/Mission/DailyMissionObj"] = new[] { "WaitToGetResObj", "OnClick_GetReward" },
            ["Lobby/UI/LobbyBottomPanel_DailyMission"] = new[] { "", "OnClick_Mission" },
            ["prefabs/UI/Mission/StarterMissionPanel"] = new[] { "BtnClose", "OnClick_Cancel", "BtnInfo", "OnClick_Info" },
            ["prefabs/UI/Mission/StarterMissionItem"] = new[] { "BtnInfo", "OnClick_Info", "UIReceive", "OnClick_Receive" },
            ["prefabs/UI/Mission/StarterMissionInfoPanel"] = new[] { "BtnClose", "OnClick_Cancel" },
            ["prefabs/UI/SlotWinRecord/SlotWinRecordPanel"] = new[] { "BtnClose", "OnClick_Cancel",
                "TabButtons/Button_1/NormalButton", "OnClick_ChangeType(TabButtons/Button_1)", "TabButtons/Button_2/NormalButton", "OnClick_ChangeType(TabButtons/Button_2)" },
            ["prefabs/UI/SlotWinRecord/SlotWinRecordListObj"] = new[] { "BtnHead", "OnClick_HeadPic" },
        };

        /// <summary>
        /// What the panels' prefabs hold beyond buttons, by the fields of the prefab's component: prefab path → pairs of a
        /// field (a.b: field b of the object in field a) and what it holds: an array the names of its elements ("a,b")
        /// or their count ("#3"), made under a child named after the field ("Group:a,b": that child carries a Group the
        /// elements' field of that type points at, as tab buttons share theirs); a ScrollRectV2 the path of its item
        /// prefab and the panel's method each shown item is handed to ("path>Method"); a GameObject the component it
        /// carries, or with a "/" the prefab at that path; another component a child of its object (a SimpleButton's
        /// "Groups"); an enum its value. A name that is no field: a child of that name carrying the component named, or
        /// the prefab at the path named (a part with buttons of its own); "": the prefab's component, where the prefab is
        /// not named after its class.
        /// </summary>
        static readonly System.Collections.Generic.Dictionary<string, string[]> PanelParts = new System.Collections.Generic.Dictionary<string, string[]>
        {
            // profile, rank, missions, achievements and win records
            ["prefabs/UI/Profile/ProfilePanel"] = new[] { "TabButtons", "TabButtonGroup:Button1,Button2,Button3", "TabPages", "#3", "SlotScoreTxt", "#4",
                "SourceSlotInfo", "prefabs/UI/Profile/ProfileSlotInfoObj", "Lists", "prefabs/UI/SlotWinRecord/SlotWinRecordListObj>SetListContent",
                "AchievementLists", "prefabs/UI/Profile/AchievementListObj>SetAchievementListContent" },
            ["prefabs/UI/Profile/ProfileSelectFlagObj"] = new[] { "List", "prefabs/UI/Profile/FlagListObj>SetBox" },
            ["prefabs/UI/Rank/RankPanel"] = new[] { "TabButtons", "TabButtonGroup:Button_1,Button_2,Button_3,Button_4",
                "ThisWeekRankLists", "prefabs/UI/Rank/RankListObj>SetThisWeekRankListContent", "OtherRankLists", "prefabs/UI/Rank/RankListObj2>SetOtherRankListContent",
                "MyThisWeekDatas.pic", "#3", "MyOtherDatas.pic", "#3", "MyOtherDatas.Type", "Other" },
            ["prefabs/UI/Profile/AchievementListObj"] = new[] { "achievementGetImgs", "#5", "achievementTexts", "#5", "achievementNewObjs", "#5" },
            ["prefabs/UI/Rank/RankListObj"] = new[] { "pic", "#3" },
            ["prefabs/UI/Rank/RankListObj2"] = new[] { "pic", "#3", "Type", "Other" },
            ["prefabs/UI/Rank/RankAwardPanel"] = new[] { "Lists", "prefabs/UI/Rank/RankAwardListObj>SetListContent" },
            ["prefabs/UI/Rank/RankAwardListObj"] = new[] { "Top3Pic", "#3" },
            ["prefabs/Mission/LobbyDailyAwardPanel_N"] = new[] { "", "DailyMissionPanel", "RewardItemObjs", "#3", "RewardItemTexts", "#3", "RewardItemImgs", "#3",
                "scrollRect", "prefabs/Mission/DailyMissionObj>SetMissionChange" },
            ["prefabs/Mission/LobbyDailyAwardPanel_Portrait_N"] = new[] { "", "DailyMissionPanel", "RewardItemObjs", "#3", "RewardItemTexts", "#3", "RewardItemImgs", "#3",
                "scrollRect", "prefabs/Mission/DailyMissionObj>SetMissionChange" },
            ["prefabs/Mission/DailyMissionObj"] = new[] { "Btn", "Groups" },
            ["Lobby/UI/LobbyBottomPanel"] = new[] { "DailyMission", "Lobby/UI/LobbyBottomPanel_DailyMission" },
            ["prefabs/UI/Mission/StarterMissionPanel"] = new[] { "UIMissionItemResource", "prefabs/UI/Mission/StarterMissionItem" },
            ["prefabs/UI/SlotWinRecord/SlotWinRecordPanel"] = new[] { "TabButtons", "TabButtonGroup:Button_1,Button_2",
                "Lists", "prefabs/UI/SlotWinRecord/SlotWinRecordListObj>SetListContent" },
            ["prefabs/UI/SlotWinRecord/SlotWinRecordListObj"] = new[] { "pic", "#3" },
        };

        /// <summary>Builds the content of a lobby prefab placeholder; false if the path is not one of them.</summary>
        public static bool Build(string path, GameObject template)
        {
            string[] parts;
            bool hasParts = PanelParts.TryGetValue(path, out parts);
            if (hasParts) BuildParts(template, parts);
            switch (path)
            {
                case TopBarPanel: BuildTopBar(template); return true;
                case SelectMachinePanel: BuildSelectMachinePanel(template); return true;
                default:
                    string[] buttons;
                    if (!PanelButtons.TryGetValue(path, out buttons)) return hasParts;
                    BuildButtons(template, buttons);
                    return true;
            }
        }

        /// <summary>A panel of PanelButtons: each button made at its path and wired to its method.</summary>
        static void BuildButtons(GameObject root, string[] pathsAndMethods)
        {
            for (int i = 0; i < pathsAndMethods.Length; i += 2)
            {
                var parent = root;
                var names = pathsAndMethods[i].Split('/');
                for (int n = 0; n < names.Length - 1; n++)
                    parent = parent.transform.Find(names[n]) != null ? parent.transform.Find(names[n]).gameObject : Child(parent, names[n]);
                Button(parent, names[names.Length - 1]);
            }
            Wire(root, pathsAndMethods);
        }

        /// <summary>The top bar (TopBarPanel, lobby and games): the shop buttons (Iaps) and the buttons its OnClick_* methods answer.</summary>
        static void BuildTopBar(GameObject root)
        {
            var panel = root.GetComponent<TopBarPanel>();
            if (panel == null) return;
            var iap = Button(root, "BtnPayCoin");
            var deal = Button(root, "BtnDeal");
            panel.Iaps = new[] { iap, deal };   // indexed by DealData.ShopButtonType
            Button(root, "BtnProfile");
            Button(root, "BtnMoney");
            Button(root, "BtnVip");
            Button(root, "BtnMail");
            Button(root, "BtnActivity");
            Button(root, "BtnRank");
            Button(panel.EventContent, "BtnEvent");
            Button(panel.LobbySettingContent, "BtnSettingList");
            Button(panel.SettingList, "BtnSetting");
            Button(panel.HomeContent, "BtnLeave");
            Button(panel.PaytableContent, "BtnPaytable");
            Wire(root,
                "BtnPayCoin", "OnClick_PayCoin",
                "BtnDeal", "OnClick_Deal",
                "BtnProfile", "OnClick_Profile",
                "BtnMoney", "OnClick_Money",
                "BtnVip", "OnClick_Vip",
                "BtnMail", "OnClick_Mail",
                "BtnActivity", "OnClick_Activity",
                "BtnRank", "OnClick_Rank",
                panel.EventContent.name + "/BtnEvent", "OnClick_Event",
                panel.LobbySettingContent.name + "/BtnSettingList", "OnClick_SettingPanel",
                panel.SettingList.name + "/BtnSetting", "OnClick_Setting",
                panel.HomeContent.name + "/BtnLeave", "OnClick_Leave",
                panel.PaytableContent.name + "/BtnPaytable", "OnClick_Paytable");
        }

        /// <summary>
        /// The machine list (LobbySelectMachinePanel): the list's item (LobbySlotSource with its three machine places:
        /// one 1x1, two halves of a 2x1) and the list events wired to SetGameBox / LobbyADCarousel.SetBox; lists start empty.
        /// </summary>
        static void BuildSelectMachinePanel(GameObject root)
        {
            var panel = root.GetComponent<LobbySelectMachinePanel>();
            if (panel == null) return;
            var adScroll = panel.ADCarousel.Scroll;
            Placeholder.Fill(adScroll.scrollPoint);
            adScroll.itemCount = 0;
            panel.GameGroup.itemCount = 0;
            panel.GameGroup.itemPrefab = BuildSlotSource();
            root.AddComponent<SelectMachineWiring>();
            Button(root, "BtnExperience");
            Button(root, "BtnPlebeian");
            Wire(root, "BtnExperience", "OnClick_Experience", "BtnPlebeian", "OnClick_Plebeian");
        }

        static GameObject BuildSlotSource()
        {
            var template = Placeholder.Prefab(SlotSource);
            var source = template.GetComponent<LobbySlotSource>();
            if (source.SlotMachines.Length > 0) return template;
            var machines = new LobbySlotMachine[3];
            string[] names = { "SlotMachine", "SlotMachineHalf1", "SlotMachineHalf2" };
            for (int i = 0; i < machines.Length; i++)
            {
                var obj = Child(template, names[i]);
                machines[i] = obj.AddComponent<LobbySlotMachine>();
                Placeholder.Fill(machines[i]);
                var download = Button(machines[i].DownloadContent, "BtnDownload");
                Button(obj, "BtnRecording");
                Wire(obj,
                    machines[i].BtnInGame.name, "OnClick_InGame",
                    machines[i].DownloadContent.name + "/" + download.name, "OnClick_Download",
                    "BtnRecording", "OnClick_Recording");
            }
            source.SlotMachines = machines;
            return template;
        }

        /// <summary>The list events the panel's inspector would wire (runtime listeners are not copied by Instantiate).</summary>
        public class SelectMachineWiring : MonoBehaviour
        {
            void Awake()
            {
                var panel = GetComponent<LobbySelectMachinePanel>();
                panel.GameGroup.OnItemIndexChanged.AddListener(panel.SetGameBox);
                panel.ADCarousel.Scroll.OnItemIndexChanged.AddListener(panel.ADCarousel.SetBox);
            }
        }

        /// <summary>Buttons wired to methods of the object this sits on, as an inspector's OnClick list would be.</summary>
        public class ButtonWiring : MonoBehaviour
        {
            public string[] Paths;
            public string[] Methods;

            void Awake()
            {
                for (int i = 0; i < Paths.Length; i++)
                {
                    var target = transform.Find(Paths[i]);
                    var button = target != null ? target.GetComponent<Button>() : null;
                    if (button == null) { Debug.LogWarning("ButtonWiring: no button at " + name + "/" + Paths[i]); continue; }
                    string method = Methods[i];
                    button.onClick.AddListener(() => Call(target, method));
                }
            }

            /// <summary>
            /// Calls the method on the nearest object from the button up that has it (an item's button may call its list's panel); "Method(arg)" passes an
            /// int, or the object at that path under this one (as the component the method takes), as an inspector's argument.
            /// </summary>
            void Call(Transform button, string method)
            {
                string arg = null;
                int open = method.IndexOf('(');
                if (open > 0)
                {
                    arg = method.Substring(open + 1, method.Length - open - 2);
                    method = method.Substring(0, open);
                }
                for (var t = button; t != null; t = t.parent)
                    foreach (var c in t.GetComponents<MonoBehaviour>())
                    {
                        var m = c.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                        if (m == null || m.GetParameters().Length != (arg == null ? 0 : 1)) continue;
                        m.Invoke(c, arg == null ? new object[0] : new[] { Argument(arg, m.GetParameters()[0].ParameterType) });
                        return;
                    }
                Debug.LogWarning("ButtonWiring: no " + method + " above " + button.name);
            }

            object Argument(string arg, Type type)
            {
                int number;
                if (int.TryParse(arg, out number)) return number;
                var obj = transform.Find(arg);
                if (type == typeof(GameObject)) return obj.gameObject;
                return obj.GetComponent(type);
            }
        }

        static void Wire(GameObject obj, params string[] pathsAndMethods)
        {
            var wiring = obj.AddComponent<ButtonWiring>();
            int n = pathsAndMethods.Length / 2;
            wiring.Paths = new string[n];
            wiring.Methods = new string[n];
            for (int i = 0; i < n; i++)
            {
                wiring.Paths[i] = pathsAndMethods[2 * i];
                wiring.Methods[i] = pathsAndMethods[2 * i + 1];
            }
        }

        static GameObject Child(GameObject parent, string name)
        {
            var obj = new GameObject(name);
            obj.transform.SetParent(parent.transform, false);
            return obj;
        }

        static GameObject Button(GameObject parent, string name)
        {
            var obj = parent.transform.Find(name) != null ? parent.transform.Find(name).gameObject : Child(parent, name);
            if (obj.GetComponent<Image>() == null) obj.AddComponent<Image>();
            if (obj.GetComponent<Button>() == null) obj.AddComponent<Button>();
            return obj;
        }
            /// <summary>A prefab's parts of PanelParts: each field given what the row says it holds.</summary>
        static void BuildParts(GameObject root, string[] fieldsAndParts)
        {
            for (int i = 0; i + 1 < fieldsAndParts.Length; i += 2)
            {
                string field = fieldsAndParts[i], part = fieldsAndParts[i + 1];
                if (field == "")
                {
                    var type = Placeholder.FindBehaviourType(part);
                    if (root.GetComponent(type) == null) Placeholder.Fill(root.AddComponent(type));
                    continue;
                }
                var names = field.Split('.');
                object owner = root.GetComponents<MonoBehaviour>().FirstOrDefault(c => FieldOf(c, names[0]) != null);
                for (int n = 0; n < names.Length - 1 && owner != null; n++) owner = FieldOf(owner, names[n])?.GetValue(owner);
                var f = owner != null ? FieldOf(owner, names[names.Length - 1]) : null;
                if (f == null && part.Contains("/"))
                {
                    var prefab = Placeholder.Prefab(part);
                    prefab.name = field;
                    prefab.transform.SetParent(root.transform, false);
                    continue;
                }
                if (f == null)
                {
                    var child = root.transform.Find(field) != null ? root.transform.Find(field).gameObject : Child(root, field);
                    Placeholder.Fill(child.AddComponent(Placeholder.FindBehaviourType(part)));
                    continue;
                }
                var host = owner is Component ? ((Component)owner).gameObject : root;
                f.SetValue(owner, Part(host, f.Name, f.FieldType, part, f.GetValue(owner)));
            }
        }

        static System.Reflection.FieldInfo FieldOf(object obj, string name)
        {
            for (var t = obj.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        }

        /// <summary>The value of a field of PanelParts: array elements, a list's item and handler, a component on an object, an enum value.</summary>
        static object Part(GameObject host, string name, Type type, string part, object current)
        {
            if (type.IsEnum) return Enum.Parse(type, part);
            if (type.IsArray)
            {
                var element = type.GetElementType();
                string shared = part.Contains(":") ? part.Substring(0, part.IndexOf(':')) : null;
                if (shared != null) part = part.Substring(shared.Length + 1);
                var names = part.StartsWith("#") ? Enumerable.Range(0, int.Parse(part.Substring(1))).Select(n => name + n).ToArray() : part.Split(',');
                var array = Array.CreateInstance(element, names.Length);
                var container = typeof(UnityEngine.Object).IsAssignableFrom(element) && element != typeof(Sprite) ? Child(host, name) : null;
                var group = shared != null ? container.AddComponent(Placeholder.FindBehaviourType(shared)) : null;
                for (int n = 0; n < names.Length; n++)
                {
                    object value;
                    if (element == typeof(Sprite)) value = Placeholder.Asset(element, names[n]);
                    else if (element == typeof(GameObject)) value = Child(container, names[n]);
                    else
                    {
                        var obj = Child(container, names[n]);
                        var c = obj.AddComponent(element);
                        var groupField = group != null ? c.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).FirstOrDefault(x => x.FieldType == group.GetType()) : null;
                        if (groupField != null) groupField.SetValue(c, group);
                        if (c is MonoBehaviour) Placeholder.Fill(c);
                        value = c;
                    }
                    array.SetValue(value, n);
                }
                return array;
            }
            if (type == typeof(ScrollRectV2))
            {
                var list = (ScrollRectV2)current;
                var itemAndMethod = part.Split('>');
                Placeholder.Fill(list.scrollPoint);
                list.itemCount = 0;
                list.itemPrefab = Placeholder.Prefab(itemAndMethod[0]);
                var wiring = host.GetComponent<PartListWiring>() ?? host.AddComponent<PartListWiring>();
                wiring.Lists.Add(name);
                wiring.Methods.Add(itemAndMethod[1]);
                return list;
            }
            if (type == typeof(GameObject) && part.Contains("/")) return Placeholder.Prefab(part);
            if (typeof(Component).IsAssignableFrom(type))
            {
                Child(((Component)current).gameObject, part);
                return current;
            }
            if (type == typeof(GameObject))
            {
                var obj = (GameObject)current;
                var c = obj.AddComponent(Placeholder.FindBehaviourType(part));
                Placeholder.Fill(c);
                return obj;
            }
            return current;
        }

        /// <summary>The list events the panel's inspector would wire: each shown item handed to the panel's method (runtime listeners are not copied by Instantiate).</summary>
        public class PartListWiring : MonoBehaviour
        {
            public System.Collections.Generic.List<string> Lists = new System.Collections.Generic.List<string>();
            public System.Collections.Generic.List<string> Methods = new System.Collections.Generic.List<string>();

            void Awake()
            {
                for (int i = 0; i < Lists.Count; i++)
                {
                    var panel = GetComponents<MonoBehaviour>().First(c => FieldOf(c, Lists[i]) != null);
                    var list = (ScrollRectV2)FieldOf(panel, Lists[i]).GetValue(panel);
                    var method = panel.GetType().GetMethod(Methods[i]);
                    list.OnItemIndexChanged.AddListener((index, item) => method.Invoke(panel, new object[] { index, item }));
                }
            }
        }
}
}
