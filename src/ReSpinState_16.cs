using System.Collections;
using Common.Net;
using Common.Net.Internal;
using Common.Settings;
using EngineU5.NetManagerV2;

/// <summary>
/// ReSpin 狀態: 用自己的滾輪 (ReSpinRoller_16), 由 Roller_16 的 SetParentParam 設定; 轉出 JP 圖標時進 JP 遊戲 (JpState_16)
/// </summary>
public class ReSpinState_16 : BaseReSpinState
{
    /// <summary>
    /// 這一轉 JP 滾輪的結果: [JP 種類, 金額], 不是陣列時 JP 滾輪轉出 RE (再一次 ReSpin)
    /// </summary>
    public Json JpRollerData { get; set; }

    public GameType ParentType { get; private set; }

    private Roller_16 _parentRoller;
    private const string JpRollerPath = "Slot/UI/BonusGame/Bonus16/JpRoller_16";
    private JpRoller_16 _jpRoller;

    public void SetParentParam(GameType type, Roller_16 parentRoller, ReSpinRoller_16 reSpinRoller)
    {
        ParentType = type;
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
            CheckJp(),
        };
    }

    public override IEnumerator GetGameInData()
    {
        Json inData = new Json();
        inData["reel"] = Json.Parse("[]");
        inData["slot"] = Json.Parse("[]");
        for (var i = 1; i <= _rollerType1.RollerColumnNum; i++)
        {
            var wheel = (Json)CSSettingsV3.Slot016.WheelClient[i]["symbol_list"];
            inData["reel"].AddItem(wheel);
            inData["slot"].AddItem((Json)RandomEx.GetInt(0, wheel.Count - 1));
        }
        GameInData = inData;
        yield break;
    }

    public override IEnumerator GetGameRunData()
    {
        var request = new Slot16_FgSpinRequest();
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(request);
        var response = request.Result;
        if (response.IsValid)
        {
            GameRunData = response.Data;
            JpRollerData = GameRunData["jp"] ?? new Json();
        }
        else
        {
            CSMessage.NetError(request.Method, response.Status, string.Empty);
        }
    }

    /// <summary>
    /// 轉出 JP 圖標: 開 JP 滾輪 (JpRoller_16 顯示時自己轉完 JpState_16 後關閉)
    /// </summary>
    protected override IEnumerator CheckJp()
    {
        if (GameRunData["jp"] == null && GameRunData["respin"] == null)
        {
            yield break;
        }
        var jpRoller = _parentRoller.JpRoller;
        if (jpRoller == null)
        {
            // JP 滾輪轉完後自己關閉 (移除): 再轉出 JP 時重新建立
            jpRoller = _jpRoller;
        }
        if (jpRoller == null)
        {
            var jpState = _parentRoller.JpState;
            yield return CoroutineV2.Single(BaseGameUI.Create(_controller.SlotBonusGameContent, JpRollerPath, _controller, jpState, _setting, (x) => { _jpRoller = (JpRoller_16)x; })).Start();
            jpRoller = _jpRoller;
            jpState.SetData(_controller, _setting, jpRoller);
            yield return CoroutineV2.Single(jpState.GetGameInData()).Start();
            jpRoller.SetData(new object[1] { jpState.GameInData });
        }
        yield return CoroutineV2.Single(UIManager.Instance.Show(jpRoller)).Start();
        while (jpRoller != null && jpRoller.gameObject.activeSelf)
        {
            yield return null;
        }
        if (GameRunData["respin"] != null)
        {
            yield return CoroutineV2.Single(_controller.OnRetriggerReSpin((int)GameRunData["respin"][1])).Start();
        }
    }
}
