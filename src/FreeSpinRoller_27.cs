/*
 * Runs the reel set shown during free spins and hands off to a separate dragon-spin roller. A
 * normal stop takes stop parameters from the result and lets each reel stop on its own delay. Once
 * all reels halt, positions listed under "w" are animated in reel order, and each can send a
 * cloned effect along a configured path to the lantern, whose counter then rises. With a line win,
 * AllLineWin runs that same dragon sequence after the win display instead. CreatOtherUI must build
 * the dragon-spin roller and its state before RunDragonSpin hides these reels and shows that
 * roller.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HeavyDutyInspector;
using EngineU5;
using Common.Audio;
using UniLinq;
using Common.Settings;
using UnityEngine;
using UnityEngine.UI;
public class FreeSpinRoller_27 : Roller_27
{
    [Comment("轉場特效測試", CommentType.Info)]
    public GameObject TransAni;

    [Comment("燈籠動畫", CommentType.Info)]
    public GameObject LanternItem;

    [Comment("燈籠收集次數", CommentType.Info)]
    public Text LanternText;

    /// <summary>
    /// Number of effects that have reached the lantern in the current free-spin session.
    /// ImplementShow resets it to zero, TextAni raises it, and StartDragonAni compares it with a
    /// fixed setting value to stop further flights.
    /// </summary>
    public int count;

    [Comment("燈籠光點特效", CommentType.Info)]
    public GameObject FireEffect;
    /// <summary>
    /// TextAni reads this by index: [0] is the delay before the counter grows, [1] and [2] are the
    /// enlarged scale and its tween time, and [3] and [4] are the scale it returns to and that
    /// tween's time. It therefore needs at least five entries.
    /// </summary>
    [Comment("調燈籠數字特效時間", CommentType.Info)]
    public float[] AniTime;

    private BaseMainState ReSpinState;

    /// <summary>
    /// Assigned only by the callback of BaseGameUI.Create in CreatOtherUI and null before that, so
    /// every method that uses it depends on CreatOtherUI having run first.
    /// </summary>
    private ReSpinRoller_27 ReSpinRoller;

    private ReSpinState_27 ReState;



    [Comment("Dragon Spin Roller容器", CommentType.Info)]
    public GameObject ReSpinRollerContent;

    private const string ReSpinRollerPath = "Slot/UI/BonusGame/Bonus27/ReSpinRoller_27";

    private void OnDestroy()
    {
        CoroutineV2.StopCoroutinesBy(this, true);
    }

    protected override IEnumerator ImplementShow()
    {

        // Brings back the free-spin reels that RunDragonSpin hid, and hides the dragon-spin roller
        // before the base show runs.
        ShowFreeSpinBaseReel(true);
        yield return CoroutineV2.Single(UIManager.Instance.Hide(ReSpinRoller)).Start(this);
        // The first show clones the lantern effect into LanternItem. Later shows reuse that child
        // and restart its Lantern state from time zero.
        if (LanternItem.transform.childCount == 0)
            LanternItem.ExAddChild(_controller.GetSlotEffect(3).GetChild(0).gameObject);
        else
        {
            var fcbAni = LanternItem.GetComponentInChildren<Animator>();
            fcbAni.Play("Lantern", -1, 0f);
        }
        yield return base.ImplementShow();
        // Reset after the base show, so the lantern starts each free-spin session empty instead of
        // showing the last count.
        count = 0;
        LanternText.text = string.Empty;

    }

    /// <summary>
    /// Immediate stop: stop parameters are computed for every used reel in stop order, then the
    /// answer display and the all-stopped check are awaited. No per-reel delay coroutines are
    /// started, and the dragon sequence in FSCheckReelAllStop is not run on this path.
    /// </summary>
    public override IEnumerator ClickStop(Json results)
    {
        // 帶入盤面數
        SetRollerStopParam(results);
        var orderReels = StopOrderReelAndDelay[0];
        var delays = StopOrderReelAndDelay[1];
        var i = 0;
        var reelIndex = 0;

        // 先算出真實跳停秒速
        for (i = 0; i < RollerColumnNum; i++)
        {
            reelIndex = orderReels[i];
            if (!CheckUseReel(reelIndex))
                continue;
            SetReelStopParam(reelIndex);
        }

        yield return CoroutineV2.Single(CheckReelAnsShow(orderReels)).Start();

        yield return CoroutineV2.Single(CheckReelAllStop(orderReels)).Start();


    }

    public override IEnumerator Stop(Json results, Json readyHand = null)
    {

        // 帶入盤面數
        SetRollerStopParam(results, readyHand);
        var orderReels = StopOrderReelAndDelay[0];
        var delays = StopOrderReelAndDelay[1];
        // 需要檢查順序
        var needCheckStopIndex = SearchAllNeedCheckStopOrder(orderReels);

        // 先算出每條輪子轉幾圈
        for (var i = 0; i < RollerColumnNum; i++)
        {
            var reelIndex = orderReels[i];
            if (!CheckUseReel(reelIndex))
                continue;
            // Each reel's DelayToStop is started without waiting, so the reels stop concurrently
            // on their own delays. The caller only waits in FSCheckReelAllStop.
            CoroutineV2.Single(DelayToStop(i, orderReels, delays, needCheckStopIndex)).Start(this);
        }

        yield return CoroutineV2.Single(FSCheckReelAllStop(orderReels)).Start(this);
    }

    protected IEnumerator FSCheckReelAllStop(Json orderReels)
    {
        yield return CheckReelAllStop(orderReels);
        var data = _baseState.GameRunData;
        // The dragon sequence runs here only when "w" exists and there is no line win. When there
        // are line wins, AllLineWin runs it after the win display.
        if (data["w"] != null && data["line"] == null)
        {
            // Dragon positions are sorted by reel so the pauses follow reel order. There is no
            // wait before the first one, 0.3 s before one on the same reel as the previous, and
            // 0.6 s when the reel changes. For example, reels 1, 1, 3 give waits of 0, 0.3 and 0.6
            // s.
            var dragonOrderList = from x in data["w"] orderby FindReel((int)x.Value) select x;
            int prevReel = -1;
            foreach (var dragon in dragonOrderList)
            {
                if (prevReel == -1)
                {
                    prevReel = FindReel((int)dragon.Value);
                }
                else if (FindReel((int)dragon.Value) == prevReel)
                {
                    yield return CoroutineV2.WaitTime(0.3f).Start(this);
                }
                else
                {
                    prevReel = FindReel((int)dragon.Value);
                    yield return CoroutineV2.WaitTime(0.6f).Start(this);
                }
                // Started without waiting, so the effects overlap. The symbol effect is added
                // first and the lantern flight follows once it finishes.
                CoroutineV2.Single(AddDragonChangeAniObj((int)dragon.Value, "1")).Then(StartDragonAni((int)dragon.Value)).Start(this);
            }
            // The 1.1 s wait lets the last launched effects play before every clone under
            // ChangeAniObj is removed.
            yield return CoroutineV2.WaitTime(1.1f).Start(this);
            ChangeAniObj.ExRemoveAllChildren();
        }
        // Passes the board and dragon-spin data to the dragon-spin roller ahead of RunDragonSpin,
        // which FreeSpinState_27 starts when "ds" is present.
        if (data["ds"] != null)
        {
            ReSpinRoller._FSData = data["slot"];
            ReSpinRoller._DsData = data["ds"];
        }
    }

    public override IEnumerator CreatOtherUI()
    {
        ReSpinState = ((BaseMainState)_baseState).OnReSpinState;
        ReSpinState.SetData(_controller, _setting, ReSpinRoller);
        // The created roller arrives through this callback, so SetParentParam and SetData below
        // must come after this yield to see it. The state then loads its opening board, which is
        // handed to the new roller.
        yield return CoroutineV2.Single(BaseGameUI.Create(ReSpinRollerContent, ReSpinRollerPath, _controller, ReSpinState, _setting, (x) => { ReSpinRoller = (ReSpinRoller_27)x; })).Start(this);
        (ReSpinState as ReSpinState_27).SetParentParam(_baseState.TypeGame, this, ReSpinRoller);
        yield return CoroutineV2.Single(ReSpinState.GetGameInData()).Start(this);
        ReSpinRoller.SetData(ReSpinState.GameInData);

    }

    /// <summary>
    /// Switches from free spins to one dragon spin. It hides these reels, refreshes the respin
    /// state's parent link and opening board, and clears symbol animations. It then shows the
    /// respin roller, plays the transition, waits 0.5 s, and asks the controller for a respin with
    /// a count of one.
    /// </summary>
    public IEnumerator RunDragonSpin()
    {
        yield return CoroutineV2.WaitTime(0.5f).Start(this);
        ShowFreeSpinBaseReel(false);
        (ReSpinState as ReSpinState_27).SetParentParam(_baseState.TypeGame, this, ReSpinRoller);
        yield return CoroutineV2.Single(ReSpinState.GetGameInData()).Start(this);

        AllSymbolAniObj.ExRemoveAllChildren();
        yield return CoroutineV2.Single(UIManager.Instance.Show(ReSpinRoller)).Then(DSTransationAni()).ThenWaitTime(0.5f).Start(this);
        int reSpinNum = 1;
        yield return CoroutineV2.Single(_controller.OnRespin(_baseState, reSpinNum)).Start(this);
    }

    private IEnumerator DSTransationAni()
    {
        SlotController.SlotSoundPool.Play(27401);
        // First use clones the transition effect. Later uses reactivate the same object, which is
        // hidden again after the 2 s wait.
        if (TransAni.transform.childCount == 0)
            TransAni.ExAddChild(_controller.GetSlotEffect(2).GetChild(0).gameObject);
        else TransAni.SetActive(true);
        yield return CoroutineV2.WaitTime(2f).Start(this);
        TransAni.SetActive(false);
    }



    private void ShowFreeSpinBaseReel(bool flag)
    {
        // Each layer's reel list is selected before reels 1 through RollerColumnNum are toggled.
        // The list is returned to layer one afterwards, so later reel lookups start from the
        // default layer.
        foreach (var dicLayer in AllReelDicByLayer)
        {
            SetUseReelList(dicLayer.Key);
            for (int i = 1; i <= RollerColumnNum; ++i)
            {
                GetReel(i).SetActive(flag);
            }
        }

        BackReelListToLayerOne();
    }

    IEnumerator AniMove(int symbolIndex)
    {
        // Worked example with 5 columns and 3 rows: symbolIndex 7 gives reel 7 % 5 + 1 = 3. A
        // symbol at IndexInReel 2 then gives pathId 2 - 1 + 3 * 2 = 7, so each reel owns a block
        // of RollerRowNum path rows.
        var reelIndex = (symbolIndex % RollerColumnNum) + 1;  //算第幾條軸
        var symbol = GetMcSymbol(symbolIndex).GetComponent<SymbolType1>();
        var pathId =  symbol.IndexInReel -1 + RollerRowNum*(reelIndex-1);
        var table = CSSettingsV3.Slot027.Path;
        var points = table[pathId].PathPoins;

        // Path points are stored as coordinate pairs and converted to Vector3 with z set to 0. The
        // first point also sets the start position of the flying effect.
        List<Vector3> con = new List<Vector3>();
        for (int j = 0; j < points.Count; j++)
        {
            var data = points[j];
            Vector3 newdata = new Vector3((float)data[0], (float)data[1], 0);
            con.Add(newdata);
        }
        var pathPoints = con;
        var t = CSSettingsV3.Slot027.Path[pathId].Time;

        GameObject AniObj = new GameObject("AniEffect");
        AniObj.transform.SetParent(FireEffect.transform);
        AniObj.transform.position = new Vector3((float)points[0][0], (float)points[0][1], 0);
        AniObj.ExAddChild(_controller.GetSlotEffect(100).GetChild(0).gameObject);

            yield return CoroutineV2.Single(Move(AniObj, pathPoints, t))
                          .Then(TextAni(LanternText)).Start(this);

    }

    private IEnumerator Move(GameObject AniObj,List<Vector3> pathPoints,float t)
    {
        SlotController.SlotSoundPool.Play(27206);
        // CatmullRom gives a curved path through the points, SetLookAt keeps the effect facing
        // ahead along it, and the object is destroyed on completion. The wait below equals the
        // tween time, so TextAni starts as the effect arrives.
        AniObj.transform.DOPath(pathPoints.ToArray(), t, PathType.CatmullRom, PathMode.TopDown2D, 20).SetLookAt(0.01f).SetEase(Ease.InOutSine).OnComplete(() => GameObject.Destroy(AniObj));
        yield return CoroutineV2.WaitTime(t).Start(this);
    }
    private IEnumerator TextAni(Text obj)
    {
        // The counter and text update first and the Get animation starts. The text then waits
        // AniTime[0] and tweens up and back in two chained scale steps with z scale 0.
        count++;
        LanternText.text = count.ToString();
        var ani = LanternItem.GetComponentInChildren<Animator>();
        ani.Play("Get", -1, 0f);
        yield return CoroutineV2.WaitTime(AniTime[0]).ThenAction(new System.Action(() =>
        {
            obj.transform.DOScale(new Vector3(AniTime[1], AniTime[1], 0), AniTime[2]).OnComplete(() =>
            {
                obj.transform.DOScale(new Vector3(AniTime[3], AniTime[3], 0), AniTime[4]);
            });
        }), 0f).Start(this);
    }
    /// <summary>
    /// Repeats the win display for AllLinWinShowTimes rounds, skipping the hide pause after the
    /// last round. With 3 rounds the order is show, hide, show, hide, show. The dragon sequence
    /// then runs with the same reel-ordered pauses as FSCheckReelAllStop.
    /// </summary>
    public override IEnumerator
           AllLineWin(Json data, double money)
    {
        ShowGetCoin(money);
        MoneyAni(money, 0.3f);
        int compleTimes = 0;
        int dragonCount = 0;

        while (compleTimes < AllLinWinShowTimes)
        {
            foreach (var lineData in data)
            {
                var symbolList = lineData.Value[0];
                var lineType = lineData.Value[1];
                ShowSymBolAni(symbolList);
                dragonCount++;
            }
            if (money > 0)
                LineMoneyObj.SetActive(true);
            yield return CoroutineV2.WaitTime(AllLinWinShowTime).Start(this);
            LineMoneyObj.SetActive(false);
            if (compleTimes + 1 < AllLinWinShowTimes)
            {
                yield return CoroutineV2.WaitTime(AllLinWinHideTime).Start(this);
            }
            compleTimes++;
        }
        RemoveAllSymBolAni();

        Json gdata = _baseState.GameRunData;
        if (gdata["w"] != null)
        {
            var dragonOrderList = from x in gdata["w"] orderby FindReel((int)x.Value) select x;
            int prevReel = -1;
            foreach (var dragon in dragonOrderList)
            {
                if (prevReel == -1)
                {
                    prevReel = FindReel((int)dragon.Value);
                }
                else if (FindReel((int)dragon.Value) == prevReel)
                {
                    yield return CoroutineV2.WaitTime(0.3f).Start(this);
                }
                else
                {
                    prevReel = FindReel((int)dragon.Value);
                    yield return CoroutineV2.WaitTime(0.6f).Start(this);
                }
                CoroutineV2.Single(AddDragonChangeAniObj((int)dragon.Value, "1")).Then(StartDragonAni((int)dragon.Value)).Start(this);
                if (prevReel == -1)
                {
                    yield return CoroutineV2.WaitTime(0.3f).Start(this);
                }
            }
            yield return CoroutineV2.WaitTime(1.1f).Start(this);
            ChangeAniObj.ExRemoveAllChildren();
        }
    }
    private IEnumerator StartDragonAni(int index)
    {
        Json data = _baseState.GameRunData;
        if (data["w"] != null)
        {
            // No flight starts once count has reached this fixed setting value. Count rises only
            // when a flight ends in TextAni, so flights still in the air are not counted by this
            // check.
            if (count >= (int)CSSettingsV3.SlotFixedBvalue(_setting.ID, 1100)) yield break;
            yield return CoroutineV2.Single(AniMove(index)).Start(this);
        }
    }

    /// <summary>
    /// Acts only when the symbol's Mg object is active in the hierarchy. The effect's symbol id
    /// comes from the current board's slot entry at idx unless extraID is non-zero.
    /// </summary>
    public IEnumerator AddDragonChangeAniObj( int idx, string effectType = "1", int extraID = 0)
    {
        GameObject obj = GetMcSymbol(idx);
        SymbolType1 symbol = obj.GetComponent<SymbolType1>(); 

        if (symbol.Mg.activeInHierarchy)
        {
            int id;
            if (extraID == 0)
            {
                var data = _baseState.GameRunData["slot"];
                id = data[idx];
            }
            else
            {
                id = extraID;
            }
            // The clone is placed under ChangeAniObj at the symbol's initial position and named
            // from idx and effectType. Its root Animator then plays Freespin.
            obj = CloneSymbolEffect(ChangeAniObj, id, symbol.iniPos, effectType);
            if (obj != null)
                obj.name = SymbolType1.aniName + idx + "_" + effectType;
            AnimationClip[] clip = obj.GetComponentInChildren<Animator>().runtimeAnimatorController.animationClips;
            Animator ani = obj.GetComponent<Animator>();
            ani.Play("Freespin");

            //Timer
            float delayTime = 0;
            for (int i = 0; i < clip.Length; i++)
            {
                delayTime += clip[i].length;
            }
            // Callers chained with Then, such as StartDragonAni, begin after this 0.1 s wait.
            yield return new WaitForSeconds(0.1f);
        }        
    }
}
