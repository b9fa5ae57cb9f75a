/*
 * Top-level payment panel holding a coin sub-panel and a month-card sub-panel behind tab buttons,
 * plus a timed hour-award display. ShowCoinUI and ShowMonthCardUI go through ShowUI, which sends
 * an FTUE purchase request and has UIManager create and show the panel from a
 * UIRequest_PaymentPanel whose ShowData holds the sub-panel type and a parameter.
 * ImplementReadyShow opens the matching sub-panel with that data and closes the others,
 * ImplementShow refreshes the sub-panels, starts an IAP restore and fills the hour award, and
 * ImplementHide resets tabs and closes everything. OnPurchaseComplete shows the received items
 * and, for a guest's first purchase, leads on to a register prompt and logout.
 */
using Common.Data;
using Common.Net;
using Common.Settings;
using static Common.Settings.TablesV3.LevelTable;
using Cyrevio.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Engine.GameDatas;
using Engine.Resource;
using Engine.Message;
using EngineU5.NetManagerV2;
using Common.Net.Internal;
using UI.RewardPanel;

public class PaymentPanel : UIPanel
{
    public enum SubPanelType
    {
        Coin,
        MonthCard
    }

    /// <summary>
    /// Pairs a sub-panel type with its tab and panel; the inspector-set array is walked in order by
    /// every open, close and tab switch.
    /// </summary>
    [Serializable]
    public struct SubStruct
    {
        public SubPanelType Type;
        public TabButton Button;
        public PaymentSubPanel Panel;
    }

    [HeavyDutyInspector.Comment("子介面", HeavyDutyInspector.CommentType.Info)]
    [SerializeField]
    private SubStruct[] _subPanels;

    [HeavyDutyInspector.Comment("儲值頁定時獎勵金額", HeavyDutyInspector.CommentType.Info)]
    public Text UIHourAwardNum;

    [HeavyDutyInspector.Comment("儲值頁定時獎勵計時器", HeavyDutyInspector.CommentType.Info)]
    public Text UIHourAwardTimer;

    [HeavyDutyInspector.Comment("不可領儲值頁定時獎勵顯示", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] _closeHourAwardObjs;

    [HeavyDutyInspector.Comment("可領儲值頁定時獎勵顯示", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] _openHourAwardObjs;

    #region Mono

    /// <summary>
    /// Subscribes UpdateTime to the hour-award time event; OnDestroy removes the same handler.
    /// </summary>
    private void Awake()
    {
        GameDatasManager.Get<HourAwardData_Payment>().Event
           .AddCallback(UpdateHourAwardType.Time, UpdateTime);
    }

    private void OnDestroy()
    {
        GameDatasManager.Get<HourAwardData_Payment>().Event
            .RemoveCallback(UpdateHourAwardType.Time, UpdateTime);
    }
    #endregion

    #region 儲值頁定時獎勵
    /// <summary>
    /// Switches the two object groups on the remaining time: while it is positive the waiting
    /// objects show with an HH:MM:SS countdown, and at zero or below the collectable objects show
    /// instead.
    /// </summary>
    private void UpdateTime(object[] param = null)
    {
        var canGet = GameDatasManager.Get<HourAwardData_Payment>().CanReceive;
        var time = GameDatasManager.Get<HourAwardData_Payment>().Time;

        if (time > 0)
        {
            Array.ForEach(_closeHourAwardObjs, x => x.SetActive(true));
            Array.ForEach(_openHourAwardObjs, x => x.SetActive(false));

            UIHourAwardTimer.text = time.ExFormatTimeHHMMSS();
        }
        else
        {
            Array.ForEach(_closeHourAwardObjs, x => x.SetActive(false));
            Array.ForEach(_openHourAwardObjs, x => x.SetActive(true));
        }
    }
    #endregion

    #region 等待介面畫好
    protected override IEnumerator ImplementReadyShow(params object[] showData)
    {
        // showData[0] is the SubPanelType, and the whole array is passed to the chosen sub-panel,
        // so the month-card panel reads its target ID from index 1.
        var type = (SubPanelType)showData[0];

        foreach (var sub in _subPanels)
        {
            if (sub.Type == type)
            {
                sub.Button.IsOnWithoutDispatchEvent = true;
                sub.Panel.Open(showData);
            }
            else
                sub.Panel.Close();
        }

        yield return null;
    }
    #endregion

    #region 顯示介面
    protected override IEnumerator ImplementShow()
    {
        foreach (var sub in _subPanels)
        {
            sub.Panel.UpdateUI();
        }

        // Started without waiting on it, so the show goes on before the restore finishes.
        CoroutineV2.Single(GameDatasManager.Get<IAPData>().OnRestore()).Start();

        {
            // Award amount is the level's payment hour-award money times the Set14 factor of the
            // VIP row at VipLevel + 1, cast to long and shown through ExTransferToBMK with 5 as
            // its argument.
            var total = ((long)(CSSettingsV3.Level.LevelMoney.GetPaymentHourAwardMoney(GameDatasManager.Get<UserData>().Level) * CSSettingsV3.Level.LevelVip[GameDatasManager.Get<UserData>().VipLevel + 1].Set14));

            UIHourAwardNum.text = string.Format(CSSettingsV3.String.Get(1114), total.ExTransferToBMK(5));
            UpdateTime();
        }

        yield break;
    }
    #endregion

    #region 顯示其他介面
    private IEnumerator ShowOtherPanel()
    {
        // After cancel, fresh deal data is fetched and the deal panel is shown only when the deal
        // was already bought or its time is 0.
        if (GameDatasManager.Get<DealData>().IsBuy || GameDatasManager.Get<DealData>().Time == 0)
        {
            yield return CoroutineV2.Single(DealData.GetDealData(1)).Start();
            CoroutineV2.Single(DealPanel.ShowUI(MainControl.NowCanvas)).Start();
        }
    }
    #endregion

    #region 隱藏介面
    protected override IEnumerator ImplementHide(params object[] hideData)
    {
        foreach (var sub in _subPanels)
        {
            // Clears every tab and closes every sub-panel so the next show starts from a blank
            // selection.
            sub.Button.IsOn = false;
            sub.Panel.Close();
        }
        yield return null;
    }
    #endregion

    #region 按下取消按鈕
    public void OnClick_Cancel()
    {
        this.Close();
        CoroutineV2.Single(ShowOtherPanel()).Start();
    }
    #endregion

    #region 分頁切換
    /// <summary>
    /// Opens only the sub-panel whose tab was pressed and passes no params, so the month-card panel
    /// gets -1 and starts its carousel instead of jumping.
    /// </summary>
    public void OnClick_ChangeType(TabButton button)
    {
        foreach (SubStruct sub in _subPanels)
        {
            if (sub.Button == button)
                sub.Panel.Open();
            else
                sub.Panel.Close();
        }
    }
    #endregion

    #region 顯示月卡禮包
    public static Coroutine ShowMonthCardUI(GameObject parent, int param)
    {
        return ShowUI(parent, SubPanelType.MonthCard, param);
    }
    #endregion

    #region 顯示金幣商店頁
    /// <summary>
    /// Consumers, or callers passing showCoin true, go straight to the coin page; otherwise the
    /// first-purchase reward panel comes first and the coin page opens from its callback.
    /// </summary>
    public static Coroutine ShowCoinUI(GameObject parent, bool showCoin = true)
    {
        if (GameDatasManager.Get<LoginData>().IsConsumer || showCoin)
        {
            return ShowUI(parent, SubPanelType.Coin);
        }

        return FirstPurchaseRewardPanel.ShowUI(MainControl.NowCanvas, () =>
            CheckRegisterThenShowUI(parent, SubPanelType.Coin));
    }
    #endregion

    #region 顯示介面前檢查註冊
    private static Coroutine CheckRegisterThenShowUI(GameObject parent, SubPanelType type, int param = -1)
    {
        return ShowUI(parent, type, param);
    }
    #endregion

    #region 顯示全頁面
    private static Coroutine ShowUI(
        GameObject parent, SubPanelType type, int param = -1)
    {
        // Both types send the same FTUE purchase request; only the coin page also logs
        // show_coin_panel.
        switch (type)
        {
            case SubPanelType.Coin:
                NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.Send(new Ftue_SetRequest(Ftue_SetRequest.FtueType.Purchase));

                LogEvent.Send("show_coin_panel");

                break;
            case SubPanelType.MonthCard:
                NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.Send(new Ftue_SetRequest(Ftue_SetRequest.FtueType.Purchase));
                break;
        }

        var request = new UIRequest_PaymentPanel(type, param);

        request.IsRecovery = true;

        return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, request)).Start();
    }
    #endregion

    #region 購買完成後的處理
    /// <summary>
    /// Branches on login state: consumers just see the item panel, and a full member is marked as a
    /// consumer first. A guest is also marked, then after the item panel closes sees the register
    /// tips, whose callback sends an FTUE request and queues a message whose confirm starts
    /// becomeFullMemberLogout.
    /// </summary>
    public static void OnPurchaseComplete(Json itemData)
    {
        // 顯示獲得物品的介面
        var items = ResourceManager.GetResoureItemsFromServer(itemData);

        var login = GameDatasManager.Get<LoginData>();

        // 正式會員
        if (login.IsConsumer)
        {
            ObtainItemPanel.ShowUI(MainControl.NowCanvas, items, false);
        }
        // 第一次付費
        else
        {
            // 完整會員
            if (login.IsFullMember)
            {
                login.IsConsumer = true;

                ObtainItemPanel.ShowUI(MainControl.NowCanvas, items, false);
            }
            // 遊客
            else
            {
                login.IsConsumer = true;

                // 等第一次物品獲得介面結束
                CoroutineV2.Serial(ObtainItemPanel.ShowUIWaiting(MainControl.NowCanvas, items, false), CoroutineV2.Action(() =>
                {
                    RegisterTipsPanel.ShowUI(MainControl.NowCanvas, () =>
                    {
                        NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.Send(new Ftue_SetRequest(Ftue_SetRequest.FtueType.BecomeFullMemberPage));

                        MessageManager.AddMessage(MessageNormalData.CreateYes(
                            CSSettingsV3.String.Get(268),
                            x =>
                            {
                                CoroutineV2.Single(becomeFullMemberLogout()).Start();
                            }));
                    });
                })).Start();
            }
        }
    }

    /// <summary>
    /// Sends the become-full-member FTUE request, waits for the reply, and logs out to the lobby
    /// only when the result is valid; otherwise the session stays as it is.
    /// </summary>
    private static IEnumerator becomeFullMemberLogout()
    {

        var reqSandbox = new Ftue_SetRequest(Ftue_SetRequest.FtueType.BecomeFullMemberBtn);

        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(reqSandbox);

        var result = reqSandbox.Result;

        if (result.IsValid)
        {
            CoroutineV2.Single(MainControl.Instance.Logout(SID.LobbyController)).Start();
        }

        yield return null;
    }
    #endregion
}
