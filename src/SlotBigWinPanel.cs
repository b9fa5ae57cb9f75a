/*
 * Plays a staged big-win presentation. The request picks a portrait or landscape prefab by id and
 * passes the show parameters. The panel counts the amount up while it shows one stage object and
 * coin effect after another. After the last stage, or after a skip, it enters an end phase: the ok
 * and share buttons appear and a timer polls the button state each second, closing the panel when
 * it runs out. _CurDatas and _clickSkip carry progress between the stage coroutine and the skip
 * handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Engine;
using Facebook.Unity;
using Common.Settings;
using DG.Tweening;
using Common.Audio;
using System;

public class SlotBigWin : MonoBehaviour
{
    [HeavyDutyInspector.Comment("數字文字", HeavyDutyInspector.CommentType.Info)]
    public Text NumTx;
    double Num;
    private void Awake()
    {

    }

    public void showNumTx(double num, float time = 1f)
    {
        NumTx.text = num.ExFormatNumberWithComma();
    }

    public void UpdateTween(double num)
    {
        NumTx.text = num.ExFormatNumberWithComma();
    }
}

public class UIRequest_SlotBigWinPanel : UIRequest
{
    private string _path;

    public UIRequest_SlotBigWinPanel(int id, object[] param)
    {
        _path = MainControl.Instance.IsPortrait
            ? "Slot/UI/BigWin/SlotBigWinPanel_Portrait_" + id
            : "Slot/UI/BigWin/SlotBigWinPanel_" + id;
        ShowData = param;
    }

    public override string Path { get { return _path; } }
}

public class SlotBigWinPanel : UI3DPanel
{
    [HeavyDutyInspector.Comment("拿來裝bigWin的視窗", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] SlotBigWin;
    [HeavyDutyInspector.Comment("共用滾數字", HeavyDutyInspector.CommentType.Info)]
    public Text MoneyText;
    [HeavyDutyInspector.Comment("跑各階層coin特效", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] CoinAniContent;
    [HeavyDutyInspector.Comment("共用按鈕位置", HeavyDutyInspector.CommentType.Info)]
    public GameObject BigWinBtnContent;

    /// <summary>
    /// Progress shared with ClickSkip: [0] is the stage count, [1] the loop index of the running
    /// stage and [2] the stage object now shown.
    /// </summary>
    int[] _CurDatas = new int[3];
    double Num;
    double _num;
    int _showIdx;
    readonly float PROCESS_SHOW_TIME = 3f;
    int waitEndTime = 3;
    float countTime;
    /// <summary>
    /// Set when the end phase starts; after that, ClickSkip returns at once.
    /// </summary>
    bool _clickSkip;
    bool _clickOk;
    /// <summary>
    /// Counts share callbacks: one when the button is clicked and one more after a successful post,
    /// see checkClick.
    /// </summary>
    int _clickShare;
    int SlotID;
    UISlotBigWinBtn _slotBigWinBtn;
    Tween _textTween;
    int _soundID; // 音效
    AutoMode _autoMode; // 自動旋轉模式

    protected override void ImplementDestroy()
    {
        base.ImplementDestroy();
        // Stops the stage coroutines this panel owns, so none of them touches destroyed objects.
        CoroutineV2.StopCoroutinesBy(this, true);
    }

    protected override void ImplementInitial(object[] initData)
    {
        _slotBigWinBtn = UISlotBigWinBtn.CreateUI(BigWinBtnContent,clickEvent);
    }

    //顯示大獎面板
    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        Common.Audio.CSAudio.StopMusic();
        _clickSkip = false;
        _clickOk = false;
        _clickShare = 0;
        // showData[0] is the stage count, so 3 stages give _showIdx 2 and a 9-second count-up: 3
        // seconds per stage, matching the wait in ShowStageUI.
        _showIdx = (int)showData[0] - 1;
        _num = (double)showData[1];
        _autoMode = (AutoMode)showData[2];
        SlotID = (int)showData[3];
        this.gameObject.SetActive(true);
        showBtnState(false, false, false);
        showNumTx(_num, PROCESS_SHOW_TIME * (int)showData[0]);
        yield return CoroutineV2.Single(ShowBigWinUI((int)showData[0])).Start(this);
    }

    public void showNumTx(double num, float time = 1f)
    {
        Num = 0;
        _textTween = DOTween.To(() => Num, x => Num = x, num, time);

        _textTween.OnUpdate(new TweenCallback(() =>
        {
            UpdateTween(Num);
        }));
    }


    public void UpdateTween(double num)
    {
        MoneyText.text = num.ExFormatNumberWithComma();
    }

    IEnumerator ShowStageUI(int idx, int Max, bool skip = false)
    {
        // A normal stage plays the slot's big-win start sound offset by its stage index; a skip
        // stops the current sound and plays a fixed id instead.
        if (!skip)
            _soundID = SlotCommonData.GetSoundStartId(SlotID, SlotDefaultSound.BigWin) + idx;
        else
        {
            SlotController.SlotSoundPool.Stop(_soundID);
            _soundID = 905;
        }
        SlotController.SlotSoundPool.Play(_soundID);
        SlotBigWin[idx].SetActive(true);
        _CurDatas[2] = idx;
        yield return new WaitForSeconds(PROCESS_SHOW_TIME);
        //停掉音效
        if (idx < Max)
        {
            // Only stages before the last are hidden and silenced, so the final stage stays on
            // screen and its sound keeps playing into the end phase.
            SlotBigWin[idx].SetActive(false);
            SlotController.SlotSoundPool.Stop(_soundID);
        }
    }

    protected override IEnumerator ImplementHide(object[] hideData)
    {
        SlotBigWin[_showIdx].SetActive(false);
        // Expects at least five coin effects, and switches all five off however many stages ran.
        for (int i = 0; i < 5; i++)
        {
            CoinAniContent[i].SetActive(false);
        }

        TimerEx.RemoveTimer(this);
        yield break;
    }

    void bigWinShowEnd(float num = 0)
    {
        TimerEx.RemoveTimer(this);
        Close();
    }

    void checkSkip(float num = 0)
    {
        if (_clickSkip)
        {
            // Once the end phase is on, this restarts the count-up over half a second and enters
            // the end phase again.
            CoroutineV2.StopCoroutinesBy(this, true);
            showNumTx(_num, .5f);
            showBigWin();
        }
    }

    IEnumerator ShowBigWinUI(int total)
    {
        for (int i = 0; i < total; i++)
        {
            _CurDatas[0] = total;
            _CurDatas[1] = i;
            CoinAniContent[i].SetActive(true);
            yield return CoroutineV2.Single(ShowStageUI(i, _showIdx)).Start(this);
        }
        showBigWin();
    }

    void showBigWin(float num = 0)
    {
        // Marks the end phase and starts a waitEndTime-second countdown that calls checkClick each
        // second and closes the panel when it completes.
        _clickSkip = true;
        showBtnState(false, true, true);
        countTime = waitEndTime;
        countTimeEvent(waitEndTime, checkClick, bigWinShowEnd);
    }

    void checkClick(float num = 0)
    {
        // Runs on every timer second and after every ok or share click.
        countTime -= 1f;
        if (_clickOk)
        {
            TimerEx.RemoveTimer(this);

            // 取得設定值
            var showTime = (int)CSSettingsV3.Fixed[301 + _showIdx].Value;

            // The delay comes from the fixed setting at 301 plus the stage index. Stopping auto
            // mode or a delay of zero closes the panel at once; otherwise the panel hides and
            // closes after that many seconds.
            if (_autoMode == AutoMode.StopAuto || showTime == 0)
                Close();
            else
            {
                gameObject.SetActive(false);
                TimerEx.Count(this, showTime).OnCompleted(x => Close()).Start();
            }
        }
        else if (_clickShare == 1)
        {
            // The first share callback stops the countdown, so the panel waits for the post; the
            // second, sent on success, closes the panel.
            TimerEx.RemoveTimer(this);
        }
        else if (_clickShare == 2)
        {
            Close();
        }
    }

    void countTimeEvent(float time, Action<float> callback1sec, Action<float> callback)
    {
        TimerEx.Count(this, time)
        .On1Second(callback1sec)
        .OnCompleted(callback)
        .Start();
    }

    void showBtnState(bool skip, bool ok, bool share)
    {
        _slotBigWinBtn.skipBtn.gameObject.SetActive(skip);
        _slotBigWinBtn.okBtn.gameObject.SetActive(ok);
        _slotBigWinBtn.shareBtn.gameObject.SetActive(share);
        if (share)
        {
            _slotBigWinBtn.CheckFb(_showIdx + 1, _num);
        }
    }

    void showResultUI()
    {
    }

    void showSkipResultUI()
    {
    }
    void clickEvent(string btnName)
    {
        // These names must match the button GameObject names that UISlotBigWinBtn passes to the
        // callback.
        switch (btnName)
        {
            case "Button_skip":
                ClickSkip();
                break;
            case "Button_ok":
                _clickOk = true;
                checkClick();
                break;
            case "Button_share":
                _clickShare += 1;
                checkClick();
                break;
        }
    }

    public void ClickSkip()
    {
        if (_clickSkip)
            return;

        // Skipping mid-sequence: with 3 stages while stage 0 shows, _CurDatas is {3,0,0}. Stage 0
        // hides, coin effects 0 to 2 turn on, and the last stage starts in skip mode and stays
        // visible.
        if (_CurDatas[2] < _showIdx)
        {
            CoroutineV2.StopCoroutinesBy(this, true);
            SlotBigWin[_CurDatas[2]].SetActive(false);
            for (int i = _CurDatas[1]; i < _CurDatas[0]; i++)
            {
                CoinAniContent[i].SetActive(true);
            }
            CoroutineV2.Single(ShowStageUI(_CurDatas[0] - 1, _showIdx, true)).Start(this);
        }
        else
        {
            // Already on the last stage, so only its sound is swapped.
            SlotController.SlotSoundPool.Stop(_soundID);
            _soundID = 905;
            SlotController.SlotSoundPool.Play(_soundID);
        }

        // The count-up is cut short and the final amount is written directly.
        _textTween.Kill();
        MoneyText.text = _num.ExFormatNumberWithComma();
        showBigWin();
        _CurDatas[0] = _CurDatas[1] = _CurDatas[2] = 0;
    }
}
