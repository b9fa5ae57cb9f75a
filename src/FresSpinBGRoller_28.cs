/*
 * Sets the layout of slot 28's free-spin background roller: five reels of four rows each, with 194
 * by 119 symbols stacked 119 apart and reels placed 208 apart from x -420 to 412.
 */
using Common.Resource;
using Engine;
using Engine.Resource;
using Random = Engine.RandomEx;
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;

public class FresSpinBGRoller_28 : BGRoller_28
{
    public FresSpinBGRoller_28()
    {
    }

    protected override void SetParams()
    {
        // 圖標行數
        RollerRowNum = 4;
        // 軸數
        RollerColumnNum = 5;
        // 遮罩位置
        maskXY = new Vector2(0, 0);
        // 圖標內容大小
        SymbolContentWH = new Vector2[]
        {
            new Vector2(194, 119),
            new Vector2(194, 119),
            new Vector2(194, 119),
            new Vector2(194, 119),
            new Vector2(194, 119)
        };
        // 圖示大小
        SymbolWH = new[]
        {
            new Vector2(194, 119),
            new Vector2(194, 119),
            new Vector2(194, 119),
            new Vector2(194, 119),
            new Vector2(194, 119)
        };

        SymbolContentSpaceXY = new Vector3[]
        {
            new Vector2(0, 119),
            new Vector2(0, 119),
            new Vector2(0, 119),
            new Vector2(0, 119),
            new Vector2(0, 119),
        };
        // 每輪位置
        ReelXY = new Vector3[]
        {
            new Vector2(-420,128),
            new Vector2(-212,128),
            new Vector2(-4,128),
            new Vector2(204,128),
            new Vector2(412,128)
        };
        // Ready hand watches the purple bet-game symbol, needing one of it, with at most one shown
        // per reel across all five reels.
        ReadyHandSymbolType = new[] { (int)Symbol28_0.BetGame_purple };
        ReadyHandSymbolTypeOfNum = new int[] { 1 };
        WillShowReadyHandSymbolMaximum = new[] { 1, 1, 1, 1, 1 };

        // Sets five as the symbol count for a free-game win and ten as the free-game count.
        AllWinFreeGameSymbolNum = 5;
        WinFreeGameNum = 10;
    }
}
