/*
 * Runs the spin flow of slot 29 on top of BaseMainState. It builds a random starting display from
 * the client wheel settings, sends the spin request and stores a valid reply as GameRunData, and
 * supplies the jackpot step in its step list. HandleGameRunData then rewrites the reply's "slot"
 * grid: for each empty middle-row cell it may place a Wild3 or Wild10 above or below, with odds
 * read through Roller_29.GetChangeSymbolWeight.
 */
using Common;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using EngineU5.NetManagerV2;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class MainState_29 : BaseMainState
{
    public enum SymbolType
    {
        Empty,
        Wild10,
        Wild3,
        SA,
        SB,
        SC,
        SD,
        SE,
        SF
    }

    /// <summary>
    /// A class cast, so it throws InvalidCastException if the base roller is not a Roller_29.
    /// </summary>
    private Roller_29 _roller
    {
        get
        {
            return (Roller_29)_rollerType1;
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
            CheckJp(),
            ShowAllRewardWin(),
            CheckBigWin(),
            ShowChangAniAfterGet(),
            CheckGetResoure()
        };
    }

    public override IEnumerator GetGameInData()
    {
        // The starting screen is built locally, with no server call. Settings columns are keyed
        // from 1; each column's symbol list goes under "reel" and a random start position between
        // 0 and Count - 1 goes under "slot".
        Json json = new Json();
        json["reel"] = Json.Parse("[]");
        json["slot"] = Json.Parse("[]");
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            Json json2 = (Json)CSSettingsV3.Slot029.WheelClient[i]["symbol_list"];
            json["reel"].AddItem(json2);
            json["slot"].AddItem(RandomEx.GetInt(0, json2.Count - 1));
        }
        GameInData = json;
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        Slot29_SpinRequest request = new Slot29_SpinRequest(this.CommonData.GetTotalBet(_setting.ID));
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        CasinoResponse result = request.Result;
        // On failure GameRunData is not assigned, so it keeps whatever it held before.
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

    protected override IEnumerator CheckJp()
    {
        // A present "jp" entry holds the cells to animate at index 0, an int for OnJackpot at
        // index 1 and the amount at index 2, which is added via JoinWinMoney only after the
        // jackpot coroutine ends.
        Json jpData = GameRunData["jp"];
        if (jpData == null)
            yield break;
        RollerBase.ShowSymBolAni(jpData[0]);
        yield return CoroutineV2.WaitTime(2f).Start();
        yield return CoroutineV2.Single(_controller.OnJackpot((int)jpData[1], (double)jpData[2], this)).Start();
        JoinWinMoney((double)jpData[2]);
        RollerBase.RemoveAllSymBolAni();
    }

    protected override void HandleGameRunData()
    {
        if (GameRunData["slot"] != null)
            CheckMidSymbol(GameRunData["slot"]);
    }

    // ReSharper disable once FunctionComplexityOverflow
    public void CheckMidSymbol(Json data)
    {
        // Cells 3 to 5 are the middle row of the row-major 3x3 grid, and 0 is SymbolType.Empty;
        // the weights are the five settings rows starting at 2001.
        for (int i = 3; i < 6; i++)
        {
            if ((int)data[i] == 0)
            {
                Json symbolWeight = _roller.GetChangeSymbolWeight(2001);
                if (symbolWeight != null)
                    ChangeSymbol(i, symbolWeight);
            }
        }
    }

    public void ChangeSymbol(int index, Json weight)
    {
        int totalWeight1 = (int)weight["noneWeight"] + (int)weight["upIndexWeight"] + (int)weight["downIndexWeight"];
        int totalWeight2 = (int)weight["wild3Weight"] + (int)weight["wild10Weight"];
        // Two separate draws: num1 picks up, down or no change, and num2 picks the wild. With up
        // 10, down 20, none 70, wild3 60 and wild10 40, num1 = 25 lies in 11..30, so cell index +
        // 3 changes, and num2 = 75 exceeds 60, so it becomes Wild10.
        int num1 = RandomEx.GetInt(1, totalWeight1);
        int num2 = RandomEx.GetInt(1, totalWeight2);
        if (num1 <= (int)weight["upIndexWeight"])
            GameRunData["slot"][index - 3] = (Json)(num2 > (int)weight["wild3Weight"] ? (int)SymbolType.Wild10 : (int)SymbolType.Wild3);
        else if ((int)weight["upIndexWeight"] < num1 && num1 <= (int)weight["upIndexWeight"] + (int)weight["downIndexWeight"])
            GameRunData["slot"][index + 3] = (Json)(num2 > (int)weight["wild3Weight"] ? (int)SymbolType.Wild10 : (int)SymbolType.Wild3);
    }
}
