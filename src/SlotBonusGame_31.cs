/*
 * Runs the slot-31 bonus round, in which a light circles a ring of blocks while the bonus reels
 * spin once per server-sent entry in BonusData["m"], paying line and extra rewards as it goes.
 * ImplementReadyShow stores the round data and life count, plays the intro, calls Init, then
 * starts StartBonusGame. StartBonusGame picks a Status from the symbol under each entry's "index"
 * and awaits Spin. Spin sets the shared _status and the closed-block list, sizes the run in
 * CalcLightRunningTime, runs LightRunning (together with the reels unless BonusExtra), plays
 * rewards, updates the total and recurses into BonusExtra spins. Most properties read BonusData
 * through _bonusMCounter, _status and _extraCounter, so those must be set before they are read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.Audio;
using Common.Settings;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using BigWinType = Common.Settings.BigWinType;

public class SlotBonusGame_31 : BaseSlotBonusGame
{
    /// <summary>
    /// Set at the end of Init to the instance being shown.
    /// </summary>
    public static SlotBonusGame_31 Self;
    [HeavyDutyInspector.Comment("Roller", HeavyDutyInspector.CommentType.Info)]
    public BonusRoller_31 BonusRoller;
    public SlotSymbolSource SymbolSource = null;

    [Header("水果盤")]
    [HeavyDutyInspector.Comment("格子", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] Blocks;
    [HeavyDutyInspector.Comment("倍率燈號物件", HeavyDutyInspector.CommentType.Info)]
    public Transform[] MultipleObjs;

    [HeavyDutyInspector.Comment("生命值文字", HeavyDutyInspector.CommentType.Info)]
    public Text LifeTxt;
    [HeavyDutyInspector.Comment("總贏分", HeavyDutyInspector.CommentType.Info)]
    public Text TotalWin;
    [HeavyDutyInspector.Comment("總押注", HeavyDutyInspector.CommentType.Info)]
    public Text TotalBet;

    [HeavyDutyInspector.Comment("跑燈贏分提示", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] RollerPay;
    
    /// <summary>
    /// Current spin phase; set at the start of Spin and read by _lineWin, _maryWin, _targetBlock,
    /// MaryReward and the block-lighting methods.
    /// </summary>
    private Status _status;

    /// <summary>
    /// Index of the current entry in BonusData["m"]; every data property reads through it.
    /// </summary>
    private int _bonusMCounter = 0;

    [Space(20)]
    private const int TOTAL_BLOCK_NUM = 26;

    [SerializeField]
    [HeavyDutyInspector.Comment("一般跑燈黑底Alpha值", HeavyDutyInspector.CommentType.Info)]
    [Range(0, 255)]
    public int BlockBlackAlpha;

    /// <summary>
    /// Block the light rests on between spins; starts at the last block in Init and becomes
    /// _targetBlock when LightRunning ends.
    /// </summary>
    private int _stayBlockIndex;
    /// <summary>
    /// Head at [0] and two tail positions behind it; all three step forward together so the tail
    /// trails the head.
    /// </summary>
    private int[] _lightAndTail;

    /// <summary>
    /// Position in the current entry's mary[1][1] list during BonusExtra spins; StartBonusGame
    /// resets it to -1 and Spin increments it before each extra spin, so the first extra spin reads
    /// element 0.
    /// </summary>
    private int _extraCounter;

    /// <summary>
    /// Life count, shown in LifeTxt and decremented by StayAtExit.
    /// </summary>
    private int _life;

    /// <summary>
    /// Block indexes the light skips; filled only for BonusExtra spins.
    /// </summary>
    private List<int> _closeBlocks;

    /// <summary>
    /// Alpha used for the darkening overlay; always 1.
    /// </summary>
    private float _blockBlackAlpha { get { return 1f; } }

    private Tween _tweenWin;

    /// <summary>
    /// Line pay of the current entry: element 1 of its "line" pair, or 0 when the entry has no
    /// "line" or the spin is BonusExtra.
    /// </summary>
    private double _lineWin
    {
        get
        {
            var lineWin = 0d;
            switch (_status)
            {
                case Status.Bonus:
                case Status.Common:
                case Status.Exit:
                    if (BonusData["m"][_bonusMCounter]["line"] != null)
                    {
                        lineWin = BonusData["m"][_bonusMCounter]["line"][1];
                    }
                    break;
            }
            return lineWin;
        }
    }
    /// <summary>
    /// Extra pay for the current spin, chosen by _status: BonusExtra reads element 2 of the current
    /// extra entry (0 if null), Common reads mary[1][1], Exit reads mary[1][0]; Bonus and entries
    /// without "mary" give 0.
    /// </summary>
    private double _maryWin
    {
        get
        {
            var bonusWin = 0d;
            if (BonusData["m"][_bonusMCounter]["mary"] != null)
            {
                switch (_status)
                {
                    case Status.BonusExtra:
                        bonusWin = BonusData["m"][_bonusMCounter]["mary"][1][1][_extraCounter][2] ?? 0;
                        break;
                    case Status.Common:
                        bonusWin = BonusData["m"][_bonusMCounter]["mary"][1][1];
                        break;
                    case Status.Exit:
                        bonusWin = BonusData["m"][_bonusMCounter]["mary"][1][0];
                        break;
                }
            }
            return bonusWin;
        }
    }
    private double _win { get { return _lineWin + _maryWin; } }
    /// <summary>
    /// Symbol id per block, loaded in SetBlockSymbol; its length sets the ring size used by
    /// GetNextLightPos and CalcLightRunningTime.
    /// </summary>
    private Json _symbols;

    [HeavyDutyInspector.Comment("跑燈速度", HeavyDutyInspector.CommentType.Info)]
    public float Speed;
    [HeavyDutyInspector.Comment("跑燈減速速度", HeavyDutyInspector.CommentType.Info)]
    public float slowerSpeed;
    [HeavyDutyInspector.Comment("最後幾格開始減速", HeavyDutyInspector.CommentType.Info)]
    public int slowerAtLast = 5;
    /// <summary>
    /// Step count captured at the start of LightRunning so each iteration can tell how many steps
    /// have finished.
    /// </summary>
    private int _totalStep;

    /// <summary>
    /// Planned run duration from CalcLightRunningTime; LightRunning subtracts each wait from it.
    /// </summary>
    public float TotalTime;

    /// <summary>
    /// Block the light must stop on: element 0 of the current extra entry in BonusExtra, otherwise
    /// the entry's "index".
    /// </summary>
    private int _targetBlock
    {
        get
        {
            switch (_status)
            {
                case Status.BonusExtra:
                    return BonusData["m"][_bonusMCounter]["mary"][1][1][_extraCounter][0];
                case Status.Bonus:
                case Status.Common:
                case Status.Exit:
                default:
                    return BonusData["m"][_bonusMCounter]["index"];
            }
        }
    }

    // 取得該 Spin 的中獎線
    public Json LineReward
    {
        get
        {
            // Element 0 of "line" is the reward list; an empty Json stands in when "line" is
            // missing so callers can still read Count.
            return BonusData["m"][_bonusMCounter]["line"] != null ? BonusData["m"][_bonusMCounter]["line"][0] : new Json();
        }
    }

    // 取得該 Spin 的 BonusReward
    public Json MaryReward
    {
        get
        {
            // In BonusExtra returns element 1 of the current extra entry (empty if null); in
            // Common returns mary[1][0]; any other status or a missing "mary" gives an empty Json.
            if (BonusData["m"][_bonusMCounter]["mary"] != null)
            {
                switch (_status)
                {
                    case Status.BonusExtra:
                        return BonusData["m"][_bonusMCounter]["mary"][1][1][_extraCounter][1] ?? new Json();
                    case Status.Common:
                        return BonusData["m"][_bonusMCounter]["mary"][1][0];
                }
            }
            return new Json();
        }
    }

    // 取得該 Spin 有中獎的滾輪
    public Json RewardReels
    {
        get
        {
            // Each reel index from the line and extra reward lists sets one bit, so duplicates
            // merge; e.g. lists [0,2] and [2,3] give mask 13 (binary 1101) and the result [0,2,3].
            // Indexes at or beyond RollerColumnNum are dropped by the last loop.
            var reelMask = 0;
            for (var i = 0; i < LineReward.Count; i++)
            {
                reelMask |= (int)Math.Pow(2d, (double)LineReward[i]);
            }
            for (var i = 0; i < MaryReward.Count; i++)
            {
                reelMask |= (int)Math.Pow(2d, (double)MaryReward[i]);
            }
            var reels = new Json();
            for (var i = 0; i < BonusRoller.RollerColumnNum; i++)
            {
                if ((reelMask & (int)Math.Pow(2d, i)) > 0)
                {
                    reels.AddItem((Json)i);
                }
            }
            return reels;
        }
    }

    // 取得滾輪要跑的，該Spin前由Server回傳之情報
    public Json RollerResult => BonusData["m"][_bonusMCounter]["slot"];

    public GameObject LoadingSceneContent = null;
    public Animator LoadingSceneAni = null;
    [HeavyDutyInspector.Comment("各種狀態動態", HeavyDutyInspector.CommentType.Info)]
    public Animator StateAni = null;
    [HeavyDutyInspector.Comment("中獎symbol動畫", HeavyDutyInspector.CommentType.Info)]
    public Dictionary<int, GameObject> RewardAnimatorObjs = new Dictionary<int, GameObject>();
    [HeavyDutyInspector.Comment("提示中獎Symbol動態", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] RewardNoticeObjs = null;
    /// <summary>
    /// Intro and ending effect objects taken from the controller in SetAni.
    /// </summary>
    private Transform StartBonusGameAnim = null;
    private Transform EndBonusGameAnim = null;
    private Animator[] MultipleLightAnis = null;
    private GameObject FireCracker = null;
    public Animator LockReelAni = null;
    public Animator[] RollerPayAni = null;

    /// <summary>
    /// 一次進場一輪
    /// </summary>
    private Json BonusData = new Json();

    private int _MultipleIndex = -1;

    public override void SetData(object[] param)
    {
        // param[0] must be a GameObject with a child named "Symbol" holding a SlotSymbolSource;
        // CloneSymbolEffect reads its effects.
        var obj = (GameObject)param[0];
        SymbolSource = obj.transform.Find("Symbol").GetComponent<SlotSymbolSource>();
    }

    //等待進bonus動畫
    float _waitToNextSpin = 1.5f;

    //沒有進bonus動畫
    float _MissItNextSpin = 0.6f;

    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        // showData[0] is the whole round's data and showData[1] the starting life count.
        BonusData = (Json)showData[0];
        _life = (int)showData[1];
        LifeTxt.text = _life.ToString();
        // The intro uses StartBonusGameAnim, so SetAni (via ImplementInitial) must have run first.
        yield return PlayLoadingSceneAni().Single().Start(this);
        Init();
        // Needs _lightAndTail from Init; at this point it still holds zeros, so block 0 is left as
        // it is.
        AllBlockDark();
        yield return new WaitForSeconds(0.5f);
        // Started without waiting, so this coroutine returns while the round plays on.
        StartBonusGame().Single().Start(this);
    }

    public void Init()
    {
        SetAniDisable();

        _controller.HideMainSlotRoller();

        gameObject.SetActive(true);

        SetBlockSymbol();

        _closeBlocks = new List<int>();

        // The light begins on the last block.
        _stayBlockIndex = Blocks.Length - 1;
        _lightAndTail = new int[3];

        _thisState.BonusGameTotalWin = 0;

        TotalWin.text = _thisState.BonusGameTotalWin.ExFormatNumberWithComma();
        TotalBet.text = (_thisState.CommonData.GetTotalBet(31)).ExFormatNumberWithComma();
        LifeTxt.text = _life.ToString();

        // Reels start in order 1 to 4, each after 0.3 s except the first; StopReel below uses the
        // same staggering.
        BonusRoller.SpinSettingParam.StartReel = new[]
        {
            new ReelRunSetting()
            {
                Order = 1,
                DelayTime = 0.0f,
            },
            new ReelRunSetting()
            {
                Order = 2,
                DelayTime = 0.3f,
            },
            new ReelRunSetting()
            {
                Order = 3,
                DelayTime = 0.3f,
            },
            new ReelRunSetting()
            {
                Order = 4,
                DelayTime = 0.3f,
            }
        };

        BonusRoller.SpinSettingParam.StopReel = new[]
        {
            new ReelRunSetting()
            {
                Order = 1,
                DelayTime = 0.0f,
            },
            new ReelRunSetting()
            {
                Order = 2,
                DelayTime = 0.3f,
            },
            new ReelRunSetting()
            {
                Order = 3,
                DelayTime = 0.3f,
            },
            new ReelRunSetting()
            {
                Order = 4,
                DelayTime = 0.3f,
            }
        };

        // Passes the slot setting to the roller once its start and stop orders are in place.
        BonusRoller.SetData(new object[] { _setting });
        Self = this;
    }

    protected override IEnumerator ImplementShow()
    {
        BonusRoller.gameObject.SetActive(true);
        yield break;
    }

    protected override void ImplementInitial(object[] initData)
    {
        base.ImplementInitial(initData);
        // Fetches the intro and ending effects that ImplementReadyShow and PlayEndAnim rely on.
        SetAni();
    }

    public enum Status
    {
        Bonus = 2,
        BonusExtra = 1002,
        Common = 4,
        Exit = 14,
    }

    // 決定蒸發、移動、彈跳（決定輸贏）
    IEnumerator StartBonusGame()
    {

        for (int i = 0; i < BonusData["m"].Count; ++i)
        {
            _bonusMCounter = i;
            Status status;
            // The symbol id under the entry's stop block picks the status: 1 is Bonus, 10 is Exit,
            // any other id is Common.
            switch ((int)_symbols[(int)BonusData["m"][_bonusMCounter]["index"]])
            {
                case 1:
                    status = Status.Bonus;
                    break;
                case 10:
                    status = Status.Exit;
                    break;
                default:
                    status = Status.Common;
                    break;
            }
            // Hands this entry's "slot" data to the roller before spinning.
            BonusRoller.SetRollerResult(RollerResult);
            _extraCounter = -1;
            // A Bonus entry whose extra list has no element holding more than one item is skipped
            // with no spin at all.
            if (status == Status.Bonus && !WinInBonusExtraState())
            {
                DebugEx.Log("Bonus加碼沒有中獎，直接跳過。");
                continue; 
            }
            yield return Spin(status).Single().Start(this);
        }
        // After the last entry, a 2 s pause, then the head's goal marker is hidden before the
        // ending.
        yield return new WaitForSeconds(2f);
        Blocks[_lightAndTail[0]].transform.Find("goal").gameObject.SetActive(false);
        Congratulations();
    }

    // 判斷有沒有進入額外玩法
    bool WinInBonusExtraState()
    {
        // True when any element of mary[1][1] has more than one item; an empty list returns false.
        var maryRewardList = BonusData["m"][_bonusMCounter]["mary"][1][1];
        for (var i = 0; i < maryRewardList.Values.Length; i++)
        {
            if (maryRewardList[i].Count > 1)
            {
                return true;
            }
        }
        return false;
    }

    IEnumerator Spin(Status status)
    {
        _status = status;
        // Closed blocks must be set before the run is sized, since step counting skips them.
        UpdateCloseBlock();
        CalcLightRunningTime();

        // BonusExtra spins move only the light; other spins run the light and reels in parallel
        // and wait for both.
        if (_status == Status.BonusExtra)
            yield return LightRunning().Single().Start(this);
        else
            yield return CoroutineV2.Parallel(LightRunning(), BonusRoller.Spin()).Start(this);

        bool lineRewardPlay = false;
        bool maryRewardPlay = false;
        if (_status != Status.BonusExtra)
        {
            // 跑獎勵線動畫
            lineRewardPlay = BonusRoller.RewardPlay(LineReward);
            if (lineRewardPlay)
            {
                // 獎勵線動畫
                yield return CoroutineV2.WaitTime(BonusRoller.AniTime).Start(this);
                BonusRoller.RemoveAllSymbolAnimation();
                RemoveAllSymbolAnimation();
                yield return UpdateTotalWin(_lineWin).Single().Start(this);
            }
        }

        // 跑額外獎勵動畫
        if (_status != Status.Bonus && _status != Status.Exit)
        {
            // 額外獎勵動畫
            maryRewardPlay = BonusRoller.RewardPlay(MaryReward) && BlockRewardPlay();
            if (maryRewardPlay)
            {
                // The symbol id under the target, cast to SymbolType, chooses which notice object
                // PlayRewardNotice blinks.
                var rewardId = (MainState_31.SymbolType)(int)_symbols[_targetBlock];
                yield return PlayRewardNotice(rewardId).Single().Start(this);
                BonusRoller.RemoveAllSymbolAnimation();
                RemoveAllSymbolAnimation();
                yield return UpdateTotalWin(_maryWin).Single().Start(this);
            }
        }
        else
        {
            // 停在 bonus 及停在下轉幸運格的狀態
            switch ((int)_symbols[_targetBlock])
            {
                case 1:
                    yield return StayAtBonus().Single().Start(this);
                    break;
                case 10:
                    yield return StayAtExit().Single().Start(this);
                    break;
            }
        }
        // 跑玩額外獎勵後，重開
        if (!lineRewardPlay && !maryRewardPlay)
        {
            if (_status == Status.Common)
            {
                yield return new WaitForSeconds(_MissItNextSpin);
            }
            else
            {
                yield return new WaitForSeconds(_waitToNextSpin);
            }
        }

        // 進入 Bonus 時的額外玩法
        if (_status == Status.Bonus || _status == Status.BonusExtra)
        {
            var bonusExtraDatas = BonusData["m"][_bonusMCounter]["mary"][1][1];
            if (bonusExtraDatas != null && bonusExtraDatas.Count > 0)
            {
                _extraCounter++;
                if (_extraCounter < (int)Common.Settings.CSSettingsV3.Slot031.Fixed[1016].BValue)
                {
                    yield return Spin(Status.BonusExtra).Single().Start(this);
                }
                else
                {
                    SetExtraTimeTx((int)Common.Settings.CSSettingsV3.Slot031.Fixed[1016].BValue);
                }
            }
        }
    }

    private void SetExtraTimeTx(int timeNum)
    {
    }

    IEnumerator UpdateTotalWin(double win)
    {
        // The controller's big-win check runs on this win before it is added to the total.
        yield return _controller.CheckOnBigWin(win, _thisState);
        _thisState.BonusGameTotalWin += win;
        var money = _thisState.BonusGameTotalWin;
        var diff = win; // win掛在TweenStop中，所以要用這個來記住剛剛那次轉動所贏的數
        // Killing the previous tween stops it from writing an older value into TotalWin.
        _tweenWin?.Kill();
        // Counts the text up from the old total to the new one over 0.5 s; e.g. a win of 30
        // bringing the total to 100 runs from 70 to 100.
        _tweenWin = DOTween.To(()=> money - diff,
                x=>TotalWin.text = x.ExFormatNumberWithComma(), money,0.5f)
            .SetAutoKill(false);
        // Big wins get an extra 1 s pause.
        if (_controller.checkBigWinType(win)!=BigWinType.None)
            yield return CoroutineV2.WaitTime(1f).Start(this);
    }

    // 結束 Bonus Game 前的恭喜動畫
    void Congratulations()
    {
        // Shows the main reels again and runs the ending for the duration PlayEndAnim returns,
        // then calls EndBonusGame.
        _controller.ShowMainSlotRoller();
        TimerEx.Count(this, PlayEndAnim()).OnCompleted(EndBonusGame).Start(0);
    }

    float PlayEndAnim()
    {
        // Copies the final TotalWin text into the ending panel's "Text" child, found two levels
        // down.
        EndBonusGameAnim.GetChild(0).GetChild(0).Find("Text").GetComponent<Text>().text = TotalWin.text;
        EndBonusGameAnim.gameObject.SetActive(true);
        SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.BonusEnd));
        // The 2 s returned here is how long the timer waits before EndBonusGame.
        return 2f;
    }

    void EndBonusGame(float obj)
    {
        EndBonusGameAnim.gameObject.SetActive(false);

        // Hides this object, then closes the bonus game.
        gameObject.SetActive(false);

        Close(null);
    }

    /// <summary>
    /// Remaining steps of the current light run; CalcLightRunningTime sets it and LightRunning
    /// counts it down to 0.
    /// </summary>
    public int Step { get; private set; }
    #region 跑燈運算

    void SetBlockSymbol()
    {
        // Symbol list of wheel 201 from the slot settings; indexes into it are used as indexes
        // into Blocks throughout.
        _symbols = CSSettingsV3.Slot031.WheelClient[201].SymbolList;
    }

    /// <summary>
    /// Block 0 shows its "mask" child, every other block its "symbol" child; out-of-range indexes
    /// give null.
    /// </summary>
    GameObject GetSymbol(int index)
    {
        if (index < 0 || index >= Blocks.Length)
            return null;
        if (index == 0) // 最後一格
            return Blocks[index].transform.Find("mask").gameObject;
        else
            return Blocks[index].transform.Find("symbol").gameObject;
    }

    /// <summary>
    /// The block's "Image" child is the overlay whose alpha darkens or lights it; null when out of
    /// range.
    /// </summary>
    Image GetBlack(int index)
    {
        if (index < 0 || index >= Blocks.Length)
            return null;
        return Blocks[index].transform.Find("Image").gameObject.GetComponent<Image>();
    }

    /// <summary>
    /// Resets the skip list each spin; only BonusExtra replaces it with CloseInBonus, so other
    /// spins see an empty list.
    /// </summary>
    void UpdateCloseBlock()
    {
        if (_closeBlocks != null)
            _closeBlocks.Clear();
        switch (_status)
        {
            case Status.BonusExtra:
                _closeBlocks = CloseInBonus();
                break;
            case Status.Common:
                break;
        }
    }

    //由公用資料決定 Bonus Extra，所以 串列的字串一定是 Int
    List<int> CloseInBonus()
    {
        // Reads mary[1][0] of the current entry as block indexes, casting each element to int.
        var list = new List<int>();
        foreach (Json element in BonusData["m"][_bonusMCounter]["mary"][1][0].Values) //取得公用資料第一輪，不會發生單獨bonus狀態
        {
            int item = (int)element;
            list.Add(item);
        }
        return list;
    }

    //提供協成
    public void CalcLightRunningTime()
    {
        // Number of full laps added to every run.
        var MIN_RUN_BLOCK_COUNT = 3; // 每次動至少要超過幾格
        // A target of -1 leaves Step and TotalTime unchanged.
        if (_targetBlock == -1)
            return;
        Step = 0;
        // If the resting block is now closed, the light first moves to the next open block and the
        // old head's goal marker is hidden.
        if (_closeBlocks.Contains(_stayBlockIndex))
        {
            GetNextLightPos(ref _stayBlockIndex, true);
            Blocks[_lightAndTail[0]].transform.Find("goal").gameObject.SetActive(false);
        }
        BeforeLightRunning();
        var iter = _stayBlockIndex;
        // Counts forward moves over open blocks from the resting block to the target; e.g. resting
        // on 25 with target 3 and nothing closed gives 4 steps (0, 1, 2, 3).
        while (iter != _targetBlock)
        {
            GetNextLightPos(ref iter, true);
            Step += 1;
        }
        // Adds three laps of the open blocks; with 26 blocks, 6 closed and a distance of 4, Step
        // becomes 4 + 3 × 20 = 64.
        Step = Math.Max(Step, MIN_RUN_BLOCK_COUNT * (_symbols.Values.Length - _closeBlocks.Count) + Step);


        // Time for the fast steps plus slowerAtLast slow steps; e.g. Step 64 and slowerAtLast 5
        // gives 59 × Speed + 5 × slowerSpeed.
        TotalTime = (Math.Max(0, Step - slowerAtLast) * Speed)
            + (slowerAtLast * slowerSpeed);
    }

    IEnumerator LightRunning()
    {
        // _totalStep - Step is the number of finished steps, passed to UpdateLightAndTail so the
        // tail grows over the first steps.
        _totalStep = Step;
        SlotController.SlotSoundPool.Play(31606);
        while (Step > 0)
        {
            Step -= 1;
            UpdateLightAndTail(_totalStep - Step, Step <= slowerAtLast);
            // Once the remaining count drops to slowerAtLast or below, each step waits slowerSpeed
            // instead of Speed.
            if (Step <= slowerAtLast)
            {
                yield return new WaitForSeconds(slowerSpeed);
                TotalTime -= slowerSpeed;
            }
            else
            {
                yield return new WaitForSeconds(Speed);
                TotalTime -= Speed;
            }
        }
        var wild = 1;
        // After stopping, the tail blocks fade out one by one from the end, leaving the head at
        // index 0 lit; symbol 1 blocks stay lit in BonusExtra.
        for (int i = _lightAndTail.Length - 1; i > 0; --i)    //冗長的grayscale
        {
            if (_symbols[_lightAndTail[i]] != wild || _status != Status.BonusExtra)
            {
                Blocks[_lightAndTail[i]].transform.Find("goal").gameObject.SetActive(false);
                Blocks[_lightAndTail[i]].transform.Find("symbol").gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(slowerSpeed);
        }
        SlotController.SlotSoundPool.Stop(31606);
        // Darkens every block except the head before the next spin.
        AllBlockDark();
        yield return new WaitForSeconds(0.5f);
        // The landing block becomes the start point of the next run.
        _stayBlockIndex = _targetBlock;
    }

    void BeforeLightRunning()
    {
        // The first entry relies on the darkening done in ImplementReadyShow; later entries darken
        // again here.
        if (_bonusMCounter > 0)
        {
            AllBlockDark();
        }
        // Rebuilds head and tail around the resting block for this run.
        SetLightAndTail();
    }

    void AllBlockDark()
    {
        // In BonusExtra, blocks with symbol 1 are left as they are; the head is always skipped.
        var wild = 1;
        for (int i = 0; i < Blocks.Length; ++i)
        {
            if (i == _lightAndTail[0])
                continue;
            if (_symbols[i] != wild || _status != Status.BonusExtra)
            {
                GetBlack(i).color = new Color(1, 1, 1, _blockBlackAlpha);
                Blocks[i].transform.Find("goal").gameObject.SetActive(false);
                Blocks[i].transform.Find("symbol").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Clears the overlay on every block except the head.
    /// </summary>
    void AllBlockLight()
    {
        for (int i = 0; i < Blocks.Length; ++i)
        {
            if (i == _lightAndTail[0])
                continue;
            GetBlack(i).color = new Color(1, 1, 1, 0);
        }
    }

    void SetLightAndTail()
    {
        // The head sits on the resting block; each later slot takes the previous open block going
        // backward, so the tail lies behind the head.
        var current = _stayBlockIndex;
        for (int i = 0; i < _lightAndTail.Length; ++i)
        {
            _lightAndTail[i] = current;
            if (i < _lightAndTail.Length - 1)
                GetNextLightPos(ref current, false);
        }
    }

    void UpdateLightAndTail(int finishStep, bool isSlow)
    {
        // min limits how many slots are drawn: 1 after the first step, 2 after the second, all
        // three after that.
        var min = Math.Min(finishStep, _lightAndTail.Length);
        int lastSymbol = _lightAndTail.Length - 1;
        var wild = 1;
        // The last tail block is darkened before everything moves, since the tail leaves it on
        // this step.
        if (_symbols[_lightAndTail[lastSymbol]] != wild || _status != Status.BonusExtra)
        {
            GetBlack(_lightAndTail[lastSymbol]).color = new Color(1, 1, 1, _blockBlackAlpha);
            Blocks[_lightAndTail[lastSymbol]].transform.Find("goal").gameObject.SetActive(false);
            Blocks[_lightAndTail[lastSymbol]].transform.Find("symbol").gameObject.SetActive(false);
        }
        for (int i = 0; i < _lightAndTail.Length; ++i)
        {
            // All three positions advance one open block; during the slow phase only the head is
            // drawn lit.
            GetNextLightPos(ref _lightAndTail[i], true);
            if (i < min)
            {
                if (i == 0 || !isSlow)
                {
                    Blocks[_lightAndTail[i]].transform.Find("goal").gameObject.SetActive(true);
                    Blocks[_lightAndTail[i]].transform.Find("symbol").gameObject.SetActive(true);
                }
                else
                {
                    Blocks[_lightAndTail[i]].transform.Find("goal").gameObject.SetActive(false);
                    Blocks[_lightAndTail[i]].transform.Find("symbol").gameObject.SetActive(false);
                }
            }
        }
    }

    // 在前進及後退方面是一致的
    void GetNextLightPos(ref int current, bool forward)
    {
        // Moves one block, wrapping at the ring ends, and keeps going past closed blocks; if every
        // other block is closed it comes back to src. E.g. with 26 blocks, forward from 25 gives
        // 0, or 1 when 0 is closed.
        var src = current;
        if (forward)
        {
            do
            {
                if (++current > _symbols.Values.Length - 1)
                    current = 0;
            } while (_closeBlocks.Contains(current) && current != src);
        }
        else
        {
            do
            {
                if (--current < 0)
                    current = _symbols.Values.Length - 1;
            } while (_closeBlocks.Contains(current) && current != src);
        }
    }

    /// <summary>
    /// Blinks the landed Bonus block for 1.5 s without paying.
    /// </summary>
    IEnumerator StayAtBonus()
    {
        BlockRewardPlay();
        yield return new WaitForSeconds(1.5f);
        RemoveAllSymbolAnimation();
    }

    IEnumerator StayAtExit()
    {
        BlockRewardPlay();
        yield return new WaitForSeconds(1.5f);
        RemoveAllSymbolAnimation();
        yield return UpdateTotalWin(_maryWin).Single().Start(this);
        // The life count drops by one after the Exit pay; e.g. 3 becomes 2.
        LifeTxt.text = (--_life).ToString();
    }

    public bool BlockRewardPlay()
    {
        // bonusPlay is passed on as the delay flag: true means blink for the roller's animation
        // time with no lead-in, false means a 0.43 s lead-in and then 10 toggles.
        bool bonusPlay = true;  //bonus出來的時候不需要delay
        if (_status != Status.Bonus && _status != Status.Exit)
        {
            // In Common and BonusExtra, nothing blinks and false is returned when the extra reward
            // list is empty.
            if (MaryReward == null || MaryReward.Count == 0)
                return false;
        }
        else
        {
            bonusPlay = false;
            switch (_status)
            {
                case Status.Bonus:
                    SlotController.SlotSoundPool.Play(31605);
                    break;
                case Status.Exit:
                    SlotController.SlotSoundPool.Play(31603);
                    break;
            }
        }
        // Blinking runs on its own; the caller does not wait for it.
        BlockRewardPlayCoroutine(bonusPlay).Single().Start(this);
        return true;
    }

    IEnumerator BlockRewardPlayCoroutine(bool delay)
    {
        if (!delay)
        {
            yield return new WaitForSeconds(0.43f);
        }
        int totalTimes = 0;
        if (delay)
        {
            // The toggle count is AniTime split into 0.1 s ticks, rounded up to even; a quotient
            // truncated to 13 becomes 14.
            totalTimes = (int)(BonusRoller.AniTime / 0.1f);
            if (totalTimes % 2 > 0)
            {
                totalTimes++;
            }
        }
        else
        {
            totalTimes = 10;
        }
        var times = 0;
        while (times < totalTimes)
        {
            // Even ticks hide the block and odd ticks show it, so with an even total the last tick
            // shows it again.
            Blocks[_targetBlock].SetActive(times++ % 2 == 0 ? false : true);
            yield return CoroutineV2.WaitTime(0.1f);
        }
    }

    #endregion

    #region 提示中獎Symbol 動畫

    public GameObject CloneSymbolEffect(GameObject parent, int symbolId, string effectType = "1")
    {
        // symbolId is 1-based: symbol 1 uses SymbolEffects[0]. A null entry is returned as null
        // without adding anything.
        var childObj = SymbolSource.SymbolEffects[symbolId - 1];
        if (childObj != null)
        {
            childObj = GameObjectExtension.ExAddChild(parent, childObj);
        }
        return childObj;
    }

    public void RemoveAllSymbolAnimation()
    {
        // For each stored effect, the target block's symbol or mask is shown again before the
        // effect is destroyed; the dictionary is then emptied.
        if (RewardAnimatorObjs.Any())
        {
            foreach (var obj in RewardAnimatorObjs.Values)
            {
                GetSymbol(_targetBlock).SetActive(true);
                Destroy(obj);
            }
            RewardAnimatorObjs.Clear();
        }
    }
    #endregion

    #region DestroyChecked    
    protected override void ImplementDestroy()
    {
        // Stops this object's coroutines when it is destroyed.
        CoroutineV2.StopCoroutinesBy(this, true);
    }
    #endregion

    #region 提示動態

    private void SetAni()
    {
        // Effects 11 and 12 are the intro and ending; both start hidden with all children active,
        // so showing the root shows the whole effect.
        StartBonusGameAnim = _controller.GetSlotEffect(11);
        StartBonusGameAnim.gameObject.SetActive(false);

        for (int index = 0; index < StartBonusGameAnim.childCount; index++)
        {
            StartBonusGameAnim.GetChild(index).gameObject.SetActive(true);
        }
        EndBonusGameAnim = _controller.GetSlotEffect(12);
        EndBonusGameAnim.gameObject.SetActive(false);
        // The ending is moved under this object.
        EndBonusGameAnim.SetParent(transform);
        for (int index = 0; index < EndBonusGameAnim.childCount; index++)
        {
            EndBonusGameAnim.GetChild(index).gameObject.SetActive(true);
        }
    }

    private void SetAniDisable()
    {
        // Hides every reward notice object at the start of the round.
        foreach (var RewardNoticeObj in RewardNoticeObjs)
        {
            RewardNoticeObj.SetActive(false);
        }      
    }

    private IEnumerator PlayLoadingSceneAni()
    {
        StartBonusGameAnim.gameObject.SetActive(true);

        yield return new WaitForSeconds(1.5f);

        StartBonusGameAnim.gameObject.SetActive(false);
        // After the 1.5 s intro, the bonus background sound is marked in use and played.
        _baseState.UseBg = SlotDefaultSound.BonusBg;
        Common.Audio.CSAudio.PlaySlotUse(_setting, SlotDefaultSound.BonusBg);
    }

    public IEnumerator PlayRewardNotice(MainState_31.SymbolType symbolType)
    {
        int totalTimes = 0;
        // Exit and Wild blink 10 toggles; other types blink for the roller's animation time,
        // rounded up to even.
        if (symbolType != MainState_31.SymbolType.Exit && symbolType != MainState_31.SymbolType.Wild)
        {
            totalTimes = (int)(BonusRoller.AniTime / 0.1f);
            if (totalTimes % 2 > 0)
            {
                totalTimes++;
            }
        }
        else
        {
            totalTimes = 10;
        }
        DebugEx.Log("[Test]中獎Symbol提示");
        // Notice objects are indexed from symbol type value 2, so value 5 maps to
        // RewardNoticeObjs[3]; the type value must be at least 2.
        int index = -2 + (int)symbolType;
        var times = 0;
        while (times < totalTimes)
        {
            // Even ticks show the notice and odd ticks hide it, so with an even total it ends
            // hidden.
            RewardNoticeObjs[index].SetActive(times++ % 2 == 0 ? true : false);
            yield return CoroutineV2.WaitTime(0.1f);
        }
    }
    #endregion
}
