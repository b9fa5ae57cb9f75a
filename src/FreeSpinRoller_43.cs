using System.Collections;
using UnityEngine;

/// <summary>
/// 43 免費遊戲轉輪
/// </summary>
public class FreeSpinRoller_43 : RollerType1
{
    // 鎖住的Wild容器
    public GameObject LockedWildContent;

    // 主遊戲有新出現的W
    public bool NewWildFlag;

    /// <summary>
    /// 免費遊戲的盤面: 主遊戲的 1~5 軸, 每軸 5 列
    /// </summary>
    protected override void SetParams()
    {
        RollerRowNum = 5;
        RollerColumnNum = 5;

        SymbolContentWH = new Vector2[] { new Vector2(228, 114), new Vector2(228, 114), new Vector2(228, 114), new Vector2(228, 114), new Vector2(228, 114) };
        SymbolWH = new Vector2[] { new Vector2(228, 114), new Vector2(228, 114), new Vector2(228, 114), new Vector2(228, 114), new Vector2(228, 114) };
        SymbolContentSpaceXY = new Vector3[] { new Vector2(0, 114), new Vector2(0, 114), new Vector2(0, 114), new Vector2(0, 114), new Vector2(0, 114) };
        ReelXY = new Vector3[] { new Vector2(-458, 210), new Vector2(-228, 210), new Vector2(0, 210), new Vector2(229, 210), new Vector2(457, 210) };

        ReadyHandSymbolType = new[] { (int)MainState_43.SymbolType.Bonus };
        ReadyHandSymbolTypeOfNum = new[] { 1 };
        WillShowReadyHandSymbolMaximum = new[] { 1, 1, 1, 1, 1 };

        AllWinFreeGameSymbolNum = 3;
        WinFreeGameNum = 3;
        FreeGameSoundIsUp = true;
    }

    /// <summary>
    /// 免費遊戲轉輪顯示後: 主遊戲 6~9 軸的Wild鎖到這裡 (顯示中才複製: 複製的符號 Awake 時會藏起圖)
    /// </summary>
    public override IEnumerator StartGameAni()
    {
        ((Roller_43)_controller.GetGameUI(GameType.MAIN)).SetFreespinLockedWild();
        yield break;
    }
}
