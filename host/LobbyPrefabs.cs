// The start: what the lobby's prefabs would hold beyond their inspector fields (the placeholders fill those with blank
// objects): the top bar's buttons, the machine list's item and the wiring their inspectors would hold. No game logic.
using System;
using System.Reflection;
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
        const string GiftItemListObj = "prefabs/UI/Gift/GiftItemListObj";

        /// <summary>
        /// The panels whose prefab holds only buttons wired to the panel's own methods: prefab path → pairs of a button's
        /// path under the panel (parents made as needed) and the method its inspector's OnClick list names.
        /// </summary>
        static readonly System.Collections.Generic.Dictionary<string, string[]> PanelButtons = new System.Collections.Generic.Dictionary<string, string[]>
        {
            // friends and the gift store (issue 19); a tab panel's parts are named "<panel folder>/<part's class>"
            ["Lobby/UI/LobbyBottomPanel"] = new[] { "BtnGift", "OnClick_Gift" },
            ["Lobby/UI/AnnouncementObj/AnnouncementCommunityObj"] = new[] { "BtnCommunity", "OnClick" },
            ["prefabs/UI/FriendPanel/FriendPanel"] = new[] { "BtnCancel", "OnClick_Cancel" },
            ["prefabs/UI/FriendPanel/FriendListPanel"] = new[] { "BtnSearch", "OnClick_Search" },
            ["prefabs/UI/FriendPanel/FriendFBListPanel"] = new[] { "BindContent/BtnFBBind", "OnClick_FBBind", "InviContent/BtnFBInvi", "OnClick_FBInvi",
                "InviContent/BtnUpdateFB", "OnClick_UpdateFB", "BtnFBGift", "OnClick_FBGift" },
            ["prefabs/UI/FriendPanel/FriendListObj"] = new[] { "BtnMain", "OnClick_Main", "BtnHead", "OnClick_Head" },
            ["prefabs/UI/FriendPanel/FriendCheckObj"] = new[] { "BtnMain", "OnClick_Main", "BtnHead", "OnClick_Head", "BtnOK", "OnClick_OK", "BtnNO", "OnClick_NO" },
            ["prefabs/UI/FriendPanel/FriendInfoPanel"] = new[] { "BtnAdd", "OnClick_Add", "BtnRemove", "OnClick_Remove", "BtnCancel", "OnClick_Cancel" },
            ["prefabs/UI/FriendPanel/FriendFBGiftPanel"] = new[] { "BtnGet", "OnClick_Get", "BtnCancel", "OnClick_Cancel" },
            ["prefabs/UI/Gift/GiftPanel"] = new[] { "BtnCancel", "OnClick_Cancel" },
            ["prefabs/UI/Gift/GiftItemListSubObj"] = new[] { "BtnExchange", "OnClick_Exchange" },
        };

        /// <summary>
        /// The panels of tabs (their _subPanels: a SubPanelType, its TabButton and its sub-panel): prefab path → pairs of a
        /// SubPanelType name and the sub-panel's class. A sub-panel's buttons are its PanelButtons row, its list's item is in ListItems.
        /// </summary>
        static readonly System.Collections.Generic.Dictionary<string, string[]> TabPanels = new System.Collections.Generic.Dictionary<string, string[]>
        {
            ["prefabs/UI/FriendPanel/FriendPanel"] = new[] { "List", "FriendListPanel", "FBList", "FriendFBListPanel", "Invite", "FriendInvitePanel", "Check", "FriendCheckPanel" },
            ["prefabs/UI/Gift/GiftPanel"] = new[] { "Item", "GiftItemPanel", "Record", "GiftRecordPanel" },
        };

        /// <summary>The sub-panels holding a list (ScrollRectV2 List, items set by their SetBox): class → the prefab path of the list's item.</summary>
        static readonly System.Collections.Generic.Dictionary<string, string> ListItems = new System.Collections.Generic.Dictionary<string, string>
        {
            ["FriendListPanel"] = "prefabs/UI/FriendPanel/FriendListObj",
            ["FriendFBListPanel"] = "prefabs/UI/FriendPanel/FriendListObj",
            ["FriendCheckPanel"] = "prefabs/UI/FriendPanel/FriendCheckObj",
            ["GiftItemPanel"] = GiftItemListObj,
            ["GiftRecordPanel"] = "prefabs/UI/Gift/GiftRecordListObj",
        };

        /// <summary>Builds the content of a lobby prefab placeholder; false if the path is not one of them.</summary>
        public static bool Build(string path, GameObject template)
        {
            switch (path)
            {
                case TopBarPanel: BuildTopBar(template); return true;
                case SelectMachinePanel: BuildSelectMachinePanel(template); return true;
                case "prefabs/UI/FriendPanel/FriendPanel": case "prefabs/UI/Gift/GiftPanel": BuildTabPanel(template, path); return true;
                case GiftItemListObj: BuildGiftItemList(template); return true;
                default:
                    string[] buttons;
                    if (!PanelButtons.TryGetValue(path, out buttons)) return false;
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
                    button.onClick.AddListener(() => gameObject.SendMessage(method));
                }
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

        /// <summary>
        /// A panel of TabPanels: a TabButton (in one group) and a sub-panel for each of its rows, held in its _subPanels, and
        /// the wiring their inspectors would hold (TabWiring). The wiring goes first on the object, to be awake before the
        /// panel's Awake hides it (UIPanel.Awake) and its ReadyShow turns a tab on.
        /// </summary>
        static void BuildTabPanel(GameObject root, string path)
        {
            var blank = root.GetComponent<UIPanel>();
            UnityEngine.Object.DestroyImmediate(blank);
            root.AddComponent<TabWiring>();
            var panel = (UIPanel)root.AddComponent(blank.GetType());
            for (var k = blank.GetType(); k.Assembly != typeof(MonoBehaviour).Assembly; k = k.BaseType)
                foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(panel, f.GetValue(blank));
            string[] rows = TabPanels[path], buttons;
            if (PanelButtons.TryGetValue(path, out buttons)) BuildButtons(root, buttons);
            string folder = path.Substring(0, path.LastIndexOf('/') + 1);
            var field = panel.GetType().GetField("_subPanels", BindingFlags.Instance | BindingFlags.NonPublic);
            var subs = Array.CreateInstance(field.FieldType.GetElementType(), rows.Length / 2);
            var group = root.AddComponent<Cyrevio.UI.TabButtonGroup>();
            for (int i = 0; i < rows.Length; i += 2)
            {
                var tab = Child(root, "Tab" + rows[i]).AddComponent<Cyrevio.UI.TabButton>();
                tab.Group = group;
                Placeholder.Fill(tab);
                var sub = Child(root, rows[i + 1]);
                var part = sub.AddComponent(Placeholder.FindBehaviourType(rows[i + 1]));
                Placeholder.Fill(part);
                if (PanelButtons.TryGetValue(folder + rows[i + 1], out buttons)) BuildButtons(sub, buttons);
                string item;
                if (ListItems.TryGetValue(rows[i + 1], out item))
                {
                    var list = (ScrollRectV2)part.GetType().GetField("List").GetValue(part);
                    list.itemPrefab = Placeholder.Prefab(item);
                    list.itemCount = 0;
                }
                object s = Activator.CreateInstance(subs.GetType().GetElementType());
                var type = s.GetType().GetField("Type");
                type.SetValue(s, Enum.Parse(type.FieldType, rows[i]));
                s.GetType().GetField("Button").SetValue(s, tab);
                s.GetType().GetField("Panel").SetValue(s, part);
                subs.SetValue(s, i / 2);
            }
            field.SetValue(panel, subs);
        }

        /// <summary>A row of the gift store's list (GiftItemListObj): four places, each given a GiftItemListSubObj in its Awake.</summary>
        static void BuildGiftItemList(GameObject root)
        {
            var row = root.GetComponent<global::GiftItemListObj>();
            UnityEngine.Object.DestroyImmediate(row.SourceSubObj);   // the blank the placeholder gave the field
            row.SourceSubObj = Placeholder.Prefab("prefabs/UI/Gift/GiftItemListSubObj");
            row.ContentSubObjs = new GameObject[4];
            for (int i = 0; i < row.ContentSubObjs.Length; i++) row.ContentSubObjs[i] = Child(root, "Content" + i);
        }

        /// <summary>
        /// What a tab panel's inspector wires: each tab's OnValueChanged (turned on: the panel's OnClick_ChangeType with the
        /// tab) and each sub-panel's list event (an item shown is set by the sub-panel's SetBox).
        /// </summary>
        public class TabWiring : MonoBehaviour
        {
            void Awake()
            {
                var panel = GetComponent<UIPanel>();
                foreach (var s in (Array)panel.GetType().GetField("_subPanels", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel))
                {
                    var tab = (Cyrevio.UI.TabButton)s.GetType().GetField("Button").GetValue(s);
                    tab.OnValueChanged.AddListener(on => { if (on) gameObject.SendMessage("OnClick_ChangeType", tab); });
                    var part = (MonoBehaviour)s.GetType().GetField("Panel").GetValue(s);
                    var setBox = part.GetType().GetMethod("SetBox", new[] { typeof(int), typeof(GameObject) });
                    var list = part.GetType().GetField("List");
                    if (setBox != null && list != null)
                        ((ScrollRectV2)list.GetValue(part)).OnItemIndexChanged.AddListener((i, go) => setBox.Invoke(part, new object[] { i, go }));
                }
            }
        }
    }
}
