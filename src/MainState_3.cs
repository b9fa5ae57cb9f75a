/*
 * Runs the spin flow of slot 3 on BaseMainState. It fills a random starting display from the
 * client wheel settings, sends the spin request and stores a valid reply as GameRunData. It also
 * adds a bonus step that hands the reply's "bonus" entry to the controller's bonus game.
 */
using Common;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using Common.Settings.TablesV3;
using EngineU5.NetManagerV2;
using HeavyDutyInspector;
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

public class MainState_3 : BaseMainState
{
    /// <summary>
    /// Values start at 1. Roller_3 compares slot cells with Scatter (3), which is also its
    /// ReadyHandSymbolType.
    /// </summary>
    public enum SymbolType
    {
        JackPot = 1,
        Wild = 2,
        Scatter = 3,
        M1 = 4,
        M2 = 5,
        M3 = 6,
        M4 = 7,
        M5 = 8,
        M6 = 9,
        M7 = 10,
        M8 = 11,
        M9 = 12,
        M10 = 13,
        M11 = 14,
    }

    public enum aniType
    {
        FireR = 2,
        FireL = 3,
        Leaf = 4,
        Moon = 5,
        Tiki = 6,
        BgChang = 7,
    }

    protected override void CheckUseFunc()
    {
        // Same order as MainState_29, with CheckBonus placed after the post-result animation and
        // before CheckGetResoure.
        StepAction = new[]
        {
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowChangAniBeforGet(),
            ShowResult(),
            CheckJp(),
            ShowAllRewardWin(),
            CheckBigWin(),
            ShowChangAniAfterGet(),
            CheckBonus(),
            CheckGetResoure()
        };
    }

    public override IEnumerator GetGameInData()
    {
        Json json = new Json();
        json["reel"] = Json.Parse("[]");
        json["slot"] = Json.Parse("[]");
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            Json symboList = (Json)CSSettingsV3.Slot003.WheelClient[i]["symbol_list"];
            json["reel"].AddItem(symboList);
            json["slot"].AddItem(RandomEx.GetInt(0, symboList.Count - 1));
        }
        GameInData = json;
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        Slot3_SpinRequest request = new Slot3_SpinRequest(this.CommonData.GetTotalBet(_setting.ID));
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        CasinoResponse result = request.Result;
        if (result.IsValid)
        {
            GameRunData = result.Data;
        }
        else
        {
            CSMessage.NetError(request.Method, result.Status);
        }

        yield break;
    }

    protected override IEnumerator CheckBonus()
    {
        Json bonusData = GameRunData["bonus"];
        // A missing or empty "bonus" entry skips the whole step, including the sound and the mask.
        if (bonusData == null || bonusData.Count == 0)
            yield break;
        SlotController.SlotSoundPool.Play(3131);
        RollerBase.RollerMask.SetActive(true);
        RollerBase.ShowSymBolAni(bonusData[0]);
        yield return CoroutineV2.WaitTime(2f).Start();
        // The whole bonus entry, not only its cells at index 0, is wrapped in a one-element object
        // array for OnBonusGame. Symbol animations are removed only after that coroutine finishes.
        yield return CoroutineV2.Single(_controller.OnBonusGame(new object[]
        {
            bonusData
        }, SlotDefaultSound.BonusBg)).Start();
        RollerBase.RemoveAllSymBolAni();
    }
}
