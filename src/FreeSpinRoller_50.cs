/*
 * Configures and drives the free-spin reel display for a five-column grid whose visible row count
 * selects one of four layouts, indexed by rows minus three. SetParams runs once: it wires up
 * shared effect objects, clones a treasure bowl into each layout and fixes the grid geometry.
 * ImplementReadyShow then reads the row count for the current free game, and SetRows switches
 * every row-dependent piece to the matching layout: mask height, frame, jackpot labels, bowl,
 * treasure path and effect position. The ready-hand hooks use the same rows-minus-three index, so
 * Rows must be set before they run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Engine.GameDatas;
using Common.Data;
using Common.Net;
using Common.Settings;
using EngineU5.NetManagerV2;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;


public class FreeSpinRoller_50 : Roller_50
{
    /// <summary>
    /// Visible row count of the current free game, assigned only in ImplementReadyShow;
    /// FreeSpinState_50 reads it to pad server results.
    /// </summary>
    private int rows;

    public int Rows
    {
        get { return rows; }
        private set { rows = value; }
    }
    
    [SerializeField]
    private GameObject   FrameGroup;
    
    [SerializeField] private Transform[] TreasurePathPointGroup;

    [SerializeField] GameObject[] TreasureBowlGroup;
    
    [SerializeField]
    private RectTransform ContentMask;
    
    /// <summary>
    /// Treasure effect positions, one per layout, picked in SetRows by rows minus three.
    /// </summary>
    Vector3[] GetFaEffectPos = new Vector3[]
    {
        new Vector3(1, 117),
        new Vector3(1,256),
        new Vector3(1,354),
        new Vector3(1,474),
    };

    Vector3[] bowlPos = new Vector3[]
    {
        new Vector3(0, 0, 6000),
        new Vector3(0, 140, 6000),
        new Vector3(2, 270, 6000),
        new Vector3(1, 406, 6000),
    };
    
    float[] bowlScale = new float[]
    {
        1,
        1,
        0.72f,
        0.584f,
    };
    #region 生命週期
    /// <summary>
    /// Main game state cast to this game's type; its TagRsData supplies the free-game entry that
    /// decides the row count.
    /// </summary>
    private MainState_50 mainState => (MainState_50)_controller.GetState(GameType.MAIN);

    protected override void SetParams()
    {
        // Enables all four ready-hand layout containers up front; their individual Column children
        // are switched on and off later by ReadyHandAniRun and ReadyHandAniStop.
        for (int i = 0; i < 4; i++)
        {
            _controller.GetSlotEffect(1).GetChild(i).gameObject.SetActive(true);
        }
        
     
        // Four sprites for the treasure money image, read from the template under slot effect 2.
        TreasureMoneys = new Sprite[4];
        for (int i = 0; i < TreasureMoneys.Length; i++)
        {
            TreasureMoneys[i] =
                _controller.GetSlotEffect(2).GetChild(1).GetChild(i).GetComponent<Image>().sprite;
        }
       
        TreasureObj = _controller.GetSlotEffect(5).GetChild(0).gameObject;

        GameObject tresure;
        // Clones the bowl template into each of the four layout slots so every row count has its
        // own bowl; SetRows later leaves only one active.
        for (int i = 0; i < 4; i++)
        {
            tresure = TreasureBowlGroup[i].ExAddChild(_controller.GetSlotEffect(2).GetChild(0).gameObject);
            tresure.transform.localPosition = Vector3.zero;
            tresure.SetActive(true);
        }
        
        TreasureMoney = TreasureBowl.transform.GetChild(0).GetChild(2).GetComponent<Image>();
        TreasureMoney.sprite = TreasureMoneys[0];
        TreasureEffect = _controller.GetSlotEffect(7).GetChild(0).gameObject;
        
        
        // Per-state treasure counts come from consecutive fixed setting keys starting at 1021.
        for (int i = 0; i < treasureBolwEachStateCount.Length; i++)
        {
            treasureBolwEachStateCount[i] = (int)CSSettingsV3.SlotFixedCvalue(_setting.ID,1021+i);
        }
        
        
        
        // The background effect is placed in the 3D background layer and stays hidden until the
        // free game is shown.
        BgEffect = _controller.BG3DLayer.ExAddChild(
            _controller.GetSlotEffect(8).GetChild(0).gameObject);
        BgEffect.SetActive(false);

        // The grid is always built with six rows; smaller free games are handled by the mask size
        // in SetRows and by result padding in FreeSpinState_50.
        RollerRowNum = 6;
        RollerColumnNum = 5;
        maskXY = new Vector2(1, -226);
        SymbolContentWH = new Vector2[]
        {
            new Vector2(137,137),
            new Vector2(137,137),
            new Vector2(137,137),
            new Vector2(137,137),
            new Vector2(137,137)
        };
        SymbolWH = new Vector2[]
        {
            new Vector2(137,137),
            new Vector2(137,137),
            new Vector2(137,137),
            new Vector2(137,137),
            new Vector2(137,137),
        };
        // Symbol types whose drawn size differs from the 137 square cell.
        SymbolTypeWithWH = new Dictionary<int, Vector2>()
        {
            {1 , new Vector2(139,139)},
            {2 , new Vector2(136,137)},
            {3 , new Vector2(138,139)},
            {5 , new Vector2(132,132)},
            {8 , new Vector2(128,128)},
            {9 , new Vector2(130,130)},
            {10 , new Vector2(128,128)},
            {11 , new Vector2(130,130)},
            {12 , new Vector2(125,125)},
            {13 , new Vector2(128,128)},
        };
        SymbolContentSpaceXY = new Vector3[]
        {
            new Vector2(0, 137),
            new Vector2(0, 137),
            new Vector2(0, 137),
            new Vector2(0, 137),
            new Vector2(0, 137)
        };
        ReelXY = new Vector3[]
        {
            new Vector2(-288,547),
            new Vector2(-145,547),
            new Vector2(0,547),
            new Vector2(142,547),
            new Vector2(286,547)
        };
        ReadyHandSymbolTypeOfNum = new int[] { 1, 1 };
        ReadyHandSymbolType = new int[] { 1, 2 };
        WillShowReadyHandSymbolMaximum = new int[] { 1, 1, 1, 1, 1 };
        NeedContinuousReadyHandSymbol = true;
        NeedReelOneReadyHandSymbol = true;

        FreeGameSoundIsUp = true;
        AllWinFreeGameSymbolNum = 5;
        WinFreeGameNum = 2;
    }

    protected override void ReadyHandAniRun(object[] param = null)
    {
        // param[0] is the column index. The container is chosen by Rows minus three, so for Rows 4
        // the second container is searched; a missing Column child is ignored.
        int index = (int)param[0];
        var column = _controller.GetSlotEffect(1).GetChild(Rows-3).Find("Column" + index);
        if (column != null)
        {
            column.gameObject.SetActive(true);
        }
    }

    protected override void ReadyHandAniStop(object[] param = null)
    {
        int index = (int)param[0];
        var column = _controller.GetSlotEffect(1).GetChild(Rows - 3).Find("Column" + index);
        if (column != null)
        {
            column.gameObject.SetActive(false);
        }
    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        // The row count comes from the free-game settings entry selected by the second tag value
        // of the main state's result, and SetRows must follow so the layout matches it.
        Rows = CSSettingsV3.Slot050.FreeInfo[mainState.TagRsData[1].IntValue].Rows;
        BgEffect.SetActive(true);
        BgEffect.GetComponent<Animator>().Play("02_FSbg");
        SetRows(Rows);
        yield return null;
    }

    protected override IEnumerator ImplementHide(object[] hideData)
    {
        BgEffect.SetActive(false);
        yield return null;
    }

    protected override void LoadNeedPrefab()
    {
        mcReelPrefab = (GameObject)Resources.Load("Slot/UI/Reel/ReelByRoller_50");
        mcSymbolPrefab = (GameObject)Resources.Load("Slot/UI/Symbol/McSymbolType_1");
    }

    public override void SetJpData(int ID)
    {
        // Unity's object-to-bool conversion skips the update when the jackpot text root is missing
        // or destroyed.
        if (!AllJPText)
        {
            return;
        }

        // Updates all four layout variants, not only the visible one, so labels are current
        // whenever SetRows switches layouts; jackpot types 1 to 5 map to children Jp1 to Jp5, and
        // missing children are skipped.
        for (int k = 0; k < 4; k++)
        {
            for (int i = 1; i <= 5; i++)
            {
                var TextTr = AllJPText.transform.GetChild(k).Find("Jp" + i);
                if (TextTr != null && TextTr.GetComponent<Text>() != null)
                {
                    TextTr.GetComponent<Text>().text =
                        GameDatasManager.Get<SlotData>().GetJP((SlotJackpotType)i, ID, SlotController.CommonData.GetBetLevel(ID))
                            .ExFormatNumberWithComma();
                }
            }
        }
    }

    private void SetRows(int rows)
    {
        // k selects the layout: rows 3 gives 0, rows 6 gives 3. For rows 5, k is 2, the mask
        // height is 410 + 274 = 684 and the line money y is -256 + 137 = -119, so each extra row
        // adds one 137 cell to the mask and moves the label by half a cell.
        int k = rows - 3;
        ContentMask.sizeDelta = new Vector2(711, 410 + k * 137);
        LineMoneyObj.transform.position = new Vector2(0, -256 + k*68.5f);
        // Only the layout at index k stays active for frames, jackpot labels and bowls; the other
        // three are hidden.
        for (int i = 0; i < 4; i++)
        {
            FrameGroup.transform.GetChild(i).gameObject.SetActive(i == k);
            AllJPText.transform.GetChild(i).gameObject.SetActive(i == k);
            TreasureBowlGroup[i].SetActive(i == k);
        }
        

        // Treasure path endpoints and the active bowl are rebound to the chosen layout so later
        // treasure moves and bowl animations use the visible bowl.
        TreasurePathPoint[0] = TreasurePathPointGroup[k].GetChild(0);
        TreasurePathPoint[1] = TreasurePathPointGroup[k].GetChild(1);
        TreasureBowl = TreasureBowlGroup[k];
        
        TreasureEffect.transform.position = GetFaEffectPos[k];
    }
    #endregion
}
