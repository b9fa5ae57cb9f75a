using System.Collections;
using UnityEngine;

/// <summary>
/// 機台 34 的 ReSpin: SS 留在盤面上再轉, 出現新的 SS 次數重新計算; 轉完後每顆 SS 用 JP 滾輪 (JpState_34) 開出它的獎.
/// 資料在觸發的遊戲的 GameRunData["hs"]: b[k] 第 k 轉後 SS 的位置 (b[0] 觸發時), m[位置] = [獎 (0: 分數, 1~4: JP), 贏分, 樣式 (multiplier)]
/// </summary>
public class ReSpinState_34 : BaseReSpinState
{
    private const string JpRollerPath = "Slot/UI/BonusGame/Bonus34/JpRoller_34";

    /// <summary>
    /// 觸發 ReSpin 的遊戲 (主遊戲或免費遊戲)
    /// </summary>
    public GameType CreateType { get; private set; }

    private Json HsData { get { return CommonData.GameRunData(CreateType)["hs"]; } }

    /// <summary>
    /// 這是第幾轉 (從 1 開始)
    /// </summary>
    private int Round { get { return SpinMaxRound - SpinRound; } }

    protected override void CheckUseFunc()
    {
        StepAction = new IEnumerator[]
        {
            CheckCanRun(),
            StopGetGameRunDataAni(),
            CheckRetriggerReSpin(),
            ShowJp()
        };
    }

    public override IEnumerator GetGameRunData()
    {
        if (Round == 1)
        {
            CreateType = _controller.IsInFreeSpin ? GameType.FREESPIN : GameType.MAIN;
        }

        Json held = HsData["b"];
        Json slot = CommonData.GameRunData(CreateType)["slot"].Clone();
        Json now = held[Mathf.Min(Round, held.Count - 1)];
        for (int i = 0; i < now.Count; i++)
        {
            slot[(int)now[i]] = (int)MainState_34.SymbolType.SS;
        }

        GameRunData = new Json();
        GameRunData["slot"] = slot;
        yield break;
    }

    protected override IEnumerator CheckRetriggerReSpin()
    {
        Json held = HsData["b"];
        if (Round >= held.Count - 1)
        {
            // 最後一轉 (盤面滿了也結束)
            SpinRound = 0;
            yield break;
        }

        if (held[Round].Count > held[Round - 1].Count)
        {
            // 出現新的 SS: 次數重新計算
            int reSpinTimes = (int)Common.Settings.CSSettingsV3.Slot034.Fixed[1300].BValue;
            yield return CoroutineV2.Single(_controller.OnRetriggerReSpin(reSpinTimes - SpinRound)).Start(null);
        }
    }

    /// <summary>
    /// 轉完後: 每顆 SS 開 JP 滾輪, 開出的贏分加到 ReSpin
    /// </summary>
    private IEnumerator ShowJp()
    {
        if (SpinRound > 0)
        {
            yield break;
        }

        Json held = HsData["b"];
        Json last = held[held.Count - 1];
        Json prizes = HsData["m"];
        for (int i = 0; i < last.Count; i++)
        {
            int index = (int)last[i];
            JpState_34 jpState = new JpState_34();
            jpState.ReSpinState = this;
            jpState.Index = index;
            jpState.FormId = (int)prizes[index][2];
            jpState.ReelXY = Vector3.zero;

            JpRoller_34 jpRoller = null;
            yield return CoroutineV2.Single(BaseGameUI.Create(_controller.SlotBonusGameContent, JpRollerPath, _controller, jpState, _setting, (x) => { jpRoller = (JpRoller_34)x; })).Start(null);
            jpState.SetData(_controller, _setting, jpRoller);
            yield return CoroutineV2.Single(jpState.GetGameInData()).Start(null);
            jpRoller.SetData(new object[] { RollerBase.Symbols, RollerBase.SymbolEffects, jpState.GameInData });

            // JP 滾輪轉完自己 Close
            yield return CoroutineV2.Single(UIManager.Instance.Waiting(jpRoller)).Start(null);
            UIManager.Instance.Remove(jpRoller);

            JoinWinMoney((double)prizes[index][1]);
        }
    }
}
