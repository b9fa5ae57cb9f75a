/*
 * Free-spin state that builds a random starting reel layout from client wheel settings, fetches
 * each spin result from the server and presents it. CheckUseFunc sets the step coroutines.
 * GetGameRunData fills GameRunData, which ShowResult then reads for its scatter, feature, jackpot
 * and wild fields. A choice counter kept on the main state is shown on the roller, and it grows by
 * one for each spin with three or more scatters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Settings;
using Common.Net;
using Common.Net.Internal;
using EngineU5.NetManagerV2;
using UnityEngine;

public class FreeSpinState_51 : BaseFreeSpinState
{
    public FreeSpinState_51()
    {
    }

    /// <summary>
    /// Fetches and casts the main state again on every access, so that state must be a
    /// MainState_51.
    /// </summary>
    private MainState_51 mainState { get { return (MainState_51)_controller.GetState(GameType.MAIN); } }

    protected override void CheckUseFunc()
    {
        // The step coroutines for each spin, in this order.
        StepAction = new[]
        {
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowChangAniBeforGet(),
            ShowResult(),
            ShowAllRewardWin(),
            CheckBigWin(),
        };
    }

    public override IEnumerator GetGameInData()
    {
        Json json = new Json();
        json["reel"] = Json.Parse("[]");
        json["slot"] = Json.Parse("[]");
        // For each 1-based column i, takes the symbol list of wheel 1000 + i and a random start
        // position drawn against its count; for example, column 3 reads wheel 1003.
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            var symbolList = (Json)CSSettingsV3.Slot051.WheelClient[1000+i]["symbol_list"];
            json["reel"].AddItem(symbolList);
            json["slot"].AddItem(RandomEx.GetInt(0, symbolList.Count));
        }
        GameInData = json;

        SpinLimitRound = 9999;
        ((Roller_51)RollerBase).TxWild.text = "";
        ((Roller_51)RollerBase).TxChoicTimes.transform.parent.gameObject.SetActive(mainState.ChoiceTimes != 0);
        // The counter shows only when choices are stored, written as "*" plus the count.
        if (mainState.ChoiceTimes != 0)
        {
            ((Roller_51)RollerBase).TxChoicTimes.text = "*" + mainState.ChoiceTimes.ToString();
        }

        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        var request = new Common.Net.Slot51_FgSpinRequest();

        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        var result = request.Result;
        // On an invalid result GameRunData keeps its earlier value and a network error is
        // reported.
        if (result.IsValid)
        {
            GameRunData = result.Data;
        }
        else
        {
            CSMessage.NetError(request.Method, result.Status);
        }
    }

    protected override IEnumerator ShowResult()
    {
        // Three or more entries in scatter[0][0] add one stored choice and reveal the counter.
        if (GameRunData["scatter"] != null && GameRunData["scatter"][0][0].Count >= 3)
        {
            mainState.ChoiceTimes += 1;
            ((Roller_51)RollerBase).TxChoicTimes.text = mainState.ChoiceTimes.ToString();
            ((Roller_51)RollerBase).TxChoicTimes.transform.parent.gameObject.SetActive(true);
        }

        // Plays the free-spin cue for 2 s when free-spin, jackpot or rs data is present. Otherwise
        // the bonus cue plays on the same kind of check, so at most one cue plays.
        if (_setting.IsHaveFreeSpin && (CheckGetFreeSpinData() || GameRunData["jp"] != null || GameRunData["rs"] != null))
        {
            int soundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.OnFreeSpin);
            SlotController.SlotSoundPool.Play(soundId);
            yield return CoroutineV2.WaitTime(2f).Start();
            SlotController.SlotSoundPool.Stop(soundId);
        }
        else if (_setting.IsHaveBonusGame && (CheckGetBonusData() || GameRunData["jp"] != null || GameRunData["rs"] != null))
        {
            int soundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.OnBonus);
            SlotController.SlotSoundPool.Play(soundId);
            yield return CoroutineV2.WaitTime(2f).Start();
            SlotController.SlotSoundPool.Stop(soundId);
        }

        // A wild value above 1 runs the wild effect to its end before the symbol animations are
        // cleared.
        if (GameRunData["w"] != null && (int)GameRunData["w"] > 1)
        {
            yield return CoroutineV2.Single(((Roller_51)RollerBase).WildEffectAni());
        }

        RollerBase.RemoveAllSymBolAni();
    }

}
