/*
 * Runs the free-spin round for this slot: it builds a starting board from the free-game reel
 * strips, fetches each spin's result from the server, and plays it through a fixed sequence of
 * steps. The step sequence is the same as the main game's, except that its last step checks for a
 * retrigger instead of starting free spins or collecting resources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using Engine;
using EngineU5.Logging;
using EngineU5.NetManagerV2;
using UnityEngine;
using Logger = EngineU5.Logging.Logger;
using Object = UnityEngine.Object;

public class FreeSpinState_21 : BaseFreeSpinState
{
    public Dictionary<int, List<int>> WildDataByReel = new Dictionary<int, List<int>>();
    public Dictionary<int, int> ScaleDataByIndex = new Dictionary<int, int>();
    public Dictionary<int, int> LineDataByIndex = new Dictionary<int, int>();
    protected override void CheckUseFunc()
    {
        // The steps are listed in the order they run, so ready-hand and resource data set in
        // CheckCanRun are in place before the result, jackpot and big-win steps read them.
        this.StepAction = new IEnumerator[]
        {
            this.CheckCanRun(),
            this.StopGetGameRunDataAni(),
            this.ShowChangAniBeforGet(),
            this.ShowResult(),
            this.CheckJp(),
            this.ShowAllRewardWin(),
            this.CheckBigWin(),
            this.ShowChangAniAfterGet(),
            this.CheckRetriggerFreeSpin()
        };
    }

    public override IEnumerator GetGameInData()
    {
        Json json = new Json();

        json["reel"] = Json.Parse("[]");
        json["slot"] = Json.Parse("[]");

        for (int i = 1; i <= this._rollerType1.RollerColumnNum; i++)
        {
            // Free-game strips are keyed by 1000 plus the column number, so column 3 reads the
            // strip at key 1003.
            Json jsonReel = (Json)CSSettingsV3.Slot021.WheelClient[1000 + i]["symbol_list"];
            json["reel"].AddItem(jsonReel);

            // 假資料
            json["slot"].AddItem(0);
        }

        this.GameInData = json;

        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        Slot21_FgSpinRequest request = new Slot21_FgSpinRequest();
        // The coroutine waits here until the request finishes, so request.Result is only read once
        // the request has completed.
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        CasinoResponse result = request.Result;
        // On an invalid response, GameRunData is left as it was and only the network error is
        // shown.
        if (result.IsValid)
        {
            this.GameRunData = result.Data;
        }
        else
        {
            CSMessage.NetError(request.Method, result.Status);
        }
    }
}
