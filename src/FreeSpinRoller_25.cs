/*
 * Lays out and drives the free-spin board for slot 25. The board has fifteen small reels on a
 * five-by-three grid plus one large sixteenth reel in the centre, and each reel shows a single
 * row. SetParams fills the size, spacing and position tables, and CreateReel and CreateSymbol
 * later read them with a 1-based reel number minus one. SetParams also wires in the effect objects
 * and labels. Each reel is built under its own clipping mask. During play, ShowSymBolAni and
 * showCurSymbolAni swap a symbol's static image for a cloned win effect,
 * ReelAniEndToRunBeforBounce reacts to each reel stopping, and InitialUI clears the board between
 * rounds.
 */
using DG.Tweening;
using Engine.GameDatas;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class FreeSpinRoller_25 : Roller_25
{
    /// <summary>
    /// Template that CreateReel clones once per reel to serve as that reel's clipping parent.
    /// </summary>
    public GameObject ReelMask;
    /// <summary>
    /// Counts InitialUI calls and is only ever incremented in this class, so after the third call
    /// every later call also clears the sprites at index 15.
    /// </summary>
    int resetCount;
    #region 初始化
    /// <summary>
    /// 此Roller使用參數
    /// </summary>
    protected override void SetParams()
    {
        // One visible row on each of sixteen reels; CreateSymbol uses these to build three symbols
        // per reel and to number them across the whole roller.
        RollerRowNum = 1;
        // The sixteenth entry of each table below is the large reel: 534 by 480 is exactly three
        // cells of 178 by 160, and its ReelXY of (0,0) centres it over the middle three columns
        // and all three rows of the grid.
        RollerColumnNum = 16;
        maskXY = new Vector2(0, -42);          //遮罩移動值
        //每格上的Symbol要圖片實際尺寸和層級
        SymbolContentWH = new Vector2[]
        {
            new Vector2(178,160),        //0 1 2 3 4
            new Vector2(178,160),        //5 6 7 8 9
            new Vector2(178,160),        //10 11 12 13 14 
            new Vector2(178,160),        //15 16 17 18 19
            new Vector2(178,160),        //20 21 22 23 24 
            new Vector2(178,160),        //25 26 27 28 29
            new Vector2(178,160),        //30 31 32 33 34
            new Vector2(178,160),        //35 36 37 38 39
            new Vector2(178,160),        //40 41 42 43 44
            new Vector2(178,160),        //45 46 47 48 49
            new Vector2(178,160),        //50 51 52 53 54
            new Vector2(178,160),        //55 56 57 58 59
            new Vector2(178,160),        //60 61 62 63 64
            new Vector2(178,160),        //65 66 67 68 69
            new Vector2(178,160),        //70 71 72 73 74
            new Vector2(534,480),        //75 76 77 78 79
        };

        // 2018/01/03 官方確認寬度名稱用最大值
        SymbolWH = new Vector2[]
        {
            new Vector2(178,160),        //0 1 2 3 4
            new Vector2(178,160),        //5 6 7 8 9
            new Vector2(178,160),        //10 11 12 13 14 
            new Vector2(178,160),        //15 16 17 18 19
            new Vector2(178,160),        //20 21 22 23 24 
            new Vector2(178,160),        //25 26 27 28 29
            new Vector2(178,160),        //30 31 32 33 34
            new Vector2(178,160),        //35 36 37 38 39
            new Vector2(178,160),        //40 41 42 43 44
            new Vector2(178,160),        //45 46 47 48 49
            new Vector2(178,160),        //50 51 52 53 54
            new Vector2(178,160),        //55 56 57 58 59
            new Vector2(178,160),        //60 61 62 63 64
            new Vector2(178,160),        //65 66 67 68 69
            new Vector2(178,160),        //70 71 72 73 74
            new Vector2(534,480),        //75 76 77 78 79
        };


        //每格水平垂直的間隔(間隔，原點)
        SymbolContentSpaceXY = new Vector3[16]
        {
            new Vector2(0,160),        //0   <--  一軸線數(因為一個軸之間的間隔都一樣所以只記錄一個)
            new Vector2(0,160),        //1
            new Vector2(0,160),        //2
            new Vector2(0,160),        //3
            new Vector2(0,160),        //4
            new Vector2(0,160),        //5
            new Vector2(0,160),        //6
            new Vector2(0,160),        //7
            new Vector2(0,160),        //8
            new Vector2(0,160),        //9
            new Vector2(0,160),        //10
            new Vector2(0,160),        //11
            new Vector2(0,160),        //12
            new Vector2(0,160),        //13
            new Vector2(0,160),        //14
            new Vector2(0,480),        //15
        };
        //Roller中每格Reel的座標
        ReelXY = new Vector3[]
        {
            new Vector2(-356,160),        //0   <--  第0格Roller的座標     
            new Vector2(-178,160),        //1
            new Vector2(0,160),         //2
            new Vector2(178,160),         //3
            new Vector2(356,160),         //4
            new Vector2(-356,0),         //5
            new Vector2(-178,0),         //6
            new Vector2(0,0),          //7
            new Vector2(178,0),         //8
            new Vector2(356,0),         //9
            new Vector2(-356,-160),       //10
            new Vector2(-178,-160),        //11
            new Vector2(0,-160),        //12
            new Vector2(178,-160),        //13
            new Vector2(356,-160),        //14
            new Vector2(0,0),        //15
        };

        //字母符號寬度
        SymbolTypeWithWH = new Dictionary<int, Vector2>
        { 
            { 23, new Vector2(591, 531) },                      //99
            { 24, new Vector2(591, 531) },                      //99
            { 25, new Vector2(591, 531) },                      //99
            { 26, new Vector2(591, 531) },                      //99
            { 27, new Vector2(591, 531) },                      //99
            { 28, new Vector2(591, 531) },                      //99
            { 29, new Vector2(591, 531) },                      //99
            { 30, new Vector2(591, 531) },                      //99
            { 31, new Vector2(591, 531) },                      //99
            { 32, new Vector2(591, 531) },                      //99
        };
        SymbolTypeWithWH = new Dictionary<int, Vector2>();
        ReadyHandSymbolType = new int[] { };                                //若有Symbol要準備出現，要補在這裡
        ReadyHandSymbolTypeOfNum = new int[] { };                    //如果Symbol有出現數量要求寫在這裡
        WillShowReadyHandSymbolMaximum = new int[16];                //WillShowReadyHandSymbol出現的最大數量
        //免費遊戲特殊設定
        AllWinFreeGameSymbolNum = 15;   //Free出現五個scatter時
        WinFreeGameNum = 1;             //出現scatter數量為winNum時 顯示radiation特效(預設為3)
        FreeGameSoundIsUp = false;       //播放background

        setProbability();
        // Registers ten reel indices as not used on this board.
        AddNoUseReelIndex(1);
        AddNoUseReelIndex(2);
        AddNoUseReelIndex(3);
        AddNoUseReelIndex(6);
        AddNoUseReelIndex(7);    //加入不使用Index
        AddNoUseReelIndex(8);
        AddNoUseReelIndex(11);
        AddNoUseReelIndex(12);
        AddNoUseReelIndex(13);
        AddNoUseReelIndex(15);
        setCollectObj(false);
        setHoldSpinMoneyObj(false);

        // Controller effects 5, 4 and 3 go into the hold-spin, top and light containers; the top
        // container has its first grandchild switched on but itself starts hidden.
        holdSpinAniObj.ExAddChild(_controller.GetSlotEffect(5).gameObject);
        topAniObj.ExAddChild(_controller.GetSlotEffect(4).gameObject);
        topAniObj.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
        topAniObj.SetActive(false);
        lightAniObj.ExAddChild(_controller.GetSlotEffect(3).gameObject);

        // Both hold-spin money labels get the same localized entry, 22259.
        holdSpinMoneyText1.GetComponent<Text>().text = Common.Settings.CSSettingsV3.String.Get(22259);
        holdSpinMoneyText2.GetComponent<Text>().text = Common.Settings.CSSettingsV3.String.Get(22259);
    }
    /// <summary>
    /// 此Type需要建立的實體物件(Reel/Symbol/Line)
    /// </summary>
    protected override void LoadNeedPrefab()
    {
        // Both assets come from Resources paths and are instantiated later for every reel and
        // symbol.
        mcReelPrefab = (GameObject)Resources.Load("Slot/UI/Reel/ReelByReSpinRoller_25");
        mcSymbolPrefab = (GameObject)Resources.Load("Slot/UI/Symbol/McSymbolType_25");
    }
    #endregion
    #region 生成Reel與顯示
    /// <summary>  此遊戲的Reel生成  </summary>
    protected override void CreateReel(int layer, int index, ReelBase mcReelType)
    {
        //因為要遮罩處理所以多一層mask
        GameObject Reelmask = AllReelObj.ExAddChild(ReelMask, "ReelMask" + index);
        // The Image makes the mask a UI graphic and RectMask2D clips the reel to the mask's rect;
        // DOFade tweens that image's alpha to 0 over one second so the mask itself does not show.
        Reelmask.AddComponent<Image>();
        Reelmask.AddComponent<RectMask2D>();
        Reelmask.GetComponent<Image>().DOFade(0, 1);
        // index is 1-based, so every table lookup subtracts one.
        Reelmask.GetComponent<RectTransform>().sizeDelta = SymbolWH[index - 1];                         //這個只是多的Reel的遮罩 去遮罩Reel的圖片空出拉霸機的遮罩區域
        // Shifts the mask down by one cell spacing: for reel 1, ReelXY (-356,160) minus 160 gives
        // (-356,0), and for the large reel 16, (0,0) minus 480 gives (0,-480). The world position
        // is set here, not the local one.
        Reelmask.transform.position = new Vector3(ReelXY[index - 1].x, ReelXY[index - 1].y, ReelXY[index - 1].z) - new Vector3(0, SymbolContentSpaceXY[index - 1].y, 0);
        //顯示Reel 之餘Reelmask下
        mcReelType.gameObject.transform.SetParent(Reelmask.transform);
        // The reel is parented under the mask before it is built so its content lies inside the
        // clipped area; the same spacing vector is passed for both spacing arguments.
        mcReelType.CreateReel(_setting.ID, index, layer, SymbolContentSpaceXY[index - 1], SymbolContentSpaceXY[index - 1]);//初始一個Reel 該格軸線數/軸線寬度(間格)/Position
        mcReelType.SetReelContent(RollerData[index - 1]);
        mcReelType.SetShowIndex((int)RollerRow1[index - 1]);                                   //設置第N個Reel一開始是哪個Symbol(以整體結果)

        // ReelDic is keyed by the 1-based reel index, and Add throws if that index is already
        // present.
        ReelDic.Add(index, mcReelType.gameObject);
    }
    /// <summary>  此遊戲的Symbol生成  </summary>
    protected override void CreateSymbol(int layer, int reelIndex, ReelBase mcReelType)
    {
        int symbolNum = RollerRowNum + 2;//中介+上下兩個
        // Supplies one starting symbol per created symbol; the loop takes them from the front with
        // ExRemoveAt(0).
        List<int> FirstCreatSymbolIndex = mcReelType.GetFirstCreat(symbolNum);//取第一次生成的數目

        for (int symbolIndex = 1; symbolIndex <= symbolNum; symbolIndex++)
        {
            //CreateSymbol
            GameObject McSymbolObj = (GameObject)mcReelType.AllSymbol.ExAddChild(mcSymbolPrefab);
            var mcSymbol = McSymbolObj.GetComponent<SymbolType25>();
            mcSymbol.UpdateBetNum(GameDatasManager.Get<Common.Data.SlotData>().GetTotalBet(25));
            mcSymbol.SetProbability(ssWeights, ssWeightTotal);
            // Each symbol subscribes to bet changes so its shown value follows the total bet for
            // game 25.
            ChangeBetEvent.AddCallback(UpdateSlot25Type.ChangeBet, mcSymbol.UpdateBetNum);
            // Numbers the three symbols of a reel one full row of 16 apart: reel 1 gets -16, 0 and
            // 16. The visible middle symbol of reel r therefore gets r-1, and the large reel's
            // middle symbol gets 15, the value ShowSymBolAni treats specially.
            int SymbolInRollerIndex = ((symbolIndex - 1) * RollerColumnNum) + (reelIndex - 1) - RollerColumnNum;  //為了不讓中介的效果吃到，先算Index
            mcSymbol.SetIniData(_setting.ID, symbolIndex, SymbolInRollerIndex, layer, SymbolTypeInLayer, Symbols, SymbolTypeWithWH);
            // Both dictionaries use Add, so the roller index and the in-reel position must each be
            // unique within a reel.
            mcReelType.SymbolDicInRoller.Add(SymbolInRollerIndex, McSymbolObj);
            mcReelType.SymbolDicInReelByInRollerIndex.Add(symbolIndex, SymbolInRollerIndex);

            mcSymbol.SetPosData(SymbolContentSpaceXY[reelIndex - 1], SymbolWH[reelIndex - 1], SymbolContentWH[reelIndex - 1]);
            mcSymbol.SetSprite(mcSymbol.Mg, FirstCreatSymbolIndex.ExRemoveAt(0));

            mcSymbol.gameObject.ExAddChild(_controller.GetSlotEffect(2).gameObject);
            // Switches on the first (upper buffer) symbol of reels 1 and 5, roller indices -16 and
            // -12.
            if ((reelIndex == 1 && symbolIndex == 1) || (reelIndex == 5 && symbolIndex == 1))
            {
                mcSymbol.gameObject.SetActive(true);
            }
            // Symbols of reel 16 are flagged big, and their text is scaled 2.5 times to match the
            // triple-size cell.
            if (reelIndex == 16)
            {
                mcSymbol.bBig = true;
                mcSymbol.Text.gameObject.transform.localScale = new Vector3(2.5f, 2.5f, 0);
            }
        }
    }
    #endregion


    #region [ 新盤面 ]
    public override void ShowSymBolAni(Json indexCon)
    {
        // An empty list does nothing. Each value is a roller index; 15 gets effect type 2 and any
        // other index gets type 1. Each effect runs in its own coroutine and none is awaited.
        int length = indexCon.Count;
        if (length == 0)
            return;

        foreach (var item in indexCon)
        {
            if ((int)item.Value != 15)
            {
                CoroutineV2.StartCoroutine(showCurSymbolAni((int)item.Value));
            }
            else
            {
                CoroutineV2.StartCoroutine(showCurSymbolAni(15, "2"));
            }
        }
    }
    public override IEnumerator showCurSymbolAni(int idx, string effectType = "1", int extraID=0)
    {
        // Does nothing until GameRunData exists, or when the symbol's static image is already
        // hidden.
        if (_baseState.GameRunData != null)
        {
            GameObject McSymbol = GetMcSymbol(idx);
            var symbol = McSymbol.GetComponent<SymbolType25>();
            if (symbol.Mg.activeInHierarchy)
            {
                symbol.SetMgShow(false);
                int winNum=0;
                // With extraID 0 the symbol id is read from the slot array at the same index; any
                // other extraID is used directly as the id, so extraID 1 gives winNum 1.
                if (extraID == 0)
                {
                    var freeData = _baseState.GameRunData["slot"];
                    winNum = (int)freeData[idx];
                }
                else {
                    winNum = extraID;
                }
                // An effect already showing has a child named with the prefix aniName+idx+"_"
                // followed by its effect type. If that type matches the request, the child is
                // moved back under AllSymbolAniObj and the method ends; otherwise the children are
                // discarded so a new effect can be cloned.
                if (symbol.Ani.activeInHierarchy == true)
                {
                    symbol.Ani.SetActive(false);

                    int aniType = Convert.ToInt16(symbol.Ani.transform.GetChild(0).name.Replace(SymbolType1.aniName + idx + "_", string.Empty));

                    if (Convert.ToInt16(effectType) == aniType)
                    {
                        symbol.Ani.transform.GetChild(0).SetParent(AllSymbolAniObj.transform);
                        yield break;
                    }
                    else
                    {
                        symbol.Ani.ExRemoveAllChildren();
                    }
                }
                // Only ids 1 to 12 get a cloned effect, placed in AllSymbolAniObj at the symbol's
                // initial position.
                if (winNum < 13 && winNum != 0)
                {
                    McSymbol = CloneSymbolEffect(AllSymbolAniObj, winNum, symbol.iniPos, effectType);
                }

                if (McSymbol != null)
                {
                    // Uses the same name format that is parsed above, so a later call can read the
                    // effect type back.
                    McSymbol.name = SymbolType1.aniName + idx + "_" + effectType;
                }

            }
        }
    }
    protected override IEnumerator ReelAniEndToRunBeforBounce(int reelIndex)
    {
        int SymboldIndex = 0;

        // RollerRowNum is 1, so the loop runs once with j = 0 and the slot index is reelIndex-1. A
        // reel stopping on an id above 12 plays sound 25405 and starts its effect: type 2 on reel
        // 16 and type 1 on the others.
        for (int j = 0; j < RollerRowNum; j++)
        {
            SymboldIndex = reelIndex - 1 + j * 6;
            if ((int)_baseState.GameRunData["slot"][SymboldIndex] > 12)
            {
                SlotController.SlotSoundPool.Play(25405);
                if (reelIndex != 16)
                {
                    CoroutineV2.Single(showCurSymbolAni25(SymboldIndex, "1", (int)_baseState.GameRunData["slot"][SymboldIndex])).Start(this);
                }
                else
                {
                    CoroutineV2.Single(showCurSymbolAni25(SymboldIndex, "2", (int)_baseState.GameRunData["slot"][SymboldIndex])).Start(this);
                }

            }
        }
        int reelSoundID = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.ReelStop);
        // The reel-stop sound plays only when reels 1, 3 and 5 stop.
        if (reelIndex == 1 || reelIndex == 3 || reelIndex == 5)
        {
            SlotController.SlotSoundPool.Play(reelSoundID);
        }
        yield break;
    }
    #endregion

    #region ReSpin
    public override IEnumerator InitialUI()
    {
        // Stops coroutines owned by the state, this roller and the reel container first, so no
        // running animation can recreate effects after they are cleared below.
        CoroutineV2.StopCoroutinesBy(_baseState, true);
        CoroutineV2.StopCoroutinesBy(this, true);
        CoroutineV2.StopCoroutinesBy(AllReelObj, true);
        RollerMask.SetActive(false);
        RemoveAllSymBolAni();
        RemoveAniInSymbol();
        ChangeAniObj.ExRemoveAllChildren();
        HideAllLineObj();
        LineMoneyObj.SetActive(false);
        LineMoneyText.text = "0";
        resetCount++;
        if (resetCount > 3)
        {
            ReSetSymbolSpritClear(15);
        }
        yield break;
    }
    #endregion
}
