/*
 * Drives the portrait top bar. It shows the player's money, experience fill and level, switches
 * between the normal purchase button and the deal button, and plays queued marquee messages one at
 * a time. ImplementAwake subscribes handlers to resource, login and deal events, and
 * ImplementDestroy removes the same handlers and kills the tweens. ImplementReadyShow fills the
 * displays from current game data before ImplementShow starts the marquee loop, and ImplementHide
 * stops the coroutines owned by the panel, which ends that loop until the next show. The buttons
 * either open other panels or send a message upward to a parent object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using Common.Data;
using System;
using Common.Resource;
using Common.Settings;
using Common.Net;
using UniLinq;
using Engine.Tip;
using Engine.GameDatas;
using HeavyDutyInspector;

public class TopBarPanel_Portrait : UIPanel
{
    [Comment("錢幣Icon" , CommentType.Info)] public Image UIMoneyIcon = null;
    [Comment("錢幣" , CommentType.Info)] public Text UIMoney = null;
    [Comment("EXP" , CommentType.Info)] public Image UIExp = null;
    [Comment("LV" , CommentType.Info)] public Text UILevel = null;
    [Comment("廣播條文字" , CommentType.Info)] public GameObject MarqueeContent = null;
    [Comment("跑馬燈文字資源" , CommentType.Info)] public MarqueeTextObj SourceMarqueeTextObj = null;
    
    [Comment("儲值頁定時獎勵提示" , CommentType.Info)] public GameObject UIHourAwardTip = null;

    [Comment("儲值按鈕" , CommentType.Info)] public GameObject[] Iaps = null;
    [Comment("DealText" , CommentType.Info)] public Text DealTimeTx = null;
    [Comment("設定選單" , CommentType.Info)] public GameObject SettingList = null;

    /// <summary>
    /// True while a marquee message is playing. RunMarquee checks it each second, so only one
    /// message is popped and shown at a time.
    /// </summary>
    private bool _isRunMarquee = false;

    /// <summary>
    /// Kept so a new money change can kill the previous count-up before starting another. It is
    /// built with auto-kill off, so it stays alive after finishing until killed.
    /// </summary>
    private Tween _tweenMoney = null;
    private Tween _tweenContribution = null;


    /// <summary>
    /// Optional hook that receives each marquee text just before it is displayed. When it is unset,
    /// the message is only shown in the bar.
    /// </summary>
    public Action<string> MarqueeElseFun { get; set; }

    protected override void ImplementAwake()
    {
        base.ImplementAwake();

        // Each AddCallback here has a matching RemoveCallback in ImplementDestroy, so the handlers
        // stop firing once the panel is gone.
        CSResource.Event.AddCallback(ResourceItemType.Money, UpdateMoney);
        CSResource.Event.AddCallback(ResourceItemType.Exp, UpdateExp);

        LoginData.Event.AddCallback(UpdateLoginData.FBRegister, UpdateFBRegister);
        
        LoginData.Event.AddCallback(UpdateLoginData.BecomeFullMember, DirectBecomeMemberType);

        LoginData.Event.AddCallback(UpdateLoginData.UpdateHourAwardData, SetUIHourAwardTip);

        // UpdateDeal picks which shop button is visible, and UpdateTime refreshes the deal
        // countdown text.
        DealData.Event.AddCallback(UpdateDealType.UpdateDeal, UpdateTopBarBtnEvent);
        DealData.Event.AddCallback(UpdateDealType.UpdateTime, UpdateDealTimeEvent);
    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        MainControl.Instance.MainSourceManager.ResourceItemIcon.SetMoney(UIMoneyIcon);
        SetDatas();
        yield break;
    }

    protected override IEnumerator ImplementShow()
    {
        // Starting the loop with this panel as owner is what lets StopCoroutinesBy(this) in
        // ImplementHide and ImplementDestroy end it.
        CoroutineV2.Single(RunMarquee()).Start(this);
        yield break;
    }

    protected override IEnumerator ImplementHide(object[] hideData)
    {
        // RunMarquee resets its flag and clears MarqueeContent when it starts again, so a loop
        // stopped in the middle of a message does not block the next show.
        CoroutineV2.StopCoroutinesBy(this);
        yield break;
    }

    protected override void ImplementDestroy()
    {
        base.ImplementDestroy();

        // The money tween is created with auto-kill off and survives after finishing, so it has to
        // be killed here by hand.
        if (_tweenMoney != null)
        {
            _tweenMoney.Kill();
        }
        if (_tweenContribution != null)
        {
            _tweenContribution.Kill();
        }

        CSResource.Event.RemoveCallback(ResourceItemType.Money, UpdateMoney);
        CSResource.Event.RemoveCallback(ResourceItemType.Exp, UpdateExp);
        LoginData.Event.RemoveCallback(UpdateLoginData.FBRegister, UpdateFBRegister);
        LoginData.Event.RemoveCallback(UpdateLoginData.BecomeFullMember, DirectBecomeMemberType);
        LoginData.Event.RemoveCallback(UpdateLoginData.UpdateHourAwardData, SetUIHourAwardTip);
        
        DealData.Event.RemoveCallback(UpdateDealType.UpdateDeal, UpdateTopBarBtnEvent);
        DealData.Event.RemoveCallback(UpdateDealType.UpdateTime, UpdateDealTimeEvent);

        // Also stops coroutines here, which covers destruction while the panel is still showing.
        CoroutineV2.StopCoroutinesBy(this);
    }

    /// <summary>
    /// 商城按鈕顯示切換
    /// </summary>
    private void UpdateTopBarBtnEvent(params object[] param)
    {
        // param[0] is the deal type as an int. None shows the purchase button in the IapPos slot
        // and hides the deal button, and any other value does the reverse. Iaps must have entries
        // at both ShopButtonType indexes.
        var _model = (int)param[0];
        switch(_model)
        {
            case (int)DealData.UpateDealDataType.None:{
                
                Iaps[(int)DealData.ShopButtonType.IapPos].SetActive(true);
                Iaps[(int)DealData.ShopButtonType.DealPos].SetActive(false);
            }
            break;
            default :{

                Iaps[(int)DealData.ShopButtonType.IapPos].SetActive(false);
                Iaps[(int)DealData.ShopButtonType.DealPos].SetActive(true);
            }
            break;
        }
    }
    /// <summary>
    /// 促銷時間
    /// </summary>
    private void UpdateDealTimeEvent(params object[] param)
    {
        // Ignores param and reads the remaining time from DealData. A positive time is written to
        // the countdown text, while zero or less means the deal has ended, so the normal purchase
        // button replaces the deal button and the text keeps its last value.
        var _dealData = GameDatasManager.Get<DealData>();
        var _time = _dealData.Time;
        switch(_time > 0)
        {
            case true:{

                DealTimeTx.text = _time.ExFormatTimeHHMMSS();
            }
            break;
            default:{
                Iaps[(int)DealData.ShopButtonType.IapPos].SetActive(true);
                Iaps[(int)DealData.ShopButtonType.DealPos].SetActive(false);
            }
            break;
        }
    }

    protected virtual void SetDatas()
    {
        // The settings list starts closed on every show, and OnClick_SettingPanel toggles it
        // afterwards.
        SettingList.SetActive(false);
        SetMoney();
        SetExp();
        SetUIHourAwardTip();

        var _dealData = GameDatasManager.Get<DealData>();
        var _dealType = _dealData.DealType;
        // Picks the shop button from the stored deal type at show time, through the same method
        // the UpdateDeal event uses later.
        UpdateTopBarBtnEvent(_dealType);
    }

    public IEnumerator RunMarquee()
    {
        // Reset because a previous loop may have been stopped by ImplementHide while a message
        // ran. That would leave the flag true and the queue blocked forever.
        _isRunMarquee = false;
        MarqueeContent.ExRemoveAllChildren();

        // Landscape passes Config.ScreenWidth and portrait passes Config.ScreenHeight as the
        // scroll width.
        var screenWidth = MainControl.Instance.IsPortrait == false ? Config.ScreenWidth : Config.ScreenHeight;

        // Polls the queue once per second. While a message runs, the loop waits on that message's
        // routine, so messages play back to back with at least a one-second gap between them.
        while(true)
        {
            if (!_isRunMarquee)
            {
                // PopData takes the next message off the queue. A null result means there is
                // nothing to show on this tick.
                var data = GameDatasManager.Get<MarqueeData>().PopData();
                
                if (data != null)
                {
                    $"播放跑馬燈: {data.ContentStr} 要刪除: {data.IsRemove}".LogWarning();
                    
                    _isRunMarquee = true;
                    
                    if(!MarqueeElseFun.ExIsNull())
                    {
                        MarqueeElseFun(data.ContentStr);
                    }

                    // Each message gets a fresh copy of SourceMarqueeTextObj under MarqueeContent,
                    // and its Run receives the text and the width chosen above.
                    var obj = MarqueeContent.ExAddChild(SourceMarqueeTextObj.gameObject);
                    yield return CoroutineV2.Single(obj.GetComponent<MarqueeTextObj>().Run(data.ContentStr, screenWidth)).Start();
                    // Cleared only after the message routine finishes, so the next tick can pop
                    // another message.
                    _isRunMarquee = false;

                    $"結束跑馬燈: {data.ContentStr}".LogWarning();
                }
            }

            yield return new WaitForSeconds(1.0f);
        }
    }

    private void SetMoney()
    {
        // Shows the current money without animation at show time. Later changes are animated by
        // UpdateMoney.
        UIMoney.text = GameDatasManager.Get<UserData>().Money.ExFormatNumberWithComma();
    }

    private void SetLevel()
    {
        UIMoney.text = GameDatasManager.Get<UserData>().Money.ExFormatNumberWithComma();
    }

    /// <summary>
    /// 更新錢幣數據
    /// </summary>
    public void UpdateMoney(object[] param)
    {
        // param[0] is the new total and param[1] the change, and both must be boxed doubles. The
        // start value is their difference, so a new total of 1,500 with a change of 200 counts up
        // from 1,300 to 1,500 over 0.5 seconds.
        var nowVal = (double)param[0];
        var oldVal = nowVal - (double)param[1];

        // Killing the old tween keeps two tweens from writing UIMoney at once. The new one starts
        // from the value computed from the event, not from where the killed tween stopped.
        if (_tweenMoney != null)
        {
            _tweenMoney.Kill();
        }

        _tweenMoney = DOTween.To(() => oldVal, (x) => { UIMoney.text = x.ExFormatNumberWithComma(); }, nowVal, 0.5f)
                            .SetAutoKill(false);
    }

    private void SetExp()
    {
        var level = GameDatasManager.Get<UserData>().Level;

        // The fill is current Exp over the Exp listed for level + 1, so 300 Exp against a
        // requirement of 1,200 fills 0.25. The float casts avoid integer division, and LevelPlayer
        // must contain an entry for level + 1.
        var percent = (float)GameDatasManager.Get<UserData>().Exp / (float)CSSettingsV3.Level.LevelPlayer[level + 1].Exp;

        UIExp.fillAmount = percent;
        // The label is settings string 24509 followed by the level number.
        UILevel.text = CSSettingsV3.String.Get(24509) + level.ToString();
    }

    /// <summary>
    /// param defaults to null so this works both as an event callback and as a plain call.
    /// </summary>
    public void UpdateExp(object[] param = null)
    {
        SetExp();
    }


    /// <summary>
    /// 註冊
    /// </summary>
    public virtual void UpdateFBRegister(object[] param = null) { }

    /// <summary>
    /// 成為正式會員
    /// </summary>
    private void DirectBecomeMemberType(params object[] param)
    {   
        // On becoming a full member, the money icon is set again and the stored money is replaced
        // by a fixed settings value.
        MainControl.Instance.MainSourceManager.ResourceItemIcon.SetMoney(UIMoneyIcon, false);
        GameDatasManager.Get<UserData>().Money = CSSettingsV3.Fixed[10354].Value;
    }


    /// <summary>
    /// 設定小時獎勵Tip
    /// </summary>
    public void SetUIHourAwardTip(object[] param = null)
    {
        // The tip is visible only while the payment hour award is in the Take state.
        UIHourAwardTip.SetActive(GameDatasManager.Get<HourAwardData_Payment>().State == BaseAwardData.HourAwardStateType.Take);
    }


    /// <summary>
    /// 點擊小圖表 開啟個人資料
    /// </summary>
    public void OnClick_Profile()
    {
        ProfilePanel.ShowUI(MainControl.NowCanvas);
    }
    
    /// <summary>
    /// 點擊貨幣
    /// </summary>
    public void OnClick_Money()
    {
        // The tip height depends on orientation, 270 in landscape and 570 in portrait, while its x
        // follows the money text.
        var _vipHeight = MainControl.Instance.IsPortrait == false ? 270 : 570;

        // Players who are not full members see string 1105, and full members see string 1103.
        TipManager.ShowTip(TipID.DescribeTip, GameDatasManager.Get<LoginData>().IsFullMember == false ? CSSettingsV3.String.Get(1105) : CSSettingsV3.String.Get(1103), new Vector3(UIMoney.transform.position.x, _vipHeight));
    }
    
    /// <summary>
    /// 點擊VIP
    /// </summary>
    public void OnClick_Vip()
    {
        VIPExclusiveBenefitPanel.ShowUI(MainControl.NowCanvas);
    }
    
    /// <summary>
    /// 點擊儲值金幣
    /// </summary>
    public void OnClick_PayCoin()
    {
        PaymentPanel.ShowCoinUI(MainControl.NowCanvas);
    }
    
    /// <summary>
    /// 點擊信件系統
    /// </summary>
    public void OnClick_Mail()
    {
        MailPanel.ShowUI(MainControl.NowCanvas);
    }
    
    /// <summary>
    /// 離開按鈕
    /// </summary>
    public void OnClick_Leave()
    {
        // Lets a parent object handle leaving. With DontRequireReceiver, nothing happens and no
        // error is raised if no parent implements OnResultMessage_Leave.
        SendMessageUpwards("OnResultMessage_Leave", SendMessageOptions.DontRequireReceiver);
    }
    
    /// <summary>
    /// 遊戲說明
    /// </summary>
    public void OnClick_Paytable()
    {
        SendMessageUpwards("OnResultMessage_Paytable", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 活動公告
    /// </summary>
    public void OnClick_Activity()
    {
        LobbyAnnouncementListPanel.ShowUI(MainControl.NowCanvas);
    }
     
    /// <summary>
    /// 最新活動
    /// </summary>
    public void OnClick_Event()
    {
        // LobbyAnnouncementPanel.ShowUI returns a routine, so it is wrapped and started here
        // instead of being called directly.
        CoroutineV2.Single(LobbyAnnouncementPanel.ShowUI(MainControl.NowCanvas, LobbyAnnouncementPanel.PanelType.Type_2, Announcement_DataRequest.Type.LobbyEvent)).Start();
    }

    /// <summary>
    /// 排行榜
    /// </summary>
    public void OnClick_Rank()
    {
        RankPanel.ShowUI(MainControl.NowCanvas);
    }
     
    /// <summary>
    /// 設定清單
    /// </summary>
    public void OnClick_SettingPanel()
    {
        SettingList.SetActive(!SettingList.activeSelf);
    }

    /// <summary>
    /// 設定
    /// </summary>
    public void OnClick_Setting()
    {
        SettingPanel.ShowUI(MainControl.NowCanvas);
    }
    
    /// <summary>
    /// 促銷
    /// </summary>
    public void OnClick_Deal()
    {
        CoroutineV2.Single(DealPanel.ShowUI(MainControl.NowCanvas)).Start();
        
    }
}
