/*
 * Sets up slot 1's reel grid: 5 columns by 3 rows of 150-unit symbols, spaced 160 apart vertically
 * and 168 apart horizontally, centred on x 0. On its first show it attaches effect children to the
 * Ani3 to Ani5 holders. Each spin registers ready-hand callbacks that turn per-column loop effects
 * on and off. When a reel reaches the ready-hand state, scatter cells in that reel play animation
 * "2".
 */
using System.Collections;
using System.Collections.Generic;
using HeavyDutyInspector;
using UnityEngine;

public class Roller_1 : RollerType1
{
    [Comment("Ani3", CommentType.Info)]
    public GameObject Ani3;
    [Comment("Ani4", CommentType.Info)]
    public GameObject Ani4;
    [Comment("Ani5", CommentType.Info)]
    public GameObject Ani5;

    /// <summary>
    /// Win-line display times, 1.65 seconds both for all lines together and for a single line.
    /// </summary>
    protected override float AllLinWinShowTime
    {
        get { return 1.65f; }
    }

    protected override float LinWinShowTime
    {
        get { return 1.65f; }
    }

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

        // Column x positions run from -336 to 336 in steps of 168, symmetric around the centre
        // column.
        ReelXY = new Vector3[] { new Vector2(-336, 160), new Vector2(-168, 160),
            new Vector2(0, 160), new Vector2(168, 160), new Vector2(336, 160) };

        //SRoller類型
        ReadyHandSymbolType = new int[] { 3 };
        ReadyHandSymbolTypeOfNum = new[] { 1 };

        // One value per column: 1 for the three middle columns and 0 for the first and last.
        WillShowReadyHandSymbolMaximum = new[]
        {
            0, 1, 1, 1, 0
        };

        AllWinFreeGameSymbolNum = 3;
        //召喚FreeGame個數
        WinFreeGameNum = 3;
        FreeGameSoundIsUp = true;
    }

    protected override IEnumerator ImplementShow()
    {
        // The empty-holder check means all three effects are attached only once. The free-spin-out
        // effect is used in the main game, and the loop effect otherwise.
        if (Ani3.transform.childCount == 0)
        {
            if (_baseState.TypeGame == GameType.MAIN)
            {
                Ani3.ExAddChild(_controller.GetSlotEffect(SlotController.AniType.FreespinoutAni).GetChild(0).gameObject);
            }
            else
            {
                Ani3.ExAddChild(_controller.GetSlotEffect(SlotController.AniType.FreespinLoopAni).GetChild(0).gameObject);
            }
            Ani4.ExAddChild(_controller.GetSlotEffect(SlotController.AniType.Respin).GetChild(0).gameObject);
            Ani5.ExAddChild(_controller.GetSlotEffect(SlotController.AniType.StopAni).GetChild(0).gameObject);
        }


        yield break;
    }

    public override IEnumerator StartGameAni()
    {
        yield return CoroutineV2.WaitTime(1.5f).Start();
        _controller.GetSlotEffect(SlotController.AniType.BgEffect).GetChild(0).gameObject.SetActive(false);
    }

    public override IEnumerator Spin()
    {
        // Spin is not an iterator, so both callbacks are registered as soon as Spin is called,
        // before the base spin starts running.
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_RUN, ReadyHandAniRun);
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_STOP, ReadyHandAniStop);
        return base.Spin();
    }

    private void ReadyHandAniRun(object[] param = null)
    {
        // param[0] is the reel index, and the effect child is found by name. Reel 3 uses
        // "Column3".
        var reelIndex = (int)param[0];
        var ani = _controller.GetSlotEffect(SlotController.AniType.ReSpinLoopAni).Find("Column" + reelIndex);
        ani.gameObject.SetActive(true);
    }

    private void ReadyHandAniStop(object[] param = null)
    {
        var reelIndex = (int)param[0];
        var ani = _controller.GetSlotEffect(SlotController.AniType.ReSpinLoopAni).Find("Column" + reelIndex);
        ani.gameObject.SetActive(false);
    }

    protected override IEnumerator ReadyHandGotNumToRun(int reelIndex)
    {
        var tmp = 0;

        for (var i = 0; i < RollerRowNum; i++)
        {
            // The slot array is row-major with 1-based reels: index = reelIndex - 1 + row * 5.
            // Reel 2, row 1 gives 1 + 5 = 6.
            tmp = reelIndex - 1 + i * RollerColumnNum;
            for (var j = 0; j < ReadyHandSymbolType.Length; j++)
            {
                // Skipped after a click-stop. Each matching cell's animation is started without
                // waiting for it.
                if ((int)_baseState.GameRunData["slot"][tmp] == ReadyHandSymbolType[j] && !GetIsClickStop())
                {
                    CoroutineV2.Single(showCurSymbolAni(tmp, "2")).Start();
                }
            }
        }
        yield break;
    }
}
