/*
 * Runs slot 37. It builds an idle board from the client wheels at position 0 and fetches each spin
 * result with the total bet. Both the client reels and the returned "slot" board pass through the
 * base continuous-pic helpers with symbol type 1, Scatter. Its step list adds CheckJp right after
 * ShowResult.
 */
using UnityEngine;
using Common.Audio;
using Common.Net;
using Common.Net.Internal;
using EngineU5.NetManagerV2;
using System.Collections;
using Common.Settings;


public class MainState_37 : BaseMainState
{
    public enum SymbolType
    {
        Empty = 0,
        Scatter = 1,
        Wild5 = 2,
        Wild3 = 3,
        Wild2 = 4,
        SA = 5,
        SB = 6,
        Bar3 = 7,
        Bar2 = 8,
        Bar1 = 9,
        Scatter1 = 10,
        Scatter2 = 11,
    }

    private Roller_37 _roller
    {
        get
        {
            return (Roller_37)_rollerType1;
        }
    }

    protected override void CheckUseFunc()
    {
        // CheckJp comes after ShowResult and before ShowAllRewardWin and CheckBigWin.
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
        Json SlotInitial = new Json();
        SlotInitial["reel"] = Json.Parse("[]");
        SlotInitial["slot"] = Json.Parse("[]");
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            Json wheelClient = (Json)CSSettingsV3.Slot037.WheelClient[i]["symbol_list"];
            // Uses the same symbol list {1} as HandleGameRunData, so client reels and returned
            // boards get matching treatment.
            SlotInitial["reel"].AddItem(HandleClientReelContinuousPic(wheelClient, new int[] { 1 }));
            SlotInitial["slot"].AddItem(0);
        }
        GameInData = SlotInitial;
        yield return null;
    }

    public override IEnumerator GetGameRunData()
    {
        //送出請求
        Slot37_SpinRequest request = new Slot37_SpinRequest(
            CommonData.GetTotalBet(_setting.ID));
        yield return NetManager.SendAsync(request);
        CasinoResponse result = request.Result;

        // On an invalid response GameRunData keeps its previous value.
        if (result.IsValid) GameRunData = result.Data;
        else CSMessage.NetError(request.Method, result.Status, string.Empty);

        yield break;
    }

    protected override void HandleGameRunData()
    {   //不管有無贏錢一律補特定類型圖標
        GameRunData["slot"] = HandleServerReelContinuousPic(GameRunData["slot"], new int[] { 1 });
    }
}
