/*
 * Lays out slot 36's 3-row by 4-column board, where column 4 is taller and more widely spaced,
 * matching the wild column MainState_36 adds. It plays a random spin sound for each spin and stops
 * that same sound when the reels finish. On a scatter win it adds an effect to AniContent, which
 * stays until the next InitialUI clears it.
 */
using System.Collections;
using Common.Audio;
using UnityEngine;
using HeavyDutyInspector;

public class Roller_36 : RollerType1
{
    [Comment("拿來放動畫")]
    public GameObject AniContent;

    int SpinSound = 0;
    protected override void SetParams()
    {
        RollerRowNum = 3;
        RollerColumnNum = 4;
        maskXY = new Vector2(0, -11);
        // Column 4 is 178 high with 236 spacing, against 150 and 208 on the other three.
        SymbolContentWH = new Vector2[]{
			new Vector2(164, 150),
            new Vector2(164, 150),
            new Vector2(164, 150),
            new Vector2(164, 178),
        };
        SymbolWH = new Vector2[]{
            new Vector2(246, 246),
            new Vector2(246, 246),
            new Vector2(246, 246),
            new Vector2(246, 246),
		};
        SymbolContentSpaceXY = new Vector3[]{
			new Vector2(0, 208f),
            new Vector2(0, 208f),
            new Vector2(0, 208f),
            new Vector2(0, 236),
        };
        //程式畫面上的資料
        //盤面的座標 ( x = 最大可動距離 , y (連動範圍) )
        //         ( 間距,間距 )
        ReelXY = new Vector3[] {
            new Vector2(-439 , 205),
            new Vector2(-150 , 205),
            new Vector2(143 , 205),
            new Vector2(441, 230),
        };
        //特殊輪帶
        ReadyHandSymbolType = new int[] {};
        ReadyHandSymbolTypeOfNum = new int[] { };
        WillShowReadyHandSymbolMaximum = new int[4];
        // Both are left at 0 for this slot.
        AllWinFreeGameSymbolNum = 0;
        WinFreeGameNum = 0;
        FreeGameSoundIsUp = true;
    }
    protected override void LoadNeedPrefab()
    {
        mcReelPrefab = (GameObject)Resources.Load("Slot/UI/Reel/ReelByRoller_39");
        mcSymbolPrefab = (GameObject)Resources.Load("Slot/UI/Symbol/McSymbolType_1");

    }
    public override IEnumerator InitialUI()
    {
        AniContent.ExRemoveAllChildren();
        yield return base.InitialUI();
    }
    protected override void RollerAniEnd()
    {
        SlotController.SlotSoundPool.Stop(SpinSound);
        base.RollerAniEnd();
    }
    public override IEnumerator Spin()
    {
        // Stored so RollerAniEnd stops the sound that was actually started, not another one from
        // the range.
        SpinSound = 36601 + RandomEx.GetInt(0, 3);
        SlotController.SlotSoundPool.Play(SpinSound);
        yield return base.Spin();
    }
    public override IEnumerator AllScatterWin(Json data, double money)
    {
        // Added before the base win display and removed in InitialUI.
        AniContent.ExAddChild(_controller.GetSlotEffect(2).GetChild(0).gameObject);
        yield return base.AllScatterWin(data, money);
    }
}
