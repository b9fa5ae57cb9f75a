using System.Collections;
using Common.Settings;

/// <summary>
/// 機台 27 的 Dragon Spin: 免費遊戲收集滿龍後, 在自己的滾輪 (ReSpinRoller_27) 上轉一次, 結果在免費遊戲的 ds
/// </summary>
public class ReSpinState_27 : BaseReSpinState
{
    private GameType _parentType;

    private Roller_27 _parentRoller;

    protected ReSpinRoller_27 _roller { get { return (ReSpinRoller_27)_rollerType1; } }

    /// <summary>
    /// 觸發的遊戲與它的滾輪, 自己的滾輪
    /// </summary>
    public void SetParentParam(GameType type, Roller_27 parentRoller, ReSpinRoller_27 reSpinRoller)
    {
        _parentType = type;
        _parentRoller = parentRoller;
        SetData(_controller, _setting, reSpinRoller);
    }

    protected override void CheckUseFunc()
    {
        StepAction = new IEnumerator[]
        {
            CheckCanRun(),
            StopGetGameRunDataAni(),
            ShowResult(),
            ShowAllRewardWin(),
            BackToParent()
        };
    }

    public override IEnumerator GetGameInData()
    {
        Json data = new Json();
        data["reel"] = Json.Parse("[]");
        data["slot"] = Json.Parse("[]");
        for (int i = 6; i <= _rollerType1.RollerColumnNum + 5; ++i)
        {
            Json reel = (Json)CSSettingsV3.Slot027.WheelClient[i]["symbol_list"];
            data["reel"].AddItem(reel);
            data["slot"].AddItem((Json)RandomEx.GetInt(0, reel.Count - 1));
        }
        GameInData = data;
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        GameRunData = new Json();
        GameRunData["slot"] = _roller._DsData["slot"];
        if (_roller._DsData["line"] != null)
        {
            GameRunData["line"] = _roller._DsData["line"];
        }
        yield break;
    }

    /// <summary>
    /// Dragon Spin 的滾輪轉完就收起, 不再重播贏分
    /// </summary>
    public override void CheckEndRun()
    {
    }

    /// <summary>
    /// 轉完: 收起 Dragon Spin 滾輪, 回到原本遊戲的滾輪
    /// </summary>
    private IEnumerator BackToParent()
    {
        yield return CoroutineV2.WaitTime(1f).Start(null);
        yield return CoroutineV2.Single(UIManager.Instance.Show(_parentRoller)).Start(null);
    }
}
