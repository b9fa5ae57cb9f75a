/*
 * Runs a single-reel bonus wheel. SetData builds symbol sprites and effect templates from a
 * passed-in object, then creates one reel filled with a configured symbol list at a random
 * starting row. Run spins the reel, waits the configured minimum time, then stops it on the
 * requested result. ShowSymBolAni and EndSymBolAni add and remove an effect on one displayed
 * symbol. All reel lookups go through ReelDic, the currently selected layer's reel table, and
 * SetData must have run before any of them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common;
using Common.Audio;
using Common.Settings;
using HeavyDutyInspector;

public class SlotBonusGame_10 : BaseGameUI
{
#region 遊戲元件————設定是放在Content裡的元件
    [CommentAttribute("放所有輪軸的元件",CommentType.Info)]
    public GameObject AllReelObj;                                   //放所有輪軸的元件

    [CommentAttribute("放中獎圖標動畫的元件",CommentType.Info)]
     public GameObject AllSymbolAniObj;                              //放中獎圖標動畫的元件
    [CommentAttribute("Symbols",CommentType.Info)]
    private Sprite[] Symbols;                                        //Symbol的圖片
    [CommentAttribute("Symbols特效",CommentType.Info)]
    private GameObject[] SymbolEffects;                                     //Symbol的特效
#endregion

#region 滾輪的設定群

    /// <summary>
    /// Its CanStopRunTime sets how long Run waits after the spin starts before stopping; the whole
    /// object is also passed to ReelBase.RunAni.
    /// </summary>
    public Type1SpinSetting SpinSettingParam;                       //控制轉動的秒數設定
    private int[] wildSymbolAry;                                    //百搭標示
    protected bool IsRunAni;                                        //停輪時執行的動畫參數
    /// <summary>
    /// Starts true, is cleared by Stop and set true again only after the reel reports that all
    /// animation has finished, so it reads false while a stop is in progress.
    /// </summary>
    protected bool IsRunAniEndComple = true;                        //遊戲結束後是否都完全停止參數
#endregion

    //滾輪表 byReelIndex
    protected Dictionary<int, Dictionary<int, GameObject>>
        AllReelDicByLayer = new Dictionary<int, Dictionary<int, GameObject>>();
    protected int RollerResult { get; set; }                        //最終結果
    /// <summary>
    /// Points at one entry of AllReelDicByLayer; getReel and GetReelType read from it, so code that
    /// switches it to another layer must switch back to layer 1 afterwards.
    /// </summary>
    protected Dictionary<int, GameObject> ReelDic { get; set;}      //滾輪內的滾輪,透過ByReelIndex取得
    public Dictionary<int, Vector2> SymbolTypeWithWH { get; protected set; }                //圖標寬高對應表 symbolId, symbol_width,symbol_height
    public Dictionary<int, int> SymbolTypeInLayer { get; set; }                             //圖標在第幾層對應表 symbolId, symbol_layer  
    public Json RollerData { get; set; }                            //滾輪裡的資料
    private readonly Vector2 SymbolContentWH = new Vector2(182f, 138f);               //圖標內容物寬高
    private readonly Vector2 SymbolWH = new Vector2(182f, 138f);        //一個圖標寬高
    private readonly Vector2 SymbolContentSpaceXY = new Vector2(0f, 140f);        //圖標之間的間距
    private Vector2 ReelXY = new Vector2(-335f, 245f);

    /// <summary>
    /// Random starting row chosen in SetData by RandomEx.GetInt(0, RollerData.Count - 1), so the
    /// wheel does not always open at the same position.
    /// </summary>
    private int RollerRow1 { get; set; }                            //第一滾輪的排序index值
    
    //滾輪物件
    private GameObject mcReelPrefab { get; set; }                   //滾輪物件
    private GameObject mcSymbolPrefab { get; set; }                 //圖標物件

#region 設定轉輪參數預備用
    //**********************************************************************************//
    //DataSetting
    //**********************************************************************************//
    //初始化資料
    public override void SetData(object[] initData)
    {
        //只執行一次Init
        if (this.IsInit == true)
            return;
        
        //Symbol
        int SymbolCount = 5;                                  //有5種不同的Symbol
        // initData[1] must be a GameObject whose first child holds Image objects named 1 to 5 and
        // whose second child holds effect objects with the same names; index i of Symbols and
        // SymbolEffects is the object named i + 1.
        GameObject TempSpinBGMask = (GameObject)initData[1];
        GameObject TempSpinBGMaskChildren1 = TempSpinBGMask.transform.GetChild(0).gameObject;
        GameObject TempSpinBGMaskChildren2 = TempSpinBGMask.transform.GetChild(1).gameObject;
        Image[] _symbols = new Image[SymbolCount];                      //一個圖檔
        this.Symbols = new Sprite[SymbolCount];                         //存放Symbol的Sprite
        this.SymbolEffects = new GameObject[SymbolCount];               //存放Symbol的特效
        string LoopString;
        for (int i = 0; i < SymbolCount; i++) 
        { 
            LoopString = (i + 1).ToString();
            _symbols[i] = TempSpinBGMaskChildren1.transform.Find(LoopString).gameObject.GetComponent<Image>();
            this.Symbols[i] = _symbols[i].sprite;
            this.SymbolEffects[i] = TempSpinBGMaskChildren2.transform.Find(LoopString).gameObject;
        }
        if (initData.Length > 0)
        {
        //Roller
            this.RollerData = (Json)CSSettingsV3.Slot010.BonusWheel[(int)initData[0]]["symbol_list"];
            RollerRow1 = RandomEx.GetInt(0, RollerData.Count - 1);
            CreatRoller();//生成滾輪
        }
        else//測試
        {
            TestCode();            
        }

        this.IsInit = true;
    }

    #region 藥測試弄界面
    /// <summary>
    /// Adds 10 to every entry in place and returns the same Json, so the caller's list changes too;
    /// for example [1, 3] becomes [11, 13].
    /// </summary>
    private Json checkBonusSymbolID(Json symbolList)                        //轉成Bonus的id(+10)
    {
        for (int i = 0; i < symbolList.Count; i++)
        {
            symbolList[i] = (int)symbolList[i] + 10;
        }
        return symbolList;
    }

    #endregion
    //生成滾輪
    private void CreatRoller()
    {
        mcReelPrefab = (GameObject)Resources.Load("Slot/UI/Reel/McReelType_1");
        mcSymbolPrefab = (GameObject)Resources.Load("Slot/UI/Symbol/McSymbolType_1");

        ReelDic = new Dictionary<int, GameObject>();//存滾輪
        GameObject myReel = AllReelObj.ExAddChild(mcReelPrefab);
        ReelBase myReelBase = myReel.GetComponent<ReelBase>();
        myReelBase.CreateReel(10, 1, 1, SymbolContentSpaceXY, ReelXY);
        myReelBase.SetSymbolTable("#bonus_symbol");
        myReelBase.SetReelContent(RollerData);
        myReelBase.SetShowIndex(RollerRow1);
        myReelBase.SetFuzzy();

        ReelDic.Add(1, myReel);

        // Three symbol objects are built. localSymbolId is byReelInMemberIndex - 2, so positions
        // 1, 2, 3 get roller indices -1, 0, 1, and the two lookup tables map between them;
        // GetMcSymbol and EndSymBolAni find symbols by these roller indices.
        int localbyReelInMemberCount = 3;
        List<int> AllSymbolID = myReelBase.GetFirstCreat(localbyReelInMemberCount);
        for (int byReelInMemberIndex = 1; byReelInMemberIndex <= localbyReelInMemberCount; byReelInMemberIndex++)
        {
            GameObject McSymbol = myReelBase.AllSymbol.ExAddChild(mcSymbolPrefab);
            SymbolType1 mcSymBolComp = McSymbol.GetComponent<SymbolType1>();
            var localSymbolId = byReelInMemberIndex - 1 - 1;
            mcSymBolComp.SetIniData(10, byReelInMemberIndex, localSymbolId, 1, SymbolTypeInLayer, Symbols, SymbolTypeWithWH);
            myReelBase.SymbolDicInRoller.Add(localSymbolId, McSymbol);
            myReelBase.SymbolDicInReelByInRollerIndex.Add(byReelInMemberIndex, localSymbolId);
            mcSymBolComp.SetPosData(SymbolContentSpaceXY, SymbolWH, SymbolContentWH, SymbolType1.dir.D);
            // GetFirstCreat returns one symbol id per position, in position order, hence the - 1.
            mcSymBolComp.SetSprite(mcSymBolComp.Mg, AllSymbolID[byReelInMemberIndex - 1]);
            mcSymBolComp.SetFuzzy(); 
        }

        // Registers this reel table as layer 1, the layer that BackReelListToLayerOne restores.
        this.AllReelDicByLayer.Add(1, ReelDic);
    }
    //切換滾輪成第一層
    private void BackReelListToLayerOne()
    {
        ReelDic = AllReelDicByLayer[1];
    }


    //**********************************************************************************//
    //SlotControl
    //**********************************************************************************//
    public IEnumerator Run(int result)//轉動滾輪 要求最後停的結果（獎品名）
    {
        CSAudio.Play(10901);
        
        // Spin only starts the reel animation and returns at once, so the wait below counts from
        // the start of spinning.
        yield return CoroutineV2.Single(Spin()).Start(null);//開始轉動

        yield return CoroutineV2.WaitTime(SpinSettingParam.CanStopRunTime).Start(null);  //等到可以停止時再執行下一行

        // Waiting on Stop means Run finishes only after the reel animation has fully ended.
        yield return CoroutineV2.Single(Stop(result)).Start(null);                      //停止
    }

    //停止
    public IEnumerator Stop(int results)
    {
        // Must be stored before SetReelSopParam, which reads RollerResult as the single stop
        // target.
        RollerResult = results;//記錄結果
        IsRunAni = false;//不執行轉動
        IsRunAniEndComple = false;
        SetReelSopParam();//設定停輪參數
        ReelBase reel = getReel(1).transform.GetComponent<ReelBase>();
        // Polls once per frame until the reel reports that every animation has ended.
        while (!reel.IsReelAniAllEnd)
        {
            yield return null;
        }
        IsRunAniEndComple = true;
        yield break;
    }
    //設定停輪參數
    protected void SetReelSopParam()
    {
        //設定參數開始轉動
        int[] localAIstopWindowList = { RollerResult };
        ReelBase _ReelBase;
        _ReelBase = getReel(1).transform.GetComponent<ReelBase>();
        _ReelBase.SettingStop(localAIstopWindowList, Json.Parse("[]"), 0f);
        //設定停輪參數

        BackReelListToLayerOne();//還回第一層
    }

    public override IEnumerator Spin()                         //只跑轉軸
    {
        IsRunAni = true;
        ReelBase _ReelBase = getReel(1).transform.GetComponent<ReelBase>();
        _ReelBase.RunAni(SpinSettingParam, false);   //收緊模式

        yield break;
    }

    public IEnumerator ShowSymBolAni(int idx) //圖標特效處理
    {
        yield return new WaitForSeconds(1f);
        // Started without waiting, so the sound plays alongside the effect; the whole coroutine
        // takes about three seconds, one before the effect and two after.
        CoroutineV2.StartCoroutine(showCurSymbolAni(idx, "1"));
                
        SlotController.SlotSoundPool.Play(10134);

        yield return new WaitForSeconds(2f);
    }
    public IEnumerator showCurSymbolAni(int sid, string effectType="1")   //效果播出來，Symbol會隱藏
    {
        // Roller index 0 is the second of the three symbols created in CreatRoller.
        GameObject SymbolObj = GetMcSymbol(0);
        SymbolType1 SymbolObjCompontent = SymbolObj.GetComponent<SymbolType1>();
        // Only a visible symbol is replaced by an effect; an already hidden one is left as is, so
        // repeated calls do not stack clones.
        if (SymbolObjCompontent.Mg.activeInHierarchy)
        {
            SymbolObjCompontent.Mg.SetActive(false);
            SymbolObj = CloneSymbolEffect(AllSymbolAniObj, sid, SymbolObjCompontent.iniPos, effectType);  //將圖標特效複製出來
            if (SymbolObj != null)
            {
                // Joins aniName, the digit 0 and the effect type; with effectType "1" the suffix
                // is "0_1".
                SymbolObj.name = SymbolType1.aniName + 0 + "_" + effectType;
            }
        }
            yield break;                                                            
    }
    //**********************************************************************************//
    //圖標處理
    //**********************************************************************************//
    //Symbol的EffectObject的特效
    public GameObject CloneSymbolEffect(GameObject parent, int symbolId, Vector2 xy, string effectType = "1")
    {
        if (SymbolEffects.Length == 0)
        {
            return null;
        }
        // symbolId is 1-based: symbolId 3 uses SymbolEffects[2], so valid ids run from 1 to
        // SymbolEffects.Length. The Unity object test also turns a destroyed template into null.
        GameObject tempSymbol = SymbolEffects[symbolId - 1] ? SymbolEffects[symbolId - 1] : null;
        if (tempSymbol != null)
        {
            tempSymbol = parent.ExAddChild(tempSymbol);
            tempSymbol.transform.position = xy;
        }
        return tempSymbol;
    }

    //**********************************************************************************//
    //共用型
    //**********************************************************************************//
    private GameObject GetMcSymbol(int index)                        //取得圖標物件
    {
        int ReelIndex = 1;
        ReelBase reelBase = GetReelType(ReelIndex);
        SymbolType1 symbol = reelBase.GetSymbolTypeByRollerIndex(index);
        GameObject ReturnSymbol = null;
        // A symbol already on its display layer is returned directly; otherwise the same roller
        // index is looked up in the reel of its ShowLayer, which must be a key of
        // AllReelDicByLayer.
        if (symbol.NowLayer == symbol.ShowLayer)
        {
            ReturnSymbol = symbol.gameObject;
            return ReturnSymbol;
        }
        SetUseReelList(symbol.ShowLayer);
        reelBase = GetReelType(ReelIndex);
        ReturnSymbol = reelBase.GetSymbolObjByRollerIndex(index);
        // Restores layer 1 so later getReel and GetReelType calls see the default reel table.
        BackReelListToLayerOne();
        return ReturnSymbol;
    }
    private void SetUseReelList(int layer)
    {
        ReelDic = AllReelDicByLayer[layer];
    }

    //移除圖標特效
    public IEnumerator EndSymBolAni()
    {
        // Clearing the effect clones first, then showing any hidden symbol images at roller
        // indices 0 and 1, undoes what showCurSymbolAni did.
        GameObjectExtension.ExRemoveAllChildren(AllSymbolAniObj);//先清除節點物件
        for (int i = 0; i <= 1; i++)
        {
            GameObject symbol = GetMcSymbol(i);
            SymbolType1 scSymbol = symbol.GetComponent<SymbolType1>();
            if (!scSymbol.Mg.activeInHierarchy)
            {
                scSymbol.CheckMgShow();
            }
        }
        yield break;
    }
    //取得Reel物件
    protected GameObject getReel(int index)
    {
        // Plain dictionary lookup on the current layer; CreatRoller adds only key 1, and a missing
        // key throws KeyNotFoundException.
        return ReelDic[index];
    }
    public ReelBase GetReelType(int index)
    {
        return ReelDic[index].GetComponent<ReelBase>();
    }
#endregion
}
