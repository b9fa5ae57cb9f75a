/*
 * Lays out game 6's five-column, three-row reel grid and adds the game's own visuals. On show it
 * restarts the moon and flying effects, or attaches them the first time. It lights a per-column
 * highlight during ready-hand, resets the roulette and its masks on reset, and clones the large
 * image for a free-game type. MainState_6 drives the roulette through the Rolling, RollingMask,
 * Arrow and WomanMask fields and destroys bigPic after showing it.
 */
using EngineU5; using DG.Tweening;
using Common;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using Common.Settings;

public class Roller_6 : RollerType1
{
    #region 繼承參數
    /// <summary>
    /// 滾輪參數設定
    /// </summary>
    protected override void SetParams()
    {
        RollerRowNum = 3; //第二行X 請將此數設為4(Object pool預留位置)
        RollerColumnNum = 5; //滾輪的行數X
        maskXY = new Vector2(0, 5); //遮罩的位置及大小
        SymbolContentWH = new Vector2[] { new Vector2(180, 180), new Vector2(180, 180), new Vector2(180, 180), new Vector2(180, 180), new Vector2(180, 180) };
        SymbolWH = new Vector2[] { new Vector2(180, 180), new Vector2(180, 180), new Vector2(180, 180), new Vector2(180, 180), new Vector2(180, 180) }; //Symbol單格長寬設定 要隨著比例縮放的去scale 不能更改本身大小
        // A Y step of 181 against 180-pixel symbols leaves a one-pixel gap between rows.
        SymbolContentSpaceXY = new Vector3[] { new Vector2(0, 181), new Vector2(0, 181), new Vector2(0, 181), new Vector2(0, 181), new Vector2(0, 181) };//每一滾輪與滾輪間X走向、滾輪上下間Y走向
        ReelXY = new Vector3[] { new Vector2(-394, 173), new Vector2(-196, 173), new Vector2(0, 173), new Vector2(200, 173), new Vector2(400, 173) };//初始位置(最上角)
        // Scatter is the only symbol that triggers the ready-hand animation.
        ReadyHandSymbolType = new int[] { (int)MainState_6.SymbolType.Scatter }; //設定懸停動畫的圖案type ""可轉文字
        ReadyHandSymbolTypeOfNum = new int[] { 1 }; //懸停動畫至少需要出現幾個
        WillShowReadyHandSymbolMaximum = new int[] { 1, 0, 1, 0, 1 }; //判斷懸停哪幾輪
        AllWinFreeGameSymbolNum = 3; //中Free有幾個Match
        WinFreeGameNum = 3; //要幾個Match才能中Free
        FreeGameSoundIsUp = true;
    }
    #endregion

    #region 流程
    protected override IEnumerator ImplementShow()
    {
        // A child under Moon means the effects were attached on an earlier show, so toggling
        // active restarts them instead of adding copies.
        if (Moon.transform.childCount != 0)
        {
            Moon.SetActive(false);
            Moon.SetActive(true);
            if (!FlyAni.ExIsNull()) { FlyAni.SetActive(false); FlyAni.SetActive(true); }
        }
        else
        {
            Moon.ExAddChild(_controller.GetSlotEffect(3).GetChild(0).gameObject);
            if (!FlyAni.ExIsNull()) FlyAni.ExAddChild(_controller.GetSlotEffect(5).GetChild(0).gameObject);
        }

        yield break;
    }

    public override IEnumerator Spin()
    {
        // Registers the column highlight handlers before the base spin starts, so ready-hand
        // events raised during this spin reach them.
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_RUN, ReadyHandAniRun);
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_STOP, ReadyHandAniStop);

        return base.Spin();
    }

    /// <summary>
    /// 顯示2個Scatter要出現時的動畫
    /// </summary>
    void ReadyHandAniRun(object[] param = null)
    {
        // param[0] is the column number, so column 3 toggles the child named "Column3" under slot
        // effect 1; a null param throws here.
        int column = (int)param[0]; //幾column
        Transform target = _controller.GetSlotEffect(1).Find("Column" + column);
        target.gameObject.SetActive(true);
    }

    void ReadyHandAniStop(object[] param = null)
    {
        int column = (int)param[0]; //幾column
        Transform target = _controller.GetSlotEffect(1).Find("Column" + column);
        target.gameObject.SetActive(false);
    }
    #region 清除狀態
    /// <summary>
    /// 清除本地中 <br />
    /// 事件回歸 <br />
    /// 所有勾予本地端state的obj <br />
    /// 所有勾予本地端state-current相關的obj <br />
    /// </summary>
    public override IEnumerator InitialUI()
    {
        // Stops coroutines tied to the state, this roller and the reels before clearing visuals,
        // so none of them can re-show what is being cleared.
        CoroutineV2.StopCoroutinesBy(_baseState, true);
        CoroutineV2.StopCoroutinesBy(this, true);
        CoroutineV2.StopCoroutinesBy(AllReelObj, true);

        //清除蒙板
        RollerMask.SetActive(false);

        //清除Symbol動畫
        RemoveAllSymBolAni();

        //清除版本的表演動畫
        ChangeAniObj.ExRemoveAllChildren();

        HideAllLineObj();
        LineMoneyObj.SetActive(false);
        LineMoneyText.text = "0";


        Rolling.SetActive(false);
        RollingMask.SetActive(false);

        //啟動所有女性面具
        for (int i = 0; i < WomanMask.Length; ++i)
        {
            // Turns every mask back on, because checkWomanMask leaves one hidden after each
            // roulette.
            WomanMask[i].SetActive(true);
        }

        yield break;
    }
    #endregion

    public bool ShowBigGirlAni(int checkId)
    {
        bool TEMP = true;
        if (TEMP)
        {
            SlotController.SlotSoundPool.Play(6131);
            // checkId + 2 turns types 1 to 4 into 3 to 6; the clone is kept in bigPic for
            // MainState_6 to destroy, and ShowBig records the same value.
            bigPic = CloneSymbolEffect(gameObject, checkId + 2, Vector3.zero, "2");
            ShowBig = checkId + 2;
        }
        else
        {
            ShowBig = 0;
        }

        return TEMP;
    }

    #endregion

    #region Field

    [HeavyDutyInspector.Comment("FlyAni", HeavyDutyInspector.CommentType.Info)]
    public GameObject FlyAni;
    [HeavyDutyInspector.Comment("MOON", HeavyDutyInspector.CommentType.Info)]
    public GameObject Moon;
    [HeavyDutyInspector.Comment("輪盤", HeavyDutyInspector.CommentType.Info)]
    public GameObject Rolling;
    [HeavyDutyInspector.Comment("輪盤遮照", HeavyDutyInspector.CommentType.Info)]
    public GameObject RollingMask;
    /// <summary>
    /// Indexed by zone minus one from checkWomanMask, so zone 4 maps to index 3.
    /// </summary>
    [HeavyDutyInspector.Comment("輪盤女性遮照", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] WomanMask;
    [HeavyDutyInspector.Comment("箭頭", HeavyDutyInspector.CommentType.Info)]
    public GameObject Arrow;

    public int ShowBig;
    public GameObject bigPic = null;

    #endregion
}
