using System.Collections;
using Common.Net;
using Common.Settings;
using EngineU5.NetManagerV2;

/// <summary>
/// 18 免費遊戲: 3 個 FS_1~3 得到 (轉輪 1001~1005)
/// </summary>
public class FreeSpinState_18 : BaseFreeSpinState
{
    public override void SetData(SlotController controller, BaseSlotSetting setting, BaseGameUI gameBase)
    {
        base.SetData(controller, setting, gameBase);
        SpinLimitRound = (int)(CSSettingsV3.SlotFixedBvalue(_setting.ID, 1002) * (CSSettingsV3.SlotFixedBvalue(_setting.ID, 1003) + 1));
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
            CheckRetriggerFreeSpin()
        };
    }

    public override IEnumerator GetGameInData()
    {
        GameInData = new Json();
        GameInData["reel"] = Json.Parse("[]");
        GameInData["slot"] = Json.Parse("[]");
        for (int reelIndex = 1; reelIndex <= _rollerType1.RollerColumnNum; ++reelIndex)
        {
            Json symbols = (Json)CSSettingsV3.Slot018.WheelClient[1000 + reelIndex]["symbol_list"];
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

    /// <summary>
    /// 轉場: 主遊戲的轉場特效
    /// </summary>
    public override IEnumerator FreeSpinChangeBg()
    {
        yield return CoroutineV2.Single(((MainState_18)_controller.GetState(GameType.MAIN)).FreeSpinChangeBg()).Start(null);
    }
}
