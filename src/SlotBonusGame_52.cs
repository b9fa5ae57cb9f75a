/*
 * Runs the bonus round as a sequence of rounds: a running light moves around a ring of blocks
 * while a four-column roller spins, and the wins are added to a running total. ImplementReadyShow
 * stores the round data and life count, plays the intro, runs Init and then starts StartBonusGame.
 * StartBonusGame walks BonusData["m"] and picks a Status for each round. Spin runs the light, and
 * in most cases the roller too, then plays the line and mary rewards and chains further BonusExtra
 * spins. The reward, win and target getters read the round's data through the shared _status,
 * _bonusMCounter and _extraCounter. SetData and ImplementInitial must run first, because the
 * intro, end animation and symbol effects use what they cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 三倍Bonus
/// </summary>
public class SlotBonusGame_52 : BaseSlotBonusGame
{
    /// <summary>
    /// Spin stores the current Status in _status. The target, reward and win getters switch on it
    /// to choose which branch of the round's data to read.
    /// </summary>
    public enum Status
    {
        Bonus = 2,
        Common = 4,
        Exit = 14,
        BonusExtra = 1002
    }

    /// <summary>
    /// Assigned at the end of Init, so it refers to the most recently initialised instance.
    /// </summary>
    public static SlotBonusGame_52 Self;

    #region 底層轉軸(動畫及資料)

    [Comment("Roller", CommentType.Info)] public BonusRoller_52 BonusRoller;
    public SlotSymbolSource SymbolSource;

    [Comment("提示中獎Symbol動態", CommentType.Info)]
    public GameObject[] RewardNoticeObjs;
    /// <summary>
    /// Each stored object is destroyed and the dictionary is emptied by RemoveAllSymbolAnimation.
    /// </summary>
    [Comment("中獎symbol動畫", CommentType.Info)]
    public Dictionary<int, GameObject> RewardAnimatorObjs = new Dictionary<int, GameObject>();

    #endregion

    #region Member

    private Transform StartBonusGameAnim;
    private Transform EndBonusGameAnim;

    /// <summary>
    /// Set at the start of each Spin, including the nested BonusExtra spins, so it always describes
    /// the spin in progress.
    /// </summary>
    private Status _status;
    // 進行序示量
    private int _bonusMCounter;
    // Bonus中的Extra
    private int _extraCounter;

    /// <summary>
    /// For Bonus, Common and Exit this is the round's "index". For BonusExtra it is element 0 of
    /// the entry _extraCounter in mary[1][1]. StartBonusGame sets _extraCounter to -1 and Spin
    /// increments it before each extra spin, so the first extra spin reads entry 0.
    /// </summary>
    private int _targetBlock
    {
        get
        {
            switch (_status)
            {
                case Status.Bonus: 
                case Status.Common: 
                case Status.Exit: 
                    return (int) BonusData["m"][_bonusMCounter]["index"];
                case Status.BonusExtra:
                    return (int) BonusData["m"][_bonusMCounter]["mary"][1][1][_extraCounter][0];
                default:
                    return (int) BonusData["m"][_bonusMCounter]["index"];
            }
        }
    }

    /// <summary>
    /// Blocks the light skips. UpdateCloseBlock fills it only for BonusExtra and empties it for
    /// every other status.
    /// </summary>
    private List<int> _closeBlocks;

    [Header("水果盤")]
    [Comment("格子", CommentType.Info)] public GameObject[] Blocks;
    [Comment("格子-Symbol", CommentType.Info)] public GameObject[] Blocks_Symbol;
    [Comment("格子-Goal", CommentType.Info)] public GameObject[] Blocks_Goal;
    [Comment("倍率燈號物件", CommentType.Info)] public Transform[] MultipleObjs;
    [Comment("生命值文字", CommentType.Info)] public Text LifeTxt;
    [Comment("總贏分", CommentType.Info)] public Text TotalWin;
    [Comment("總押注", CommentType.Info)] public Text TotalBet;

    [Space(20f)]
    private const int TOTAL_BLOCK_NUM = 26;

    [SerializeField]
    [Comment("一般跑燈黑底Alpha值", CommentType.Info)]
    [Range(0f, 255f)]
    public int BlockBlackAlpha;

    /// <summary>
    /// Decremented once per Exit stop, after that stop's win has been added.
    /// </summary>
    private int _life;
    /// <summary>
    /// Killed before a new tween starts, so only one total-win count-up updates TotalWin at a time.
    /// </summary>
    private Tween _tweenWin;
    private int _MultipleIndex = -1;

    /// <summary>
    /// Element 0 of the round's "line" entry, used as reel indices. Element 1 of the same entry is
    /// the amount read by _lineWin.
    /// </summary>
    public Json LineReward
    {
        get { return BonusData["m"][_bonusMCounter]["line"] != null ? BonusData["m"][_bonusMCounter]["line"][0] : new Json(); }
    }

    /// <summary>
    /// BonusExtra reads element 1 of the current extra entry and Common reads mary[1][0]. Every
    /// other status, and any round without "mary", gets an empty Json.
    /// </summary>
    public Json MaryReward
    {
        get
        {
            if (BonusData["m"][_bonusMCounter]["mary"] == null)
            {
                return new Json();
            }
            
            switch (_status)
            {
                case Status.BonusExtra: return BonusData["m"][_bonusMCounter]["mary"][1][1][_extraCounter][1] ?? new Json();
                case Status.Common:     return BonusData["m"][_bonusMCounter]["mary"][1][0];
                default: return new Json();
            }
        }
    }

    /// <summary>
    /// True when at least one extra entry holds more than its target index, meaning it carries
    /// reward data. StartBonusGame skips a Bonus round when this returns false.
    /// </summary>
    private bool WinInBonusExtraState()
    {
        if(BonusData["m"][_bonusMCounter].ContainsKey("mary") == false)
            return false;
        
        var bonusExtraDatas = BonusData["m"][_bonusMCounter]["mary"][1][1];
        for(var i = 0; i < bonusExtraDatas.Values.Length; i++)
        {
            if(bonusExtraDatas[i].Count > 1)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Combines the reel indices from LineReward and MaryReward into one bit mask, so an index
    /// present in both is counted once. It then lists the set columns below RollerColumnNum in
    /// ascending order. For example, line [0,2] and mary [2,3] give mask 1|4|8 = 13, and the result
    /// is [0,2,3].
    /// </summary>
    public Json RewardReels
    {
        get
        {
            int rewards = 0;
            int x;
            for (x = 0; x < LineReward.Count; x++)
            {
                rewards |= (int) Math.Pow(2, (double) LineReward[x]);
            }

            for (x = 0; x < MaryReward.Count; x++)
            {
                rewards |= (int) Math.Pow(2, (double) MaryReward[x]);
            }

            var result = new Json();
            for (var i = 0; i < BonusRoller.RollerColumnNum; i++)
            {
                if ((rewards & (int) Math.Pow(2, i)) > 0)
                {
                    result.AddItem(i);
                }
            }

            return result;
        }
    }

    /// <summary>
    /// The round's "slot" data, which StartBonusGame passes to BonusRoller.SetRollerResult before
    /// each round.
    /// </summary>
    public Json RollerResult
    {
        get { return BonusData["m"][_bonusMCounter]["slot"]; }
    }

    #endregion

    /// <summary>
    /// param[0] must be a GameObject with a child named "Symbol" that holds a SlotSymbolSource.
    /// CloneSymbolEffect later takes its effect prefabs from that source.
    /// </summary>
    public override void SetData(object[] param)
    {
        //轉動背景轉軸的Symbol來源
        SymbolSource = ((GameObject)param[0]).transform.Find("Symbol").GetComponent<SlotSymbolSource>();
    }

    /// <summary>
    /// Replaced in ImplementReadyShow. "m" is the list of rounds, and each round carries "index",
    /// "slot" and, when present, "line" and "mary".
    /// </summary>
    Json BonusData = new Json();

    /// <summary>
    /// showData[0] is the round data and showData[1] is the starting life count. StartBonusGame is
    /// started here but not awaited, so this coroutine ends while the rounds are still playing.
    /// </summary>
    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        BonusData = (Json) showData[0];
		_life = (int) showData[1];
        LifeTxt.text = _life.ToString();

        // StartBonusGameAnim, used by this intro, is set by SetAni in ImplementInitial, so
        // ImplementInitial has to run before this call.
        yield return CoroutineV2.Single(PlayLoadingSceneAni()).Start(this);
        Init();

        // 初始時Block要全Alpha,因為轉軸是到大廳才初始化.
        AllBlockDark();
        
        BonusRoller.SymbolMaskObj.SetActive(true);
        BonusRoller.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);

        CoroutineV2.Single(StartBonusGame()).Start(this);
    }

    /// <summary>
    /// 每次直接呼叫Init就可以初始化bonus，不用重新loading
    /// </summary>
    public void Init()
    {
        // Init resets the per-run state. It must run before any light movement, because it creates
        // _closeBlocks and _lightAndTail. AllBlockDark, called just after Init in
        // ImplementReadyShow, indexes _lightAndTail.
        SetAniDisable();

        _controller.HideMainSlotRoller();
        gameObject.SetActive(true);

        // Block 上的Symbol
        SetBlockSymbol();

        _closeBlocks = new List<int>();
        // The first light run starts from the last block.
        _stayBlockIndex = Blocks.Length - 1;

        // Index 0 is the light's head and indices 1 and 2 are its tail. While every entry is still
        // 0, AllBlockDark leaves block 0 untouched.
        _lightAndTail = new int[3];

        _thisState.BonusGameTotalWin = 0;
        TotalWin.text = _thisState.BonusGameTotalWin.ExFormatNumberWithComma();
        
        TotalBet.text = _thisState.CommonData.GetTotalBet(52).ExFormatNumberWithComma();
        LifeTxt.text = _life.ToString();

        // The same four-step order and delay pattern is used for starting and for stopping the
        // reels, and both are handed to the roller together with _setting.
        BonusRoller.SpinSettingParam.StartReel = new[]
        {
            new ReelRunSetting {Order = 1, DelayTime = 0.0f},
            new ReelRunSetting {Order = 2, DelayTime = 0.3f},
            new ReelRunSetting {Order = 3, DelayTime = 0.3f},
            new ReelRunSetting {Order = 4, DelayTime = 0.3f}
        };
        BonusRoller.SpinSettingParam.StopReel = new[]
        {
            new ReelRunSetting {Order = 1, DelayTime = 0.0f},
            new ReelRunSetting {Order = 2, DelayTime = 0.3f},
            new ReelRunSetting {Order = 3, DelayTime = 0.3f},
            new ReelRunSetting {Order = 4, DelayTime = 0.3f}
        };
        BonusRoller.SetData(new object[] {_setting});

        Self = this;
    }

    #region Life Cycle

    protected override IEnumerator ImplementShow()
    {
        yield break;
    }

    /// <summary>
    /// SetAni caches the start and end animations used later by PlayLoadingSceneAni and
    /// PlayEndAnim.
    /// </summary>
    protected override void ImplementInitial(object[] initData)
    {
        base.ImplementInitial(initData);
        SetAni();
    }

    IEnumerator StartBonusGame()
    {
        for (int i = 0; i < BonusData["m"].Count; i++)
        {
            _bonusMCounter = i;

            Status status;
            // The symbol on the round's target block decides the status. For example, symbol 1
            // gives Bonus, 10 gives Exit and 5 gives Common.
            switch ((int) _symbols[(int) BonusData["m"][_bonusMCounter]["index"]])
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

            // 滾轉滾輪
            BonusRoller.SetRollerResult(RollerResult);

            // 如果是Bonus畫面上會有BonusExtra的加碼畫面
            _extraCounter = -1;

            // A skipped Bonus round runs no light or roller, so _stayBlockIndex keeps its previous
            // block.
            if (status == Status.Bonus && !WinInBonusExtraState())
            {
                DebugEx.Log(string.Format("Bonus加碼沒有中獎，直接跳過。"));
                continue;
            }

            yield return CoroutineV2.Single(Spin(status)).Start(this);
        }

        // Runs after the last round. Congratulations brings back the main roller and starts the
        // end animation.
        yield return new WaitForSeconds(2);

        Congratulations();

        BonusRoller.SymbolMaskObj.SetActive(false);
    }
    

    /// <summary>
    /// Runs one light stop, then its rewards, then possibly a chain of nested BonusExtra spins.
    /// Each nested spin runs this same method again with its own _status.
    /// </summary>
    IEnumerator Spin(Status status)
    {
        _status = status;
        // 更新關閉的Block(滾到過的)
        UpdateCloseBlock();

        // This must follow UpdateCloseBlock, because the step count skips the blocks that are
        // closed for this spin.
        CalcLightRunningTime();

        // Bonus Extra不會停在紅利燈格
        if (_status == Status.BonusExtra)
        {
            yield return CoroutineV2.Single(LightRunning()).Start(this);
        }
        else
        {
            // The roller spin runs alongside the light, and the code continues only when both have
            // finished.
            yield return CoroutineV2.Parallel
            (
                LightRunning(),
                BonusRoller.Spin()
            ).Start(this);
        }

        // Line 中獎的畫面(物件的Rewards、Alpha，及Index)
        bool lineRewardPlay = false;
        // BonusExtra spins do not spin the roller, so no line reward is played for them.
        if (_status != Status.BonusExtra)
        {
            lineRewardPlay = BonusRoller.RewardPlay(LineReward);
        }
        
        // The win is added only after the roller's reward animation time has passed and the
        // effects have been removed.
        if (lineRewardPlay)
        {
            //先等BonusRoller的中獎播完
            yield return CoroutineV2.WaitTime(BonusRoller.AniTime).Start(this);
            BonusRoller.RemoveAllSymbolAnimation();
            RemoveAllSymbolAnimation();

            yield return CoroutineV2.Single(UpdateTotalWin(_lineWin)).Start(this);
        }

        // 背景Block 動畫
        bool maryRewardPlay = false;
        // Common and BonusExtra play mary rewards. Because of short-circuit evaluation,
        // BlockRewardPlay is called only when the roller actually played the reward.
        if (_status != Status.Bonus && _status != Status.Exit)
        {
            // MaryReward中獎時 Block背光
            maryRewardPlay = BonusRoller.RewardPlay(MaryReward) && BlockRewardPlay();
            if (maryRewardPlay)
            {
                // The target block's symbol id, cast to SymbolType, chooses which reward notice
                // object is flashed.
                var symbolType = (MainState_52.SymbolType)(int) _symbols[_targetBlock];
                yield return CoroutineV2.Single(PlayRewardNotice(symbolType)).Start(this);
                BonusRoller.RemoveAllSymbolAnimation();
                RemoveAllSymbolAnimation();

                yield return CoroutineV2.Single(UpdateTotalWin(_maryWin)).Start(this);
            }
        }
        else
        {
            // Bonus status comes only from symbol 1 on the same target block, so Bonus always
            // reaches case 1 here, and Exit always reaches case 10.
            switch ((int) _symbols[_targetBlock])
            {
                case 1:
                    yield return CoroutineV2.Single(StayAtBonus()).Start(this);
                    break;
                case 10:
                    yield return CoroutineV2.Single(StayAtExit()).Start(this);
                    break;
            }
        }

        // Spin Effect 停頓
        if (!lineRewardPlay && !maryRewardPlay)
        {
            if (_status == Status.Common)
                yield return new WaitForSeconds(_MissItNextSpin);
            else
                yield return new WaitForSeconds(_waitToNextSpin);
        }

        // Each pass increments _extraCounter and recurses while it stays below the Fixed[1016]
        // limit. With a limit of 3, extra spins run for counters 0, 1 and 2, and then
        // SetExtraTimeTx(3) is called.
        if (_status == Status.Bonus || _status == Status.BonusExtra)
        {
            var bonusExtraDatas = BonusData["m"][_bonusMCounter]["mary"][1][1];
            if (bonusExtraDatas != null)
            {
                if (bonusExtraDatas.Count > 0)
                {
                    _extraCounter++;
                    if (_extraCounter < (int) Common.Settings.CSSettingsV3.Slot052.Fixed[1016].BValue)
                    {
                        yield return CoroutineV2.Single(Spin(Status.BonusExtra)).Start(this);
                    }
                    else
                    {
                        SetExtraTimeTx((int) Common.Settings.CSSettingsV3.Slot052.Fixed[1016].BValue);
                    }
                }
            }
        }
    }

    void SetExtraTimeTx(int timeNum)
    {
    }

    /// <summary>
    /// Waits for the controller's big-win check and adds win to BonusGameTotalWin. It then tweens
    /// TotalWin from the old total to the new one over 0.5 s; for example, a total of 100 with a
    /// win of 50 counts from 100 up to 150. When the win counts as a big win, it waits one more
    /// second.
    /// </summary>
    IEnumerator UpdateTotalWin(double win)
    {
        yield return _controller.CheckOnBigWin(win, _thisState);
        // 總贏分
        _thisState.BonusGameTotalWin += win;
        double money = _thisState.BonusGameTotalWin;
        double diff = win;
        if (_tweenWin != null)
            _tweenWin.Kill();
        // SetAutoKill(false) keeps the tween alive after it completes, so the next call can still
        // Kill it.
        _tweenWin = DOTween.To(() => money - diff, (x) => { TotalWin.text = x.ExFormatNumberWithComma(); }, money,
            0.5f).SetAutoKill(false);

        if (_controller.checkBigWinType(win) != Common.Settings.BigWinType.None)
            yield return CoroutineV2.WaitTime(1f).Start(this);
    }

    void Congratulations()
    {
        _controller.ShowMainSlotRoller();

        // TimerEx waits for the duration PlayEndAnim returns and then calls EndBonusGame.
        TimerEx.Count(this, PlayEndAnim()).OnCompleted(EndBonusGame).Start();
    }

    /// <summary>
    /// Copies the final total into the end animation's text, shows it, plays the end sound and
    /// returns 2 seconds as its display time.
    /// </summary>
    float PlayEndAnim()
    {
        EndBonusGameAnim.GetChild(0).GetChild(0).Find("Text").GetComponent<Text>().text = TotalWin.text;
        EndBonusGameAnim.gameObject.SetActive(true);
        SlotController.SlotSoundPool.Play(SlotCommonData.GetSoundStartId(_setting.ID, SlotDefaultSound.BonusEnd));
        return 2f;
    }

    /// <summary>
    /// Hides the end animation and this object, then closes the bonus game.
    /// </summary>
    void EndBonusGame(float obj)
    {
        EndBonusGameAnim.gameObject.SetActive(false);
        gameObject.SetActive(false);
        Close();
    }

    #endregion


    #region 跑燈專用    

    // 跑燈速度
    [Comment("跑燈速度", CommentType.Info)]
    public float Speed;

    // 跑燈減速速度
    [Comment("跑燈減速速度", CommentType.Info)]
    public float slowerSpeed;

    // 最後幾格開始減速
    [Comment("最後幾格開始減速", CommentType.Info)]
    public int slowerAtLast = 5;

    /// <summary>
    /// Number of light steps still to go. CalcLightRunningTime sets it and LightRunning counts it
    /// down to 0. LightRunning uses Speed seconds per step, switches to slowerSpeed once Step is
    /// slowerAtLast or less, and also uses slowerSpeed for each tail-clearing pause.
    /// </summary>
    public int Step { get; private set; }

    /// <summary>
    /// A copy of Step taken when LightRunning starts, so that _totalStep minus Step gives the
    /// number of steps already taken.
    /// </summary>
    private int _totalStep;

    /// <summary>
    /// Estimated duration of the light run, reduced by each step's wait as LightRunning proceeds.
    /// </summary>
    public float TotalTime;

    #region Fields <FormerName>WinNums

    /// <summary>
    /// Element 1 of the round's "line" entry for Bonus, Common and Exit. It is 0 for BonusExtra or
    /// when the round has no "line".
    /// </summary>
    private double _lineWin
    {
        get
        {
            double win = 0;
            switch (_status)
            {
                case Status.Bonus:
                case Status.Common:
                case Status.Exit:
                    if (BonusData["m"][_bonusMCounter]["line"] != null)
                        win = (double) BonusData["m"][_bonusMCounter]["line"][1];
                    break;
            }

            return win;
        }
    }

    /// <summary>
    /// The mary amount comes from a different place for each status: element 2 of the current extra
    /// entry for BonusExtra (0 when missing), mary[1][1] for Common and mary[1][0] for Exit.
    /// </summary>
    private double _maryWin
    {
        get
        {
            double win = 0;
            if (BonusData["m"][_bonusMCounter]["mary"] != null)
            {
                switch (_status)
                {
                    case Status.BonusExtra:
                        win = (double) (BonusData["m"][_bonusMCounter]["mary"][1][1][_extraCounter][2] ?? 0);
                        break;
                    case Status.Common:
                        win = (double) BonusData["m"][_bonusMCounter]["mary"][1][1];
                        break;
                    case Status.Exit:
                        win = (double) BonusData["m"][_bonusMCounter]["mary"][1][0];
                        break;
                }
            }

            return win;
        }
    }

    /// <summary>
    /// Sum of the line and mary amounts for the current status.
    /// </summary>
    private double _win
    {
        get { return _lineWin + _maryWin; }
    }

    #endregion Fields <Symbol>WinNums

    #region 跑燈專用-SymbolId相關Functions

    /// <summary>
    /// Symbol ids of the ring blocks. Its length sets the wrap-around point for every light
    /// movement.
    /// </summary>
    private Json _symbols;

    /// <summary>
    /// Loads the ring's symbol list from the WheelClient[201] setting.
    /// </summary>
    void SetBlockSymbol()
    {
        _symbols = Common.Settings.CSSettingsV3.Slot052.WheelClient[201].SymbolList;
    }

    /// <summary>
    ///     用GameObject取得Symbol最貼近Blocks
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private GameObject GetSymbol(int index)
    {
        if (index < 0 || index >= Blocks.Length)
            return null;
        return Blocks_Symbol[index].gameObject;
    }

    /// <summary>
    /// Returns the "Image" child of a block, or null for an index outside Blocks.
    /// </summary>
    private Image GetBlack(int index)
    {
        if (index < 0 || index >= Blocks.Length)
            return null;
        return Blocks[index].transform.Find("Image").gameObject.GetComponent<Image>();
    }

    /// <summary>
    /// 紅利格及退出格判定
    /// </summary>
    void UpdateCloseBlock()
    {
        // Clearing first means that every status other than BonusExtra runs with no closed blocks.
        if (_closeBlocks != null)
            _closeBlocks.Clear();

        switch (_status)
        {
            case Status.BonusExtra:
                _closeBlocks = CloseInBonus();
                var bonusExtraDatas = BonusData["m"][_bonusMCounter]["mary"][1][1];
                break;
        }
    }

    /// <summary>
    /// Reads the values of mary[1][0] and turns each one into a closed block index.
    /// </summary>
    List<int> CloseInBonus()
    {
        var closeBlocks = new List<int>();
        int index;
        var tao = BonusData["m"][_bonusMCounter]["mary"][1][0].Values;
        foreach (var value in tao)
        {
            index = (int) value;
            closeBlocks.Add(index);
        }

        return closeBlocks;
    }

    #endregion

    #region 跑燈時間計算

    /// <summary>
    /// When the target is -1, the method returns early and leaves Step and TotalTime unchanged. It
    /// also skips resetting the light.
    /// </summary>
    public void CalcLightRunningTime()
    {
        var minLoop = 3;
        if (_targetBlock == -1)
            return;
        
        Step = 0;
        //暫存現在燈號的資訊
        if (_closeBlocks.Contains(_stayBlockIndex))
        {
            // If the block where the light rests has become closed, the light first moves forward
            // to the next open block, and the head's goal highlight is hidden.
            GetNextLightPos(ref _stayBlockIndex, true);
            Blocks_Goal[_lightAndTail[0]].SetActive(false);
        }

        BeforeLightRunning();

        // Counts forward steps from the resting block to the target, skipping closed blocks.
        var forward = _stayBlockIndex;
        while (forward != _targetBlock)
        {
            GetNextLightPos(ref forward, true);
            Step += 1;
        }

        // Adds three full laps of open blocks, so the result is distance + 3 × open blocks. For
        // example, 26 symbols, 4 closed blocks and a distance of 5 give 5 + 3 × 22 = 71.
        Step = Math.Max(Step, (minLoop*(_symbols.Values.Length - _closeBlocks.Count)) + Step);

        // The fast steps are charged at Speed and the last slowerAtLast steps at slowerSpeed. For
        // example, 71 steps with slowerAtLast 5, Speed 0.05 and slowerSpeed 0.2 give 66 × 0.05 + 5
        // × 0.2 = 4.3 s.
        TotalTime = Math.Max(0, (Step-slowerAtLast))* Speed + 
                    (slowerAtLast * slowerSpeed); 
    }

    /// <summary>
    /// The block where the light currently rests. LightRunning sets it to the target when a run
    /// ends.
    /// </summary>
    int _stayBlockIndex;

    /// <summary>
    /// Moves the head and tail one open block per step while sound 52606 plays. It then clears the
    /// tail from back to front and stops the sound. Finally it darkens every block except the head
    /// and records the target as the new resting block.
    /// </summary>
    IEnumerator LightRunning()
    {
        _totalStep = Step;
        SlotController.SlotSoundPool.Play(52606);
        // 跑倒數讀秒
        while (Step > 0)
        {
            Step -= 1;
            UpdateLightAndTail(_totalStep - Step, Step <= slowerAtLast);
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

        int bonusExtraWild = 1;
        // 起始跑馬燈停止動畫
        for (int index = _lightAndTail.Length-1; index > 0; index--)
        {
            // The index counts down from 2 to 1 and never reaches 0, so the head stays lit. During
            // BonusExtra, blocks with symbol 1 stay visible.
            if ((int) _symbols[_lightAndTail[index]] != bonusExtraWild || _status != Status.BonusExtra)
            {
                Blocks_Goal[_lightAndTail[index]].SetActive(false);
                Blocks_Symbol[_lightAndTail[index]].SetActive(false);
            }

            yield return new WaitForSeconds(slowerSpeed);

        }

        SlotController.SlotSoundPool.Stop(52606);

        AllBlockDark();
        yield return new WaitForSeconds(0.5f);

        _stayBlockIndex = _targetBlock;
    }

    /// <summary>
    /// 更新一開始的跑燈
    /// </summary>
    private void BeforeLightRunning()
    {
        // Before the first round the blocks were already darkened in ImplementReadyShow, so
        // darkening is needed only for later rounds.
        if (_bonusMCounter > 0)
        {
            AllBlockDark();
        }

        SetLightAndTail();
    }

    /// <summary>
    /// 跑燈的燈頭及燈尾位置
    /// </summary>
    private int[] _lightAndTail;

    /// <summary>
    /// Hides the goal and symbol of every block except the head. During BonusExtra, blocks with
    /// symbol 1 are left visible.
    /// </summary>
    private void AllBlockDark()
    {
        var bonusExtraWild = 1;
        // Block變暗
        for (var i = 0; i < Blocks.Length; i++)
        {
            if (i == _lightAndTail[0])
            {
                continue;
            }

            if ((int) _symbols[i] != bonusExtraWild || _status != Status.BonusExtra)
            {
                Debug.Log("AllBlockDark:" + i);
                Blocks_Goal[i].SetActive(false);
                Blocks_Symbol[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Makes every block's "Image" overlay fully transparent, except the head's.
    /// </summary>
    private void AllBlockLight()
    {
        for (var i = 0; i < Blocks.Length; i++)
        {
            if (i != _lightAndTail[0])
            {
                GetBlack(i).color = new Color(1, 1, 1, 0);
            }
        }
    }


    /// <summary>
    /// Places the head on the resting block and walks backward for the tail. With a resting block
    /// of 0, no closed blocks and 26 symbols, the result is [0,25,24].
    /// </summary>
    private void SetLightAndTail()
    {
        var pos = _stayBlockIndex;
        for (var i = 0; i < _lightAndTail.Length; i++)
        {
            _lightAndTail[i] = pos;
            if (i < _lightAndTail.Length - 1)
                GetNextLightPos(ref pos);
        }
    }

    /// <summary>
    /// Hides the last tail block, unless it shows symbol 1 during BonusExtra. It then moves all
    /// three positions forward by one open block and lights the first min(finishStep, 3) of them;
    /// in the slow phase only the head is lit. For example, finishStep 1 lights only the head, and
    /// 3 or more lights all three while the light is fast.
    /// </summary>
    private void UpdateLightAndTail(int finishStep, bool isSlow)
    {
        var currentHasBeen = Math.Min(finishStep, _lightAndTail.Length);

        var tailIndex = _lightAndTail.Length - 1;
        var wildValue = 1;
        if ((int) _symbols[_lightAndTail[tailIndex]] != wildValue || _status != Status.BonusExtra)
        {
            Blocks_Goal[_lightAndTail[tailIndex]].SetActive(false);
            Blocks_Symbol[_lightAndTail[tailIndex]].SetActive(false);
        }

        for (var i = 0; i < _lightAndTail.Length; i++)
        {
            GetNextLightPos(ref _lightAndTail[i], true);
            if (i < currentHasBeen)
            {
                Blocks_Goal[_lightAndTail[i]].SetActive(i == 0 || !isSlow);
                Blocks_Symbol[_lightAndTail[i]].SetActive(i == 0 || !isSlow);
            }
        }
    }
    #endregion

    /// <summary>
    ///     跳過關閉的格子，取得下一個燈號位置
    /// </summary>
    /// <param name="current"></param>
    /// <param name="forward"></param>
    private void GetNextLightPos(ref int current, bool forward = false)
    {
        // Steps one block in the given direction, wrapping at the ends of _symbols; for example,
        // 25 moves forward to 0 when there are 26 symbols. It keeps stepping past closed blocks,
        // but stops if it comes back to where it started, so a ring with every other block closed
        // cannot loop forever.
        var oldCurrent = current;
        if (forward)
        {
            do
            {
                if (++current > _symbols.Values.Length - 1)
                    current = 0;
            } while (_closeBlocks.Contains(current) && current != oldCurrent);
        }
        else
        {
            do
            {
                if (--current < 0)
                    current = _symbols.Values.Length - 1;
            } while (_closeBlocks.Contains(current) && current != oldCurrent);
        }
    }

    #endregion

    #region stop at the block and clear

    /// <summary>
    /// Starts the block flash without waiting for it, pauses 1.5 s and then removes the symbol
    /// effects.
    /// </summary>
    IEnumerator StayAtBonus()
    {
        BlockRewardPlay();
        yield return new WaitForSeconds(_waitToNextSpin);
        RemoveAllSymbolAnimation();
    }

    /// <summary>
    /// For Exit, _maryWin reads mary[1][0]. That amount is added before one life is taken away.
    /// </summary>
    IEnumerator StayAtExit()
    {
        BlockRewardPlay();
        yield return new WaitForSeconds(_waitToNextSpin);

        RemoveAllSymbolAnimation();

        yield return CoroutineV2.Single(UpdateTotalWin(_maryWin)).Start(this);

        // 結算後再扣生命
        LifeTxt.text = (--_life).ToString();

        yield break;
    }

    /// <summary>
    /// The pause after a Bonus or Exit stop, and after a non-Common spin with no reward; the value
    /// below it is the pause after a Common miss.
    /// </summary>
    private float _waitToNextSpin = 1.5f;
    private float _MissItNextSpin = 0.6f;

    /// <summary>
    /// For Common and BonusExtra it returns false when there is no mary reward; otherwise it
    /// flashes the block in step with the roller's animation. For Bonus and Exit it plays that
    /// stop's sound and flashes the block 10 times after a 0.43 s delay. The flash is started
    /// without waiting for it, and in both flashing cases the method returns true.
    /// </summary>
    public bool BlockRewardPlay()
    {
        var delay = true;
        if (_status != Status.Bonus && _status != Status.Exit)
        {
            // 使用倍率而非紅利，且Mary獎項為空則不放獎
            if (MaryReward == null || MaryReward.Count == 0)
            {
                return false;
            }
        }
        else
        {
            delay = false;
            switch (_status)
            {
                case Status.Bonus:
                    SlotController.SlotSoundPool.Play(52605);
                    break;
                case Status.Exit:
                    SlotController.SlotSoundPool.Play(52603);
                    break;
            }
        }

        CoroutineV2.Single(BlockRewardPlayCoroutine(delay)).Start(this);
        return true;
    }

    /// <summary>
    /// With delay true, the number of toggles is AniTime / 0.1 rounded up to an even number; for
    /// example, 1.35 s gives 13, which becomes 14. An even count means the block ends active.
    /// </summary>
    private IEnumerator BlockRewardPlayCoroutine(bool delay)
    {
        if (!delay)
        {
            yield return new WaitForSeconds(0.43f);
        }

        int totalTimes = 0;

        if (delay)
        {
            var totalTimesFloat = (BonusRoller.AniTime - 0.43f) / 0.1f;
            totalTimes = (int) totalTimesFloat;
            
            var totalTimesInt = (int)(BonusRoller.AniTime / 0.1f);
            totalTimes = totalTimesInt;
            if (totalTimesInt % 2 > 0)
                totalTimes++;
        }
        else
        {
            totalTimes = 10;
        }

        var times = 0;
        // Even toggle counts switch the block off and odd counts switch it back on. The block
        // index is read from _targetBlock on every toggle.
        while (times < totalTimes)
        {
            Blocks[_targetBlock].SetActive(!(times++ % 2 == 0));
            yield return CoroutineV2.WaitTime(0.1f);
        }
    }

    private float _blockBlackAlpha
    {
        get { return 1f; }
    }

    #endregion

    #region 中獎播放

    /// <summary>
    /// Effect prefabs are indexed by symbolId − 1, so id 1 uses SymbolEffects[0]. When a prefab
    /// exists, the instance added under parent is returned; otherwise the null entry is returned.
    /// </summary>
    public GameObject CloneSymbolEffect(GameObject parent, int symbolId, string effectType = "1")
    {
        var target = SymbolSource.SymbolEffects[symbolId - 1];
        if (target != null)
        {
            target = parent.ExAddChild(target);
            for (var i = 0; i < target.transform.childCount; i++)
            {
                var child = (RectTransform) target.transform.GetChild(i);
            }
        }

        return target;
    }

    /// <summary>
    /// Shows the target block's symbol again and destroys each stored effect, then empties the
    /// dictionary. When the dictionary is empty, nothing happens.
    /// </summary>
    public void RemoveAllSymbolAnimation()
    {
        Debug.Log("RemoveAllSymbolAnimation");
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

    /// <summary>
    /// Stops every coroutine started with this object as owner, which includes the round loop and
    /// the nested spins.
    /// </summary>
    protected override void ImplementDestroy()
    {
        CoroutineV2.StopCoroutinesBy(this);
    }

    #region 紅利遊戲動畫Set
    /// <summary>
    /// Effect 20 is the start animation and effect 19 the end animation. All of their children are
    /// switched on, so showing the root is enough to show the whole animation. The end animation is
    /// moved under this object.
    /// </summary>
    void SetAni()
    {
        StartBonusGameAnim = _controller.GetSlotEffect(20); //紅利遊戲开始
        StartBonusGameAnim.gameObject.SetActive(false);

        for (int i = 0; i < StartBonusGameAnim.childCount; i++)
        {
            StartBonusGameAnim.GetChild(i).gameObject.SetActive(true);
        }
        
        EndBonusGameAnim = _controller.GetSlotEffect(19); //紅利遊戲结束
        EndBonusGameAnim.gameObject.SetActive(false);
        EndBonusGameAnim.SetParent(transform);
        for (int i = 0; i < EndBonusGameAnim.childCount; i++)
        {
            EndBonusGameAnim.GetChild(i).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hides every reward notice object.
    /// </summary>
    void SetAniDisable()
    {
        foreach (var rewardNoticeObj in RewardNoticeObjs)
        {
            rewardNoticeObj.SetActive(false);
        }
    }

    /// <summary>
    /// Plays sound 52401 and shows the start animation for 1.5 s.
    /// </summary>
    IEnumerator PlayLoadingSceneAni()
    {
        SlotController.SlotSoundPool.Play(52401);

        StartBonusGameAnim.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        StartBonusGameAnim.gameObject.SetActive(false);
    }

    /// <summary>
    /// Exit and Wild flash 10 times; other types flash AniTime / 0.1 times, rounded up to an even
    /// number. Toggles start with the notice shown, so an even count ends with it hidden.
    /// </summary>
    public IEnumerator PlayRewardNotice(MainState_52.SymbolType symbolType)
    {
        int totalTimes = 0;

        if (symbolType != MainState_52.SymbolType.Exit && symbolType != MainState_52.SymbolType.Wild)
        {
            var totalTimesInt = (int)(BonusRoller.AniTime / 0.1f);
            totalTimes = totalTimesInt;
            if (totalTimesInt % 2 > 0)
                totalTimes++;
        }
        else
        {
            totalTimes = 10;
        }

        DebugEx.Log("[Test]中獎Symbol提示");

        // The enum value minus 2 picks the notice object, so a value of 2 maps to
        // RewardNoticeObjs[0].
        var index = -2 + (int)symbolType;

        var times = 0;
        while (times < totalTimes)
        {
            RewardNoticeObjs[index].SetActive(times++ % 2 == 0);
            yield return CoroutineV2.WaitTime(0.1f);
        }
    }
    #endregion
}
