/*
 * Drives one free spin of this slot. The steps run in the order fixed by CheckUseFunc, the result
 * is fetched from the server, and rewards and jackpots are shown through FreeSpinRoller_27. When a
 * result carries "ds", the last step starts the roller's dragon spin, which replaces the free-spin
 * reels.
 */
using System.Collections;
using Common.Net;
using Common.Net.Internal;
using EngineU5.NetManagerV2;
using Common.Settings;
using Common.Audio;

public class FreeSpinState_27 : BaseFreeSpinState
{
    /// <summary>
    /// Typed view of the shared roller; the cast throws if the roller is of another type.
    /// </summary>
    public FreeSpinRoller_27 _FSroller
    {
        get { return (FreeSpinRoller_27)_rollerType1; }
    }

    public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        base.SetData(controller, setting, gameBase);
        // The spin limit is a fixed setting value times 8 plus 8; for example, a value of 2 gives
        // 24.
        SpinLimitRound = (int)CSSettingsV3.SlotFixedBvalue(_setting.ID, 1030) * 8 + 8;
    }

    protected override void CheckUseFunc()
    {
        // ShowChangAniAfterGet comes last, after CheckBigWin, so the dragon spin starts only after
        // the free spin's wins have been shown.
        StepAction = new IEnumerator[]{CheckCanRun(),
                                       StopGetGameRunDataAni(),
                                       ShowChangAniBeforGet(),
                                       ShowResult(),
                                       CheckRetriggerFreeSpin(),
                                       CheckJp(),
                                       ShowAllRewardWin(),
                                       CheckBigWin(),
                                       ShowChangAniAfterGet()};
    }

    public override IEnumerator GetGameInData()
    {
        {
            {
                {
                    Json data = new Json();
                    data["reel"] = Json.Parse("[]");
                    data["slot"] = Json.Parse("[]");
                    // Free spins read wheel entries 6 to RollerColumnNum + 5, five past the main
                    // game's 1 to RollerColumnNum. With 5 columns that is entries 6 to 10, each
                    // adding its symbol list and a random start index.
                    for (int i = 6; i <= _rollerType1.RollerColumnNum + 5; ++i)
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
        var request = new Slot27_FgSpinRequest();
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        var result = request.Result;
        if (result.IsValid)
        {
            GameRunData = result.Data; // 包含 slot, line, way, cards, ...
        }
        else
        {
            // On failure GameRunData is not replaced and keeps its previous value, and the error
            // is reported.
            CSMessage.NetError(request.Method, result.Status);
        }
    }


    protected override IEnumerator ShowAllRewardWin()
    {
        // All Line Win
        Json data = GameRunData["line"];
        double money = 0;
        if (data != null)
        {
            // A line's win amount is item 2 of its entry, and the whole sum is added before the
            // display starts.
            foreach (var line in data)
                money += (double)line.Value[2];
            JoinWinMoney(money);
            // A different sound plays when the result has "w" entries, whose dragon sequence
            // AllLineWin runs after the lines.
            if (GameRunData["w"] != null)
            {
                SlotController.SlotSoundPool.Play(27133);
            }
            else
                SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return CoroutineV2.Single(RollerBase.AllLineWin(data, money)).Start();
        }

        // All Scatter Win
        data = GameRunData["scatter"];
        money = 0;
        if (data != null)
        {
            // A scatter's win amount is item 1 of its entry.
            foreach (var scatter in data)
                money += (double)scatter.Value[1];
            JoinWinMoney(money);
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            yield return CoroutineV2.Single(RollerBase.AllScatterWin(data, money)).Start();
        }
    }


    protected override IEnumerator CheckJp()
    {
        Json jpData = GameRunData["jp"];
        if (jpData == null) yield break;
        // Masks the reels before the 2 s pause and the jackpot display. Items 0 and 1 go to the
        // jackpot display and item 2 is added as win money.
        RollerBase.RollerMask.SetActive(true);
        yield return CoroutineV2.WaitTime(2f).Start();
        yield return CoroutineV2.Single(_controller.OnJackpot((int)jpData[0], (double)jpData[1], this)).Start();
        JoinWinMoney((double)jpData[2]);
        RollerBase.RemoveAllSymBolAni();
    }

    protected override IEnumerator ShowChangAniBeforGet() { yield break; }
    protected override IEnumerator ShowChangAniAfterGet()
    {
        if (GameRunData["ds"] != null)
        {
            yield return CoroutineV2.Single(_FSroller.RunDragonSpin()).Start();
        }
    }
}
