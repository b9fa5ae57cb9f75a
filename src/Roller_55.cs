/*
 * Drives the 3×5 reel view of slot 55 together with a coin-collect meter and a screen-shake
 * effect. After a spin, SetRandomCoinOnSymbol picks cells to carry coins,
 * ReelAniEndToRunBeforBounce reveals them as each reel stops, and ShowCoinAni flies them to the
 * top bar. The bar's refresh then waits in afterTopCoinAni. Token counts pushed through the
 * CollectToken callback update nowCollectNum, while bShowRealCoin holds the bar back as coins are
 * in flight. When the count reaches the level target, CollectPage plays an intro and opens the
 * controller's collect view, and CheckSpecialAni can set bShake, which lengthens stop timings and
 * lets Update shake this transform.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Data;
using Common.Resource;
using Common.Settings;
using Engine.GameDatas;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class Roller_55 : RollerType1
{
    public Text topCollectNumText;
    /// <summary>
    /// Level whose token array from CheckCollectLevel holds a zero; SetTopCollect takes its target
    /// from entry nowCollectLevel + 1, so level 0 reads Collect[1].
    /// </summary>
    public int nowCollectLevel = 0;
    int maxCollectNum = 0;
    int nowCollectNum = 0;
    /// <summary>
    /// One coin fly animator per reel cell, filled in SetParams and indexed by 0-based cell, so
    /// coin id 7 plays coinAnis[6].
    /// </summary>
    List<Animator> coinAnis = new List<Animator>();
    /// <summary>
    /// 1-based cell ids (row * 5 + column + 1, row-major) that get a coin this spin; ids are
    /// distinct because each pick is removed from the pool.
    /// </summary>
    public List<int> coinList = new List<int>();
    int coinShowCount = 0;
    /// <summary>
    /// Cleared when coins are picked and set again in afterTopCoinAni, so token updates arriving
    /// mid-animation don't refill the top bar before the coins land.
    /// </summary>
    bool bShowRealCoin = true;
    public bool bPlayBonus = false;
    public GameObject coinAniParent;
    public GameObject topCoinBaseObj;
    public GameObject topCoinObjParent;

    /// <summary>
    /// Only one token type is used; CollectPage and CheckCollectLevel read element 0.
    /// </summary>
    int[] TokenUseType = new int[] { 2 };
    public Dictionary<int, long> TokenNumByType { get; set; }
    public Dictionary<int, int[]> ListTokenByType { get; set; }
    public Dictionary<int, List<GameObject>> TokenAniOnjByType { get; set; }
    /// <summary>
    /// Goes false during the second stage of the animated collect intro, making further CollectPage
    /// calls return at once until the collect view is closed.
    /// </summary>
    private bool bPlayCollectAni = true;
    /// <summary>
    /// Player level at which the next bet tier unlocks; GetCollectPlayerLevel recomputes nowSpBet
    /// only once the player level passes it.
    /// </summary>
    private int nextCollectPlayerLevel = 0;
    /// <summary>
    /// Held true for the whole animated intro so OpenCollectPageAfterBonus does not start a second
    /// one.
    /// </summary>
    private bool bAutoOpenCollect = false;
    private int nowSpBet = 0;

    /// <summary>
    /// 100 pooled icons, one per percent of progress toward the level target.
    /// </summary>
    private List<GameObject> topCoinObjs = new List<GameObject>();
    private GameObject topCoinBarAni;
    public GameObject unLockAni;
    public GameObject collectAniObj;
    public GameObject coinAniObj;

    /// <summary>
    /// Sets grid geometry, ready-hand and free-game values, then builds the effect and icon pools;
    /// it uses the public object references, so those must be assigned before it runs.
    /// </summary>
    protected override void SetParams()
    {
        RollerRowNum = 3;
        RollerColumnNum = 5;
        maskXY = new Vector2(0, 0);
        SymbolContentWH = new Vector2[] {
        new Vector2(200, 115),
        new Vector2(200, 115),
        new Vector2(200, 115),
        new Vector2(200, 115),
        new Vector2(200, 115)
    };
        SymbolWH = new Vector2[]{
        new Vector2(200, 115),
        new Vector2(200, 115),
        new Vector2(200, 115),
        new Vector2(200, 115),
        new Vector2(200, 115)
    };
        SymbolContentSpaceXY = new Vector3[] {
        new Vector2(0, 124),
        new Vector2(0, 124),
        new Vector2(0, 124),
        new Vector2(0, 124),
        new Vector2(0, 124)
    };
        ReelXY = new Vector3[] { 
        new Vector2(-432, 9), 
        new Vector2(-215, 9), 
        new Vector2(1, 9), 
        new Vector2(218, 9), 
        new Vector2(432, 9)
    };

        ReadyHandSymbolType = new int[] { 1 };
        ReadyHandSymbolTypeOfNum = new int[] { 1 };
        WillShowReadyHandSymbolMaximum = new int[] { 1, 0, 1, 0, 1 };

        // Symbol type 1 is drawn taller (200×180) than the 200×115 cell.
        SymbolTypeWithWH = new Dictionary<int, Vector2> {
        {1,new Vector2(200,180)}
    };
        AllWinFreeGameSymbolNum = 3;
        WinFreeGameNum = 3;
        FreeGameSoundIsUp = true;
        TokenNumByType = new Dictionary<int, long>();
        ListTokenByType = new Dictionary<int, int[]>();
        TokenAniOnjByType = new Dictionary<int, List<GameObject>>();

        // Seeds each used token type with the count held in UserData, giving CheckTokenInfo a
        // baseline to compare against.
        foreach (var tokenType in TokenUseType)
        {
            TokenNumByType.Add(tokenType, GameDatasManager.Get<UserData>().GetCollectToken(tokenType));
            TokenAniOnjByType.Add(tokenType, new List<GameObject>());
        }

        collectAniObj.ExAddChild(_controller.GetSlotEffect(2).gameObject);
        collectAniObj.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);


        coinAniObj.ExAddChild(_controller.GetSlotEffect(3).gameObject);
        coinAniObj.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);


        // Pool size matches the 0–99 loop in SetTopCollect, which turns icon i on while i is below
        // the percentage.
        for (int i = 0; i < 100; i++)
        {
            GameObject go = UnityEngine.Object.Instantiate(topCoinBaseObj) as GameObject;
            go.transform.SetParent(topCoinObjParent.transform);
            go.transform.localPosition = Vector3.zero;
            go.SetActive(false);
            topCoinObjs.Add(go);
        }

        topCoinBarAni = UnityEngine.Object.Instantiate(_controller.GetSlotEffect(18).gameObject) as GameObject;
        topCoinBarAni.transform.GetChild(0).gameObject.SetActive(true);
        topCoinBarAni.transform.SetParent(topCoinObjParent.transform);
        topCoinBarAni.SetActive(false);

        // 15 animators, one for each cell of the 3×5 grid.
        for (int a = 0; a < 15; a++)
        {
            GameObject go = UnityEngine.Object.Instantiate(_controller.GetSlotEffect(15).gameObject) as GameObject;
            go.transform.SetParent(coinAniParent.transform);
            Animator ani = go.transform.GetChild(0).GetComponent<Animator>();
            coinAnis.Add(ani);
        }

        unLockAni.ExAddChild(_controller.GetSlotEffect(4).gameObject);
        unLockAni.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
    }

    /// <summary>
    /// Level data must be read before SetTopCollect, which needs nowCollectLevel for its target;
    /// the token callback added here is removed in ImplementDestroy.
    /// </summary>
    protected override IEnumerator ImplementShow()
    {
        CheckCollectLevel();
        SetTopCollect(nowCollectNum);
        CoroutineV2.Single(setTopAni()).Start();
        CSResource.Event.AddCallback(ResourceItemType.CollectToken, CheckTokenInfo);
        yield return null;
    }

    protected override void ImplementDestroy()
    {
        TimerEx.RemoveTimer(this);
        CSResource.Event.RemoveCallback(ResourceItemType.CollectToken, CheckTokenInfo);
        base.ImplementDestroy();
    }

    protected override void LoadNeedPrefab()
    {
        mcReelPrefab = Resources.Load("Slot/UI/Reel/McReelType_1") as GameObject;
        mcSymbolPrefab = Resources.Load("Slot/UI/Symbol/McSymbolType_55") as GameObject;
    }

    /// <summary>
    /// Each reel gets RollerRowNum + 2 symbols, one spare above and below the visible rows. The
    /// roller index is row-major with the spare top row negative: reel 1 yields -5, 0, 5, 10, 15
    /// for symbolIndex 1 to 5, and symbolIndex 3 on reel 4 gives 10 + 3 - 5 = 8.
    /// </summary>
    protected override void CreateSymbol(int layer, int reelIndex, ReelBase mcReelType)
    {
        int symbolNum = RollerRowNum + 2;
        var symbolTypeList = mcReelType.GetFirstCreat(symbolNum);
        for (int symbolIndex = 1; symbolIndex <= symbolNum; symbolIndex++)
        {
            GameObject symbolGo = mcReelType.AllSymbol.ExAddChild(mcSymbolPrefab);
            SymbolType55 mcSymbol = symbolGo.GetComponent<SymbolType55>();
            int symbolIndexInRoller = (symbolIndex - 1) * RollerColumnNum + reelIndex - 1 - RollerColumnNum;
            mcSymbol.SetIniData(_setting.ID, symbolIndex, symbolIndexInRoller, layer,
                SymbolTypeInLayer, Symbols, SymbolTypeWithWH);
            mcReelType.SymbolDicInRoller.Add(symbolIndexInRoller, symbolGo);
            mcReelType.SymbolDicInReelByInRollerIndex.Add(symbolIndex, symbolIndexInRoller);
            mcSymbol.SetPosData(SymbolContentSpaceXY[reelIndex - 1], SymbolWH[reelIndex - 1], SymbolContentWH[reelIndex - 1], SymbolType1.dir.D);
            // Initial faces come from the reel's starting list, consumed from the front one per
            // symbol.
            mcSymbol.SetSprite(mcSymbol.Mg, symbolTypeList.ExRemoveAt(0));

            // The coin overlay uses Symbols[9] at 47×47; ReelAniEndToRunBeforBounce shows it and
            // ShowCoinAni hides it.
            var coinImg = mcSymbol.coinObj.GetComponent<Image>();
            coinImg.material = null;

            coinImg.ExSetSprite(Symbols[9]);
            mcSymbol.coinObj.GetComponent<RectTransform>().sizeDelta = new Vector2(47, 47);
        }
    }

    /// <summary>
    /// Adds the ready-hand handlers before the base spin runs, so column glows can react to
    /// READY_HAND_RUN and READY_HAND_STOP events.
    /// </summary>
    public override IEnumerator Spin()
    {
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_RUN, ReadyHandAniRun);
        SlotCommonData.RollerEvent.AddCallback(RollerRunType.READY_HAND_STOP, ReadyHandAniStop);

        return base.Spin();
    }

    void ReadyHandAniRun(object[] param = null)
    {
        // param[0] is the column number, matched to a child named Column plus that number under
        // effect 1; ReadyHandAniStop hides the same child.
        int index = (int)param[0];
        Transform gemAni = _controller.GetSlotEffect(1).Find("Column" + index);
        gemAni.gameObject.SetActive(true);
    }

    void ReadyHandAniStop(object[] param = null)
    {
        int index = (int)param[0];
        Transform gemAni = _controller.GetSlotEffect(1).Find("Column" + index);
        gemAni.gameObject.SetActive(false);
    }

    /// <summary>
    /// Chooses num distinct cells without replacement, so num must not exceed the eligible cells.
    /// With num 0 the list is only cleared and bShowRealCoin keeps its value.
    /// </summary>
    public void SetRandomCoinOnSymbol(int num)
    {
        coinList.Clear();
        if (num == 0)
        {
            return;
        }
        bShowRealCoin = false;
        coinShowCount = 0;
        List<int> randNum = new List<int>();

        // Only cells whose slot value is not 1 are eligible; entries are stored 1-based to match
        // coinList.
        for (int i = 0; i < 15; i++)
        {
            if ((int)_baseState.GameRunData["slot"][i] != 1)
            {
                randNum.Add(i + 1);
            }
        }

        for (int i = 0; i < num; i++)
        {
            int rInt = RandomEx.GetInt(0, randNum.Count);
            coinList.Add(randNum[rInt]);
            randNum.RemoveAt(rInt);
        }
    }


    /// <summary>
    /// Called per stopping reel with its 1-based column; for row r the coin id is r * 5 + reelIndex
    /// and the symbol index one less, e.g. reel 2 row 1 gives id 7 and symbol 6. Coins appear
    /// before the base bounce runs.
    /// </summary>
    protected override IEnumerator ReelAniEndToRunBeforBounce(int reelIndex)
    {
        for (int i = 0; i < RollerRowNum; i++)
        {
            var index = i * RollerColumnNum + reelIndex;
            if (coinList.Contains(index))
            {
                GameObject symbol = GetMcSymbol(i * RollerColumnNum + reelIndex - 1);
                SymbolType55 mcSymbol = symbol.GetComponent<SymbolType55>();
                mcSymbol.coinObj.SetActive(true);
            }
        }
        yield return CoroutineV2.Single(base.ReelAniEndToRunBeforBounce(reelIndex)).Start();
    }

    /// <summary>
    /// Adds the coins to nowCollectNum at once, then plays them column by column, top to bottom,
    /// 0.1 s apart. Each animator is toggled off and on to restart before playing the state named
    /// after the cell id. After the last coin, afterTopCoinAni starts without being awaited.
    /// </summary>
    public IEnumerator ShowCoinAni()
    {
        nowCollectNum += coinList.Count;
        int count = 0;
        if (coinList.Count != 0)
            SlotController.SlotSoundPool.Play(55131);
        for (int c = 0; c < RollerColumnNum; c++)
        {
            for (int r = 0; r < RollerRowNum; r++)
            {
                var index = r * 5 + c + 1;
                if (coinList.Contains(index))
                {
                    coinAnis[index - 1].gameObject.SetActive(false);
                    coinAnis[index - 1].gameObject.SetActive(true);
                    coinAnis[index - 1].Play(index.ToString());
                    GameObject symbol = GetMcSymbol(index - 1);
                    SymbolType55 mcSymbol = symbol.GetComponent<SymbolType55>();
                    mcSymbol.coinObj.SetActive(false);
                    yield return CoroutineV2.WaitTime(.1f).Start(this);
                    count++;
                    if (count == coinList.Count)
                    {
                        CoroutineV2.Single(afterTopCoinAni()).Start();
                    }
                }

            }
        }

    }

    /// <summary>
    /// Waits one second for coins to reach the bar, replays effect 19 and the bar flash, then shows
    /// nowCollectNum and lets token updates drive the bar again.
    /// </summary>
    private IEnumerator afterTopCoinAni()
    {
        yield return CoroutineV2.WaitTime(1f).Start(this);
        _controller.GetSlotEffect(19).GetChild(0).gameObject.SetActive(false);
        _controller.GetSlotEffect(19).GetChild(0).gameObject.SetActive(true);
        topCoinBarAni.SetActive(false);
        topCoinBarAni.SetActive(true);
        SetTopCollect(nowCollectNum);
        bShowRealCoin = true;
    }

    /// <summary>
    /// Sets bShake when the round has bonus data or the win-to-total-bet ratio reaches setting
    /// 1202, and a roll from RandomEx.GetInt(0, 100) is at least setting 1201. Example: a win of
    /// 500 on a total bet of 50 gives mult 10.
    /// </summary>
    public void CheckSpecialAni()
    {
        double winCoin = 0;
        foreach (var item in _baseState.ResourceList)
        {
            if (item.ResourceType == ResourceItemType.Money)
            {
                winCoin += ((MoneyItem)item).Count;
            }
        }
        double mult = winCoin / this.CommonData.GetTotalBet(_setting.ID);    // 看看倍率如何


        //依bet去看此局倍率多少用這個調整特效(篩子亂舞)
        bShake = false;
        if (_baseState.GameRunData["bonus"] != null || mult >= CSSettingsV3.Slot055.Fixed[1202].CValue)
        {

            var result = RandomEx.GetInt(0, 100);
            if (result >= CSSettingsV3.Slot055.Fixed[1201].CValue)
            {
                SlotController.SlotSoundPool.Play(55136);
                bShake = true;
            }
        }
        // Resetting timeCount makes Update wait one second before the shake starts.
        timeCount = 0;
    }

    public void OpenCollectPage(bool bPlayAni = false)
    {
        CoroutineV2.Single(OpenCollectPageAfterBonus(bPlayAni)).Start();
    }

    private IEnumerator OpenCollectPageAfterBonus(bool bPlayAni)
    {
        // When animated, waits until bPlayBonus is cleared so the intro does not play over a
        // bonus.
        while (bPlayAni && bPlayBonus)
            yield return null;

        if (!bAutoOpenCollect)
            yield return CoroutineV2.Single(CollectPage(bPlayAni)).Start();
    }

    /// <summary>
    /// The animated path shows effect 12 child 1 for 2 s, restarts child 0 and waits 2.5 s, hides
    /// child 1, then awaits the collect view; both flags are restored only after it returns.
    /// </summary>
    private IEnumerator CollectPage(bool bPlayAni = false)
    {
        if (!bPlayCollectAni)
            yield break;

        if (bPlayAni)
        {
            bAutoOpenCollect = true;
            _controller.GetSlotEffect(12).GetChild(1).gameObject.SetActive(true);
            yield return CoroutineV2.WaitTime(2f).Start();
            bPlayCollectAni = false;
            SlotController.SlotSoundPool.Play(55133);
            _controller.GetSlotEffect(12).GetChild(0).gameObject.SetActive(false);
            _controller.GetSlotEffect(12).GetChild(0).gameObject.SetActive(true);
            yield return CoroutineV2.WaitTime(2.5f).Start();
            _controller.GetSlotEffect(12).GetChild(1).gameObject.SetActive(false);
            yield return CoroutineV2.Single(_controller.ShowCollect(TokenUseType[0])).Start(this);
            bPlayCollectAni = true;
            bAutoOpenCollect = false;
        }
        else
        {
            yield return CoroutineV2.Single(_controller.ShowCollect(TokenUseType[0])).Start(this);
        }
    }

    /// <summary>
    /// The remaining count shown is clamped at 0. A collect page with animation opens only when
    /// bShow is set, the bar is full and no coin animation is pending.
    /// </summary>
    public void SetTopCollect(int num, bool bShow = false)
    {
        maxCollectNum = CSSettingsV3.Collect002.Collect[nowCollectLevel + 1].Tokens;
        if (topCollectNumText)
        {
            int collect = maxCollectNum - num;
            if (collect < 0)
            {
                collect = 0;
            }

            topCollectNumText.text = collect.ToString();
        }

        // Integer percentage: with a target of 50 and num 12, showNum is 24 and icons 0–23 show.
        int showNum = num * 100 / maxCollectNum;
        for (int i = 0; i < 100; i++)
        {
            if (topCoinObjs[i] != null)
                topCoinObjs[i].SetActive(i < showNum);
        }

        if (showNum >= 100 && bShowRealCoin)
        {
            if (bShow)
                OpenCollectPage(true);
        }
    }

    public void SetMainAniShow(bool bShow = true)
    {
        collectAniObj.SetActive(bShow);
        coinAniObj.SetActive(bShow);
    }

    // 更新用戶token資訊
    private void CheckTokenInfo(object[] param)
    {
        // param[0] is the token type and param[1] its count as a long; a type missing from
        // TokenNumByType makes the indexer throw KeyNotFoundException.
        int tokenType = (int)param[0];
        long num = (long)param[1];

        // Only a changed count is applied; a count of 0 reloads level data. While coins are in
        // flight the bar waits for afterTopCoinAni, which then shows this newer value.
        if (num != TokenNumByType[tokenType])
        {
            TokenNumByType[tokenType] = num;
            nowCollectNum = (int)num;
            if (nowCollectNum == 0)
            {
                CheckCollectLevel();
            }

            if (bShowRealCoin)
            {
                SetTopCollect(nowCollectNum);
            }
        }
    }

    /// <summary>
    /// Opens the animated collect page, with one-second pauses around it, once the count has
    /// reached the target set by the last SetTopCollect.
    /// </summary>
    public IEnumerator CheckCollect()
    {
        if (maxCollectNum <= nowCollectNum)
        {
            yield return CoroutineV2.WaitTime(1f).Start();
            yield return CoroutineV2.Single(CollectPage(true)).Start();
            yield return CoroutineV2.WaitTime(1f).Start();
        }
    }

    /// <summary>
    /// Returns the special bet for the player's tier, cached in nowSpBet. The scan starts at index
    /// 1, stops at the first tier whose BetUnlock exceeds the player level, stores that unlock and
    /// steps back one. Example: unlocks 5, 10, 20 at indexes 1–3 and level 12 stop at index 3,
    /// store 20 and use BetSetting[2].
    /// </summary>
    private int GetCollectPlayerLevel()
    {
        var playerLevel = GameDatasManager.Get<UserData>().Level;
        if (playerLevel > nextCollectPlayerLevel)
        {
            int betIndex = 1;
            for (; betIndex < CSSettingsV3.Level.LevelBet.Count; betIndex++)
            {
                if (playerLevel < CSSettingsV3.Level.LevelBet[betIndex].BetUnlock)
                {
                    nextCollectPlayerLevel = CSSettingsV3.Level.LevelBet[betIndex].BetUnlock;
                    betIndex -= 1;
                    break;
                }
            }
            nowSpBet = CSSettingsV3.Slot055.BetSetting[betIndex].BetSpecail;
        }
        return nowSpBet;
    }

    private bool BoolShowCollect()
    {
        // Collect is active when the slot 55 bet level is at least the tier's special bet.
        return GameDatasManager.Get<SlotData>().GetBetLevel(55) >= GetCollectPlayerLevel();
    }

    public override void BetClickEvent()
    {
        CoroutineV2.Single(setTopAni()).Start();

    }

    /// <summary>
    /// Shows the lock overlay when collect is inactive; otherwise shows the meter and flashes
    /// effect 5 for 1.4 s.
    /// </summary>
    public IEnumerator setTopAni()
    {
        bool bCollect = BoolShowCollect();
        unLockAni.SetActive(!bCollect);
        _controller.GetSlotEffect(5).GetChild(0).gameObject.SetActive(bCollect);
        topCoinObjParent.SetActive(bCollect);
        if (bCollect)
        {
            yield return CoroutineV2.WaitTime(1.4f).Start();
            _controller.GetSlotEffect(5).GetChild(0).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Each entry under c for token type 2 is keyed by level and maps slot keys 0–8 to values; a
    /// key outside that range throws IndexOutOfRangeException. A later level with any zero value
    /// overrides an earlier one, else the level stays 0. The token count is then re-read from
    /// UserData.
    /// </summary>
    public void CheckCollectLevel()
    {
        var collectData = CommonData.SlotInData["c"];
        int tokenType = TokenUseType[0];

        nowCollectLevel = 0;

        if (CommonData.SlotInData["c"] != null && CommonData.SlotInData["c"][tokenType] != null)
        {
            foreach (var item in collectData[tokenType])
            {
                int[] tokenArray = new int[9];
                foreach (var token in item.Value)
                {
                    tokenArray[int.Parse(token.Key)] = (int)token.Value;
                    if ((int)token.Value == 0)
                    {
                        nowCollectLevel = int.Parse(item.Key);
                    }
                }
                if (!ListTokenByType.ContainsKey(int.Parse(item.Key)))
                {
                    ListTokenByType.Add(int.Parse(item.Key), tokenArray);
                }
                else
                {
                    ListTokenByType[int.Parse(item.Key)] = tokenArray;
                }
            }
        }

        TokenNumByType[tokenType] = GameDatasManager.Get<UserData>().GetCollectToken(tokenType);
        nowCollectNum = (int)TokenNumByType[tokenType];

    }

    /// <summary>
    /// While true, the three stop timings below add shakeAniTime (4 s) and Update runs the shake.
    /// </summary>
    private bool bShake = false;
    private double timeCount;
    private float shakeAniTime = 4;
    public override float CanClickStop
    {
        get { return bShake ? base.CanClickStop + shakeAniTime : base.CanClickStop; }
    }

    public override float CanStopRunTime
    {
        get { return bShake ? base.CanStopRunTime + shakeAniTime : base.CanStopRunTime; }
    }

    public override float TurboStopTime
    {
        get { return bShake ? base.TurboStopTime + shakeAniTime : base.TurboStopTime; }
    }

    /// <summary>
    /// Records the rest pose the shake returns to; a positive fCycleCount overrides cycleCount, so
    /// the defaults give 10 cycles of 0.2 s rather than 6.
    /// </summary>
    void OnEnable()
    {
        currentTime = 0;
        curCycle = 0;

        curPositonShake = positionShake;
        curAngleShake = angleShake;

        myTransform = transform;
        startPosition = myTransform.localPosition;
        startAngles = myTransform.localEulerAngles;

        if (fCycleCount > 0)
            cycleCount = Mathf.RoundToInt(fCycleCount);
    }

    public float cycleTime = .2f;
    public int cycleCount = 6;

    public Vector3 positionShake = new Vector3(.05f, .05f, .05f), angleShake = new Vector3(1, 1, 1);
    public bool fixShake = true;
    public bool bothDir = true;
    public float fCycleCount = 10;

    public bool unscaleTime = false;
    public bool autoDisable = true;

    float currentTime = 0;
    int curCycle = 0;

    Vector3 curPositonShake;
    Vector3 curAngleShake;
    float curFovShake;

    Vector3 startPosition;
    Vector3 startAngles;

    Transform myTransform;

    // Update is called once per frame
    void Update()
    {
        // For the first second it only accumulates timeCount; after that effect 7 stays on until
        // the cycles run out, then autoDisable clears bShake, hides the effect and restores the
        // pose.
        if (!bShake)
            return;

        if (timeCount >= 1)
        {
            _controller.GetSlotEffect(7).GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            timeCount += Time.deltaTime;
            return;
        }

        if (curCycle >= cycleCount)
        {
            if (autoDisable)
            {
                bShake = false;
                _controller.GetSlotEffect(7).GetChild(0).gameObject.SetActive(false);
                ReSet();
            }
            return;
        }

        var delta = unscaleTime ? Time.unscaledDeltaTime : Time.deltaTime;

        currentTime += delta;

        // Each whole cycleTime advances one cycle, and on the last one the pose is restored. With
        // fixShake off, amplitude falls linearly: cycle 3 of 10 uses 0.7 of the full shake.
        while (currentTime >= cycleTime)
        {
            currentTime -= cycleTime;
            curCycle++;

            if (curCycle >= cycleCount)
            {
                myTransform.localPosition = startPosition;
                myTransform.localEulerAngles = startAngles;

                return;
            }

            if (!fixShake)
            {
                if (positionShake != Vector3.zero)
                    curPositonShake = (cycleCount - curCycle) * positionShake / cycleCount;

                if (angleShake != Vector3.zero)
                    curAngleShake = (cycleCount - curCycle) * angleShake / cycleCount;
            }
        }

        if (curCycle < cycleCount)
        {
            // bothDir gives a full sine wave per cycle, swinging both ways; otherwise a half wave
            // that stays on the positive side.
            var value = Mathf.Sin((bothDir ? 2 : 1) * Mathf.PI * currentTime / cycleTime);

            if (positionShake != Vector3.zero)
            {
                myTransform.localPosition = startPosition + curPositonShake * value;
            }

            if (angleShake != Vector3.zero)
            {
                myTransform.localEulerAngles = startAngles + curAngleShake * value;
            }
        }
    }

    /// <summary>
    /// Takes effect only while not shaking, so it cannot cut a running shake short.
    /// </summary>
    public void ReSet()
    {
        if (!bShake)
        {
            currentTime = 0;
            curCycle = 0;

            curPositonShake = positionShake;
            curAngleShake = angleShake;

            myTransform.localPosition = startPosition;
            myTransform.localEulerAngles = startAngles;

            if (fCycleCount > 0)
                cycleCount = Mathf.RoundToInt(fCycleCount);
        }
    }
}
