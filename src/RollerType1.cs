/*
 * Drives a slot-machine roller: it builds one set of reel objects per display layer, each holding
 * symbol objects, then spins and stops those reels in a configured order with delays. Spin
 * schedules each reel's start in its own coroutine. Stop or ClickStop then hands each reel its
 * column of the result, waits for reels that have a ready hand, and runs the before- and
 * after-bounce hooks. RollerAniEnd sets IsRunAniEndComple at the end. The shared ReelDic field
 * points at one layer's reels at a time: multi-layer loops switch it with SetUseReelList and reset
 * it to layer 1 with BackReelListToLayerOne. The IsRunAni and IsRunAniEndComple flags tell whether
 * a spin is running or finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// RollerBase 2D與NGUI相同的架構
/// </summary>
public abstract class RollerType1 : BaseRoller
{
    /// <summary>
    /// Every timing property below reads this object on each access, so changing its fields changes
    /// the next spin or stop without rebuilding anything.
    /// </summary>
    public Type1SpinSetting SpinSettingParam;//包骰子的固定參數存在這裡
    public override float NoRewardResultWaitTime { get { return SpinSettingParam.NoRewardResultWaitTime; } }
    public override float CanClickStop { get { return SpinSettingParam.CanClickStop; } }
    public override float CanStopRunTime { get { return SpinSettingParam.CanStopRunTime; } }
    public override float TurboStopTime { get { return SpinSettingParam.TurboStopTime; } }
    public override float ReadyHandRunTime { get { return SpinSettingParam.ReadyHandRunTime; } }

    //spiner的框架會有物件意義的語意化為 ROLLER > REEL > Symbol
    protected GameObject mcReelPrefab { get; set; }
    protected GameObject mcSymbolPrefab { get; set; }//包骰子的svSymbol是一般滑輪  

    /// <summary>
    /// Number of visible rows per reel; each reel is built with this value plus two symbol objects,
    /// and the visible grid holds RollerRowNum * RollerColumnNum roller indexes.
    /// </summary>
    public int RollerRowNum { get; protected set; } //huanghu是4 
    /// <summary>
    /// Number of reels; also the stride of the row-major roller index, so index % RollerColumnNum +
    /// 1 gives a symbol's reel number.
    /// </summary>
    public int RollerColumnNum { get; protected set; }//huanghu是6   

    /// <summary>
    /// Offset added to every reel position in FixPos.
    /// </summary>
    protected Vector2 maskXY { get; set; }

    /// <summary>
    /// Per-reel sizes indexed by reel number minus one and passed to each symbol's SetPosData.
    /// </summary>
    protected Vector2[] SymbolContentWH { get; set; }
    protected Vector2[] SymbolWH { get; set; }

    /// <summary>
    /// Both arrays are indexed by reel number minus one; FixPos changes ReelXY in place before the
    /// reels are created from it.
    /// </summary>
    public Vector3[] SymbolContentSpaceXY { get; protected set; }
    public Vector3[] ReelXY { get; protected set; }

    /// <summary>
    /// Values above 1 raise LayerNum in CheckRollerLayerTop; when the dictionary is null the roller
    /// has one layer.
    /// </summary>
    public Dictionary<int, int> SymbolTypeInLayer { get; protected set; } //記錄那些symbol有在層顯示
    public Dictionary<int, UnityEngine.Vector2> SymbolTypeWithWH { get; protected set; } //記錄那些symbol要變換長寬

    public int[] ReadyHandSymbolType { get; protected set; }
    public int[] ReadyHandSymbolTypeOfNum { get; protected set; }
    /// <summary>
    /// Indexed by reel number minus one; a zero entry makes CheckOrderReelAndDelay record 0 for
    /// that reel and skip its countdown.
    /// </summary>
    public int[] WillShowReadyHandSymbolMaximum { get; protected set; } //每軸最多會停在Ready hand symbol的數量
    public bool NeedReelOneReadyHandSymbol { get; protected set; }
    public bool NeedContinuousReadyHandSymbol { get; protected set; }

    /// <summary>
    /// Starting total for the countdown that CheckOrderReelAndDelay stores per reel.
    /// </summary>
    protected int AllWinFreeGameSymbolNum { get; set; }
    public int WinFreeGameNum { get; protected set; }
    public bool FreeGameSoundIsUp { get; protected set; }

    /// <summary>
    /// Keyed by 1-based reel number and rebuilt on every CheckOrderReelAndDelay call, so after
    /// SetParamBeforeSpin it holds the values from the stop order, the second call.
    /// </summary>
    public Dictionary<int, int> EveryReelReadyHandSymbolNotShowTotalNum { get; protected set; }

    /// <summary>
    /// 每一bit代表一個軸 若值為0則代表不使用
    /// ex. 只有使用1,2 ReelIndex位置靜止不動 .. 00000011 = 3
    /// </summary>
    protected int SkipSpinReelsFlag { get; set; }

    /// <summary>
    /// 設定旋轉的順序與延遲時間
    /// </summary>
    public Json StartOrderReelAndDelay { get; protected set; }
    /// <summary>
    /// Same layout as the start data: element 0 lists reel numbers in stop order and element 1 the
    /// cumulative delays, both built by CheckOrderReelAndDelay.
    /// </summary>
    public Json StopOrderReelAndDelay { get; protected set; }

    /// <summary>
    /// Emptied at each spin; ReelAniEndToRunBeforBounce reads it by reel number, and a nonzero
    /// value picks the ready-hand sound instead of the plain reel-stop sound.
    /// </summary>
    public Dictionary<int,int> ReelStopSound { get; set; } //藉由在執行stop的時候將loop到的sound的ID放在這個數量,game端決定播哪一個軸的sound

    /// <summary>
    /// 測試用Code
    /// </summary>
    protected override void TestCode()
    {
        // 取得SymbolID
        _setting = (BaseSlotSetting)Activator.CreateInstance(Type.GetType("Setting1"));
        // Test data: five reels of symbol ids, with the starting show position of each reel in
        // RollerRow1.
        gameObject.SetActive(true);
        RollerData = Json.Parse( //假設給的每軸symbol資料
    @"[ [0, 1, 2, 1, 4, 5, 6, 7, 8], 
       [5, 6, 7, 8, 9, 1, 5, 6, 7],
       [7, 8, 9, 10, 1, 0, 1, 2, 3], 
       [7, 8, 9, 10, 1, 0, 1, 2, 3],
       [7, 8, 9, 10, 1, 0, 1, 2, 3] ]"
        );
        RollerRow1 = Json.Parse( //決定五軸的五個位置
            @"[ 2, 4, 3, 3, 3 ]"
        );

        // 最外層SlotController 
        string SymbolID = "SlotSymbolSource_" + _setting.ID; //ID自動生成 這樣可以有各種Symbol資源
        string path = "prefabs/Slot/Symbol/Main/" + SymbolID;
        GameObject symbolPrefab = Resources.Load(path + "/" + SymbolID) as GameObject;
        if (symbolPrefab == null)
        {
            throw new NotSupportedException("本地端已無Symbol資源: " + SymbolID);
        }
        // Symbols are added before CreatRoller, which builds the reels and symbol objects from
        // this roller's data.
        AddSymbolObj(symbolPrefab); //先add Symbol的obj
        
        CreatRoller(); //建立cs端抽象化管理的Roller資料

        //假旋轉按鈕
        GameObject goTest = new GameObject("Spin");
        goTest.transform.SetParent(this.transform, false);
        goTest.AddComponent<Image>();
        goTest.AddComponent<Button>();
        goTest.GetComponent<Button>().onClick.AddListener(() => { TestClickSpin();});
        goTest.GetComponent<Image>().color = Color.black;
        goTest.transform.position = new Vector2(532, -316);
        goTest.GetComponent<RectTransform>().sizeDelta = new Vector2(180, 100);
    }
    
    /// <summary>
    /// 按下按鈕的假程式
    /// </summary>
    void TestClickSpin()
    {
        // Starts only when no spin is running and the previous one has fully finished; a click
        // while spinning, after the end flag is set, becomes an emergency stop.
        if (IsRunAni == false && IsRunAniEndComple == true) //假旋轉start
        {
            CoroutineV2.Single(Run()).Start(this);
            
        }
        else if (IsRunAni == true && IsRunAniEndComple == true) //假旋轉stop
        {
            // Stopping this object's coroutines cancels the pending Run, so its delayed Stop does
            // not fire after ClickStop.
            CoroutineV2.StopCoroutinesBy(this,true); //如果狂按急停會導致大滑輪強制停在那 故需要關掉start執行的Coroutines
            Json str = Json.Parse("[]");
            // The fake result numbers the grid 1..N row by row; for example, 4 rows by 6 reels
            // gives 24 values 1 to 24.
            int arySize = this.RollerColumnNum * this.RollerRowNum;
            for (int i = 0; i < arySize; i++)
            {
                str.AddItem(i + 1);
            }
            CoroutineV2.Single(ClickStop(str)).Start();
        }
    }

    /// <summary>
    /// 測試用的滑輪旋轉協程
    /// </summary>
    IEnumerator Run()
    {
        // Spin only schedules the reel starts and returns, so the one-second wait is the actual
        // spin time before Stop.
        yield return CoroutineV2.Single(Spin()).Start();  
        yield return CoroutineV2.WaitTime(1).Start();   
        Json str = Json.Parse("[]");
        int arySize = this.RollerColumnNum * this.RollerRowNum;
        for (var i = 0; i < arySize; i++)
        {
            str.AddItem(i + 1);
        }
        // The second argument is passed as the readyHand data that Stop and DelayToStop read.
        CoroutineV2.Single(Stop(str, Json.Parse("[3,4]"))).Start(); //假設第3 4位置有大滑輪
    }

    /// <summary>
    /// 添加位置
    /// </summary>
    protected override void FixPos()
    {
        //調整每個薄的物件機制位置
        for (int ReelIndex = 1; ReelIndex <= RollerColumnNum; ReelIndex++)
        {
            // The offset is added to the current value, so a second call would shift the reels
            // again; for example x 100 with spacing 10 and mask 5 becomes 115.
            ReelXY[(ReelIndex - 1)].x += SymbolContentSpaceXY[ReelIndex-1].x + maskXY.x;
            ReelXY[(ReelIndex - 1)].y += SymbolContentSpaceXY[ReelIndex-1].y + maskXY.y;
            ReelXY[(ReelIndex - 1)].z = this.transform.position.z;
        }
    }

    /// <summary>
    /// 依照每軸的使用層數做設定者選出最高層數
    /// </summary>
    protected override void CheckRollerLayerTop()
    {
        // Without layer data the roller has a single layer.
        if (SymbolTypeInLayer == null)
        {
            LayerNum = 1;
        }
        else
        {
            foreach (var item in SymbolTypeInLayer)
            {
                // LayerNum is only ever raised, never lowered, and values of 1 or less are
                // ignored, so it ends as the largest layer count above 1 or keeps its earlier
                // value.
                if (item.Value > 1 && item.Value > LayerNum)
                {
                    LayerNum = item.Value;
                }
            }
        }
    }
    /// <summary>
    /// Load 1 type的main,background等作用Load,詳細見此物件註解
    /// </summary>
    protected override void LoadNeedPrefab()
    {
        // Both prefabs must be loaded before CreatRoller, which instantiates them for every reel
        // and symbol.
        mcReelPrefab = (GameObject)Resources.Load("Slot/UI/Reel/McReelType_1");
        mcSymbolPrefab = (GameObject)Resources.Load("Slot/UI/Symbol/McSymbolType_1");
    }

    /// <summary>
    /// Type 1的此方法會依照MAXLayer數量先產出一個dic包含每一軸的reel物件,
    /// 每個reel物件會有ROW+2個原件,每個原件都帶有SymbolType1這個class
    /// 最後組成一個物件的多軸
    /// </summary>
    protected override void CreatRoller()
    {
        // Each layer gets a fresh ReelDic, which CreateReel fills and which is then stored under
        // the layer number; the last step points ReelDic back at layer 1.
        for (int tLayerIndex = 1; tLayerIndex <= LayerNum; tLayerIndex++)
        {
            ReelDic = new Dictionary<int, GameObject>();
            for (int reelIndex = 1; reelIndex <= RollerColumnNum; reelIndex++)
            {
                GameObject reel = GameObjectExtension.ExAddChild(AllReelObj, mcReelPrefab); //就是場景的main下的Reel(Clone)
                ReelBase mcReelType = reel.GetComponent<ReelBase>();
                CreateReel(tLayerIndex,reelIndex, mcReelType); //基礎類別ReelBase的操作都寫在這
                CreateSymbol(tLayerIndex,reelIndex, mcReelType); //基礎類別ReelBase的操作都寫在這
            }
            AllReelDicByLayer.Add(tLayerIndex, ReelDic);
        }
        BackReelListToLayerOne(); //讓ReelDic指向回第一層
    }
    /// <summary>
    /// index is the 1-based reel number; RollerData, RollerRow1 and the position arrays must hold
    /// at least RollerColumnNum entries.
    /// </summary>
    protected virtual void CreateReel(int layer, int index, ReelBase mcReelType)
    {
        //產生滑輪
        mcReelType.CreateReel(_setting.ID, index, layer, SymbolContentSpaceXY[index-1], ReelXY[index-1]);
        //設定滑輪資料 並設定位置
        mcReelType.SetReelContent(RollerData[index-1]);
        mcReelType.SetShowIndex(RollerRow1[index-1]);
        ReelDic.Add(index, mcReelType.gameObject); //每次一條reel產出後,將清單加入,以方便getObj  
    }
    /// <summary>
    /// Builds RollerRowNum + 2 symbols: the visible rows plus one extra at each end, taken in order
    /// from the front of the reel's first symbol list.
    /// </summary>
    protected virtual void CreateSymbol(int layer, int reelIndex, ReelBase mcReelType)
    {
        int tmpInRoll = RollerRowNum + 2;
        List<int> firstSymbolList = mcReelType.GetFirstCreat(tmpInRoll);
        for (int i = 1; i <= tmpInRoll; i++)
        {
            var tPopId = firstSymbolList.ExRemoveAt(0);
            CreateOneSymbol(layer,reelIndex, i, mcReelType, tPopId);
        }
    }
    /// <summary>
    /// 每個Roller物件都會建立一格此Symbol物件並定義其種類在此function
    /// </summary>
    protected virtual void CreateOneSymbol(int layer, int reelIndex, int i , ReelBase mcReelType, int symbolId)
    {
        GameObject symbol = GameObjectExtension.ExAddChild(mcReelType.AllSymbol, mcSymbolPrefab);
        SymbolType1 symbolType = symbol.GetComponent<SymbolType1>();
     
        // Row-major index shifted up one row: with 6 reels, slot 1 of reel 1 gives -6, slot 2 of
        // reel 1 gives 0, and slot 6 of reel 6 gives 29, so the visible cells 0..23 sit in slots
        // 2..5 and the extra slots fall outside that range.
        int rollerIndex = (i - 1) * RollerColumnNum + (reelIndex - 1) - RollerColumnNum;
        symbolType.SetIniData(_setting.ID, i, rollerIndex, layer, SymbolTypeInLayer, Symbols, SymbolTypeWithWH);
        // Two lookups: roller index to object, and slot position in the reel to roller index; both
        // use Add, so each key can be added only once per reel.
        mcReelType.SymbolDicInRoller.Add(rollerIndex,symbol);
        mcReelType.SymbolDicInReelByInRollerIndex.Add(i, rollerIndex);
        symbolType.SetPosData(SymbolContentSpaceXY[reelIndex - 1], SymbolWH[reelIndex - 1], SymbolContentWH[reelIndex - 1],SymbolType1.dir.D);
        symbolType.SetSprite(symbolType.Mg, symbolId);
    }

    /// <summary>
    /// 呼叫在CreatRoller()後 便於其他特別類別創建時在此依serialize的檢查該做的設定
    /// </summary>
    protected override void OtherCreateProcessing()
    {
    }
    
    /// <summary>
    /// 單純滑輪 給定不須旋轉的索引
    /// </summary>
    /// <param name="reelIndex"></param>
    public void AddNoUseReelIndex(int reelIndex){
        // Sets bit number reelIndex; for example, reelIndex 2 ORs in 4.
        SkipSpinReelsFlag |= (1 << reelIndex);
    }

    /// <summary>
    /// 單純滑輪 特定索引或全部清除不需跳過的索引內容(使其正常旋轉)
    /// </summary>
    /// <param name="reelIndex"></param>
    public void ClearNoUseReelIndex(int reelIndex = -1){
        // The default -1 clears every bit; any other value clears only bit number reelIndex.
        if(reelIndex == -1){
            SkipSpinReelsFlag = 0;
        }
        else{
            SkipSpinReelsFlag &= ~(1 << reelIndex);
        }
    }
    /// <summary>
    /// 單純滑輪 確認filp是否包含請求的ReelIndex
    /// </summary>
    /// <param name="reelIndex"></param>
    protected bool CheckUseReel(int reelIndex){
        // Tests bit reelIndex - 1, so reel n is skipped when that bit is set; for example, flag 3
        // skips reels 1 and 2.
        return (SkipSpinReelsFlag & (1 << (reelIndex-1))) <= 0;
    }
    /// <summary>
    /// 透過外部給予的最新資料更新roller
    /// </summary>
    public override void ReSetData(Json slotInData)
    {
        // Expects the keys "reel" (per-reel symbol strips) and "slot" (show positions), each
        // indexed by reel number minus one, and applies them to the same reel in every layer.
        RollerData = slotInData["reel"];
        RollerRow1 = slotInData["slot"];
        ReelBase tReel;
        foreach (var item in AllReelDicByLayer)
        {
            SetUseReelList(item.Key); //將第一層指定在ReelDic
            for (int reelIndex = 1; reelIndex <= RollerColumnNum; reelIndex++)
            {
                tReel = GetReelType(reelIndex);
                tReel.SetReelContent(RollerData[(reelIndex-1)]);
                tReel.SetShowIndex(RollerRow1[(reelIndex - 1)]);
            }
        }
        BackReelListToLayerOne(); //讓ReelDic指向回第一層
    }

    /// <summary>
    /// 送loop Restore
    /// </summary>
    public override void RefreshUI()
    {
        ReelBase tReel;
        SymbolType1 tSymbolType;
        foreach (var ttItem in AllReelDicByLayer)
        {
            SetUseReelList(ttItem.Key); //將第一層指定在ReelDic
            for (int reelIndex = 1; reelIndex <= RollerColumnNum; reelIndex++)
            {
                tReel = GetReelType(reelIndex);
                // Each symbol takes its sprite from the reel's first symbol list at its
                // IndexInReel minus one, which works here as a 1-based slot within the
                // RollerRowNum + 2 entries.
                int tmpInRoll = RollerRowNum + 2;
                List<int> firstSymbolList = tReel.GetFirstCreat(tmpInRoll);
                foreach (var item in tReel.SymbolDicInRoller)
                {
                    tSymbolType = item.Value.GetComponent<SymbolType1>();
                    tSymbolType.SetSprite(tSymbolType.Mg, firstSymbolList[tSymbolType.IndexInReel-1]);
                }
            }
        }
        BackReelListToLayerOne();
    }

    /// <summary>
    /// 重置某物件圖為index, id=0預設抓roller發送的data
    /// </summary>
    /// <param name="index"></param>
    /// <param name="id"></param>
    public override void ReSetSymbolSprit(int index, int id = 0)
    {
        //因為存放資料集在game,故透過id方式從game端做設定. id 為sprite的index
        Json rollerData = CommonData.GameRunData(_baseState.TypeGame)["slot"];
        // An id of 0 means look up the id from the game's "slot" run data at this index, so an id
        // of 0 itself cannot be set through this method.
        if (id == 0)
        {
            id = rollerData[index];
        }

        // GetMcSymbol may return the object from the symbol's ShowLayer, not from layer 1.
        var symbol = GetMcSymbol(index);
        SymbolType1 tSymbolType = symbol.GetComponent<SymbolType1>();
        tSymbolType.SetSprite(tSymbolType.Mg, id);
    }
    /// <summary>
    /// 不同層的物體
    /// </summary>
    /// <param name="index"></param>
    /// <param name="id"></param>
    public override void ReSetSymbolSpritByOtherLayer(int index, int id = 0)
    {
        //因為存放資料集在game,故透過id方式從game端做設定. id 為sprite的index
        Json rollerData = CommonData.GameRunData(_baseState.TypeGame)["slot"];
        if (id == 0)
        {
            id = rollerData[index];
        }
        // Sets the same id on the symbol at this index in every layer and skips the ShowLayer
        // redirect that ReSetSymbolSprit uses.
        foreach (var item in AllReelDicByLayer)
        {
            SetUseReelList(item.Key); //將第一層指定在ReelDic
            var symbol = GetMcSymbolNoCheckIdLayer(index);
            SymbolType1 tSymbolType = symbol.GetComponent<SymbolType1>();
            tSymbolType.SetSprite(tSymbolType.Mg, id);
        }
        BackReelListToLayerOne();
    }
    #region 更新Roller的數值
    /// <summary>
    /// 依設定的順序與延遲啟動各軸旋轉
    /// </summary>
    public override IEnumerator Spin()
    {
        // Rebuilds the start and stop order before reading it, so edits to SpinSettingParam take
        // effect on this spin.
        SetParamBeforeSpin();
        Json orderReels = StartOrderReelAndDelay[0];
        Json delays = StartOrderReelAndDelay[1];
        float deleayTime = 0;
        foreach (var item in AllReelDicByLayer)
        {
            SetUseReelList(item.Key); //將第一層指定在ReelDic
            // Reels flagged as skipped are left where they are; every other reel gets its own
            // coroutine that starts it after its cumulative delay.
            for (int i = 0; i < orderReels.Count; i++)
            {
                var reelIndex = (int) orderReels[i];
                if (!CheckUseReel(reelIndex)){
                    continue;
                }
                deleayTime = (float) delays[i];
                CoroutineV2.Single(DelayToStartReel(reelIndex, deleayTime)).Start();
            }
        }
        BackReelListToLayerOne();
        // Returns right after scheduling, without waiting for any reel to start.
        yield break;
    }

    protected virtual void SetParamBeforeSpin()
    {
        // Clears the ready-hand marker to -1 and starts a new empty stop-sound map before the
        // order data is rebuilt.
        IsRunAni = true;
        IsRunReadyHandIndex = -1;
        ReelStopSound = new Dictionary<int, int>();

        StartOrderReelAndDelay = CheckOrderReelAndDelay(SpinSettingParam.StartReel, true); 
        StopOrderReelAndDelay = CheckOrderReelAndDelay(SpinSettingParam.StopReel, true);
    }

    /// <summary>
    /// A delay of exactly 0 starts the reel at once; the wait coroutine is owned by the reel, so
    /// ClearDelayStop can cancel it.
    /// </summary>
    protected virtual IEnumerator DelayToStartReel(int reelIndex, float delay)
    {
        var reel = GetReelType(reelIndex);
        if (delay != 0)
        {
            yield return CoroutineV2.WaitTime(delay).Start(reel);
        }
        reel.RunAni(SpinSettingParam, GetIsClickStop());
    }

    /// <summary>
    /// 用Param轉出執行順序的集合
    /// 並檢查特定結果的滑輪 可以分批旋轉
    /// </summary>
    /// <param name="ary">Reel的設定參數</param>
    /// <param name="addDelay">addDelay or delay = 時間</param>
    /// <returns></returns>
    protected Json CheckOrderReelAndDelay(ReelRunSetting[] ary, bool addDelay)
    {
        // Each entry's Order is a 1-based reel number; with addDelay, delays accumulate, so
        // entries of 0, 0.1 and 0.1 give 0, 0.1 and 0.2.
        var len = ary.Length;
        var reel = 0;
        Json tOrderReels = Json.Parse("[]");
        float tDelay = 0;
        Json tDelays = Json.Parse("[]");
        EveryReelReadyHandSymbolNotShowTotalNum = new Dictionary<int, int>();
        int beforWillShowReadyHandSymbolT =  AllWinFreeGameSymbolNum;
        int allReelBeforWillShowReadyHandSymbolT;
        for (int i = 0; i < len; ++i)
        {
            reel = ary[i].Order;
            if (addDelay)
            {
                tDelay += ary[i].DelayTime;
            }
            else
            {
                tDelay = ary[i].DelayTime;
            }

            tOrderReels.AddItem(reel);
            tDelays.AddItem(tDelay);
            // Counts down from AllWinFreeGameSymbolNum: with a total of 3 and reels 1, 2, 3
            // allowing 1, 0, 1 symbols, the stored values are 2, 0 and 1.
            if (WillShowReadyHandSymbolMaximum[reel - 1] == 0)
            {//當前軸如果不會出現Ready hand symbol該次參數會是0
                EveryReelReadyHandSymbolNotShowTotalNum[reel] = 0;
                continue;
            }
            allReelBeforWillShowReadyHandSymbolT = beforWillShowReadyHandSymbolT - WillShowReadyHandSymbolMaximum[reel - 1]; 
            EveryReelReadyHandSymbolNotShowTotalNum[reel] = allReelBeforWillShowReadyHandSymbolT;
            beforWillShowReadyHandSymbolT = allReelBeforWillShowReadyHandSymbolT;
        }
        
        // Returns a two-element array: element 0 is the reel order, element 1 the matching delays.
        Json returnData = Json.Parse("[]"); 
        returnData.AddItem(tOrderReels); 
        returnData.AddItem(tDelays);
        return returnData;
    }

    /// <summary>
    /// Moves the reel one symbol in every layer at once, then waits the move time plus
    /// CompleDelayT, 0.5 seconds by default.
    /// </summary>
    protected IEnumerator ReelMoveOneSymbolDistance(int reelIndex, bool isDown, float ReelMoveT, float CompleDelayT = 0.5f)
    {
        foreach (var item in AllReelDicByLayer)
        {
            SetUseReelList(item.Key); //將第一層指定在ReelDic
            var tReel = GetReelType(reelIndex);
            tReel.RunOneSymbolDistance(isDown, ReelMoveT);
        }
        BackReelListToLayerOne();
        yield return CoroutineV2.WaitTime(ReelMoveT + CompleDelayT).Start();
    }
    /// <summary>
    /// 按下急停鈕後強制停止
    /// 需在reels transform Loop結束後 數值正確後 使用
    /// </summary>
    public override void ClearDelayStop()
    {
        // Cancels only coroutines owned by the reels, such as the delayed starts and stops, in
        // every layer.
        foreach (var item in AllReelDicByLayer)
        {
            SetUseReelList(item.Key); //將第一層指定在ReelDic
            int reelIndex;
            ReelBase tReel;
            for (reelIndex = 1; reelIndex <= RollerColumnNum; reelIndex++)
            {
                tReel = GetReelType(reelIndex);
                CoroutineV2.StopCoroutinesBy(tReel,true);
            }
        }
        BackReelListToLayerOne();
    }

    /// <summary>
    /// 按下急停後 依停輪順序設定各軸停止 並等待全部停止
    /// </summary>
    /// <param name="results">結果集合</param>
    /// <returns></returns>
    public override IEnumerator ClickStop(Json results)
    {
        // Stops every reel at once, with no delays or ready-hand waiting; the loop reads the first
        // RollerColumnNum entries of the stop order, so that order must be at least that long.
        SetRollerStopParam(results);
        Json orderReels = StopOrderReelAndDelay[0];
        Json delays = StopOrderReelAndDelay[1];//是array方式 與start不同  
        int i = 0;
        int reelIndex = 0;
        for (i = 0; i < RollerColumnNum; ++i)
        {
            reelIndex = (int) orderReels[i];
            if (!CheckUseReel(reelIndex))
            {
                continue;
            }

            var reel = GetReelType(reelIndex);

            // In Turbo auto mode a reel that has not started yet is not stopped until it is
            // running, and no reel is stopped before it has a SpinSetting.
            while ((_controller.IsAutoMode == AutoMode.Turbo && reel.IsRunAni == false) || reel.SpinSetting == null)
            {
                yield return null;
            }
            SetReelStopParam(reelIndex);
        }

        // Waits first for every reel's before-bounce step, then for the after-bounce step and the
        // final end.
        yield return CoroutineV2.Single(CheckReelAnsShow(orderReels)).Start();
        yield return CoroutineV2.Single(CheckReelAllStop(orderReels)).Start();
    }
    /// <summary>
    /// 停滑輪最終顯示 
    /// 依設定的順序與延遲停止各軸 有Ready hand的軸會等前方軸停止後再停
    /// </summary>
    /// <param name="results">結果集合</param>
    /// <param name="readyHand">各軸是否有Ready hand</param>
    /// <returns></returns>
    public override IEnumerator Stop(Json results, Json readyHand = null)
    {
        // Each used reel gets its own DelayToStop coroutine, which also runs that reel's
        // before-bounce step, so this method only waits for the full stop.
        SetRollerStopParam(results, readyHand);
        var orderReels = StopOrderReelAndDelay[0];
        var delays = StopOrderReelAndDelay[1];//是array方式 與start不同  
        var allCheckStopIndex = SearchAllNeedCheckStopOrder(orderReels);//包含delay為0的指示 
        for (int i = 0; i < RollerColumnNum; ++i)
        {
            var reelIndex = (int) orderReels[i];
            if (!CheckUseReel(reelIndex))
            {
                continue;
            }
            CoroutineV2.Single(DelayToStop(i, orderReels, delays, allCheckStopIndex)).Start();
        }

        yield return CoroutineV2.Single(CheckReelAllStop(orderReels)).Start();
    }
#endregion 更新Roller的數值
    
    protected List<int> SearchAllNeedCheckStopOrder(Json orderReels)
    {
        // Returns order positions, not reel numbers; for example, order [1,2,3,4,5] with positive
        // ready-hand values for reels 3 and 5 gives [2,4], in ascending order.
        if (ReadyHand == null){
            return new List<int>();
        }
        var chekFlagAry = new List<int>();
        var reelIndex = 0;
        for (int i = 0; i < orderReels.Count; ++i)
        {
            reelIndex = (int) orderReels[i];
            if(ReadyHand[reelIndex] == null){
                continue;
            }
            if((int)ReadyHand[reelIndex] <= 0){
                continue;
            }
            chekFlagAry.Add(i);
        }
        return chekFlagAry;
    }

    /// <summary>
    /// Stops the reel at position order in the stop order; when other reels have a ready hand, it
    /// first waits for those earlier in the order to finish.
    /// </summary>
    protected virtual IEnumerator DelayToStop(int order, Json orderReels, Json delays, List<int> allCheckStopIndex)
    {
        var reelIndex = (int) orderReels[order];
        var delay = (float) delays[order];
        var reel = GetReelType(reelIndex);

        //如果allCheckStopIndex為空 代表沒有要等待停止的Reel
        if (allCheckStopIndex.Count == 0)
        {
            if (delay != 0)
            {
                yield return CoroutineV2.WaitTime(delay).Start(reel);
            }
            while ((_controller.IsAutoMode == AutoMode.Turbo && reel.IsRunAni == false) || reel.SpinSetting == null)
            {
                yield return null;
            }
            SetReelStopParam(reelIndex);
        }
        else
        {//其他軸上滑輪判斷順序是否需要等待
            int totalNum = allCheckStopIndex.Count;
            int checkNum = 0;
            int checkOrder = 0;
            int checkReelIndex = 0;
            bool noWait = true;
            // Walks the ready-hand positions in order: if the first one is before this reel, it
            // waits for that reel to finish, moves on to the next while that one is also before
            // this reel, and stops at the last earlier one.
            while (checkNum < totalNum)
            {
                checkOrder = allCheckStopIndex[checkNum];
                checkReelIndex = (int) orderReels[checkOrder];
                if (checkOrder < order && !GetIsClickStop())
                {//且如果當前一次的順序是比較前方的
                    var checkReel = GetReelType(checkReelIndex);
                    while (!checkReel.IsRunAniEndComple)
                    {
                        yield return null;
                    }
                    if (checkNum + 1 < totalNum)
                    {
                        var nextOrder = allCheckStopIndex[checkNum + 1];
                        if (nextOrder < order)
                        {
                            checkNum++;
                            continue;
                        }
                    }
                    noWait = false;
                    break;
                }
                // Reached when the first ready-hand position is this reel or later, or when the
                // player pressed stop, so there is nothing to wait for.
                noWait = true;
                break;
            }

            if (!noWait)
            {
                // Delays are cumulative, so subtracting the waited reel's delay leaves only the
                // gap after it finished; with delays 0,0.2,0.4,0.6 and a ready hand at position 1,
                // the reel at position 3 waits 0.4 more.
                delay -= (float) delays[checkOrder];
            }
            if (delay > 0 && !GetIsClickStop())
            {
                yield return CoroutineV2.WaitTime(delay).Start(reel);
            }
      
            //如果該軸有Ready hand 記錄其順序並將停止鈕變灰
            if (!GetIsClickStop() && ReadyHand != null && ReadyHand.ContainsKey(reelIndex) && ReadyHand[reelIndex])
            {
                // Records which order position is running a ready hand so that the button can be
                // restored when that same reel finishes.
                IsRunReadyHandIndex = order;
                CoroutineV2.Single(_controller.GrayStopButton(false)).Start();
            }
            
            while ((_controller.IsAutoMode == AutoMode.Turbo && reel.IsRunAni == false) || reel.SpinSetting == null)
            {
                yield return null;
            }
            SetReelStopParam(reelIndex);
        } //以上為檢查是否要檢查前方軸是否能伴隨執行 有些情況是到了這個位置就要直接執行了

        //以下方法是為了讓多個滑輪都要做動畫的時候能有一個佇列
        while (!reel.IsRunAniEndComple)
        {
            yield return null;
        }

        //回傳ReadyHand已結束
        if ((IsRunReadyHandIndex != -1) && (IsRunReadyHandIndex == order))
        {
            IsRunReadyHandIndex = -1;
            _controller.RecoverStopButton();
        }

        CoroutineV2.Single(BeforBounceRun(reelIndex)).Start();
        while (!reel.BeforBounceAniEnd)
        {//這方法如果放在RunAniEnd內執行一三軸出動畫時會跑到別的order1 order3因為Next()被改到了
            yield return null;
        }
    }
    protected void SetRollerStopParam(Json results, Json readyHand = null)
    {
        RollerResult = results;
        // Json's bool conversion picks the given ready-hand data, or an empty array when none is
        // given, so later ContainsKey checks have an object to test.
        ReadyHand = (readyHand) ? readyHand : Json.Parse("[]");
        IsRunAni = false;
        IsRunAniEndComple = false; //檢查用同一個方法
    }
    
    protected virtual void SetReelStopParam(int reelIndex)
    {
        ReelBase tReel;
        //同樣結果滑輪設定多層(現行設計不會同時有Layer 2層的結果同時一次出現 除了bonus停輪)
        List<int> tReelOneResult = new List<int>();
        int i;
        for (i = 0; i < RollerRowNum; i++)
        {
            // Takes one column of the row-major result: reelIndex - 1 + i * RollerColumnNum; with
            // 6 reels, reel 2 reads indexes 1, 7, 13 and 19.
            tReelOneResult.Add(RollerResult[reelIndex-1 + (i * (RollerColumnNum - 1)) + i]);                   
        }
        int[] tReelOneResultResult = tReelOneResult.ToArray();

        // The same column result goes to the reel in every layer.
        foreach (var item in AllReelDicByLayer)
        {
            SetUseReelList(item.Key);
            tReel = GetReelType(reelIndex);
            tReel.SettingStop(tReelOneResultResult, ReadyHand, ReadyHandRunTime, GetIsClickStop());
        }
        BackReelListToLayerOne();
    }

    protected virtual IEnumerator CheckReelAnsShow(Json orderReels)
    {
        int i = 0;
        int reelIndex = 0;
        // Reels are checked in stop order; the before-bounce step starts only for reels that spin,
        // and the second loop waits until every reel reports it done.
        for (i = 0; i < RollerColumnNum; i++)
        {
            reelIndex = (int) orderReels[i];
            var reel = GetReelType(reelIndex);
            while (!reel.IsRunAniEndComple)
            {
                yield return null; //最後一軸停止前不執行
            }

            if (CheckUseReel(reelIndex)){
                CoroutineV2.Single(BeforBounceRun(reelIndex)).Start(); 
            }
        }

        for (i = 0; i < RollerColumnNum; i++)
        {
            reelIndex = (int) orderReels[i];
            var reel = GetReelType(reelIndex);
            while (!reel.BeforBounceAniEnd)
            {
                yield return null;
            }
        }
    }
    protected IEnumerator CheckReelAllStop(Json orderReels)
    {
        int i = 0;
        int reelIndex = 0;
        // Same two-pass pattern as CheckReelAnsShow but with after-bounce steps; the second pass
        // also requires the before-bounce flag, so both steps must be done.
        for (i = 0; i < RollerColumnNum; i++)
        {
            reelIndex = (int) orderReels[i];
            var reel = GetReelType(reelIndex);
            while (!reel.IsReelAniAllEnd)
            {
                yield return null; //最後一軸停止前不執行
            }

            if (CheckUseReel(reelIndex)){
                CoroutineV2.Single(AfterBounceRun(reelIndex)).Start(); 
            }
        }

        for (i = 0; i < RollerColumnNum; i++)
        {
            reelIndex = (int) orderReels[i];
            var reel = GetReelType(reelIndex);
            while (!reel.AfterBounceAniEnd || !reel.BeforBounceAniEnd)
            {
                yield return null;
            }
        }
        
        // Subclasses can hold back the final end here; RollerAniEnd runs only once this returns
        // true.
        while (!OtherCheckReelAllStop())
        {
            yield return null; //最後一軸停止前不執行
        }

        RollerAniEnd();
    }

    /// <summary>
    /// Default hook: nothing else to wait for.
    /// </summary>
    protected virtual bool OtherCheckReelAllStop()
    {
        return true;
    }

    #region 針對指定的滑輪做動畫
    /// <summary>
    /// 停止滾輪後 執行此滾動輪反彈前的動畫
    /// </summary>
    /// <param name="reelIndex"></param>
    /// <returns></returns>
    protected IEnumerator BeforBounceRun(int reelIndex)
    {
        // The flag is set only after the hook coroutine finishes, and DelayToStop and the check
        // loops poll it.
        yield return CoroutineV2.Single(ReelAniEndToRunBeforBounce(reelIndex)).Start();
        ReelBase reel = GetReelType(reelIndex);
        reel.BeforBounceAniEnd = true;
    }
    protected virtual IEnumerator ReelAniEndToRunBeforBounce(int reelIndex)
    {
        bool checkBingo = false;
        
        // Default sound is the reel-stop start id plus reel number minus one; a nonzero stop-sound
        // entry instead selects ready-hand start id plus that entry minus one, so reel 3 with
        // entry 2 plays start + 1.
        var soundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.ReelStop) + reelIndex - 1;
        if(ReelStopSound == null || ReelStopSound.Count == 0){ //沒有ReelStopSound的資料 通常是在res狀態下呼叫封包建立routine的時候
        }
        else{
            // When the map is not empty it must hold this reel's key, because the Dictionary
            // indexer throws KeyNotFoundException for a missing key.
            var stopSoundId = ReelStopSound[reelIndex];
            if(stopSoundId != 0){ //滑輪停止後判斷到有sound的值且!=0
                checkBingo = true;
                soundId = SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.ReadyHandGotNumAndBigGo) + stopSoundId - 1;
            }
        }
        SlotController.SlotSoundPool.Play(soundId);
        if(checkBingo){
            yield return CoroutineV2.Single(ReadyHandGotNumToRun(reelIndex)).Start();
        }
    }
    /// <summary>
    /// Hook for an extra animation when a reel stops with a ready-hand sound; the default does
    /// nothing.
    /// </summary>
    protected virtual IEnumerator ReadyHandGotNumToRun(int reelIndex)
    {
        yield break;
    }
    /// <summary>
    /// 停止滾輪後 執行此滾動輪反彈後的動畫
    /// </summary>
    /// <param name="reelIndex"></param>
    /// <returns></returns>
    protected IEnumerator AfterBounceRun(int reelIndex)
    {
        // Sets the after-bounce flag that CheckReelAllStop waits for once the hook finishes.
        yield return CoroutineV2.Single(ReelAniEndToRunAfterBounce(reelIndex)).Start();
        ReelBase reel = GetReelType(reelIndex);
        reel.AfterBounceAniEnd = true;
    }
    /// <summary>
    /// Hook for an after-bounce animation; the default ends immediately.
    /// </summary>
    protected virtual IEnumerator ReelAniEndToRunAfterBounce( int reelIndex)
    {
        yield break; 
    }
    #endregion 針對指定的滑輪做動畫
    
    #region 針對Roller下之軸物件及該軸的子符號物件做完全的動畫
    protected virtual void RollerAniEnd()
    {
        // Clears the roller event callbacks before setting the completion flag, which lets
        // TestClickSpin start a new spin.
        SlotCommonData.RollerEvent.RemoveAllCallbacks();
        CoroutineV2.Single(_controller.GrayStopButton(false)).Start(); //將stopbtn好起來
        IsRunAniEndComple = true; //檢查用同一個方法  
    }
    #endregion 針對指定roller的物件做完全的動畫

    #region 初始進入遊戲 或 浮空的idle執行的協程
    /// <summary>
    /// type1 初始化動畫和數值的接口  但目前有預設InitialUI 是case by case去呼叫
    /// </summary>
    /// <returns></returns>
    public override IEnumerator InitialUI()
    {
        // Stops coroutines owned by the game state, the roller and the reel container, then clears
        // symbol animations and the line display.
        CoroutineV2.StopCoroutinesBy(_baseState, true); //關閉與打線類型及狀態的id做關聯的協程
        CoroutineV2.StopCoroutinesBy(this, true); //關閉子集合中會關聯的roller爲物件Start到Stop緩緩轉動的協程
        CoroutineV2.StopCoroutinesBy(AllReelObj, true); //關閉Spin到Stop間因故轉速狀態
        RollerMask.SetActive(false);
        RemoveAllSymBolAni(); //！！！這行不能放在StopCoroutinesBy上面 因為呼叫Destory() 會被關閉
        RemoveAniInSymbol();
        GameObjectExtension.ExRemoveAllChildren(ChangeAniObj);
        HideAllLineObj(); //移除打線背景
        LineMoneyObj.SetActive(false); //移除打線金額
        LineMoneyText.text = "0";
        yield break;
    }
    /// <summary>
    /// 如FS內聽獎後的重置方式
    /// </summary>
    /// <returns></returns>
    public override IEnumerator InitialUIByReSpin()
    {
        // Same reset as InitialUI, except that coroutines owned by AllReelObj keep running and
        // ChangeAniObj is not cleared.
        CoroutineV2.StopCoroutinesBy(_baseState,true); //關閉與打線類型及狀態的id做關聯的協程
        CoroutineV2.StopCoroutinesBy(this,true); //關閉子集合中會關聯的roller爲物件Start到Stop緩緩轉動的協程
        RollerMask.SetActive(false); 
        RemoveAllSymBolAni(); //！！！這行不能放在StopCoroutinesBy上面 因為呼叫Destory() 會被關閉
        RemoveAniInSymbol();
        HideAllLineObj(); //移除打線背景
        LineMoneyObj.SetActive(false); //移除打線金額
        LineMoneyText.text = "0";
        yield break;
    }
    #endregion 初始進入遊戲 或 換層
        
    #region 移除此物件下的Symbol在場景上的物件
    public override void RemoveAllSymBolAni()
    {
        // After the animation container is emptied, any visible-grid symbol whose main graphic is
        // hidden gets CheckMgShow.
        GameObjectExtension.ExRemoveAllChildren(AllSymbolAniObj);
        for (int i = 0; i <= (RollerColumnNum * RollerRowNum)-1; i++)
        {
            GameObject symbol = GetMcSymbol(i);
            SymbolType1 symbolType = symbol.GetComponent<SymbolType1>();
            if (symbolType.Mg.activeInHierarchy == false)
            {
                symbolType.CheckMgShow();
            }
        }
        
    }
    public override void RemoveAniInSymbol()
    {
        // Clears and hides the per-symbol animation child only where it is active.
        for (int i = 0; i <= (RollerColumnNum * RollerRowNum)-1; i++)
        {
            GameObject symbol = GetMcSymbol(i);
            SymbolType1 symbolType = symbol.GetComponent<SymbolType1>();
            if (symbolType.Ani.activeInHierarchy == true)
            {
                GameObjectExtension.ExRemoveAllChildren(symbolType.Ani);
                symbolType.Ani.SetActive(false);
            }
        }
    }
    #endregion 移除此物件下的Symbol在場景上的物件

    #region 取得特定物件
    protected bool GetIsClickStop()
    {
        bool isClickStop = true;
        // True only in the MAIN game type while the controller's stop flag is set; in any other
        // game type the stop button is ignored.
        return _baseState.TypeGame == GameType.MAIN && _controller.IsClickStop == isClickStop;
    }
    protected override GameObject GetReel(int index)
    {
        // Reads the layer that ReelDic currently points to, so callers must set the layer first.
        GameObject tReel = ReelDic[index];
        return tReel;
    }
    public ReelBase GetReelType(int index)
    {
        return GetReel(index).GetComponent<ReelBase>();
    }
    protected override GameObject GetMcSymbol(int index)
    {
        // Reel number from the row-major index: with 6 reels, index 13 is reel 2; if the symbol is
        // shown on another layer, that layer's object is returned.
        int nReelIndex = index % RollerColumnNum + 1;
        ReelBase tReel = GetReelType(nReelIndex);
        SymbolType1 tSymbolType = tReel.GetSymbolTypeByRollerIndex(index);

        GameObject tSymbol;

        if (tSymbolType.NowLayer == tSymbolType.ShowLayer)
        {
            tSymbol = tSymbolType.gameObject;
        }
        else
        {
            SetUseReelList(tSymbolType.ShowLayer);
            tReel = GetReelType(nReelIndex);
            tSymbol = tReel.GetSymbolObjByRollerIndex(index);
            // Always resets to layer 1, not to the layer that was active before the call.
            BackReelListToLayerOne();
        }
        return tSymbol;
    }

    protected override GameObject GetMcSymbolNoCheckIdLayer(int index)
    {
        // Returns the symbol from the current ReelDic layer without following ShowLayer.
        int nReelIndex = index % RollerColumnNum + 1;
        ReelBase tReel = GetReelType(nReelIndex);
        SymbolType1 tSymbolType = tReel.GetSymbolTypeByRollerIndex(index);
        GameObject tSymbol = tSymbolType.gameObject;
        return tSymbol;
    }
    #endregion 取得特定物件
    
    protected void BackReelListToLayerOne()
    {
        // Layer 1 is the default view, which every multi-layer loop restores when it finishes.
        ReelDic = AllReelDicByLayer[1];
    }

    protected void SetUseReelList(int layer)
    {
        // Changes which layer GetReel, GetReelType and GetMcSymbol read until the next reset.
        ReelDic = AllReelDicByLayer[layer];
    }
}
