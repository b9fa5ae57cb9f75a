/*
 * Drives a free-spin round for slot 16 through a fixed sequence of step coroutines. Reel strips
 * and start positions are built on the client, while each spin's result comes from a network
 * request.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.Audio;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FreeSpinState_16 : BaseFreeSpinState
{
    public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        // The base call must run first, because it assigns the _setting that the next line reads.
        base.SetData(controller, setting, gameBase);
        SpinLimitRound = (int) CSSettingsV3.SlotFixedBvalue(_setting.ID, 1007);
    }
    protected override void CheckUseFunc()
    {
        // These steps run in the order listed, from the run check through the result display and
        // big-win check to the retrigger check, so reordering them changes what the player sees.
        StepAction = new[]
        {
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowChangAniBeforGet(),
            ShowResult(),
            ShowAllRewardWin(),
            CheckBigWin(),
            ShowChangAniAfterGet(),
            CheckRetriggerFreeSpin(),
        };
    }

    public override IEnumerator GetGameInData()
    {
        Json inData = new Json();
        inData["reel"] = Json.Parse("[]");
        inData["slot"] = Json.Parse("[]");
        // Columns are numbered from 1, so a reel with 5 columns reads WheelClient[1] through
        // WheelClient[5]. Each column gets its symbol strip plus one random stop index within that
        // strip.
        for (var i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            var wheel = (Json)CSSettingsV3.Slot016.WheelClient[i]["symbol_list"];
            inData["reel"].AddItem(wheel);
            inData["slot"].AddItem((Json)RandomEx.GetInt(0, wheel.Count - 1));
        }
        GameInData = inData;
        yield break;
    }
    public override IEnumerator GetGameRunData()
    {
        var request = new Slot16_FgSpinRequest();
        yield return EngineU5.NetManagerV2.NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        var response = request.Result;
        // On an invalid response, GameRunData keeps its previous value and only the network error
        // is reported.
        if (response.IsValid)
            GameRunData = response.Data;
        else
            CSMessage.NetError(request.Method, response.Status, string.Empty);
    }
}
