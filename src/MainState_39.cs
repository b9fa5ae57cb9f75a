using System.Collections;
using Common.Net;
using Common.Settings;
using EngineU5.NetManagerV2;

public class MainState_39 : BaseMainState
{
    private Roller_39 _roller
    {
        get
        {
            return (Roller_39)_rollerType1;
        }
    }

    /// <summary>
    /// 這一轉要倒轉 (中線的Scatter搖動後, 滾輪往上轉到重轉的盤面)
    /// </summary>
    private bool IsReWind
    {
        get
        {
            return GameRunData.ContainsKey("r") && (int)GameRunData["r"] != 0;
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
            ShowAllRewardWin(),
            CheckReWind(),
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
            Json wheelClient = (Json)CSSettingsV3.Slot039.WheelClient[i]["symbol_list"];
            SlotInitial["reel"].AddItem(wheelClient);
            SlotInitial["slot"].AddItem(RandomEx.GetInt(0, wheelClient.Count - 1));
        }
        GameInData = SlotInitial;
        yield return null;
    }

    public override IEnumerator GetGameRunData()
    {
        //送出請求
        Slot_SpinRequest request = new Slot_SpinRequest(_setting.ID, CommonData.GetTotalBet(_setting.ID));
        yield return NetManager.SendAsync(request);
        CasinoResponse result = request.Result;

        if (result.IsValid) GameRunData = result.Data;
        else CSMessage.NetError(request.Method, result.Status, string.Empty);

        yield break;
    }

    /// <summary>
    /// Scatter的搖動要不要帶倒轉的特效
    /// </summary>
    public bool CheckReWindShowShake()
    {
        return IsReWind;
    }

    /// <summary>
    /// 中線出現Scatter時搖動, 要倒轉時滾輪往上轉到重轉的盤面 (rewind), 再顯示它的贏分
    /// </summary>
    protected IEnumerator CheckReWind()
    {
        if (GameRunData["scatter"] == null) yield break;
        yield return CoroutineV2.Single(_roller.HandleRewindShow(GameRunData)).Start();
        if (!IsReWind) yield break;

        Json reSpin = GameRunData["rewind"];
        _roller.ReSpinData = reSpin;
        RollerBase.RemoveAllSymBolAni();
        _roller.SetRunReelUp(true);
        yield return CoroutineV2.Single(_roller.Spin()).Start();
        yield return CoroutineV2.Single(_controller.OnStop(this, reSpin["slot"], null)).Start();
        _roller.SetRunReelUp(false);

        GameRunData["slot"] = reSpin["slot"];
        GameRunData["line"] = reSpin["line"];
        GameRunData["scatter"] = null;
        yield return CoroutineV2.Single(ShowAllRewardWin()).Start();
    }
}
