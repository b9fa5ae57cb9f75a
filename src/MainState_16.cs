/*
 * Runs the regular spin flow for slot 16, with opening reels taken from client settings and
 * results taken from the server. GetGameInData picks a random stop on each column's configured
 * symbol list. GetGameRunData sends a spin request for the current total bet and stores the
 * response data as GameRunData, and the ordered steps in CheckUseFunc then present that result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;
using Common.Settings;
using Common.Net;
using Common.Net.Internal;
using EngineU5.NetManagerV2;

public class MainState_16 : BaseMainState
{
    public MainState_16()
    {
    }

    public enum SymbolType
    {
        Scatter = 1,
        Wild,
        SA,
        SB,
        SC,
        SD,
        SE,
        A,
        K,
        Q,
        J,
        JP,
        JP_BP,
        JP_SP,
        JP_MP,
        JP_JP,
        JP_RE,
    }

    protected override void CheckUseFunc()
    {
        StepAction = new IEnumerator[]{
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
        Json gameInData = new Json();
        gameInData["reel"] = Json.Parse("[]");
        gameInData["slot"] = Json.Parse("[]");
        // Columns are read from WheelClient with keys 1 to RollerColumnNum, so the settings must
        // hold an entry for each of those keys.
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            Json symbol_list = (Json)CSSettingsV3.Slot016.WheelClient[i]["symbol_list"];
            gameInData["reel"].AddItem(symbol_list);
            gameInData["slot"].AddItem(RandomEx.GetInt(0, symbol_list.Count - 1));
        }
        GameInData = gameInData;
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        var request = new Slot16_SpinRequest(CommonData.GetTotalBet(this._setting.ID));
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        CasinoResponse result = request.Result;
        // If the response is invalid, a network error is reported and GameRunData is not assigned
        // in this call.
        if (result.IsValid)
        {
            GameRunData = result.Data;
        }
        else
        {
            CSMessage.NetError(request.Method, result.Status, string.Empty);
        }
        yield break;
    }

    /// <summary>
    /// Overridden with an empty body, so the base class handling of run data does not run for this
    /// game.
    /// </summary>
    protected override void HandleGameRunData()
    {
    }
}
