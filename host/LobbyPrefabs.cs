// The start: what the lobby's prefabs would hold beyond their inspector fields (the placeholders fill those with blank
// objects): the top bar's buttons, the machine list's item and the wiring their inspectors would hold. No game logic.
using System;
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
        const string DailyAwardPanel = "Lobby/UI/LobbyDailyAwardPanel";
        const string WheelAwardPanel = "Lobby/UI/LobbyWheelAwardPanel";
        const string LobbyBottomPanel = "Lobby/UI/LobbyBottomPanel";
        const string ItemDividObject = "prefabs/Effect/ItemDividObject";
        const string ItemDividEnd = "prefabs/Effect/ItemDividEnd";

        /// <summary>
        /// The panels whose prefab holds only buttons wired to the panel's own methods: prefab path → pairs of a button's
        /// path under the panel (parents made as needed) and the method its inspector's OnClick list names.
        /// </summary>
        static readonly System.Collections.Generic.Dictionary<string, string[]> PanelButtons = new System.Collections.Generic.Dictionary<string, string[]>
        {
            // awards, out of coins (p17)
            [DailyAwardPanel] = new[] { "BtnCancel", "OnClick_Cancel" },
            [WheelAwardPanel] = new[] { "skipBtn", "OnClick_Skip" },
            ["prefabs/UI/ObtainItemPanel"] = new[] { "DefaultBtn", "OnClick_Enter_Default", "SecBtn", "OnClick_Enter_Ex" },
            ["prefabs/UI/RewardPanel/ResurrectRewardPanel"] = new[] { "BtnEnter", "OnClick_Enter", "BtnCancel", "OnClick_Cancel" },
            ["prefabs/UI/RewardPanel/RatingRewardPanel"] = new[] { "BtnEnter", "OnClick_Enter", "BtnCancel", "OnClick_Cancel" },
            ["prefabs/UI/RewardPanel/FirstPurchaseRewardPanel"] = new[] { "BtnEnter", "OnClick_Enter", "BtnCancel", "OnClick_Cancel" },
            ["prefabs/UI/RewardPanel/FacebookRewardPanel"] = new[] { "BtnEnter", "OnClick_Enter", "BtnCancel", "OnClick_Cancel" },
        };

        /// <summary>Builds the content of a lobby prefab placeholder; false if the path is not one of them.</summary>
        public static bool Build(string path, GameObject template)
        {
            switch (path)
            {
                case TopBarPanel: BuildTopBar(template); return true;
                case SelectMachinePanel: BuildSelectMachinePanel(template); return true;
                case DailyAwardPanel: BuildDailyAwardPanel(template); goto default;
                case WheelAwardPanel: BuildWheelAwardPanel(template); goto default;
                case LobbyBottomPanel: BuildAwardObjs(template); return true;
                case ItemDividObject: BuildItemFly(Child(template, "Path"), true); return true;
                case ItemDividEnd: BuildItemFly(template, false); Child(template, "DividEnd_P"); return true;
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
            /// <summary>The daily award panel: the day's item it copies six times (SourceAwardObj) carries LobbyDailyAwardObj.</summary>
        static void BuildDailyAwardPanel(GameObject root)
        {
            var panel = root.GetComponent<LobbyDailyAwardPanel>();
            if (panel != null && panel.SourceAwardObj.GetComponent<LobbyDailyAwardObj>() == null)
                Placeholder.Fill(panel.SourceAwardObj.AddComponent<LobbyDailyAwardObj>());
        }

        /// <summary>
        /// The wheel award panel: 16 zones, the wheel's body it rotates, the pointer's shadow, the 16 zones' money texts and
        /// the bonus line it copies three times (LobbyWheelAwardBonusObj); its getMoneyBtn the panel wires itself.
        /// </summary>
        static void BuildWheelAwardPanel(GameObject root)
        {
            var panel = root.GetComponent<LobbyWheelAwardPanel>();
            if (panel == null || panel.wheelMoneyGroup.transform.childCount > 0) return;
            panel.areaCount = 16;
            panel.wheel.AddComponent<Rigidbody2D>();
            Child(panel.wheelContent, "Pointer_Shadow");
            for (int i = 0; i < 16; i++) Child(panel.wheelMoneyGroup, "Zone" + (i + 1)).AddComponent<Text>();
            var bonus = panel.sourceBonusObjPrefab.AddComponent<LobbyWheelAwardBonusObj>();
            Placeholder.Fill(bonus);
            Child(bonus.btn.gameObject, "Groups");   // SimpleButton looks its graphics up there
        }

        /// <summary>
        /// What the lobby's bottom bar holds besides its announcement list: the award buttons (daily, wheel, online, watch-ad:
        /// Announcement*Obj, their button wired to their OnClick) and the hourly award (LobbyBottomPanel_HourAward), with the
        /// timer texts their code looks up.
        /// </summary>
        static void BuildAwardObjs(GameObject root)
        {
            if (root.transform.Find("AwardGroup") != null) return;
            var group = Child(root, "AwardGroup");
            foreach (var type in new[] { typeof(AnnouncementDailyAwardObj), typeof(AnnouncementWheelAwardObj), typeof(AnnouncementOnlineAwardObj), typeof(AnnouncementWatchAdObj), typeof(LobbyBottomPanel_HourAward) })
            {
                var obj = Child(group, type.Name);
                var award = (MonoBehaviour)obj.AddComponent(type);
                if (award is AnnouncementOnlineAwardObj online) online.UIRemind = new[] { Child(obj, "UIRemind1"), Child(obj, "UIRemind2"), Child(obj, "UIRemind3") };
                var timeField = type.GetField("UITime");
                if (timeField != null && timeField.FieldType == typeof(Text))
                    timeField.SetValue(award, Child(Child(obj, "Time"), "UITime").AddComponent<Text>());   // shown and hidden through its parent
                Placeholder.Fill(award);
                var time = timeField?.GetValue(award) as GameObject;
                if (time != null) Child(time, "TextTimer").AddComponent<Text>();
                string button = award is AnnouncementWatchAdObj ? "BtnAd" : "Btn";
                Button(obj, button);
                Wire(obj, button, "OnClick");
            }
        }
            /// <summary>The flying pieces of a reward (EffectItemFly): one child per resource type, named by its number, on an animated path.</summary>
        static void BuildItemFly(GameObject path, bool animated)
        {
            if (animated) path.AddComponent<Animator>();
            foreach (int type in Enum.GetValues(typeof(ResourceItemType))) Child(path, type.ToString());
        }
    }
}
