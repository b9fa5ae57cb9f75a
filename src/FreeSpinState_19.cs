using System.Collections;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using EngineU5.NetManagerV2;

/// <summary>
/// hot_19 - 小遊戲 (A / B, 主遊戲 free[2]), 其中的 ReSpin 由 ReSpinState_19 轉
/// </summary>
public class FreeSpinState_19 : BaseFreeSpinState
{
    protected FreeSpinRoller_19 _freeSpinRoller { get { return (FreeSpinRoller_19)_rollerType1; } }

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
            CheckReSpin(),
        };
    }

    /// <summary>
    /// 主遊戲給的小遊戲種類 (free[2], 沒有時為小遊戲A)
    /// </summary>
    private FreeSpinRoller_19.FreeSpinMode GetMode()
    {
        Json mainData = CommonData.GameRunData(GameType.MAIN);
        if (mainData == null || mainData["free"] == null || mainData["free"].Count < 3)
        {
            return FreeSpinRoller_19.FreeSpinMode.BonusA;
        }
        return (FreeSpinRoller_19.FreeSpinMode)(int)mainData["free"][2];
    }

    protected override IEnumerator CheckCanRun()
    {
        _freeSpinRoller.nowMode = GetMode();
        yield return CoroutineV2.Single(base.CheckCanRun()).Start();
    }

    public override IEnumerator GetGameInData()
    {
        int mode = (int)GetMode();
        Json inData = new Json();
        inData["reel"] = Json.Parse("[]");
        inData["slot"] = Json.Parse("[]");
        for (int reelIndex = 1; reelIndex <= _rollerType1.RollerColumnNum; reelIndex++)
        {
            Json reelArray = (Json)CSSettingsV3.Slot019.WheelClient[mode * 1000 + reelIndex]["symbol_list"];
            inData["reel"].AddItem(reelArray);
            inData["slot"].AddItem(RandomEx.GetInt(0, reelArray.Count - 1));
        }
        GameInData = inData;
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        var request = new Slot19_FgSpinRequest();

        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);

        CasinoResponse result = request.Result;
        if (result.IsValid)
        {
            GameRunData = result.Data;
        }
        else
        {
            CSMessage.NetError(request.Method, result.Status, string.Empty);
        }
    }

    protected override IEnumerator CheckReSpin()
    {
        if (GameRunData["respin"] != null)
        {
            _freeSpinRoller.ClearBonusB();
        }
        yield return CoroutineV2.Single(base.CheckReSpin()).Start();
    }

    protected override IEnumerator ShowChangAniBeforGet()
    {
        RollerBase.RemoveAllSymBolAni();
        yield return CheckGetMoneyReturnRunState();
    }
}
