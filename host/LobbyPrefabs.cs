// The start: what the lobby's prefabs would hold beyond their inspector fields (the placeholders fill those with blank
// objects): the top bar's buttons, the machine list's item and the wiring their inspectors would hold. No game logic.
using System;
using System.Reflection;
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
        const string PhoneInputPanel = "prefabs/UI/Register/PhoneInputPanel";
        const string DailyAwardPanel = "Lobby/UI/LobbyDailyAwardPanel";
        const string WheelAwardPanel = "Lobby/UI/LobbyWheelAwardPanel";
        const string LobbyBottomPanel = "Lobby/UI/LobbyBottomPanel";
        const string GoldenWheelPanel = "Lobby/UI/LobbyGoldenWheelPanel";
        const string ItemDividObject = "prefabs/Effect/ItemDividObject";
        const string ItemDividEnd = "prefabs/Effect/ItemDividEnd";
        const string GiftItemListObj = "prefabs/UI/Gift/GiftItemListObj";

        /// <summary>
        /// The panels whose prefab holds only buttons wired to the panel's own methods: prefab path → pairs of a button's
        /// path under the panel (parents made as needed) and the method its inspector's OnClick list names.
        /// </summary>
        static readonly System.Collections.Generic.Dictionary<string, string[]> PanelButtons = new System.Collections.Generic.Dictionary<string, string[]>
        {
            // shop, deals and VIP
            ["prefabs/UI/Deal/DealPanel"] = new[] { "BtnBuy", "OnClick_Enter", "BtnCancel", "OnClick_Cancel" },
            ["prefabs/UI/TopBar/TopBarTipPanel"] = new[] { "BtnShop", "OnClick" },
            ["prefabs/UI/Register/FullMemberExplainPanel"] = new[] { "BtnCancel", "OnClick_Cancel", "BtnBindPhone", "OnClick_BindPhone", "BtnFirstPurchase", "OnClick_FirstPurchase" },
            // sign in, register and bind accounts; settings (a TabButton or Dropdown at a path: its value event calls the method)
            ["prefabs/UI/Login/LoginSignInPanel"] = new[] { "BtnMail", "OnClick_Mail", "BtnFacebook", "OnClick_Facebook", "BtnPhone", "OnClick_Phone", "BtnAccount", "OnClick_Account", "BtnCancel", "OnClick_Cancel" },
            ["prefabs/UI/Register/MailInputPanel"] = new[] { "SendDataContent/BtnSend", "OnClick_SendData", "SendVerifyContent/BtnVerify", "OnClick_SendVerify", "BtnCancel", "OnClick_Cancel" },
            ["prefabs/UI/Register/PhoneInputPanel"] = new[] { "SendDataContent/BtnSend", "OnClick_SendData", "SendVerifyContent/BtnVerify", "OnClick_SendVerify", "ResendBtn", "OnClick_Resend", "BtnSelectCountryCode", "OnClick_SelectCountryCode", "BtnCancel", "OnClick_Cancel" },
            ["prefabs/UI/Register/CustomAccountInputPanel"] = new[] { "BtnSend", "OnClick_SendData", "BtnCancel", "OnClick_Cancel" },
            ["prefabs/UI/Register/RegisterExplainPanel"] = new[] { "BtnEnter", "OnClick_Enter", "BtnCancel", "OnClick_Cancel" },
            ["prefabs/UI/Register/RegisterTipsPanel"] = new[] { "BtnMailRegister", "OnClick_MailRegister", "BtnFbRegister", "OnClick_FbRegister", "BtnPhoneRegister", "OnClick_PhoneRegister", "BtnCancel", "OnClick_Cancel" },
            ["prefabs/UI/RewardPanel/PhoneRewardPanel"] = new[] { "BtnEnter", "OnClick_Enter", "BtnCancel", "OnClick_Cancel", "FullMemberDeclarationObj", "OnClick_FullMemberDeclaration" },
            ["prefabs/UI/RewardPanel/FacebookRewardPanel"] = new[] { "BtnEnter", "OnClick_Enter", "BtnCancel", "OnClick_Cancel" },
            ["prefabs/UI/SettingPanel"] = new[] { "BtnFBRegister", "OnClick_FbRegister", "BtnMailRegister", "OnClick_MailRegister", "BtnPhoneRegister", "OnClick_PhoneRegister",
                "BtnCAccountRegister", "OnClick_CustomAccountRegister", "BtnMusic", "OnClick_Music", "BtnSound", "OnClick_Sound", "BtnOnlineReward", "OnClick_OnlineReward",
                "Dropdown_Language", "OnClick_SwatchLanguage", "BtnReport", "OnClick_Report", "BtnFanpage", "OnClick_Fanpage", "BtnLogout", "OnClick_Logout", "BtnCancel", "OnClick_Cancel" },
            // mail, announcements and the marquee ("" is the prefab's own object)
            ["prefabs/UI/Mail/MailPanel"] = new[] { "BtnCancel", "OnClick_Cancel", "ContentAward/BtnReward", "OnClick_Reward", "BtnDelete", "OnClick_Delete" },
            [MailItem] = new[] { "", "OnClick" },
            [AnnouncementListItem] = new[] { "Details_Btn", "OnClick_Details" },
            ["Lobby/UI/LobbyAnnouncementListPanel"] = new[] { "BtnClose", "OnClick_Close" },
            ["Lobby/UI/LobbyAnnouncementPanel"] = new[] { "CommonContent/BtnEnter", "OnClick_Enter", "BtnCancel", "OnClick_Cancel", "BtnNext", "OnClick_Next", "BtnPrevious", "OnClick_Previous" },
            ["Lobby/UI/LobbyAnnouncementPanel_Portrait"] = new[] { "CommonContent/BtnEnter", "OnClick_Enter", "BtnCancel", "OnClick_Cancel", "BtnNext", "OnClick_Next", "BtnPrevious", "OnClick_Previous" },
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
            [StampsCompletePanel] = new[] { "BtnOK", "OnClick_Comple(false)" },
            [StampsPackagePanel] = new[] { "BtnOpen", "OnClick_BonusPackage", "BtnCancel", "OnClick_Cancel" },
            [StampsGetPanel] = Enumerable.Range(0, 10).SelectMany(i => new[] { "StampObjs/StampObjs" + i, "OnClick_Stamp" }).Concat(new[] { "Button", "OnClick_OK" }).ToArray(),
            // popularize (FriendPanel's tabs PopularizeCode, PopularizeSystem, GetBonusList)
            ["prefabs/UI/FriendPanel/PopularizeCodePanel"] = new[] { "BtnSendCode", "OnClick_SendCode", "BtnPhoneBind", "OnClick_PhoneBind" },
            ["prefabs/UI/FriendPanel/PopularizeSystemPanel"] = new[] { "BtnGetPoint", "OnClick_GetAllPoint", "BtnSearch", "OnClick_Search", "BtnHelp", "OnClick_Help", "BtnShare", "OnClick_Share" },
            ["prefabs/UI/FriendPanel/PopularizeMemberListObj"] = new[] { "BtnHead", "OnClick_Head" },
            ["prefabs/UI/FriendPanel/PopularizeHelp"] = new[] { "BtnClose", "OnClickClose" },
            ["prefabs/UI/FriendPanel/PopularizeSystemHelpPanel"] = new[] { "BtnCancel", "OnClick_Cancel" },
            // awards, out of coins
            [DailyAwardPanel] = new[] { "BtnCancel", "OnClick_Cancel" },
            [WheelAwardPanel] = new[] { "skipBtn", "OnClick_Skip" },
            ["prefabs/UI/ObtainItemPanel"] = new[] { "DefaultBtn", "OnClick_Enter_Default", "SecBtn", "OnClick_Enter_Ex" },
            ["prefabs/UI/RewardPanel/ResurrectRewardPanel"] = new[] { "BtnEnter", "OnClick_Enter", "BtnCancel", "OnClick_Cancel" },
            ["prefabs/UI/RewardPanel/RatingRewardPanel"] = new[] { "BtnEnter", "OnClick_Enter", "BtnCancel", "OnClick_Cancel" },
            ["prefabs/UI/RewardPanel/FirstPurchaseRewardPanel"] = new[] { "BtnEnter", "OnClick_Enter", "BtnCancel", "OnClick_Cancel" },
            ["prefabs/UI/RewardPanel/FacebookRewardPanel"] = new[] { "BtnEnter", "OnClick_Enter", "BtnCancel", "OnClick_Cancel" },
            // friends and the gift store; a tab panel's parts are named "<panel folder>/<part's class>"
            ["Lobby/UI/LobbyBottomPanel"] = new[] { "BtnGift", "OnClick_Gift" },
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
            // machine 55's full collection page: its start button (the gold cash game)
            ["Slot/UI/SlotCollectPanel_2"] = new[] { "BtnStart", "OnClickStart" },
        };

        /// <summary>
        /// The panels of tabs (their _subPanels: a SubPanelType, its TabButton and its sub-panel): prefab path → pairs of a
        /// SubPanelType name and the sub-panel's class. A sub-panel's buttons are its PanelButtons row, its list's item is in ListItems.
        /// </summary>
        static readonly System.Collections.Generic.Dictionary<string, string[]> TabPanels = new System.Collections.Generic.Dictionary<string, string[]>
        {
            ["prefabs/UI/FriendPanel/FriendPanel"] = new[] { "List", "FriendListPanel", "FBList", "FriendFBListPanel", "Invite", "FriendInvitePanel", "Check", "FriendCheckPanel",
                "PopularizeCode", "PopularizeCodePanel", "PopularizeSystem", "PopularizeSystemPanel", "GetBonusList", "GetBonusListPanel" },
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
            ["PopularizeSystemPanel"] = "prefabs/UI/FriendPanel/PopularizeMemberListObj",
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
            // bonus stamps (prefabs not named after their class) and popularize
            [StampsCompletePanel] = new[] { "", "BonusStampCompletePanel", "ImagObjAry", "#2" },
            [StampsPackagePanel] = new[] { "", "BonusStampPackagePanel" },
            [StampsGetPanel] = new[] { "", "BonusStampGetPanel", "StampObjs", "#10" },
            ["prefabs/UI/BonusStamp/BonusStampSource"] = new[] { "", "BonusStampSymbolSource", "Symbols", "#6" },
            ["prefabs/UI/FriendPanel/PopularizeCodePanel"] = new[] { "forAndroid", "#1", "forIOS", "#1", "UITimer", "#2", "UIInputCode", "#2" },
            ["prefabs/UI/FriendPanel/GetBonusListPanel"] = new[] { "Fullmebmer", "#1", "Expmember", "#1" },
            ["prefabs/UI/FriendPanel/PopularizeHelp"] = new[] { "", "PopularizeSystemHelp" },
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
                case StampObj: BuildStampObj(template); return true;
                case PaymentPanelPath: BuildPaymentPanel(template); return true;
                case VipBenefitPanelPath: BuildVipBenefitPanel(template); return true;
                case PhoneInputPanel: BuildButtons(template, PanelButtons[path]); BuildCountryCodes(template); return true;
                case DailyAwardPanel: BuildDailyAwardPanel(template); goto default;
                case WheelAwardPanel: BuildWheelAwardPanel(template); goto default;
                case GoldenWheelPanel: BuildGoldenWheelPanel(template); return true;
                case LobbyBottomPanel: BuildAwardObjs(template); goto default;
                case ItemDividObject: BuildItemFly(Child(template, "Path"), true); return true;
                case ItemDividEnd: BuildItemFly(template, false); Child(template, "DividEnd_P"); return true;
                case "prefabs/UI/FriendPanel/FriendPanel": case "prefabs/UI/Gift/GiftPanel": BuildTabPanel(template, path); return true;
                case GiftItemListObj: BuildGiftItemList(template); return true;
                default:
                    bool lists = BuildLists(path, template);
                    string[] buttons;
                    if (!PanelButtons.TryGetValue(path, out buttons)) return lists || hasParts;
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
                var last = parent.transform.Find(names[names.Length - 1]);
                var tab = last != null ? last.GetComponent<Cyrevio.UI.TabButton>() : null;
                if (tab != null && tab.Group != null)   // a switch of its own: the placeholder's blank group would keep it from turning off
                {
                    var group = tab.Group.gameObject;
                    tab.Group = null;
                    UnityEngine.Object.DestroyImmediate(group, true);
                }
                if (last == null || last.GetComponent<Selectable>() == null && tab == null) Button(parent, names[names.Length - 1]);
                if (last != null && last.GetComponent<SimpleButton>() != null && last.Find("Groups") == null) Child(last.gameObject, "Groups");   // SimpleButton looks it up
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
                    string method = Methods[i];
                    var tab = target != null ? target.GetComponent<Cyrevio.UI.TabButton>() : null;
                    var dropdown = target != null ? target.GetComponent<Dropdown>() : null;
                    if (tab != null) { tab.OnValueChanged.AddListener(v => gameObject.SendMessage(method, v)); continue; }
                    if (dropdown != null) { dropdown.onValueChanged.AddListener(v => gameObject.SendMessage(method, v)); continue; }
                    var button = target != null ? target.GetComponent<Button>() : null;
                    if (button == null) { Debug.LogWarning("ButtonWiring: no button at " + name + "/" + Paths[i]); continue; }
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
                if (type == typeof(bool)) return arg == "true";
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

        #region Shop and VIP
        const string PaymentPanelPath = "prefabs/UI/Payment/PaymentPanel";
        const string VipBenefitPanelPath = "prefabs/UI/VIP/VIPExclusiveBenefitPanel ";   // as UIRequest_VIPExclusiveBenefitPanel names it

        /// <summary>
        /// The shop (PaymentPanel): its pages with their tabs (coins, month cards, and the VIP table: a page no SubPanelType
        /// names, shown by its tab), each page's list item wired to its buy button, and the close button.
        /// </summary>
        static void BuildPaymentPanel(GameObject root)
        {
            var panel = root.GetComponent<PaymentPanel>();
            if (panel == null) return;
            var coin = Page<PaymentCoinPanel>(root, "CoinPanel");
            ListItem(coin.gameObject, coin.List, "prefabs/UI/Payment/PaymentCoinObj", "SetBox", "BtnBuy", "OnClick");
            var card = Page<PaymentMonthCardPanel>(root, "MonthCardPanel");
            ListItem(card.gameObject, card.ScrollRectPackage, "prefabs/UI/Payment/PaymentMonthCardObj", "UpdateMonthCardItem", null, null);
            var vip = Page<PaymentVipPanel>(root, "VipPanel");
            int levels = Common.Settings.CSSettingsV3.Level.LevelVip.Count;
            vip.VipIconPoints = Many(vip.gameObject, "VipIconPoint", levels);
            ListItem(vip.gameObject, vip.SetList, "prefabs/UI/Payment/PaymentVipSetObj", "SetBox", null, null);
            var set = vip.SetList.itemPrefab.GetComponent<PaymentVipSetObj>();
            set.UIVipValues = Texts(set.gameObject, "UIVipValue", levels);
            var pages = new[]
            {
                new PaymentPanel.SubStruct { Type = PaymentPanel.SubPanelType.Coin, Button = Tab(root, "TabCoin"), Panel = coin },
                new PaymentPanel.SubStruct { Type = PaymentPanel.SubPanelType.MonthCard, Button = Tab(root, "TabMonthCard"), Panel = card },
                new PaymentPanel.SubStruct { Type = (PaymentPanel.SubPanelType)2, Button = Tab(root, "TabVip"), Panel = vip },
            };
            typeof(PaymentPanel).GetField("_subPanels", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(panel, pages);
            root.AddComponent<TabWiring>().Method = "OnClick_ChangeType";
            Button(root, "BtnCancel");
            Wire(root, "BtnCancel", "OnClick_Cancel");
            var cardItem = card.ScrollRectPackage.itemPrefab.GetComponent<PaymentMonthCardObj>();
            Wire(cardItem.gameObject, cardItem.UIPurchase.name, "OnClick_Buy");
            InBox(cardItem.UIOffTime.gameObject, "OffTimeObj");      // the item hides these texts' parents
            InBox(cardItem.UIShowInfo.gameObject, "ShowInfoObj");
        }

        /// <summary>
        /// The VIP benefits (VIPExclusiveBenefitPanel): a page tab for each two VIP levels of the table ("Page1" ...), the
        /// table's head row and benefit rows with a column for each of those levels, the bar's level places and close button.
        /// </summary>
        static void BuildVipBenefitPanel(GameObject root)
        {
            var panel = root.GetComponent<VIPExclusiveBenefitPanel>();
            if (panel == null) Placeholder.Fill(panel = root.AddComponent<VIPExclusiveBenefitPanel>());   // the path's name ends in a space
            int levels = Common.Settings.CSSettingsV3.Level.LevelVip.Count, columns = 2;
            var tabs = new Cyrevio.UI.TabButton[(levels + columns - 1) / columns];
            for (int i = 0; i < tabs.Length; i++) tabs[i] = Tab(root, "Page" + (i + 1));
            panel.TabBtns = tabs;
            root.AddComponent<TabWiring>().Method = "OnSwitchPage";
            panel.TitleSet.UIVipValues = Texts(panel.TitleSet.gameObject, "UIVipValue", columns);
            panel.TitleSet.VIPIcon = Images(panel.TitleSet.gameObject, "VIPIcon", columns);
            ListItem(root, panel.Scroll, "prefabs/UI/VIP/VIPExclusiveSetObj", "SetBox", null, null);
            var row = panel.Scroll.itemPrefab.GetComponent<VIPExclusiveSetObj>();
            row.UIVipValues = Texts(row.gameObject, "UIVipValue", columns);
            row.VIPIcon = Images(row.gameObject, "VIPIcon", columns);
            var bar = panel.ExclusiveBar;
            bar.LevelTitles = Texts(bar.gameObject, "LevelTitle", 2);
            bar.LevelContainer = Many(bar.gameObject, "LevelContainer", 2);
            if (bar.VIPLevelObj.GetComponent<VIPLevel>() == null) Placeholder.Fill(bar.VIPLevelObj.AddComponent<VIPLevel>());
            Button(root, "BtnClose");
            Wire(root, "BtnClose", "OnClose");
        }

        /// <summary>A page of a panel: a child carrying the page's component, filled as a placeholder is.</summary>
        static T Page<T>(GameObject root, string name) where T : Component
        {
            var page = root.transform.Find(name) != null ? root.transform.Find(name).gameObject : Child(root, name);
            var c = page.GetComponent<T>() ?? page.AddComponent<T>();
            Placeholder.Fill(c);
            return c;
        }

        /// <summary>A tab (TabButton, clicked through its NormalButton) of the panel's one TabButtonGroup, whose changes TabWiring hands to the panel.</summary>
        static Cyrevio.UI.TabButton Tab(GameObject root, string name)
        {
            var obj = root.transform.Find(name) != null ? root.transform.Find(name).gameObject : Child(root, name);
            var tab = obj.GetComponent<Cyrevio.UI.TabButton>() ?? obj.AddComponent<Cyrevio.UI.TabButton>();
            tab.Group = root.GetComponent<Cyrevio.UI.TabButtonGroup>() ?? root.AddComponent<Cyrevio.UI.TabButtonGroup>();
            Placeholder.Fill(tab);
            return tab;
        }

        /// <summary>
        /// A list's item: the placeholder prefab at path (carrying the class of its name), set as the list's item, the list's
        /// item event wired to the page's method, and the item's buy button (if named) to the item's method.
        /// </summary>
        static void ListItem(GameObject page, ScrollRectV2 list, string path, string pageMethod, string buyButton, string buyMethod)
        {
            var item = Placeholder.Prefab(path);
            list.itemCount = 0;
            list.itemPrefab = item;
            var wiring = page.AddComponent<ListWiring>();
            wiring.List = list;
            wiring.Method = pageMethod;
            if (string.IsNullOrEmpty(buyButton)) return;
            Button(item, buyButton);
            Wire(item, buyButton, buyMethod);
        }

        /// <summary>Puts the object in a box of its own under its parent.</summary>
        static void InBox(GameObject obj, string box)
        {
            var parent = obj.transform.parent.gameObject;
            if (parent.name == box) return;
            obj.transform.SetParent(Child(parent, box).transform, false);
        }

        static GameObject[] Many(GameObject parent, string name, int n)
        {
            var objs = new GameObject[n];
            for (int i = 0; i < n; i++) objs[i] = Child(parent, name + i);
            return objs;
        }

        static Text[] Texts(GameObject parent, string name, int n) => Array.ConvertAll(Many(parent, name, n), o => o.AddComponent<Text>());

        static Image[] Images(GameObject parent, string name, int n) => Array.ConvertAll(Many(parent, name, n), o => o.AddComponent<Image>());

        /// <summary>A list's item event handed to a method (index, item) of the page, as its inspector would wire it.</summary>
        public class ListWiring : MonoBehaviour
        {
            public ScrollRectV2 List;
            public string Method;

            void Awake()
            {
                foreach (var c in GetComponents<MonoBehaviour>())
                {
                    var m = c.GetType().GetMethod(Method, new[] { typeof(int), typeof(GameObject) });
                    if (m == null) continue;
                    var target = c;
                    List.OnItemIndexChanged.AddListener((i, go) => m.Invoke(target, new object[] { i, go }));
                    return;
                }
            }
        }

        /// <summary>Each tab under this object turned on is handed to the panel's method (TabButton), as its inspector would wire it.</summary>
        public class TabWiring : MonoBehaviour
        {
            public string Method;

            void Awake()
            {
                foreach (var tab in GetComponentsInChildren<Cyrevio.UI.TabButton>(true))
                {
                    if (tab.transform.parent != transform) continue;
                    var t = tab;
                    if (tab.OnValueChanged == null) tab.OnValueChanged = new Cyrevio.UI.TabButton.OnValueChangedEvent();
                    tab.OnValueChanged.AddListener(on => { if (on) gameObject.SendMessage(Method, t); });
                }
            }
        }
        #endregion
        /// <summary>
        /// The phone input's country list (its SourceSelectCodeObj, a SelectCountryCodeObj): the list's item (CountryCodeListObj,
        /// its button calling OnClick) and the list event wired to SetBox; the list starts empty.
        /// </summary>
        static void BuildCountryCodes(GameObject root)
        {
            var panel = root.GetComponent<global::PhoneInputPanel>();
            if (panel == null) return;
            UnityEngine.Object.DestroyImmediate(panel.SourceSelectCodeObj, true);
            var source = Placeholder.Prefab("prefabs/UI/Register/SelectCountryCodeObj");
            var select = source.GetComponent<SelectCountryCodeObj>();
            var item = Placeholder.Prefab("prefabs/UI/Register/CountryCodeListObj");
            Button(item, "BtnSelect");
            Wire(item, "BtnSelect", "OnClick");
            select.List.itemCount = 0;
            select.List.itemPrefab = item;
            source.AddComponent<CountryCodeWiring>();
            panel.SourceSelectCodeObj = source;
        }

        /// <summary>The country list's event its inspector would wire.</summary>
        public class CountryCodeWiring : MonoBehaviour
        {
            void Awake()
            {
                var select = GetComponent<SelectCountryCodeObj>();
                select.List.OnItemIndexChanged.AddListener(select.SetBox);
            }
        }

        const string MailItem = "prefabs/UI/Mail/MailObj";
        const string AnnouncementListItem = "Lobby/UI/LobbyAnnouncementListObj";
        const string CarouselItem = "Lobby/UI/LobbySelectMachine/SourceCarouselItem";
        const string StampsMainPanel = "prefabs/UI/BonusStamp/BonusStampsMainPanel";
        const string StampsBookItem = "prefabs/UI/BonusStamp/BonusStampsBookObj";
        const string StampsCompletePanel = "prefabs/UI/BonusStamp/BonusStampsCompletePanel";
        const string StampsPackagePanel = "prefabs/UI/BonusStamp/BonusStampsPackagePanel";
        const string StampsGetPanel = "prefabs/UI/BonusStamp/BonusStampsGetPanel";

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
            root.AddComponent<PanelListWiring>().Lists = lists;
            var mail = panel as MailPanel;
            if (mail != null)
            {
                Child(mail.BtnReward.gameObject, "Text").AddComponent<Text>();   // the reward button's label
                mail.MailContentScroll.content = (RectTransform)Child(mail.MailContentScroll.gameObject, "Content").transform;
                // what the panel shows and hides together: the mail's text, and its award with the claim button
                foreach (var part in new Component[] { mail.UIMailTitle, mail.UIMailTime, mail.MailContentScroll })
                    part.transform.SetParent(mail.ContentInfo.transform, false);
                mail.UIMailContent.transform.SetParent(mail.MailContentScroll.content, false);
                mail.AwardList.transform.SetParent(mail.ContentAward.transform, false);
                mail.BtnReward.transform.SetParent(mail.ContentAward.transform, false);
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
        public class PanelListWiring : MonoBehaviour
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

        /// <summary>The golden wheel (LobbyGoldenWheelPanel): the body of its wheel, which its WheelModule2 turns by a Rigidbody2D, its price's text and its 16 zones' prizes and odds.</summary>
        static void BuildGoldenWheelPanel(GameObject root)
        {
            var panel = root.GetComponent<LobbyGoldenWheelPanel>();
            if (panel == null || panel.wheelMod.wheelObj.GetComponent<Rigidbody2D>() != null) return;
            panel.wheelMod.wheelObj.AddComponent<Rigidbody2D>();
            Child(panel.PurchaseBtn.gameObject, "Text").AddComponent<Text>();   // the price
            for (int i = 0; i < 16; i++)
            {
                Child(panel.wheelMoneyGroup, "Zone" + (i + 1)).AddComponent<Text>();
                Child(panel.wheelPercentageGroup, "Zone" + (i + 1)).AddComponent<Text>();
            }
        }

        /// <summary>
        /// What the lobby's bottom bar holds besides its announcement list: the award buttons (daily, wheel, online, watch-ad:
        /// Announcement*Obj, their button wired to their OnClick), the hourly award (LobbyBottomPanel_HourAward) and the starter
        /// missions' button (AnnouncementStarterMissionObj: its timer and remind held hidden, shown by its code while the account
        /// has starter missions), with the timer texts their code looks up.
        /// </summary>
        static void BuildAwardObjs(GameObject root)
        {
            if (root.transform.Find("AwardGroup") != null) return;
            var group = Child(root, "AwardGroup");
            foreach (var type in new[] { typeof(AnnouncementDailyAwardObj), typeof(AnnouncementWheelAwardObj), typeof(AnnouncementOnlineAwardObj), typeof(AnnouncementWatchAdObj), typeof(LobbyBottomPanel_HourAward), typeof(AnnouncementStarterMissionObj) })
            {
                var obj = Child(group, type.Name);
                var award = (MonoBehaviour)obj.AddComponent(type);
                if (award is AnnouncementOnlineAwardObj online) online.UIRemind = new[] { Child(obj, "UIRemind1"), Child(obj, "UIRemind2"), Child(obj, "UIRemind3") };
                var timeField = type.GetField("UITime");
                if (timeField != null && timeField.FieldType == typeof(Text))
                    timeField.SetValue(award, Child(Child(obj, "Time"), "UITime").AddComponent<Text>());   // shown and hidden through its parent
                if (award is AnnouncementStarterMissionObj starter)
                {
                    (starter.UITimeObj = starter.UITime.transform.parent.gameObject).SetActive(false);
                    (starter.UIRemind = Child(obj, "UIRemind")).SetActive(false);
                }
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
        /// <summary>
        /// A panel of TabPanels: a TabButton (in one group) and a sub-panel for each of its rows, held in its _subPanels, and
        /// the wiring their inspectors would hold (SubPanelWiring). The wiring goes first on the object, to be awake before the
        /// panel's Awake hides it (UIPanel.Awake) and its ReadyShow turns a tab on.
        /// </summary>
        static void BuildTabPanel(GameObject root, string path)
        {
            var blank = root.GetComponent<UIPanel>();
            UnityEngine.Object.DestroyImmediate(blank);
            root.AddComponent<SubPanelWiring>();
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
                if (PanelParts.TryGetValue(folder + rows[i + 1], out buttons)) BuildParts(sub, buttons);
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
        public class SubPanelWiring : MonoBehaviour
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
