/*
 * Runs the base-game spins of slot 34. It shows random positions on client strips, sends a spin
 * request carrying the total bet, marks feature cells in the result and plays the stage list.
 * HandleGameRunData turns the "hs.b" cell list into a "respin" entry. CheckReSpin uses that entry
 * to run respins through the controller, with roller preparation before and restoration after.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using DG.Tweening;
using EngineU5;
using EngineU5.NetManagerV2;

public class MainState_34 : BaseMainState
{
    /// <summary>
    /// Values run on from BONUS = 1, so SS is 2, WILD is 3, NUM is 13, JP_BP to JP_JP are 14 to 17
    /// and WILD1 to WILD3 are 18 to 20. Range checks such as WILD1 to WILD2 rely on this order.
    /// </summary>
    public enum SymbolType
    {
        BONUS = 1,
        SS,
        WILD,
        SA, SB, SC, SD, SE,
        A, K, Q, J, NUM,
        JP_BP, JP_SP, JP_HP, JP_JP,
        WILD1, WILD2, WILD3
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
            CheckReSpin(),
            CheckGetResoure()
        };
    }

    public override IEnumerator GetGameInData()
    {
        Json gameInData = new Json();
        gameInData["reel"] = Json.Parse("[]");
        gameInData["slot"] = Json.Parse("[]");

        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            // Base-game strips are keyed by the 1-based column alone, while free-spin strips use
            // 1000 plus the column.
            Json reel = (Json)CSSettingsV3.Slot034.WheelClient[i]["symbol_list"];
            gameInData["reel"].AddItem(reel);
            gameInData["slot"].AddItem(RandomEx.GetInt(0, reel.Count));
        }

        GameInData = gameInData;

        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        Common.Net.Slot34_SpinRequest request = new Common.Net.Slot34_SpinRequest(CommonData.GetTotalBet(_setting.ID));

        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        CasinoResponse result = request.Result;

        if (result.IsValid)
        {
            GameRunData = result.Data;
        }
        else
        {
            // On failure GameRunData keeps its previous value and the request method and status
            // are reported.
            CSMessage.NetError(request.Method, result.Status, string.Empty);
        }
    }

    protected override void HandleGameRunData()
    {
        // Without "hs" no "respin" entry is made, so CheckReSpin ends without respins.
        var eFeatureData = GameRunData["hs"];
        if (eFeatureData == null)
        {
            return;
        }

        // The first list under "b" holds indices into "slot", and each listed cell is shown as SS.
        eFeatureData = eFeatureData["b"][0];
        for (var i = 0; i < eFeatureData.Count; i++)
        {
            int index = (int)eFeatureData[i];
            GameRunData["slot"][index] = (int)SymbolType.SS;
        }

        // Element 0 keeps the marked cells and element 1 holds the respin count from fixed setting
        // 1300, which CheckReSpin reads.
        GameRunData["respin"] = new Json();
        GameRunData["respin"][0] = eFeatureData;
        GameRunData["respin"][1] = (int)Common.Settings.CSSettingsV3.Slot034.Fixed[1300].BValue;
    }
    
    protected override IEnumerator CheckReSpin()
    {
        Json respinData = GameRunData["respin"];

        if (respinData == null)
        {
            yield break;
        }

        yield return CoroutineV2.Single(((Roller_34)(object)_rollerType1).BeforRespin()).Start(null);
        int reSpinTime = (int)respinData[1];
        yield return CoroutineV2.Single(_controller.OnRespin(this, reSpinTime, false)).Start(null);
        yield return CoroutineV2.Single(((Roller_34)(object)_rollerType1).AfterRespin()).Start(null);
    }
}
