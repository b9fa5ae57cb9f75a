/*
 * Drives a slot machine's bottom bar: win and total-bet labels, spin, stop and auto-spin buttons,
 * bet up/down with a level-based lock, respin round counters, and a daily-mission progress widget
 * with a countdown. ImplementInitial must run first with the controller and slot id; it fills the
 * auto-spin count labels and subscribes to mission progress events, which ImplementDestroy
 * unsubscribes. Button handlers read and write the controller's IsAutoMode and SpinTimes, which
 * the spin-state methods also depend on. Update runs a per-second countdown only when no current
 * daily mission is set, and refetches mission data from the server once the time runs out.
 */
using DG.Tweening;
using Engine.GameDatas;
using Engine.Tip;
using EngineU5;
using EngineU5.NetManagerV2;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Common;
using Common.Data;
using Common.Net;
using Common.Settings;
using UnityEngine.Advertisements;

public class SlotBottomUI_Main : UIPanel
{
    [HeavyDutyInspector.Comment("自動按鈕們", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIAutoButtons;

    [HeavyDutyInspector.Comment("自動按鈕們(紅)", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIAutoButtonsRed;

    [HeavyDutyInspector.Comment("自動(美術字)", HeavyDutyInspector.CommentType.Info)]
    public GameObject ArtTxAutoButtons;

    [HeavyDutyInspector.Comment("自動面板遮照", HeavyDutyInspector.CommentType.Info)]
    public GameObject AutoPanelMask;

    [HeavyDutyInspector.Comment("自動面板", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIAutoPanel;

    [HeavyDutyInspector.Comment("Spin按鈕", HeavyDutyInspector.CommentType.Info)]
    public GameObject UISpinButton;

    [HeavyDutyInspector.Comment("Spin圖", HeavyDutyInspector.CommentType.Info)]
    public Image ImageSpin;

    [HeavyDutyInspector.Comment("Stop按鈕", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIStopButton;

    [HeavyDutyInspector.Comment("GM按鈕", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIGMButton;

    [HeavyDutyInspector.Comment("+按鈕", HeavyDutyInspector.CommentType.Info)]
    public Button BtnUpBet;

    [HeavyDutyInspector.Comment("-按鈕", HeavyDutyInspector.CommentType.Info)]
    public Button BtnDownBet;

    [HeavyDutyInspector.Comment("Tip+按鈕", HeavyDutyInspector.CommentType.Info)]
    public Button TipBtnUpBet;

    [HeavyDutyInspector.Comment("Tip-按鈕", HeavyDutyInspector.CommentType.Info)]
    public Button TipBtnDownBet;

    [HeavyDutyInspector.Comment("贏得獎金", HeavyDutyInspector.CommentType.Info)]
    public Text UIWin;

    [HeavyDutyInspector.Comment("總押注金", HeavyDutyInspector.CommentType.Info)]
    public Text UITotalBet;

    [HeavyDutyInspector.Comment("Lock", HeavyDutyInspector.CommentType.Info)]
    public GameObject Lock;

    [HeavyDutyInspector.Comment("SpinTimsStr", HeavyDutyInspector.CommentType.Info)]
    public Text SpinTimesStr;

    [HeavyDutyInspector.Comment("RESPIN元件", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIReSpin;

    [HeavyDutyInspector.Comment("RESPIN目前場次", HeavyDutyInspector.CommentType.Info)]
    public Text UIReSpinCurrentRound;

    [HeavyDutyInspector.Comment("RESPIN總場次", HeavyDutyInspector.CommentType.Info)]
    public Text UIReSpinMaxRound;

    [HeavyDutyInspector.Comment("解鎖壓住提示", HeavyDutyInspector.CommentType.Info)]
    public GameObject UiUnLockBetTip;

    [HeavyDutyInspector.Comment("解鎖壓住提示", HeavyDutyInspector.CommentType.Info)]
    public Text TxUnLockBetTipNum;

    [HeavyDutyInspector.Comment("日任務Bar", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIDailyMissionBar;

    [HeavyDutyInspector.Comment("日任務水位動畫", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIDailyMissionWaterAni;

    [HeavyDutyInspector.Comment("日任務閃亮動畫", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIDailyMissionLightAni;

    [HeavyDutyInspector.Comment("日任務領獎動畫", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIDailyMissionGift;

    [HeavyDutyInspector.Comment("日任務時間", HeavyDutyInspector.CommentType.Info)]
    public Text UIDailyMissionTimeText;

    [HeavyDutyInspector.Comment("日任務失敗提示", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIDailyMissionFailTip;

    [HeavyDutyInspector.Comment("MissionGiftImgs", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] MissionGiftImgs;

    [HeavyDutyInspector.Comment("日任務全解", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIDailyMissionSucessObj;

    /// <summary>
    /// Remaining daily time in seconds, loaded from DailyRemainTime and decremented once per
    /// counted second in Update.
    /// </summary>
    private int nowDailyTime;
    /// <summary>
    /// Accumulates Time.deltaTime until it reaches one second, then Update resets it to zero,
    /// dropping any fraction past one second.
    /// </summary>
    private float secondCount = 0f;
    /// <summary>
    /// Enables the Update countdown; set true only in the branch of SetDailyMissionData where there
    /// is no current mission, and false in the other branch.
    /// </summary>
    private bool bMissionCount = false;

    /// <summary>
    /// Local position of the bet-unlock tip when shown; ShowTip slides it here from the out
    /// position, a rise of 75 units on Y.
    /// </summary>
    Vector2 UnLockBetTipInXY = new Vector2(-80f, 88f);

    Vector2 UnLockBetTipOutXY = new Vector2(-80f, 13f);

    private SlotController _controller;
    private int _slotId;

    /// <summary>
    /// Slide tween of the auto panel; kept with auto-kill off so OnClickAutoButtonsBack can kill it
    /// before snapping the panel back.
    /// </summary>
    Tweener tween;
    /// <summary>
    /// Looping fade on the spin image, created once by InStopState and then only paused and
    /// replayed, so it is not recreated every spin.
    /// </summary>
    Tweener tweenSpinImg;
    /// <summary>
    /// Set false by ShowReSpinInfo so the first SetReSpin after it skips the grow animation and
    /// only later calls compare against the previous max.
    /// </summary>
    bool reSpinAni;
    Tweener tweenUnLock;

    /// <summary>
    /// initData must hold the SlotController at index 0 and the slot id as an int at index 1; the
    /// casts fail otherwise.
    /// </summary>
    protected override void ImplementInitial(object[] initData)
    {
        this._controller = (SlotController)initData[0];
        this._slotId = (int)initData[1];
        AutoPanelMask.SetActive(false);
        UIAutoPanel.SetActive(false);
        //固定值:1201~1205(自動遊戲次數)
        for (int i = 1; i <= 5; i++)
        {
            // The keys are read in reverse, so i = 1 fills Num1 from key 1205 and i = 5 fills Num5
            // from key 1201; a value of -1 is shown as the infinity sign.
            int value = (int)Common.Settings.CSSettingsV3.Fixed[1206 - i].Value;

            Text text = UIAutoPanel.transform.Find("Num/Num" + i).GetComponent<Text>();
            if (value != -1)
            {
                text.text = value.ToString();
            }
            else
            {
                text.text = "∞";
            }
        }
        UIAutoButtonsRed.SetActive(false);
        ShowReSpinInfo(false);
        UiUnLockBetTip.SetActive(false);
        // Paired with RemoveCallback in ImplementDestroy so a destroyed panel is no longer called
        // on progress updates.
        MissionData.Event.AddCallback(UpdateMissionType.ProgressUpdate, UpdateDailyMission);
        UIGMButton.SetActive(false);
    }

    protected override void ImplementDestroy()
    {
        MissionData.Event.RemoveCallback(UpdateMissionType.ProgressUpdate, UpdateDailyMission);
        tweenSpinImg?.Kill();
        tweenSpinImg = null;
        // Stops every coroutine this panel started through CoroutineV2, including the unlock tip
        // and mission animations.
        CoroutineV2.StopCoroutinesBy(this, true);
        if (tweenUnLock != null) tweenUnLock.Kill();
    }

    /// <summary>
    /// Filters a requested interactable state through the bet lock. When FindBetLockSet returns 0,
    /// it hides the lock icon and returns the input unchanged. Otherwise it reads BetUnlock for the
    /// next bet level. For the up button, it shows the lock and forces false if the user's level is
    /// below that value. For the down button, it only toggles the lock icon and keeps the input.
    /// </summary>
    private bool CheckBetLock(bool oribool, Button btn)
    {
        int value = this.FindBetLockSet();
        if (value == 0)
        {
            if (btn == this.BtnUpBet)
            {
                this.Lock.SetActive(false);
                return oribool;
            }
            this.Lock.SetActive(false);
            return oribool;
        }
        else
        {
            // Next level after the current bet, e.g. current bet level 3 reads
            // LevelBet[4].BetUnlock.
            int curLevel = SlotController.CommonData.GetBetLevel(this._slotId) + 1;
            int value2 = CSSettingsV3.Level.LevelBet[curLevel].BetUnlock;
            if (btn == this.BtnUpBet)
            {
                if (Engine.GameDatas.GameDatasManager.Get<UserData>().Level < value2)
                {
                    this.Lock.SetActive(true);
                    oribool = false;
                }
                else
                {
                    this.Lock.SetActive(false);
                }
            }
            else if (btn == this.BtnDownBet)
            {
                this.Lock.SetActive((Engine.GameDatas.GameDatasManager.Get<UserData>().Level < value2));
            }
            return oribool;
        }
    }

    /// <summary>
    /// Returns the next player level needed to unlock a higher bet, or 0 when none remains. It
    /// starts just past the highest usable bet level and walks upward. Example: usable level 4,
    /// MaxLevel 10, user level 20, BetUnlock 15 at index 5 and 25 at index 6: index 5 passes, and
    /// index 6 returns 25.
    /// </summary>
    public int FindBetLockSet()
    {
        if (Engine.GameDatas.GameDatasManager.Get<SlotData>().GetNowCanUseMaxBetLevelFormId(false) >= SlotController.CommonData.MaxLevel)
        {
            return 0;
        }
        int betIndex = Engine.GameDatas.GameDatasManager.Get<SlotData>().GetNowCanUseMaxBetLevelFormId(false);
        for (; ; )
        {
            betIndex++;
            int BetUnlockTmp = CSSettingsV3.Level.LevelBet[betIndex].BetUnlock;
            if (Engine.GameDatas.GameDatasManager.Get<UserData>().Level < BetUnlockTmp)
            {
                return BetUnlockTmp;
            }
            // The bound is checked after the lookup, so the entry at MaxLevel itself is still
            // examined before 0 is returned.
            if (betIndex >= SlotController.CommonData.MaxLevel)
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Locks input while reels spin: the auto and spin buttons are disabled. In manual mode the
    /// spin button is swapped for the stop button, which also starts non-interactable. The
    /// spin-image fade is paused and the image is hidden.
    /// </summary>
    public void InSpinState()
    {
        this.UIAutoButtons.GetComponent<SimpleButton>().interactable = false;
        if (this._controller.IsAutoMode == AutoMode.None)
        {            
            this.UISpinButton.SetActive(false);
            this.UIStopButton.SetActive(true);
        }
        this.UISpinButton.GetComponent<SimpleButton>().interactable = false;
        this.UIStopButton.GetComponent<Button>().interactable = false;
        tweenSpinImg.Pause();
        ImageSpin.gameObject.SetActive(false);
    }

    /// <summary>
    /// Restores the idle bar after a spin. It clears auto mode through StopContent, shows the spin
    /// button and re-enables input. It then starts or resumes the spin-image fade.
    /// </summary>
    public void InStopState()
    {
        this.StopContent();        
        this.UISpinButton.SetActive(true);
        this.UIAutoButtonsRed.SetActive(false);
        this.UIStopButton.SetActive(false);
        this.UIAutoButtons.GetComponent<SimpleButton>().interactable = true;
        this.UISpinButton.GetComponent<SimpleButton>().interactable = true;
        if (tweenSpinImg == null)
        {
            // A zero-duration fade sets alpha to 1 at once, so the 1-second yoyo loop between 1
            // and 0.1 starts from full opacity.
            this.ImageSpin.DOFade(1f, 0f);
            tweenSpinImg = ImageSpin.DOFade(0.1f, 1f).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false);
        }
        else
        {
            ImageSpin.gameObject.SetActive(true);
            tweenSpinImg.Play();
        }
        
    }

    /// <summary>
    /// Shared by InStopState and OnClickAutoButtons to show the auto art text and set the
    /// controller back to AutoMode.None.
    /// </summary>
    private void StopContent()
    {
        this.ArtTxAutoButtons.SetActive(true);
        this._controller.IsAutoMode = AutoMode.None;
    }

    public void SetWin(double win)
    {
        this.UIWin.text = win.ExFormatNumberWithComma();
    }

    public void SetTotalBet(double bet)
    {
        this.UITotalBet.text = bet.ExFormatNumberWithComma();
    }

    /// <summary>
    /// The lock check may turn a requested true into false. The tip button is shown exactly when
    /// the real button ends up disabled.
    /// </summary>
    public void SetUpBetInteractable(bool value)
    {
        value = this.CheckBetLock(value, this.BtnUpBet);
        this.BtnUpBet.interactable = value;
        this.TipBtnUpBet.gameObject.SetActive(!value);
    }

    /// <summary>
    /// Restarts the unlock tip from the start: all of this panel's coroutines are stopped and any
    /// running slide is killed before a new ShowTip begins.
    /// </summary>
    public void ShowBetUpTipUI()
    {
        CoroutineV2.StopCoroutinesBy(this, true);

        if (tweenUnLock != null) tweenUnLock.Kill();
        CoroutineV2.Single(ShowTip()).Start(this);
    }

    /// <summary>
    /// Shows the total bet of the next bet level, slides in over 0.5 s, holds for 2 s, slides out
    /// over 0.5 s and then hides.
    /// </summary>
    IEnumerator ShowTip()
    {
        UiUnLockBetTip.transform.localPosition = UnLockBetTipOutXY;
        UiUnLockBetTip.SetActive(true);
        int nextBet = SlotController.CommonData.GetBetLevel(_slotId) + 1;
        TxUnLockBetTipNum.text = Engine.GameDatas.GameDatasManager.Get<SlotData>().GetTotalBet(this._slotId, nextBet).ExFormatNumberWithComma();
        tweenUnLock = UiUnLockBetTip.transform.DOLocalMove(UnLockBetTipInXY, 0.5f);
        yield return tweenUnLock.WaitForCompletion();

        yield return CoroutineV2.WaitTime(2f).Start();

        tweenUnLock = UiUnLockBetTip.transform.DOLocalMove(UnLockBetTipOutXY, 0.5f).SetAutoKill(false);
        yield return tweenUnLock.WaitForCompletion();
        UiUnLockBetTip.SetActive(false);

    }

    public void SetDownBetInteractable(bool value)
    {
        value = this.CheckBetLock(value, this.BtnDownBet);
        this.BtnDownBet.interactable = value;
        this.TipBtnDownBet.gameObject.SetActive(!value);
    }

    /// <summary>
    /// SpinTimes lives on the controller, so this writes shared state and then refreshes the label
    /// from it.
    /// </summary>
    public void SetSpinTimes(int num)
    {
        this._controller.SpinTimes = num;
        this.SetSpinTimesStr();
    }

    public void SetSpinTimesStr()
    {
        // -1 means unlimited spins and is shown as the infinity sign, matching the auto panel
        // labels.
        if (this._controller.SpinTimes != -1)
        {
            string value = this._controller.SpinTimes.ExFormatNumberWithComma();
            this.SpinTimesStr.text = value;
        }
        else
        {
            this.SpinTimesStr.text = "∞";
        }
    }

    /// <summary>
    /// Switches between the respin counter and the normal buttons. Showing it hides spin, auto, red
    /// auto and stop. Hiding it shows the red auto buttons when auto mode is on, and the stop
    /// button when it is off.
    /// </summary>
    public void ShowReSpinInfo(bool show)
    {
        this.reSpinAni = false;
        this.UIReSpin.transform.parent.gameObject.SetActive(show);
        this.UISpinButton.SetActive(!show);
        this.UIAutoButtons.SetActive(!show);

        if (show == true)
        {
            this.UIAutoButtonsRed.SetActive(false);
            this.UIStopButton.SetActive(false);
        }
        else
        {
            this.UIAutoButtonsRed.SetActive(this._controller.IsAutoMode != AutoMode.None);
            this.UIStopButton.SetActive(this._controller.IsAutoMode == AutoMode.None);
        }
    }

    public void SetReSpin(int num, int maxRound)
    {
        // The label shows rounds done rather than left, e.g. num 2 of maxRound 5 shows 3.
        this.UIReSpinCurrentRound.text = (maxRound - num).ExFormatNumberWithComma();

        // The previous max is parsed from the label before it is overwritten, so it can be
        // compared with the new maxRound.
        int orgMax = Convert.ToInt16(this.UIReSpinMaxRound.text);

        this.UIReSpinMaxRound.text = maxRound.ExFormatNumberWithComma();

        if (reSpinAni == false)
        {
            reSpinAni = true; 
        }
        else
        {
            if (maxRound > orgMax)
            {
                // Pulses the max label to double size and back over two 0.2 s loops when extra
                // rounds are granted.
                UIReSpinMaxRound.transform.DOScale(2f, 0.2f).SetLoops(2, LoopType.Yoyo);
            }
        }
    }

    void UpdateDailyMission(object[] param)
    {
        SetDailyMissionData(true);
    }

    /// <summary>
    /// Refreshes the mission widget from MissionData. With a current mission, it shows turns for
    /// type 8 or a fixed string otherwise, and sizes the bar by Progress/Total. With no current
    /// mission (-1), it fills the bar, shows the completion object and starts the countdown.
    /// </summary>
    public void SetDailyMissionData(bool bShowAni = false)
    {
        if (Engine.GameDatas.GameDatasManager.Get<MissionData>().NowDailyMissionId != -1)
        {
            int missionId = Engine.GameDatas.GameDatasManager.Get<MissionData>().NowDailyMissionId;
            var missionData = Engine.GameDatas.GameDatasManager.Get<MissionData>().DailyMissions[missionId];
            int missionType = CSSettingsV3.Mission.General[missionData.Id].Type;
            if (missionType == 8)
            {
                // A turn label still at "1" while the new turn count differs is treated as a
                // failed turn-limited mission, and the fail tip is shown for 3 s.
                if (UIDailyMissionTimeText.text == "1" && Engine.GameDatas.GameDatasManager.Get<MissionData>().NowDailyMissionTurns != 1)
                {
                    CoroutineV2.Single(ShowDailyMissionFail()).Start(this);
                }
                UIDailyMissionTimeText.text = Engine.GameDatas.GameDatasManager.Get<MissionData>().NowDailyMissionTurns.ToString();
            }
            else
            {
                UIDailyMissionTimeText.text = CSSettingsV3.String.Get(55015);
            }
            float rate = (float)(missionData.Progress / missionData.Total);
            // Bar height is 100 × rate, and the water and light sit at 100 × rate − 50; e.g. rate
            // 0.4 gives height 40 and Y −10.
            UIDailyMissionBar.GetComponent<RectTransform>().sizeDelta = new Vector2(100f, 100f * rate);
            UIDailyMissionWaterAni.transform.localPosition = new Vector3(0, 100f * rate - 50f, 0);
            UIDailyMissionLightAni.transform.localPosition = new Vector3(0, 100f * rate - 50f, 0);
            CoroutineV2.Single(ShowDailyMissionAni()).Start(this);
            UIDailyMissionGift.SetActive(true);

            // A full bar switches the gift to its award animation and replaces the turn text with
            // the completion string.
            if (rate >= 1f)
            {
                UIDailyMissionGift.GetComponent<Animator>().Play("Slot_DailyQuest_GiftAward");
                UIDailyMissionTimeText.text = CSSettingsV3.String.Get(55016);
            }
            else
            {
                UIDailyMissionGift.GetComponent<Animator>().Play("Slot_DailyQuest_GiftIdle");
            }
            bMissionCount = false;
            UIDailyMissionSucessObj.SetActive(false);
        }
        else
        {
            float rate = 1f;
            UIDailyMissionBar.GetComponent<RectTransform>().sizeDelta = new Vector2(100f, 100f * rate);
            UIDailyMissionWaterAni.transform.localPosition = new Vector3(0, 100f * rate - 50f, 0);
            UIDailyMissionLightAni.transform.localPosition = new Vector3(0, 100f * rate - 50f, 0);
            UIDailyMissionGift.SetActive(false);
            nowDailyTime = Engine.GameDatas.GameDatasManager.Get<MissionData>().DailyRemainTime;
            bMissionCount = true;
            UIDailyMissionTimeText.text = CSSettingsV3.String.Get(55016);
            UIDailyMissionSucessObj.SetActive(true);
        }

        for (int i = 0; i < MissionGiftImgs.Length; ++i)
        {
            // Only the gift image whose index equals the current mission id stays active; with id
            // -1, all of them are hidden.
            MissionGiftImgs[i].SetActive(i == Engine.GameDatas.GameDatasManager.Get<MissionData>().NowDailyMissionId);
        }
    }

    public IEnumerator ShowDailyMissionAni()
    {
        UIDailyMissionLightAni.SetActive(true);
        yield return CoroutineV2.WaitTime(1.1f).Start(this);
        UIDailyMissionLightAni.SetActive(false);
    }

    public IEnumerator ShowDailyMissionFail()
    {
        UIDailyMissionFailTip.SetActive(true);
        yield return CoroutineV2.WaitTime(3.0f).Start(this);
        UIDailyMissionFailTip.SetActive(false);
    }

    /// <summary>
    /// Fetches daily mission info from the server. On a valid response it stores the data and
    /// redraws the widget without animation. Otherwise it reports a net error with the request
    /// method and status.
    /// </summary>
    public IEnumerator GetNewDaiiyMissionData()
    {
        var req = new Mission_DailyInfoRequest();
        yield return NetManager<Common.Net.Internal.CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(req);

        var resp = req.Result;
        if (resp.IsValid)
        {
            Engine.GameDatas.GameDatasManager.Get<MissionData>().SetDailyMissionData(resp.Data);
            SetDailyMissionData(false);
        }
        else
        {
            CSMessage.NetError(req.Method, resp.Status);
        }

        yield break;
    }

    /// <summary>
    /// Counts down once per second while bMissionCount is set and formats the time as hh:mm:ss,
    /// e.g. 3725 s gives 01:02:05. When time reaches zero with still no mission, it requests new
    /// data on each tick until SetDailyMissionData clears bMissionCount.
    /// </summary>
    void Update()
    {
        if (bMissionCount)
        {
            if (secondCount >= 1f)
            {
                nowDailyTime--;
                secondCount = 0f;

                if (nowDailyTime > 0)
                {
                    int second = nowDailyTime % 60;
                    int minute = (nowDailyTime / 60) % 60;
                    int hour = nowDailyTime / 3600;
                    UIDailyMissionTimeText.text = string.Format(CSSettingsV3.String.Get(55004), string.Format("{0:D2}", hour), string.Format("{0:D2}", minute), string.Format("{0:D2}", second));
                }
                else if(Engine.GameDatas.GameDatasManager.Get<MissionData>().NowDailyMissionId == -1)
                {
                    CoroutineV2.Single(GetNewDaiiyMissionData()).Start(this);
                }
            }
            else
            {
                secondCount += Time.deltaTime;
            }
        }
    }

    #region UI Event

    public void OnClickSpin()
    {
        // Zero spin times marks a single manual spin, in contrast to -1 set when the auto panel
        // opens.
        this._controller.SpinTimes = 0;
        this._controller.OnSpinUI(string.Empty, 0, false);
    }

    public void OnClickStop()
    {
        this._controller.SpinTimes = 0;
        this._controller.OnStopUI();
    }

    /// <summary>
    /// Closes the auto panel: the slide tween is killed, the panel's Y is reset to 0 so the next
    /// open slides from the start, and the panel and mask are hidden.
    /// </summary>
    public void OnClickAutoButtonsBack()
    {
        this._controller.OnAutoPanelUI();
        if (tween != null) tween.Kill();
        UIAutoPanel.transform.localPosition = new Vector2(UIAutoPanel.transform.localPosition.x, 0f);
        UIAutoPanel.SetActive(false);
        AutoPanelMask.SetActive(false);
    }

    /// <summary>
    /// Toggles auto play. If auto mode is on, it stops it and restores the spin button. Otherwise
    /// it sets SpinTimes to -1 and slides the auto panel up to Y 160 over 0.3 s.
    /// </summary>
    public void OnClickAutoButtons()
    {
        this._controller.OnAutoPanelUI();
        if (this._controller.IsAutoMode != AutoMode.None)
        {
            this._controller.SpinTimes = 0;
            this.UIAutoButtons.GetComponent<SimpleButton>().interactable = false;
            this.UISpinButton.SetActive(true);
            this.UIAutoButtonsRed.SetActive(false);
            this.StopContent();
        }
        else
        {
            this._controller.SpinTimes = -1;
            AutoPanelMask.SetActive(true);
            UIAutoPanel.SetActive(true);
            tween = UIAutoPanel.transform.DOLocalMoveY(160, 0.3f).SetAutoKill(false);
        }
    }

    /// <summary>
    /// Shows the red auto buttons before closing the auto panel, so the bar reflects running auto
    /// play.
    /// </summary>
    public void SetAutoUI()
    {
        this.UIAutoButtonsRed.SetActive(true);
        this.OnClickAutoButtonsBack();
    }

    /// <summary>
    /// index selects one of the auto counts filled in ImplementInitial; the art text stays visible,
    /// unlike in turbo mode.
    /// </summary>
    public void OnClickAutoSpin(int index)
    {
        this.ArtTxAutoButtons.SetActive(true);
        this.SetAutoUI();
        this._controller.OnAutoSpinUI(index, string.Empty , 0);
    }

    public void OnClickTurboSpin()
    {
        this.ArtTxAutoButtons.SetActive(false);
        this.SetAutoUI();
        // Turbo is started with -1, the same value shown as infinity for auto counts.
        this._controller.OnTurboSpinUI(-1, string.Empty, 0);
    }

    /// <summary>
    /// When the up button is disabled, shows a tip above it instead of raising the bet. With no
    /// lock icon it uses string 24507. With the lock shown and the user below the required level,
    /// it uses 24508 filled with that level. Otherwise the text stays empty.
    /// </summary>
    public void OnClickUpBet()
    {
        if (this.BtnUpBet.interactable == false)
        {            
            string value = string.Empty;
            if (this.Lock.activeInHierarchy == false)
            {
                value = CSSettingsV3.String.Get(24507);
            }
            else
            {
                int value2 = this.FindBetLockSet();
                if (Engine.GameDatas.GameDatasManager.Get<UserData>().Level < value2)
                {
                    value = CSSettingsV3.String.Get(24508);
                    value = string.Format(value, value2);
                }
            }
            // The tip is placed above the button by adding the button's height to its position.
            TipManager.ShowTip(TipID.DescribeTip, value, new Vector3(this.BtnUpBet.transform.position.x, this.BtnUpBet.transform.position.y + this.BtnUpBet.GetComponent<RectTransform>().sizeDelta.y));
        }
        else
        {
            this._controller.OnUpBetUI(true);
        }
    }

    public void OnClickDownBet()
    {
        if (this.BtnDownBet.interactable == false)
        {
            TipManager.ShowTip(TipID.DescribeTip, CSSettingsV3.String.Get(24506), new Vector3(this.BtnDownBet.transform.position.x, this.BtnDownBet.transform.position.y + this.BtnDownBet.GetComponent<RectTransform>().sizeDelta.y));
        }
        else
        {
            this._controller.OnDownBetUI(true);
        }
    }

    public void OnClickPaytable()
    {
        this._controller.OnPaytableUI();
    }

    public void OnClickDailyMission()
    {
        DailyMissionPanel.ShowUI(MainControl.NowCanvas);
    }

    public void OnClickGM()
    {
        GMPanel.ShowUI(this._controller.gameObject, GMtype.slot);
    }
    #endregion

    /// <summary>
    /// Returns UIManager's creation coroutine, which the caller must run; onComplete receives the
    /// created panel.
    /// </summary>
    public static IEnumerator Create(GameObject parent, int id, int slotid, SlotController controller, Action<UIPanel> onComplete)
    {
        var request = new UIRequest_SlotBottomUI_Main(id, slotid, controller);

        return UIManager.Instance.Create(parent, request, onComplete);
    }
}
