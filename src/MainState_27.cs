/*
 * Drives the base game of this slot. CheckUseFunc fixes the step order, GetGameRunData fetches a
 * spin for the current total bet, and the steps stop the reels, show jackpot and wins, then enter
 * free spins. Before stopping, positions listed under "ji" are overwritten with symbol 1 while the
 * roller keeps a copy of the original board. The opening board gets one random start index per
 * wheel.
 */
using System.Collections;
using Common.Net;
using Common.Net.Internal;
using EngineU5.NetManagerV2;
using Common.Settings;
using Common.Audio;

public class MainState_27 : BaseMainState
{
    #region Set Data

    /// <summary>
    /// Symbol ids as they appear in slot data. Jackpot is 1, the value StopGetGameRunDataAni writes
    /// into "ji" positions.
    /// </summary>
    public enum SymbolType
    {
        Jackpot = 1,
        Bonus = 2,
        Wild = 3,
        SA = 4,
        SB = 5,
        SC = 6,
        SD = 7,
        SE = 8,
        A = 9,
        K = 10,
        Q = 11,
        J = 12,
        Num_10 = 13,
        Num_9 = 14,
    }

    #endregion

    public Roller_27 _roller { get { return (Roller_27)_rollerType1; } }

    protected override void CheckUseFunc()
    {
        // Free spins are checked after big win and the after-spin animation, so base wins finish
        // before OnFreeSpin takes over. CheckGetResoure runs last.
        StepAction = new IEnumerator[]
                     {
                         CheckCanRun(),
                         StopGetGameRunDataAni(),
                         ShowChangAniBeforGet(),
                         ShowResult(),
                         CheckJp(),
                         ShowAllRewardWin(),
                         CheckBigWin(),
                         ShowChangAniAfterGet(),
                         CheckFreeSpin(),
                         CheckGetResoure()
                     };
    }

    public override IEnumerator GetGameInData()
    {
        {
            {
                {
                    Json data = new Json();
                    data["reel"] = Json.Parse("[]");
                    data["slot"] = Json.Parse("[]");
                    // The main game reads wheel entries 1 to RollerColumnNum, each adding its
                    // symbol list to reel and a random start index to slot.
                    for (int i = 1; i <= _rollerType1.RollerColumnNum; ++i)
                    {
                        Json reel = (Json)CSSettingsV3.Slot027.WheelClient[i]["symbol_list"];
                        data["reel"].AddItem(reel);
                        data["slot"].AddItem((Json)RandomEx.GetInt(0, reel.Count - 1));
                    }
                    GameInData = data;
                }
            }
        }
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        // The request carries the total bet for this slot id.
        var request = new Slot27_SpinRequest(CommonData.GetTotalBet(_setting.ID));
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        var result = request.Result;
        if (result.IsValid)
        {
            GameRunData = result.Data; // 包含 slot, line, way, cards, ...
        }
        else
        {
            CSMessage.NetError(request.Method, result.Status);
        }
    }


    protected override IEnumerator CheckJp()
    {
        Json jpData = GameRunData["jp"];
        if (jpData == null) yield break;

        // A 2 s pause before the jackpot display; unlike the free-spin version, no reel mask is
        // shown.
        yield return CoroutineV2.WaitTime(2f).Start();
        yield return CoroutineV2.Single(_controller.OnJackpot((int)jpData[0], (double)jpData[1], this)).Start();
        JoinWinMoney((double)jpData[2]);
        RollerBase.RemoveAllSymBolAni();
    }

    protected override IEnumerator StopGetGameRunDataAni()
    {
        if (GameRunData["ji"] != null)
        {
            // 記錄原盤面
            _roller.tempData = Json.Parse("[]");
            foreach (var data in GameRunData["slot"])
                _roller.tempData.AddItem(data.Value);

            // IamUnlucky, 轉出全1盤面, 3個固定後能出現玩法
            foreach (var pos in GameRunData["ji"])
                GameRunData["slot"][(int)pos.Value] = 1;
        }

        Json slotData = GameRunData["slot"];
        // Ready-hand data reaches OnStop only when it is non-empty and the spin is not a
        // click-stop outside free spins. A click-stop in the base game passes null.
        if (!(_controller.IsClickStop && TypeGame != GameType.FREESPIN))
        {
            if (ReadyHandData.Count != 0)
            {
                yield return CoroutineV2.Single(_controller.OnStop(this, slotData, ReadyHandData)).Start();
            }
            else
            {
                yield return CoroutineV2.Single(_controller.OnStop(this, slotData, null)).Start();
            }
        }
        else
        {
            yield return CoroutineV2.Single(_controller.OnStop(this, slotData, null)).Start();
        }
    }

    protected override IEnumerator ShowAllRewardWin()
    {
        // All Line Win
        Json data = GameRunData["line"];
        // Line amounts are item 2 of each entry, while way and scatter amounts are item 1. Each
        // group's sum is added before that group's own display.
        double money = 0;
        if (data != null)
        {
            foreach (var line in data)
                money += (double)line.Value[2];
            JoinWinMoney(money);
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return CoroutineV2.Single(RollerBase.AllLineWin(data, money)).Start();
        }

        // All Way Win
        data = GameRunData["way"];
        money = 0;
        if (data != null)
        {
            foreach (var way in data)
                money += (double)way.Value[1];
            JoinWinMoney(money);
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return CoroutineV2.Single(RollerBase.AllWayWin(data, money)).Start();
        }

        // All Scatter Win
        data = GameRunData["scatter"];
        money = 0;
        if (data != null)
        {
            foreach (var scatter in data)
                money += (double)scatter.Value[1];
            JoinWinMoney(money);
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return CoroutineV2.Single(RollerBase.AllScatterWin(data, money)).Start();
        }
    }

    /// <summary>
    /// The delay wait runs only on the first call, because the self-call passes the default false.
    /// Lines and scatters are then shown again on each pass.
    /// </summary>
    protected override IEnumerator ShowLineScatterWin(Json lineData, Json scatterData, bool delay = false)
    {
        if (delay)
        {
            yield return CoroutineV2.Single(RollerBase.NoAutoRewardWinDelay()).Start(this);
        }
        if (lineData != null)
        {
            yield return CoroutineV2.Single(RollerBase.LineWin(lineData)).Start(this);
        }
        if (scatterData != null)
        {
            yield return CoroutineV2.Single(RollerBase.ScatterWin(scatterData)).Start(this);
        }
        yield return CoroutineV2.Single(ShowLineScatterWin(lineData, scatterData)).Start(this);
    }

    protected override IEnumerator CheckFreeSpin()
    {
        // Item 0 of "free" lists the symbols to animate, and item 1 is the free-spin count passed
        // to OnFreeSpin. Music stops just before the switch, and symbol animations are cleared
        // after it returns.
        if (!CheckGetFreeSpinData()) yield break;

        Json freeData = GameRunData["free"];
        RollerBase.ShowSymBolAni(freeData[0]);
        yield return CoroutineV2.WaitTime(2f).Start();
        yield return CoroutineV2.Single(BeforFreeSpinAni()).Start();
        CSAudio.StopMusic();
        yield return CoroutineV2.Single(_controller.OnFreeSpin((int)freeData[1])).Start();
        RollerBase.RemoveAllSymBolAni();
    }
}
