using System.Collections;
using UnityEngine;

public class Roller_27 : RollerType1
{
    /// <summary>
    /// IamUnlucky (ji) 轉出全1盤面前的原盤面
    /// </summary>
    public Json tempData;

    protected override void SetParams()
    {
        RollerRowNum = 3;
        RollerColumnNum = 5;
        maskXY = new Vector2(0, 0);
        SymbolContentWH = new Vector2[] { new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160) };
        SymbolWH = new Vector2[] { new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160) };
        SymbolContentSpaceXY = new Vector3[] { new Vector2(0f, 163f), new Vector2(0f, 163f), new Vector2(0f, 163f), new Vector2(0f, 163f), new Vector2(0f, 163f) };
        ReelXY = new Vector3[] { new Vector2(-386, 163), new Vector2(-193, 163), new Vector2(0, 163), new Vector2(193, 163), new Vector2(386, 163) };
        ReadyHandSymbolType = new int[] { (int)MainState_27.SymbolType.Bonus };
        ReadyHandSymbolTypeOfNum = new int[] { 1 };
        WillShowReadyHandSymbolMaximum = new int[] { 1, 1, 1, 1, 1 };
        AllWinFreeGameSymbolNum = 3;
        WinFreeGameNum = 3;
        FreeGameSoundIsUp = true;
    }

    protected override void LoadNeedPrefab()
    {
        mcReelPrefab = Resources.Load("Slot/UI/Reel/McReelType_1") as GameObject;
        mcSymbolPrefab = Resources.Load("Slot/UI/Symbol/McSymbolType_1") as GameObject;
    }

    /// <summary>
    /// 盤面位置在第幾軸 (從 1 開始)
    /// </summary>
    public int FindReel(int index)
    {
        return index % RollerColumnNum + 1;
    }
}
