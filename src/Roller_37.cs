using System.Collections;
using UnityEngine;

public class Roller_37 : RollerType1
{
    int SpinSound = 0;

    protected override void SetParams()
    {
        RollerRowNum = 3;
        RollerColumnNum = 3;
        maskXY = new Vector2(0, 0);
        SymbolContentWH = new Vector2[]{
            new Vector2(330, 251),
            new Vector2(330, 251),
            new Vector2(330, 251),
        };
        SymbolWH = new Vector2[]{
            new Vector2(281, 281),
            new Vector2(281, 281),
            new Vector2(281, 281),
        };
        SymbolContentSpaceXY = new Vector3[]{
            new Vector2(0, 236),
            new Vector2(0, 236),
            new Vector2(0, 236),
        };
        //程式畫面上的資料
        //盤面的座標 ( x = 最大可動距離 , y (連動範圍) )
        //         ( 間距,間距 )
        ReelXY = new Vector3[] {
            new Vector2(-365, 236),
            new Vector2(0, 236),
            new Vector2(365, 236),
        };
        //特殊輪帶
        ReadyHandSymbolType = new int[] { };
        ReadyHandSymbolTypeOfNum = new int[] { };
        WillShowReadyHandSymbolMaximum = new int[3];
        AllWinFreeGameSymbolNum = 0;
        WinFreeGameNum = 0;
        FreeGameSoundIsUp = true;
    }
    protected override void LoadNeedPrefab()
    {
        mcReelPrefab = (GameObject)Resources.Load("Slot/UI/Reel/ReelByRoller_39");
        mcSymbolPrefab = (GameObject)Resources.Load("Slot/UI/Symbol/McSymbolType_1");
    }
    protected override void RollerAniEnd()
    {
        SlotController.SlotSoundPool.Stop(SpinSound);
        base.RollerAniEnd();
    }
    public override IEnumerator Spin()
    {
        SpinSound = 37601 + RandomEx.GetInt(0, 3);
        SlotController.SlotSoundPool.Play(SpinSound);
        yield return base.Spin();
    }
}
