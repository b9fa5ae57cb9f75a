/*
 * Sets up a 3-row, 5-column reel layout and a treasure bowl whose fill sprite reflects a count
 * kept on Setting24. As each reel stops, it scans that column of GameRunData["slot"] (grid index =
 * column + row * 5). Symbols 1 and 2 extend a run of consecutive columns counted from reel 1, and
 * symbol 2 animations are kept only while that run is unbroken. Every symbol 1 in the stopping
 * column also plays an animation and launches TreasureObjNum pieces that fly along a Bezier path
 * to the bowl. After the flight the count rises by one, and UpdateTreasureBowlState picks one of
 * four sprites against three thresholds read from settings. Coroutines and timers started here are
 * registered under scatterNum, which is also what ImplementDestroy stops.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Debug = FishDebug;

public class Roller_24 : RollerType1
{
    /// <summary>
    /// Parent of the instantiated bowl clone; TreasureMoney is then taken from its
    /// child(0).child(2).
    /// </summary>
    public GameObject TreasureBowl;
    public Image TreasureMoney;
    /// <summary>
    /// Four bowl sprites, indexed directly by CurTreasureBowlState (0 to 3).
    /// </summary>
    public Sprite[] TreasureMoneys;
    /// <summary>
    /// Number of thresholds in treasureBolwEachStateCount reached in order, from 0 to 3.
    /// </summary>
    public int CurTreasureBowlState;
    
    [Comment("放飛到聚寶盆的路徑", CommentType.None, 0)]
    public Transform[] TreasurePathPoint;
    
    private GameObject TreasureObj;
    private GameObject TreasureEffect;
    
    /// <summary>
    /// Length of each piece's flight, and also how long FlyTreasureToBowl and the symbol 1 timer
    /// wait before acting.
    /// </summary>
    public float FlyTreasureTime;
    public int TreasureObjNum;
    /// <summary>
    /// CircleMin and CircleMax bound the distance of each piece's random scatter point from its
    /// start.
    /// </summary>
    public float CircleMin;
    public float CircleMax;
    public float CircleTime;
    /// <summary>
    /// Each piece waits a random 0 to CircleDelayRange seconds before it appears.
    /// </summary>
    public float CircleDelayRange;
    /// <summary>
    /// The fade starts FlyTreasureTime - FadeOutTime after a piece appears; with 1.0 and 0.3 it
    /// starts at 0.7 s and ends as the flight ends.
    /// </summary>
    public float FadeOutTime; //要比飛行動畫時間還小

    /// <summary>
    /// Per-piece state, filled by FlyTreasureToBowl and then advanced frame by frame by
    /// TreasureFly.
    /// </summary>
    public class TreasureInfo
    {
        public Vector3 StartPos;
        public Vector3 SecondPos;
        public GameObject GO;
        /// <summary>
        /// Set to creation time, then moved forward by DelayTime when the piece appears, so flight
        /// progress counts from appearance.
        /// </summary>
        public float StartTime;
        public float DelayTime;
        public float FadeOutTime;
    }

    public List<TreasureInfo> treasures = new List<TreasureInfo>(); //存放目前正在飄移的碎片
    
    /// <summary>
    /// One threshold per bowl step, read from setting IDs 1021, 1022 and 1023.
    /// </summary>
    private int[] treasureBolwEachStateCount = new int[3];

    protected override void SetParams()
    {
        // The four sprites come from the children of slot effect 2's child(1), in order.
        TreasureMoneys = new Sprite[4];
        for (int i = 0; i < TreasureMoneys.Length; i++)
        {
            TreasureMoneys[i] = _controller.GetSlotEffect(2).GetChild(1).GetChild(i).GetComponent<Image>().sprite;
        }
        TreasureObj = _controller.GetSlotEffect(5).GetChild(0).gameObject;
        // The true argument keeps the template's world placement when it is reparented under
        // TreasureBowl.
        GameObject treasureBowlObj = Instantiate(_controller.GetSlotEffect(2).GetChild(0).gameObject,TreasureBowl.transform, true);
        treasureBowlObj.SetActive(true);
        TreasureMoney = TreasureBowl.transform.GetChild(0).GetChild(2).GetComponent<Image>();
        TreasureMoney.sprite = TreasureMoneys[0];
        TreasureEffect = _controller.GetSlotEffect(7).GetChild(0).gameObject;

        for (int i = 0; i < treasureBolwEachStateCount.Length; i++)
        {
            treasureBolwEachStateCount[i] = (int)Common.Settings.CSSettingsV3.SlotFixedCvalue(_setting.ID,1021+i);
        }

        
        RollerRowNum = 3; //3排
        RollerColumnNum = 5; //5列
        //mask的位置
        maskXY = new Vector2(0, -93);
        //SymbolContentWH是指label的大小
        SymbolContentWH = new[]
        {
            new Vector2(164, 146), new Vector2(164, 146), new Vector2(164, 146), new Vector2(164, 146),
            new Vector2(164, 146)
        };
        //SymbolWH是指視窗約束大小
        SymbolWH = new[]
        {
            new Vector2(164, 146), new Vector2(164, 146), new Vector2(164, 146), new Vector2(164, 146),
            new Vector2(164, 146)
        };
        //SymbolContentSpaceXY是指上下欄的間距大小
        SymbolContentSpaceXY = new[]
        {
            new Vector3(0, 146), new Vector3(0, 146), new Vector3(0, 146), new Vector3(0, 146),
            new Vector3(0, 146)
        };
        //ReelXY是每個滾輪初始的位置
        ReelXY = new[]
        {
            new Vector3(-339.5f, 146), new Vector3(-169.5f, 146), new Vector3(0.0f, 146), new Vector3(170, 146),
            new Vector3(339.5f, 146)
        };
        LayerNum = 2; //2層
        //要幾個東西來合成一個symbol所以寫symbol type 2的參數是2
        SymbolTypeInLayer = new Dictionary<int, int> { { 2, 2 } };
        ReadyHandSymbolType = new[] { 1, 2 }; 
        ReadyHandSymbolTypeOfNum = new[] { 1, 1};

        WillShowReadyHandSymbolMaximum = new[] {1,1,1,1,1};

        AllWinFreeGameSymbolNum = 5; //symbol type 1 的數量
        WinFreeGameNum = 3; //獲得free game次數
    }

    public override IEnumerator Spin()
    {
        // Resets the run count so each spin checks columns again from reel 1.
        scatterNum = 0;
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_RUN, ReadyHandAniRun);
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_STOP, ReadyHandAniStop);
        yield return base.Spin();
    }
    
    /// <summary>
    /// 播放預備手勢動畫
    /// </summary>
    protected virtual void ReadyHandAniRun(object[] param = null)
    {
        int reelIndex = (int) param[0];
        // Looks up a child named after the reel, for example "Column3"; if there is no such child,
        // nothing happens.
        Transform ani = _controller.GetSlotEffect(1).Find("Column" + reelIndex);
        if (ani != null)
        {
            ani.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 停止預備手勢動畫
    /// </summary>
    protected virtual void ReadyHandAniStop(object[] param = null)
    {
        int reelIndex = (int) param[0];
        Transform ani = _controller.GetSlotEffect(1).Find("Column" + reelIndex);
        if (ani != null)
        {
            ani.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Length of the run of consecutive columns from reel 1 that hold symbol 1 or 2; also the owner
    /// key for coroutines and timers.
    /// </summary>
    private int scatterNum = 0;
    
    /// <summary>
    /// 每個欄位停止之前的動作
    /// </summary>
    protected override IEnumerator ReelAniEndToRunBeforBounce(int reelIndex)
    {
        // Base stop behaviour runs to completion before this column is inspected.
        yield return CoroutineV2.Single(base.ReelAniEndToRunBeforBounce(reelIndex)).Start(null);
        //去吃本次遊戲回傳的值來做其他事情，像是根據結果是symbol1或是其他symbol來做另外的事情
        
        for (int i = 0; i < 3; i++)
        {
            //不是遵循欄位順序，掉號碼就跳掉
            if (scatterNum != reelIndex - 1)
            {
                break;
            }
            else if ((int) _baseState.GameRunData["slot"][(reelIndex - 1) + (i * 5)] == 2)
            {
                scatterNum ++;
                if (scatterNum == reelIndex)
                {
                    //播放寶石的動畫
                    CoroutineV2.Single(showAniInSymbol(reelIndex - 1 + i * 5, "2", 0)).Start(null);
                }
                break;
            }
            else if ((int) _baseState.GameRunData["slot"][(reelIndex - 1) + (i * 5)] == 1)
            {
                scatterNum++;
                break;
            }
        }

        //如果連第三欄都沒有SCATTER，便會不跟隨欄位停下來秀寶石而繼續顯示
        if (scatterNum < 3 && scatterNum != reelIndex)
        {
            foreach (Transform child in AllSymbolAniObj.transform)
            {
                if (child.name.Contains("_2"))
                {
                    // Animation objects are named "mcSymbolAni<index>_2", so "mcSymbolAni7_2"
                    // yields grid index 7.
                    string index = child.name;
                    index = index.Replace("mcSymbolAni","");
                    index = index.Replace("_2", "");
                    int realIndex = int.Parse(index);
                    DebugEx.Log("Symbol Ani Index is " + realIndex);
                    GetMcSymbol(realIndex).GetComponent<SymbolType1>().Mg.SetActive(true);
                    Destroy(child.gameObject);
                }
            }
        }

        // Collects every symbol 1 position in the whole grid; only those in the stopping column
        // are handled below.
        List<int> wildIndex = new List<int>();
        
        for (int i = 0; i < _baseState.GameRunData["slot"].Count; i++)
        {
            if (_baseState.GameRunData["slot"][i].IntValue == 1)
            {
                wildIndex.Add(i);
            }
        }

        //將一定要表演的WILD表演
        if (wildIndex.Count != 0)
        {
            foreach (int index in wildIndex)
            {
                // Converts a grid index to a 1-based reel, for example 12 % 5 + 1 = 3.
                int symbolReelIndex = (index % 5) + 1;
                if (symbolReelIndex == reelIndex) 
                {
                    // The position is captured before the animation starts so the pieces leave
                    // from the symbol itself.
                    Vector3 startPos = GetMcSymbol(index).transform.position;
                    CoroutineV2.Single(showAniInSymbol(index, "1", 0)).Start(null);
                    int tempIndex = index;
                    // After the flight time, the static symbol is restored and the "_1" animation
                    // object is destroyed if it still exists.
                    TimerEx.Countdown(scatterNum, FlyTreasureTime).Start(0).OnCompleted(x =>
                    {
                        GetMcSymbol(tempIndex).GetComponent<SymbolType1>().Mg
                            .SetActive(true);
                        if (AllSymbolAniObj.transform.Find("mcSymbolAni" + tempIndex + "_1"))
                        {
                            Destroy(AllSymbolAniObj.transform.Find("mcSymbolAni" + tempIndex + "_1").gameObject);
                        }    
                    });
                    CoroutineV2.Single(FlyTreasureToBowl(startPos)).Start(scatterNum);
                }
            }
        }
    }

    /// <summary>
    /// 當每個欄位被彈跳表演過之後要做的事情
    /// </summary>
    protected override IEnumerator ReelAniEndToRunAfterBounce(int reelIndex)
    {
        // No extra work is done after the bounce.
        yield break;
    }


    /// <summary>
    /// 拉霸機開始執行前，會執行該function，要執行場景表演的話
    /// </summary>
    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        // Refreshes the bowl sprite from the saved count before the reels start.
        UpdateTreasureBowlState();
        yield return null;
    }

    //拉回來模式的掉落算法，現只用於聚寶盆
    public IEnumerator FlyTreasureToBowl(Vector3 StartPos)
    {
        //設定飛行目標的偏差、開始時間、停止時間
        for (int i = 0; i < TreasureObjNum; i++)
        {
            TreasureInfo treasure = new TreasureInfo();
            treasure.StartPos = StartPos;
            // The normalized random direction is scaled to a distance between CircleMin and
            // CircleMax.
            treasure.SecondPos = StartPos + (Vector3)Random.insideUnitCircle.normalized * Random.Range(CircleMin, CircleMax);
            treasure.StartTime = Time.time;
            treasure.DelayTime = Random.Range(0, CircleDelayRange);
            treasure.FadeOutTime = FadeOutTime;

            // Piece coroutines run alongside each other, and this method does not wait for them.
            CoroutineV2.Single(TreasureFly(treasure)).Start(scatterNum);
            treasures.Add(treasure);
        }
        SlotController.SlotSoundPool.Play(24131);
        // The wait counts from launch, so pieces with a delay are still flying when the count
        // increases.
        yield return CoroutineV2.WaitTime(FlyTreasureTime).Start(scatterNum);
        
        // Without an effect template, the count and the bowl sprite are left unchanged.
        if (TreasureEffect == null)
        {
            yield break;
        }
        
        GameObject emitEffect = Instantiate(TreasureEffect, transform);
        emitEffect.SetActive(true);
        ((Setting24) _setting).CurTreasureCount ++;
        UpdateTreasureBowlState();
        yield return CoroutineV2.WaitTime(0.5f).Start(scatterNum);
        Destroy(emitEffect);
    }

    //飛寶石的coroutine
    private IEnumerator TreasureFly(TreasureInfo treasure)
    {
        // Checks once per frame until this piece's delay has passed.
        while (Time.time - treasure.StartTime < treasure.DelayTime) //如果有延遲时间那就等一下
            yield return null;

        treasure.GO = Instantiate(TreasureObj, treasure.StartPos, Quaternion.identity, transform);
        treasure.GO.SetActive(true);
        // Moving the start to the appearance time makes t run from 0 to 1 over FlyTreasureTime.
        treasure.StartTime += treasure.DelayTime;
        
        // The GameObject check covers a piece that has already been destroyed when the timer
        // fires.
        TimerEx.Countdown(scatterNum, FlyTreasureTime - FadeOutTime).Start(0).OnCompleted(x =>
        {
            if(treasure.GO)
                treasure.GO.GetComponentInChildren<Image>().DOFade(0, treasure.FadeOutTime);
        });
        
        while (Time.time - treasure.StartTime <= FlyTreasureTime)  // if is traveling
        {
            // Fraction of the flight done; with FlyTreasureTime 1.2 and 0.6 s elapsed, t = 0.5.
            float t = (Time.time - treasure.StartTime) / FlyTreasureTime;

            var newPos = new Vector3();
            if (TreasurePathPoint[0] != null && TreasurePathPoint[1] != null)
            {
                // The start point, the scatter point and both path points are passed to
                // Bezier.GetPoint together with t.
                newPos = Bezier.GetPoint(treasure.StartPos, treasure.SecondPos, TreasurePathPoint[0].position,
                    TreasurePathPoint[1].position, t);
            }
            else
            {
                yield break;
            }

            // Turns the piece to face its travel direction around z; a direction of (0, 1) gives
            // 90 degrees.
            var dir = newPos - treasure.GO.transform.position;
            var angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            treasure.GO.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            
            treasure.GO.transform.position = newPos;
            yield return null;
        }

        // The piece and its list entry are removed once the flight time has passed.
        Destroy(treasure.GO);
        treasures.Remove(treasure);
        yield return null;
    }

    /// <summary>
    /// Walks the thresholds in order. With thresholds 5, 10 and 20, a count of 12 gives state 2 and
    /// a count of 25 gives state 3, which is the fourth sprite.
    /// </summary>
    public void UpdateTreasureBowlState()
    {
        for (int i = 0; i < 3; i++)
        {
            if (((Setting24) _setting).CurTreasureCount >= treasureBolwEachStateCount[i])
            {
                CurTreasureBowlState = i + 1;
            }
            else
            {
                CurTreasureBowlState = i;
                break;
            }
        }
        
        TreasureMoney.sprite = TreasureMoneys[CurTreasureBowlState];
    }
    
    
    protected override void ImplementDestroy()
    {
        // Stops the coroutines and removes the timers registered under scatterNum.
        CoroutineV2.StopCoroutinesBy(scatterNum, true);
        TimerEx.RemoveTimer(scatterNum);
    }
}
