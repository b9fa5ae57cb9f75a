using System.Collections;
using Common.Net;
using Common.Settings;
using EngineU5.NetManagerV2;

public class FreeSpinState_58 : BaseFreeSpinState
{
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
            CheckRetriggerFreeSpin()
        };
    }

    public override IEnumerator GetGameInData()
    {
        Json spinData = new Json();
        spinData["reel"] = Json.Parse("[]");
        spinData["slot"] = Json.Parse("[]");
        for (int i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            Json wheelClient = (Json)CSSettingsV3.Slot058.WheelClient[1000 + i]["symbol_list"];
            spinData["reel"].AddItem(wheelClient);
            spinData["slot"].AddItem(RandomEx.GetInt(0, wheelClient.Count - 1));
        }
        GameInData = spinData;
        yield return null;
    }

    public override IEnumerator GetGameRunData()
    {
        //送出請求
        Slot_FgSpinRequest request = new Slot_FgSpinRequest(_setting.ID);
        yield return NetManager.SendAsync(request);
        CasinoResponse result = request.Result;

        if (result.IsValid) GameRunData = result.Data;
        else CSMessage.NetError(request.Method, result.Status, string.Empty);

        yield break;
    }
}
