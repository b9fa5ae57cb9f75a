/*
 * Drives the 3x3 reels of slot 48 and a treasure bowl whose sprite reflects a shared treasure
 * count. As each reel stops, ReelAniEndToRunBeforBounce extends a left-to-right chain count in
 * scatterNum. For every cell of value 2 on that reel, it animates the cell and launches treasure
 * pieces that fly along a curve towards the bowl. When the round data has "way" and a "w" above 1,
 * that fly waits for reel 3's after-bounce step and ends by showing the "w" value. Each finished
 * fly raises Setting48.CurTreasureCount, and UpdateTreasureBowlState maps that count onto three
 * thresholds read in SetParams. scatterNum is reset on each Spin and is also the key that started
 * coroutines and timers use, which ImplementDestroy stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class Roller_48 : RollerType1
{
    public GameObject TreasureBowl;
    public Image TreasureMoney;
    public Sprite[] TreasureMoneys;

    [HeavyDutyInspector.Comment("拿來做wild的顯示用", HeavyDutyInspector.CommentType.Info)]
    public GameObject ShowWild;

    /// <summary>
    /// Bowl stage from 0 to 3, set by UpdateTreasureBowlState and used as the index into
    /// TreasureMoneys.
    /// </summary>
    public int CurTreasureBowlState;

    [HeavyDutyInspector.Comment("放飛到聚寶盆的路徑", HeavyDutyInspector.CommentType.None)]
    public Transform[] TreasurePathPoint;

    GameObject TreasureObj;
    GameObject TreasureEffect;

    /// <summary>
    /// Treasure counts needed for bowl stages 1, 2 and 3, read from setting values 1021 to 1023 for
    /// this slot ID.
    /// </summary>
    int[] treasureBolwEachStateCount = new int[3];

    /// <summary>
    /// One flying treasure piece; StartTime is moved forward by DelayTime when the piece spawns, so
    /// the flight clock starts at spawn.
    /// </summary>
    public class TreasureInfo
    {
        public Vector3 StartPos;
        public Vector3 SecondPos;
        public GameObject GO;
        public float StartTime;
        public float DelayTime;
        public float FadeOutTime;

    }

    /// <summary>
    /// Pieces in flight: each is added when FlyTreasureToBowl creates it and removed when
    /// TreasureFly lands it.
    /// </summary>
    public List<TreasureInfo> treasures = new List<TreasureInfo>();

    protected override void SetParams()
    {
        // Four sprites, one per bowl stage 0 to 3, taken in child order from effect 2's second
        // child.
        TreasureMoneys = new Sprite[4];
        for (int i = 0; i < TreasureMoneys.Length; i++)
        {
            TreasureMoneys[i] = _controller.GetSlotEffect(2).GetChild(1).GetChild(i).GetComponent<Image>().sprite;
        }
        TreasureObj = _controller.GetSlotEffect(5).GetChild(0).gameObject;
        // Clones the bowl art into TreasureBowl; passing true keeps the clone's world position
        // instead of its local offset.
        GameObject GO = GameObject.Instantiate(_controller.GetSlotEffect(2).GetChild(0).gameObject, TreasureBowl.transform, true);
        GO.SetActive(true);
        // The image that shows the bowl stage sits at child 2 of TreasureBowl's first child, so
        // that hierarchy must exist here.
        TreasureMoney = TreasureBowl.transform.GetChild(0).GetChild(2).GetComponent<Image>();
        TreasureMoney.sprite = TreasureMoneys[0];
        TreasureEffect = _controller.GetSlotEffect(7).GetChild(0).gameObject;

        for (int i = 0; i < treasureBolwEachStateCount.Length; i++)
        {
            // Loads thresholds for stages 1 to 3 from setting values 1021, 1022 and 1023.
            treasureBolwEachStateCount[i] = (int)Common.Settings.CSSettingsV3.SlotFixedCvalue(_setting.ID, 1021 + i);
        }

        RollerRowNum = 3; //一列多少個
        RollerColumnNum = 3; //一共幾列

        maskXY = new Vector2(0f, -291f); //遮罩框位置
        SymbolContentWH = new Vector2[] { new Vector2(237f, 122f), new Vector2(237f, 122f), new Vector2(237f, 122f) };
        SymbolWH = new Vector2[] { new Vector2(237f, 122f), new Vector2(237f, 122f), new Vector2(237f, 122f) };
        SymbolContentSpaceXY = new Vector3[] { new Vector2(0f, 122f), new Vector2(0f, 122f), new Vector2(0f, 122f) }; //每一個輪帶的symbol的間距
        ReelXY = new Vector3[] { new Vector2(-237f, 122f), new Vector2(0f, 122f), new Vector2(237, 122f) }; //輪帶位置
        LayerNum = 1;
        ReadyHandSymbolType = new int[2] { 2, 1 };
        ReadyHandSymbolTypeOfNum = new int[2] { 1, 1 };
        WillShowReadyHandSymbolMaximum = new int[3] { 1, 1, 1 };
        NeedReelOneReadyHandSymbol = true;
        NeedContinuousReadyHandSymbol = true;

        AllWinFreeGameSymbolNum = 3;
        WinFreeGameNum = 3;
        FreeGameSoundIsUp = true;
    }
    public override IEnumerator Spin()
    {
        // Resets the chain before the base spin, so that reel 1 can start a new chain.
        scatterNum = 0;
        yield return base.Spin();
    }

    public override IEnumerator InitialUI()
    {
        // Clears the multiplier display left over from the previous round.
        ShowWild.ExRemoveAllChildren();
        yield return base.InitialUI();
    }

    int scatterNum = 0;
    protected override IEnumerator ReelAniEndToRunBeforBounce(int reelIndex)
    {
        // Lets the base reel-stop step finish before counting and animating.
        yield return CoroutineV2.Single(base.ReelAniEndToRunBeforBounce(reelIndex)).Start(null);
        for (int i = 0; i < RollerColumnNum; i++)
        {
            // The chain goes on only while every earlier reel added one; once a reel misses, each
            // later reel leaves this loop at once.
            if (scatterNum != reelIndex - 1)
                break;
            // Cells are stored row by row, so the index is column plus row times 3; for example,
            // reel 2, row 1 gives 1 + 3 = 4.
            if ((int)_baseState.GameRunData["slot"][(reelIndex - 1) + (i * RollerColumnNum)] == 1)
            {
                scatterNum++;

                // Only value-1 cells get the "2" animation, and only while the chain is unbroken;
                // value-2 cells extend the chain silently.
                if (scatterNum == reelIndex)
                    CoroutineV2.Single(showAniInSymbol((reelIndex - 1) + (i * RollerColumnNum), "2")).Start(null);

                break;
            }
            else if ((int)_baseState.GameRunData["slot"][(reelIndex - 1) + (i * RollerColumnNum)] == 2)
            {
                scatterNum++;
                break;
            }
        }
        // The chain broke on this reel before reaching 3, so every "_2" animation is removed and
        // the plain symbol image (Mg) is shown again; for example, hits on reels 1 and 2 but not
        // on reel 3 leave scatterNum at 2.
        if (scatterNum < RollerColumnNum && scatterNum != reelIndex)
        {
            foreach (Transform item in AllSymbolAniObj.transform)
            {
                if (item.name.Contains("_2"))
                {
                    string str = item.name;
                    // The object names have the form "mcSymbolAni" + cell index + "_2", so
                    // stripping both parts leaves the index.
                    str = str.Replace("mcSymbolAni", string.Empty);
                    str = str.Replace("_2", string.Empty);
                    int id = int.Parse(str);
                    GetMcSymbol(id).GetComponent<SymbolType1>().Mg.SetActive(true);
                    Destroy(item.gameObject);
                }
            }
        }
        List<int> wildIndex = new List<int>();
        for (int i = 0; i < _baseState.GameRunData["slot"].Count; i++)
        {
            if (_baseState.GameRunData["slot"][i].IntValue == 2)
            {
                wildIndex.Add(i);
            }
        }
        if (wildIndex.Count != 0)
        {
            foreach (int index in wildIndex)
            {
                // The reel of a cell is its column plus one; for example, index 7 gives 7 % 3 + 1
                // = 2.
                int symbolReelIndex = (index % RollerColumnNum) + 1;
                if (symbolReelIndex == reelIndex)
                {
                    startPosDelay = GetMcSymbol(index).transform.position;
                    CoroutineV2.Single(showAniInSymbol(index, "1")).Start(null);
                    // A copy for the timer callback to capture.
                    int tempIndex = index;

                    // With no multiplier, the fly starts now, and after FlyTreasureTime the timer
                    // restores the symbol image and drops its "_1" animation.
                    if (getExtraWild() == 0)
                    {
                        TimerEx.Countdown(scatterNum, FlyTreasureTime).Start().OnCompleted((x) =>
                        {
                            GetMcSymbol(tempIndex).GetComponent<SymbolType1>().Mg.SetActive(true);
                            if (AllSymbolAniObj.transform.Find("mcSymbolAni" + tempIndex + "_1"))
                                Destroy(AllSymbolAniObj.transform.Find("mcSymbolAni" + tempIndex + "_1").gameObject);
                        });

                        CoroutineV2.Single(FlyTreasureToBowl(startPosDelay)).Start(scatterNum);
                    }
                    else
                    {
                        // Saved for reel 3's after-bounce step; a later value-2 cell overwrites
                        // these values and startPosDelay.
                        indexDelay = index;
                        scatterNumDelay = scatterNum;
                    }
                }
            }
        }
    }

    Vector3 startPosDelay;
    int scatterNumDelay, indexDelay;

    protected override void RollerAniEnd()
    {
        // Clears roller event callbacks, calls GrayStopButton with false and flags the reel
        // animation as finished.
        SlotCommonData.RollerEvent.RemoveAllCallbacks();
        CoroutineV2.Single(_controller.GrayStopButton(false)).Start(null);
        IsRunAniEndComple = true;
    }

    /// <summary>
    /// Returns "w" only when both "way" and "w" are present and "w" is above 1; otherwise it
    /// returns 0. For example, w = 3 gives 3 and w = 1 gives 0.
    /// </summary>
    uint getExtraWild()
    {
        if (_baseState.GameRunData.ContainsKey("way") && _baseState.GameRunData.ContainsKey("w"))
        {
            if ((int)_baseState.GameRunData["w"] > 1)
                return (uint)_baseState.GameRunData["w"];
            else
                return 0;
        }
        return 0;
    }

    protected override IEnumerator ReelAniEndToRunAfterBounce(int reelIndex)
    {
        // Runs the deferred fly only after the last reel, and only for rounds with a multiplier.
        if (reelIndex == 3 && getExtraWild() > 0)
        {
            TimerEx.Countdown(scatterNumDelay, FlyTreasureTime).Start().OnCompleted((x) =>
            {
                GetMcSymbol(indexDelay).GetComponent<SymbolType1>().Mg.SetActive(true);
                if (AllSymbolAniObj.transform.Find("mcSymbolAni" + indexDelay + "_1"))
                    Destroy(AllSymbolAniObj.transform.Find("mcSymbolAni" + indexDelay + "_1").gameObject);
            });
            // Waiting here keeps reel 3's step open until the fly, the multiplier display and the
            // bowl update are done.
            yield return CoroutineV2.Single(FlyTreasureToBowl(startPosDelay, getExtraWild())).Start(scatterNumDelay);
        }
    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        UpdateTreasureBowlState();
        yield return null;
    }

    public float FlyTreasureTime;
    public int TreasureObjNum;

    /// <summary>
    /// Spawns TreasureObjNum pieces, waits FlyTreasureTime, shows the multiplier when showWild is
    /// set, then plays the bowl effect and raises the shared count.
    /// </summary>
    public IEnumerator FlyTreasureToBowl(Vector3 StartPos, uint showWild = 0)
    {
        for (int i = 0; i < TreasureObjNum; i++)
        {
            TreasureInfo treasure = new TreasureInfo();
            treasure.StartPos = StartPos;
            // The second control point lies in a random direction from the start, at a distance
            // between CircleMin and CircleMax.
            treasure.SecondPos = StartPos + (Vector3)(Random.insideUnitCircle.normalized * Random.Range(CircleMin, CircleMax));
            treasure.StartTime = Time.time;
            treasure.DelayTime = Random.Range(0f, CircleDelayRange);
            treasure.FadeOutTime = FadeOutTime;
            CoroutineV2.Single(TreasureFly(treasure)).Start(scatterNum);
            treasures.Add(treasure);
        }
        SlotController.SlotSoundPool.Play(48131);
        ShowWild.ExRemoveAllChildren();
        // Waits one flight time from launch; pieces with a spawn delay are still flying at that
        // point.
        yield return CoroutineV2.WaitTime(FlyTreasureTime).Start(scatterNum);
        if (showWild > 0 && (int)_baseState.GameRunData["w"] > 1)
        {
            SlotController.SlotSoundPool.Play(48133);
            ShowWild.ExAddChild(_controller.GetSlotEffect(9).GetChild(0).gameObject);
            // The display reads "*" followed by the "w" value, for example "*3".
            ShowWild.GetComponentInChildren<Text>().text = "*" + (string)_baseState.GameRunData["w"];
        }

        // Without a bowl effect object, the count and the bowl stage stay unchanged.
        if (TreasureEffect == null)
            yield break;

        GameObject GO = GameObject.Instantiate(TreasureEffect, transform);
        GO.SetActive(true);
        ((Setting48)_setting).CurTreasureCount++;
        UpdateTreasureBowlState();
        yield return CoroutineV2.WaitTime(0.5f).Start(scatterNum);
        GameObject.Destroy(GO);
    }

    IEnumerator TreasureFly(TreasureInfo treasure)
    {
        // Holds the piece back until its random delay has passed.
        while (Time.time - treasure.StartTime < treasure.DelayTime)
        {
            yield return null;
        }
        treasure.GO = GameObject.Instantiate(TreasureObj, treasure.StartPos, Quaternion.identity, transform);
        treasure.GO.SetActive(true);
        // Moves the clock to spawn time, so t runs from 0 at spawn to 1 at landing.
        treasure.StartTime += treasure.DelayTime;
        // Starts the fade FadeOutTime before landing so that it ends on arrival; for example, 1.2
        // s of flight and 0.3 s of fade begin fading 0.9 s after spawn.
        TimerEx.Countdown(scatterNum, FlyTreasureTime - FadeOutTime).Start().OnCompleted((x) =>
        {
            if (treasure.GO)
                treasure.GO.GetComponentInChildren<Image>().DOFade(0, treasure.FadeOutTime);
        });
        SlotController.SlotSoundPool.Play(48131);
        while (Time.time - treasure.StartTime <= FlyTreasureTime)
        {
            // Elapsed flight time as a 0 to 1 fraction for the curve.
            float t = (Time.time - treasure.StartTime) / FlyTreasureTime;
            Vector3 newPos = new Vector3();
            // The curve gets the start, the scattered second point and both path points; it needs
            // both path points to be set.
            if (TreasurePathPoint[0] != null && TreasurePathPoint[1] != null)
                newPos = Bezier.GetPoint(treasure.StartPos, treasure.SecondPos, TreasurePathPoint[0].position, TreasurePathPoint[1].position, t);
            else
                yield break;        // 其中一個點沒抓到就回去
            Vector3 dir = newPos - treasure.GO.transform.position;
            // Turns the piece about Z to face its direction of motion in the XY plane.
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            treasure.GO.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            treasure.GO.transform.position = newPos;
            yield return null;
        }
        Destroy(treasure.GO);
        treasures.Remove(treasure);
        yield return null;
    }
    
    /// <summary>
    /// Bounds for the scatter radius of the second point, and CircleDelayRange is the largest
    /// random spawn delay.
    /// </summary>
    public float CircleMin;
    public float CircleMax;
    public float CircleTime;
    public float CircleDelayRange;
    public float FadeOutTime;
    
    public void UpdateTreasureBowlState()
    {
        // The stage is the number of leading thresholds the count meets; for example, with
        // thresholds 5, 10, 20 and a count of 12, the loop sets 1, then 2, then stops at 20,
        // giving stage 2; a count of 20 or more gives 3.
        for (int i = 0; i < 3; i++)
        {
            if (((Setting48)_setting).CurTreasureCount >= treasureBolwEachStateCount[i])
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
        // Stops the coroutines and timers started under the scatterNum key and clears the
        // multiplier display.
        CoroutineV2.StopCoroutinesBy(scatterNum, true);
        TimerEx.RemoveTimer(scatterNum);
        ShowWild.ExRemoveAllChildren();
    }
}
