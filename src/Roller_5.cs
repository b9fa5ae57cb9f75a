/*
 * Sets up a 3-row, 5-column roller with 160-unit symbols and fixed per-reel x positions. On first
 * show it attaches the two lightning effects. Spin registers callbacks that switch "ColumnN"
 * objects under slot effect 1 on and off. ReadyHandGotNumToRun animates cells holding id 2 in the
 * stopping reel unless a click-stop happened.
 */
using System.Collections;
using System.Collections.Generic;
using HeavyDutyInspector;
using UnityEngine;

public class Roller_5 : RollerType1
{
    [Comment("閃電左邊", CommentType.Info, 0)]
    public GameObject Light_L;

    [Comment("閃電右邊", CommentType.Info, 0)]
    public GameObject Light_R;

    /// <summary>
    /// Both the all-lines and single-line win displays last 1.5 s.
    /// </summary>
    protected override float AllLinWinShowTime
    {
        get { return 1.5f; }
    }

    protected override float LinWinShowTime
    {
        get { return 1.5f; }
    }

    protected override void SetParams()
    {
        RollerRowNum = 3;
        RollerColumnNum = 5;
        maskXY = new Vector2(1f, -62f);
        SymbolContentWH = new[]
        {
            new Vector2(160, 160),
            new Vector2(160, 160),
            new Vector2(160, 160),
            new Vector2(160, 160),
            new Vector2(160, 160)
        };
        SymbolWH = new[]
        {
            new Vector2(160, 160),
            new Vector2(160, 160),
            new Vector2(160, 160),
            new Vector2(160, 160),
            new Vector2(160, 160)
        };
        SymbolContentSpaceXY = new Vector3[]
        {
            new Vector2(0, 160),
            new Vector2(0, 160),
            new Vector2(0, 160),
            new Vector2(0, 160),
            new Vector2(0, 160)
        };
        // Reels are spaced unevenly across the x axis from -371 to 369, all at y 160.
        ReelXY = new Vector3[]
        {
            new Vector2(-371, 160),
            new Vector2(-190, 160),
            new Vector2(-4, 160),
            new Vector2(181, 160),
            new Vector2(369, 160)
        };

        // Ready-hand tracks symbol id 2, needing one of it. Per reel, the maxima are 0 for the
        // outer reels and 1 for the middle three.
        ReadyHandSymbolType = new[] { 2 };
        ReadyHandSymbolTypeOfNum = new[] { 1 };
        WillShowReadyHandSymbolMaximum = new[] { 0, 1, 1, 1, 0 };

        // Three free-game symbols are needed to win free games.
        AllWinFreeGameSymbolNum = 3;
        WinFreeGameNum = 3;
        FreeGameSoundIsUp = true;
    }

    protected override IEnumerator ImplementShow()
    {
        // An empty Light_L means the effects were not yet attached, so repeated shows add them
        // only once.
        if (Light_L.transform.childCount == 0)
        {
            Light_L.ExAddChild(_controller.GetSlotEffect(3).GetChild(0).gameObject, null, true);
            Light_R.ExAddChild(_controller.GetSlotEffect(4).GetChild(0).gameObject, null, true);
        }

        yield break;
    }

    public override IEnumerator Spin()
    {
        // Callbacks are registered before the base spin starts, so the ready-hand events during
        // this spin reach them.
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_RUN, ReadyHandAniRun);
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_STOP, ReadyHandAniStop);
        return base.Spin();
    }

    private void ReadyHandAniRun(object[] param = null)
    {
        // param[0] is the column index used in the object name; a null param throws.
        var Idx = (int)param[0];
        var AniObj = _controller.GetSlotEffect(1).Find("Column" + Idx);
        AniObj.gameObject.SetActive(true);
    }

    private void ReadyHandAniStop(object[] param = null)
    {
        var Idx = (int)param[0];
        var AniObj = _controller.GetSlotEffect(1).Find("Column" + Idx);
        AniObj.gameObject.SetActive(false);
    }

    protected override IEnumerator ReadyHandGotNumToRun(int reelIndex)
    {
        var idx = 0;
        for (var i = 0; i < 3; i++)
        {
            // Cells are row-major with five columns, so reel 3 checks indices 2, 7 and 12.
            idx = reelIndex - 1 + i * 5;
            if ((int)_baseState.GameRunData["slot"][idx] == 2 &&
                !GetIsClickStop()) StartCoroutine(showCurSymbolAni(idx, "2"));
        }

        yield break;
    }
}
