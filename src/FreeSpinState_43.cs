using System.Collections;
using Common.Net;
using Common.Settings;
using EngineU5.NetManagerV2;

/// <summary>
/// 43 免費遊戲: 在 1~5 軸的盤面上轉 (轉輪 1001~1005)
/// </summary>
public class FreeSpinState_43 : BaseFreeSpinState
{
    public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        base.SetData(controller, setting, gameBase);
        SpinLimitRound = (int)CSSettingsV3.SlotFixedBvalue(_setting.ID, 1002);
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
            ShowChangAniAfterGet()
        };
    }

    public override IEnumerator GetGameInData()
    {
        GameInData = new Json();
        GameInData["reel"] = Json.Parse("[]");
        GameInData["slot"] = Json.Parse("[]");
        for (int reelIndex = 1; reelIndex <= _rollerType1.RollerColumnNum; ++reelIndex)
        {
            Json symbols = (Json)CSSettingsV3.Slot043.WheelClient[1000 + reelIndex]["symbol_list"];
            GameInData["reel"].AddItem(symbols);
            GameInData["slot"].AddItem(RandomEx.GetInt(0, symbols.Count - 1));
        }
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        var request = new Slot_FgSpinRequest(_setting.ID);
        yield return NetManager.SendAsync(request);
        var response = request.Result;
        if (response.IsValid)
        {
            GameRunData = response.Data;
        }
        else
        {
            CSMessage.NetError(request.Method, response.Status, string.Empty);
        }
    }
}
