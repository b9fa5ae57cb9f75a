/*
 * Runs a bonus round in which a light steps around a ring of BonusSymbol_14 items and stops on
 * indices sent by the server, one stop for each entry in the bonus data. ImplementInitial attaches
 * the effect objects, ImplementReadyShow stores the bonus data and resets the UI, and
 * ImplementShow starts BonusGameProcess, which loops over the entries. Each spin waits for the
 * spin button or a timeout, runs UpdateRunning to the target index and shows the win, and the
 * early spins mark symbol states through SetSymbolResult. After the last entry the round checks
 * for a big win, shows the end UI and closes after the leave animation.
 */
using Common.Settings;
using DG.Tweening;
using HeavyDutyInspector;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SlotBonusGame_14 : BaseSlotBonusGame
{
    /// <summary>
    /// Fixed config ids read per symbol in Init: symbol i uses id 1003 + i, so 11 symbols span 1003
    /// to 1013.
    /// </summary>
    private const int RATE_FORM_START_ID = 1003;
    private const int RATE_FORM_END_ID = 1013;
    /// <summary>
    /// Used both as the number of full laps added in UpdateRunning and as the bound that limits
    /// SetSymbolResult to spins 1 and 2.
    /// </summary>
    private const int RUN_TURNS = 3;
    /// <summary>
    /// Base delay in seconds between two light steps.
    /// </summary>
    private const float RUN_EACH_SYMBOL_SECS = 0.05f;
    /// <summary>
    /// Range passed to RandomEx.GetInt to pick how many final steps run slowed down.
    /// </summary>
    private int[] _slowSteps = { 4, 8 };

    [Comment("線的獲獎金額文字", CommentType.Info)]
    public Text LineMoneyText;
    [Comment("旋轉按鈕", CommentType.Info)]
    public Button BtnSpin;
    [Comment("次數", CommentType.Info)]
    public Text RemainSpinTxt;
    [Comment("總得分", CommentType.Info)]
    public Text TotalWinTxt;
    [Comment("文字灰色材質", CommentType.Info)]
    public Material GrayFontMat;
    [Comment("跑燈特效", CommentType.Info)]
    public GameObject RunningEffect;
    [Comment("倍率圖標", CommentType.Info)]
    public List<BonusSymbol_14> _symbolList;
    [Comment("掛特效用", CommentType.Info)]
    public GameObject EffectContent;

    /// <summary>
    /// Set by the spin button or by the auto-start timer; BonusGameProcess waits on it and clears
    /// it after each spin.
    /// </summary>
    private bool _isStart { get; set; }
    /// <summary>
    /// Holds one entry per spin: index 0 of an entry is the target symbol index and index 1 is its
    /// win amount.
    /// </summary>
    private Json BonusRunData { get; set; }
    /// <summary>
    /// Persists between spins, so each run starts where the previous one stopped.
    /// </summary>
    private int _currentRunningIndex; //岡類滾動的Index
    /// <summary>
    /// Running total shown in TotalWinTxt, kept apart from _thisState.BonusGameTotalWin, which is
    /// filled before any spin.
    /// </summary>
    private long _currentWinMoney { get; set; }
    /// <summary>
    /// Running-light effect taken from the controller; it stays hidden until the first spin starts.
    /// </summary>
    private Transform animObj = null;

    protected override void ImplementInitial(object[] initData)
    {
        base.ImplementInitial(initData);        

        _symbolList.ForEach(symbol => { symbol.InitMember(); });

        animObj = _controller.GetSlotEffect(4);        

        // The effect is reparented under RunningEffect with all its children enabled, and then the
        // whole object is hidden until a spin starts.
        if (animObj != null)
        {
            animObj.SetParent(RunningEffect.transform);
            animObj.transform.SetSiblingIndex(RunningEffect.transform.GetSiblingIndex() + 1);
            foreach (Transform child in animObj.transform )
            {
                child.gameObject.SetActive(true);
            }
        }            

        animObj.gameObject.SetActive(false);


        // The fixed count of 11 needs _symbolList to hold at least 11 items. Symbol i gets a glow
        // under "levellight" and the level effect named i+1 under "Effect".
        for (int i = 0; i < 11; i++)
        {           
            UnityEngine.GameObject l_SymbolLightObj1 = _controller.GetSlotEffect(5).GetChild(0).gameObject; //上方發光        
            _symbolList[i].gameObject.transform.Find("levellight").gameObject.ExAddChild(l_SymbolLightObj1);

            string l_Num = (i+1).ToString();
            {
                UnityEngine.GameObject l_SymbolLightObj2 = _controller.GetSlotEffect(6).Find(l_Num).GetChild(0).gameObject;//等級特效
                _symbolList[i].gameObject.transform.Find("Effect").gameObject.ExAddChild(l_SymbolLightObj2);
            }

        }

        UnityEngine.GameObject l_Look = _controller.GetSlotEffect(7).gameObject;//看盤面特效
        EffectContent.ExAddChild(l_Look);//掛特效

        LineMoneyText.transform.parent.gameObject.SetActive(true);
    }

    protected override IEnumerator ImplementReadyShow(object[] showData) // => showData = [transfer.bonus, binging]
    {     
        // A null showData leaves the previous data and UI untouched.
        if (showData.ExIsNull()) yield break;
        SetBounsData(showData);
        //播入場動畫
        Init();
    }

    /// <summary>
    /// BonusGameProcess is started without waiting, so this step ends at once while the bonus flow
    /// keeps running.
    /// </summary>
    protected override IEnumerator ImplementShow()
    {
        // 播放入場動畫後
        // 開始 flow
        CoroutineV2.Single(BonusGameProcess()).Start(this);
        SlotController.SlotSoundPool.Play(14404);
        yield break;
    }

    private void SetBounsData(object[] showData)
    {
        BonusRunData = (Json)showData[0];
        // OneSpinWinMoney starts at the first entry's win. The total is summed over all entries
        // before any spin runs and is added onto the existing BonusGameTotalWin instead of
        // replacing it.
        _thisState.OneSpinWinMoney = BonusRunData[0].Values[1].LongValue;
        foreach (Json d in BonusRunData.Values)
        {
            _thisState.BonusGameTotalWin += d[1].LongValue;
        }
    }

    private void Init()
    {
        LineMoneyText.gameObject.SetActive(false);
        // Remaining spins start at the number of entries.
        RemainSpinTxt.text = BonusRunData.Values.Length.ToString();
        TotalWinTxt.text = "0";
        SetGrayButton(false);
        _currentWinMoney = 0;
        _currentRunningIndex = 0;
        _isStart = false;

        for (int i = 0, count = _symbolList.Count; i < count; i++)
        {
            // Each symbol's rate comes from fixed config id 1003 + i and is cast to int for
            // InitUI.
            var speicalRange = CSSettingsV3.SlotFixedBvalue(_setting.ID, RATE_FORM_START_ID + i);
            _symbolList[i].InitUI((int)speicalRange, i);
            CoroutineV2.Single(
            _symbolList[i].SetStaus(BonusSymbol_14.Enum_SymbolStatus.None)).Start(this);
        }
    }

    public void OnClickSpinButton()
    {
        // 綁到外部按鈕上，按下之後就切換成開始轉動
        if (!_isStart)
            _isStart = true;
    }

    private IEnumerator BonusGameProcess()
    {
        int spinCount = 1; //第幾轉
        foreach (Json data in BonusRunData.Values)
        {
            // Auto-start timer: it fires after 5 s before the first spin and after 1 s before
            // later ones. A click that comes first ends the wait, and the timer is then stopped.
            var haveUserCommend = CoroutineV2.Action(() => { _isStart = true; }
            , (spinCount == 1 ? 5f : 1f));//5秒

            CoroutineV2.StartCoroutine(haveUserCommend);

            while (!_isStart) yield return null;
            CoroutineV2.StopCoroutine(haveUserCommend);

            // After the first spin starts the button is grayed out, so later spins start from the
            // 1 s timer.
            if (spinCount == 1)
            {
                SetGrayButton(true);
            }

            // Example: with 3 entries the text shows 2 during the first spin and 0 during the
            // last.
            RemainSpinTxt.text = (BonusRunData.Values.Length - spinCount).ToString();
            animObj.gameObject.SetActive(true);
            _symbolList[_currentRunningIndex].LitUpPizza(true);
            RunningEffect.SetActive(true);

            // The slow-down length is drawn again for each spin from _slowSteps.
            int slowStep = RandomEx.GetInt(_slowSteps[0], _slowSteps[1]); // 決定減速的區間
            yield return CoroutineV2.Single(UpdateRunning(data[0].IntValue, slowStep)).Start(this); //帶入目標Id與減速步數
            yield return CoroutineV2.WaitTime(0.5f).Start(); //延遲0.5秒

            //停下來之後播放音效
            SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.AllLineWin));
            RunningEffect.SetActive(false);

            _thisState.OneSpinWinMoney = data[1].LongValue;
            _currentWinMoney += data[1].LongValue;
            LineMoneyText.text = NumberExtension.ExFormatNumberWithComma(_thisState.OneSpinWinMoney);
            LineMoneyText.gameObject.SetActive(true);
            TotalWinTxt.text = NumberExtension.ExFormatNumberWithComma(_currentWinMoney);
            //更新總派彩

            yield return CoroutineV2.WaitTime(1f).Start(); //顯示得分1秒                

            // Only spins 1 and 2 mark results, and the light on the stopped symbol is turned off
            // first.
            if (spinCount < RUN_TURNS)
            {
                _symbolList[_currentRunningIndex].LitUpPizza(false);

                yield return CoroutineV2.Single(SetSymbolResult(spinCount, data[0].IntValue)).Start(this); //依次數找出要停的號碼
            }

            yield return CoroutineV2.WaitTime(1.5f).Start();
            spinCount++;
            _isStart = false; //切換回可點擊的狀態
            LineMoneyText.gameObject.SetActive(false);
        }

        // The big-win check and the end UI use the precomputed BonusGameTotalWin, not
        // _currentWinMoney.
        var winType = _controller.checkBigWinType(_thisState.BonusGameTotalWin);
        if (winType != 0)
        { yield return CoroutineV2.Single(_controller.CheckOnBigWin(_thisState.BonusGameTotalWin, _thisState)).Start(this); }


        SlotController.SlotSoundPool.Play(14403); //End排行一開始音效

        yield return CoroutineV2.Single(_controller.ShowEndUI(_thisState.BonusGameTotalWin)).Start(this);

        yield return CoroutineV2.Single(Leave()).Start(this);
    }

    private IEnumerator Leave()
    {
        yield return CoroutineV2.Single(PlayLeaveAnim()).Start(this);
        Close(null);
        // Stops the coroutines started with this component as owner, after the window is closed.
        CoroutineV2.StopCoroutinesBy(this, true);
    }

    private void SetGrayButton(bool yes)
    {
        // Graying disables the button and swaps its label material; null restores the default
        // material.
        BtnSpin.interactable = !yes;
        BtnSpin.GetComponentInChildren<Text>().material = (!yes ? null : GrayFontMat);
    }

    /// <summary>
    /// 馬達滾動效果處理用
    /// </summary>
    /// <param name="goalIndex">目標</param>
    /// <param name="slowStep">要慢下來跑的步數</param>
    /// <returns></returns>
    private IEnumerator UpdateRunning(int goalIndex, int slowStep)
    {
        // Steps needed to land on goalIndex: full laps, plus the distance from the current index
        // around to 0, plus goalIndex. Example with 11 symbols, current 4 and goal 2: 33 + 2 + 7 =
        // 42, and (4 + 42) mod 11 = 2.
        var totalSteps = RUN_TURNS * _symbolList.Count + goalIndex + (_symbolList.Count - _currentRunningIndex) % _symbolList.Count;
        var slowDownSpeed = 1; //前面滾順皆速度，要慢下來，秒數需要增加
        for (int currentStep = 0; currentStep < totalSteps; currentStep++)
        {
            _currentRunningIndex = _currentRunningIndex != _symbolList.Count - 1 ? _currentRunningIndex + 1 : 0;
            // 用加一的方式切換下一個，超過上限時就從頭開始

            SlotController.SlotSoundPool.Play(14405); //輪轉的音效

            _symbolList[_currentRunningIndex].LitUpPizza(true); //決定Index之後播放動畫

            // Turns off the previous symbol, wrapping from index 0 to the last index.
            var lastIndex = _currentRunningIndex != 0 ? _currentRunningIndex - 1 : _symbolList.Count - 1; //最後面一個的位置（依情況）
            _symbolList[lastIndex].LitUpPizza(false);
            // The last slowStep steps wait longer each time, with slowDownSpeed growing 1, 11, 21.
            // With a fixedDeltaTime of 0.02 the delays are 0.07, 0.27 and 0.47 s.
            if (totalSteps - currentStep <= slowStep)
            {
                yield return CoroutineV2.WaitTime(RUN_EACH_SYMBOL_SECS + Time.fixedDeltaTime * slowDownSpeed).Start(); //秒數會越來越長
                slowDownSpeed += 10;
            }
            else //快轉速度
                yield return CoroutineV2.WaitTime(RUN_EACH_SYMBOL_SECS).Start(); //每個符號間的時間
        }

        yield return CoroutineV2.WaitTime(0.5f).Start();
        // After a 0.5 s pause the stopped symbol shows its shield.
        _symbolList[_currentRunningIndex].LitUpShield(true);
    }

    /// <summary>
    /// 設好停下的結果
    /// </summary>
    /// <param name="spinCount">第幾轉</param>
    /// <param name="symbolIndex">顯示的實際symbolIndex(不等於RATE值)</param>
    /// <returns></returns>
    private IEnumerator SetSymbolResult(int spinCount, int symbolIndex)
    {
        // Indices past the end of the symbol list are ignored.
        if (symbolIndex >= _symbolList.Count)//超過轉輪個數
            yield break;

        switch (spinCount)
        {
            case 1://開始
                var firstresult = _symbolList[symbolIndex];
                CoroutineV2.Single(firstresult.SetStaus(BonusSymbol_14.Enum_SymbolStatus.Upgrade1)).Start(this);
                break;
            case 2://不知道第2轉中什麼

                var hasZone = false;
                //設目前該spin的值
                var secondresult = _symbolList[symbolIndex];
                // Second spin: landing on the first spin's symbol upgrades it to Upgrade2. Landing
                // elsewhere marks the new stop Upgrade1, and then the symbols between the two
                // stops are marked as zone, 1.5 s apart.
                if (secondresult.CurrentStatus == BonusSymbol_14.Enum_SymbolStatus.Upgrade1)
                {
                    CoroutineV2.Single(secondresult.SetStaus(BonusSymbol_14.Enum_SymbolStatus.Upgrade2)).Start(this);
                }
                else
                {
                    hasZone = true;
                    CoroutineV2.Single(secondresult.SetStaus(BonusSymbol_14.Enum_SymbolStatus.Upgrade1)).Start(this);
                }

                //目前已經停在指定區間，改設兩個區間間是否有轉到
                int[] zoneIndexAry = null;
                if (hasZone)
                {
                    int firstSpinSymbolIndex = GetSpecifiedTurnsResult(1)[0].IntValue; //用實際的idx，不要做運算
                    zoneIndexAry = GetZoneIndexBetweenTwoSymbol(symbolIndex, firstSpinSymbolIndex);
                    if (zoneIndexAry != null && zoneIndexAry.Length > 0)
                    {
                        foreach (int zoneIndex in zoneIndexAry)
                        {
                            yield return CoroutineV2.WaitTime(1.5f).Start();
                            var areaSymbol = _symbolList[zoneIndex];
                            CoroutineV2.Single(areaSymbol.SetStaus(BonusSymbol_14.Enum_SymbolStatus.IsZone)).Start(this);
                        }
                    }
                }

                break;
            // Spin 3 sets no state, and BonusGameProcess does not call this method for it.
            case 3:
                break;
        }
    }

    private int[] GetZoneIndexBetweenTwoSymbol(int a, int b)
    {
        if (a == b) //同一個位置不需要找中間轉到哪個
            return null;
        int bigger = a > b ? a : b;
        int smaller = a > b ? b : a;
        // The gap counts the symbols strictly between the two indices; adjacent indices give 0 and
        // return null.
        int maxArySize = (bigger - smaller) - 1;
        if (maxArySize == 0) return null;//根本不用轉
        // If the direct gap is longer than half the ring without the two ends, the other way round
        // is taken. The size then becomes Count - 2 - gap, starting after the bigger index and
        // wrapping. Example with 11 symbols, a=1 and b=8: the gap is 6, which is more than 4, so
        // the size is 3 and the indices are 9, 10, 0. With a=2 and b=5 the gap of 2 gives indices
        // 3 and 4.
        var isClockWise = maxArySize > ((_symbolList.Count - 2) / 2); //是否是同一中間區塊
        if (isClockWise)
        {
            maxArySize = _symbolList.Count - 2 - maxArySize; //圖標的個數-2（=頭尾）再-之前的長度：反轉取得
        }
        int[] zoneIdex = new int[maxArySize];
        for (int i = 0, count = zoneIdex.Length; i < count; i++)
        {
            var originIdx = isClockWise ? bigger + i + 1 : smaller + i + 1;//順時針：尾加上偏移，否則：頭加上偏移 
            zoneIdex[i] = originIdx < _symbolList.Count ? originIdx : originIdx % _symbolList.Count;//取餘數防止超出範圍
        }
        return zoneIdex;
    }

    private IEnumerator PlayLeaveAnim()
    {
        string stateName = "Slot14_FedOut";
        Animator leaveAnim = GetComponent<Animator>();
        leaveAnim.SetTrigger(stateName);
        // Waits until the animator enters the leave state, and then until it has played through
        // once (normalizedTime above 1).
        while (!leaveAnim.GetCurrentAnimatorStateInfo(0).IsName(stateName))
            yield return null;
        while (leaveAnim.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1f)
            yield return null;
    }

    /// <summary>
    /// 取得第N轉的資料
    /// </summary>
    /// <param name="turns">第幾輪</param>
    /// <returns></returns>
    private Json GetSpecifiedTurnsResult(int turns)
    {
        // Turns are 1-based; a turn beyond the entry count returns null.
        if (turns > BonusRunData.Values.Length)
        {
            return null;
        }
        return (Json)BonusRunData[turns - 1].Values;
    }
}
