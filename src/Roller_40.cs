/*
 * Builds the 3x5 reel roller for slot 40. It clones effect prefabs from the controller into its
 * own containers, fixes the reel geometry and ready-hand rules, and creates a nested BGRoller_40
 * together with its BGState_40. Before each spin, columns flagged in the main state's AllWildData
 * get an all-wild strip, and RecoverReelData later restores their strips from GameInData. Spin
 * registers ready-hand callbacks that switch per-column animations on and off. WayWin cycles
 * through each winning way, and RemoveAllSymBolAni restores symbol visuals except at the indices
 * in noShowIndex. _baseState must be a MainState_40.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using HeavyDutyInspector;
using UnityEngine.UI;

public class Roller_40 : RollerType1
{
    public Text FiveReelAward;
    [Comment("BGRoller", CommentType.Info)]
    public GameObject BGRollerContent;
    public GameObject GoldenReelAwardContent;

    [HideInInspector]
    public GameObject Rows_3, Rows_5;
    /// <summary>
    /// Holds the two four-row award objects, cloned from "4Rows1" and "4Rows2" in SetParams.
    /// </summary>
    [HideInInspector]
    public GameObject[] Rows_4 = new GameObject[2];

    //全wild的reelcontent
    Json AllWildReelContent = Json.Parse("[1,1,1,1,1]");

    [HideInInspector]
    public GameObject DoorAni;
    public GameObject reelEffectContent;
    public GameObject BubbleAndFishEffect;

    public Roller_40()
    {

    }

    protected virtual string BGRollerPath
    {
        get { return "Slot/UI/BonusGame/Bonus40/SlotBGRoller_40"; }
    }

    /// <summary>
    /// BGRoller,相關的特有變數
    /// </summary>
    public BGRoller_40 BgRoller { get; protected set; }

    public BGState_40 BgState { get; private set; }
    private int scatterCount;

    /// <summary>
    /// 初始化一些參數
    /// </summary>
    protected override void SetParams()
    {
        // Transform.Find returns null for a missing child name, so each named child must exist
        // under slot effect 6 before .gameObject is read.
        Rows_3 = (GameObject)GameObject.Instantiate(_controller.GetSlotEffect(6).Find("3Rows").gameObject, GoldenReelAwardContent.transform);
        Rows_4[0] = (GameObject)GameObject.Instantiate(_controller.GetSlotEffect(6).Find("4Rows1").gameObject, GoldenReelAwardContent.transform);
        Rows_4[1] = (GameObject)GameObject.Instantiate(_controller.GetSlotEffect(6).Find("4Rows2").gameObject, GoldenReelAwardContent.transform);
        Rows_5 = (GameObject)GameObject.Instantiate(_controller.GetSlotEffect(6).Find("5Rows").gameObject, GoldenReelAwardContent.transform);
        // The door is referenced rather than cloned, so it stays the controller's own object.
        DoorAni = _controller.GetSlotEffect(8).Find("Open").gameObject;
        BubbleAndFishEffect.ExAddChild(_controller.GetSlotEffect(7).gameObject);
        // GetChild(0) expects the effect added on the previous line to be the first child of
        // BubbleAndFishEffect.
        foreach (Transform tr in BubbleAndFishEffect.transform.GetChild(0).transform)
        {
            tr.gameObject.SetActive(true);
        }

        for (int i = 1; i <= 5; i++)
        {
            var ins = (GameObject)GameObject.Instantiate(_controller.GetSlotEffect(2).Find("Column" + i).gameObject, reelEffectContent.transform);
            ins.SetActive(true);
            // Instantiate appends "(Clone)" to names, so each clone is renamed back to ColumnN.
            // ShowReelEffect and CloseAllReelEffect find them by that name.
            ins.name = "Column" + i;
        }

        RollerRowNum = 3;
        // The symbol height and the vertical spacing are both 148, so symbols stack edge to edge.
        // Reel x positions step by 218, which is a width of 202 plus a 16-unit gap.
        RollerColumnNum = 5;

        //mask的XY
        maskXY = new Vector2(0, 0);
        //SymbolContent的WH
        SymbolContentWH = new Vector2[]
        {
          new Vector2(202, 148), new Vector2(202, 148), new Vector2(202, 148), new Vector2(202, 148), new Vector2(202, 148)
        };

        //Symbol的WH
        SymbolWH = new Vector2[]
        {
          new Vector2(202, 148), new Vector2(202, 148), new Vector2(202, 148), new Vector2(202, 148), new Vector2(202, 148)
        };

        //可单独处理大小的Symbol WH
        SymbolTypeWithWH = new Dictionary<int, Vector2>
        {
            {1, new Vector2(194, 148) },
            {2, new Vector2(221, 209) },
            {3, new Vector2(194, 148) },
            {4, new Vector2(194, 148) },
        };

        //SymbolContent的间距
        SymbolContentSpaceXY = new Vector3[]
        {
            new Vector2(0, 148), new Vector2(0, 148), new Vector2(0, 148), new Vector2(0, 148), new Vector2(0, 148)
        };

        //每軸XY 最左到最右
        ReelXY = new Vector3[]
        {
          new Vector2(-436, 83), new Vector2(-218, 83), new Vector2(0, 83), new Vector2(218, 83), new Vector2(436, 83)
        };

        //決定要有幾層 這邊必須由第一層開始加 也就是說最底層是0縱列
        LayerNum = 2;

        //每层有多少滚轴
        SymbolTypeInLayer = new Dictionary<int, int>
        {
            {2,2},
        };

        ReadyHandSymbolType = new int[] {2};//hold心的type

        ReadyHandSymbolTypeOfNum = new int[] { 1 };//每個心是一個軸

        WillShowReadyHandSymbolMaximum = new int[] { 1, 1, 1, 1, 1 };//會有幾個心心

        NeedReelOneReadyHandSymbol = true; //打開第一框 事件

        NeedContinuousReadyHandSymbol = true;//打開連續性

        FreeGameSoundIsUp = true;//freegame用上半場音樂

        AllWinFreeGameSymbolNum = 5;

        WinFreeGameNum = 3;
    }

    /// <summary>
    /// 初始化Roller上ui場景與動畫，通常是轉輪中會動的，然後就是上下分數和3條線的動畫
    /// </summary>
    public override IEnumerator InitialUI()
    {
        ((MainState_40)_baseState).noShowIndex.Clear();
        // noShowIndex is cleared just above, so RemoveAllSymBolAni no longer skips indices from
        // the previous round. Every column effect is then set back to "40RowNormal".
        CloseAllReelEffect();
        // The base enumerator is returned rather than yielded, so the lines above run as soon as
        // InitialUI is called, not when the coroutine is first advanced.
        return base.InitialUI();
    }

    /// <summary>
    /// 創建其他需要的UI，創建出來，如果有slot有需要初始化一些參數就在這裡做
    /// </summary>
    public override IEnumerator CreatOtherUI()
    {
        // The state type is looked up by name from the setting ID (ID 40 gives "BGState_40"). That
        // type must exist and be castable to BGState_40.
        BgState = (BGState_40)Activator.CreateInstance(Type.GetType("BGState_" + _setting.ID));
        // Waiting here matters because the callback passed to Create assigns BgRoller, and the
        // lines below use it.
        yield return CoroutineV2.Single(BaseGameUI.Create(BGRollerContent, BGRollerPath, _controller, BgState, _setting, x => BgRoller = (BGRoller_40)x)).Start();
        BgState.SetData(_controller, _setting, BgRoller);
        BgState.parentRoller = this;
        BgState.parentState = _baseState;
        BgRoller.SetData(new object[1] { _setting.SourceMainSymbol });
        yield return UIManager.Instance.Show(BgRoller);
    }

    /// <summary>
    /// Spin的流程
    /// </summary>
    public override IEnumerator Spin()
    {
        // Handlers get the column index as param[0].
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_RUN, ReadyHandAniRun);
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_STOP, ReadyHandAniStop);
        yield return base.Spin();
    }

    /// <summary>
    /// 開始Spin前要做的事情
    /// 顯示有多少層等
    /// </summary>
    protected override void SetParamBeforeSpin()
    {
        // For each layer, the code selects that layer's reel list and gives each column whose
        // AllWildData entry is 1 the all-wild strip, shown from index 0. GetReelType is 1-based,
        // so AllWildData [0,1,0,0,0] changes only reel 2.
        foreach (KeyValuePair<int, Dictionary<int, GameObject>> info in AllReelDicByLayer)
        {
            SetUseReelList(info.Key);

            for (int i = 0; i < RollerColumnNum; i++)
            {
                if ((int)((MainState_40)_baseState).AllWildData[i] == 1)
                {
                    var item = GetReelType(i + 1);
                    item.SetReelContent(AllWildReelContent);
                    item.SetShowIndex(0);
                }
            }
        }
        // Restores layer one as the active reel list before the base spin setup runs.
        BackReelListToLayerOne();
        base.SetParamBeforeSpin();
    }

    /// <summary>
    /// 如果是一號，打開動畫
    /// </summary>
    protected virtual void ReadyHandAniRun(object[] param = null)
    {
        // A null param throws here. The column index picks the child "ColumnN" under slot effect
        // 1, and a missing child is ignored.
        var columnNIndex = (int)param[0];
        Transform ani = _controller.GetSlotEffect(1).Find("Column" + columnNIndex);
        if (ani != null)
        {
            ani.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 如果是一號，把打開的動畫關閉
    /// </summary>
    protected virtual void ReadyHandAniStop(object[] param = null)
    {
        // Mirrors ReadyHandAniRun and hides the same column animation.
        var columnNIndex = (int)param[0];
        Transform ani = _controller.GetSlotEffect(1).Find("Column" + columnNIndex);
        if (ani != null)
        {
            ani.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 中獎線
    /// </summary>
    public override IEnumerator WayWin(Json data)
    {
        // Each entry of data is [symbol indices, money]. Every way is shown LinWinShowTimes times,
        // and the hide wait only runs between repeats. With 2 repeats the sequence is: show, wait,
        // hide, wait, show, wait, hide, then the next way. The money badge appears only when money
        // is above 0.
        var checkNum = 0;
        while (checkNum < data.Count)
        {
            Json wayData = null;
            Json wayIndexAry = null;
            double money = 0;
            wayData = data[checkNum];
            wayIndexAry = wayData[0];
            money = wayData[1];

            for (int compleTimes = 0; compleTimes < LinWinShowTimes; compleTimes++)
            {
                LineMoneyText.text = NumberExtension.ExFormatNumberWithComma(money);
                ShowSymBolAni(wayIndexAry);
                if (money > 0)
                {
                    LineMoneyObj.SetActive(true);
                }
                yield return CoroutineV2.WaitTime(LinWinShowTime).Start(this);
                LineMoneyObj.SetActive(false);
                RemoveAllSymBolAni();
                if (compleTimes + 1 < LinWinShowTimes)
                {
                    yield return CoroutineV2.WaitTime(LinWinHideTime).Start(this);
                }
            }
            RemoveAllSymBolAni();
            checkNum++;
        }
    }

    /// <summary>
    /// 清空DelayStop
    /// </summary>
    public override void ClearDelayStop()
    {
        // BgRoller is created in CreatOtherUI and must exist before this is called.
        BgRoller.ClearDelayStop();
        base.ClearDelayStop();
    }

    /// <summary>
    /// Undoes the all-wild substitution from SetParamBeforeSpin by putting back
    /// GameInData["reel"][i] for each flagged column, across every layer.
    /// </summary>
    public virtual void RecoverReelData()
    {
        foreach (KeyValuePair<int, Dictionary<int, GameObject>> info in AllReelDicByLayer)
        {
            SetUseReelList(info.Key);

            for (int i = 0; i < ((MainState_40)_baseState).AllWildData.Count; i++)
            {
                if ((int)((MainState_40)_baseState).AllWildData[i] == 1)
                {
                    var item = GetReelType(i + 1);
                    item.SetReelContent(((MainState_40)_baseState).GameInData["reel"][i]);
                    item.SetShowIndex(0);
                }
            }
        }
        BackReelListToLayerOne();
    }

    /// <summary>
    /// reelIndex is 1-based and matches the "ColumnN" names created in SetParams.
    /// </summary>
    public void ShowReelEffect(int reelIndex)
    {
        SlotController.SlotSoundPool.Play(40131);
        reelEffectContent.transform.Find("Column" + reelIndex).GetComponent<Animator>().Play("40RowChange");
    }

    public void CloseAllReelEffect()
    {
        for (int i = 1; i <= 5; i++)
        {
            reelEffectContent.transform.Find("Column" + i).GetComponent<Animator>().Play("40RowNormal");
        }
    }

    /// <summary>
    /// This does not call the base version.
    /// </summary>
    public override void RemoveAllSymBolAni()
    {
        AllSymbolAniObj.ExRemoveAllChildren();
        // Visits indices 0 to 14 for a 5x3 grid. A symbol whose Mg object is inactive gets
        // CheckMgShow, unless its index is in noShowIndex.
        for (var i = 0; i <= RollerColumnNum * RollerRowNum - 1; i++)
        {
            var symbol = GetMcSymbol(i);
            SymbolType1 symbolType1 = symbol.GetComponent<SymbolType1>();

            if (!symbolType1.Mg.activeInHierarchy)
            {
                if (((MainState_40)_baseState).noShowIndex.Contains(i))//被替換掉的軸的MG屬性是false
                {
                    continue;
                }
                symbolType1.CheckMgShow();
            }
        }
    }

    /// <summary>
    /// Shows the win with a 0.3-second money animation and a badge when the amount is positive,
    /// then hides the badge after AllLinWinShowTime.
    /// </summary>
    public IEnumerator ShowSpecialWin(double money)
    {
        ShowGetCoin(money);
        MoneyAni(money, 0.3f);
        if (money > 0)
        {
            LineMoneyObj.SetActive(true);
        }
        yield return CoroutineV2.WaitTime(AllLinWinShowTime).Start();
        LineMoneyObj.SetActive(false);
    }

    public override void SetJpData(int ID)
    {
        // The five-reel award is the total bet times 300, so a total bet of 50 shows 15000 before
        // comma formatting.
        FiveReelAward.text = NumberExtension.ExFormatNumberWithComma(SlotController.CommonData.GetTotalBet(_setting.ID) * 300L);
        base.SetJpData(ID);
    }
}
