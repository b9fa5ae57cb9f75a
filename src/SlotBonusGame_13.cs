/*
 * Runs a bonus round in which a light chases around a ring of blocks while a four-column roller
 * spins, replaying rounds already decided in a Json result. ImplementReadyShow stores the result
 * and the life count, plays the intro, and starts StartBonusGame. StartBonusGame walks each entry
 * of BonusData["m"], picks a Status from the symbol on the landed block, and calls Spin. Spin
 * closes blocks, counts the light's steps with CalcLightRunningTime, and runs LightRunning,
 * together with the roller for non-extra statuses. It pays line and block wins through
 * UpdateTotalWin and recurses into BonusExtra or NianExtra spins for follow-up rounds. Nearly
 * every getter reads BonusData at the shared _bonusMCounter, _status and _extraCounter, so those
 * must be set before the getters are used, and SetAni must run before Init.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using Common.Data;
using Engine.GameDatas;
using HeavyDutyInspector;
using DG.Tweening;

/// <summary>
/// 水果盤BonusGame
/// </summary>
public class SlotBonusGame_13 : BaseSlotBonusGame
{
    /// <summary>
    /// Static handle to the latest instance; assigned at the end of Init, so it stays null until a
    /// bonus round has initialised.
    /// </summary>
    public static SlotBonusGame_13 Self;

    #region Inspector Field
    [Comment("Roller", CommentType.Info)]
    public BonusRoller_13 BonusRoller;
    
    /// <summary>
    /// Replaced in SetData by the SlotSymbolSource found under the passed object's "Symbol" child;
    /// CloneSymbolEffect reads its SymbolEffects.
    /// </summary>
    public SlotSymbolSource SymbolSource;

    
    /// <summary>
    /// Indexed in step with RollerPayAni by SetRollerPayAlpha, so RollerPayAni needs at least as
    /// many entries as this array.
    /// </summary>
    [Comment("跑燈贏分提示", CommentType.Info)]
    public GameObject[] RollerPay;
    
    [Comment("額外次數", CommentType.Info)]
    public GameObject ExtraTimeObj;
    
    [Comment("額外次數Tx", CommentType.Info)]
    public Text ExtraTimeTx;
    
    /// <summary>
    /// Ring of blocks the light runs around. Block 0 is special: its symbol sits under a "mask"
    /// child, it uses its own dark alpha and light delays, and CloseInNian never closes it.
    /// </summary>
    [Header("水果盤")]
    
    [Comment("格子", CommentType.Info)]
    public GameObject[] Blocks;

    /// <summary>
    /// Only its Length is used, as the upper bound StayAtNian clamps _MultipleIndex to.
    /// </summary>
    [Comment("倍率燈號物件", CommentType.Info)]
    public Transform[] MultipleObjs;

    [Comment("生命值文字", CommentType.Info)]
    public Text LifeTxt;

    [Comment("總贏分", CommentType.Info)]
    public Text TotalWin;

    [Space(20)]
    const int TOTAL_BLOCK_NUM = 25;

    /// <summary>
    /// Inspector value from 0 to 255; _blockBlackAlpha divides it by 255, so 128 gives an overlay
    /// alpha of about 0.502.
    /// </summary>
    [SerializeField]
    [Comment("一般跑燈黑底Alpha值", CommentType.Info), Range(0,255)]
    public int BlockBlackAlpha;

    [SerializeField]
    [Comment("年獸跑燈黑底Alpha值", CommentType.Info), Range(0,255)]
    public int NianBlackAlpha;
    #endregion

    /// <summary>
    /// Index of the current entry in BonusData["m"]; set by StartBonusGame and read by every result
    /// getter.
    /// </summary>
    int _bonusMCounter;

    /// <summary>
    /// Which follow-up spin is running; StartBonusGame resets it to -1 and Spin increments it
    /// before each extra, so the first extra uses 0.
    /// </summary>
    int _extraCounter = 0;

    /// <summary>
    /// Block the light rests on between spins; starts as the last block and becomes the target at
    /// the end of LightRunning.
    /// </summary>
    int _stayBlockIndex;

    /// <summary>
    /// Head of the running light at [0] followed by three tail positions; AllBlockDark and
    /// AllBlockLight never touch the head block.
    /// </summary>
    int[] _lightAndTail;

    float _blockBlackAlpha
    {
        get{return  BlockBlackAlpha / 255f;}
    }

    float _nianBlackAlpha
    {
        get {return NianBlackAlpha / 255f;}
    }

    /// <summary>
    /// Number of Nian follow-up spins, read from mary[1][0]; -1 outside the Nian statuses.
    /// </summary>
    int _nianCombo
    {
        get
        {
            if(_status == Status.Nian ||  _status == Status.NianExtra)
                return (int) BonusData["m"][_bonusMCounter]["mary"][1][0];

            return -1;
       }
    }

    /// <summary>
    /// Block the light must stop on. For NianExtra it is block 0 until the last combo spin: with a
    /// combo of 3, extras at _extraCounter 0 and 1 go to block 0, and the extra at 2 goes to
    /// mary[1][1].
    /// </summary>
    int _targetBlock{
        get
        {
            switch(_status)
            {
                case Status.Bonus:
                case Status.Nian:
                case Status.Common:
                    return (int) BonusData["m"][_bonusMCounter]["index"];
                case Status.BonusExtra:
                    return (int) BonusData["m"][_bonusMCounter]["mary"][1][1][_extraCounter][0];
                case Status.NianExtra:
                    if (_extraCounter < _nianCombo - 1)
                        return 0;
                    else
                        return (int) BonusData["m"][_bonusMCounter]["mary"][1][1];
                case Status.Exit:
                    return (int) BonusData["m"][_bonusMCounter]["index"];
            }
            return (int) BonusData["m"][_bonusMCounter]["index"];
        }
    }

    /// <summary>
    /// "line" holds the paying positions at [0] and the win at [1] (see _lineWin); an absent entry
    /// gives an empty Json.
    /// </summary>
    public Json LineReward
    {
        get 
        { 
            return BonusData["m"][_bonusMCounter]["line"] != null ? 
                BonusData["m"][_bonusMCounter]["line"][0] : new Json(); }
    }

    /// <summary>
    /// Picks where the block-reward positions sit for each status: BonusExtra reads the current
    /// extra's [1] (empty if missing), NianExtra reads mary[1][2], Common reads mary[1][0]. Bonus,
    /// Nian and Exit get an empty Json.
    /// </summary>
    public Json MaryReward
    {
        get 
        { 
            if(BonusData["m"][_bonusMCounter]["mary"] == null)
                return new Json();
            switch(_status)
            {
                case Status.BonusExtra:
                    return BonusData["m"][_bonusMCounter]["mary"][1][1][_extraCounter][1] ?? new Json() ;
                case Status.NianExtra:
                    return BonusData["m"][_bonusMCounter]["mary"][1][2];
            }
            if(_status == Status.Common)
                return BonusData["m"][_bonusMCounter]["mary"][1][0];
            return new Json();
        }
    }

    /// <summary>
    /// Merges line and mary positions into a bitmask and lists the roller columns whose bit is set.
    /// Example: LineReward [0,2] and MaryReward [2] give 1|4 = 5, so columns 0 and 2 come back once
    /// each; values at or above RollerColumnNum are dropped.
    /// </summary>
    public Json RewardReels
    {
        get
        {
            int line  = 0;
            for(int j = 0; j < LineReward.Count; j++)
            {
                line |= (int) System.Math.Pow(2,(int)LineReward[j]);
            }

            for(int j = 0; j < MaryReward.Count; j++)
            {
                line |= (int) System.Math.Pow(2,(int)MaryReward[j]);
            }

            Json rewardReels = new Json();

            for (int col = 0; col < BonusRoller.RollerColumnNum; col++)
            {
                if ((line & (int) System.Math.Pow(2, col)) > 0)
                    rewardReels.AddItem(col);
            }

            return rewardReels;
        }

    }
    public Json RollerResult
    {
        get { return BonusData["m"][_bonusMCounter]["slot"]; }
    }

    Json _symbols;
    #region 解決開始開獎結果計算問題參數
    private Json BonusData = new Json();
    public int Step { get; private set; }

    /// <summary>
    /// param[0] must be a GameObject with a "Symbol" child holding a SlotSymbolSource.
    /// </summary>
    public override void SetData(object[] param)
    {
        SymbolSource = ((GameObject) param[0]).transform.Find("Symbol").GetComponent<SlotSymbolSource>();
    }

    /// <summary>
    /// showData[0] is the Json result and showData[1] a bonus count; lives come from Fixed[1000 +
    /// count - 2], so a count of 3 reads Fixed[1001]. _life is set before PlayLoadingSceneAni
    /// because the loading text formats it.
    /// </summary>
    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        BonusData = (Json) showData[0];
        ExtraTimeObj.SetActive(false);
        int bonusNum = (int) showData[1];
        SetExtraTimeTx((int) CSSettingsV3.Slot013.Fixed[1016].BValue);
        _life = (int) CSSettingsV3.Slot013.Fixed[1000 + bonusNum  - 2].BValue;
        LifeTxt.text = _life.ToString();

        yield return PlayLoadingSceneAni();

        Init();
        yield return PlayOpeningAni();
        AllBlockDark();

        yield return new WaitForSeconds(0.5f);
        // StartBonusGame is started without being awaited here.
        CoroutineV2.Single(StartBonusGame()).Start();
    }
   #endregion

    #region 初始化

    /// <summary>
    /// Resets the board and counters for a new round and configures the roller; SetAniDisable needs
    /// the animators that SetAni looks up, so ImplementInitial must have run first.
    /// </summary>
    public void Init()
    {
        SetAniDisable();
        _controller.HideMainSlotRoller();

        gameObject.SetActive(true);
        BonusRoller.gameObject.SetActive(true);

        SetBlockSymbol();
        _closeBlocks = new List<int>();
        // The light starts from the last block, so the first run wraps on to block 0.
        _stayBlockIndex = Blocks.Length - 1;
        // Must exist before AllBlockLight, which reads its head; a fresh array has head 0, so
        // block 0 is skipped there.
        _lightAndTail = new int[4];

        _thisState.BonusGameTotalWin = 0;
        TotalWin.text = _thisState.BonusGameTotalWin.ExFormatNumberWithComma().ToString();

        LifeTxt.text = _life.ToString();

        AllBlockLight();

        // All four reels start and stop in order 1 to 4; each reel after the first is delayed by
        // 0.3 s.
        BonusRoller.SpinSettingParam.StartReel = new ReelRunSetting[]
        {
            new ReelRunSetting(){
                Order = 1,
                DelayTime = 0
            },

            new ReelRunSetting(){
                Order = 2,
                DelayTime = 0.3f
            },

            new ReelRunSetting(){
                Order = 3,
                DelayTime = 0.3f
            },

            new ReelRunSetting(){
                Order = 4,
                DelayTime = 0.3f
            }
        }; 

        BonusRoller.SpinSettingParam.StopReel = new ReelRunSetting[]
        {
            new ReelRunSetting(){
                Order = 1,
                DelayTime = 0
            },

            new ReelRunSetting(){
                Order = 2,
                DelayTime = 0.3f
            },

            new ReelRunSetting(){
                Order = 3,
                DelayTime = 0.3f
            },

            new ReelRunSetting(){
                Order = 4,
                DelayTime = 0.3f
            }
        }; 

        BonusRoller.SetData(new object[]{_setting});
        Self = this;
    }
    protected override void ImplementInitial(object[] initData)
    {
        base.ImplementInitial(initData);
        SetAni();
    }
    #endregion

    #region 核心
    /// <summary>
    /// Plays each entry of BonusData["m"] in order. The symbol under the entry's "index" picks the
    /// status: 2 is Bonus, 3 is Nian, 13 is Exit, and anything else is Common.
    /// </summary>
    IEnumerator StartBonusGame()
    {
        for(int bonusMCounter = 0; bonusMCounter < BonusData["m"].Count; bonusMCounter++)
        {
            
            _bonusMCounter = bonusMCounter;
           
            Status status = Status.Common;
            switch ((int) _symbols[(int) BonusData["m"][_bonusMCounter]["index"]])
            {
                case 2:
                status = Status.Bonus;
                break;

                case 3:
                status = Status.Nian;
                break;

                case 13:
                status = Status.Exit;
                break;
                default:
                status = Status.Common;
                break;
            }
            

            // The roller gets its result before Spin, so the roller spin inside Spin lands on it.
            BonusRoller.SetRollerResult(RollerResult);

             // Set to -1 so the increment after a Bonus or Nian spin makes the first extra use
             // index 0.
             _extraCounter = -1;
             yield return Spin(status);

        }

        yield return new WaitForSeconds(2);
        // Hides the goal marker on the block where the light last stopped, before the end screen.
        Blocks[_lightAndTail[0]].transform.Find("goal").gameObject.SetActive(false);
        Congratulations();
    }

    /// <summary>
    /// Runs one spin for the given status. For Bonus and Nian it also runs their follow-up spins as
    /// nested calls before returning, so StartBonusGame moves on only after the whole chain has
    /// finished.
    /// </summary>
    IEnumerator Spin(Status status)
    {       
        _status = status;

        // Closed blocks must be known before CalcLightRunningTime, which skips them when counting
        // steps.
        UpdateCloseBlock();
        CalcLightRunningTime();

        // Follow-up spins move only the light; other statuses also spin the roller, and both must
        // finish before any reward is shown.
        if (_status == Status.NianExtra || _status == Status.BonusExtra)
        {
            yield return CoroutineV2.Single(LightRunning()).Start();
        }
        else
        {
            yield return CoroutineV2.Parallel(new IEnumerator[]{
                LightRunning(),
                BonusRoller.Spin()
            }).Start(this); 
        }

        bool lineRewardPlay = false; 
        bool maryRewardPlay = false;

        // Line rewards apply only to spins that also spun the roller.
        if (_status != Status.BonusExtra && _status != Status.NianExtra)
        {
            lineRewardPlay = BonusRoller.RewardPlay(LineReward);  
        
            if (lineRewardPlay)
            {
                yield return PlayLineRewardNotice(LineReward);
                BonusRoller.RemoveAllSymbolAnimation();
                RemoveAllSymbolAnimation();

                yield return UpdateTotalWin(_lineWin);
            }
        }

        // Only Common and BonusExtra pay block rewards here. The && short-circuits, so the roller
        // plays MaryReward only after BlockRewardPlay reports a reward.
        if (_status != Status.Bonus && _status != Status.Nian && _status != Status.NianExtra && _status != Status.Exit)
        {
            maryRewardPlay =  BlockRewardPlay() && BonusRoller.RewardPlay(MaryReward);  

            if (maryRewardPlay)
            {
                MainState_13.SymbolType  symbolType= (MainState_13.SymbolType) (int) _symbols[_targetBlock];
                yield return PlayRewardNotice(symbolType);
                
                BonusRoller.RemoveAllSymbolAnimation();
                RemoveAllSymbolAnimation();


                yield return UpdateTotalWin(_maryWin);
            }
        }
        else
        {
            // Bonus, Nian, NianExtra and Exit react to the landed block's symbol instead: 3
            // advances the multiplier, 2 closes the bonus caps, and 13 pays and removes a life.
            switch((int) _symbols[_targetBlock])
            {
                case 3:
                    yield return StayAtNian(1);
                    break;

                case 2:
                    yield return StayAtBonus();
                    break;

                case 13:
                    yield return StayAtExit();
                    break;
            }  
        }

        // With no reward shown, a Common miss waits _MissItNextSpin (0.6 s) and every other status
        // waits _waitToNextSpin (1.5 s).
        if (!lineRewardPlay && !maryRewardPlay)
        {
            if (_status == Status.Common)
                yield return new WaitForSeconds(_MissItNextSpin);
            else
                yield return new WaitForSeconds(_waitToNextSpin);
        }



        // Example with Fixed[1016] = 3: after the Bonus spin the counter becomes 0 and the display
        // shows 3. Extras run at counters 0, 1 and 2. When the counter reaches 3 the chain stops,
        // the display resets and the bonus caps lift.
        if (_status == Status.Bonus || _status == Status.BonusExtra)
        {
            Json bonusExtraDatas = BonusData["m"][_bonusMCounter]["mary"][1][1];
            if (bonusExtraDatas != null && bonusExtraDatas.Count > 0)
            {
                _extraCounter ++;

                
                SetExtraTimeTx((int) CSSettingsV3.Slot013.Fixed[1016].BValue - _extraCounter);

                if (_extraCounter < (int) CSSettingsV3.Slot013.Fixed[1016].BValue)     
                    yield return Spin(Status.BonusExtra);  
                else
                {
                    ExtraTimeObj.SetActive(false);
                    SetExtraTimeTx((int) CSSettingsV3.Slot013.Fixed[1016].BValue);
                    yield return PlayCapOffAni(CloseInBonus());
                }
                         
            }
        }
        else if(_status == Status.Nian || _status == Status.NianExtra)
        {
            // final is checked before the increment. With a combo of 3, neither the Nian spin nor
            // the NianExtra spins at counters 0 and 1 are final, so three NianExtra spins run.
            // After the one at counter 2, the reward shows and StayAtNian(0) ends the sequence.
            Json nianExtraData = BonusData["m"][_bonusMCounter]["mary"][1];
            if (nianExtraData != null && nianExtraData.Count > 0)
            {
                bool final = _extraCounter >= _nianCombo - 1;
                _extraCounter ++;

                if(!final)
                    yield return Spin(Status.NianExtra);
                else
                {
                    BlockRewardPlay();
                    BonusRoller.RewardPlay(MaryReward);
                    MainState_13.SymbolType  symbolType= (MainState_13.SymbolType) (int) _symbols[_targetBlock];
                    yield return PlayRewardNotice(symbolType);
                    
                    BonusRoller.RemoveAllSymbolAnimation();
                    RemoveAllSymbolAnimation();

                    yield return StayAtNian(0);
                }
                
            }
        }
    }

    void SetExtraTimeTx(int timeNum)
    {
        ExtraTimeTx.text = timeNum.ToString();
    }

    /// <summary>
    /// Kept so a new win can kill a running count-up before starting its own, leaving one tween
    /// writing TotalWin.
    /// </summary>
    Tween _tweenWin;
    /// <summary>
    /// Lets the controller check for a big win first, then adds win to the round total and counts
    /// TotalWin up from the old total to the new one over 0.5 s. Example: a total of 100 plus a win
    /// of 50 animates from 100 to 150.
    /// </summary>
    IEnumerator UpdateTotalWin(double win)
    {
        yield return _controller.CheckOnBigWin(win, _thisState);

        _thisState.BonusGameTotalWin += win;
        double money = _thisState.BonusGameTotalWin;
        double diff = win;
        if (_tweenWin != null)    
            _tweenWin.Kill();

        _tweenWin = DOTween.To(() => money-diff, x=> TotalWin.text = x.ExFormatNumberWithComma() , money,0.5f).SetAutoKill();
    }

    /// <summary>
    /// Remaining lives; set from settings in ImplementReadyShow and decremented by StayAtExit.
    /// </summary>
    int _life;

    /// <summary>
    /// Restores the main roller, then EndBonusGame runs after the duration returned by PlayEndAnim.
    /// </summary>
    void Congratulations()
    {
        _controller.ShowMainSlotRoller();
        TimerEx.Count(this,PlayEndAnim()).OnCompleted(EndBonusGame).Start();
    }

    /// <summary>
    /// Fills the end text with the localised string and the shown total, starts the loading clip,
    /// and returns the length of the controller's first clip.
    /// </summary>
    float PlayEndAnim()
    {
        Text congratls = LoadingSceneAni.transform.Find("tx").GetComponent<Text>();
        congratls.text = CSSettingsV3.String.Get(GameDatasManager.Get<LoginData>().Language, 22003) + "\n" + TotalWin.text;
        LoadingSceneContent.SetActive(true);
        
        SlotController.SlotSoundPool.Play(13403);
        var clip = LoadingSceneAni.runtimeAnimatorController.animationClips[0];
        LoadingSceneAni.Play("loadingBonus", 0);
        return clip.length;
    }

    void EndBonusGame(float obj)
    {
        LoadingSceneContent.SetActive(false);
        gameObject.SetActive(false);
        Close();
    }
    #endregion

    #region 跑燈
    /// <summary>
    /// Only the roller-spinning statuses have a line win; it is "line"[1], or 0 when there is no
    /// "line" entry.
    /// </summary>
    double _lineWin {
        get {
            double win = 0;
                switch (_status)
                {
                    case Status.Bonus:
                    case Status.Nian:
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
    /// The block win's position depends on the status: the current extra's [2] for BonusExtra (0 if
    /// missing), mary[1][3] for NianExtra, mary[1][1] for Common, and mary[1][0] for Exit. Bonus
    /// and Nian give 0.
    /// </summary>
    double _maryWin {
        get {
                double win = 0;
                if (BonusData["m"][_bonusMCounter]["mary"] != null)
                {
                    switch (_status)
                    {
                        case Status.BonusExtra:
                            win = (double) (BonusData["m"][_bonusMCounter]["mary"][1][1][_extraCounter][2] ?? (Json) 0);
                            break;
                        case Status.NianExtra:
                            win = (double) BonusData["m"][_bonusMCounter]["mary"][1][3];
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

    double _win
    {
        get { return _lineWin + _maryWin; }
    }

    /// <summary>
    /// Once Step has dropped to this value the slower delays apply; with 5, the last six waits are
    /// slow (Step 5 down to 0).
    /// </summary>
    [Comment("最後幾格開始減速", CommentType.Info)]
    public int slowerAtLast = 5;

    [Comment("跑燈速度", CommentType.Info)]
    public float Speed = 0.01f;

    [Comment("跑燈年獸停", CommentType.Info)]
    public float ZeroSpeed = 0.05f;

    [Comment("跑燈減速速度", CommentType.Info)]
    public float slowerSpeed = 0.14f;

    [Comment("跑燈減速年獸停", CommentType.Info)]
    public float ZeroSlowerSpeed = 0.7f;

    /// <summary>
    /// Blocks the light skips in the current spin; cleared at the start of each spin and filled
    /// only for BonusExtra and NianExtra.
    /// </summary>
    List<int> _closeBlocks;

    void SetBlockSymbol()
    {
        // One symbol id per block, by block index; its length also serves as the block count in
        // GetNextLightPos and CalcLightRunningTime.
        _symbols = CSSettingsV3.Slot013.WheelClient[16].SymbolList;
    }

    /// <summary>
    /// Returns null out of range; block 0's symbol object is its "mask" child, while other blocks
    /// use "symbol".
    /// </summary>
    GameObject GetSymbol(int index)
    {
        if (index < 0 || index >= Blocks.Length)
            return null;

        if (index == 0)
            return Blocks[index].transform.Find("mask").gameObject;

        return Blocks[index].transform.Find("symbol").gameObject;
    }

    Image GetBlack(int index)
    {
        if (index < 0 || index >= Blocks.Length)
            return null;

        return Blocks[index].transform.Find("black").gameObject.GetComponent<Image>();
    }

    /// <summary>
    /// Other statuses leave the list empty, so the light may stop on any block. BonusExtra also
    /// shows the extra-times counter.
    /// </summary>
    void UpdateCloseBlock()
    {
    
        if(_closeBlocks != null)
            (_closeBlocks).Clear();
        
        switch (_status)
        {
            case Status.BonusExtra:
                ExtraTimeObj.SetActive(true);
                _closeBlocks = CloseInBonus();
                Json extra = BonusData["m"][_bonusMCounter]["mary"][1][1];
                break;
            case Status.NianExtra:
                _closeBlocks = CloseInNian();
                break;

        }
    }

    /// <summary>
    /// Builds a bitmask of the symbol ids in this entry's slot result and closes every block except
    /// 0 whose symbol is not among them. Example: slot values 4, 5, 4 set bits 4 and 5, so a block
    /// with symbol 6 is closed and blocks with 4 or 5 stay open.
    /// </summary>
    List<int> CloseInNian()
    {
        List<int> closeBlock  = new List<int>();

        long win = 0;
        foreach(Json row in BonusData["m"][_bonusMCounter]["slot"].Values)
        {
           
            win |= (long) System.Math.Pow(2, (int) row);
        }

        for(int i = 0; i < Blocks.Length; i++)
        {
             if (i == 0)//不考慮年獸
                continue;

            if((((long) System.Math.Pow(2, (int) _symbols[i])) & win) == 0)
            {
                closeBlock.Add(i);
            }
        }

        return closeBlock;
    }
    /// <summary>
    /// Closes exactly the block indices listed in mary[1][0].
    /// </summary>
    List<int> CloseInBonus()
    {
        List<int> closeBlock  = new List<int>();
        foreach(Json row in BonusData["m"][_bonusMCounter]["mary"][1][0].Values)
        {    
            int index = (int) row;
            closeBlock.Add(index);
        }

        return closeBlock;
    }

    /// <summary>
    /// Counts forward steps from the resting block to _targetBlock, skipping closed blocks, then
    /// adds three full laps of open blocks. Example: 25 symbols, 5 closed and 7 steps to the target
    /// give 7 + 3 × 20 = 67. A target of -1 leaves Step unchanged.
    /// </summary>
    public void CalcLightRunningTime()
    {
        int leastStep = 3;

        if (_targetBlock == -1)
            return;
        
        Step = 0;

        // If the resting block is now closed, the light first moves to the next open block and the
        // goal marker on the old head is hidden.
        if(_closeBlocks.Contains(_stayBlockIndex))
        {
            GetNextLightPos(ref _stayBlockIndex);
            Blocks[_lightAndTail[0]].transform.Find("goal").gameObject.SetActive(false);
        }

        // Rebuilds the head and tail from the possibly moved resting block, so it must follow the
        // move above.
        BeforeLightRunning();

        int steptoTarget = _stayBlockIndex;
        // The target must be an open block: the loop ends only when the walk reaches it, and the
        // walk skips closed blocks.
        while (steptoTarget != _targetBlock)
        {
            GetNextLightPos(ref steptoTarget);
            Step += 1;
            
        }
        
        //最少跑３輪
        Step = System.Math.Max(Step, leastStep * (_symbols.Values.Length - _closeBlocks.Count) + Step);
       
    }

    /// <summary>
    /// Advances the light one block per step, waiting Speed per step (ZeroSpeed on block 0) and the
    /// slower values near the end. It then darkens every block but the head and makes the target
    /// the new resting block.
    /// </summary>
    IEnumerator LightRunning()
    {
        int totalStep = Step;
        SlotController.SlotSoundPool.Play(13611);

        while (Step > 0)
        {

            Step -= 1;
            // totalStep - Step is the number of finished steps, so the tail fills in over the
            // first four steps.
            UpdateLightAndTail(totalStep - Step);

            
            if (Step <= slowerAtLast)
            {
                if (_lightAndTail[0] != 0)
                    yield return new WaitForSeconds(slowerSpeed);
                else
                    yield return new WaitForSeconds(ZeroSlowerSpeed);
            }
            else
            {
                
                if (_lightAndTail[0] != 0)
               
                     yield return new WaitForSeconds(Speed);
                  
                else
                     
                     yield return new WaitForSeconds(ZeroSpeed);
            }
        }
        
        SlotController.SlotSoundPool.Stop(13611);
        AllBlockDark();
        yield return new WaitForSeconds(0.5f);

        _stayBlockIndex = _targetBlock;
    }

    /// <summary>
    /// Darkens the board only from the second entry on; the first run follows the opening, after
    /// which ImplementReadyShow has already darkened it.
    /// </summary>
    void BeforeLightRunning()
    {
            if (_bonusMCounter > 0)
            {
                AllBlockDark();
            }
        SetLightAndTail();
    }

    void AllBlockDark()
    {
        for(int index = 0; index < Blocks.Length; index ++)
        {
            if (index == _lightAndTail[0])
                continue;

            
            GetBlack(index).color = new Color(1f, 1f, 1f, GetAlpha(index));
        }
    }
    void AllBlockLight()
    {
        for(int index = 0; index < Blocks.Length; index ++)
        {
            if (index == _lightAndTail[0])
                continue;

            
            GetBlack(index).color = new Color(1f,1f,1f,0f);
        }
    }
    /// <summary>
    /// Puts the head on the resting block and walks backward over open blocks for the three tail
    /// positions. Example with 25 open blocks, resting on 24: 24, 23, 22, 21.
    /// </summary>
    void SetLightAndTail()
    {
        int index = _stayBlockIndex;

        _lightAndTail[0] = index;
        GetNextLightPos(ref index, false);
        _lightAndTail[1] = index;
        GetNextLightPos(ref index, false);
        _lightAndTail[2] = index;
        GetNextLightPos(ref index, false);
        _lightAndTail[3] = index;

    }

    /// <summary>
    /// Re-darkens the block the last tail entry leaves and moves all four entries one open block
    /// forward. Each entry is shaded with alpha i/3 of its block's dark value: 0 for the head, then
    /// a third, two thirds and full. Only the first finishStep entries are shaded, at most four.
    /// </summary>
    void UpdateLightAndTail(int finishStep)
    {
        int step = System.Math.Min(finishStep, _lightAndTail.Length);

        int tailIndex = _lightAndTail.Length - 1;
        GetBlack(_lightAndTail[tailIndex]).color = new Color(1f, 1f, 1f, GetAlpha(_lightAndTail[tailIndex]));

        Blocks[_lightAndTail[0]].transform.Find("goal").gameObject.SetActive(false);
        for (int i = 0; i < _lightAndTail.Length; i++)
        {
            GetNextLightPos(ref _lightAndTail[i]);

            var alpha = (float) i / (float) (_lightAndTail.Length - 1) * GetAlpha(_lightAndTail[i]);

            if (i < step)
            {
                GetBlack(_lightAndTail[i]).color = new Color(1f, 1f, 1f, alpha);
            }
               
        }
        Blocks[_lightAndTail[0]].transform.Find("goal").gameObject.SetActive(true);
    }

    /// <summary>
    /// Block 0 uses the Nian dark alpha; every other block uses the normal one.
    /// </summary>
    float GetAlpha(int blockIndex)
    {
        return blockIndex != 0 ? _blockBlackAlpha : _nianBlackAlpha;
    }

    /// <summary>
    /// Moves current one block forward or backward, wrapping at the ends of _symbols and moving
    /// past closed blocks; it stops on its start if it comes all the way around. Example with 25
    /// symbols and block 0 closed: forward from 24 wraps to 0, which is closed, and ends on 1.
    /// </summary>
    void GetNextLightPos(ref int current, bool forward = true)
    {
        int currentTemp = current;

        if (forward)
        {
           do
            {
                if (++current > _symbols.Values.Length - 1)
                    current = 0;
            }
            while(_closeBlocks.Contains(current) && current != currentTemp);
        }
        else
        {
            do
            {
                if (--current < 0)
                    current = _symbols.Values.Length - 1;
            } 
             while(_closeBlocks.Contains(current) && current != currentTemp);
        }
    }
    #endregion

    #region 點擊符號中獎反應
    /// <summary>
    /// Lit multiplier sign, -1 for none; kept across entries so Nian hits add up.
    /// </summary>
    int _MultipleIndex = -1;

    /// <summary>
    /// A positive increase raises the index, clamped to the last sign, and lights each sign from
    /// the old index up to the new one. Zero resets the index to -1 and plays the ending for the
    /// old index. The first hit also shows the block reward and closes the CloseInNian caps;
    /// PlayHitNian runs on every positive increase.
    /// </summary>
    IEnumerator StayAtNian(int increase)
    {
       int from = _MultipleIndex;
       _MultipleIndex = increase > 0 ? _MultipleIndex + increase : -1;
       
       if(_MultipleIndex < -1)
                _MultipleIndex = -1;
            else if(_MultipleIndex > MultipleObjs.Length - 1)
                _MultipleIndex = MultipleObjs.Length - 1;
        
        if(increase > 0)
        {
            if(_MultipleIndex == 0)
            {
                BlockRewardPlay();
                yield return new WaitForSeconds(1.5f);
                RemoveAllSymbolAnimation();
            }

            if(_MultipleIndex == 0)
                yield return PlayCapCloseAni(CloseInNian());
                yield return PlayHitNian();

            for(int i = from + 1; i <= _MultipleIndex; i++)
                yield return PlayMulitpleLightAni(i);
        }
        else
            yield return EndNianAni(from);

    }

    /// <summary>
    /// Shows the bonus block's effect for 1.5 s, then closes caps over the blocks listed in
    /// mary[1][0].
    /// </summary>
    IEnumerator StayAtBonus()
    {
        BlockRewardPlay();
        yield return new WaitForSeconds(1.5f);
        RemoveAllSymbolAnimation();
        yield return PlayCapCloseAni(CloseInBonus());
    }

    /// <summary>
    /// Shows the effect, adds the Exit win, and removes one life from the count and display.
    /// </summary>
    IEnumerator StayAtExit()
    {
        BlockRewardPlay();
        yield return new WaitForSeconds(1.5f);
        RemoveAllSymbolAnimation();
        yield return UpdateTotalWin(_maryWin);
        LifeTxt.text = (--_life).ToString();
    }

    /// <summary>
    /// For Common and the extra statuses it returns false when MaryReward is empty; Bonus, Nian and
    /// Exit always proceed and play a sound. The effect is started without being awaited, so true
    /// means it has started, not finished.
    /// </summary>
    public bool BlockRewardPlay()
    {
        bool delay = true;
        if(_status != Status.Nian && _status != Status.Bonus &&  _status != Status.Exit)
        {
            if (MaryReward == null || MaryReward.Count == 0)
                return false;
        }
        else
        {
            delay = false;
            
            switch(_status)
            {
                case Status.Nian:
                  SlotController.SlotSoundPool.Play(13605);
                break;

                case Status.Bonus:
                  SlotController.SlotSoundPool.Play(13604);
                break;

                case Status.Exit:
                    SlotController.SlotSoundPool.Play(13606);
                break;   
                
            }
        }
        CoroutineV2.Single(BlockRewardPlayCoroutine(delay)).Start();
        return true;
    }

    /// <summary>
    /// Bonus, Nian and Exit wait a fixed 0.43 s; other statuses wait until the target symbol's
    /// notice animator has started. The block's symbol is then hidden and an effect clone is
    /// registered under the block index. Dictionary.Add throws on a duplicate key, so
    /// RemoveAllSymbolAnimation must run before the same block is registered again.
    /// </summary>
    IEnumerator BlockRewardPlayCoroutine(bool delay)
    {
        if (!delay)
        {
           yield return new WaitForSeconds(0.43f);
        }
        else
        {
            yield return new WaitUntil(() => {return RewardNoticeAnis[(MainState_13.SymbolType) (int) _symbols[_targetBlock]].GetCurrentAnimatorStateInfo(0).normalizedTime > 0;});
        }


       if (Blocks[_targetBlock].activeInHierarchy == true)
        {
            GameObject blockObj = GetSymbol(_targetBlock);
            blockObj.SetActive(false);
        
            int rewardSymbolId = (int) _symbols[_targetBlock];

            GameObject effect = CloneSymbolEffect(Blocks[_targetBlock].gameObject,rewardSymbolId);
            if (effect != null)
            {
                effect.name = "Effect";
                effect.transform.localPosition = blockObj.transform.localPosition;
            }
           
           RewardAnimatorObjs.Add(_targetBlock, effect);
        }
    }

    #region 中獎GameObject
    /// <summary>
    /// Symbol id 2 maps to SymbolEffects[0], so the ids used must be 2 or higher. The prefab is
    /// added as a child of parent; a null entry returns null.
    /// </summary>
    public GameObject CloneSymbolEffect(GameObject parent,int symbolId,string effectType = "1")
    {
         GameObject symbolEffect = SymbolSource.SymbolEffects[symbolId-2];

        if(symbolEffect != null)
        {   symbolEffect = parent.ExAddChild(symbolEffect);

             for(int i = 0; i < symbolEffect.transform.childCount; i ++)
            {
                RectTransform rect =(RectTransform) symbolEffect.transform.GetChild(i);
            }
        }
       
        return symbolEffect;
    }


    [Comment("中獎symbol動畫", CommentType.Info)]
    public Dictionary<int, GameObject> RewardAnimatorObjs = new Dictionary<int, GameObject>();

    /// <summary>
    /// Destroys every registered effect, shows the target block's symbol again, and empties the
    /// registry; with nothing registered it does nothing.
    /// </summary>
    public void RemoveAllSymbolAnimation()
    {
        if(RewardAnimatorObjs.Any())
        {
            foreach(var obj in RewardAnimatorObjs.Values)
            {
                GetSymbol(_targetBlock).SetActive(true);
                Destroy(obj);
            }

             RewardAnimatorObjs.Clear();
        }
    }

    #endregion

    #endregion

    #region Asset
    [Comment("各種狀態動態", CommentType.Info)]
    public Animator StateAni;
    Animator[] MultipleLightAnis;

    /// <summary>
    /// Waits after a spin with no reward: the miss value applies to Common, the other to every
    /// other status.
    /// </summary>
    float _waitToNextSpin = 1.5f;
    float _MissItNextSpin = 0.6f;

    Dictionary<MainState_13.SymbolType,Animator> RewardNoticeAnis;

    public Animator LockReelAni;

    public GameObject LoadingSceneContent;
    public Animator LoadingSceneAni;

    GameObject  FireCracker;
    public Animator[] RollerPayAni;

    Status _status = Status.Common;
    /// <summary>
    /// Adds the multiplier sign and plate-info objects under this game and caches their animators;
    /// Init's SetAniDisable relies on these, so this must run first.
    /// </summary>
    void SetAni()
    {
        LoadingSceneContent = _controller.GetSlotEffect(2).Find("loadingScene").gameObject;
        LoadingSceneAni = LoadingSceneContent.transform.Find("loadingBonusAnimate").GetComponent<Animator>();
        
        StateAni = gameObject.ExAddChild(_controller.GetSlotEffect(5).Find("MultipleSign").gameObject).GetComponent<Animator>();

        MultipleLightAnis = new Animator[5];
       
        // Child 0 of the sign object is skipped; children 1 to 5 become multiplier signs 0 to 4.
        for (int i = 0; i < 5;i++)
            MultipleLightAnis[i] = StateAni.transform.GetChild(i + 1).GetComponent<Animator>();

        GameObject bonus = gameObject.ExAddChild(_setting.SourceBonus.transform.Find("PlateInfo").gameObject);

        RewardNoticeAnis = new Dictionary<MainState_13.SymbolType, Animator>();
        // Plate children run in reverse order of the symbol types: child 8 is M2 and child 0 is
        // M10.
        RewardNoticeAnis.Add(MainState_13.SymbolType.M2,bonus.transform.GetChild(8).Find("Img").GetComponent<Animator>());
        RewardNoticeAnis.Add(MainState_13.SymbolType.M3,bonus.transform.GetChild(7).Find("Img").GetComponent<Animator>());
        RewardNoticeAnis.Add(MainState_13.SymbolType.M4,bonus.transform.GetChild(6).Find("Img").GetComponent<Animator>());
        RewardNoticeAnis.Add(MainState_13.SymbolType.M5,bonus.transform.GetChild(5).Find("Img").GetComponent<Animator>());
        RewardNoticeAnis.Add(MainState_13.SymbolType.M6,bonus.transform.GetChild(4).Find("Img").GetComponent<Animator>());
        RewardNoticeAnis.Add(MainState_13.SymbolType.M7,bonus.transform.GetChild(3).Find("Img").GetComponent<Animator>());
        RewardNoticeAnis.Add(MainState_13.SymbolType.M8,bonus.transform.GetChild(2).Find("Img").GetComponent<Animator>());
        RewardNoticeAnis.Add(MainState_13.SymbolType.M9,bonus.transform.GetChild(1).Find("Img").GetComponent<Animator>());
        RewardNoticeAnis.Add(MainState_13.SymbolType.M10,bonus.transform.GetChild(0).Find("Img").GetComponent<Animator>());

        // The firecracker root starts hidden while all its children are switched on, so activating
        // the root in PlayFireCracker shows them all at once.
        FireCracker = _controller.GetSlotEffect(8).gameObject;
        FireCracker.SetActive(false);
        for(int i = 0; i < FireCracker.transform.childCount; i++)
            FireCracker.transform.GetChild(i).gameObject.SetActive(true);
    }

    void SetAniDisable()
    {
        for(int i = 0; i < 5;i++)
            MultipleLightAnis[i].enabled = false;

        foreach(var ani in RewardNoticeAnis)
            ani.Value.enabled = false;
        
        LockReelAni.enabled = false;

        foreach(var ani in RollerPayAni)
            ani.enabled = false;

    }

    /// <summary>
    /// Shows the intro text with the life count and keeps it up for the first clip's length.
    /// </summary>
    IEnumerator PlayLoadingSceneAni()
    {
        Text txt = LoadingSceneAni.transform.Find("tx").GetComponent<Text>();
        txt.text = string.Format(CSSettingsV3.String.Get(GameDatasManager.Get<LoginData>().Language, 22235),_life);
        LoadingSceneContent.SetActive(true);

        var clip = LoadingSceneAni.runtimeAnimatorController.animationClips[0];
        LoadingSceneAni.Play("loadingBonus", 0);
       
        yield return new WaitForSeconds(clip.length);

        LoadingSceneContent.SetActive(false);
    }

    /// <summary>
    /// Hides block 0's symbol during OpenBonusGame, waits until that state has played through once
    /// (normalizedTime 1), then restores the symbol and idles.
    /// </summary>
    public IEnumerator PlayOpeningAni()
    {
        GameObject nianSymbolObj = Blocks[0].transform.Find("mask").Find("symbol").gameObject;
        nianSymbolObj.SetActive(false);
        StateAni.gameObject.SetActive(true);
        StateAni.enabled = true;

        SlotController.SlotSoundPool.Play(13602);
        CoroutineV2.Single(NianCatchSound(2.5f,2.73f)).Start();
        CoroutineV2.Single(OpeningMultipleLightSound(4.67f,4.77f,4.87f,4.97f,5.07f)).Start();

        StateAni.Play("OpenBonusGame");
        var clip = StateAni.runtimeAnimatorController.animationClips[1];
        yield return new WaitUntil(() => {return StateAni.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1;});

        nianSymbolObj.SetActive(true);
        StateAni.Play("IdleLight");  
    }

    /// <summary>
    /// Plays one sound per entry; each wait is the entry minus the running total of earlier
    /// entries.
    /// </summary>
    IEnumerator OpeningMultipleLightSound(params float[] delay)
    {
         float totalDelay = 0;

        for(int index = 0; index < delay.Length; index ++)
        {
            yield return new WaitForSeconds(delay[index] - totalDelay);
            SlotController.SlotSoundPool.Play(13607);
            totalDelay += delay[index];
        }
    }
    public IEnumerator PlayIdleLightAni()
    {
        StateAni.Play("IdleLight");    
        yield break;
    }

    /// <summary>
    /// Waits first for normalizedTime 0, so the new state has begun, then for 5, which for a
    /// looping clip means five plays. Afterwards it disables the animator and resets its scale.
    /// </summary>
    public IEnumerator PlayRewardNotice(MainState_13.SymbolType symbolType)
    {
        RewardNoticeAnis[symbolType].enabled = true;
        RewardNoticeAnis[symbolType].Play(RewardNoticeAnis[symbolType].runtimeAnimatorController.animationClips[0].name);
        yield return new WaitUntil(() => {return RewardNoticeAnis[symbolType].GetCurrentAnimatorStateInfo(0).normalizedTime == 0;});
        yield return new WaitUntil(() => {return RewardNoticeAnis[symbolType].GetCurrentAnimatorStateInfo(0).normalizedTime >= 5;});

        RewardNoticeAnis[symbolType].enabled = false;
        RewardNoticeAnis[symbolType].gameObject.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Picks a pay panel from the line positions: four values give panel 2; three values give panel
    /// 1 if any is 3, else panel 0 if any is 0; other counts show nothing. Example: 0, 1, 3 gives
    /// 1. The other panels dim to a third of their alpha for 1.5 s.
    /// </summary>
    public IEnumerator PlayLineRewardNotice(Json lineReward)
    {
        int index = -1;
        if(lineReward.Values.Count() == 4)
            index = 2;
        else if(lineReward.Values.Count() == 3)
        {
            foreach(var symbol in lineReward.Values)
            {
                if((int) symbol == 3)
                {
                    index = 1;
                    break;
                }
                else if((int) symbol == 0)
                    index = 0;
            }
        }
        
        if(index == -1)
            yield break;

        SetRollerPayAlpha(0.33333334f,index);
        RollerPayAni[index].enabled = true;
        RollerPayAni[index].Play("InfoPop");

        yield return new WaitForSeconds(1.5f);

        SetRollerPayAlpha(1,index);
    }

    /// <summary>
    /// Keeps each panel's colour and changes only its alpha; the highlighted panel is left alone.
    /// </summary>
    void SetRollerPayAlpha(float alpha,int highlightIndex)
    {
        for(int i = 0; i < RollerPay.Length; i++)
        {
            if(i == highlightIndex)
                continue;

            Image img = RollerPayAni[i].transform.Find("Img").GetComponent<Image>();
            img.color = new Color(img.color.r, img.color.g, img.color.b, alpha);
        }
    }

    /// <summary>
    /// Hides block 0's symbol for the HitNian state and leaves it hidden; EndNianAni and
    /// PlayFinalNian show it again.
    /// </summary>
    public IEnumerator PlayHitNian()
    {
        GameObject nianSymbolObj = Blocks[0].transform.Find("mask").Find("symbol").gameObject;
        nianSymbolObj.SetActive(false);

        CoroutineV2.Single(NianCatchSound(1.53f,1.8f)).Start();
        StateAni.Play("HitNian");
        var clip = StateAni.runtimeAnimatorController.animationClips[2];
        yield return new WaitUntil(() => {return StateAni.GetCurrentAnimatorStateInfo(0).normalizedTime == 0;});
        yield return new WaitUntil(() => {return StateAni.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1;});
    }

    IEnumerator NianCatchSound(params float[] delay)
    {
        float totalDelay = 0f;

        for(int i = 0; i < delay.Length; i ++)
        {
            yield return new WaitForSeconds(delay[i] - totalDelay);
            SlotController.SlotSoundPool.Play(13603);
            totalDelay += delay[i];
        }
    }

    /// <summary>
    /// Enables the animator if needed, plays the cover on or off, then waits for the new state to
    /// start and play through once.
    /// </summary>
    public IEnumerator PlayLockReelAni(bool isOn)
    {
        SlotController.SlotSoundPool.Play(13610);
        if(!LockReelAni.enabled) 
            LockReelAni.enabled = true;

        LockReelAni.Play(isOn ? "rollerCover_On" : "rollerCover_Off");
        var clip = LockReelAni.runtimeAnimatorController.animationClips[isOn ? 0 : 1];
        yield return new WaitUntil(() => {return LockReelAni.GetCurrentAnimatorStateInfo(0).normalizedTime == 0;});
        yield return new WaitUntil(() => {return LockReelAni.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1;});
    }

    /// <summary>
    /// Closes the caps on every listed block at once but waits only for the last one's clip, then
    /// disables all their animators; an empty list returns at once. The lock-reel animation is
    /// started alongside without being awaited.
    /// </summary>
    public IEnumerator PlayCapCloseAni(List<int> close)
    {
        CoroutineV2.Single(PlayLockReelAni(true)).Start();
        SlotController.SlotSoundPool.Play(13609);
        Animator[] capAni = new Animator[close.Count];
       
        int count = 0; 
        foreach(int index in close)
        {
             capAni[count] = Blocks[index].transform.Find("cap").GetComponent<Animator>();
             capAni[count].gameObject.SetActive(true);
             capAni[count].enabled = true;
             capAni[count].Play("capClose");
             var clip = capAni[count].runtimeAnimatorController.animationClips[0];

            if(count == close.Count - 1)
            {
                yield return new WaitUntil(() => {return capAni[count].GetCurrentAnimatorStateInfo(0).normalizedTime == 0;});
                yield return new WaitUntil(() => {return capAni[count].GetCurrentAnimatorStateInfo(0).normalizedTime >= 1;}); 
            }

            count ++;
        }

        foreach(Animator ani in capAni)
            ani.enabled = false;
    }

    /// <summary>
    /// Like PlayCapCloseAni with "capOff", and it also hides the cap objects at the end.
    /// </summary>
    public IEnumerator PlayCapOffAni(List<int> close)
    {
        CoroutineV2.Single(PlayLockReelAni(false)).Start();
        SlotController.SlotSoundPool.Play(13609);
        Animator[] capAni = new Animator[close.Count];
       
        int count = 0; 
        foreach(int index in close)
        {
             capAni[count] = Blocks[index].transform.Find("cap").GetComponent<Animator>();
             capAni[count].gameObject.SetActive(true);
             capAni[count].enabled = true;
             capAni[count].Play("capOff");
             var clip = capAni[count].runtimeAnimatorController.animationClips[1];

            if(count == close.Count - 1)
            {
                yield return new WaitUntil(() => {return capAni[count].GetCurrentAnimatorStateInfo(0).normalizedTime == 0;});
                yield return new WaitUntil(() => {return capAni[count].GetCurrentAnimatorStateInfo(0).normalizedTime >= 1;}); 
            }

            count ++;
        }

        foreach(Animator ani in capAni)
        {
            ani.enabled = false;
            ani.gameObject.SetActive(false);
        }
            
    }

    /// <summary>
    /// Lights one multiplier sign and leaves its animator enabled; PlayMultipleDarkAni disables it
    /// later.
    /// </summary>
    public IEnumerator PlayMulitpleLightAni(int index)
    {
        SlotController.SlotSoundPool.Play(13607);
        MultipleLightAnis[index].enabled = true;
        MultipleLightAnis[index].Play("SignOn");
        var clip = MultipleLightAnis[index].runtimeAnimatorController.animationClips[0];
        yield return new WaitUntil(() => {return MultipleLightAnis[index].GetCurrentAnimatorStateInfo(0).normalizedTime == 0;});
        yield return new WaitUntil(() => {return MultipleLightAnis[index].GetCurrentAnimatorStateInfo(0).normalizedTime >= 1;});
        yield break;
    }

    /// <summary>
    /// Shows the ending text on the top lit sign, with firecrackers in parallel when that index
    /// reaches Fixed[1029].CValue - 1 (otherwise null takes their place). It then pays the win,
    /// turns signs off from the top down waiting only for sign 0, reopens the Nian caps, and
    /// restores block 0.
    /// </summary>
    IEnumerator EndNianAni(int fromIndex)
    {
        yield return CoroutineV2.Parallel(new IEnumerator[]{
            PlayEndingTXAni(fromIndex),
            fromIndex >= CSSettingsV3.Slot013.Fixed[1029].CValue - 1 ? PlayFireCracker() : null
        }).Start();

        yield return UpdateTotalWin(_maryWin);
        yield return CoroutineV2.WaitTime(0.5f);
        for(int i = fromIndex; i >= 0 ; i--)
        {
            if(i > 0)
                CoroutineV2.Single(PlayMultipleDarkAni(i)).Start();
            else
                yield return PlayMultipleDarkAni(i);
            
        }   

        yield return PlayCapOffAni(CloseInNian());

        GameObject nianSymbolObj = Blocks[0].transform.Find("mask").Find("symbol").gameObject;
        nianSymbolObj.SetActive(true);
        yield return PlayIdleLightAni();
    }

    public IEnumerator PlayEndingTXAni(int index)
    {
        CoroutineV2.Single(EndingTXSound(0.23f,0.6f,1.27f)).Start();
        MultipleLightAnis[index].Play("EndingTX");
        var clip = MultipleLightAnis[index].runtimeAnimatorController.animationClips[2];
        yield return new WaitUntil(() => {return MultipleLightAnis[index].GetCurrentAnimatorStateInfo(0).normalizedTime == 0;});
        yield return new WaitUntil(() => {return MultipleLightAnis[index].GetCurrentAnimatorStateInfo(0).normalizedTime >= 1;}); 
        yield break;
    }

    IEnumerator EndingTXSound(params float[] delay)
    {
        float totalDelay = 0f;

        for(int i = 0; i < delay.Length; i ++)
        {
            yield return new WaitForSeconds(delay[i] - totalDelay);
            SlotController.SlotSoundPool.Play(13608);
            totalDelay += delay[i];
        }
    }

    /// <summary>
    /// Shows the firecracker effect for 3 s with its sound.
    /// </summary>
    public IEnumerator PlayFireCracker()
    {
        SlotController.SlotSoundPool.Play(13601);
        FireCracker.SetActive(true);
        yield return new WaitForSeconds(3);
        FireCracker.SetActive(false);
    }

    /// <summary>
    /// index selects which child of SourceBonus "GetNum" supplies the sprite shown during
    /// finalNian.
    /// </summary>
    public IEnumerator PlayFinalNian(int index)
    {
        Image getNumImg = StateAni.transform.Find("GetNum").Find("Img").GetComponent<Image>();
        getNumImg.ExSetSprite(_setting.SourceBonus.transform.Find("GetNum").GetChild(index).GetComponent<Image>().sprite);

        GameObject nianSymbolObj = Blocks[0].transform.Find("mask").Find("symbol").gameObject;
        nianSymbolObj.SetActive(false);

        CoroutineV2.Single(FinalNianSound(0f,0.43f)).Start();
        StateAni.Play("finalNian");
        var clip = StateAni.runtimeAnimatorController.animationClips[3];
        yield return new WaitUntil(() => {return StateAni.GetCurrentAnimatorStateInfo(0).normalizedTime == 0;});
        yield return new WaitUntil(() => {return StateAni.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1;});
        StateAni.Play("IdleLight");  
        nianSymbolObj.SetActive(true);
    }

    /// <summary>
    /// Only the first delay is used.
    /// </summary>
    IEnumerator FinalNianSound(params float[] delay)
    {
        yield return new WaitForSeconds(delay[0]);  
        SlotController.SlotSoundPool.Play(13613);
    }

    /// <summary>
    /// Plays SignOff, then disables the sign's animator once it has played through.
    /// </summary>
    public IEnumerator PlayMultipleDarkAni(int index)
    {
        MultipleLightAnis[index].Play("SignOff");
        var clip = MultipleLightAnis[index].runtimeAnimatorController.animationClips[1];
        yield return new WaitUntil(() => {return MultipleLightAnis[index].GetCurrentAnimatorStateInfo(0).normalizedTime == 0;});
        yield return new WaitUntil(() => {return MultipleLightAnis[index].GetCurrentAnimatorStateInfo(0).normalizedTime >= 1;});
        MultipleLightAnis[index].enabled = false;
        yield break;
    }

    
    #endregion

    /// <summary>
    /// Bonus, Nian, Common and Exit come from the landed symbol in StartBonusGame; BonusExtra and
    /// NianExtra are entered only through Spin's recursion.
    /// </summary>
    public enum Status
    {
        Bonus = 2,
        BonusExtra = 1002,
        Nian = 3,
        NianExtra = 1003,
        Common = 4,
        Exit = 14,
    }
}
