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

        /// <summary>
        /// The panels whose prefab holds only buttons wired to the panel's own methods: prefab path → pairs of a button's
        /// path under the panel (parents made as needed) and the method its inspector's OnClick list names.
        /// </summary>
        static readonly System.Collections.Generic.Dictionary<string, string[]> PanelButtons = new System.Collections.Generic.Dictionary<string, string[]>
        {
            // mail, announcements and the marquee ("" is the prefab's own object)
            ["prefabs/UI/Mail/MailPanel"] = new[] { "BtnCancel", "OnClick_Cancel", "BtnReward", "OnClick_Reward", "BtnDelete", "OnClick_Delete" },
            [MailItem] = new[] { "", "OnClick" },
            [AnnouncementListItem] = new[] { "Details_Btn", "OnClick_Details" },
            ["Lobby/UI/LobbyAnnouncementListPanel"] = new[] { "BtnClose", "OnClick_Close" },
            ["Lobby/UI/LobbyAnnouncementPanel"] = new[] { "BtnEnter", "OnClick_Enter", "BtnCancel", "OnClick_Cancel", "BtnNext", "OnClick_Next", "BtnPrevious", "OnClick_Previous" },
            ["Lobby/UI/LobbyAnnouncementPanel_Portrait"] = new[] { "BtnEnter", "OnClick_Enter", "BtnCancel", "OnClick_Cancel", "BtnNext", "OnClick_Next", "BtnPrevious", "OnClick_Previous" },
            [CarouselItem] = new[] { "", "OnClick" },
            ["Lobby/UI/AnnouncementObj/AnnouncementPaymentObj"] = new[] { "", "OnClick" },
            ["Lobby/UI/AnnouncementObj/AnnouncementRankObj"] = new[] { "", "OnClick" },
            ["Lobby/UI/AnnouncementObj/AnnouncementStampAlbumObj"] = new[] { "", "OnClick" },
            ["Lobby/UI/AnnouncementObj/AnnouncementCommunityObj"] = new[] { "", "OnClick" },
            ["Lobby/UI/AnnouncementObj/AnnouncementMailObj"] = new[] { "", "OnClick" },
            ["Lobby/UI/AnnouncementObj/AnnouncementVipObj"] = new[] { "", "OnClick" },
            // bonus stamps
            [StampsMainPanel] = new[] { "BtnCancel", "OnClick_Cancel", "BtnBonusStamps", "OnClick_BonusStamps", "BtnAward", "OnClick_Award", "BtnStampBook", "OnClick_StampBook", "BtnRule", "OnClick_Rule", "PreBtn_top", "OnClick_Pre", "NextBtn_top", "OnClick_Next" },
            [StampsBookItem] = new[] { "", "OnClick_Book" },
            ["prefabs/UI/BonusStamp/BonusStampsPagePanel"] = new[] { "BackBtn", "OnClick_return", "PreBtn", "OnClick_PrePage", "NextBtn", "OnClick_NextPage", "BonusContent", "OnClick_bonus" },
        };

        /// <summary>Builds the content of a lobby prefab placeholder; false if the path is not one of them.</summary>
        public static bool Build(string path, GameObject template)
        {
            switch (path)
            {
                case TopBarPanel: BuildTopBar(template); return true;
                case SelectMachinePanel: BuildSelectMachinePanel(template); return true;
                case StampObj: BuildStampObj(template); return true;
                default:
                    bool lists = BuildLists(path, template);
                    string[] buttons;
                    if (!PanelButtons.TryGetValue(path, out buttons)) return lists;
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
            adScroll.itemPrefab = Placeholder.Prefab(CarouselItem);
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
            Button(source.ADScroller.gameObject, "");
            Wire(source.ADScroller.gameObject, "", "OnClick");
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

        const string MailItem = "prefabs/UI/Mail/MailObj";
        const string AnnouncementListItem = "Lobby/UI/LobbyAnnouncementListObj";
        const string CarouselItem = "Lobby/UI/LobbySelectMachine/SourceCarouselItem";
        const string StampsMainPanel = "prefabs/UI/BonusStamp/BonusStampsMainPanel";
        const string StampsBookItem = "prefabs/UI/BonusStamp/BonusStampsBookObj";

        /// <summary>
        /// The lists (ScrollRectV2 fields) a panel's code fills: prefab path → triples of the list's field, the panel method
        /// its OnItemIndexChanged event calls and the item prefab's path (the item's buttons come from PanelButtons).
        /// </summary>
        static readonly System.Collections.Generic.Dictionary<string, string[]> PanelLists = new System.Collections.Generic.Dictionary<string, string[]>
        {
            ["prefabs/UI/Mail/MailPanel"] = new[] { "MailList", "SetMailBox", MailItem, "AwardList", "SetAwardBox", "prefabs/UI/Mail/MailAwardObj" },
            ["Lobby/UI/LobbyAnnouncementListPanel"] = new[] { "List", "SetBox", AnnouncementListItem },
            [StampsMainPanel] = new[] { "List", "SetBox", StampsBookItem },
        };

        /// <summary>A panel of PanelLists: each list's item prefab, its event wired at Awake; what else the panel's code reads.</summary>
        static bool BuildLists(string path, GameObject root)
        {
            string[] lists;
            if (!PanelLists.TryGetValue(path, out lists)) return false;
            var panel = root.GetComponent<UIPanel>();
            for (int i = 0; i < lists.Length; i += 3)
            {
                var item = Placeholder.Prefab(lists[i + 2]);
                foreach (var button in item.GetComponentsInChildren<SimpleButton>(true))   // SimpleButton.ReBind reads its Groups
                    if (button.transform.Find("Groups") == null) Child(button.gameObject, "Groups");
                ((ScrollRectV2)panel.GetType().GetField(lists[i]).GetValue(panel)).itemPrefab = item;
            }
            root.AddComponent<ListWiring>().Lists = lists;
            var mail = panel as MailPanel;
            if (mail != null)
            {
                Child(mail.BtnReward.gameObject, "Text").AddComponent<Text>();   // the reward button's label
                mail.MailContentScroll.content = (RectTransform)Child(mail.MailContentScroll.gameObject, "Content").transform;
            }
            var bulletin = panel as LobbyAnnouncementListPanel;
            if (bulletin != null)   // the two tabs: activities, notices (TabClick(1), TabClick(2))
            {
                bulletin.TabButtons = new Cyrevio.UI.TabButton[2];
                var group = Child(root, "Tabs").AddComponent<Cyrevio.UI.TabButtonGroup>();
                for (int t = 0; t < 2; t++)
                {
                    var tab = Child(group.gameObject, "Tab" + (t + 1)).AddComponent<Cyrevio.UI.TabButton>();
                    tab.Group = group;
                    Placeholder.Fill(tab);
                    tab.NormalButton.gameObject.AddComponent<Image>();
                    bulletin.TabButtons[t] = tab;
                }
            }
            return true;
        }

        /// <summary>The list events and tab buttons of a PanelLists panel, as its inspector would wire them.</summary>
        public class ListWiring : MonoBehaviour
        {
            public string[] Lists;

            void Awake()
            {
                var panel = GetComponent<UIPanel>();
                for (int i = 0; i < Lists.Length; i += 3)
                {
                    var list = (ScrollRectV2)panel.GetType().GetField(Lists[i]).GetValue(panel);
                    var method = panel.GetType().GetMethod(Lists[i + 1]);
                    list.OnItemIndexChanged.AddListener((index, go) => method.Invoke(panel, new object[] { index, go }));
                }
                var bulletin = panel as LobbyAnnouncementListPanel;
                if (bulletin == null) return;
                for (int t = 0; t < bulletin.TabButtons.Length; t++)
                {
                    int idx = t + 1;
                    bulletin.TabButtons[t].NormalButton.onClick.AddListener(() => bulletin.TabClick(idx));
                }
            }
        }
    
        const string StampObj = "prefabs/UI/BonusStamp/BonusStampObj";

        /// <summary>BonusStampObj, a stamp of an album page: its ticket (BonusStampsTicketObj) is a button that shows the stamp.</summary>
        static void BuildStampObj(GameObject root)
        {
            var ticket = Button(root, "Ticket");
            Placeholder.Fill(ticket.AddComponent<BonusStampsTicketObj>());
            Wire(ticket, "", "OnClick_Stamp");
        }
    }
}
