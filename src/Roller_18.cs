using System.Collections;
using UnityEngine;

/// <summary>
/// 18號機台的滾輪
/// </summary>
public class Roller_18 : RollerType1
{
    /// <summary>
    /// 掉落的金幣都已落下 (停輪前等待)
    /// </summary>
    public bool AllCoinDropDownFlag { get; protected set; }

    /// <summary>
    /// 最近一次向伺服器要排行的總押注
    /// </summary>
    private double _rankBet;

    protected override void SetParams()
    {
        RollerRowNum = 3;
        RollerColumnNum = 5;

        maskXY = new Vector2(0, -48);

        SymbolContentWH = new Vector2[] { new Vector2(150, 150), new Vector2(150, 150), new Vector2(150, 150),
            new Vector2(150, 150), new Vector2(150, 150) };

        SymbolWH = new Vector2[] { new Vector2(150, 150), new Vector2(150, 150), new Vector2(150, 150),
            new Vector2(150, 150), new Vector2(150, 150) };

        SymbolContentSpaceXY = new Vector3[] { new Vector2(0, 160), new Vector2(0, 160), new Vector2(0, 160),
            new Vector2(0, 160), new Vector2(0, 160) };

        ReelXY = new Vector3[] { new Vector2(-336, 160), new Vector2(-168, 160),
            new Vector2(0, 160), new Vector2(168, 160), new Vector2(336, 160) };

        ReadyHandSymbolType = new int[] { (int)MainState_18.SymbolType.JackPot };
        ReadyHandSymbolTypeOfNum = new[] { 1 };

        WillShowReadyHandSymbolMaximum = new[] { 1, 1, 1, 1, 1 };

        AllWinFreeGameSymbolNum = 3;
        WinFreeGameNum = 3;

        AllCoinDropDownFlag = true;
    }

    /// <summary>
    /// 每一轉開始前: 押注換了就向伺服器要這個押注的排行
    /// </summary>
    public override IEnumerator InitialUI()
    {
        yield return base.InitialUI();
        double totalBet = SlotController.CommonData.GetTotalBet(_setting.ID);
        // 免費遊戲的滾輪不要排行 (押注不變)
        if (totalBet != _rankBet && _baseState is MainState_18 mainState)
        {
            _rankBet = totalBet;
            yield return mainState.GetGameRankData((int)totalBet);
        }
    }

    /// <summary>
    /// 轉場特效 (特效編號的第一個動畫)
    /// </summary>
    public IEnumerator RunTransitionAniEffect(int effectId)
    {
        GameObject ani = _controller.GetSlotEffect(effectId).GetChild(0).gameObject;
        ani.SetActive(true);
        yield return CoroutineV2.WaitTime(1.2f).Start(this);
        ani.SetActive(false);
    }
}
