/*
 * Main-game state. It declares the symbol ids and fixes the order of steps in a spin. It fills the
 * starting reels from the client wheel data and requests each spin result with the total bet.
 * Before deferring to the base free-spin check, it plays a sound when the result has "free".
 */
using System.Collections;
using UnityEngine;

public class MainState_5 : BaseMainState
{
    public enum SymbolType
    {
        Wild = 1, // wild
        Scatter = 2, // scatter
        SA = 3,
        SB = 4,
        SC = 5,
        SD = 6,
        A = 7,
        K = 8,
        Q = 9,
        J = 10,
        Num10 = 11,
        Num9 = 12,
        SS = 13,
        SA_WILD = 14,
        SB_WILD = 15,
        SC_WILD = 16,
        SD_WILD = 17
    }

    protected override void CheckUseFunc()
    {
        // Steps run in this order each spin; unlike the free-spin state, this list ends with the
        // free-spin check and resource collection.
        StepAction = new IEnumerator[]
        {
            //Check Money and RoundState
            CheckCanRun(),
            //Get Spin Result
            StopGetGameRunDataAni(),
            //Result
            ShowChangAniBeforGet(),
            //Show Symbol And WinLine Ani
            ShowResult(),
            //Check Jp
            CheckJp(),
            //Show Spin All Reward ani
            ShowAllRewardWin(),
            //Check Have Big Win
            CheckBigWin(),
            // All WinLine Ani
            ShowChangAniAfterGet(),
            //Free Game
            CheckFreeSpin(),
            //Get Reward
            CheckGetResoure()
        };
    }

    public override IEnumerator GetGameInData()
    {
        GameInData = new Json
        {
            ["reel"] = Json.Parse("[]"),
            ["slot"] = Json.Parse("[]")
        };

        for (var i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            // Wheels are keyed by the plain column number 1 to RollerColumnNum.
            var wheelData = (Json)Common.Settings.CSSettingsV3.Slot005.WheelClient[i]["symbol_list"];
            GameInData["reel"].AddItem(wheelData);
            GameInData["slot"].AddItem(RandomEx.GetInt(0, wheelData.Count - 1));
        }

        yield return 0;
    }

    public override IEnumerator GetGameRunData()
    {
        // The bet is the total bet that CommonData holds for this setting's ID.
        var request = new Common.Net.Slot5_SpinRequest(CommonData.GetTotalBet(_setting.ID));
        yield return EngineU5.NetManagerV2.NetManager<Common.Net.Internal.CasinoConnector, Common.Net.CasinoRequest, Common.Net.CasinoResponse>.SendAsync(request);

        var result = request.Result;
        if (result.IsValid)
        {
            // On failure GameRunData is not assigned here, and only the network error is reported.
            GameRunData = result.Data;
        }
        else
        {
            CSMessage.NetError(request.Method, result.Status);
        }
    }

    protected override IEnumerator CheckFreeSpin()
    {
        var freeData = GameRunData["free"];
        // Without "free" data the step ends at once with no sound.
        if (freeData == null) yield break;

        SlotController.SlotSoundPool.Play(5134);
        yield return CoroutineV2.Single(base.CheckFreeSpin()).Start();
    }
}
