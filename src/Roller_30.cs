using UnityEngine;

public class Roller_30 : RollerType1
{
    protected override void SetParams()
    {
        RollerRowNum = 3;
        RollerColumnNum = 5;
        maskXY = new Vector2(0, 0);
        SymbolContentWH = new Vector2[] { new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160) };
        SymbolWH = new Vector2[] { new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160), new Vector2(182, 160) };
        SymbolContentSpaceXY = new Vector3[] { new Vector2(0f, 163f), new Vector2(0f, 163f), new Vector2(0f, 163f), new Vector2(0f, 163f), new Vector2(0f, 163f) };
        ReelXY = new Vector3[] { new Vector2(-386, 163), new Vector2(-193, 163), new Vector2(0, 163), new Vector2(193, 163), new Vector2(386, 163) };
        ReadyHandSymbolType = new int[0];
        ReadyHandSymbolTypeOfNum = new int[0];
        WillShowReadyHandSymbolMaximum = new int[] { 0, 0, 0, 0, 0 };
        AllWinFreeGameSymbolNum = 0;
        WinFreeGameNum = 0;
        FreeGameSoundIsUp = true;
    }

    protected override void LoadNeedPrefab()
    {
        mcReelPrefab = Resources.Load("Slot/UI/Reel/ReelByRoller_30") as GameObject;
        mcSymbolPrefab = Resources.Load("Slot/UI/Symbol/McSymbolType_1") as GameObject;
    }

    /// <summary>
    /// 停輪前: 告訴滑輪盤面最上與最下一格的圖標, 疊起的大圖標由滑輪補上超出盤面的格子
    /// </summary>
    protected override void SetReelStopParam(int reelIndex)
    {
        ReelByRoller_30 reel = (ReelByRoller_30)GetReelType(reelIndex);
        reel.SymbolValUp = RollerResult[reelIndex - 1];
        reel.SymbolValDown = RollerResult[(RollerRowNum - 1) * RollerColumnNum + reelIndex - 1];
        reel.count = 0;
        reel.IsAddAnsSymbol = true;
        reel.IsShowAns = false;
        base.SetReelStopParam(reelIndex);
    }
}
