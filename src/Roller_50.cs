using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 機台50的滾輪: 五軸三列, 每個 Wild 飛寶物進聚寶盆 (免費遊戲的滾輪 FreeSpinRoller_50 也用)
/// </summary>
public class Roller_50 : RollerType1
{
    public GameObject TreasureBowl;
    public Image TreasureMoney;
    public Sprite[] TreasureMoneys;
    public int CurTreasureBowlState;

    [Comment("放飛到聚寶盆的路徑", CommentType.None)]
    public Transform[] TreasurePathPoint;

    protected GameObject TreasureObj;
    protected GameObject TreasureEffect;

    /// <summary>
    /// 背景特效 (免費遊戲的滾輪放在 BG3DLayer)
    /// </summary>
    public GameObject BgEffect { get; protected set; }

    public float FlyTreasureTime;
    public int TreasureObjNum;
    public float CircleMin;
    public float CircleMax;
    public float CircleDelayRange;
    public float FadeOutTime; //要比飛行時間小

    public class TreasureInfo
    {
        public Vector3 StartPos;
        public Vector3 SecondPos;
        public GameObject GO;
        public float StartTime;
        public float DelayTime;
        public float FadeOutTime;
    }

    public List<TreasureInfo> treasures = new List<TreasureInfo>(); //目前正在飛的寶物

    protected int[] treasureBolwEachStateCount = new int[3];

    private const int WildSymbol = (int)MainState_50.SymbolType.Wild;

    protected override void SetParams()
    {
        TreasureMoneys = new Sprite[4];
        for (int i = 0; i < TreasureMoneys.Length; i++)
        {
            TreasureMoneys[i] = _controller.GetSlotEffect(2).GetChild(1).GetChild(i).GetComponent<Image>().sprite;
        }
        TreasureObj = _controller.GetSlotEffect(5).GetChild(0).gameObject;
        GameObject bowl = Instantiate(_controller.GetSlotEffect(2).GetChild(0).gameObject, TreasureBowl.transform, true);
        bowl.SetActive(true);
        TreasureMoney = TreasureBowl.transform.GetChild(0).GetChild(2).GetComponent<Image>();
        TreasureMoney.sprite = TreasureMoneys[0];
        TreasureEffect = _controller.GetSlotEffect(7).GetChild(0).gameObject;

        for (int i = 0; i < treasureBolwEachStateCount.Length; i++)
        {
            treasureBolwEachStateCount[i] = (int)Common.Settings.CSSettingsV3.SlotFixedCvalue(_setting.ID, 1021 + i);
        }

        RollerRowNum = 3;
        RollerColumnNum = 5;

        maskXY = new Vector2(1, -89);
        SymbolContentWH = new Vector2[]
        {
            new Vector2(137, 137), new Vector2(137, 137), new Vector2(137, 137), new Vector2(137, 137), new Vector2(137, 137)
        };
        SymbolWH = new Vector2[]
        {
            new Vector2(137, 137), new Vector2(137, 137), new Vector2(137, 137), new Vector2(137, 137), new Vector2(137, 137)
        };
        SymbolContentSpaceXY = new Vector3[]
        {
            new Vector2(0, 137), new Vector2(0, 137), new Vector2(0, 137), new Vector2(0, 137), new Vector2(0, 137)
        };
        ReelXY = new Vector3[]
        {
            new Vector2(-288, 137), new Vector2(-145, 137), new Vector2(0, 137), new Vector2(142, 137), new Vector2(286, 137)
        };
        ReadyHandSymbolTypeOfNum = new int[] { 1, 1 };
        ReadyHandSymbolType = new int[] { 1, 2 };
        WillShowReadyHandSymbolMaximum = new int[] { 1, 1, 1, 1, 1 };
        NeedContinuousReadyHandSymbol = true;
        NeedReelOneReadyHandSymbol = true;

        FreeGameSoundIsUp = true;
        AllWinFreeGameSymbolNum = 5;
        WinFreeGameNum = 3;
    }

    public override IEnumerator Spin()
    {
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_RUN, ReadyHandAniRun);
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_STOP, ReadyHandAniStop);
        yield return base.Spin();
    }

    /// <summary>
    /// 播放預備手勢動畫
    /// </summary>
    protected virtual void ReadyHandAniRun(object[] param = null)
    {
        Transform ani = _controller.GetSlotEffect(1).Find("Column" + (int)param[0]);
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
        Transform ani = _controller.GetSlotEffect(1).Find("Column" + (int)param[0]);
        if (ani != null)
        {
            ani.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 每軸停下時: 這軸的 Wild 飛寶物進聚寶盆
    /// </summary>
    protected override IEnumerator ReelAniEndToRunBeforBounce(int reelIndex)
    {
        yield return CoroutineV2.Single(base.ReelAniEndToRunBeforBounce(reelIndex)).Start(null);
        Json slot = _baseState.GameRunData["slot"];
        for (int i = 0; i < slot.Count; i++)
        {
            if (slot[i].IntValue != WildSymbol || i % RollerColumnNum + 1 != reelIndex)
            {
                continue;
            }
            int index = i;
            CoroutineV2.Single(showAniInSymbol(index, "1", 0)).Start(null);
            TimerEx.Countdown(this, FlyTreasureTime).Start(0).OnCompleted(x =>
            {
                GetMcSymbol(index).GetComponent<SymbolType1>().Mg.SetActive(true);
                if (AllSymbolAniObj.transform.Find("mcSymbolAni" + index + "_1"))
                {
                    Destroy(AllSymbolAniObj.transform.Find("mcSymbolAni" + index + "_1").gameObject);
                }
            });
            CoroutineV2.Single(FlyTreasureToBowl(GetMcSymbol(index).transform.position)).Start(this);
        }
    }

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        UpdateTreasureBowlState();
        yield return null;
    }

    /// <summary>
    /// 寶物從 StartPos 沿路徑飛進聚寶盆, 到了聚寶盆多一個
    /// </summary>
    public IEnumerator FlyTreasureToBowl(Vector3 StartPos)
    {
        for (int i = 0; i < TreasureObjNum; i++)
        {
            TreasureInfo treasure = new TreasureInfo();
            treasure.StartPos = StartPos;
            treasure.SecondPos = StartPos + (Vector3)(Random.insideUnitCircle.normalized * Random.Range(CircleMin, CircleMax));
            treasure.StartTime = Time.time;
            treasure.DelayTime = Random.Range(0f, CircleDelayRange);
            treasure.FadeOutTime = FadeOutTime;
            treasures.Add(treasure);
            CoroutineV2.Single(TreasureFly(treasure)).Start(this);
        }
        SlotController.SlotSoundPool.Play(50131);
        yield return CoroutineV2.WaitTime(FlyTreasureTime).Start(this);

        GameObject effect = Instantiate(TreasureEffect, transform);
        effect.SetActive(true);
        ((Setting50)_setting).CurTreasureCount++;
        UpdateTreasureBowlState();
        yield return CoroutineV2.WaitTime(0.5f).Start(this);
        Destroy(effect);
    }

    private IEnumerator TreasureFly(TreasureInfo treasure)
    {
        while (Time.time - treasure.StartTime < treasure.DelayTime)
        {
            yield return null;
        }
        treasure.GO = Instantiate(TreasureObj, treasure.StartPos, Quaternion.identity, transform);
        treasure.GO.SetActive(true);
        treasure.StartTime += treasure.DelayTime;
        TimerEx.Countdown(this, FlyTreasureTime - FadeOutTime).Start(0).OnCompleted(x =>
        {
            if (treasure.GO)
                treasure.GO.GetComponentInChildren<Image>().DOFade(0, treasure.FadeOutTime);
        });
        while (Time.time - treasure.StartTime <= FlyTreasureTime)
        {
            float t = (Time.time - treasure.StartTime) / FlyTreasureTime;
            Vector3 newPos = Bezier.GetPoint(treasure.StartPos, treasure.SecondPos, TreasurePathPoint[0].position, TreasurePathPoint[1].position, t);
            Vector3 dir = newPos - treasure.GO.transform.position;
            treasure.GO.transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg, Vector3.forward);
            treasure.GO.transform.position = newPos;
            yield return null;
        }
        Destroy(treasure.GO);
        treasures.Remove(treasure);
    }

    /// <summary>
    /// 聚寶盆的樣子: 盆裡的數量到了 fixed 1021~1023 換下一個
    /// </summary>
    public void UpdateTreasureBowlState()
    {
        CurTreasureBowlState = 0;
        while (CurTreasureBowlState < treasureBolwEachStateCount.Length
               && ((Setting50)_setting).CurTreasureCount >= treasureBolwEachStateCount[CurTreasureBowlState])
        {
            CurTreasureBowlState++;
        }
        TreasureMoney.sprite = TreasureMoneys[CurTreasureBowlState];
    }

    protected override void ImplementDestroy()
    {
        CoroutineV2.StopCoroutinesBy(this, true);
        TimerEx.RemoveTimer(this);
    }
}
