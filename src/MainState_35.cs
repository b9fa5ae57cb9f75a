/*
 * Drives one spin of slot 35 and its three-card bonus pick before free spins. GetGameInData builds
 * a random idle board from the client wheel settings, and GetGameRunData fetches the spin result.
 * When free-spin data is present, CheckFreeSpin runs BeforFreeSpinAni, which opens the pick
 * overlay and starts a countdown of Wait_time seconds. A pick from SlotBonusGame_35, or TimingEnd
 * when the countdown runs out, goes through ClickBonus to OpenBonusShow and OpenRemaining. Those
 * reveal the cards and stop the tagged wait, and CheckFreeSpin then hands GameRunData["free"][1]
 * to the controller's OnFreeSpin.
 */
using UnityEngine;
using Common.Audio;
using Common.Net;
using Common.Net.Internal;
using EngineU5.NetManagerV2;
using System.Collections;
using System;
using Common.Settings;

public class MainState_35 : BaseMainState
{
    /// <summary>
    /// Set false when the overlay opens and true on the first pick, so later clicks or the
    /// countdown's auto-pick are ignored until the next bonus.
    /// </summary>
    bool click_lock = false;
    /// <summary>
    /// 1-based number of the picked card, 1 to 3; OpenBonusShow and OpenRemaining compare it with
    /// the loop index plus one.
    /// </summary>
    int _pokeIdx = 0;
    /// <summary>
    /// Seconds before TimingEnd picks card 2 for the player.
    /// </summary>
    float Wait_time = 10;
    public enum SymbolType
    {
        Scatter = 1,
        Wild = 2,
        SA = 3,
        SB = 4,
        SC = 5,
        SD = 6,
        SE = 7,
        A = 8,
        K = 9,
        Q = 10,
        J = 11,
        Num_10 = 12,
        Num_9 = 13,
    }

    public Roller_35 _roller
    {
        get
        {
            return (Roller_35)_rollerType1;
        }
    }

    protected override void CheckUseFunc()
    {
        StepAction = new IEnumerator[]
        {
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowChangAniBeforGet(),
            ShowResult(),
            ShowAllRewardWin(),
            CheckBigWin(),
            ShowChangAniAfterGet(),
            CheckFreeSpin(),
            CheckGetResoure()
        };
    }

    public override IEnumerator GetGameInData()
    {
        Json SlotInitial = new Json();
        SlotInitial["reel"] = Json.Parse("[]");
        SlotInitial["slot"] = Json.Parse("[]");
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            Json wheelClient = (Json)CSSettingsV3.Slot035.WheelClient[i]["symbol_list"];
            SlotInitial["reel"].AddItem(wheelClient);
            // A random start position on each reel's symbol list, so the idle board differs
            // between loads; WheelClient is keyed by 1-based column.
            int svalue = RandomEx.GetInt(0, wheelClient.Count - 1);
            SlotInitial["slot"].AddItem(svalue);
        }
        GameInData = SlotInitial;
        yield return null;
    }

    public override IEnumerator GetGameRunData()
    {
        //送出請求
        Slot35_SpinRequest request = new Slot35_SpinRequest(
            CommonData.GetTotalBet(_setting.ID));
        yield return NetManager.SendAsync(request);
        CasinoResponse result = request.Result;

        // On an invalid response GameRunData keeps its previous value and only the network error
        // is reported.
        if (result.IsValid) GameRunData = result.Data;
        else CSMessage.NetError(request.Method, result.Status, string.Empty);

        yield break;
    }

    protected virtual IEnumerator CheckFreeSpin()
    {
        if (!CheckGetFreeSpinData()) yield break;
        // Element 0 drives the symbol animation, element 1 is the count passed to OnFreeSpin, and
        // element 2 decides which card shows child 2 (see OpenRemaining).
        Json freeData = GameRunData["free"];
        RollerBase.RollerMask.SetActive(true);
        RollerBase.ShowSymBolAni(freeData[0]);
        yield return CoroutineV2.WaitTime(2.0f).Start();
        //錄轉進來前的音效
        CSAudio.StopMusic();
        CSAudio.PlaySlotUse(_setting, SlotDefaultSound.BonusBg);
        yield return CoroutineV2.Single(BeforFreeSpinAni()).Start();
        // Started only after the pick sequence returns, so the transition container is cleared 3.5
        // seconds into the free-spin run.
        TimerEx.Count(this, 3.5f)
            .OnCompleted(TransitionsEnd)
            .Start();
        yield return CoroutineV2.Single(_controller.OnFreeSpin((int)freeData[1])).Start();
        //避免盤面結束時還殘留在畫面中
        RollerBase.RemoveAllSymBolAni();
    }
    protected override IEnumerator BeforFreeSpinAni()
    {
        // Reopens picking for this bonus; ClickBonus locks it again.
        click_lock = false;
        //opacity
        _roller.SlotBonusGame.gameObject.SetActive(true);
        //轉場玻璃容器
        _roller.BonusContent.SetActive(true);
        //點擊倒數
        TimerEx.Count(this, Wait_time)
                .OnCompleted(TimingEnd)
                .Start();
        //轉場玻璃大動畫
        _roller.BonusAniContent.ExAddChild(_controller.GetSlotEffect(2).GetChild(0).gameObject);
        // The long wait carries the tag that OpenRemaining passes to CoroutineV2.StopCoroutinesBy
        // once its reveal ends.
        yield return CoroutineV2.WaitTime(1000f).Start("BeforFreeSpinAni");
    }
    void TransitionsEnd(float t)
    {
        _roller.BonusAniContent.ExRemoveAllChildren();
        _roller.BonusContent.SetActive(false);
    }
    public void ClickBonus(int id)
    {
        if (click_lock) return;
        // Cancels the pending countdown, so TimingEnd cannot fire after a manual pick.
        TimerEx.RemoveTimer(this);
        _pokeIdx = id;
        ClickLock(true);
        CoroutineV2.Single(OpenBonusShow()).Start();
    }
    void ClickLock(bool Lock)
    {
        click_lock = Lock;
        // Hides the click overlay whatever value is passed.
        _roller.SlotBonusGame.gameObject.SetActive(false);
    }
    IEnumerator OpenBonusShow()
    {
        for (int i = 0; i < 3; i++)
        {
            // For the picked card, child 5 is turned on and child 2 only when free[2] is 0; the
            // other cards only lose children 4 and 0 here.
            if (_pokeIdx == i + 1)
            {
                GetBonus(i).transform.GetChild(5).gameObject.SetActive(true);
                GetBonus(i).transform.GetChild(2).gameObject.SetActive((int)GameRunData["free"][2] == 0);
                GetBonus(i).transform.GetChild(4).gameObject.SetActive(false);
                GetBonus(i).transform.GetChild(3).gameObject.SetActive(false);
            }
            else
            {
                GetBonus(i).transform.GetChild(4).gameObject.SetActive(false);
                GetBonus(i).transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        SlotController.SlotSoundPool.Play(35403);
        yield return CoroutineV2.WaitTime(1.5f).Start();

        yield return CoroutineV2.Single(OpenRemaining()).Start();

    }
    GameObject GetBonus(int idx)
    {
        // Assumes the transition effect added in BeforFreeSpinAni is child 0 of BonusAniContent,
        // with the three cards under its child 1 in order 0 to 2.
        return _roller.BonusAniContent.transform.GetChild(0).GetChild(1).GetChild(idx).gameObject;
    }
    IEnumerator OpenRemaining()
    {
        int[] result = new int[2];
        // One flag per unpicked card, used in index order; a flag of 0 shows child 2. When free[2]
        // is 0 the picked card already shows it, so neither other card does. Otherwise one of the
        // two is drawn at random, so exactly one of the three cards shows child 2.
        if ((int)GameRunData["free"][2] == 0)
        {
            result[0] = result[1] = 1;
        }
        else
        {
            int _result = RandomEx.GetInt(0, 1);
            if (_result == 0)
            {
                result[0] = 0;
                result[1] = 1;
            }
            else
            {
                result[0] = 1;
                result[1] = 0;
            }
        }

        int resultIdx = 0;
        for (int i = 0; i < 3; i++)
        {
            if (i + 1 != _pokeIdx)
            {
                GetBonus(i).transform.GetChild(4).gameObject.SetActive(false);
                GetBonus(i).transform.GetChild(3).gameObject.SetActive(false);
                // Example: pick 2 with free[2] nonzero and a draw of 0 gives result [0,1], so card
                // 0 shows child 2 and card 2 does not.
                GetBonus(i).transform.GetChild(2).gameObject.SetActive(result[resultIdx] == 0);
                resultIdx++;
            }
        }
        SlotController.SlotSoundPool.Play(35403);
        yield return CoroutineV2.WaitTime(1f).Start();
        SlotController.SlotSoundPool.Play(35404);
        // The effect index is 4 plus free[2], and the child for the picked card is added; e.g.
        // pick 3 with free[2] equal to 1 takes child 2 of effect 5.
        _roller.BonusAniContent.ExAddChild(_controller.GetSlotEffect(4 + (int)GameRunData["free"][2]).GetChild(_pokeIdx - 1).gameObject);
        yield return CoroutineV2.WaitTime(2f).Start();
        // Ends the tagged wait in BeforFreeSpinAni.
        CoroutineV2.StopCoroutinesBy("BeforFreeSpinAni");
    }
    IEnumerator StartTimingClientStop()
    {
        yield break;
    }
    void TimingEnd(float t)
    {
        TimerEx.RemoveTimer(this);
        // Picks card 2, the middle one, through the same path as a click.
        ClickBonus(2);
    }
}
